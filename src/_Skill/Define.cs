namespace _Skill
{
    public static class Define
    {
        /// <summary>
        /// Table ratios are in ten-thousandths.
        /// </summary>
        public const float c_10000_Float = 10000f;
    }

    /// <summary>
    /// SkillData.targetType. AllySingle and SelfSingle are one code, a single fighter of the
    /// caster's side.
    /// </summary>
    public enum SkillTarget
    {
        AllySingle = 0,
        SelfSingle = 0,
        EnemySingle = 1,
        SelfTeam = 2,
        EnemyTeam = 3,
        AllInvalueSingle = 4,
        AllyExceptSelfSingle = 6,
        SelfOnly = 7,
        EnemySingleRandomTeam = 8,
    }

    /// <summary>
    /// SkillData.useType.
    /// </summary>
    public enum SkillUseType
    {
        Actived = 0,
        Trigger = 1,
        Deadborn = 2,
        ST_BATTLE_IMMEDIATELY = 3,
    }

    /// <summary>
    /// SkillData.skillType.
    /// </summary>
    public enum SkillType
    {
        PhyAtk = 1,
        MagicAtk = 2,
        Help = 3,
        IntOps = 4,
    }

    /// <summary>
    /// SkillData.condition. An active skill names the enemy side where a trigger skill names the
    /// other party of the hit, with the same code.
    /// </summary>
    public enum SkillTriggerCondition
    {
        TriBasicSkill = 0,
        TriEnemyBuffChange = 1,
        TriTargetBuffChange = 1,
        TriSelfBuffChange = 2,
        TriEnemyHpChange = 3,
        TriTargetHpChange = 3,
        TriSelfHpChange = 4,
        TriSelfAtkAction = 5,
        TriSelfHpIsCondition = 6,
        TriSelfHpChangedToCondition = 6,
        TriSelfBuffIsForceCondition = 7,
    }

    /// <summary>
    /// conParam[0] of TriSelfAtkAction and afterConParam[0] of SkillAfterCondtion.SelfAtk.
    /// </summary>
    public enum SkillTriggerType
    {
        Kill = 1,
        Death = 2,
        Critical = 3,
        Being_Critical = 4,
        Miss = 5,
        Dodge = 6,
    }

    /// <summary>
    /// SkillData.afterCon, coded like SkillTriggerCondition.
    /// </summary>
    public enum SkillAfterCondtion
    {
        TargetBuffChange = 1,
        UserBuffChange = 2,
        TargetHpChange = 3,
        UserHpChange = 4,
        SelfAtk = 5,
        UserHpIncreaseToForceCondition = 6,
        UserHpIsForceConditionGone = 7,
    }

    /// <summary>
    /// selectCon, tarCon, preCon and tarConEx of SkillData.
    /// </summary>
    public enum SkillTargetCondition
    {
        HpNoZero = 0,
        HasBuff = 1,
        HpPercentLower = 2,
        Dead = 3,
        NoLimit = 4,
    }

    /// <summary>
    /// Effect id 0 ends a skill's effect list.
    /// </summary>
    public enum SkillEffect
    {
        None = 0,
    }

    /// <summary>
    /// Slots of SkillContext's temporary attributes, the AttrType indices.
    /// </summary>
    public static class SkillTmpAttType
    {
        public const int Dodge = (int)AttrType.Dodge;
        public const int Critical = (int)AttrType.CriHit;
    }

    /// <summary>
    /// SkillEffectData.levelAddType; any other value adds a flat amount per level.
    /// </summary>
    public enum EffectValAddType
    {
        factor = 1,
    }
}
