/*
 * Serializes two 32-bit values, m_bPlotId then m_bTime, with m_bTime stored unsigned and carried
 * as a signed int on the wire. Decode returns the unpack buffer's reported size.
 */
namespace CProto
{
    public class plotToCliData
    {
        public System.Int32 m_bPlotId;		// 通知客户端立即开始剧情id 为0表示不开始
        public System.UInt32 m_bTime;		// 剧情开始至现在的时间（单位ms）

        public plotToCliData()
        {
        }

        public void Encode(ref System.Byte[] buffer, ref System.Int32 buffersize, System.Int32 startIndex)
        {
            Protocol.TPackBuffer pack_buffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);

            pack_buffer.PackInt(m_bPlotId);		// 通知客户端立即开始剧情id 为0表示不开始
            // The unchecked cast keeps the bits, so a time of 3000000000 travels as -1294967296,
            // and Decode's uint cast restores it.
            pack_buffer.PackInt((int)m_bTime);		// 剧情开始至现在的时间（单位ms）

            buffersize = pack_buffer.GetSize();
        }

        public System.Int32 Decode(ref System.Byte[] buffer, System.Int32 startIndex, System.Int32 tailIndex)
        {
            Protocol.TUnpackBuffer unpack_buffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);

            m_bPlotId = unpack_buffer.UnPackInt();		// 通知客户端立即开始剧情id 为0表示不开始
            m_bTime = (uint)unpack_buffer.UnPackInt();		// 剧情开始至现在的时间（单位ms）

            System.Int32 n_pointoffset = unpack_buffer.GetSize();

            return n_pointoffset;
        }
    }
}
