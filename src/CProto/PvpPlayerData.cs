/*
 * Serializes one PvP player in this order: five unsigned header fields, two length-prefixed byte
 * strings, the cast and sub lists of PvpMerData, and a counted list of unsigned scroll ids.
 * Scalars go straight through the pack cursor. Each PvpMerData element is encoded at the cursor's
 * position with the remaining space, and the cursor is then moved by the bytes it wrote. Decode
 * mirrors this order and creates fresh elements.
 */
using Protocol;


namespace CProto
{
	public class PvpPlayerData
	{
		public uint m_uGuid ;
		public uint m_uBaseId ;
		public uint m_uLevel ;
		public uint m_uCorpsIconID ;
		public uint m_uScore ;
		public short m_szGuildName_arraylen ;
		public byte[] m_szGuildName ;
		public short m_szName_arraylen ;
		public byte[] m_szName ;
		public short m_curCast_arraylen ;
		public PvpMerData[] m_curCast ;
		public short m_curSub_arraylen ;
		public PvpMerData[] m_curSub ;
		public short m_uScroll_arraylen ;
		public uint[] m_uScroll ;

		public PvpPlayerData()
		{
		}

		public void	Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer bufferobj	= new TPackBuffer(ref buffer, buffersize, startIndex);

			bufferobj.PackInt( (int)m_uGuid );
			bufferobj.PackInt( (int)m_uBaseId );
			bufferobj.PackInt( (int)m_uLevel );
			bufferobj.PackInt( (int)m_uCorpsIconID );
			bufferobj.PackInt( (int)m_uScore );
			// The guild name count is taken from the field while PackByteArray gets only the
			// array, so the field must equal the array length or Decode reads too few or too many
			// bytes.
			bufferobj.PackShort( m_szGuildName_arraylen );
			bufferobj.PackByteArray( ref m_szGuildName );
			bufferobj.PackShort( m_szName_arraylen );
			bufferobj.PackByteArray( ref m_szName );
			bufferobj.PackShort( m_curCast_arraylen );
			for(int i=0 ; i<m_curCast_arraylen ; i++)
			{
				PvpMerData value = m_curCast[i];
				int curindex	= bufferobj.GetCurrentPosition();
				// Remaining space is buffersize minus what is already packed; for example, 512
				// available with 60 used gives the element 452.
				int cursize	= buffersize-bufferobj.GetSize();

				value.Encode(ref buffer, ref cursize, curindex);
				bufferobj.SetPointOffset( cursize );
			}
			bufferobj.PackShort( m_curSub_arraylen );
			for(int i=0 ; i<m_curSub_arraylen ; i++)
			{
				PvpMerData value = m_curSub[i];
				int curindex	= bufferobj.GetCurrentPosition();
				int cursize	= buffersize-bufferobj.GetSize();

				value.Encode(ref buffer, ref cursize, curindex);
				bufferobj.SetPointOffset( cursize );
			}
			// Scroll ids are uints written as ints with their bits kept.
			bufferobj.PackShort( m_uScroll_arraylen );
			for(int i=0 ; i<m_uScroll_arraylen ; i++)
			{
				bufferobj.PackInt((int)m_uScroll[i]);
			}

			buffersize = bufferobj.GetSize();
		}

		public int	Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			TUnpackBuffer bufferobj	= new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_uGuid = (uint)bufferobj.UnPackInt();
			m_uBaseId = (uint)bufferobj.UnPackInt();
			m_uLevel = (uint)bufferobj.UnPackInt();
			m_uCorpsIconID = (uint)bufferobj.UnPackInt();
			m_uScore = (uint)bufferobj.UnPackInt();
			// The count read here is kept in the field and used as the byte count for the guild
			// name, so re-encoding a decoded player writes the same length.
			m_szGuildName_arraylen = bufferobj.UnPackShort();
			m_szGuildName = new byte[m_szGuildName_arraylen];
			m_szGuildName = bufferobj.UnPackByteArray( m_szGuildName_arraylen );
			m_szName_arraylen = bufferobj.UnPackShort();
			m_szName = new byte[m_szName_arraylen];
			m_szName = bufferobj.UnPackByteArray( m_szName_arraylen );
			m_curCast_arraylen = bufferobj.UnPackShort();
			m_curCast = new PvpMerData[(int)m_curCast_arraylen];
			// Each cast element is decoded at the cursor and the cursor is moved by its returned
			// size, since only PvpMerData knows its own length.
			for(int i=0 ; i<m_curCast_arraylen ; i++)
			{
				int curindex = bufferobj.GetCurrentPosition();
				PvpMerData info	= new PvpMerData();

				int cursize = info.Decode(ref buffer, curindex, tailIndex);
				bufferobj.SetPointOffset( cursize );
				m_curCast[i] = info;
			}
			m_curSub_arraylen = bufferobj.UnPackShort();
			m_curSub = new PvpMerData[(int)m_curSub_arraylen];
			for(int i=0 ; i<m_curSub_arraylen ; i++)
			{
				int curindex = bufferobj.GetCurrentPosition();
				PvpMerData info	= new PvpMerData();

				int cursize = info.Decode(ref buffer, curindex, tailIndex);
				bufferobj.SetPointOffset( cursize );
				m_curSub[i] = info;
			}
			m_uScroll_arraylen = bufferobj.UnPackShort();
			m_uScroll = new uint[(int)m_uScroll_arraylen];   
			for(int i=0 ; i<m_uScroll_arraylen ; i++)
			{
				m_uScroll[i] = (uint)bufferobj.UnPackInt();
			}

			int nSize = bufferobj.GetSize();
			return nSize;
		}
	}
}
