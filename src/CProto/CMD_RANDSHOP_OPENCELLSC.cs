/*
 * Packs and unpacks a reply whose body is the byte m_bSuc. Encode writes it 13 bytes past
 * startIndex and sets Len to body size plus 13 before ProtocolHead.Encode writes the header from
 * index 0. Decode reads the byte from startIndex + 13 and returns only the body size.
 */
namespace CProto
{
    public class CMD_RANDSHOP_OPENCELLSC : ProtocolHead
    {
        //开格子是否成功
        public byte m_bSuc;

        public CMD_RANDSHOP_OPENCELLSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            tPackBuffer.PackByte(this.m_bSuc);
            buffersize = tPackBuffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int num = 13;
            buffersize += 13;
            base.Encode(ref buffer, ref num, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_bSuc = tUnpackBuffer.UnPackByte();
            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
