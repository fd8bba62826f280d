/*
 * Defines request and reply messages that each turn their own public fields into bytes and back,
 * using a shared head type for a 13-byte header. Every Encode first packs the fields in a fixed
 * order at startIndex+13, then sets Len to the payload size plus 13, then has the base write the
 * header at buffer index 0. Every Decode reads the same fields in the same order from
 * startIndex+13 up to tailIndex, sets Len, then has the base read the header from bytes 0 to 13.
 * Lists are sent as a short count followed by the entries, and nested records pack and unpack
 * themselves at the packer's current position.
 */
using Protocol;

namespace CProto
{
	/// <summary>
	/// The payload is a single int. With startIndex 0, the header fills bytes 0 to 12 and the int
	/// starts at byte 13.
	/// </summary>
	public class CMD_CORPS_GET_CHAT_LISTCS : ProtocolHead
	{
		public int m_nCurCount;
		public CMD_CORPS_GET_CHAT_LISTCS ( ) : base ( ) { }
		
		/// <summary>
		/// The body is packed before the header because the header carries Len, and Len is known
		/// only once the packer reports how many payload bytes it wrote. On entry buffersize holds
		/// the space available; on return it holds header plus payload.
		/// </summary>
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			// The packer starts 13 bytes past startIndex, which leaves room for the header that
			// base.Encode writes after the body.
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			packer.PackInt ( m_nCurCount ) ;
			// From here on buffersize no longer means the space available. It means the payload
			// bytes written, as counted by the packer.
			buffersize = packer.GetSize ( ) ;
			// Len counts header and payload together. For example, if GetSize reports 4, Len is
			// 17. The ushort cast keeps only the low 16 bits, so a payload over 65522 bytes wraps
			// to a small Len.
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 // buffersize now includes the 13 header bytes, so the caller gets the full frame
			 // length. For a 4-byte payload that is 17.
			 buffersize = buffersize + 13;
			// The base writes the header at index 0 and is given 13 as its size argument. It runs
			// last so that it sees the Len set just above.
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		/// <summary>
		/// Unpacks the fields in the same order Encode packed them, reading between startIndex+13
		/// and tailIndex. It returns only the payload byte count; the 13 header bytes are not part
		/// of the return value.
		/// </summary>
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			m_nCurCount = unpacker.UnPackInt ( ) ;		
	
