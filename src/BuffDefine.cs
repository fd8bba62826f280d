/// <summary>
/// BuffData.effectType: the keys of SkillSystem's buff effect table.
/// </summary>
public enum _EffectType
{
    AttrChange = 1,
    SetDamage = 2,
    SetMagicDamage = 3,
    HOT = 4,
    SetFakeDamage = 5,
    Taunt = 6,
    Shield = 7,
    DOT = 8,
    DoNotConsume = 10,
    Infect = 12,
    Thorns = 13,
    FreezeDuration = 14,
    Sheltering = 15,
    HPSucked = 16,
    StatusAbnormal = 18,
    AttrChangev2 = 19,
    SpecAttrChange = 20,
    SetAttrChange = 21,
}

/// <summary>
/// BuffData.benefit as given to BuffManager.StopBuffType; STATUS stops every buff.
/// </summary>
public enum BuffTypeEnum
{
    STATUS = 2,
}

/// <summary>
/// param[0] of a SpecAttrChange buff: the AntiDmgType bits it sets.
/// </summary>
public enum _SpecAttrEnum
{
    _ENUM_PDEF = AntiDmgType.Physic,
    _ENUM_MDEF = AntiDmgType.Magic,
    _ENUM_DEF = AntiDmgType.Physic | AntiDmgType.Magic,
}

/// <summary>
/// BuffData.trigger: when a buff ticks (ActorController.TriggerBuffManager). Code 2, sent after
/// an action, only counts the buffs down.
/// </summary>
public enum _BuffTrigger
{
    TRIGGER_START = 0,
    TRIGGER_ON_RECEIVE = 1,
}
