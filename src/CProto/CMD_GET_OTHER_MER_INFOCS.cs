/*
 * Packs and unpacks a request of an id, m_uGuid, followed by the byte m_bBattleType. Encode writes
 * both 13 bytes past startIndex, sets Len to body size plus 13, and hands index 0 and size 13 to
 * ProtocolHead.Encode. Decode reads them in the same order and returns the body size.
 */
namespace CProto
{
    public class CMD_GET_OTHER_MER_INFOCS : ProtocolHead
    {
        public uint m_uGuid;
        public byte m_bBattleType;
        public CMD_GET_OTHER_MER_INFOCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            tPackBuffer.PackInt((int)this.m_uGuid);
            // If GetSize reports 5 bytes for the int and the byte, Len becomes 18.
            tPackBuffer.PackByte(this.m_bBattleType);
            buffersize = tPackBuffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int num = 13;
            buffersize += 13;
            base.Encode(ref buffer, ref num, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_uGuid = (uint)tUnpackBuffer.UnPackInt();
            this.m_bBattleType = tUnpackBuffer.UnPackByte();
            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
