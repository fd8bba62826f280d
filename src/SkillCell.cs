/*
 * Shows a skill icon loaded by ResourceMgr from the Images/IconSkill path by the skill's sprite
 * name, and reports clicks to onCellClickEvent.
 */
using Assets.GameLogic.Data;
using UnityEngine;

public class SkillCell : MonoBehaviour
{
    public UI2DSprite skillSprite;

    public UIWidget hLightSprite;

    public System.Action<SkillCell> onCellClickEvent;

    public void Reset(SimpleSkillData skillData)
    {
        SkillData skill = GameLayer.SkillSystem.GetSkillDataByID(skillData.id);
        hLightSprite.enabled = false;
        string spiritName = skill.spirit;
        skillSprite.sprite2D = ResourceMgr.Load<Sprite>("Images/IconSkill/" + spiritName);
    }

    /// <summary>
    /// NGUI sends OnClick to this object when it is clicked; the event is raised only if a listener
    /// is set.
    /// </summary>
    private void OnClick()
    {
        if (onCellClickEvent != null)
            onCellClickEvent(this);
    }
}
