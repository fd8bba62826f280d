// 角色属性类型
public enum AttrType
{
    HP,
    AtkSpd,
    PhyAtk,
    MagicAtk,
    PhyDef,
    MagicDef,
    Cure,
    Dodge,
    CriHit,
    CriDmg,
    /// <summary>
    /// AttrCount must stay last, where it equals the number of attributes, 10.
    /// </summary>
    AttrCount,
}
