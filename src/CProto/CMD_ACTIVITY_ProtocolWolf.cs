/*
 * Message classes whose names end in CS or SC, for activity list, activity data, activity reward
 * and hero guide commands. Each class derives from ProtocolHead and turns its public fields into
 * bytes and back. Encode writes the body with a TPackBuffer starting 13 bytes past startIndex,
 * sets Len to the body length plus 13, and only then has ProtocolHead.Encode fill the first 13
 * bytes at offset 0. Decode reads the fields with a TUnpackBuffer in exactly the order Encode
 * wrote them, then decodes the header from bytes 0 to 13, and returns the body length alone. Lists
 * travel as a 16-bit count followed by their elements; each element encodes or decodes itself in
 * place, and the outer buffer then skips past it.
 */
namespace CProto
{
    /// <summary>
    /// The whole body is the single m_reserve int. The same shape is repeated by every other class
    /// here that holds only m_reserve.
    /// </summary>
    public class CMD_ACTIVITY_GET_LISTCS : ProtocolHead
    {
        public int m_reserve;       //保留字段

        public CMD_ACTIVITY_GET_LISTCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // The body starts 13 bytes after startIndex, which leaves room for the ProtocolHead
            // part that base.Encode writes last. On entry buffersize is the capacity handed to the
            // writer.
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            unpackbuffer.PackInt(this.m_reserve);
            // GetSize gives the body bytes written, and that value replaces the capacity held in
            // buffersize.
            buffersize = unpackbuffer.GetSize();

            // Len counts header and body together, and it must be set before base.Encode so that
            // the header carries it. Len is a ushort, so a total above 65535 wraps: 65540 becomes
            // 4.
            this.Len = (ushort)(buffersize + 13);
            int tmpstart = 13;
            // On return the caller sees the full message length, 13 header bytes included.
            buffersize = buffersize + 13;
            // The header goes at offset 0 with a size of 13, whatever startIndex was. Header and
            // body therefore sit together only when startIndex is 0.
            base.Encode(ref buffer, ref tmpstart, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            // Reading begins just past the 13 header bytes and may run up to tailIndex.
            Protocol.TUnpackBuffer packbuffer = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);

