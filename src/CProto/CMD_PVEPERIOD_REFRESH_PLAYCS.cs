/*
 * Packs and unpacks a request whose body is the single byte m_bReserve. Encode writes it 13 bytes
 * past startIndex, sets Len to body size plus 13, and hands index 0 and size 13 to
 * ProtocolHead.Encode. Decode reads the byte from startIndex + 13 and returns only the body size.
 */
namespace CProto
{
    public class CMD_PVEPERIOD_REFRESH_PLAYCS : ProtocolHead
    {
        public byte m_bReserve;

        public CMD_PVEPERIOD_REFRESH_PLAYCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            tPackBuffer.PackByte(this.m_bReserve);
            buffersize = tPackBuffer.GetSize();
            // If GetSize reports 1 for the byte, Len is 14.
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
