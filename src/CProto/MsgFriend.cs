/*
 * Defines message types derived from ProtocolHead that serialize themselves into a shared byte
 * buffer with a 13-byte header in front of the body. Every Encode packs the fields in declaration
 * order, starting 13 bytes past startIndex. It then sets Len to the body length plus 13 and has
 * the base class write the header into the first 13 bytes of the buffer. Every Decode reads the
 * fields back in the same order, from startIndex + 13 up to tailIndex, and then has the base read
 * the header. Arrays travel as a short count followed by the elements. Nested records encode or
 * decode themselves at the writer's or reader's current position, and the outer buffer then skips
 * the bytes they used.
 */
using Protocol;

namespace CProto
{
/////////////////////////////////////////////////////////////
////////////////// [1] 发钻石/点券 ///////////////////////
/////////////////////////////////////////////////////////////

public class CMD_CRYSTAL_CHANGESC : ProtocolHead
{	
	/// <summary>
	/// Packed first, then m_nNum and m_nSource; field order here is the wire order, and Decode must
	/// read them back in exactly this sequence.
	/// </summary>
	public int	m_bAdd; //1 add 0 sub
	public int	m_nNum;
	public int	m_nSource; //1 search	2 trade	3 visit
				
	public CMD_CRYSTAL_CHANGESC()
	{
	}
				
	/// <summary>
	/// Writes the three ints as the body, then fills in the header. On return buffersize is the
	/// full message length: a 12-byte body gives Len = 25 and buffersize = 25.
	/// </summary>
	public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
	{
		// buffersize on entry is the capacity handed to the writer, and the write position begins
		// 13 bytes past startIndex so that the header can go in front.
		TPackBuffer writebuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);

		writebuffer.PackInt(m_bAdd);
		writebuffer.PackInt(m_nNum);
		writebuffer.PackInt(m_nSource);

		// From here on buffersize means the body length the writer reports, not the capacity that
		// came in.
		buffersize = writebuffer.GetSize();
		// Len is 16 bits, so body plus header must stay within 65535 or the cast wraps.
		Len = (ushort)(buffersize + 13);

		int zero = 13;
		// Callers get the total length back, header included, so the bytes to send are the first
		// buffersize bytes of the buffer.
		buffersize = buffersize + 13;
		// The header goes at buffer offset 0 with size 13. Because the size is passed through a
		// local ref, anything base.Encode does to it leaves buffersize untouched.
		base.Encode(ref buffer, ref zero, 0);
	}
		

	/// <summary>
	/// Returns the number of body bytes consumed, not counting the 13-byte header.
	/// </summary>
	public override int Decode(ref byte[] buffer, int  startIndex,  int tailIndex)
	{
		// The reader skips the header region and is bounded by tailIndex, which is an end position
		// in the buffer, not a length.
		TUnpackBuffer readbuffer= new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

		m_bAdd = readbuffer.UnPackInt();
		m_nNum = readbuffer.UnPackInt();
		m_nSource = readbuffer.UnPackInt();

		int rDecodeBufferSize = readbuffer.GetSize();
		// Len is rebuilt from the bytes actually read; for example, 12 body bytes give Len = 25.
		Len = (ushort)(rDecodeBufferSize + 13);
	
		int zero = 13;
		// The header is read from the first 13 bytes of the buffer after the body is done.
		base.Decode(ref buffer, 0, zero);

		return rDecodeBufferSize;
	}		
} 

/////////////////////////////////////////////////////////////
////////////////// [2] GAMECONSUME 礼包 ///////////////////////
/////////////////////////////////////////////////////////////
public class CMD_GAMECONSUME_PACKAGE_BUYCS : ProtocolHead
{	
	public int	m_nID; //物品ID
				
	public CMD_GAMECONSUME_PACKAGE_BUYCS()
	{
	}
				
	/// <summary>
	/// Same layout as the other messages: a single-int body behind the 13-byte header.
	/// </summary>
	public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
	{
		TPackBuffer writebuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);

		writebuffer.PackInt(m_nID);

		buffersize = writebuffer.GetSize();
		Len = (ushort)(buffersize + 13);

		int zero = 13;
		buffersize = buffersize + 13;
		base.Encode(ref buffer, ref zero, 0);
	}
		

	public override int Decode(ref byte[] buffer, int  startIndex,  int tailIndex)
	{
		// The body is one int read at startIndex + 13, so a buffer shorter than the header plus
		// that int leaves nothing valid to read.
		TUnpackBuffer readbuffer= new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

		m_nID = readbuffer.UnPackInt();

		int rDecodeBufferSize = readbuffer.GetSize();
		Len = (ushort)(rDecodeBufferSize + 13);
	
		int zero = 13;
		base.Decode(ref buffer, 0, zero);

		return rDecodeBufferSize;
	}		
} 

/// <summary>
/// Response carrying a status int followed by a counted list of GoodsPromotionCliData records, each
/// of which encodes and decodes itself in place.
/// </summary>
public class CMD_GAMECONSUME_PACKAGE_BUYSC : ProtocolHead
{	
	public int			m_bSuc; //0成功  其他失败
	//array
	public short	m_gpCurShow_arraylen;
	/// <summary>
	/// The count field, not m_gpCurShow.Length, decides how many entries Encode writes. It must not
	/// exceed the array length, and with a count of 0 the array may stay null.
	/// </summary>
	public GoodsPromotionCliData[]	m_gpCurShow = null; //物品数组
				
	public CMD_GAMECONSUME_PACKAGE_BUYSC()
	{
	}
				
