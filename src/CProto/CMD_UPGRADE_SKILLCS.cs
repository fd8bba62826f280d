/*
 * Packs and unpacks a request of two ints, m_nBaseID then m_nSkillID. Encode writes them 13 bytes
 * past startIndex, sets Len to body size plus 13, and hands index 0 and size 13 to
 * ProtocolHead.Encode. Decode reads them in the same order and returns the body size.
 */
namespace CProto
{
    public class CMD_UPGRADE_SKILLCS : ProtocolHead
    {
        public int m_nBaseID;

        public int m_nSkillID;
        public CMD_UPGRADE_SKILLCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            tPackBuffer.PackInt(this.m_nBaseID);
            tPackBuffer.PackInt(this.m_nSkillID);
            buffersize = tPackBuffer.GetSize();
            // If GetSize reports 8 bytes for the two ints, Len is 21.
            this.Len = (ushort)(buffersize + 13);
            int num = 13;
            buffersize += 13;
            base.Encode(ref buffer, ref num, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_nBaseID = tUnpackBuffer.UnPackInt();
            this.m_nSkillID = tUnpackBuffer.UnPackInt();
            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
