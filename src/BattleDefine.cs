/// <summary>
/// How a skill's targetType (the SkillTarget codes) is offered for manual targeting.
/// </summary>
public enum CTarget
{
    TeammatesAndHimself = 0,
    Enemies = 1,
    Teammates = 2,
    EnemiesAndHimself = 3,
    Everyone = 4,
    Self = 5,
    DeadTm = 6,
    Himself = 7,
    DeadEny = 8,
}

/// <summary>
/// MercenaryBaseData.assistCon: which fighters an assist's halo goes to (param is the race, job or
/// actor id to match).
/// </summary>
public enum CBuffCondition
{
    ALWAYS,
    RACE,
    CLASS,
    COERTION,
}

public enum CJob
{
    GUO_DO = 3,
}

/// <summary>
/// SkillEffectData.effectType codes (SkillSystem's effect table): 4 restores HP.
/// </summary>
public enum CEffectType
{
    CHANGE_HP = 4,
}

public enum CBattleGuide
{
    MYSTICAL_GAL,
}

/// <summary>
/// Item subtype of spell scrolls; 0 asks GetItemSingleListOfType for every subtype.
/// </summary>
public enum CSpellCategory
{
    SPELL_BOOK,
}
