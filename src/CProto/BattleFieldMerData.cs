/*
 * Serializes four 32-bit integers for one battle participant, packed and unpacked in a fixed
 * order: m_nMerId, m_nMerStat, m_nMerHp, m_nMerAnger. Neither method writes tags or names, so
 * Encode and Decode must keep the fields in the same order.
 */
namespace CProto
{
    public class BattleFieldMerData
    {
        public System.Int32 m_nMerId;// 佣兵Id
        public System.Int32 m_nMerStat;// 1 战斗未开始，2战斗中 3 已阵亡
        public System.Int32 m_nMerHp;// 血量
        public System.Int32 m_nMerAnger;// 怒气

        public BattleFieldMerData()
        {
        }

        public void Encode(ref System.Byte[] buffer, ref System.Int32 buffersize, System.Int32 startIndex)
        {
            Protocol.TPackBuffer pack_buffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);

            pack_buffer.PackInt(m_nMerId);// 佣兵Id
            pack_buffer.PackInt(m_nMerStat);// 1 战斗未开始，2战斗中 3 已阵亡
            pack_buffer.PackInt(m_nMerHp);// 血量
            pack_buffer.PackInt(m_nMerAnger);// 怒气

            // buffersize comes in as the room the caller allows and goes out as the size the pack
            // buffer reports, so a caller can move its own cursor past this record.
            buffersize = pack_buffer.GetSize();
        }

        public System.Int32 Decode(ref System.Byte[] buffer, System.Int32 startIndex, System.Int32 tailIndex)
        {
            Protocol.TUnpackBuffer unpack_buffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);

            m_nMerId = unpack_buffer.UnPackInt();// 佣兵Id
            m_nMerStat = unpack_buffer.UnPackInt();// 1 战斗未开始，2战斗中 3 已阵亡
            m_nMerHp = unpack_buffer.UnPackInt();// 血量
            m_nMerAnger = unpack_buffer.UnPackInt();// 怒气

            System.Int32 n_pointoffset = unpack_buffer.GetSize();

            return n_pointoffset;
        }
    }
}
