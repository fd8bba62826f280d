/*
 * Holds one skill entry of an actor (id, level, rage cost, times triggered) and copies it field by
 * field to and from the CProto pack type. Both interface methods are explicit, so they can be
 * reached only through an IPackable reference.
 */
using CProto;

public class SimpleSkillData : IPackable<SimpleSkillData, CProto.Pack_SimpleSkillData>
{
    public int id;          // 技能id
    public int level;       // 技能等级
    public int rage;        // 技能所需怒气值
    public int triggerTimes;// 技能已触发次数

    #region IPackable<SimpleSkillData, Pack_SimpleSkillData> 成员

    void IPackable<SimpleSkillData, Pack_SimpleSkillData>.Pack(CProto.Pack_SimpleSkillData pack)
    {
        pack.m_nId = id;
        pack.m_nLevel = level;
        pack.m_nRage = rage;
        pack.m_nTriggerTimes = triggerTimes;
    }

    void IPackable<SimpleSkillData, Pack_SimpleSkillData>.Unpack(CProto.Pack_SimpleSkillData pack)
    {
        id = pack.m_nId;
        level = pack.m_nLevel;
        rage = pack.m_nRage;
        triggerTimes = pack.m_nTriggerTimes;
    }

    #endregion
}
