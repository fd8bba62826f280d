/*
 * Serializes a fight status: a status code, a counted list of unsigned ints, then two players'
 * data through PvpPlayerData's own Encode and Decode. Each player is placed at the cursor's
 * position, and the cursor is then advanced by the size that player reports.
 */
using Protocol;


namespace CProto
{
	public class PvpFightStatus
	{
		public uint m_uStatus ;
		public short m_uSortList_arraylen ;
		public uint[] m_uSortList ;
		public PvpPlayerData m_player1 ;
		public PvpPlayerData m_player2 ;

		public PvpFightStatus()
		{
		}

		public void	Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer bufferobj	= new TPackBuffer(ref buffer, buffersize, startIndex);

			bufferobj.PackInt( (int)m_uStatus );
			bufferobj.PackShort( m_uSortList_arraylen );
			// Each uint is written as an int with its bits kept and restored by the reverse cast
			// in Decode.
			for(int i=0 ; i<m_uSortList_arraylen ; i++)
			{
				bufferobj.PackInt((int)m_uSortList[i]);
			}
			int curindex_player1	= bufferobj.GetCurrentPosition();
			int cursize_player1	= buffersize-bufferobj.GetSize();
			// m_player1 and m_player2 must be non-null for encoding. The space handed to each
			// shrinks by what the status, the list and any earlier player already used.
			m_player1.Encode(ref buffer, ref cursize_player1, curindex_player1);
			bufferobj.SetPointOffset( cursize_player1 );
			int curindex_player2	= bufferobj.GetCurrentPosition();
			int cursize_player2	= buffersize-bufferobj.GetSize();
			m_player2.Encode(ref buffer, ref cursize_player2, curindex_player2);
			bufferobj.SetPointOffset( cursize_player2 );

			buffersize = bufferobj.GetSize();
		}

		public int	Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			TUnpackBuffer bufferobj	= new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_uStatus = (uint)bufferobj.UnPackInt();
			m_uSortList_arraylen = bufferobj.UnPackShort();
			m_uSortList = new uint[(int)m_uSortList_arraylen];   
			for(int i=0 ; i<m_uSortList_arraylen ; i++)
			{
				m_uSortList[i] = (uint)bufferobj.UnPackInt();
			}
			m_player1 = new PvpPlayerData();
			int curindex_player1 = bufferobj.GetCurrentPosition();
			int cursize_player1 = m_player1.Decode(ref buffer, curindex_player1, tailIndex);
			bufferobj.SetPointOffset( cursize_player1 );
			m_player2 = new PvpPlayerData();
			int curindex_player2 = bufferobj.GetCurrentPosition();
			int cursize_player2 = m_player2.Decode(ref buffer, curindex_player2, tailIndex);
			bufferobj.SetPointOffset( cursize_player2 );

			// The size returned covers the status, the list and both players.
			int nSize = bufferobj.GetSize();
			return nSize;
		}
	}
}
