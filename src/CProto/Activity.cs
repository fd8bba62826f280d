/*
 * Defines message types that each write a fixed sequence of fields into a shared byte buffer after
 * a ProtocolHead header and read them back in the same order. Encode packs the body starting
 * HeadLen bytes past startIndex, then sets Len to body size plus HeadLen, grows buffersize by
 * HeadLen and has the base class write the header at offset 0. Decode unpacks the body from
 * startIndex plus HeadLen up to tailIndex, sets Len the same way, has the base read the header at
 * offset 0 and returns the body size alone. Variable-length data travels as a 16-bit count
 * followed by its items, and nested records encode or decode themselves in place while the outer
 * cursor is moved past them. The wire carries no field tags, so Encode and Decode of each type
 * must keep the same field order.
 */
using System;
using Protocol;

namespace CProto
{
    //兵营
    public class CMD_CAMP_SYNCSC : ProtocolHead
	{
        /// <summary>
        /// No field is set here, so both arrays stay null until Decode or the caller fills them;
        /// Encode with a nonzero count needs them assigned first.
        /// </summary>
        public CMD_CAMP_SYNCSC()
		{
		}
		/// <summary>
		/// Encode loops up to this count rather than the array's Length, so it must not exceed
		/// m_szBuildingIDs.Length or indexing throws; a smaller count silently drops the tail of
		/// the array.
		/// </summary>
		public short m_szBuildingIDs_arraylen;
		public int[] m_szBuildingIDs;
		/// <summary>
		/// The levels list carries its own count, separate from the IDs, so nothing in this class
		/// forces the two lists to have equal length or to line up by index.
		/// </summary>
		public short m_szBuildingLevels_arraylen;
		public int[] m_szBuildingLevels;
	
