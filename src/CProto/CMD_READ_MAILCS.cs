/*
 * Packs and unpacks a request carrying one mail id, m_uId, as an int. Encode writes it 13 bytes
 * past startIndex, sets Len to body size plus 13, and hands index 0 and size 13 to
 * ProtocolHead.Encode. Decode casts it back to uint and returns only the body size.
 */
namespace CProto
{
    public class CMD_READ_MAILCS : ProtocolHead
    {
        //邮件具体ID
        public uint m_uId;

        public CMD_READ_MAILCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            tPackBuffer.PackInt((int)this.m_uId);
            buffersize = tPackBuffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int num = 13;
            buffersize += 13;
            base.Encode(ref buffer, ref num, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_uId = (uint)tUnpackBuffer.UnPackInt();
            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
