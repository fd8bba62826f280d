/*
 * Message classes for PVP new season, kill reward, sort list, fight record and time section
 * commands, all ProtocolHead subclasses sharing one layout. Each message reserves a 13-byte header
 * area and then carries a body written by TPackBuffer and read by TUnpackBuffer in one fixed field
 * order. Encode writes the body first, derives Len from its size, and then lets
 * ProtocolHead.Encode write the header at offset 0. Decode reads the body, then the header, and
 * returns the body length. Nested types such as RewardItem, PvpFightData and PvpFightRecord encode
 * and decode themselves at the outer buffer's current position, and the outer buffer is then
 * advanced by the length each one reports.
 */
namespace CProto
{
    /// <summary>
    /// The body is three 32-bit values in order: m_uScoreLastSeason, m_uCurScore, m_rewardLv.
    /// </summary>
    public class CMD_PVP_NEW_SEASONSC : ProtocolHead
    {
        public uint m_uScoreLastSeason; //上赛季积分
        public uint m_uCurScore;        //当前积分
        public int m_rewardLv;          //领取奖励等级

        public CMD_PVP_NEW_SEASONSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // The writer begins 13 bytes past startIndex, so the body never overlaps the header
            // area in front of it.
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            // The uint scores are cast to int only for packing, and the bit pattern is unchanged
            // in the default unchecked context.
            unpackbuffer.PackInt((int)this.m_uScoreLastSeason);
            unpackbuffer.PackInt((int)this.m_uCurScore);
            unpackbuffer.PackInt(this.m_rewardLv);
            buffersize = unpackbuffer.GetSize();

            // Len is the body size plus the 13 header bytes, and it is assigned before base.Encode
            // writes the header.
            this.Len = (ushort)(buffersize + 13);
            int tmpstart = 13;
            buffersize = buffersize + 13;
            // The header is always written at offset 0 with a 13-byte size, independent of
            // startIndex.
            base.Encode(ref buffer, ref tmpstart, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer packbuffer = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);