	public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
	{
		TPackBuffer writebuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);

		// The status is written before the list, so Decode can read it without walking the
		// records.
		writebuffer.PackInt(m_bSuc);
		// array
		writebuffer.PackShort(m_gpCurShow_arraylen);
		// Each record is handed the shared buffer and writes itself at the writer's current
		// position.
		for (int i = 0; i < m_gpCurShow_arraylen; i++)
		{
			GoodsPromotionCliData tmp = m_gpCurShow[i];
			int startPosition = writebuffer.GetCurrentPosition();
			// Remaining capacity is the incoming buffersize minus what the writer already holds.
			// This works only because buffersize is not reassigned until after the loop.
			int restLen	= buffersize - writebuffer.GetSize();
			// After the call, restLen holds the amount the outer writer advances by, so the child
			// must leave in it the bytes it used.
			tmp.Encode(ref buffer, ref restLen, startPosition);
			// Moves the outer writer past the child's bytes so that the next record or field does
			// not overwrite them.
			writebuffer.SetPointOffset(restLen);
		}

		buffersize = writebuffer.GetSize();
		Len = (ushort)(buffersize + 13);

		int zero = 13;
		buffersize = buffersize + 13;
		base.Encode(ref buffer, ref zero, 0);
	}
		

	public override int Decode(ref byte[] buffer, int  startIndex,  int tailIndex)
	{
		TUnpackBuffer readbuffer= new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

		m_bSuc = readbuffer.UnPackInt();
		// array
		m_gpCurShow_arraylen = readbuffer.UnPackShort();
		// A negative count read from the buffer makes this allocation throw OverflowException
		// before any record is read.
		m_gpCurShow = new GoodsPromotionCliData[m_gpCurShow_arraylen];
		for ( short i = 0; i < m_gpCurShow_arraylen; ++i )
		{
			int startPosition = readbuffer.GetCurrentPosition();
			GoodsPromotionCliData cls = new GoodsPromotionCliData();
			// The child reads from the reader's current position, is bounded by the same
			// tailIndex, and returns how many bytes it consumed.
			int offsetLen = cls.Decode(ref buffer, startPosition, tailIndex);
			// Advancing by the child's return value keeps the outer reader aligned with the next
			// record.
			readbuffer.SetPointOffset(offsetLen);
			m_gpCurShow[i] = cls;
		}
		 

		int rDecodeBufferSize = readbuffer.GetSize();
		Len = (ushort)(rDecodeBufferSize + 13);
	
		int zero = 13;
		base.Decode(ref buffer, 0, zero);

		return rDecodeBufferSize;
	}		
} 

/////////////////////////////////////////////////////////////
////////////////// [3] GPlay 相关协议 ///////////////////////
/////////////////////////////////////////////////////////////
public class CMD_TRADE_GPLAY_ORDERCS : ProtocolHead
{	
	//array
	public short	m_szOrderId_arraylen;
	/// <summary>
	/// Each byte array is preceded on the wire by its own short count. The count field must be set
	/// to the array's length by the caller, because Encode never derives it.
	/// </summary>
	public byte[]	m_szOrderId = null;
	//array
	public short	m_szProductId_arraylen;
	public byte[]	m_szProductId = null;
	//array
	public short	m_szSignedData_arraylen;
	public byte[]	m_szSignedData = null;
	//array
	public short	m_szSignature_arraylen;
	public byte[]	m_szSignature = null;
				
	public CMD_TRADE_GPLAY_ORDERCS()
	{
	}
				
	public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
	{
		TPackBuffer writebuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);

		// array
		writebuffer.PackShort(m_szOrderId_arraylen);
		// The count is packed separately from the bytes. Decode reads the count first and passes
		// it to UnPackByteArray, so a count that disagrees with the array shifts every later
		// field.
		writebuffer.PackByteArray(ref m_szOrderId);
		// array
		writebuffer.PackShort(m_szProductId_arraylen);
		writebuffer.PackByteArray(ref m_szProductId);
		// array
		writebuffer.PackShort(m_szSignedData_arraylen);
		// The four arrays are written in a fixed order: order id, product id, signed data,
		// signature. Decode reads them in that same order.
		writebuffer.PackByteArray(ref m_szSignedData);
		// array
		writebuffer.PackShort(m_szSignature_arraylen);
		writebuffer.PackByteArray(ref m_szSignature);

		buffersize = writebuffer.GetSize();
		Len = (ushort)(buffersize + 13);

		int zero = 13;
		buffersize = buffersize + 13;
		base.Encode(ref buffer, ref zero, 0);
	}
		

	public override int Decode(ref byte[] buffer, int  startIndex,  int tailIndex)
	{
		TUnpackBuffer readbuffer= new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

		// array
		m_szOrderId_arraylen = readbuffer.UnPackShort();
		// A negative count throws here; otherwise this allocation is replaced by the array
		// returned on the next line.
		m_szOrderId = new byte[m_szOrderId_arraylen];
		// The reader's position moves past the bytes taken here, and the next count is read right
		// after them.
		m_szOrderId = readbuffer.UnPackByteArray(m_szOrderId_arraylen);
		// array
		m_szProductId_arraylen = readbuffer.UnPackShort();
		m_szProductId = new byte[m_szProductId_arraylen];
		m_szProductId = readbuffer.UnPackByteArray(m_szProductId_arraylen);
		// array
		m_szSignedData_arraylen = readbuffer.UnPackShort();
		m_szSignedData = new byte[m_szSignedData_arraylen];
		m_szSignedData = readbuffer.UnPackByteArray(m_szSignedData_arraylen);
		// array
		m_szSignature_arraylen = readbuffer.UnPackShort();
		m_szSignature = new byte[m_szSignature_arraylen];
		// After the last array the reader's size covers all four counts and their bytes, and that
		// total becomes the return value.
		m_szSignature = readbuffer.UnPackByteArray(m_szSignature_arraylen);

		int rDecodeBufferSize = readbuffer.GetSize();
		Len = (ushort)(rDecodeBufferSize + 13);
	
		int zero = 13;
		base.Decode(ref buffer, 0, zero);

		return rDecodeBufferSize;
	}		
} 

