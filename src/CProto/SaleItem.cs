/*
 * Serializes a sale entry as two unsigned 16-bit IDs and an unsigned 32-bit count. Each is carried
 * as the signed type of the same width and cast back on reading.
 */
namespace CProto
{
    public class SaleItem
    {
        public System.UInt16 m_wBaseID;		// 基础装备的ID
        public System.UInt16 m_wItemID;		// ID
        public System.UInt32 m_dwCount;		// 数量

        public SaleItem()
        {
        }

        public void Encode(ref System.Byte[] buffer, ref System.Int32 buffersize, System.Int32 startIndex)
        {
            Protocol.TPackBuffer pack_buffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);

            // Order matters: m_wBaseID goes before m_wItemID. Both are plain 16-bit values with no
            // tag, so swapping them on one side would quietly exchange the two IDs.
            pack_buffer.PackShort((short)m_wBaseID);		// 基础装备的ID
            pack_buffer.PackShort((short)m_wItemID);		// ID
            pack_buffer.PackInt((int)m_dwCount);		// 数量

            buffersize = pack_buffer.GetSize();
        }

        public System.Int32 Decode(ref System.Byte[] buffer, System.Int32 startIndex, System.Int32 tailIndex)
        {
            Protocol.TUnpackBuffer unpack_buffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);

            m_wBaseID = (ushort)unpack_buffer.UnPackShort();		// 基础装备的ID
            m_wItemID = (ushort)unpack_buffer.UnPackShort();		// ID
            m_dwCount = (uint)unpack_buffer.UnPackInt();		// 数量

            System.Int32 n_pointoffset = unpack_buffer.GetSize();

            return n_pointoffset;
        }
    }
}
