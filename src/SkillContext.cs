/*
 * Carries the state of one skill use between its effects: skill, level, user, target, damage
 * total, hit flags and playback channel. It also holds a scratch array of temporary attribute
 * bonuses.
 */
using Assets.GameLogic.Data;

public class SkillContext
{
    /// <summary>
    /// Has one slot per AttrType value. ModAttrTmp adds to these slots, and the damage effects read
    /// the PDur and MDur slots.
    /// </summary>
    private float[] _tmpAttr = new float[(int)AttrType.AttrCount];
    public int SkillID { get; set; }
    public int SkillLvl { get; set; }
    public ActorController User { get; set; }
    public ActorController Target { get; set; }
    public float TotalDmg { get; set; }
    public bool CriticalHit { get; set; }
    public bool Miss { get; set; }
    public SkillPlayer.Channel PlayChannel { get; set; }
    public bool KillExActor { get; set; }
    
    public float getTmpAttr(int attr)
    {
        // An out-of-range index reads as 0, and a write to one is ignored, so no bounds exception
        // occurs.
        if(attr < 0 || attr >= (int)AttrType.AttrCount)
        {
            return 0;
        }

        return _tmpAttr[attr];
    }
    
    public void setTmpAttr(int attr, float val)
    {
        if(attr < 0 || attr >= (int)AttrType.AttrCount)
        {
            return;
        }

        _tmpAttr[attr] = val;
    }
}