/// <summary>
/// Response that places a status int before two counted byte arrays and an int amount.
/// </summary>
public class CMD_TRADE_GPLAY_ORDERSC : ProtocolHead
{	
	public int			m_bSuc; //0 succesful
	//array
	public short	m_szProductId_arraylen;
	public byte[]	m_szProductId = null;
	//array
	public short	m_szOrderId_arraylen;
	public byte[]	m_szOrderId = null;
	/// <summary>
	/// Packed after both arrays, so its offset in the body depends on both counts.
	/// </summary>
	public int			m_dwAmount;
				
	public CMD_TRADE_GPLAY_ORDERSC()
	{
	}
				
	public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
	{
		TPackBuffer writebuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);

		writebuffer.PackInt(m_bSuc);
		// array
		writebuffer.PackShort(m_szProductId_arraylen);
		// Product id precedes order id in this message, the reverse of the request above, so each
		// class must be read with its own Decode.
		writebuffer.PackByteArray(ref m_szProductId);
		// array
		writebuffer.PackShort(m_szOrderId_arraylen);
		writebuffer.PackByteArray(ref m_szOrderId);
		writebuffer.PackInt(m_dwAmount);

		buffersize = writebuffer.GetSize();
		Len = (ushort)(buffersize + 13);

		int zero = 13;
		buffersize = buffersize + 13;
		base.Encode(ref buffer, ref zero, 0);
	}
		

	public override int Decode(ref byte[] buffer, int  startIndex,  int tailIndex)
	{
		TUnpackBuffer readbuffer= new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

		m_bSuc = readbuffer.UnPackInt();
		// array
		m_szProductId_arraylen = readbuffer.UnPackShort();
		m_szProductId = new byte[m_szProductId_arraylen];
		m_szProductId = readbuffer.UnPackByteArray(m_szProductId_arraylen);
		// array
		m_szOrderId_arraylen = readbuffer.UnPackShort();
		m_szOrderId = new byte[m_szOrderId_arraylen];
		m_szOrderId = readbuffer.UnPackByteArray(m_szOrderId_arraylen);
		// Read only after both arrays have advanced the reader by their counts.
		m_dwAmount = readbuffer.UnPackInt();

		int rDecodeBufferSize = readbuffer.GetSize();
		Len = (ushort)(rDecodeBufferSize + 13);
	
		int zero = 13;
		base.Decode(ref buffer, 0, zero);

		return rDecodeBufferSize;
	}		
} 


/// <summary>
/// Request that starts with an int amount and then carries order id, product id and signature as
/// counted byte arrays.
/// </summary>
public class CMD_TRADE_GPLAY_ORDER_CONFIRMCS : ProtocolHead
{	
	/// <summary>
	/// Unlike the response messages, the amount comes first here, ahead of any array.
	/// </summary>
	public int			m_dwAmount;
	//array
	public short	m_szOrderId_arraylen;
	public byte[]	m_szOrderId = null;
	//array
	public short	m_szProductId_arraylen;
	public byte[]	m_szProductId = null;
	//array
	public short	m_szSignature_arraylen;
	public byte[]	m_szSignature = null;
				
	public CMD_TRADE_GPLAY_ORDER_CONFIRMCS()
	{
	}
				
	public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
	{
		TPackBuffer writebuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);

		writebuffer.PackInt(m_dwAmount);
		// array
		writebuffer.PackShort(m_szOrderId_arraylen);
		writebuffer.PackByteArray(ref m_szOrderId);
		// array
		writebuffer.PackShort(m_szProductId_arraylen);
		writebuffer.PackByteArray(ref m_szProductId);
		// array
		writebuffer.PackShort(m_szSignature_arraylen);
		// The signature is the last element; the body size then covers the amount, three counts
		// and all array bytes.
		writebuffer.PackByteArray(ref m_szSignature);

		buffersize = writebuffer.GetSize();
		Len = (ushort)(buffersize + 13);

		int zero = 13;
		buffersize = buffersize + 13;
		base.Encode(ref buffer, ref zero, 0);
	}
		

	public override int Decode(ref byte[] buffer, int  startIndex,  int tailIndex)
	{
		TUnpackBuffer readbuffer= new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

		m_dwAmount = readbuffer.UnPackInt();
		// array
		m_szOrderId_arraylen = readbuffer.UnPackShort();
		m_szOrderId = new byte[m_szOrderId_arraylen];
		m_szOrderId = readbuffer.UnPackByteArray(m_szOrderId_arraylen);
		// array
		m_szProductId_arraylen = readbuffer.UnPackShort();
		m_szProductId = new byte[m_szProductId_arraylen];
		m_szProductId = readbuffer.UnPackByteArray(m_szProductId_arraylen);
		// array
		m_szSignature_arraylen = readbuffer.UnPackShort();
		m_szSignature = new byte[m_szSignature_arraylen];
		m_szSignature = readbuffer.UnPackByteArray(m_szSignature_arraylen);

		int rDecodeBufferSize = readbuffer.GetSize();
		Len = (ushort)(rDecodeBufferSize + 13);
	
		int zero = 13;
		base.Decode(ref buffer, 0, zero);

		return rDecodeBufferSize;
	}		
} 