		/// <summary>
		/// Worked example, if PackShort and PackInt write 2 and 4 bytes: two IDs and two levels
		/// give a body of 2+8+2+8 = 20 bytes, so Len becomes 20 + HeadLen and buffersize leaves
		/// holding the whole message size, 20 + HeadLen.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			// The body starts HeadLen bytes past startIndex, leaving room for the header;
			// buffersize here is the capacity handed to the packer, not a size already written.
			TPackBuffer buf = new TPackBuffer(ref buffer, buffersize, startIndex + HeadLen);
			buf.PackShort(m_szBuildingIDs_arraylen);
			for( int i=0; i<m_szBuildingIDs_arraylen; i++)
			{
				buf.PackInt(m_szBuildingIDs[i]);
			}
			buf.PackShort(m_szBuildingLevels_arraylen);
			for( int i=0; i<m_szBuildingLevels_arraylen; i++)
			{
				buf.PackInt(m_szBuildingLevels[i]);
			}
			// buffersize is reused from here on: it now holds the body size that GetSize reports,
			// not the capacity passed in.
			buffersize = buf.GetSize();
			// Len is 16-bit, so body plus header must stay below 65536 bytes for this cast to hold
			// the true length.
			this.Len = (UInt16)(buffersize + HeadLen);
			int oStartIndex = HeadLen;
			buffersize = buffersize + HeadLen;
			// The header is written last because it carries Len, which is only known once the body
			// is packed; oStartIndex passes HeadLen as the size argument and the header lands at
			// offset 0 of buffer.
			base.Encode(ref buffer, ref oStartIndex, 0);
		}
		/// <summary>
		/// The returned value is the body size only, while Len includes HeadLen, so a caller
		/// stepping through a buffer gets two different lengths from one call.
		/// </summary>
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			TUnpackBuffer buf = new TUnpackBuffer(ref buffer, startIndex + HeadLen, tailIndex);
			m_szBuildingIDs_arraylen = (Int16)buf.UnPackShort();
			// A new array is allocated on every decode; a negative count read from the wire makes
			// this allocation throw OverflowException before any element is read.
			this.m_szBuildingIDs = new Int32[(int)m_szBuildingIDs_arraylen];
			for( int i=0; i<m_szBuildingIDs_arraylen; i++)
			{
				m_szBuildingIDs[i] = buf.UnPackInt();
			}
			// The second count is read only after every ID, so a wrong first count shifts the
			// levels and everything after them.
			m_szBuildingLevels_arraylen = (Int16)buf.UnPackShort();
			this.m_szBuildingLevels = new Int32[(int)m_szBuildingLevels_arraylen];
			for( int i=0; i<m_szBuildingLevels_arraylen; i++)
			{
				m_szBuildingLevels[i] = buf.UnPackInt();
			}
			Int32 size = buf.GetSize();
			this.Len = (UInt16)(size + HeadLen);
			int oStartIndex = HeadLen;
			// The header is read from offset 0 after the body, with HeadLen passed as its tail
			// index.
			base.Decode( ref buffer, 0, oStartIndex); 
			return size;
		}
	};
	/// <summary>
	/// The body is a single int, 4 bytes if PackInt writes 4, so the encoded message is HeadLen + 4
	/// bytes in that case.
	/// </summary>
	public class CMD_CAMP_BUILDCS : ProtocolHead
	{
        public CMD_CAMP_BUILDCS()
		{
		}
		public Int32 m_nBuildingID;
	
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer buf = new TPackBuffer(ref buffer, buffersize, startIndex + HeadLen);
			buf.PackInt(m_nBuildingID);
			buffersize = buf.GetSize();
			this.Len = (UInt16)(buffersize + HeadLen);
			int oStartIndex = HeadLen;
			buffersize = buffersize + HeadLen;
			// Same ordering as the other types: Len must be set before base.Encode runs, since the
			// header takes its length from it.
			base.Encode(ref buffer, ref oStartIndex, 0);
		}
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			TUnpackBuffer buf = new TUnpackBuffer(ref buffer, startIndex + HeadLen, tailIndex);
			m_nBuildingID = (Int32)buf.UnPackInt();
			Int32 size = buf.GetSize();
			this.Len = (UInt16)(size + HeadLen);
			int oStartIndex = HeadLen;
			base.Decode( ref buffer, 0, oStartIndex); 
			return size;
		}
	};
	/// <summary>
	/// The two ints are packed ID first, then level, and Decode reads them in that order; swapping
	/// either side swaps the values without any error.
	/// </summary>
	public class CMD_CAMP_BUILDSC : ProtocolHead
	{
        public CMD_CAMP_BUILDSC()
		{
		}
		public Int32 m_nBuildingID;
		public Int32 m_nBuildingLevel;
	
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer buf = new TPackBuffer(ref buffer, buffersize, startIndex + HeadLen);
			buf.PackInt(m_nBuildingID);
			buf.PackInt(m_nBuildingLevel);
			buffersize = buf.GetSize();
			this.Len = (UInt16)(buffersize + HeadLen);
			int oStartIndex = HeadLen;
			buffersize = buffersize + HeadLen;
			base.Encode(ref buffer, ref oStartIndex, 0);
		}
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			TUnpackBuffer buf = new TUnpackBuffer(ref buffer, startIndex + HeadLen, tailIndex);
			m_nBuildingID = (Int32)buf.UnPackInt();
			// Nothing checks the values read; whatever four-byte ints are in the buffer are taken
			// as ID and level.
			m_nBuildingLevel = (Int32)buf.UnPackInt();
			Int32 size = buf.GetSize();
			this.Len = (UInt16)(size + HeadLen);
			int oStartIndex = HeadLen;
			base.Decode( ref buffer, 0, oStartIndex); 
			return size;
		}
	};
	//领彩金
    public class CMD_BALL_GATHERCS : ProtocolHead
	{
        public CMD_BALL_GATHERCS()
		{
		}
		public Int32 m_nId; //球d索引
	
		/// <summary>
		/// The layout is one int, the same as CMD_BALL_GATHERSC below, so a body alone cannot tell
		/// the two types apart.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer buf = new TPackBuffer(ref buffer, buffersize, startIndex + HeadLen);
			buf.PackInt(m_nId);
			buffersize = buf.GetSize();
			this.Len = (UInt16)(buffersize + HeadLen);
			int oStartIndex = HeadLen;
			buffersize = buffersize + HeadLen;
			base.Encode(ref buffer, ref oStartIndex, 0);
		}
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			TUnpackBuffer buf = new TUnpackBuffer(ref buffer, startIndex + HeadLen, tailIndex);
			// Reads exactly one int; any bytes after it up to tailIndex are left untouched and not
			// counted in size.
			m_nId = (Int32)buf.UnPackInt();
			Int32 size = buf.GetSize();
			this.Len = (UInt16)(size + HeadLen);
			int oStartIndex = HeadLen;
			base.Decode( ref buffer, 0, oStartIndex); 
			return size;
		}
	};
	public class CMD_BALL_GATHERSC : ProtocolHead
	{
        public CMD_BALL_GATHERSC()
		{
		}
		public Int32 m_nId; //球d索引
	
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer buf = new TPackBuffer(ref buffer, buffersize, startIndex + HeadLen);
			// Identical packing to CMD_BALL_GATHERCS, so one m_nId value yields the same body
			// bytes in either type.
			buf.PackInt(m_nId);
			buffersize = buf.GetSize();
			this.Len = (UInt16)(buffersize + HeadLen);
			int oStartIndex = HeadLen;
			buffersize = buffersize + HeadLen;
			base.Encode(ref buffer, ref oStartIndex, 0);
		}
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			TUnpackBuffer buf = new TUnpackBuffer(ref buffer, startIndex + HeadLen, tailIndex);
			m_nId = (Int32)buf.UnPackInt();
			Int32 size = buf.GetSize();
			this.Len = (UInt16)(size + HeadLen);
			int oStartIndex = HeadLen;
			base.Decode( ref buffer, 0, oStartIndex); 
			return size;
		}
	};
	public class CMD_BALL_NEWSC : ProtocolHead
	{
        public CMD_BALL_NEWSC()
		{
		}
		/// <summary>
		/// Number of BallInfo records that follow; Encode indexes m_data up to this count, so every
		/// slot below it must be non-null.
		/// </summary>
		public Int16 m_data_arraylen;
		public BallInfo[] m_data;
	
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer buf = new TPackBuffer(ref buffer, buffersize, startIndex + HeadLen);
			buf.PackShort(m_data_arraylen);
			for( int i=0; i<m_data_arraylen; i++)
			{
				// Each record encodes itself straight into buffer at the packer's current position
				// rather than through buf.
				BallInfo pointInfo = m_data[i];
				int oStartIndex = buf.GetCurrentPosition();
				// Space left for this record: the capacity passed in minus the bytes packed so
				// far; the record's Encode may overwrite bufSize.
				int bufSize = buffersize - buf.GetSize();
				pointInfo.Encode(ref buffer, ref bufSize, oStartIndex);
				// Whatever the record's Encode left in bufSize is how far the packer's cursor
				// moves; without this step the next record and GetSize would ignore the bytes just
				// written.
				buf.SetPointOffset(bufSize);
			}
			buffersize = buf.GetSize();
			this.Len = (UInt16)(buffersize + HeadLen);
			// Named oStartIndex1 because C# does not allow an enclosing-scope local to reuse the
			// name oStartIndex already declared inside the loop.
			int oStartIndex1 = HeadLen;
			buffersize = buffersize + HeadLen;
			base.Encode(ref buffer, ref oStartIndex1, 0);
		}
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			// tailIndex bounds the whole message, and each nested BallInfo is given the same
			// tailIndex rather than a limit of its own.
			TUnpackBuffer buf = new TUnpackBuffer(ref buffer, startIndex + HeadLen, tailIndex);
			m_data_arraylen = (Int16)buf.UnPackShort();
			this.m_data = new BallInfo[(int)m_data_arraylen];
			for( int i=0; i<m_data_arraylen; i++)
			{
				int oStartIndex = buf.GetCurrentPosition();
				// A new BallInfo per slot, so no two slots share a record.
				BallInfo info = new BallInfo();
				// The record decodes from the unpacker's current position and returns a count that
				// SetPointOffset uses to move the cursor past it, keeping the next record aligned.
				int bufSize = info.Decode(ref buffer, oStartIndex, tailIndex);
				buf.SetPointOffset(bufSize);
				m_data[i] = info;
			}
			Int32 size = buf.GetSize();
			this.Len = (UInt16)(size + HeadLen);
			int oStartIndex1 = HeadLen;
			base.Decode( ref buffer, 0, oStartIndex1); 
			return size;
		}
	};
        public class CMD_TRAVELLERBAR_INFO_REQCS : ProtocolHead
        {
	        public CMD_TRAVELLERBAR_INFO_REQCS() {}
	        /// <summary>
	        /// The request's whole body is this one byte, packed with PackByte and read back with
	        /// UnPackByte.
	        /// </summary>
	        public byte m_bReserve;
	
	        public override void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
	        {
		        TPackBuffer buf = new TPackBuffer(ref buffer,buffersize,startIndex + HeadLen);
		        buf.PackByte(m_bReserve);
		        buffersize = buf.GetSize();
		        this.Len = (UInt16)(buffersize + HeadLen);
		        int oStartIndex=HeadLen;
		        buffersize = buffersize + HeadLen;
		        base.Encode(ref buffer, ref oStartIndex, 0);
	        }
	        public override Int32 Decode (ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
	        {
		        TUnpackBuffer buf = new TUnpackBuffer(ref buffer,startIndex + HeadLen,tailIndex);
		        m_bReserve = (byte)buf.UnPackByte();
		        Int32 size = buf.GetSize();
		        this.Len = (UInt16)(size + HeadLen);
		        int oStartIndex=HeadLen;
		        base.Decode(ref buffer, 0, oStartIndex); 
		        return size;
	        }
        };
        /// <summary>
        /// The body is four ints in a fixed order, 16 bytes if PackInt writes 4, and Decode must
        /// read them in the same order.
        /// </summary>
        public class CMD_TRAVELLERBAR_INFO_REQSC : ProtocolHead
        {
	        public CMD_TRAVELLERBAR_INFO_REQSC() {}
	        public Int32 m_nCoinTime; //铜币抽奖次数
	        public Int32 m_nCoinBuyNum; //铜币抽奖购买次数
	        public Int32 m_nCrystalTime; //晶钻抽奖次数
	        public Int32 m_nCrystalBuyNum; //晶钻抽奖购买次数
	
	        public override void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
	        {
		        TPackBuffer buf = new TPackBuffer(ref buffer,buffersize,startIndex + HeadLen);
		        buf.PackInt(m_nCoinTime);
		        buf.PackInt(m_nCoinBuyNum);
		        buf.PackInt(m_nCrystalTime);
		        buf.PackInt(m_nCrystalBuyNum);
		        buffersize = buf.GetSize();
		        this.Len = (UInt16)(buffersize + HeadLen);
		        int oStartIndex=HeadLen;
		        buffersize = buffersize + HeadLen;
		        base.Encode(ref buffer, ref oStartIndex, 0);
	        }
	        public override Int32 Decode (ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
	        {
		        TUnpackBuffer buf = new TUnpackBuffer(ref buffer,startIndex + HeadLen,tailIndex);
		        // Fields come back in the order coin time, coin buy count, crystal time, crystal
		        // buy count; no value is checked.
		        m_nCoinTime = (Int32)buf.UnPackInt();
		        m_nCoinBuyNum = (Int32)buf.UnPackInt();
		        m_nCrystalTime = (Int32)buf.UnPackInt();
		        m_nCrystalBuyNum = (Int32)buf.UnPackInt();
		        Int32 size = buf.GetSize();
		        this.Len = (UInt16)(size + HeadLen);
		        int oStartIndex=HeadLen;
		        base.Decode(ref buffer, 0, oStartIndex); 
		        return size;
	        }
        };
        public class CMD_TRAVELLERBAR_BUYCS : ProtocolHead
        {
	        public CMD_TRAVELLERBAR_BUYCS() {}
	        public Int32 m_nType; //1-铜币 2-晶钻
	        /// <summary>
	        /// Both ints are sent as given; no check limits m_nType or m_nFree to the values noted
	        /// beside them.
	        /// </summary>
	        public Int32 m_nFree; //1-免费 0-收费
	
	        public override void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
	        {
		        TPackBuffer buf = new TPackBuffer(ref buffer,buffersize,startIndex + HeadLen);
		        buf.PackInt(m_nType);
		        buf.PackInt(m_nFree);
		        buffersize = buf.GetSize();
		        this.Len = (UInt16)(buffersize + HeadLen);
		        int oStartIndex=HeadLen;
		        buffersize = buffersize + HeadLen;
		        base.Encode(ref buffer, ref oStartIndex, 0);
	        }
	        public override Int32 Decode (ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
	        {
		        TUnpackBuffer buf = new TUnpackBuffer(ref buffer,startIndex + HeadLen,tailIndex);
		        m_nType = (Int32)buf.UnPackInt();
		        m_nFree = (Int32)buf.UnPackInt();
		        Int32 size = buf.GetSize();
		        this.Len = (UInt16)(size + HeadLen);
		        int oStartIndex=HeadLen;
		        base.Decode(ref buffer, 0, oStartIndex); 
		        return size;
	        }
        };
        public class CMD_TRAVELLERBAR_BUYSC : ProtocolHead
        {
	        public CMD_TRAVELLERBAR_BUYSC() {}
	        /// <summary>
	        /// Number of TrBarRewardItem records that follow; Encode reads m_listItems up to this
	        /// count, so it must not exceed the array's length.
	        /// </summary>
	        public Int16 m_listItems_arraylen;
	        public TrBarRewardItem[] m_listItems;
	
	        public override void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
	        {
		        TPackBuffer buf = new TPackBuffer(ref buffer,buffersize,startIndex + HeadLen);
		        buf.PackShort(m_listItems_arraylen);
		        for(int i=0; i<m_listItems_arraylen; i++)
		        {
			        TrBarRewardItem pointInfo = m_listItems[i];
			        int oStartIndex = buf.GetCurrentPosition();
			        // Remaining capacity for this item is the capacity passed in minus bytes
			        // already packed; the item's Encode gets that as bufSize and the packer
			        // advances by whatever it leaves there.
			        int bufSize = buffersize - buf.GetSize();
			        pointInfo.Encode(ref buffer,ref bufSize,oStartIndex);
			        buf.SetPointOffset( bufSize );
		        }
		        buffersize = buf.GetSize();
		        this.Len = (UInt16)(buffersize + HeadLen);
		        int oStartIndex1=HeadLen;
		        buffersize = buffersize + HeadLen;
		        base.Encode(ref buffer, ref oStartIndex1, 0);
	        }
	        public override Int32 Decode (ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
	        {
		        TUnpackBuffer buf = new TUnpackBuffer(ref buffer,startIndex + HeadLen,tailIndex);
		        m_listItems_arraylen = (Int16)buf.UnPackShort();
		        // A negative count from the wire makes this allocation throw; a zero count yields
		        // an empty, non-null array.
		        this.m_listItems = new TrBarRewardItem[(int)m_listItems_arraylen];
		        for(int i=0; i<m_listItems_arraylen; i++)
		        {
			        int oStartIndex = buf.GetCurrentPosition();
			        TrBarRewardItem info = new TrBarRewardItem();
			        // Each item decodes from the current position and returns a count used to step
			        // past it before the next item is read.
			        int bufSize = info.Decode(ref buffer,oStartIndex,tailIndex);
			        buf.SetPointOffset(bufSize);
			        m_listItems[i] = info;
		        }
		        Int32 size = buf.GetSize();
		        this.Len = (UInt16)(size + HeadLen);
		        int oStartIndex1=HeadLen;
		        base.Decode(ref buffer, 0, oStartIndex1); 
		        return size;
	        }
        };
	//everday goods
        public class CMD_GAMECONSUME_INFO_REQCS : ProtocolHead
        {
	        public CMD_GAMECONSUME_INFO_REQCS() {}
	        /// <summary>
	        /// Single-byte body, with the same layout as CMD_TRAVELLERBAR_INFO_REQCS.
	        /// </summary>
	        public byte m_bReserve;
	
	        public override void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
	        {
		        TPackBuffer buf = new TPackBuffer(ref buffer,buffersize,startIndex + HeadLen);
		        buf.PackByte(m_bReserve);
		        buffersize = buf.GetSize();
		        this.Len = (UInt16)(buffersize + HeadLen);
		        int oStartIndex=HeadLen;
		        buffersize = buffersize + HeadLen;
		        base.Encode(ref buffer, ref oStartIndex, 0);
	        }
	        public override Int32 Decode (ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
	        {
		        TUnpackBuffer buf = new TUnpackBuffer(ref buffer,startIndex + HeadLen,tailIndex);
		        m_bReserve = (byte)buf.UnPackByte();
		        Int32 size = buf.GetSize();
		        this.Len = (UInt16)(size + HeadLen);
		        int oStartIndex=HeadLen;
		        base.Decode(ref buffer, 0, oStartIndex); 
		        return size;
	        }
        };
        public class CMD_GAMECONSUME_INFO_REQSC : ProtocolHead
        {
	        public CMD_GAMECONSUME_INFO_REQSC() {}
	        /// <summary>
	        /// Count of the int list that follows, packed with PackShort; the list body is 4 bytes
	        /// per entry if PackInt writes 4.
	        /// </summary>
	        public Int16 m_dailyLimitList_arraylen;
	        public Int32[] m_dailyLimitList;
	
	        public override void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
	        {
		        TPackBuffer buf = new TPackBuffer(ref buffer,buffersize,startIndex + HeadLen);
		        buf.PackShort(m_dailyLimitList_arraylen);
		        // The loop bound is the count field, not m_dailyLimitList.Length, so the two must
		        // be kept in step by the caller.
		        for( int i=0; i<m_dailyLimitList_arraylen; i++)
		        {
			        buf.PackInt(m_dailyLimitList[i]);
		        }
		        buffersize = buf.GetSize();
		        this.Len = (UInt16)(buffersize + HeadLen);
		        int oStartIndex=HeadLen;
		        buffersize = buffersize + HeadLen;
		        base.Encode(ref buffer, ref oStartIndex, 0);
	        }
	        public override Int32 Decode (ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
	        {
		        TUnpackBuffer buf = new TUnpackBuffer(ref buffer,startIndex + HeadLen,tailIndex);
		        m_dailyLimitList_arraylen = (Int16)buf.UnPackShort();
		        // Decode always replaces the list with a new array sized by the received count.
		        this.m_dailyLimitList = new Int32[(int)m_dailyLimitList_arraylen];
		        for( int i=0; i<m_dailyLimitList_arraylen; i++)
		        {
			        m_dailyLimitList[i] = buf.UnPackInt();
		        }
		        Int32 size = buf.GetSize();
		        this.Len = (UInt16)(size + HeadLen);
		        int oStartIndex=HeadLen;
		        base.Decode(ref buffer, 0, oStartIndex); 
		        return size;
	        }
        };
	//消费接口
        public class CMD_GAMECONSUME_BUYCS : ProtocolHead
        {
	        public CMD_GAMECONSUME_BUYCS() {}
	        /// <summary>
	        /// Both ints are sent without checks, m_nType first, then m_nTypeId.
	        /// </summary>
	        public Int32 m_nType;
	        public Int32 m_nTypeId;
	
	        public override void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
	        {
		        TPackBuffer buf = new TPackBuffer(ref buffer,buffersize,startIndex + HeadLen);
		        buf.PackInt(m_nType);
		        buf.PackInt(m_nTypeId);
		        buffersize = buf.GetSize();
		        this.Len = (UInt16)(buffersize + HeadLen);
		        int oStartIndex=HeadLen;
		        buffersize = buffersize + HeadLen;
		        base.Encode(ref buffer, ref oStartIndex, 0);
	        }
	        public override Int32 Decode (ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
	        {
		        TUnpackBuffer buf = new TUnpackBuffer(ref buffer,startIndex + HeadLen,tailIndex);
		        m_nType = (Int32)buf.UnPackInt();
		        m_nTypeId = (Int32)buf.UnPackInt();
		        Int32 size = buf.GetSize();
		        this.Len = (UInt16)(size + HeadLen);
		        int oStartIndex=HeadLen;
		        base.Decode(ref buffer, 0, oStartIndex); 
		        return size;
	        }
        };
        public class CMD_GAMECONSUME_BUYSC : ProtocolHead
        {
	        public CMD_GAMECONSUME_BUYSC() {}
	        /// <summary>
	        /// m_bSuc is an Int32 and is packed with PackInt ahead of the list count, so a reader
	        /// must consume 4 bytes before the count.
	        /// </summary>
	        public Int32 m_bSuc;
	        public Int16 m_dailyLimitList_arraylen;
	        public Int32[] m_dailyLimitList;
	
	        public override void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
	        {
		        TPackBuffer buf = new TPackBuffer(ref buffer,buffersize,startIndex + HeadLen);
		        buf.PackInt(m_bSuc);
		        buf.PackShort(m_dailyLimitList_arraylen);
		        // After m_bSuc, the list uses the same count-then-ints layout as
		        // CMD_GAMECONSUME_INFO_REQSC.
		        for( int i=0; i<m_dailyLimitList_arraylen; i++)
		        {
			        buf.PackInt(m_dailyLimitList[i]);
		        }
		        buffersize = buf.GetSize();
		        this.Len = (UInt16)(buffersize + HeadLen);
		        int oStartIndex=HeadLen;
		        buffersize = buffersize + HeadLen;
		        base.Encode(ref buffer, ref oStartIndex, 0);
	        }
	        public override Int32 Decode (ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
	        {
		        TUnpackBuffer buf = new TUnpackBuffer(ref buffer,startIndex + HeadLen,tailIndex);
		        m_bSuc = (Int32)buf.UnPackInt();
		        m_dailyLimitList_arraylen = (Int16)buf.UnPackShort();
		        // The array is sized from the count just read; a negative count throws here.
		        this.m_dailyLimitList = new Int32[(int)m_dailyLimitList_arraylen];
		        for( int i=0; i<m_dailyLimitList_arraylen; i++)
		        {
			        m_dailyLimitList[i] = buf.UnPackInt();
		        }
		        Int32 size = buf.GetSize();
		        this.Len = (UInt16)(size + HeadLen);
		        int oStartIndex=HeadLen;
		        base.Decode(ref buffer, 0, oStartIndex); 
		        return size;
	        }
        };
	//dynamic goods
    public class CMD_GAMECONSUME_CRYSTAL_GETCS : ProtocolHead
	{
        public CMD_GAMECONSUME_CRYSTAL_GETCS()
		{
		}
		/// <summary>
		/// Single int body, 4 bytes if PackInt writes 4.
		/// </summary>
		public Int32 m_nType;
	
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer buf = new TPackBuffer(ref buffer, buffersize, startIndex + HeadLen);
			buf.PackInt(m_nType);
			buffersize = buf.GetSize();
			this.Len = (UInt16)(buffersize + HeadLen);
			int oStartIndex = HeadLen;
			buffersize = buffersize + HeadLen;
			base.Encode(ref buffer, ref oStartIndex, 0);
		}
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			TUnpackBuffer buf = new TUnpackBuffer(ref buffer, startIndex + HeadLen, tailIndex);
			m_nType = (Int32)buf.UnPackInt();
			Int32 size = buf.GetSize();
			this.Len = (UInt16)(size + HeadLen);
			int oStartIndex = HeadLen;
			base.Decode( ref buffer, 0, oStartIndex); 
			return size;
		}
	};
	public class CMD_GAMECONSUME_CRYSTAL_GETSC : ProtocolHead
	{
        public CMD_GAMECONSUME_CRYSTAL_GETSC()
		{
		}
		/// <summary>
		/// Packed as a full int before the record count, so Decode reads it first.
		/// </summary>
		public Int32 m_bSuc;
		public Int16 m_gpCurShow_arraylen;
		public GoodsPromotionCliData[] m_gpCurShow;
	
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer buf = new TPackBuffer(ref buffer, buffersize, startIndex + HeadLen);
			buf.PackInt(m_bSuc);
			buf.PackShort(m_gpCurShow_arraylen);
			// Each GoodsPromotionCliData record encodes itself at the current position; the loop
			// bound is the count field, which must not exceed the array's length.
			for( int i=0; i<m_gpCurShow_arraylen; i++)
			{
				GoodsPromotionCliData pointInfo = m_gpCurShow[i];
				int oStartIndex = buf.GetCurrentPosition();
				// Space left for this record is the capacity passed in minus bytes packed so far,
				// and the record's Encode may overwrite it.
				int bufSize = buffersize - buf.GetSize();
				pointInfo.Encode(ref buffer, ref bufSize, oStartIndex);
				buf.SetPointOffset(bufSize);
			}
			buffersize = buf.GetSize();
			this.Len = (UInt16)(buffersize + HeadLen);
			int oStartIndex1 = HeadLen;
			buffersize = buffersize + HeadLen;
			base.Encode(ref buffer, ref oStartIndex1, 0);
		}
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			TUnpackBuffer buf = new TUnpackBuffer(ref buffer, startIndex + HeadLen, tailIndex);
			m_bSuc = (Int32)buf.UnPackInt();
			m_gpCurShow_arraylen = (Int16)buf.UnPackShort();
			this.m_gpCurShow = new GoodsPromotionCliData[(int)m_gpCurShow_arraylen];
			for( int i=0; i<m_gpCurShow_arraylen; i++)
			{
				int oStartIndex = buf.GetCurrentPosition();
				GoodsPromotionCliData info = new GoodsPromotionCliData();
				// Each record decodes from the current position up to tailIndex and returns a
				// count that moves the cursor past it.
				int bufSize = info.Decode(ref buffer, oStartIndex, tailIndex);
				buf.SetPointOffset(bufSize);
				m_gpCurShow[i] = info;
			}
			Int32 size = buf.GetSize();
			this.Len = (UInt16)(size + HeadLen);
			int oStartIndex1 = HeadLen;
			base.Decode( ref buffer, 0, oStartIndex1); 
			return size;
		}
	};
    public class CMD_GAMECONSUME_CONSUME_CHANGESC : ProtocolHead
	{
        public CMD_GAMECONSUME_CONSUME_CHANGESC()
		{
		}
		/// <summary>
		/// Must be assigned before Encode, since Encode calls its Encode directly; Decode always
		/// replaces it with a new ConsumeData.
		/// </summary>
		public ConsumeData m_stConsumeInfo;
	
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer buf = new TPackBuffer(ref buffer, buffersize, startIndex + HeadLen);
			// The single nested record starts right after the header area, at the packer's current
			// position.
			int oStartIndex2 = buf.GetCurrentPosition();
			int bufSize2 = buffersize - buf.GetSize();
			m_stConsumeInfo.Encode(ref buffer,ref bufSize2,oStartIndex2);
			// The packer's cursor is moved by what ConsumeData's Encode leaves in bufSize2, so
			// GetSize then covers the record.
			buf.SetPointOffset( bufSize2 );
			buffersize = buf.GetSize();
			this.Len = (UInt16)(buffersize + HeadLen);
			int oStartIndex1 = HeadLen;
			buffersize = buffersize + HeadLen;
			base.Encode(ref buffer, ref oStartIndex1, 0);
		}
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			TUnpackBuffer buf = new TUnpackBuffer(ref buffer, startIndex + HeadLen, tailIndex);
			m_stConsumeInfo = new ConsumeData();
			int oStartIndex2 = buf.GetCurrentPosition();
			// ConsumeData reads its own fields from the current position and returns a count that
			// SetPointOffset uses to advance.
			int bufSize2 = m_stConsumeInfo.Decode(ref buffer,oStartIndex2,tailIndex);
			buf.SetPointOffset(bufSize2);
			Int32 size = buf.GetSize();
			this.Len = (UInt16)(size + HeadLen);
			int oStartIndex = HeadLen;
			base.Decode( ref buffer, 0, oStartIndex); 
			return size;
		}
	};
	//晶钻
    public class CMD_ITUNE_CRYSTAL_BUY_VERIFYCS : ProtocolHead
	{
        public CMD_ITUNE_CRYSTAL_BUY_VERIFYCS()
		{
		}
		public Int32 m_nBuyType;
		public Int32 m_nBuyID;
		/// <summary>
		/// The receipt's length is packed separately from its bytes, so it must be set to match
		/// m_szReceipt by hand; Decode reads back exactly this many bytes.
		/// </summary>
		public Int16 m_szReceipt_arraylen;
		public byte[] m_szReceipt;
	
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer buf = new TPackBuffer(ref buffer, buffersize, startIndex + HeadLen);
			buf.PackInt(m_nBuyType);
			buf.PackInt(m_nBuyID);
			buf.PackShort(m_szReceipt_arraylen);
			// The bytes follow the 16-bit length directly, after the two ints m_nBuyType and
			// m_nBuyID.
			buf.PackByteArray(ref m_szReceipt);
			buffersize = buf.GetSize();
			this.Len = (UInt16)(buffersize + HeadLen);
			int oStartIndex = HeadLen;
			buffersize = buffersize + HeadLen;
			base.Encode(ref buffer, ref oStartIndex, 0);
		}
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			TUnpackBuffer buf = new TUnpackBuffer(ref buffer, startIndex + HeadLen, tailIndex);
			m_nBuyType = (Int32)buf.UnPackInt();
			m_nBuyID = (Int32)buf.UnPackInt();
			m_szReceipt_arraylen = (Int16)buf.UnPackShort();
			this.m_szReceipt = new byte[(int)m_szReceipt_arraylen];
			// UnPackByteArray's result replaces the array allocated on the line above, so
			// m_szReceipt ends up as whatever that call returns for the given length.
			m_szReceipt = buf.UnPackByteArray(m_szReceipt_arraylen);
			Int32 size = buf.GetSize();
			this.Len = (UInt16)(size + HeadLen);
			int oStartIndex = HeadLen;
			base.Decode( ref buffer, 0, oStartIndex); 
			return size;
		}
	};
	public class CMD_ITUNE_CRYSTAL_BUY_VERIFYSC : ProtocolHead
	{
        public CMD_ITUNE_CRYSTAL_BUY_VERIFYSC()
		{
		}
		public Int32 m_nRet; //0 成功
		public Int16 m_gpCurShow_arraylen;
		public GoodsPromotionCliData[] m_gpCurShow;
	
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer buf = new TPackBuffer(ref buffer, buffersize, startIndex + HeadLen);
			// m_nRet is packed before the record list, so a reader checks it from the first 4
			// bytes of the body if PackInt writes 4.
			buf.PackInt(m_nRet);
			buf.PackShort(m_gpCurShow_arraylen);
			for( int i=0; i<m_gpCurShow_arraylen; i++)
			{
				GoodsPromotionCliData pointInfo = m_gpCurShow[i];
				int oStartIndex = buf.GetCurrentPosition();
				// Same per-record step as the other nested lists: remaining capacity in, cursor
				// advanced by what the record's Encode leaves in bufSize.
				int bufSize = buffersize - buf.GetSize();
				pointInfo.Encode(ref buffer, ref bufSize, oStartIndex);
				buf.SetPointOffset(bufSize);
			}
			buffersize = buf.GetSize();
			this.Len = (UInt16)(buffersize + HeadLen);
			int oStartIndex1 = HeadLen;
			buffersize = buffersize + HeadLen;
			base.Encode(ref buffer, ref oStartIndex1, 0);
		}
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			TUnpackBuffer buf = new TUnpackBuffer(ref buffer, startIndex + HeadLen, tailIndex);
			m_nRet = (Int32)buf.UnPackInt();
			m_gpCurShow_arraylen = (Int16)buf.UnPackShort();
			this.m_gpCurShow = new GoodsPromotionCliData[(int)m_gpCurShow_arraylen];
			for( int i=0; i<m_gpCurShow_arraylen; i++)
			{
				int oStartIndex = buf.GetCurrentPosition();
				GoodsPromotionCliData info = new GoodsPromotionCliData();
				// Each record decodes itself from the current position and returns the count used
				// to step past it.
				int bufSize = info.Decode(ref buffer, oStartIndex, tailIndex);
				buf.SetPointOffset(bufSize);
				m_gpCurShow[i] = info;
			}
			Int32 size = buf.GetSize();
			this.Len = (UInt16)(size + HeadLen);
			int oStartIndex1 = HeadLen;
			base.Decode( ref buffer, 0, oStartIndex1); 
			return size;
		}
	};
	//梦想通道
        public class CMD_LY_CRYSTAL_BUY_VERIFYCS : ProtocolHead
        {
	        public CMD_LY_CRYSTAL_BUY_VERIFYCS() {}
	        public Int32 m_nBuyType;
	        public Int32 m_nLYID;
	        public Int32 m_nBuyID;
	        /// <summary>
	        /// Each of the five byte fields is a 16-bit count followed by its bytes, and each count
	        /// is set separately from its array, so all five must be kept matching by the caller.
	        /// </summary>
	        public Int16 m_sValue_arraylen;
	        public byte[] m_sValue;
	        public Int16 m_szOrder_arraylen;
	        public byte[] m_szOrder;
	        public Int16 m_szAPP_arraylen;
	        public byte[] m_szAPP;
	        public Int16 m_szProduct_arraylen;
	        public byte[] m_szProduct;
	        public Int16 m_szSign_arraylen;
	        public byte[] m_szSign;
	
	        public override void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
	        {
		        TPackBuffer buf = new TPackBuffer(ref buffer,buffersize,startIndex + HeadLen);
		        buf.PackInt(m_nBuyType);
		        buf.PackInt(m_nLYID);
		        buf.PackInt(m_nBuyID);
		        // Order on the wire after the three ints: value, order, APP, product, sign; Decode
		        // must read them in this same sequence.
		        buf.PackShort(m_sValue_arraylen);
		        buf.PackByteArray(ref m_sValue);
		        buf.PackShort(m_szOrder_arraylen);
		        buf.PackByteArray(ref m_szOrder);
		        buf.PackShort(m_szAPP_arraylen);
		        buf.PackByteArray(ref m_szAPP);
		        buf.PackShort(m_szProduct_arraylen);
		        buf.PackByteArray(ref m_szProduct);
		        buf.PackShort(m_szSign_arraylen);
		        buf.PackByteArray(ref m_szSign);
		        buffersize = buf.GetSize();
		        this.Len = (UInt16)(buffersize + HeadLen);
		        int oStartIndex=HeadLen;
		        buffersize = buffersize + HeadLen;
		        base.Encode(ref buffer, ref oStartIndex, 0);
	        }
	        public override Int32 Decode (ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
	        {
		        TUnpackBuffer buf = new TUnpackBuffer(ref buffer,startIndex + HeadLen,tailIndex);
		        m_nBuyType = (Int32)buf.UnPackInt();
		        m_nLYID = (Int32)buf.UnPackInt();
		        m_nBuyID = (Int32)buf.UnPackInt();
		        // Each length is read just before its bytes; a wrong length shifts every later
		        // field in the body.
		        m_sValue_arraylen = (Int16)buf.UnPackShort();
		        this.m_sValue = new byte[(int)m_sValue_arraylen];
		        m_sValue = buf.UnPackByteArray(m_sValue_arraylen);
		        m_szOrder_arraylen = (Int16)buf.UnPackShort();
		        this.m_szOrder = new byte[(int)m_szOrder_arraylen];
		        m_szOrder = buf.UnPackByteArray(m_szOrder_arraylen);
		        m_szAPP_arraylen = (Int16)buf.UnPackShort();
		        this.m_szAPP = new byte[(int)m_szAPP_arraylen];
		        m_szAPP = buf.UnPackByteArray(m_szAPP_arraylen);
		        m_szProduct_arraylen = (Int16)buf.UnPackShort();
		        this.m_szProduct = new byte[(int)m_szProduct_arraylen];
		        m_szProduct = buf.UnPackByteArray(m_szProduct_arraylen);
		        m_szSign_arraylen = (Int16)buf.UnPackShort();
		        this.m_szSign = new byte[(int)m_szSign_arraylen];
		        // The last field read is the sign bytes, after which size covers the three ints
		        // and all five count-prefixed byte fields.
		        m_szSign = buf.UnPackByteArray(m_szSign_arraylen);
		        Int32 size = buf.GetSize();
		        this.Len = (UInt16)(size + HeadLen);
		        int oStartIndex=HeadLen;
		        base.Decode(ref buffer, 0, oStartIndex); 
		        return size;
	        }
        };
	/// <summary>
	/// Same layout as CMD_ITUNE_CRYSTAL_BUY_VERIFYSC: an int result, then a count and that many
	/// GoodsPromotionCliData records.
	/// </summary>
	public class CMD_LY_CRYSTAL_BUY_VERIFYSC : ProtocolHead
	{
        public CMD_LY_CRYSTAL_BUY_VERIFYSC()
		{
		}
		public Int32 m_nRet; //0 成功
		public Int16 m_gpCurShow_arraylen;
		public GoodsPromotionCliData[] m_gpCurShow;
	
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer buf = new TPackBuffer(ref buffer, buffersize, startIndex + HeadLen);
			buf.PackInt(m_nRet);
			buf.PackShort(m_gpCurShow_arraylen);
			for( int i=0; i<m_gpCurShow_arraylen; i++)
			{
				GoodsPromotionCliData pointInfo = m_gpCurShow[i];
				int oStartIndex = buf.GetCurrentPosition();
				// Remaining capacity for the record is the capacity passed in minus bytes packed
				// so far.
				int bufSize = buffersize - buf.GetSize();
				pointInfo.Encode(ref buffer, ref bufSize, oStartIndex);
				buf.SetPointOffset(bufSize);
			}
			buffersize = buf.GetSize();
			this.Len = (UInt16)(buffersize + HeadLen);
			int oStartIndex1 = HeadLen;
			buffersize = buffersize + HeadLen;
			base.Encode(ref buffer, ref oStartIndex1, 0);
		}
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			TUnpackBuffer buf = new TUnpackBuffer(ref buffer, startIndex + HeadLen, tailIndex);
			m_nRet = (Int32)buf.UnPackInt();
			m_gpCurShow_arraylen = (Int16)buf.UnPackShort();
			this.m_gpCurShow = new GoodsPromotionCliData[(int)m_gpCurShow_arraylen];
			for( int i=0; i<m_gpCurShow_arraylen; i++)
			{
				int oStartIndex = buf.GetCurrentPosition();
				GoodsPromotionCliData info = new GoodsPromotionCliData();
				// The record's Decode return value moves the unpacker past it so the next record
				// starts at the right offset.
				int bufSize = info.Decode(ref buffer, oStartIndex, tailIndex);
				buf.SetPointOffset(bufSize);
				m_gpCurShow[i] = info;
			}
			Int32 size = buf.GetSize();
			this.Len = (UInt16)(size + HeadLen);
			int oStartIndex1 = HeadLen;
			base.Decode( ref buffer, 0, oStartIndex1); 
			return size;
		}
	};
}
