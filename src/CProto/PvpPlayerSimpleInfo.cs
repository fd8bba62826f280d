/*
 * Serializes a short PvP player summary: five unsigned ints, a length-prefixed name and two
 * counted lists of MercenarySurfaceData. Each list element is written or read at the cursor's
 * position by its own Encode or Decode, and the cursor advances by the size that element reports.
 * Field order and list order must therefore match on both sides.
 */
using Protocol;


namespace CProto
{
	public class PvpPlayerSimpleInfo
	{
		public uint m_uGuid ;
		public uint m_uBaseId ;
		public uint m_uLevel ;
		public uint m_uKillScore ;
		public uint m_uScore ;
		public short m_szName_arraylen ;
		public byte[] m_szName ;
		public short m_curCast_arraylen ;
		public MercenarySurfaceData[] m_curCast ;
		public short m_curSub_arraylen ;
		public MercenarySurfaceData[] m_curSub ;

		public PvpPlayerSimpleInfo()
		{
		}

		public void	Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer bufferobj	= new TPackBuffer(ref buffer, buffersize, startIndex);

			bufferobj.PackInt( (int)m_uGuid );
			bufferobj.PackInt( (int)m_uBaseId );
			bufferobj.PackInt( (int)m_uLevel );
			bufferobj.PackInt( (int)m_uKillScore );
			bufferobj.PackInt( (int)m_uScore );
			bufferobj.PackShort( m_szName_arraylen );
			// m_szName_arraylen must already equal the name array's length, because it is written
			// as the count Decode will use.
			bufferobj.PackByteArray( ref m_szName );
			bufferobj.PackShort( m_curCast_arraylen );
			for(int i=0 ; i<m_curCast_arraylen ; i++)
			{
				MercenarySurfaceData value = m_curCast[i];
				int curindex	= bufferobj.GetCurrentPosition();
				// Each element sees only the space left after the bytes packed so far and returns
				// its used size through cursize.
				int cursize	= buffersize-bufferobj.GetSize();

				value.Encode(ref buffer, ref cursize, curindex);
				bufferobj.SetPointOffset( cursize );
			}
			bufferobj.PackShort( m_curSub_arraylen );
			for(int i=0 ; i<m_curSub_arraylen ; i++)
			{
				MercenarySurfaceData value = m_curSub[i];
				int curindex	= bufferobj.GetCurrentPosition();
				int cursize	= buffersize-bufferobj.GetSize();

				value.Encode(ref buffer, ref cursize, curindex);
				bufferobj.SetPointOffset( cursize );
			}

			// Passes the full summary size back to the caller through buffersize.
			buffersize = bufferobj.GetSize();
		}

		public int	Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			TUnpackBuffer bufferobj	= new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_uGuid = (uint)bufferobj.UnPackInt();
			m_uBaseId = (uint)bufferobj.UnPackInt();
			m_uLevel = (uint)bufferobj.UnPackInt();
			m_uKillScore = (uint)bufferobj.UnPackInt();
			m_uScore = (uint)bufferobj.UnPackInt();
			m_szName_arraylen = bufferobj.UnPackShort();
			m_szName = new byte[m_szName_arraylen];
			m_szName = bufferobj.UnPackByteArray( m_szName_arraylen );
			m_curCast_arraylen = bufferobj.UnPackShort();
			// A zero count gives an empty array, and a negative count makes the allocation throw
			// OverflowException.
			m_curCast = new MercenarySurfaceData[(int)m_curCast_arraylen];
			for(int i=0 ; i<m_curCast_arraylen ; i++)
			{
				int curindex = bufferobj.GetCurrentPosition();
				MercenarySurfaceData info	= new MercenarySurfaceData();

				int cursize = info.Decode(ref buffer, curindex, tailIndex);
				bufferobj.SetPointOffset( cursize );
				m_curCast[i] = info;
			}
			m_curSub_arraylen = bufferobj.UnPackShort();
			// Decoded element by element like the cast list, starting where the last cast element
			// ended.
			m_curSub = new MercenarySurfaceData[(int)m_curSub_arraylen];
			for(int i=0 ; i<m_curSub_arraylen ; i++)
			{
				int curindex = bufferobj.GetCurrentPosition();
				MercenarySurfaceData info	= new MercenarySurfaceData();

				int cursize = info.Decode(ref buffer, curindex, tailIndex);
				bufferobj.SetPointOffset( cursize );
				m_curSub[i] = info;
			}

			int nSize = bufferobj.GetSize();
			return nSize;
		}
	}
}
