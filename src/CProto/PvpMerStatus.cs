/*
 * Serializes a mercenary's base id, hp and rage as ints, then a counted list of buff ids that are
 * written as ints and read back as uint.
 */
using Protocol;


namespace CProto
{
	public class PvpMerStatus
	{
		public int m_nBaseID ;
		public int m_nHp ;
		public int m_hRage ;
		public short m_listBuffs_arraylen ;
		public uint[] m_listBuffs ;

		public PvpMerStatus()
		{
		}

		public void	Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer bufferobj	= new TPackBuffer(ref buffer, buffersize, startIndex);

			bufferobj.PackInt( m_nBaseID );
			bufferobj.PackInt( m_nHp );
			bufferobj.PackInt( m_hRage );
			bufferobj.PackShort( m_listBuffs_arraylen );
			// The count written is m_listBuffs_arraylen, so it must match the array. A count of
			// zero writes only the short.
			for(int i=0 ; i<m_listBuffs_arraylen ; i++)
			{
				bufferobj.PackInt((int)m_listBuffs[i]);
			}

			buffersize = bufferobj.GetSize();
		}

		public int	Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			TUnpackBuffer bufferobj	= new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_nBaseID = bufferobj.UnPackInt();
			m_nHp = bufferobj.UnPackInt();
			m_hRage = bufferobj.UnPackInt();
			m_listBuffs_arraylen = bufferobj.UnPackShort();
			// Decode sizes the list from the wire count, which gives an empty array for zero.
			m_listBuffs = new uint[(int)m_listBuffs_arraylen];   
			for(int i=0 ; i<m_listBuffs_arraylen ; i++)
			{
				m_listBuffs[i] = (uint)bufferobj.UnPackInt();
			}

			int nSize = bufferobj.GetSize();
			return nSize;
		}
	}
}
