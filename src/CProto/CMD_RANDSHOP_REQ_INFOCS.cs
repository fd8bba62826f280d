/*
 * Packs and unpacks a request whose body is the int m_bRefresh, written with PackInt rather than
 * as a byte. Encode places it 13 bytes past startIndex, sets Len to body size plus 13, and hands
 * index 0 and size 13 to ProtocolHead.Encode. Decode reads it back and returns the body size.
 */
namespace CProto
{
    public class CMD_RANDSHOP_REQ_INFOCS : ProtocolHead
    {
        public int m_bRefresh;

        public CMD_RANDSHOP_REQ_INFOCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            tPackBuffer.PackInt(this.m_bRefresh);
            buffersize = tPackBuffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int num = 13;
            buffersize += 13;
            base.Encode(ref buffer, ref num, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_bRefresh = tUnpackBuffer.UnPackInt();
            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
