/*
 * Packs and unpacks a reply of two ints, m_nBQPlayID then m_nHCPlayID. Encode writes them 13 bytes
 * past startIndex, sets Len to body size plus 13, and hands index 0 and size 13 to
 * ProtocolHead.Encode. Decode reads them in the same order and returns the body size.
 */
namespace CProto
{
    public class CMD_PVEPERIOD_REFRESH_PLAYSC : ProtocolHead
    {
        public int m_nBQPlayID;

        public int m_nHCPlayID;

        public CMD_PVEPERIOD_REFRESH_PLAYSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            tPackBuffer.PackInt(this.m_nBQPlayID);
            tPackBuffer.PackInt(this.m_nHCPlayID);
            buffersize = tPackBuffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int num = 13;
            buffersize += 13;
            base.Encode(ref buffer, ref num, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            // Decode reads the fields in the order Encode packs them. Swapping either side would
            // swap the two ids.
            this.m_nBQPlayID = tUnpackBuffer.UnPackInt();
            this.m_nHCPlayID = tUnpackBuffer.UnPackInt();
            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
