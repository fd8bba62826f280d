/*
 * Holds one mercenary's battlefield id, state, HP and anger. It copies those four fields to and
 * from the network BattleFieldMerData record in either direction, and the second constructor fills
 * a new instance from such a record.
 */
using CProto;

public class AttrChangeMerData : IPackable<AttrChangeMerData, BattleFieldMerData>
{
    public int m_nMerId;
    public int m_nMerStat;
    public int m_nMerHp;
    public int m_nMerAnger;

    public AttrChangeMerData()
    {
    }

    public AttrChangeMerData(BattleFieldMerData merData)
    {
        this.Unpack(merData);
    }

    void IPackable<AttrChangeMerData, BattleFieldMerData>.Pack(BattleFieldMerData pack)
    {
        pack.m_nMerId = this.m_nMerId;
        pack.m_nMerStat = this.m_nMerStat;
        pack.m_nMerHp = this.m_nMerHp;
        pack.m_nMerAnger = this.m_nMerAnger;
    }

    void IPackable<AttrChangeMerData, BattleFieldMerData>.Unpack(BattleFieldMerData pack)
    {
        this.m_nMerId = pack.m_nMerId;
        this.m_nMerStat = pack.m_nMerStat;
        this.m_nMerHp = pack.m_nMerHp;
        this.m_nMerAnger = pack.m_nMerAnger;
    }
}
