/*
 * Packs and unpacks a reply of three ints: base id, skill id and skill level, in that order.
 * Encode writes them 13 bytes past startIndex and sets Len to body size plus 13 before
 * ProtocolHead.Encode writes the header from index 0. Decode reads them back in the same order and
 * returns only the body size.
 */
namespace CProto
{
    public class CMD_UPGRADE_SKILLSC : ProtocolHead
    {
        public int m_nBaseID;

        public int m_nSkillID;

        public int m_nSkillLvl;

        public CMD_UPGRADE_SKILLSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            tPackBuffer.PackInt(this.m_nBaseID);
            tPackBuffer.PackInt(this.m_nSkillID);
            tPackBuffer.PackInt(this.m_nSkillLvl);
            buffersize = tPackBuffer.GetSize();
            // If GetSize reports 12 bytes for the three ints, Len is 25 and buffersize leaves as
            // 25.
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
            this.m_nSkillLvl = tUnpackBuffer.UnPackInt();
            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