/// <summary>
/// Response combining a status, a counted order id, an amount and a counted list of nested records.
/// </summary>
public class CMD_TRADE_GPLAY_ORDER_CONFIRMSC : ProtocolHead
{	
	public int			m_bSuc; //0 succesful
	//array
	public short	m_szOrderId_arraylen;
	public byte[]	m_szOrderId = null;
	/// <summary>
	/// Its position follows the order id bytes, so a wrong order-id count corrupts this value and
	/// the list after it.
	/// </summary>
	public int			m_dwAmount;
	//array
	public short	m_gpCurShow_arraylen;
	public GoodsPromotionCliData[]	m_gpCurShow = null; //物品数组
				
	public CMD_TRADE_GPLAY_ORDER_CONFIRMSC()
	{
	}
				
	public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
	{
		TPackBuffer writebuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);

		writebuffer.PackInt(m_bSuc);
		// array
		writebuffer.PackShort(m_szOrderId_arraylen);
		writebuffer.PackByteArray(ref m_szOrderId);
		writebuffer.PackInt(m_dwAmount);
		// array
		writebuffer.PackShort(m_gpCurShow_arraylen);
		// The records are serialized one after another, and each writer advance comes from the
		// child's restLen.
		for (int i = 0; i < m_gpCurShow_arraylen; i++)
		{
			GoodsPromotionCliData tmp = m_gpCurShow[i];
			int startPosition = writebuffer.GetCurrentPosition();
			// The capacity passed down is what remains of the original buffersize after the
			// status, order id and amount.
			int restLen	= buffersize - writebuffer.GetSize();
			tmp.Encode(ref buffer, ref restLen, startPosition);
			writebuffer.SetPointOffset(restLen);
		}

		buffersize = writebuffer.GetSize();
		Len = (ushort)(buffersize + 13);

		int zero = 13;
		buffersize = buffersize + 13;
		base.Encode(ref buffer, ref zero, 0);
	}
		

	public override int Decode(ref byte[] buffer, int  startIndex,  int tailIndex)
	{
		TUnpackBuffer readbuffer= new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

		m_bSuc = readbuffer.UnPackInt();
		// array
		m_szOrderId_arraylen = readbuffer.UnPackShort();
		m_szOrderId = new byte[m_szOrderId_arraylen];
		m_szOrderId = readbuffer.UnPackByteArray(m_szOrderId_arraylen);
		m_dwAmount = readbuffer.UnPackInt();
		// array
		m_gpCurShow_arraylen = readbuffer.UnPackShort();
		// Sized from the count just read, so the list always has exactly as many entries as the
		// count says, and none when the count is 0.
		m_gpCurShow = new GoodsPromotionCliData[m_gpCurShow_arraylen];
		for ( short i = 0; i < m_gpCurShow_arraylen; ++i )
		{
			int startPosition = readbuffer.GetCurrentPosition();
			GoodsPromotionCliData cls = new GoodsPromotionCliData();
			// Each record decodes from the reader's current position; its return value moves the
			// reader to the next one.
			int offsetLen = cls.Decode(ref buffer, startPosition, tailIndex);
			readbuffer.SetPointOffset(offsetLen);
			m_gpCurShow[i] = cls;
		}
		 

		int rDecodeBufferSize = readbuffer.GetSize();
		Len = (ushort)(rDecodeBufferSize + 13);
	
		int zero = 13;
		base.Decode(ref buffer, 0, zero);

		return rDecodeBufferSize;
	}		
} 

/////////////////////////////////////////////////////////////
////////////////// [4] 活动动态 ///////////////////////
/////////////////////////////////////////////////////////////
public class CMD_DAILY_CHANGE_INFOSC : ProtocolHead
{	
	/// <summary>
	/// Travels as one int; several flags can be set at once and are combined into this value.
	/// </summary>
	public int		m_bChangeFlag; //bitfield: bit0 - WC; bit1 - LIMIT; bit2 - PLATFORM; bit3 - PVP	PROMOTION	XYLIMITCONGHMING
				
	public CMD_DAILY_CHANGE_INFOSC()
	{
	}
				
	public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
	{
		TPackBuffer writebuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);

		// The whole body is this single int, so on return buffersize is its packed size plus 13.
		writebuffer.PackInt(m_bChangeFlag);

		buffersize = writebuffer.GetSize();
		Len = (ushort)(buffersize + 13);

		int zero = 13;
		buffersize = buffersize + 13;
		base.Encode(ref buffer, ref zero, 0);
	}
		

	public override int Decode(ref byte[] buffer, int  startIndex,  int tailIndex)
	{
		TUnpackBuffer readbuffer= new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

		m_bChangeFlag = readbuffer.UnPackInt();

		int rDecodeBufferSize = readbuffer.GetSize();
		Len = (ushort)(rDecodeBufferSize + 13);
	
		int zero = 13;
		base.Decode(ref buffer, 0, zero);

		return rDecodeBufferSize;
	}		
} 

/////////////////////////////////////////////////////////////
////////////////// [5] 志愿战  ///////////////////////
/////////////////////////////////////////////////////////////
public class CMD_BATTLE_FIELD_FIGHT_PREPARECS : ProtocolHead
{	
	/// <summary>
	/// The body is this one byte, so the message length is 13 plus the packed byte size.
	/// </summary>
	public byte 		m_bReserve;
				
