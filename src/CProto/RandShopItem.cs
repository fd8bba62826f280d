/*
 * Serializes one random-shop entry as six 32-bit integers, written by Encode and read by Decode in
 * the same fixed order. The wire carries no tags or lengths, so inserting or reordering a field
 * moves every field after it, on both sides.
 */
namespace CProto
{    
    public class RandShopItem 
    {
	    public System.Int32		m_nItemId;		// 道具Index
	    public System.Int32		m_bSelled;		// 是否已经销售
	    public System.Int32		m_nNum;		// 数量
	    public System.Int32		m_nMoneyType;		// 价格类型
	    public System.Int32		m_nPrice;		// 需要的钱
	    public System.Int32		m_nCutOff;		// 是否有折扣
	    public RandShopItem()
	    {
	    }
		
		public void Encode(ref System.Byte[] buffer, ref System.Int32 buffersize, System.Int32 startIndex)
		{
			Protocol.TPackBuffer	pack_buffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			
			pack_buffer.PackInt(m_nItemId);		// 道具Index
			pack_buffer.PackInt(m_bSelled);		// 是否已经销售
			pack_buffer.PackInt(m_nNum);		// 数量
			pack_buffer.PackInt(m_nMoneyType);		// 价格类型
			pack_buffer.PackInt(m_nPrice);		// 需要的钱
			pack_buffer.PackInt(m_nCutOff);		// 是否有折扣
			
			// buffersize goes out as the pack buffer's reported size, which a caller can use to
			// step past this record.
			buffersize = pack_buffer.GetSize();
		}
	
	
		public System.Int32 Decode(ref System.Byte[] buffer, System.Int32 startIndex, System.Int32 tailIndex)
		{
			Protocol.TUnpackBuffer	unpack_buffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			
			m_nItemId = unpack_buffer.UnPackInt();		// 道具Index
			m_bSelled = unpack_buffer.UnPackInt();		// 是否已经销售
			m_nNum = unpack_buffer.UnPackInt();		// 数量
			m_nMoneyType = unpack_buffer.UnPackInt();		// 价格类型
			m_nPrice = unpack_buffer.UnPackInt();		// 需要的钱
			m_nCutOff = unpack_buffer.UnPackInt();		// 是否有折扣
			
			System.Int32 n_pointoffset = unpack_buffer.GetSize();

			return n_pointoffset;
		}
    }
}
