/*
 * Converts a mercenary's rune slot to and from Pack_EquippingRune: the flag travels as 1 or 0 and
 * the rune as its ID, 0 when absent.
 */
using Assets.GameLogic.Data;
using CProto;

public class EquippingRune : IPackable<EquippingRune, Pack_EquippingRune>
{
    public int mercenaryID;
    public bool equiped;
    public ItemRuneData data;

    void IPackable<EquippingRune, Pack_EquippingRune>.Pack(Pack_EquippingRune pack)
    {
        pack.m_nMercenaryID = mercenaryID;
        pack.m_nEquiped = equiped ? 1 : 0;
        pack.m_nItemRuneId = data != null ? data.ID : 0;
    }

    void IPackable<EquippingRune, Pack_EquippingRune>.Unpack(Pack_EquippingRune pack)
    {
        mercenaryID = pack.m_nMercenaryID;
        equiped = pack.m_nEquiped == 1;
        // The rune row is looked up again by ID through ItemSystem.
        data = GameLayer.ItemSystem.GetRuneData(pack.m_nItemRuneId);
    }
}