	public CMD_BATTLE_FIELD_FIGHT_PREPARECS()
	{
	}
				
	public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
	{
		TPackBuffer writebuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);

		// Written with PackByte, and Decode must use UnPackByte so that the body sizes match.
		writebuffer.PackByte(m_bReserve);

		buffersize = writebuffer.GetSize();
		Len = (ushort)(buffersize + 13);

		int zero = 13;
		buffersize = buffersize + 13;
		base.Encode(ref buffer, ref zero, 0);
	}
		

	public override int Decode(ref byte[] buffer, int  startIndex,  int tailIndex)
	{
		TUnpackBuffer readbuffer= new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

		m_bReserve = readbuffer.UnPackByte();

		int rDecodeBufferSize = readbuffer.GetSize();
		Len = (ushort)(rDecodeBufferSize + 13);
	
		int zero = 13;
		base.Decode(ref buffer, 0, zero);

		return rDecodeBufferSize;
	}		
} 

public class CMD_BATTLE_FIELD_FIGHT_PREPARESC : ProtocolHead
{	
	//array
	public short	m_listMersCast_arraylen;
	/// <summary>
	/// Count-prefixed list of BattleFieldMerData records, each serialized by its own Encode and
	/// Decode.
	/// </summary>
	public BattleFieldMerData[]	m_listMersCast = null;
				
	public CMD_BATTLE_FIELD_FIGHT_PREPARESC()
	{
	}
				
	public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
	{
		TPackBuffer writebuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);

		// array
		writebuffer.PackShort(m_listMersCast_arraylen);
		// Loops over the count field, so m_listMersCast needs at least that many non-null entries.
		for (int i = 0; i < m_listMersCast_arraylen; i++)
		{
			BattleFieldMerData tmp = m_listMersCast[i];
			int startPosition = writebuffer.GetCurrentPosition();
			// Capacity for each record is recomputed from the original buffersize and the bytes
			// written so far.
			int restLen	= buffersize - writebuffer.GetSize();
			tmp.Encode(ref buffer, ref restLen, startPosition);
			writebuffer.SetPointOffset(restLen);
		}

		buffersize = writebuffer.GetSize();
		Len = (ushort)(buffersize + 13);

		int zero = 13;
		buffersize = buffersize + 13;
		base.Encode(ref buffer, ref zero, 0);
	}
		

	public override int Decode(ref byte[] buffer, int  startIndex,  int tailIndex)
	{
		TUnpackBuffer readbuffer= new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

		// array
		m_listMersCast_arraylen = readbuffer.UnPackShort();
		// A count of 0 yields an empty array rather than null.
		m_listMersCast = new BattleFieldMerData[m_listMersCast_arraylen];
		for ( short i = 0; i < m_listMersCast_arraylen; ++i )
		{
			int startPosition = readbuffer.GetCurrentPosition();
			BattleFieldMerData cls = new BattleFieldMerData();
			int offsetLen = cls.Decode(ref buffer, startPosition, tailIndex);
			readbuffer.SetPointOffset(offsetLen);
			m_listMersCast[i] = cls;
		}
		 

		int rDecodeBufferSize = readbuffer.GetSize();
		Len = (ushort)(rDecodeBufferSize + 13);
	
		int zero = 13;
		base.Decode(ref buffer, 0, zero);

		return rDecodeBufferSize;
	}		
} 

public class CMD_BATTLE_FIELD_FIGHT_BEGINCS : ProtocolHead
{	
	//array
	public short	m_cast_arraylen;
	/// <summary>
	/// Plain ints, packed inline after the count with no nested record calls.
	/// </summary>
	public int[]	m_cast = null; //teamCost array
				
	public CMD_BATTLE_FIELD_FIGHT_BEGINCS()
	{
	}
				
	public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
	{
		TPackBuffer writebuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);

		// array
		writebuffer.PackShort(m_cast_arraylen);
		// The array is indexed up to the count field, so it must hold at least m_cast_arraylen
		// ints.
		for (int i = 0; i < m_cast_arraylen; i++)
		{
			writebuffer.PackInt(m_cast[i]);
		}

		buffersize = writebuffer.GetSize();
		Len = (ushort)(buffersize + 13);

		int zero = 13;
		buffersize = buffersize + 13;
		base.Encode(ref buffer, ref zero, 0);
	}
		

	public override int Decode(ref byte[] buffer, int  startIndex,  int tailIndex)
	{
		TUnpackBuffer readbuffer= new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

		// array
		m_cast_arraylen = readbuffer.UnPackShort();
		// A negative count throws at this allocation.
		m_cast = new int[m_cast_arraylen];
		for (short i = 0; i < m_cast_arraylen; ++i)
		{
			// Each value is read directly, so the reader advances with no SetPointOffset step.
			m_cast[i] = readbuffer.UnPackInt();
		}
		 

		int rDecodeBufferSize = readbuffer.GetSize();
		Len = (ushort)(rDecodeBufferSize + 13);
	
		int zero = 13;
		base.Decode(ref buffer, 0, zero);

		return rDecodeBufferSize;
	}		
} 

public class CMD_BATTLE_FIELD_FIGHT_BEGINSC : ProtocolHead
{	
	/// <summary>
	/// The single byte is the whole body.
	/// </summary>
	public byte 		m_bReserve;
				
