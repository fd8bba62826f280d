/*
 * Pairs a mercenary's PvP status with its sync data and serializes the two back to back, with no
 * count or tag of its own. Each part is written or read at the cursor's current position by its
 * own method, and the cursor is then moved by the size that part reports.
 */
using Protocol;


namespace CProto
{
	public class PvpMerData
	{
		public PvpMerStatus m_stMerStatus ;
		public MercenarySyncData m_stMerSyncData ;

		public PvpMerData()
		{
		}

		public void	Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer bufferobj	= new TPackBuffer(ref buffer, buffersize, startIndex);

			int curindex_stMerStatus	= bufferobj.GetCurrentPosition();
			int cursize_stMerStatus	= buffersize-bufferobj.GetSize();
			// Both parts must be non-null to encode, and the status always goes first; Decode
			// reads in the same order, so swapping them would misread every record that contains
			// this one.
			m_stMerStatus.Encode(ref buffer, ref cursize_stMerStatus, curindex_stMerStatus);
			bufferobj.SetPointOffset( cursize_stMerStatus );
			int curindex_stMerSyncData	= bufferobj.GetCurrentPosition();
			int cursize_stMerSyncData	= buffersize-bufferobj.GetSize();
			m_stMerSyncData.Encode(ref buffer, ref cursize_stMerSyncData, curindex_stMerSyncData);
			bufferobj.SetPointOffset( cursize_stMerSyncData );

			buffersize = bufferobj.GetSize();
		}

		public int	Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			TUnpackBuffer bufferobj	= new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_stMerStatus = new PvpMerStatus();
			int curindex_stMerStatus = bufferobj.GetCurrentPosition();
			int cursize_stMerStatus = m_stMerStatus.Decode(ref buffer, curindex_stMerStatus, tailIndex);
			bufferobj.SetPointOffset( cursize_stMerStatus );
			m_stMerSyncData = new MercenarySyncData();
			int curindex_stMerSyncData = bufferobj.GetCurrentPosition();
			int cursize_stMerSyncData = m_stMerSyncData.Decode(ref buffer, curindex_stMerSyncData, tailIndex);
			bufferobj.SetPointOffset( cursize_stMerSyncData );

			int nSize = bufferobj.GetSize();
			return nSize;
		}
	}
}