			// res is the number of payload bytes the unpacker consumed. The header bytes are added
			// only to Len on the next lines.
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			// After the payload, the header is parsed from bytes 0 to 13 of the buffer, with 0 as
			// start and 13 as tail.
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload is a short count followed by that many CorpsChatData records. Each record
	/// encodes and decodes itself at the position the packer or unpacker has reached.
	/// </summary>
	public class CMD_CORPS_GET_CHAT_LISTSC : ProtocolHead
	{
		/// <summary>
		/// The count is kept apart from the array. Encode sends this value and loops on it rather
		/// than on m_chatList.Length, so the caller must keep the two in step.
		/// </summary>
		public short m_chatList_arraylen;
		public CorpsChatData [ ] m_chatList;
		public CMD_CORPS_GET_CHAT_LISTSC ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			packer.PackShort ( m_chatList_arraylen ) ;
			// The loop is bounded by the count field. A count larger than the array throws
			// IndexOutOfRangeException. A smaller count sends only the first entries. A count of 0
			// never touches the array, even when it is null.
			for ( int i = 0 ; i < m_chatList_arraylen ; i++ )
			{
				CorpsChatData chatTemp = m_chatList [ i ] ;
				int curpos = packer.GetCurrentPosition ( ) ;
				// This is the space the element may use: the capacity passed in minus the bytes
				// the packer has written so far.
				int tempLeftSize = buffersize - packer.GetSize ( ) ;
				// The record writes itself at curpos, directly into the shared buffer. The amount
				// it leaves in tempLeftSize is what SetPointOffset then uses to move the packer
				// past it.
				chatTemp.Encode ( ref buffer , ref tempLeftSize , curpos ) ;
				// Without this step the packer would not know about the bytes the record wrote.
				// The next record, or GetSize, would then start at the old position.
				packer.SetPointOffset ( tempLeftSize ) ;
			}	
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			// The count read here sizes the array. A count of 0 gives an empty array. A negative
			// count makes the allocation on the next line throw OverflowException.
			m_chatList_arraylen = unpacker.UnPackShort ( ) ;
			m_chatList = new CorpsChatData[(int)m_chatList_arraylen] ;
			for ( int i = 0 ; i < m_chatList_arraylen ; i++ )
			{
				int curpos = unpacker.GetCurrentPosition ( ) ;
				CorpsChatData chatTemp = new CorpsChatData( );
				// Each record reads from the unpacker's current position and returns how many
				// bytes it consumed. That number advances the unpacker so the next record starts
				// right after this one.
				int size = chatTemp.Decode ( ref buffer , curpos , tailIndex ) ;
				unpacker.SetPointOffset ( size ) ;
				m_chatList [ i ] = chatTemp;
			}	
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload is one int. The GATHERSC reply below has the same layout, so bytes encoded by
	/// one decode correctly with the other.
	/// </summary>
	public class CMD_RESOURCE_GATHERCS : ProtocolHead
	{
		public int m_nResourceBuildingID;
		public CMD_RESOURCE_GATHERCS ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			packer.PackInt ( m_nResourceBuildingID ) ;
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			m_nResourceBuildingID = unpacker.UnPackInt ( ) ;		
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload is the same single int as in the request above, packed and unpacked the same
	/// way.
	/// </summary>
	public class CMD_RESOURCE_GATHERSC : ProtocolHead
	{
		public int m_nResourceBuildingID;
		public CMD_RESOURCE_GATHERSC ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			packer.PackInt ( m_nResourceBuildingID ) ;
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			m_nResourceBuildingID = unpacker.UnPackInt ( ) ;		
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// Two ints are sent in a fixed order: the building ID first, then the mercenary ID. Decode
	/// must read them in that order, or the two values swap.
	/// </summary>
	public class CMD_RESOURCE_MER_WORKCS : ProtocolHead
	{
		public int m_nResourceBuildingID;
		public int m_nMerID;
		public CMD_RESOURCE_MER_WORKCS ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			// With startIndex 0, the building ID occupies the bytes right after the 13-byte
			// header, and m_nMerID follows it.
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			packer.PackInt ( m_nResourceBuildingID ) ;
			packer.PackInt ( m_nMerID ) ;
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			m_nResourceBuildingID = unpacker.UnPackInt ( ) ;
			m_nMerID = unpacker.UnPackInt ( ) ;		
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload is a short count followed by that many MercenaryWorkData records. Records are
	/// laid end to end with no per-record length prefix, so each record's own Decode size is the
	/// only thing that finds the next one.
	/// </summary>
	public class CMD_RESOURCE_MER_WORKSC : ProtocolHead
	{
		public short m_MerWorkData_arraylen;
		public MercenaryWorkData [ ] m_MerWorkData;
		public CMD_RESOURCE_MER_WORKSC ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			packer.PackShort ( m_MerWorkData_arraylen ) ;
			for ( int i = 0 ; i < m_MerWorkData_arraylen ; i++ )
			{
				MercenaryWorkData workData = m_MerWorkData [ i ] ;
				int curpos = packer.GetCurrentPosition ( ) ;
				// This is the capacity left for this record: the caller's buffersize minus the
				// bytes already packed, including the count and earlier records.
				int tempLeftSize = buffersize - packer.GetSize ( ) ;
				workData.Encode ( ref buffer , ref tempLeftSize , curpos ) ;
				packer.SetPointOffset ( tempLeftSize ) ;
			}	
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			m_MerWorkData_arraylen = unpacker.UnPackShort ( ) ;
			m_MerWorkData = new MercenaryWorkData[(int)m_MerWorkData_arraylen] ;
			for ( int i = 0 ; i < m_MerWorkData_arraylen ; i++ )
			{
				int curpos = unpacker.GetCurrentPosition ( ) ;
				MercenaryWorkData workData = new MercenaryWorkData ( ) ;
				// The returned size must equal what the record's Encode produced, or every later
				// record and the final res are misaligned.
				int size = workData.Decode ( ref buffer , curpos , tailIndex ) ;
				unpacker.SetPointOffset ( size ) ;
				m_MerWorkData [ i ] = workData;
			}	
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload is a single byte, so the frame is the header plus whatever PackByte writes.
	/// </summary>
	public class CMD_PLOT_INFO_SYNCCS : ProtocolHead
	{
		public byte m_bReserve;
		public CMD_PLOT_INFO_SYNCCS ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			packer.PackByte ( m_bReserve ) ;
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			m_bReserve = unpacker.UnPackByte ( ) ;		
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload is two lists back to back: a short count with that many plotToCliData records,
	/// then a short count with that many ints. The second count is found only by advancing past
	/// every record of the first list.
	/// </summary>
	public class CMD_PLOT_INFO_SYNCSC : ProtocolHead
	{
		/// <summary>
		/// This count governs the first list on the wire. Encode loops on it, not on the array's
		/// length.
		/// </summary>
		public short m_nplotAvailList_arraylen;
		public plotToCliData [ ] m_nplotAvailList;
		public short m_nPlotFinished_arraylen;
		public int [ ] m_nPlotFinished;
		public CMD_PLOT_INFO_SYNCSC ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			packer.PackShort ( m_nplotAvailList_arraylen ) ;
			for ( int i = 0 ; i < m_nplotAvailList_arraylen ; i++ )
			{
				plotToCliData plotdata = m_nplotAvailList [ i ] ;
				int curpos = packer.GetCurrentPosition ( ) ;
				int tempLeftSize = buffersize - packer.GetSize ( ) ;
				plotdata.Encode ( ref buffer , ref tempLeftSize , curpos ) ;
				packer.SetPointOffset ( tempLeftSize ) ;
			}	
			// The second count is written only after SetPointOffset has moved the packer past the
			// last plot record. Without that, it would overwrite record bytes.
			packer.PackShort ( m_nPlotFinished_arraylen ) ;
			for ( int i = 0 ; i < m_nPlotFinished_arraylen ; i++ )
			{
				// The finished IDs are plain ints packed directly, with no nested Encode and no
				// offset bookkeeping.
				packer.PackInt ( m_nPlotFinished [ i ] ) ;
			}	
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			m_nplotAvailList_arraylen = unpacker.UnPackShort ( ) ;
			m_nplotAvailList = new plotToCliData[(int)m_nplotAvailList_arraylen] ;
			for ( int i = 0 ; i < m_nplotAvailList_arraylen ; i++ )
			{
				int curpos = unpacker.GetCurrentPosition ( ) ;
				plotToCliData plotdata = new plotToCliData ( ) ;
				int size = plotdata.Decode ( ref buffer , curpos , tailIndex ) ;
				unpacker.SetPointOffset ( size ) ;
				m_nplotAvailList [ i ] = plotdata;
			}	
			// This read is correct only if every plotToCliData.Decode above returned exactly the
			// bytes it consumed. Otherwise the count comes from the middle of a record.
			m_nPlotFinished_arraylen = unpacker.UnPackShort ( ) ;
			// A negative count makes this allocation throw OverflowException. A count of 0 gives
			// an empty array, and the loop below does nothing.
			m_nPlotFinished = new int[(int)m_nPlotFinished_arraylen] ;
			for ( int i = 0 ; i < m_nPlotFinished_arraylen ; i++ )
			{
				m_nPlotFinished [ i ] = unpacker.UnPackInt ( ) ;
			}	
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The wire layout matches CMD_PLOT_INFO_SYNCSC field for field: plot records, then finished
	/// IDs. Only the class differs.
	/// </summary>
	public class CMD_PLOT_INFO_CHANGESC : ProtocolHead
	{
		public short m_nplotAvailList_arraylen;
		public plotToCliData [ ] m_nplotAvailList;
		public short m_nPlotFinished_arraylen;
		public int [ ] m_nPlotFinished;
		public CMD_PLOT_INFO_CHANGESC ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			// The count is written first so Decode knows how many nested records to read before
			// reaching the second count.
			packer.PackShort ( m_nplotAvailList_arraylen ) ;
			for ( int i = 0 ; i < m_nplotAvailList_arraylen ; i++ )
			{
				plotToCliData plotdata = m_nplotAvailList [ i ] ;
				int curpos = packer.GetCurrentPosition ( ) ;
				int tempLeftSize = buffersize - packer.GetSize ( ) ;
				plotdata.Encode ( ref buffer , ref tempLeftSize , curpos ) ;
				packer.SetPointOffset ( tempLeftSize ) ;
			}	
			packer.PackShort ( m_nPlotFinished_arraylen ) ;
			for ( int i = 0 ; i < m_nPlotFinished_arraylen ; i++ )
			{
				packer.PackInt ( m_nPlotFinished [ i ] ) ;
			}	
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			m_nplotAvailList_arraylen = unpacker.UnPackShort ( ) ;
			m_nplotAvailList = new plotToCliData[(int)m_nplotAvailList_arraylen] ;
			for ( int i = 0 ; i < m_nplotAvailList_arraylen ; i++ )
			{
				int curpos = unpacker.GetCurrentPosition ( ) ;
				plotToCliData plotdata = new plotToCliData ( ) ;
				int size = plotdata.Decode ( ref buffer , curpos , tailIndex ) ;
				unpacker.SetPointOffset ( size ) ;
				m_nplotAvailList [ i ] = plotdata;
			}	
			// As in the sync message, this second count sits right after the last plot record.
			m_nPlotFinished_arraylen = unpacker.UnPackShort ( ) ;
			m_nPlotFinished = new int[(int)m_nPlotFinished_arraylen] ;
			for ( int i = 0 ; i < m_nPlotFinished_arraylen ; i++ )
			{
				m_nPlotFinished [ i ] = unpacker.UnPackInt ( ) ;
			}	
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload is four ints in a fixed order: plot ID, option, cost ID, then cost count. Decode
	/// reads them back in the same order.
	/// </summary>
	public class CMD_PLOT_CARRY_ONCS : ProtocolHead
	{
		public int m_plotId;
		public int m_plotOpt;
		public int m_plotOptCostID;
		public int m_plotOptCostNum;
		public CMD_PLOT_CARRY_ONCS ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			packer.PackInt ( m_plotId ) ;
			packer.PackInt ( m_plotOpt ) ;
			packer.PackInt ( m_plotOptCostID ) ;
			packer.PackInt ( m_plotOptCostNum ) ;
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			m_plotId = unpacker.UnPackInt ( ) ;
			m_plotOpt = unpacker.UnPackInt ( ) ;
			m_plotOptCostID = unpacker.UnPackInt ( ) ;
			m_plotOptCostNum = unpacker.UnPackInt ( ) ;		
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload starts with two ints, the cost ID and then the cost count. The same two lists as
	/// in the plot sync messages follow them.
	/// </summary>
	public class CMD_PLOT_CARRY_ONSC : ProtocolHead
	{
		public int m_plotOptCostID;
		public int m_plotOptCostNum;
		public short m_nplotAvailList_arraylen;
		public plotToCliData [ ] m_nplotAvailList;
		public short m_nPlotFinished_arraylen;
		public int [ ] m_nPlotFinished;
		public CMD_PLOT_CARRY_ONSC ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			// The two ints come before the first count. A reader that expects the sync layout
			// would take these bytes as the list count.
			packer.PackInt ( m_plotOptCostID ) ;
			packer.PackInt ( m_plotOptCostNum ) ;
			packer.PackShort ( m_nplotAvailList_arraylen ) ;
			for ( int i = 0 ; i < m_nplotAvailList_arraylen ; i++ )
			{
				plotToCliData plotdata = m_nplotAvailList [ i ] ;
				int curpos = packer.GetCurrentPosition ( ) ;
				int tempLeftSize = buffersize - packer.GetSize ( ) ;
				plotdata.Encode ( ref buffer , ref tempLeftSize , curpos ) ;
				packer.SetPointOffset ( tempLeftSize ) ;
			}	
			packer.PackShort ( m_nPlotFinished_arraylen ) ;
			for ( int i = 0 ; i < m_nPlotFinished_arraylen ; i++ )
			{
				packer.PackInt ( m_nPlotFinished [ i ] ) ;
			}	
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			// These reads must come first, mirroring Encode. The list count is read only after
			// both ints.
			m_plotOptCostID = unpacker.UnPackInt ( ) ;
			m_plotOptCostNum = unpacker.UnPackInt ( ) ;
			m_nplotAvailList_arraylen = unpacker.UnPackShort ( ) ;
			m_nplotAvailList = new plotToCliData[(int)m_nplotAvailList_arraylen] ;
			for ( int i = 0 ; i < m_nplotAvailList_arraylen ; i++ )
			{
				int curpos = unpacker.GetCurrentPosition ( ) ;
				plotToCliData plotdata = new plotToCliData ( ) ;
				int size = plotdata.Decode ( ref buffer , curpos , tailIndex ) ;
				unpacker.SetPointOffset ( size ) ;
				m_nplotAvailList [ i ] = plotdata;
			}	
			m_nPlotFinished_arraylen = unpacker.UnPackShort ( ) ;
			m_nPlotFinished = new int[(int)m_nPlotFinished_arraylen] ;
			for ( int i = 0 ; i < m_nPlotFinished_arraylen ; i++ )
			{
				m_nPlotFinished [ i ] = unpacker.UnPackInt ( ) ;
			}	
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload is a byte flag, then a short count, then that many ints.
	/// </summary>
	public class CMD_GUIDE_UPDATECS : ProtocolHead
	{
		public byte m_bFinishRelated;
		public short m_rgGuideIDs_arraylen;
		public int [ ] m_rgGuideIDs;
		public CMD_GUIDE_UPDATECS ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			// The flag is packed ahead of the count, so Decode reads the byte before it reads the
			// count.
			packer.PackByte ( m_bFinishRelated ) ;
			packer.PackShort ( m_rgGuideIDs_arraylen ) ;
			// The loop uses the count field. A count above m_rgGuideIDs.Length throws
			// IndexOutOfRangeException, and a smaller one sends only the leading IDs.
			for ( int i = 0 ; i < m_rgGuideIDs_arraylen ; i++ )
			{
				packer.PackInt ( m_rgGuideIDs [ i ] ) ;
			}	
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			m_bFinishRelated = unpacker.UnPackByte ( ) ;
			m_rgGuideIDs_arraylen = unpacker.UnPackShort ( ) ;
			// A count of 0 leaves an empty array. A negative count throws OverflowException here,
			// before any ID is read.
			m_rgGuideIDs = new int[(int)m_rgGuideIDs_arraylen] ;
			for ( int i = 0 ; i < m_rgGuideIDs_arraylen ; i++ )
			{
				m_rgGuideIDs [ i ] = unpacker.UnPackInt ( ) ;
			}	
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload is a single byte, packed and unpacked with PackByte and UnPackByte.
	/// </summary>
	public class CMD_GUIDE_UPDATESC : ProtocolHead
	{
		public byte m_bReserve;
		public CMD_GUIDE_UPDATESC ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			packer.PackByte ( m_bReserve ) ;
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			m_bReserve = unpacker.UnPackByte ( ) ;		
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload is a single byte, with the same layout as the other one-byte messages in this
	/// namespace.
	/// </summary>
	public class CMD_MAP_SYNC_INFOCS : ProtocolHead
	{
		public byte m_bReserve;
		public CMD_MAP_SYNC_INFOCS ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			packer.PackByte ( m_bReserve ) ;
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			m_bReserve = unpacker.UnPackByte ( ) ;		
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload is two nested records with no count or length prefix, a MapSyncData followed by
	/// a ResourceSyncData. Where the second one starts depends entirely on the first record's
	/// encoded size.
	/// </summary>
	public class CMD_MAP_SYNC_INFOSC : ProtocolHead
	{
		public MapSyncData m_stMapData;
		public ResourceSyncData m_stResData;
		public CMD_MAP_SYNC_INFOSC ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			int curpos__stMapData = packer.GetCurrentPosition ( ) ;
			// The map record gets the capacity left after the header offset. It reports back,
			// through the same variable, the amount SetPointOffset then skips.
			int tempLeftSize__stMapData = buffersize - packer.GetSize ( ) ;
			m_stMapData.Encode ( ref buffer , ref tempLeftSize__stMapData , curpos__stMapData ) ;
			packer.SetPointOffset ( tempLeftSize__stMapData ) ;
			int curpos__stResData = packer.GetCurrentPosition ( ) ;
			// The remaining capacity is recomputed after the map record has been accounted for, so
			// the resource record gets only the space that is still free.
			int tempLeftSize__stResData = buffersize - packer.GetSize ( ) ;
			m_stResData.Encode ( ref buffer , ref tempLeftSize__stResData , curpos__stResData ) ;
			packer.SetPointOffset ( tempLeftSize__stResData ) ;
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			// A fresh instance is made before each nested Decode. Any record the message held
			// before is replaced, not filled in again.
			m_stMapData = new MapSyncData ( ) ;
			int curpos__stMapData = unpacker.GetCurrentPosition ( ) ;
			int size__stMapData = m_stMapData.Decode ( ref buffer , curpos__stMapData , tailIndex ) ;
			// Advancing by the map record's decoded size puts the unpacker at the start of the
			// resource record.
			unpacker.SetPointOffset ( size__stMapData ) ;
			m_stResData = new ResourceSyncData ( ) ;
			int curpos__stResData = unpacker.GetCurrentPosition ( ) ;
			int size__stResData = m_stResData.Decode ( ref buffer , curpos__stResData , tailIndex ) ;
			unpacker.SetPointOffset ( size__stResData ) ;
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload is a single byte, sent and read as in the other one-byte messages.
	/// </summary>
	public class CMD_MAP_RES_LEVEL_UPDATECS : ProtocolHead
	{
		public byte m_bReserve;
		public CMD_MAP_RES_LEVEL_UPDATECS ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			packer.PackByte ( m_bReserve ) ;
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			m_bReserve = unpacker.UnPackByte ( ) ;		
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload is a short count followed by that many MapLevelPoint records. Each record is
	/// laid out by its own Encode and Decode.
	/// </summary>
	public class CMD_MAP_RES_LEVEL_UPDATESC : ProtocolHead
	{
		public short m_rgResLevelLost_arraylen;
		public MapLevelPoint [ ] m_rgResLevelLost;
		public CMD_MAP_RES_LEVEL_UPDATESC ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			packer.PackShort ( m_rgResLevelLost_arraylen ) ;
			for ( int i = 0 ; i < m_rgResLevelLost_arraylen ; i++ )
			{
				MapLevelPoint curobj = m_rgResLevelLost [ i ] ;
				int curpos = packer.GetCurrentPosition ( ) ;
				int tempLeftSize = buffersize - packer.GetSize ( ) ;
				// The record writes at curpos and leaves its size in tempLeftSize for the
				// SetPointOffset that follows.
				curobj.Encode ( ref buffer , ref tempLeftSize , curpos ) ;
				packer.SetPointOffset ( tempLeftSize ) ;
			}	
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			m_rgResLevelLost_arraylen = unpacker.UnPackShort ( ) ;
			// The count sizes the array. A negative count throws OverflowException, and 0 gives an
			// empty list.
			m_rgResLevelLost = new MapLevelPoint[(int)m_rgResLevelLost_arraylen] ;
			for ( int i = 0 ; i < m_rgResLevelLost_arraylen ; i++ )
			{
				int curpos = unpacker.GetCurrentPosition ( ) ;
				MapLevelPoint curobj = new MapLevelPoint ( ) ;
				int size = curobj.Decode ( ref buffer , curpos , tailIndex ) ;
				unpacker.SetPointOffset ( size ) ;
				m_rgResLevelLost [ i ] = curobj;
			}	
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload is four byte strings in a fixed order. Each one is sent as a short count
	/// followed by its bytes.
	/// </summary>
	public class CMD_GETDEVICEINFO_UDIDCS : ProtocolHead
	{
		public short m_szMACOrIDFA_arraylen;
		public byte [ ] m_szMACOrIDFA;
		public short m_szIDFA_arraylen;
		public byte [ ] m_szIDFA;
		public short m_szIDFV_arraylen;
		public byte [ ] m_szIDFV;
		public short m_szOpenUDID_arraylen;
		public byte [ ] m_szOpenUDID;
		public CMD_GETDEVICEINFO_UDIDCS ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			packer.PackShort ( m_szMACOrIDFA_arraylen ) ;
			// PackByteArray is given only the array, while the count written before it comes from
			// the separate field. Decode reads exactly that many bytes back, so the field must
			// match what PackByteArray writes or every later string shifts.
			packer.PackByteArray ( ref m_szMACOrIDFA ) ;
			packer.PackShort ( m_szIDFA_arraylen ) ;
			packer.PackByteArray ( ref m_szIDFA ) ;
			packer.PackShort ( m_szIDFV_arraylen ) ;
			packer.PackByteArray ( ref m_szIDFV ) ;
			packer.PackShort ( m_szOpenUDID_arraylen ) ;
			packer.PackByteArray ( ref m_szOpenUDID ) ;
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			m_szMACOrIDFA_arraylen = unpacker.UnPackShort ( ) ;
			// A negative count throws OverflowException on this allocation. The array made here is
			// then replaced by the one UnPackByteArray returns on the next line.
			m_szMACOrIDFA = new byte[(int)m_szMACOrIDFA_arraylen] ;
			// The count just read decides how many bytes are taken for this string. The next count
			// is read right after them.
			m_szMACOrIDFA = unpacker.UnPackByteArray ( m_szMACOrIDFA_arraylen ) ;		
			m_szIDFA_arraylen = unpacker.UnPackShort ( ) ;
			m_szIDFA = new byte[(int)m_szIDFA_arraylen] ;
			m_szIDFA = unpacker.UnPackByteArray ( m_szIDFA_arraylen ) ;		
			m_szIDFV_arraylen = unpacker.UnPackShort ( ) ;
			m_szIDFV = new byte[(int)m_szIDFV_arraylen] ;
			m_szIDFV = unpacker.UnPackByteArray ( m_szIDFV_arraylen ) ;		
			m_szOpenUDID_arraylen = unpacker.UnPackShort ( ) ;
			m_szOpenUDID = new byte[(int)m_szOpenUDID_arraylen] ;
			m_szOpenUDID = unpacker.UnPackByteArray ( m_szOpenUDID_arraylen ) ;		
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload is a short count followed by that many uint values, each sent as an int.
	/// </summary>
	public class CMD_INVASION_DEF_SETCS : ProtocolHead
	{
		public short m_uMers_arraylen;
		public uint [ ] m_uMers;
		public CMD_INVASION_DEF_SETCS ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			packer.PackShort ( m_uMers_arraylen ) ;
			for ( int i = 0 ; i < m_uMers_arraylen ; i++ )
			{
				// The explicit cast keeps the bit pattern in the default unchecked context. For
				// example, 4294967295 is packed as -1.
				packer.PackInt ( (int) m_uMers [ i ] ) ;
			}	
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			m_uMers_arraylen = unpacker.UnPackShort ( ) ;
			m_uMers = new uint[(int)m_uMers_arraylen] ;
			for ( int i = 0 ; i < m_uMers_arraylen ; i++ )
			{
				// Casting back restores the unsigned value, so -1 read from the wire becomes
				// 4294967295 again.
				m_uMers [ i ] = (uint) unpacker.UnPackInt ( ) ;
			}	
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload is one uint, sent through PackInt as its int bit pattern.
	/// </summary>
	public class CMD_INVASION_DEF_SETSC : ProtocolHead
	{
		public uint m_uSetTime;
		public CMD_INVASION_DEF_SETSC ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			packer.PackInt ( (int) m_uSetTime ) ;
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			// The int read back is reinterpreted as uint, undoing the cast made in Encode.
			m_uSetTime = (uint) unpacker.UnPackInt ( ) ;		
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
	/// <summary>
	/// The payload is a single int, packed and unpacked directly with PackInt and UnPackInt.
	/// </summary>
	public class CMD_INVASION_DEF_REPAIR_GRIDCS : ProtocolHead
	{
		public int m_reserve;
		public CMD_INVASION_DEF_REPAIR_GRIDCS ( ) : base ( ) { }
		
		public override void Encode ( ref byte[] buffer , ref int buffersize , int startIndex )
		{
			TPackBuffer packer = new TPackBuffer ( ref buffer , buffersize , startIndex + 13 ) ;
			packer.PackInt ( m_reserve ) ;
			buffersize = packer.GetSize ( ) ;
			Len = (ushort)( buffersize + 13 ); 
			{int iiStartIndex = 13;
			 buffersize = buffersize + 13;
			base.Encode ( ref buffer , ref iiStartIndex , 0 ) ; }
		}
		public override int Decode ( ref byte [ ] buffer , int startIndex , int tailIndex )
		{
			TUnpackBuffer unpacker = new TUnpackBuffer ( ref buffer , startIndex + 13, tailIndex ) ;
			m_reserve = unpacker.UnPackInt ( ) ;		
	
			int res = unpacker.GetSize ( ) ;
			{
			Len = (ushort)( res + 13 );
			int iiStartIndex = 13;
			base.Decode ( ref buffer , 0 , iiStartIndex ) ; }
			return res ;
		}
	}
}