	public CMD_BATTLE_FIELD_FIGHT_BEGINSC()
	{
	}
				
	public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
	{
		TPackBuffer writebuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);

		// The body is one byte, so the full length is that byte's packed size plus 13.
		writebuffer.PackByte(m_bReserve);

		buffersize = writebuffer.GetSize();
		Len = (ushort)(buffersize + 13);

		int zero = 13;
		buffersize = buffersize + 13;
		base.Encode(ref buffer, ref zero, 0);
	}
		

	public override int Decode(ref byte[] buffer, int  startIndex,  int tailIndex)
	{
		TUnpackBuffer readbuffer= new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

		// Mirrors Encode exactly: one byte, then the header.
		m_bReserve = readbuffer.UnPackByte();

		int rDecodeBufferSize = readbuffer.GetSize();
		Len = (ushort)(rDecodeBufferSize + 13);
	
		int zero = 13;
		base.Decode(ref buffer, 0, zero);

		return rDecodeBufferSize;
	}		
} 

public class CMD_BATTLE_FIELD_FIGHT_OVERCS : ProtocolHead
{	
	/// <summary>
	/// Encoded before the list with no null check, so it must be assigned before Encode is called.
	/// Decode always replaces it with a fresh instance.
	/// </summary>
	public VerifyBattleRequest	m_stVerifyData; //战斗随机种子和战报验证数据
	//array
	public short	m_listEnmeyStatus_arraylen;
	public BattleFieldMerData[]	m_listEnmeyStatus = null; //敌方的玩具状态
				
	public CMD_BATTLE_FIELD_FIGHT_OVERCS()
	{
	}
				
	public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
	{
		TPackBuffer writebuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);

		{
			// The nested record writes at the writer's current position, which is directly after
			// the header gap.
			int startPosition = writebuffer.GetCurrentPosition();
			// The capacity given to the nested record is the incoming buffersize minus the bytes
			// already written.
			int restLen	= buffersize - writebuffer.GetSize();
			m_stVerifyData.Encode(ref buffer, ref restLen, startPosition);
			// Skipping the bytes the record reported keeps the list count from landing on top of
			// it.
			writebuffer.SetPointOffset(restLen);
		}
		// array
		writebuffer.PackShort(m_listEnmeyStatus_arraylen);
		for (int i = 0; i < m_listEnmeyStatus_arraylen; i++)
		{
			BattleFieldMerData tmp = m_listEnmeyStatus[i];
			int startPosition = writebuffer.GetCurrentPosition();
			int restLen	= buffersize - writebuffer.GetSize();
			tmp.Encode(ref buffer, ref restLen, startPosition);
			writebuffer.SetPointOffset(restLen);
		}

		buffersize = writebuffer.GetSize();
		Len = (ushort)(buffersize + 13);

		int zero = 13;
		buffersize = buffersize + 13;
		base.Encode(ref buffer, ref zero, 0);
	}
		

	public override int Decode(ref byte[] buffer, int  startIndex,  int tailIndex)
	{
		TUnpackBuffer readbuffer= new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

		// A new instance is created before decoding, so any earlier value in the field is
		// discarded.
		m_stVerifyData = new VerifyBattleRequest();
		{
			int startPosition = readbuffer.GetCurrentPosition();
			// Reads from the current position up to tailIndex and returns the bytes it used, which
			// then advance the outer reader.
			int offsetLen = m_stVerifyData.Decode(ref buffer, startPosition, tailIndex);
			readbuffer.SetPointOffset(offsetLen);
		}
		// array
		m_listEnmeyStatus_arraylen = readbuffer.UnPackShort();
		// The list starts right after the nested record, so its count is read only after the
		// record's length is known.
		m_listEnmeyStatus = new BattleFieldMerData[m_listEnmeyStatus_arraylen];
		for ( short i = 0; i < m_listEnmeyStatus_arraylen; ++i )
		{
			int startPosition = readbuffer.GetCurrentPosition();
			BattleFieldMerData cls = new BattleFieldMerData();
			// Each record decodes in place, and its length advances the reader to the next one.
			int offsetLen = cls.Decode(ref buffer, startPosition, tailIndex);
			readbuffer.SetPointOffset(offsetLen);
			m_listEnmeyStatus[i] = cls;
		}
		 

		int rDecodeBufferSize = readbuffer.GetSize();
		Len = (ushort)(rDecodeBufferSize + 13);
	
		int zero = 13;
		base.Decode(ref buffer, 0, zero);

		return rDecodeBufferSize;
	}		
} 

public class CMD_BATTLE_FIELD_FIGHT_OVERSC : ProtocolHead
{	
	/// <summary>
	/// First in the body, ahead of both lists.
	/// </summary>
	public int			m_nTicket;
	//array
	public short	m_szBuffInfo_arraylen;
	/// <summary>
	/// Written count-first and before m_listMersCast; the two lists have separate counts and must
	/// not be swapped.
	/// </summary>
	public BattleFieldBuffData[]	m_szBuffInfo = null;
	//array
	public short	m_listMersCast_arraylen;
	public BattleFieldMerData[]	m_listMersCast = null;
	/// <summary>
	/// Together with m_nFlag this trails both lists, so both of them must decode correctly before
	/// these two can be read.
	/// </summary>
	public int			m_nPointIdx;
	public int			m_nFlag;
				
	public CMD_BATTLE_FIELD_FIGHT_OVERSC()
	{
	}
				
	public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
	{
		TPackBuffer writebuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);

