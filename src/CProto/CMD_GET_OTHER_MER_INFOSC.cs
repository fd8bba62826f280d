/*
 * Packs and unpacks a reply made of the byte m_nResult and one nested EnemyData record. After the
 * byte, EnemyData encodes or decodes itself in place at the packer's current position, and the
 * value it hands back goes to SetPointOffset so the body size includes it. Len and the header are
 * then set from that size plus 13.
 */
namespace CProto
{
    public class CMD_GET_OTHER_MER_INFOSC : ProtocolHead
    {
        public byte m_nResult;
        public EnemyData m_nEnemy;
        public CMD_GET_OTHER_MER_INFOSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            tPackBuffer.PackByte(this.m_nResult);
            int currentPosition = tPackBuffer.GetCurrentPosition();
            // number is the room left after the result byte, and EnemyData.Encode overwrites it by
            // ref.
            int number = buffersize - tPackBuffer.GetSize();
            this.m_nEnemy.Encode(ref buffer, ref number, currentPosition);
            tPackBuffer.SetPointOffset(number);
            buffersize = tPackBuffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int num = 13;
            buffersize += 13;
            base.Encode(ref buffer, ref num, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_nResult = tUnpackBuffer.UnPackByte();
            // A new EnemyData is created on every decode.
            this.m_nEnemy = new EnemyData();
            int currentPosition = tUnpackBuffer.GetCurrentPosition();
            int pointOffset = this.m_nEnemy.Decode(ref buffer, currentPosition, tailIndex);
            tUnpackBuffer.SetPointOffset(pointOffset);
            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
