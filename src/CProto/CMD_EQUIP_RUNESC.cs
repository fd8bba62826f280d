/*
 * Packs and unpacks a reply with an int, a byte result, a rune int and one nested Item. The three
 * flat fields go first, after 13 reserved bytes. The Item then encodes or decodes itself straight
 * into the same buffer at the packer's current position, and the value it hands back goes to
 * SetPointOffset so the outer size covers it. Len and the header follow from that total.
 */
namespace CProto
{
    public class CMD_EQUIP_RUNESC : ProtocolHead
    {
        public int m_nBaseID;

        public byte m_bResult;

        public int m_RuneID;

        public Item m_Item;

        public CMD_EQUIP_RUNESC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            tPackBuffer.PackInt(this.m_nBaseID);
            tPackBuffer.PackByte(this.m_bResult);
            tPackBuffer.PackInt(this.m_RuneID);
            int currentPosition = tPackBuffer.GetCurrentPosition();
            // number starts as buffersize less what is already packed. Item.Encode updates it by
            // ref before it is used to move the outer offset.
            int number = buffersize - tPackBuffer.GetSize();
            this.m_Item.Encode(ref buffer, ref number, currentPosition);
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
            this.m_nBaseID = tUnpackBuffer.UnPackInt();
            this.m_bResult = tUnpackBuffer.UnPackByte();
            this.m_RuneID = tUnpackBuffer.UnPackInt();
            // Decode always builds a new Item, replacing any Item held before.
            this.m_Item = new Item();
            int currentPosition = tUnpackBuffer.GetCurrentPosition();
            int pointOffset = this.m_Item.Decode(ref buffer, currentPosition, tailIndex);
            tUnpackBuffer.SetPointOffset(pointOffset);
            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