		writebuffer.PackInt(m_nTicket);
		// array
		writebuffer.PackShort(m_szBuffInfo_arraylen);
		// Each buff record encodes itself, and the writer then advances by the size it reports.
		for (int i = 0; i < m_szBuffInfo_arraylen; i++)
		{
			BattleFieldBuffData tmp = m_szBuffInfo[i];
			int startPosition = writebuffer.GetCurrentPosition();
			int restLen	= buffersize - writebuffer.GetSize();
			tmp.Encode(ref buffer, ref restLen, startPosition);
			writebuffer.SetPointOffset(restLen);
		}
		// array
		writebuffer.PackShort(m_listMersCast_arraylen);
		for (int i = 0; i < m_listMersCast_arraylen; i++)
		{
			BattleFieldMerData tmp = m_listMersCast[i];
			int startPosition = writebuffer.GetCurrentPosition();
			// Capacity is recomputed after the buff list, so the mercenary records see only what
			// is left.
			int restLen	= buffersize - writebuffer.GetSize();
			tmp.Encode(ref buffer, ref restLen, startPosition);
			writebuffer.SetPointOffset(restLen);
		}
		// The final two ints follow the last list element directly.
		writebuffer.PackInt(m_nPointIdx);
		writebuffer.PackInt(m_nFlag);

		buffersize = writebuffer.GetSize();
		Len = (ushort)(buffersize + 13);

		int zero = 13;
		buffersize = buffersize + 13;
		base.Encode(ref buffer, ref zero, 0);
	}
		

	public override int Decode(ref byte[] buffer, int  startIndex,  int tailIndex)
	{
		TUnpackBuffer readbuffer= new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

		m_nTicket = readbuffer.UnPackInt();
		// array
		m_szBuffInfo_arraylen = readbuffer.UnPackShort();
		// Allocated from the decoded count; a negative count throws here.
		m_szBuffInfo = new BattleFieldBuffData[m_szBuffInfo_arraylen];
		for ( short i = 0; i < m_szBuffInfo_arraylen; ++i )
		{
			int startPosition = readbuffer.GetCurrentPosition();
			BattleFieldBuffData cls = new BattleFieldBuffData();
			int offsetLen = cls.Decode(ref buffer, startPosition, tailIndex);
			readbuffer.SetPointOffset(offsetLen);
			m_szBuffInfo[i] = cls;
		}
		 
		// array
		m_listMersCast_arraylen = readbuffer.UnPackShort();
		// The second list's count sits right after the last buff record, so it depends on each
		// buff Decode returning an accurate length.
		m_listMersCast = new BattleFieldMerData[m_listMersCast_arraylen];
		for ( short i = 0; i < m_listMersCast_arraylen; ++i )
		{
			int startPosition = readbuffer.GetCurrentPosition();
			BattleFieldMerData cls = new BattleFieldMerData();
			int offsetLen = cls.Decode(ref buffer, startPosition, tailIndex);
			readbuffer.SetPointOffset(offsetLen);
			m_listMersCast[i] = cls;
		}
		 
		// Read last, after both lists have moved the reader forward.
		m_nPointIdx = readbuffer.UnPackInt();
		m_nFlag = readbuffer.UnPackInt();

		int rDecodeBufferSize = readbuffer.GetSize();
		Len = (ushort)(rDecodeBufferSize + 13);
	
		int zero = 13;
		base.Decode(ref buffer, 0, zero);

		return rDecodeBufferSize;
	}		
} 

public class CMD_BATTLE_FIELD_REWARDCS : ProtocolHead
{	
	/// <summary>
	/// The whole body is this one int.
	/// </summary>
	public int			m_nPointIdx;
				
	public CMD_BATTLE_FIELD_REWARDCS()
	{
	}
				
	public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
	{
		TPackBuffer writebuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);

		// The body is a single int, so the full message length is its packed size plus 13.
		writebuffer.PackInt(m_nPointIdx);

		buffersize = writebuffer.GetSize();
		Len = (ushort)(buffersize + 13);

		int zero = 13;
		buffersize = buffersize + 13;
		base.Encode(ref buffer, ref zero, 0);
	}
		

	public override int Decode(ref byte[] buffer, int  startIndex,  int tailIndex)
	{
		TUnpackBuffer readbuffer= new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

		m_nPointIdx = readbuffer.UnPackInt();

		int rDecodeBufferSize = readbuffer.GetSize();
		Len = (ushort)(rDecodeBufferSize + 13);
	
		int zero = 13;
		base.Decode(ref buffer, 0, zero);

		return rDecodeBufferSize;
	}		
} 

public class CMD_BATTLE_FIELD_REWARDSC : ProtocolHead
{	
	//array
	public short	m_itReward_arraylen;
	/// <summary>
	/// The first of three counted lists; on the wire the order is rewards, buffs, mercenary
	/// records, then two ints.
	/// </summary>
	public TrBarRewardItem[]	m_itReward = null;
	//array
	public short	m_szBuffInfo_arraylen;
	public BattleFieldBuffData[]	m_szBuffInfo = null;
	//array
	public short	m_listMersCast_arraylen;
	public BattleFieldMerData[]	m_listMersCast = null;
	/// <summary>
	/// Together with m_nRewardFlag this is packed after all three lists.
	/// </summary>
	public int			m_nPointIdx;
	public int			m_nRewardFlag;
				
	public CMD_BATTLE_FIELD_REWARDSC()
	{
	}
				
	public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
	{
		TPackBuffer writebuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);

