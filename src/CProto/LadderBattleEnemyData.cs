/*
 * Serializes one ladder opponent: five 32-bit values, a length-prefixed name byte string, a list
 * of nested MercenarySyncData records and a list of ints. The three unsigned fields are cast to
 * int when packed and back to uint when read. Nested records are written and read through their
 * own Encode and Decode at the parent's position, and the parent's cursor moves on by the size
 * each child reports.
 */
namespace CProto
{
    public class LadderBattleEnemyData
    {
        public System.UInt32		m_dwGUID;		// 对手ID
        public System.UInt32		m_dwBaseID;		// 对手基础武将Id
        public System.UInt32		m_dwLevel;		// 对手等级
        public System.Int32		m_nScore;		// 对手战斗力
        public System.Int32		m_nStat;		// 0 正常 1 未登入 2 战斗中 3 已阵亡
        /// <summary>
        /// Count written before m_szName. Decode reads this many bytes back, so it must match the
        /// length of m_szName.
        /// </summary>
        public System.Int16 m_szName_arraylen;
        public byte[] m_szName;		// 对手姓名

        public System.Int16 m_listMersCast_arraylen;
        public MercenarySyncData[]	m_listMersCast;		// 对手出战佣兵数据

        public System.Int16 m_ListMersassist_arraylen;
        public System.Int32[]	m_ListMersassist;		// 对手援军列表

        public LadderBattleEnemyData()
        {
        }

        public void Encode(ref System.Byte[] buffer, ref System.Int32 buffersize, System.Int32 startIndex)
        {
            Protocol.TPackBuffer	pack_buffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);

            // In an unchecked context (the C# default) the cast keeps the bit pattern. So
            // 4000000000 packs as -294967296, and the cast in Decode restores 4000000000.
            pack_buffer.PackInt((int)m_dwGUID);		// 对手ID
            pack_buffer.PackInt((int)m_dwBaseID);		// 对手基础武将Id
            pack_buffer.PackInt((int)m_dwLevel);		// 对手等级
            pack_buffer.PackInt(m_nScore);		// 对手战斗力
            pack_buffer.PackInt(m_nStat);		// 0 正常 1 未登入 2 战斗中 3 已阵亡
            pack_buffer.PackShort(m_szName_arraylen);
            pack_buffer.PackByteArray(ref m_szName);		// 对手姓名

            pack_buffer.PackShort(m_listMersCast_arraylen);		// 对手出战佣兵数据
            for (int i = 0; i < m_listMersCast_arraylen; i++)
            {
                MercenarySyncData	objmersynccast = m_listMersCast[i];

                System.Int32 current_pos = pack_buffer.GetCurrentPosition();
                // The child gets the room left after what this record has reported so far. It
                // overwrites buffer_left with its own size, which SetPointOffset then uses to step
                // past it.
                System.Int32 buffer_left = buffersize - pack_buffer.GetSize();
                objmersynccast.Encode(ref buffer, ref buffer_left, current_pos);

                pack_buffer.SetPointOffset(buffer_left);
            }

            pack_buffer.PackShort(m_ListMersassist_arraylen);		// 对手援军列表
            for (int i = 0; i < m_ListMersassist_arraylen; i++)
            {
                pack_buffer.PackInt(m_ListMersassist[i]);
            }

            buffersize = pack_buffer.GetSize();
        }

        public System.Int32 Decode(ref System.Byte[] buffer, System.Int32 startIndex, System.Int32 tailIndex)
        {
            Protocol.TUnpackBuffer	unpack_buffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);

            m_dwGUID = (uint)unpack_buffer.UnPackInt();		// 对手ID
            m_dwBaseID = (uint)unpack_buffer.UnPackInt();		// 对手基础武将Id
            m_dwLevel = (uint)unpack_buffer.UnPackInt();		// 对手等级
            m_nScore = unpack_buffer.UnPackInt();		// 对手战斗力
            m_nStat = unpack_buffer.UnPackInt();		// 0 正常 1 未登入 2 战斗中 3 已阵亡
            m_szName_arraylen = unpack_buffer.UnPackShort();
            m_szName = new byte[(int)m_szName_arraylen];
            m_szName = unpack_buffer.UnPackByteArray(m_szName_arraylen);		// 对手姓名

            m_listMersCast_arraylen = unpack_buffer.UnPackShort();		// 对手出战佣兵数据
            m_listMersCast = new MercenarySyncData[(int)m_listMersCast_arraylen];
            for (int i = 0; i < m_listMersCast_arraylen; i++)
            {
                System.Int32 current_pos = unpack_buffer.GetCurrentPosition();
                MercenarySyncData	objmersynccast = new MercenarySyncData();
                // Each MercenarySyncData decodes from the current position up to the same
                // tailIndex as the parent. Its returned size moves the parent's cursor before the
                // assist list is read.
                System.Int32 new_pointoffset = objmersynccast.Decode(ref buffer, current_pos, tailIndex);
                unpack_buffer.SetPointOffset(new_pointoffset);
                m_listMersCast[i] = objmersynccast;
            }

            m_ListMersassist_arraylen = unpack_buffer.UnPackShort();		// 对手援军列表
            // A negative count here makes the allocation throw, and 0 yields an empty array.
            m_ListMersassist = new int[(int)m_ListMersassist_arraylen];
            for (int i = 0; i < m_ListMersassist_arraylen; i++)
            {
                m_ListMersassist[i] = unpack_buffer.UnPackInt();
            }

            System.Int32 n_pointoffset = unpack_buffer.GetSize();

            return n_pointoffset;
        }
    }
}
