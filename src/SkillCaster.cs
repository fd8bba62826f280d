/*
 * Stores a caster, an optional target and an index into the caster's SkillList. Cast looks up the
 * skill data for the ID of that entry, and ChangeTarget replaces the target.
 */
using Assets.GameLogic.Data;
using CProto;
using static GameLayer;
using SkillData = Assets.GameLogic.Data.SkillData;

public class SkillCaster
{
    private ActorController _target = null;
    private ActorController _caster = null;
    private int _skillIdx = -1;

    public SkillCaster(ActorController caster, ActorController target, int skillIdx)
    {
        _target = target;
        _caster = caster;
        _skillIdx = skillIdx;
    }

    /// <summary>
    /// With this constructor the target stays null until ChangeTarget is called.
    /// </summary>
    public SkillCaster(ActorController caster,  int skillIdx)
    {
        _caster = caster;
        _skillIdx = skillIdx;
    }

    public void Cast()
    {
        // _skillIdx must be within the range of the caster's SkillList.
        SkillData lsData = SkillSystem.GetSkillDataByID(_caster.SkillList[_skillIdx].id);
    }

    public void ChangeTarget(ActorController target)
    {
        _target = target;
    }
}
