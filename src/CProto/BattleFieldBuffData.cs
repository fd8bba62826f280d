/*
 * Serializes a pair of 32-bit integers, m_nBuffId then m_nLastTime, into a byte buffer and reads
 * them back in the same order. Encode reports its pack buffer's size through buffersize, and
 * Decode returns its unpack buffer's size, so a containing record can step past this one.
 */
namespace CProto
{
    
    public class BattleFieldBuffData 
    {
	    public System.Int32		m_nBuffId;		
	    public System.Int32		m_nLastTime;		
	    public BattleFieldBuffData()
	    {
	    }
		
		public void Encode(ref System.Byte[] buffer, ref System.Int32 buffersize, System.Int32 startIndex)
		{
			Protocol.TPackBuffer	pack_buffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			
			pack_buffer.PackInt(m_nBuffId);
			pack_buffer.PackInt(m_nLastTime);
			
			buffersize = pack_buffer.GetSize();
		}
	
	
		public System.Int32 Decode(ref System.Byte[] buffer, System.Int32 startIndex, System.Int32 tailIndex)
		{
			Protocol.TUnpackBuffer	unpack_buffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			
			m_nBuffId = unpack_buffer.UnPackInt();
			m_nLastTime = unpack_buffer.UnPackInt();
			
			System.Int32 n_pointoffset = unpack_buffer.GetSize();

			return n_pointoffset;
		}
    }
}