            // The fields are read in the order Encode packed them, and the casts back to uint undo
            // the int casts used when packing.
            this.m_uScoreLastSeason = (uint)packbuffer.UnPackInt();
            this.m_uCurScore = (uint)packbuffer.UnPackInt();
            this.m_rewardLv = packbuffer.UnPackInt();
            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            // The return value excludes the header, matching what a containing message would skip
            // with SetPointOffset.
            return packsize;
        }
    }

    /// <summary>
    /// The body holds only the m_reserve int.
    /// </summary>
    public class CMD_PVP_GET_KILL_REWARDCS : ProtocolHead
    {
        public int m_reserve;       //保留字段

        public CMD_PVP_GET_KILL_REWARDCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            unpackbuffer.PackInt(this.m_reserve);
            buffersize = unpackbuffer.GetSize();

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
    /// The body is a 16-bit count, that many RewardItem entries, and then one PvpFightData with no
    /// count in front of it.
    /// </summary>
    public class CMD_PVP_GET_KILL_REWARDSC : ProtocolHead
    {
        public short m_reward_arraylen;
        public RewardItem[] m_reward; //获得道具
        public PvpFightData m_stFightData; //PVP战斗数据

        public CMD_PVP_GET_KILL_REWARDSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            // The count comes from m_reward_arraylen, not from m_reward.Length, and the loop
            // indexes m_reward up to it.
            unpackbuffer.PackShort((short)this.m_reward_arraylen);
            for (int i = 0; i < m_reward_arraylen; ++i)
            {
                RewardItem tmpVal = m_reward[i];
                int pos = unpackbuffer.GetCurrentPosition();
                // The room given to each RewardItem is the capacity passed in minus the body bytes
                // already written. The RewardItem writes back its own length, which the next line
                // uses to advance.
                int size = buffersize - unpackbuffer.GetSize();
                tmpVal.Encode(ref buffer, ref size, pos);
        		unpackbuffer.SetPointOffset(size);
            }

            // The fight data starts wherever the reward loop left the writer, directly after the
            // last reward.
            int posm_stFightData = unpackbuffer.GetCurrentPosition();
            int sizem_stFightData = buffersize - unpackbuffer.GetSize();
            // The fight data has no count or presence flag, so it is always written here and
            // always expected by Decode.
            this.m_stFightData.Encode(ref buffer, ref sizem_stFightData, posm_stFightData);
        	unpackbuffer.SetPointOffset(sizem_stFightData);

            buffersize = unpackbuffer.GetSize();

            this.Len = (ushort)(buffersize + 13);
            int tmpstart = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref tmpstart, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer packbuffer = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);

            this.m_reward_arraylen = packbuffer.UnPackShort();
            // A negative count throws OverflowException at this allocation. A count of 0 yields an
            // empty array and moves straight on to the fight data.
            this.m_reward = new RewardItem[this.m_reward_arraylen];
            for (int i = 0; i < m_reward_arraylen; ++i)
            {
                int pos = packbuffer.GetCurrentPosition();
                RewardItem tmpVal = new RewardItem();
                int tmpOffset = tmpVal.Decode(ref buffer, pos, tailIndex);
                packbuffer.SetPointOffset(tmpOffset);
                m_reward[i] = tmpVal;
            }

            // A new PvpFightData is made before each decode, so any value left from an earlier
            // Decode call is replaced.
            this.m_stFightData = new PvpFightData();
            int posm_stFightData = packbuffer.GetCurrentPosition();
            // The fight data is read from the position after the last reward, and the length it
            // returns moves the reader to the end of the body.
            int tmpOffsetm_stFightData = this.m_stFightData.Decode(ref buffer, posm_stFightData, tailIndex);
        	packbuffer.SetPointOffset(tmpOffsetm_stFightData);

            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            return packsize;
        }
    }

    /// <summary>
    /// The body holds only the m_reserve int.
    /// </summary>
    public class CMD_PVP_GET_SORTLISTCS : ProtocolHead
    {
        public int m_reserve;       //保留字段

        public CMD_PVP_GET_SORTLISTCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            unpackbuffer.PackInt(this.m_reserve);
            buffersize = unpackbuffer.GetSize();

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
    /// The body holds two counted lists in order, PvPLastSortRoleData then PvPSortRoleData, each
    /// element encoding itself in place.
    /// </summary>
    public class CMD_PVP_GET_SORTLISTSC : ProtocolHead
    {
        public short m_szLastList_arraylen;
        public PvPLastSortRoleData[] m_szLastList; //最后排名
        public short m_szCurList_arraylen;
        public PvPSortRoleData[] m_szCurList; //当前排名

        public CMD_PVP_GET_SORTLISTSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            unpackbuffer.PackShort((short)this.m_szLastList_arraylen);
            for (int i = 0; i < m_szLastList_arraylen; ++i)
            {
                PvPLastSortRoleData tmpVal = m_szLastList[i];
                int pos = unpackbuffer.GetCurrentPosition();
                int size = buffersize - unpackbuffer.GetSize();
                tmpVal.Encode(ref buffer, ref size, pos);
        		unpackbuffer.SetPointOffset(size);
            }

            // The second count is written immediately after the last element of the first list,
            // and Decode expects it there.
            unpackbuffer.PackShort((short)this.m_szCurList_arraylen);
            for (int i = 0; i < m_szCurList_arraylen; ++i)
            {
                PvPSortRoleData tmpVal = m_szCurList[i];
                int pos = unpackbuffer.GetCurrentPosition();
                // The room passed in is recomputed for every element, because the writer has moved
                // past all earlier entries of both lists.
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

            // The first list is fully decoded before the second count is read. Any wrong length
            // reported by an element shifts every field after it.
            this.m_szLastList_arraylen = packbuffer.UnPackShort();
            this.m_szLastList = new PvPLastSortRoleData[this.m_szLastList_arraylen];
            for (int i = 0; i < m_szLastList_arraylen; ++i)
            {
                int pos = packbuffer.GetCurrentPosition();
                PvPLastSortRoleData tmpVal = new PvPLastSortRoleData();
                int tmpOffset = tmpVal.Decode(ref buffer, pos, tailIndex);
                packbuffer.SetPointOffset(tmpOffset);
                m_szLastList[i] = tmpVal;
            }

            // Reaching this count depends on each PvPLastSortRoleData.Decode above returning its
            // exact byte length.
            this.m_szCurList_arraylen = packbuffer.UnPackShort();
            this.m_szCurList = new PvPSortRoleData[this.m_szCurList_arraylen];
            for (int i = 0; i < m_szCurList_arraylen; ++i)
            {
                int pos = packbuffer.GetCurrentPosition();
                PvPSortRoleData tmpVal = new PvPSortRoleData();
                int tmpOffset = tmpVal.Decode(ref buffer, pos, tailIndex);
                packbuffer.SetPointOffset(tmpOffset);
                m_szCurList[i] = tmpVal;
            }

            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            return packsize;
        }
    }

    /// <summary>
    /// The body holds only the m_reserve int.
    /// </summary>
    public class CMD_PVP_GET_FIGHTREC_LISTCS : ProtocolHead
    {
        public int m_reserve;       //保留字段

        public CMD_PVP_GET_FIGHTREC_LISTCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            unpackbuffer.PackInt(this.m_reserve);
            buffersize = unpackbuffer.GetSize();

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
    /// The body is a 16-bit count followed by that many PvpFightSimpleRecord entries.
    /// </summary>
    public class CMD_PVP_GET_FIGHTREC_LISTSC : ProtocolHead
    {
        public short m_recordList_arraylen;
        public PvpFightSimpleRecord[] m_recordList; //PVP简略记录列表

        public CMD_PVP_GET_FIGHTREC_LISTSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            unpackbuffer.PackShort((short)this.m_recordList_arraylen);
            for (int i = 0; i < m_recordList_arraylen; ++i)
            {
                PvpFightSimpleRecord tmpVal = m_recordList[i];
                int pos = unpackbuffer.GetCurrentPosition();
                // Each record reports its written length through size, and the writer then moves
                // by that amount.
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

            this.m_recordList_arraylen = packbuffer.UnPackShort();
            // The array length follows the wire count, so 0 gives an empty array rather than null.
            this.m_recordList = new PvpFightSimpleRecord[this.m_recordList_arraylen];
            for (int i = 0; i < m_recordList_arraylen; ++i)
            {
                int pos = packbuffer.GetCurrentPosition();
                PvpFightSimpleRecord tmpVal = new PvpFightSimpleRecord();
                // Each record decodes from the reader's current position and returns the bytes it
                // consumed.
                int tmpOffset = tmpVal.Decode(ref buffer, pos, tailIndex);
                packbuffer.SetPointOffset(tmpOffset);
                m_recordList[i] = tmpVal;
            }

            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            return packsize;
        }
    }

    /// <summary>
    /// The body is two 32-bit values in order, m_uId then m_uGUID, each passed through an int cast.
    /// </summary>
    public class CMD_PVP_GET_FIGHTREC_DATACS : ProtocolHead
    {
        public uint m_uId;      //战报ID
        public uint m_uGUID;

        public CMD_PVP_GET_FIGHTREC_DATACS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            unpackbuffer.PackInt((int)this.m_uId);
            unpackbuffer.PackInt((int)this.m_uGUID);
            buffersize = unpackbuffer.GetSize();

            this.Len = (ushort)(buffersize + 13);
            int tmpstart = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref tmpstart, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer packbuffer = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);

            // Reading order matches packing order, and the uint casts restore the values packed
            // from uint.
            this.m_uId = (uint)packbuffer.UnPackInt();
            this.m_uGUID = (uint)packbuffer.UnPackInt();
            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            return packsize;
        }
    }

    /// <summary>
    /// The whole body is a single PvpFightRecord, with no count ahead of it.
    /// </summary>
    public class CMD_PVP_GET_FIGHTREC_DATASC : ProtocolHead
    {
        public PvpFightRecord m_data; //PVP记录详细信息

        public CMD_PVP_GET_FIGHTREC_DATASC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            // The record begins at startIndex + 13. The length it reports becomes the entire body
            // size that GetSize returns below.
            int posm_data = unpackbuffer.GetCurrentPosition();
            int sizem_data = buffersize - unpackbuffer.GetSize();
            this.m_data.Encode(ref buffer, ref sizem_data, posm_data);
        	unpackbuffer.SetPointOffset(sizem_data);

            buffersize = unpackbuffer.GetSize();

            this.Len = (ushort)(buffersize + 13);
            int tmpstart = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref tmpstart, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer packbuffer = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);

            // A new PvpFightRecord is created on every Decode, so a previous m_data is not reused.
            this.m_data = new PvpFightRecord();
            int posm_data = packbuffer.GetCurrentPosition();
            // The return value of the record's Decode is the only thing that moves the reader, so
            // packsize equals that length.
            int tmpOffsetm_data = this.m_data.Decode(ref buffer, posm_data, tailIndex);
        	packbuffer.SetPointOffset(tmpOffsetm_data);

            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            return packsize;
        }
    }

    /// <summary>
    /// The body holds only the m_reserve int.
    /// </summary>
    public class CMD_PVP_GET_TIME_SECTIONCS : ProtocolHead
    {
        public int m_reserve;       //保留字段

        public CMD_PVP_GET_TIME_SECTIONCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            unpackbuffer.PackInt(this.m_reserve);
            buffersize = unpackbuffer.GetSize();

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
    /// The body is two 32-bit values in order, m_uCurStage then m_uChgTime.
    /// </summary>
    public class CMD_PVP_GET_TIME_SECTIONSC : ProtocolHead
    {
        public uint m_uCurStage;    //当前时间段
        public uint m_uChgTime;     //切换到下一段的时间

        public CMD_PVP_GET_TIME_SECTIONSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            // Both uints are packed through int casts that keep their bits.
            unpackbuffer.PackInt((int)this.m_uCurStage);
            unpackbuffer.PackInt((int)this.m_uChgTime);
            buffersize = unpackbuffer.GetSize();

            this.Len = (ushort)(buffersize + 13);
            int tmpstart = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref tmpstart, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer packbuffer = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);

            // These values are read in the order they were packed, and casting back to uint
            // recovers them unchanged.
            this.m_uCurStage = (uint)packbuffer.UnPackInt();
            this.m_uChgTime = (uint)packbuffer.UnPackInt();
            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            // This count excludes the 13 header bytes, even though Len includes them.
            return packsize;
        }
    }
}