		// array
		writebuffer.PackShort(m_itReward_arraylen);
		// Each reward record gets the capacity left in the incoming buffersize and advances the
		// writer by the size it reports.
		for (int i = 0; i < m_itReward_arraylen; i++)
		{
			TrBarRewardItem tmp = m_itReward[i];
			int startPosition = writebuffer.GetCurrentPosition();
			int restLen	= buffersize - writebuffer.GetSize();
			tmp.Encode(ref buffer, ref restLen, startPosition);
			writebuffer.SetPointOffset(restLen);
		}
		// array
		writebuffer.PackShort(m_szBuffInfo_arraylen);
		for (int i = 0; i < m_szBuffInfo_arraylen; i++)
		{
			BattleFieldBuffData tmp = m_szBuffInfo[i];
			int startPosition = writebuffer.GetCurrentPosition();
			int restLen	= buffersize - writebuffer.GetSize();
			tmp.Encode(ref buffer, ref restLen, startPosition);
			writebuffer.SetPointOffset(restLen);
		}
		// array
		writebuffer.PackShort(m_listMersCast_arraylen);
		// The third list reuses the same pattern; an entry beyond the array length would throw
		// before anything else is packed.
		for (int i = 0; i < m_listMersCast_arraylen; i++)
		{
			BattleFieldMerData tmp = m_listMersCast[i];
			int startPosition = writebuffer.GetCurrentPosition();
			int restLen	= buffersize - writebuffer.GetSize();
			tmp.Encode(ref buffer, ref restLen, startPosition);
			writebuffer.SetPointOffset(restLen);
		}
		// The trailing ints are written only after every list element, so their offset changes
		// with all three counts.
		writebuffer.PackInt(m_nPointIdx);
		writebuffer.PackInt(m_nRewardFlag);

		buffersize = writebuffer.GetSize();
		Len = (ushort)(buffersize + 13);

		int zero = 13;
		buffersize = buffersize + 13;
		base.Encode(ref buffer, ref zero, 0);
	}
		

	public override int Decode(ref byte[] buffer, int  startIndex,  int tailIndex)
	{
		TUnpackBuffer readbuffer= new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

		// array
		m_itReward_arraylen = readbuffer.UnPackShort();
		// Each list is allocated from its own count; a count of 0 gives an empty array.
		m_itReward = new TrBarRewardItem[m_itReward_arraylen];
		for ( short i = 0; i < m_itReward_arraylen; ++i )
		{
			int startPosition = readbuffer.GetCurrentPosition();
			TrBarRewardItem cls = new TrBarRewardItem();
			int offsetLen = cls.Decode(ref buffer, startPosition, tailIndex);
			readbuffer.SetPointOffset(offsetLen);
			m_itReward[i] = cls;
		}
		 
		// array
		m_szBuffInfo_arraylen = readbuffer.UnPackShort();
		m_szBuffInfo = new BattleFieldBuffData[m_szBuffInfo_arraylen];
		for ( short i = 0; i < m_szBuffInfo_arraylen; ++i )
		{
			int startPosition = readbuffer.GetCurrentPosition();
			BattleFieldBuffData cls = new BattleFieldBuffData();
			int offsetLen = cls.Decode(ref buffer, startPosition, tailIndex);
			readbuffer.SetPointOffset(offsetLen);
			m_szBuffInfo[i] = cls;
		}
		 
		// array
		m_listMersCast_arraylen = readbuffer.UnPackShort();
		// The mercenary list is read only after the reward and buff lists have moved the reader
		// past their bytes.
		m_listMersCast = new BattleFieldMerData[m_listMersCast_arraylen];
		for ( short i = 0; i < m_listMersCast_arraylen; ++i )
		{
			int startPosition = readbuffer.GetCurrentPosition();
			BattleFieldMerData cls = new BattleFieldMerData();
			int offsetLen = cls.Decode(ref buffer, startPosition, tailIndex);
			readbuffer.SetPointOffset(offsetLen);
			m_listMersCast[i] = cls;
		}
		 
		// These two ints close the body, and the reader's size then equals the full body length.
		m_nPointIdx = readbuffer.UnPackInt();
		m_nRewardFlag = readbuffer.UnPackInt();

		int rDecodeBufferSize = readbuffer.GetSize();
		Len = (ushort)(rDecodeBufferSize + 13);
	
		int zero = 13;
		base.Decode(ref buffer, 0, zero);

		return rDecodeBufferSize;
	}		
} 

public class CMD_BATTLE_FIELD_RESETCS : ProtocolHead
{	
	/// <summary>
	/// The whole body is this one byte.
	/// </summary>
	public byte 		m_bReserve;
				
	public CMD_BATTLE_FIELD_RESETCS()
	{
	}
				
	public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
	{
		TPackBuffer writebuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);

		// Packed as one byte, so the full message length is that byte's size plus 13.
		writebuffer.PackByte(m_bReserve);

		buffersize = writebuffer.GetSize();
		Len = (ushort)(buffersize + 13);

		int zero = 13;
		buffersize = buffersize + 13;
		base.Encode(ref buffer, ref zero, 0);
	}
		

	public override int Decode(ref byte[] buffer, int  startIndex,  int tailIndex)
	{
		TUnpackBuffer readbuffer= new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

		// Read back as a single byte, matching the single PackByte in Encode.
		m_bReserve = readbuffer.UnPackByte();

		int rDecodeBufferSize = readbuffer.GetSize();
		Len = (ushort)(rDecodeBufferSize + 13);
	
		int zero = 13;
		base.Decode(ref buffer, 0, zero);

		return rDecodeBufferSize;
	}		
} 

}