            this.m_reserve = packbuffer.UnPackInt();
            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            // The header fields are read from the fixed range 0 to 13, after the body has been
            // read.
            base.Decode(ref buffer, 0, tmpstart);
            // Only the body length is returned, without the 13 header bytes, and this is the count
            // SetPointOffset uses when this decode is nested.
            return packsize;
        }
    }

    /// <summary>
    /// The body is a 16-bit element count followed by that many ActivityInfo entries, each written
    /// by the entry itself.
    /// </summary>
    public class CMD_ACTIVITY_GET_LISTSC : ProtocolHead
    {
        /// <summary>
        /// This count, not m_activityList.Length, drives the encode loop. It must not exceed the
        /// array length, and any array elements past it are not sent.
        /// </summary>
        public short m_activityList_arraylen;
        public ActivityInfo[] m_activityList; //活动列表

        public CMD_ACTIVITY_GET_LISTSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            unpackbuffer.PackShort((short)this.m_activityList_arraylen);
            for (int i = 0; i < m_activityList_arraylen; ++i)
            {
                ActivityInfo tmpVal = m_activityList[i];
                // Each element is written straight into buffer at the writer's current position,
                // not through the writer's own Pack calls.
                int pos = unpackbuffer.GetCurrentPosition();
                // size goes in as the capacity given to Encode minus the body bytes written so
                // far. The value ActivityInfo.Encode leaves in it is the step SetPointOffset moves
                // the writer by.
                int size = buffersize - unpackbuffer.GetSize();
                tmpVal.Encode(ref buffer, ref size, pos);
        		unpackbuffer.SetPointOffset(size);
            }

            buffersize = unpackbuffer.GetSize();

            this.Len = (ushort)(buffersize + 13);
            int tmpstart = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref tmpstart, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer packbuffer = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);

            this.m_activityList_arraylen = packbuffer.UnPackShort();
            // A negative count read from the wire makes this allocation throw OverflowException. A
            // count of 0 gives an empty array, and the loop does not run.
            this.m_activityList = new ActivityInfo[this.m_activityList_arraylen];
            for (int i = 0; i < m_activityList_arraylen; ++i)
            {
                int pos = packbuffer.GetCurrentPosition();
                ActivityInfo tmpVal = new ActivityInfo();
                // The element reads from the current position up to tailIndex and returns how many
                // bytes it used. Skipping exactly that many bytes lands the reader on the next
                // element.
                int tmpOffset = tmpVal.Decode(ref buffer, pos, tailIndex);
                packbuffer.SetPointOffset(tmpOffset);
                m_activityList[i] = tmpVal;
            }

            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            return packsize;
        }
    }

    /// <summary>
    /// The body holds only the m_reserve int, laid out the same way as CMD_ACTIVITY_GET_LISTCS.
    /// </summary>
    public class CMD_ACTIVITY_GET_DATACS : ProtocolHead
    {
        public int m_reserve;       //保留字段

        public CMD_ACTIVITY_GET_DATACS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            unpackbuffer.PackInt(this.m_reserve);
            buffersize = unpackbuffer.GetSize();

            // Len is set from the body size before the header is encoded, so the header reflects
            // this body.
            this.Len = (ushort)(buffersize + 13);
            int tmpstart = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref tmpstart, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer packbuffer = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);

            this.m_reserve = packbuffer.UnPackInt();
            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            return packsize;
        }
    }

    /// <summary>
    /// The body is a 16-bit count followed by that many ActivityData entries, using the same nested
    /// scheme as CMD_ACTIVITY_GET_LISTSC.
    /// </summary>
    public class CMD_ACTIVITY_GET_DATASC : ProtocolHead
    {
        public short m_activityDataList_arraylen;
        public ActivityData[] m_activityDataList; //活动数据列表

        public CMD_ACTIVITY_GET_DATASC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            unpackbuffer.PackShort((short)this.m_activityDataList_arraylen);
            for (int i = 0; i < m_activityDataList_arraylen; ++i)
            {
                ActivityData tmpVal = m_activityDataList[i];
                int pos = unpackbuffer.GetCurrentPosition();
                // The room passed to each ActivityData entry shrinks as earlier entries are
                // written, and the entry reports back through size how much it used.
                int size = buffersize - unpackbuffer.GetSize();
                tmpVal.Encode(ref buffer, ref size, pos);
        		unpackbuffer.SetPointOffset(size);
            }

            buffersize = unpackbuffer.GetSize();

            this.Len = (ushort)(buffersize + 13);
            int tmpstart = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref tmpstart, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer packbuffer = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);

            this.m_activityDataList_arraylen = packbuffer.UnPackShort();
            // The array is sized from the wire count, so a zero count leaves an empty but non-null
            // array.
            this.m_activityDataList = new ActivityData[this.m_activityDataList_arraylen];
            for (int i = 0; i < m_activityDataList_arraylen; ++i)
            {
                int pos = packbuffer.GetCurrentPosition();
                ActivityData tmpVal = new ActivityData();
                // Each ActivityData entry is decoded at the reader's position, and the reader then
                // jumps by the length the entry returns.
                int tmpOffset = tmpVal.Decode(ref buffer, pos, tailIndex);
                packbuffer.SetPointOffset(tmpOffset);
                m_activityDataList[i] = tmpVal;
            }

            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            return packsize;
        }
    }

    /// <summary>
    /// The body is two 32-bit values in a fixed order, m_uId then m_uLevel.
    /// </summary>
    public class CMD_ACTIVITY_GET_REWARDCS : ProtocolHead
    {
        public uint m_uId;
        public uint m_uLevel;

        public CMD_ACTIVITY_GET_REWARDCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            // uint fields pass through an int cast. In C#'s default unchecked context the bits are
            // kept, so 4000000000 goes out as -294967296.
            unpackbuffer.PackInt((int)this.m_uId);
            unpackbuffer.PackInt((int)this.m_uLevel);
            buffersize = unpackbuffer.GetSize();

            this.Len = (ushort)(buffersize + 13);
            int tmpstart = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref tmpstart, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer packbuffer = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);

            // Casting back to uint restores the value, so -294967296 read here becomes 4000000000
            // again.
            this.m_uId = (uint)packbuffer.UnPackInt();
            this.m_uLevel = (uint)packbuffer.UnPackInt();
            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            return packsize;
        }
    }

    /// <summary>
    /// The layout is the same as CMD_ACTIVITY_GET_REWARDCS: m_uId, then m_uLevel, each as a 32-bit
    /// int.
    /// </summary>
    public class CMD_ACTIVITY_GET_REWARDSC : ProtocolHead
    {
        public uint m_uId;
        public uint m_uLevel;

        public CMD_ACTIVITY_GET_REWARDSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            unpackbuffer.PackInt((int)this.m_uId);
            unpackbuffer.PackInt((int)this.m_uLevel);
            buffersize = unpackbuffer.GetSize();

            this.Len = (ushort)(buffersize + 13);
            int tmpstart = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref tmpstart, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer packbuffer = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);

            this.m_uId = (uint)packbuffer.UnPackInt();
            this.m_uLevel = (uint)packbuffer.UnPackInt();
            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            return packsize;
        }
    }

    /// <summary>
    /// The body is three ints in the order m_nID, m_nSortTyp, m_nPage. Decode must read them in
    /// this same order.
    /// </summary>
    public class CMD_HEROGUIDE_GETCS : ProtocolHead
    {
        public int m_nID;
        public int m_nSortTyp;
        public int m_nPage;

        public CMD_HEROGUIDE_GETCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            unpackbuffer.PackInt(this.m_nID);
            unpackbuffer.PackInt(this.m_nSortTyp);
            unpackbuffer.PackInt(this.m_nPage);
            buffersize = unpackbuffer.GetSize();

            this.Len = (ushort)(buffersize + 13);
            int tmpstart = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref tmpstart, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer packbuffer = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);

            this.m_nID = packbuffer.UnPackInt();
            this.m_nSortTyp = packbuffer.UnPackInt();
            this.m_nPage = packbuffer.UnPackInt();
            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            return packsize;
        }
    }

    /// <summary>
    /// The body holds two lists back to back: HeroGuideData entries, then plain uint values. Each
    /// list is preceded by its own 16-bit count.
    /// </summary>
    public class CMD_HEROGUIDE_GETSC : ProtocolHead
    {
        public short m_guideList_arraylen;
        public HeroGuideData[] m_guideList; //攻略信息列表
        public short m_likeList_arraylen;
        public uint[] m_likeList; //赞的攻略id列表

        public CMD_HEROGUIDE_GETSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            unpackbuffer.PackShort((short)this.m_guideList_arraylen);
            for (int i = 0; i < m_guideList_arraylen; ++i)
            {
                HeroGuideData tmpVal = m_guideList[i];
                int pos = unpackbuffer.GetCurrentPosition();
                int size = buffersize - unpackbuffer.GetSize();
                tmpVal.Encode(ref buffer, ref size, pos);
        		unpackbuffer.SetPointOffset(size);
            }

            // The second count is written right after the last guide entry. The entries that
            // follow it are single ints, not nested messages.
            unpackbuffer.PackShort((short)this.m_likeList_arraylen);
        	for (int i = 0; i < m_likeList_arraylen; ++i)
        	{
        		// Each uint is cast to int for packing, and Decode casts it back.
        		unpackbuffer.PackInt((int)this.m_likeList[i]);
        	}

            buffersize = unpackbuffer.GetSize();

            this.Len = (ushort)(buffersize + 13);
            int tmpstart = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref tmpstart, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer packbuffer = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);

            this.m_guideList_arraylen = packbuffer.UnPackShort();
            this.m_guideList = new HeroGuideData[this.m_guideList_arraylen];
            for (int i = 0; i < m_guideList_arraylen; ++i)
            {
                int pos = packbuffer.GetCurrentPosition();
                HeroGuideData tmpVal = new HeroGuideData();
                int tmpOffset = tmpVal.Decode(ref buffer, pos, tailIndex);
                packbuffer.SetPointOffset(tmpOffset);
                m_guideList[i] = tmpVal;
            }

        	// This count is found at the right spot only if every HeroGuideData.Decode above
        	// returned its exact length.
        	this.m_likeList_arraylen = packbuffer.UnPackShort();
        	this.m_likeList = new uint[this.m_likeList_arraylen];
        	for (int i = 0; i < m_likeList_arraylen; ++i)
        	{
        		m_likeList[i] = (uint)packbuffer.UnPackInt();
        	}

            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            return packsize;
        }
    }

    /// <summary>
    /// The body is m_nID, then a 16-bit length, then the raw bytes of m_nGuideDesc.
    /// </summary>
    public class CMD_HEROGUIDE_ADDCS : ProtocolHead
    {
        public int m_nID;
        public short m_nGuideDesc_arraylen;
        public byte[] m_nGuideDesc;

        public CMD_HEROGUIDE_ADDCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            unpackbuffer.PackInt(this.m_nID);
            // Decode reads back exactly m_nGuideDesc_arraylen bytes after this count. The count
            // must therefore match the bytes PackByteArray writes for m_nGuideDesc.
            unpackbuffer.PackShort((short)this.m_nGuideDesc_arraylen);
            unpackbuffer.PackByteArray(ref this.m_nGuideDesc);
            buffersize = unpackbuffer.GetSize();

            this.Len = (ushort)(buffersize + 13);
            int tmpstart = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref tmpstart, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer packbuffer = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);

            this.m_nID = packbuffer.UnPackInt();
            this.m_nGuideDesc_arraylen = packbuffer.UnPackShort();
            this.m_nGuideDesc = new byte[this.m_nGuideDesc_arraylen];
            // The array kept is the one UnPackByteArray returns, read with the count unpacked just
            // before.
            this.m_nGuideDesc = packbuffer.UnPackByteArray(m_nGuideDesc_arraylen);
            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            return packsize;
        }
    }
}
