/*
 * Packs and unpacks a reply of four int-sized fields, a short item count and that many nested
 * RandShopItem records. The flat fields go first, 13 bytes past startIndex. Each item then encodes
 * or decodes itself in place at the packer's current position, and the value it returns moves the
 * outer offset past it. Len and the header are set from the final body size plus 13.
 */
namespace CProto
{
    public class CMD_RANDSHOP_REQ_INFOSC : ProtocolHead
    {
        public uint m_uShopIndex;

        public uint m_uNextRefreshTime;

        public uint m_uRefreshTimes;

        public int m_nRefreshCost;

        public short m_stItems_arraylen;

        public RandShopItem[] m_stItems;

        public CMD_RANDSHOP_REQ_INFOSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            // The three uints are cast to int here and back in Decode, which keeps their bits.
            tPackBuffer.PackInt((int)this.m_uShopIndex);
            tPackBuffer.PackInt((int)this.m_uNextRefreshTime);
            tPackBuffer.PackInt((int)this.m_uRefreshTimes);
            tPackBuffer.PackInt(this.m_nRefreshCost);
            // m_stItems must hold at least m_stItems_arraylen entries or the loop throws
            // IndexOutOfRangeException. Entries beyond the count are not sent.
            tPackBuffer.PackShort(this.m_stItems_arraylen);
            for (int i = 0; i < (int)this.m_stItems_arraylen; i++)
            {
                RandShopItem randShopItem = this.m_stItems[i];
                int currentPosition = tPackBuffer.GetCurrentPosition();
                int number = buffersize - tPackBuffer.GetSize();
                randShopItem.Encode(ref buffer, ref number, currentPosition);
                tPackBuffer.SetPointOffset(number);
            }

            buffersize = tPackBuffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int num = 13;
            buffersize += 13;
            base.Encode(ref buffer, ref num, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_uShopIndex = (uint)tUnpackBuffer.UnPackInt();
            this.m_uNextRefreshTime = (uint)tUnpackBuffer.UnPackInt();
            this.m_uRefreshTimes = (uint)tUnpackBuffer.UnPackInt();
            this.m_nRefreshCost = tUnpackBuffer.UnPackInt();
            this.m_stItems_arraylen = tUnpackBuffer.UnPackShort();
            // Zero items gives an empty array. A negative count makes this allocation throw
            // OverflowException.
            this.m_stItems = new RandShopItem[(int)this.m_stItems_arraylen];
            for (int i = 0; i < (int)this.m_stItems_arraylen; i++)
            {
                // Each item's position is read after the previous SetPointOffset, so the items lie
                // back to back.
                int currentPosition = tUnpackBuffer.GetCurrentPosition();
                RandShopItem randShopItem = new RandShopItem();
                int pointOffset = randShopItem.Decode(ref buffer, currentPosition, tailIndex);
                tUnpackBuffer.SetPointOffset(pointOffset);
                this.m_stItems[i] = randShopItem;
            }

            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
