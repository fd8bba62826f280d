using System.Collections.Generic;

/// <summary>
/// AI state of one fighter: the skill rotation (normal list, overridden by the special list an
/// AI rule returns), the rule's target and priority, the turn's delay and swap decision, and the
/// counters that the AI conditions read.
/// </summary>
public class ActorAIData
{
    private readonly ActorController _actor;
    private readonly List<int> _normalSkills = new List<int>();
    private readonly List<int> _specialSkills = new List<int>();
    private int _normalIdx;
    private int _specialIdx;
    private readonly Dictionary<int, int> _skillTimes = new Dictionary<int, int>();
    private readonly Dictionary<int, int> _skillTypeTimes = new Dictionary<int, int>();

    public ActorAIData(ActorController actor)
    {
        _actor = actor;
        ListSkillUsed = new List<int>();
    }

    public ActorController AITarget { get; set; }
    public int AIPriority { get; set; }
    public bool delayAction { get; set; }
    public float delayTime { get; set; }
    public bool shouldSwitchHero { get; set; }
    public int alternateIndex { get; set; }

    /// <summary>
    /// Skills cast or triggered so far in the battle.
    /// </summary>
    public int AtkCount { get; set; }

    /// <summary>
    /// Skill ids used since the last ClearTmpData, i.e. during the current attack.
    /// </summary>
    public List<int> ListSkillUsed { get; private set; }

    /// <summary>
    /// Damage taken since the last ClearTmpData.
    /// </summary>
    public int Dmg { get; private set; }

    public int DieCount { get; private set; }

    /// <summary>
    /// Ids of 0 or less are empty slots and are left out.
    /// </summary>
    public void InitSkillNormalList(int[] skillIds)
    {
        FillList(_normalSkills, skillIds);
        _normalIdx = 0;
    }

    /// <summary>
    /// null clears the list, so the normal rotation drives the choice again.
    /// </summary>
    public void InitSkillSpecialList(int[] skillIds)
    {
        FillList(_specialSkills, skillIds);
        _specialIdx = 0;
    }

    /// <summary>
    /// Index in the fighter's SkillList of the skill to use now: the pending special skill, else
    /// the current one of the normal rotation. A skill the fighter lacks or cannot use now gives
    /// 0, the basic skill.
    /// </summary>
    public int GetCurSkill()
    {
        int skillId;
        if (_specialIdx < _specialSkills.Count)
        {
            skillId = _specialSkills[_specialIdx];
        }
        else if (_normalSkills.Count > 0)
        {
            skillId = _normalSkills[_normalIdx];
        }
        else
        {
            return 0;
        }

        int idx = _actor.getSkillIndex(skillId);
        if (idx < 0 || !GameLayer.SkillSystem.CanUseSkill(_actor, idx))
        {
            return 0;
        }
        return idx;
    }

    /// <summary>
    /// A pending special skill is consumed first; otherwise the normal rotation advances and wraps.
    /// </summary>
    public void MoveNextSkill()
    {
        if (_specialIdx < _specialSkills.Count)
        {
            _specialIdx++;
        }
        else if (_normalSkills.Count > 0)
        {
            _normalIdx = (_normalIdx + 1) % _normalSkills.Count;
        }
    }

    /// <summary>
    /// Drops what only concerns the attack just resolved: the damage taken and the skills used.
    /// </summary>
    public void ClearTmpData()
    {
        Dmg = 0;
        ListSkillUsed.Clear();
    }

    public void AddDmg(int dmg)
    {
        Dmg += dmg;
    }

    public void AddSkillTimes(int skillId)
    {
        _skillTimes[skillId] = GetSkillTimes(skillId) + 1;
    }

    public void AddSkillTypeTimes(int skillType)
    {
        _skillTypeTimes[skillType] = GetSkillTypeTimes(skillType) + 1;
    }

    public int GetSkillTimes(int skillId)
    {
        int times;
        _skillTimes.TryGetValue(skillId, out times);
        return times;
    }

    public int GetSkillTypeTimes(int skillType)
    {
        int times;
        _skillTypeTimes.TryGetValue(skillType, out times);
        return times;
    }

    public void OnDie()
    {
        DieCount++;
    }

    private static void FillList(List<int> list, int[] skillIds)
    {
        list.Clear();
        if (skillIds == null)
        {
            return;
        }
        foreach (int id in skillIds)
        {
            if (id > 0)
            {
                list.Add(id);
            }
        }
    }
}
