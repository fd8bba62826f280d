/*
 * Packs and unpacks a reply holding one int, m_bSuc, written with PackInt after 13 reserved bytes.
 * Len is set to body size plus 13 before ProtocolHead.Encode fills the header from index 0. Decode
 * returns the body size, not the size of the whole message.
 */
namespace CProto
{
    public class CMD_COMMON_SHOP_BUYSC : ProtocolHead
    {
        public int m_bSuc;

        public CMD_COMMON_SHOP_BUYSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            tPackBuffer.PackInt(this.m_bSuc);
            buffersize = tPackBuffer.GetSize();
            // If GetSize reports 4 bytes for the int, Len becomes 17 and buffersize leaves as 17.
            this.Len = (ushort)(buffersize + 13);
            int num = 13;
            buffersize += 13;
            base.Encode(ref buffer, ref num, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_bSuc = tUnpackBuffer.UnPackInt();
            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
