/*
 * Packs and unpacks a reply of an int count, a byte flag and a uint timestamp, in that order.
 * Encode writes them 13 bytes past startIndex and sets Len to body size plus 13 before
 * ProtocolHead.Encode writes the header from index 0. Decode reads them back in the same order and
 * returns only the body size.
 */
namespace CProto
{
    public class CMD_PVEPERIOD_ONEKEYSC : ProtocolHead
    {
        public int m_nRemainTimes; //除了本次扫荡外的剩余次数

		public byte m_bRecordFlag; //记录标志位

		public uint m_uNextTime; //cd终了时间戳

		public CMD_PVEPERIOD_ONEKEYSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            tPackBuffer.PackInt(this.m_nRemainTimes);
            tPackBuffer.PackByte(this.m_bRecordFlag);
            // The uint timestamp travels as an int through the cast and is cast back on decode, so
            // its bits are kept even above int.MaxValue.
            tPackBuffer.PackInt((int)this.m_uNextTime);
            buffersize = tPackBuffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int num = 13;
            buffersize += 13;
            base.Encode(ref buffer, ref num, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_nRemainTimes = tUnpackBuffer.UnPackInt();
            this.m_bRecordFlag = tUnpackBuffer.UnPackByte();
            this.m_uNextTime = (uint)tUnpackBuffer.UnPackInt();
            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
