/*
 * Packs and unpacks a request whose body is the single byte m_bReserve. Encode writes the body 13
 * bytes past startIndex, sets Len to body size plus 13, then hands index 0 and size 13 to
 * ProtocolHead.Encode for the header. Decode reads the byte from startIndex + 13 and returns the
 * body size alone.
 */
namespace CProto
{
    public class CMD_CAMP_SYNCCS : ProtocolHead
    {
        public byte m_bReserve;

        public CMD_CAMP_SYNCCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            tPackBuffer.PackByte(this.m_bReserve);
            buffersize = tPackBuffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int num = 13;
            buffersize += 13;
            base.Encode(ref buffer, ref num, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_bReserve = tUnpackBuffer.UnPackByte();
            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
