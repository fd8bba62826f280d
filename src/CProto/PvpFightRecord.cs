/*
 * Serializes a PvP fight record in this order: ids and flags, both players' data, a counted list
 * of actions, then the outcome fields. Each nested player and action is encoded or decoded by its
 * own methods at the cursor's current position, and the cursor is then moved by the size that item
 * reports. Field order must therefore stay identical in Encode and Decode.
 */
using Protocol;


namespace CProto
{
	public class PvpFightRecord
	{
		public uint m_uId ;
		public uint m_uRandSeed ;
		public uint m_uPlayerFlag0 ;
		public PvpPlayerData m_stPlayer1 ;
		public PvpPlayerData m_stPlayer2 ;
		public short m_stActions_arraylen ;
		public PvpFightAction[] m_stActions ;
		public uint m_uWiner ;
		public uint m_uEndReason ;
		public int m_nScoreChg ;
		public uint m_uSelfGuid ;
		public uint m_uAiFight ;

		public PvpFightRecord()
		{
		}

		public void	Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer bufferobj	= new TPackBuffer(ref buffer, buffersize, startIndex);

			// Unsigned fields are cast to int for packing and back to uint in Decode with the bits
			// kept, so 3000000000u is written as -1294967296 and still round-trips.
			bufferobj.PackInt( (int)m_uId );
			bufferobj.PackInt( (int)m_uRandSeed );
			bufferobj.PackInt( (int)m_uPlayerFlag0 );
			int curindex_stPlayer1	= bufferobj.GetCurrentPosition();
			// Both players must be non-null. Each receives the space left after the bytes already
			// packed and returns its own size through cursize.
			int cursize_stPlayer1	= buffersize-bufferobj.GetSize();
			m_stPlayer1.Encode(ref buffer, ref cursize_stPlayer1, curindex_stPlayer1);
			bufferobj.SetPointOffset( cursize_stPlayer1 );
			int curindex_stPlayer2	= bufferobj.GetCurrentPosition();
			int cursize_stPlayer2	= buffersize-bufferobj.GetSize();
			m_stPlayer2.Encode(ref buffer, ref cursize_stPlayer2, curindex_stPlayer2);
			bufferobj.SetPointOffset( cursize_stPlayer2 );
			bufferobj.PackShort( m_stActions_arraylen );
			// The count comes from m_stActions_arraylen rather than m_stActions.Length, so the two
			// must agree before encoding.
			for(int i=0 ; i<m_stActions_arraylen ; i++)
			{
				PvpFightAction value = m_stActions[i];
				int curindex	= bufferobj.GetCurrentPosition();
				int cursize	= buffersize-bufferobj.GetSize();

				value.Encode(ref buffer, ref cursize, curindex);
				bufferobj.SetPointOffset( cursize );
			}
			bufferobj.PackInt( (int)m_uWiner );
			bufferobj.PackInt( (int)m_uEndReason );
			bufferobj.PackInt( m_nScoreChg );
			bufferobj.PackInt( (int)m_uSelfGuid );
			bufferobj.PackInt( (int)m_uAiFight );

			buffersize = bufferobj.GetSize();
		}

		public int	Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			TUnpackBuffer bufferobj	= new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_uId = (uint)bufferobj.UnPackInt();
			m_uRandSeed = (uint)bufferobj.UnPackInt();
			m_uPlayerFlag0 = (uint)bufferobj.UnPackInt();
			// Decode always builds new PvpPlayerData and PvpFightAction objects, so no child
			// instance is shared with a previous decode.
			m_stPlayer1 = new PvpPlayerData();
			int curindex_stPlayer1 = bufferobj.GetCurrentPosition();
			int cursize_stPlayer1 = m_stPlayer1.Decode(ref buffer, curindex_stPlayer1, tailIndex);
			bufferobj.SetPointOffset( cursize_stPlayer1 );
			m_stPlayer2 = new PvpPlayerData();
			int curindex_stPlayer2 = bufferobj.GetCurrentPosition();
			int cursize_stPlayer2 = m_stPlayer2.Decode(ref buffer, curindex_stPlayer2, tailIndex);
			bufferobj.SetPointOffset( cursize_stPlayer2 );
			m_stActions_arraylen = bufferobj.UnPackShort();
			// A zero count gives an empty array. Each action is decoded at the cursor, and the
			// cursor is moved by its returned size.
			m_stActions = new PvpFightAction[(int)m_stActions_arraylen];
			for(int i=0 ; i<m_stActions_arraylen ; i++)
			{
				int curindex = bufferobj.GetCurrentPosition();
				PvpFightAction info	= new PvpFightAction();

				int cursize = info.Decode(ref buffer, curindex, tailIndex);
				bufferobj.SetPointOffset( cursize );
				m_stActions[i] = info;
			}
			m_uWiner = (uint)bufferobj.UnPackInt();
			m_uEndReason = (uint)bufferobj.UnPackInt();
			m_nScoreChg = bufferobj.UnPackInt();
			m_uSelfGuid = (uint)bufferobj.UnPackInt();
			m_uAiFight = (uint)bufferobj.UnPackInt();

			int nSize = bufferobj.GetSize();
			return nSize;
		}
	}
}
