/// <summary>
/// Indices into a mercenary's attribute array (MercenaryData.GetAttr); each equals the matching
/// CProto.CONSTANT.LIFEATT_* value.
/// </summary>
public static class GetAttribute
{
    public enum AttrType
    {
        BaseId = 0,
        Level = 2,
        Job = 3,
        Race = 4,
        Honor = 5,
        Quality = 6,
        HP = 7,
        AtkSPD = 8,
        PhyAtk = 9,
        MagicAtk = 10,
        PhyDef = 11,
        MagicDef = 12,
        Cure = 13,
        Dodge = 14,
        CriHit = 15,
        CriDmg = 16,
    }
}
