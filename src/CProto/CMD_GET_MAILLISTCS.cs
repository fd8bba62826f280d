/*
 * Packs and unpacks a request carrying one start id, m_uBeginID. Encode writes it 13 bytes past
 * startIndex, sets Len to body size plus 13, and hands index 0 and size 13 to ProtocolHead.Encode.
 * Decode reads it from startIndex + 13 and returns only the body size.
 */
namespace CProto
{
    public class CMD_GET_MAILLISTCS : ProtocolHead
    {
        public uint m_uBeginID;

        public CMD_GET_MAILLISTCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            // The uint-to-int cast keeps the bit pattern, and Decode's cast back restores the
            // original value.
            tPackBuffer.PackInt((int)this.m_uBeginID);
            buffersize = tPackBuffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int num = 13;
            buffersize += 13;
            base.Encode(ref buffer, ref num, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_uBeginID = (uint)tUnpackBuffer.UnPackInt();
            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
