/// <summary>
/// Dealing with control effects, such as stun(ctrl_stun), poison(ctrl_poison)...
/// </summary>
public enum eBuffEffect
{
    /// <summary>
    /// Values have gaps (8, 9, 11 and 17 are not members), so do not renumber or cast from a dense
    /// range.
    /// </summary>
    BE_MODATTR = 1,
    BE_PDMG = 2,
    BE_MDMG = 3,
    BE_CURE = 4,
    BE_RATEDMG = 5,
    BE_TAUNT = 6,
    BE_SHIELD = 7,
    BE_NONCOST = 10,
    BE_INFECT = 12,
    BE_REFLECT = 13,
    BE_ANTICTRL = 14,
    BE_GUARD = 15,
    BE_DRAWLIFE = 16,
    BE_STATUS = 18,
    BE_MODATTREX = 19,
    BE_ANTIDMG = 20,
    BE_SETATTR = 21
}

/// <summary>
/// Effects of skill, usually triggered
/// </summary>
public enum eSkillEffect
{
    /// <summary>
    /// Effect ids 1 to 14 are the keys for effect handlers.
    /// </summary>
    SE_ADDBUFF = 1,
    SE_PDMG = 2,
    SE_MDMG = 3,
    SE_CURE = 4,
    SE_BOOM = 5,
    SE_MODATTR = 6,
    SE_RATEDMG = 7,
    SE_ZHANSHA = 8,
    SE_CLEARBUFF = 9,
    SE_USESKILL = 10,
    SE_INCRAGE = 11,
    SE_IMMATTACK = 12,
    SE_RELIVE = 13,
    SE_ADDBUFF_AFTER = 14
}
