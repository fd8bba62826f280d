/*
 * Packs and unpacks a request of two uints, a shop index then an item index, each cast to int for
 * packing. Encode writes them 13 bytes past startIndex, sets Len to body size plus 13, and hands
 * index 0 and size 13 to ProtocolHead.Encode. Decode casts them back in the same order and returns
 * the body size.
 */
namespace CProto
{
    public class CMD_RANDSHOP_BUYCS : ProtocolHead
    {
        //购买商店类型
        public uint m_uShopIndex;

        //购买道具ID
        public uint m_uItemIndex;

        public CMD_RANDSHOP_BUYCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            tPackBuffer.PackInt((int)this.m_uShopIndex);
            tPackBuffer.PackInt((int)this.m_uItemIndex);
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
            this.m_uShopIndex = (uint)tUnpackBuffer.UnPackInt();
            this.m_uItemIndex = (uint)tUnpackBuffer.UnPackInt();
            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
