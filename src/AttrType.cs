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
    // 只在技能上下文中使用的临时加成
    PDur,
    MDur,
    Enhanced,
    /// <summary>
    /// AttrCount must stay last, where it equals the number of attributes, 13.
    /// </summary>
    AttrCount,
}
