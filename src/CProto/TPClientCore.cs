/*
 * Defines message records that each write their fields into a shared byte array through
 * TPackBuffer (Encode) and read them back in the same order through TUnpackBuffer (Decode).
 * Records nest. A parent encodes a child by handing it the same byte array, its current write
 * position and the space left after what it has written. It then moves past the size the child
 * reports; Decode mirrors this with the byte count each child returns. Every variable-length field
 * is preceded by a short count, written from its *_arraylen member and used on decode to size the
 * array. The order of Pack and UnPack calls is the byte layout, so Encode, Decode and any peer
 * reading these bytes must change together.
 */
using Protocol;
namespace CProto
{
	/// <summary>
	/// Five ints with no counts or nested records; the order of the PackInt calls in Encode and
	/// UnPackInt calls in Decode is this record's layout.
	/// </summary>
	public class CorpsBattleEnemyData
	{
		public	int m_nEnemyId;
		public	int m_nScore;
		public	int m_nAlive;
		public	int m_nEnemyHP;
		public	int m_nEnemyAnger;
		public CorpsBattleEnemyData()
		{
		}

		/// <summary>
		/// Writes the fields starting at startIndex. buffersize comes in as the space the caller
		/// offers and goes back out as buf.GetSize(), which parents feed to SetPointOffset to step
		/// past this record.
		/// </summary>
		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			buf.PackInt(m_nEnemyId);
			buf.PackInt(m_nScore);
			buf.PackInt(m_nAlive);
			buf.PackInt(m_nEnemyHP);
			buf.PackInt(m_nEnemyAnger);
			// Overwrites the ref argument, so a caller that reuses its variable afterwards sees
			// the size written, not the space it offered.
			buffersize = buf.GetSize();
		}

		/// <summary>
		/// Reads from startIndex and returns buf.GetSize() so a parent can advance its own reader.
		/// tailIndex is handed down unchanged, so every nested reader is bounded by the outer
		/// message's end.
		/// </summary>
		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_nEnemyId = buf.UnPackInt();
			m_nScore = buf.UnPackInt();
			m_nAlive = buf.UnPackInt();
			m_nEnemyHP = buf.UnPackInt();
			m_nEnemyAnger = buf.UnPackInt();
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
	/// <summary>
	/// Scalar header, a counted byte-string name, then a counted list of mercenary records; it is
	/// embedded as the challenger in the history and point records below.
	/// </summary>
	public class CorpsBattleChallengerData
	{
		public	uint	m_nGUID;
		public	int m_nRoleBaseId;
		public	int m_nRoleLV;
		public	int m_nScore;
		public	short	m_szRoleName_arraylen;
		public	byte[]	m_szRoleName;
		public	short	m_listMers_arraylen;
		public	CProto.MercenarySurfaceData[]	m_listMers;
		public CorpsBattleChallengerData()
		{
		}

		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			// The uint travels as a cast int. Under default unchecked conversion, 3000000000 is
			// written as -1294967296 and the (uint) cast in Decode turns it back into 3000000000,
			// so all 32 bits survive the round trip.
			buf.PackInt((int)m_nGUID);
			buf.PackInt(m_nRoleBaseId);
			buf.PackInt(m_nRoleLV);
			buf.PackInt(m_nScore);
			// The count is written apart from the bytes. Decode reads exactly this many bytes for
			// the name, so it must equal what PackByteArray writes or every field after the name
			// is read from the wrong position.
			buf.PackShort(m_szRoleName_arraylen);
			buf.PackByteArray(ref m_szRoleName);
			buf.PackShort(m_listMers_arraylen);
			// The loop runs to m_listMers_arraylen, not m_listMers.Length. The array must hold at
			// least that many non-null entries, or indexing throws IndexOutOfRangeException or the
			// Encode call throws NullReferenceException.
			for( int i=0; i<m_listMers_arraylen; i++ )
			{
				CProto.MercenarySurfaceData	obj = m_listMers[i];
				// The child writes straight into the same byte array at the parent's cursor and is
				// offered the space left. For example, with buffersize 200 and GetSize() at 30,
				// the child starts at the current position with 170.
				int subStartIndex = buf.GetCurrentPosition();
				int subBufferSize = buffersize - buf.GetSize();
				obj.Encode(ref buffer, ref subBufferSize, subStartIndex);
				// subBufferSize now holds the child's written size, and this moves the parent past
				// it. Without it, the next element would be written over this one.
				buf.SetPointOffset(subBufferSize);
			}
			buffersize = buf.GetSize();
		}

		/// <summary>
		/// Mirrors Encode field for field and returns the bytes consumed, including every nested
		/// mercenary record.
		/// </summary>
		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_nGUID = (uint)buf.UnPackInt();
			m_nRoleBaseId = buf.UnPackInt();
			m_nRoleLV = buf.UnPackInt();
			m_nScore = buf.UnPackInt();
			// A negative count on the wire makes the byte array allocation throw
			// OverflowException. A zero count gives an empty name.
			m_szRoleName_arraylen = buf.UnPackShort();
			m_szRoleName = new byte[ m_szRoleName_arraylen ];
			m_szRoleName = buf.UnPackByteArray(m_szRoleName_arraylen);
			m_listMers_arraylen = buf.UnPackShort();
			// Allocated from the wire count, so a zero count yields an empty array rather than
			// null, and callers can iterate without a null check.
			m_listMers = new CProto.MercenarySurfaceData[ m_listMers_arraylen ];
			for( int i=0; i<m_listMers_arraylen; i++ )
			{
				// Each element starts at the parent's current position. Its Decode returns how
				// many bytes it consumed, and SetPointOffset moves the parent past them before the
				// next element.
				int subStartIndex = buf.GetCurrentPosition();
				CProto.MercenarySurfaceData obj = new CProto.MercenarySurfaceData();
				int bufSize = obj.Decode(ref buffer, subStartIndex, tailIndex);
				buf.SetPointOffset(bufSize);
				m_listMers[i] = obj;
			}
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
	/// <summary>
	/// An embedded challenger record followed by five scalars; the challenger comes first in both
	/// Encode and Decode.
	/// </summary>
	public class CorpsBattleHisData
	{
		public	CProto.CorpsBattleChallengerData	m_szChallenger;
		public	int m_nPointId;
		public	int m_nFightStat;
		public	int m_nGetScore;
		public	uint	m_nFightTime;
		public	uint	m_uReplayContextId;
		public CorpsBattleHisData()
		{
		}

		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			// Because the challenger is the first thing written, it starts at the packer's initial
			// position and is offered buffersize minus whatever a fresh packer's GetSize reports.
			int subStartIndex = buf.GetCurrentPosition();
			int subBufferSize = buffersize - buf.GetSize();
			// m_szChallenger must be assigned before Encode is called; a null challenger throws
			// NullReferenceException here, and nothing is written after it.
			m_szChallenger.Encode(ref buffer, ref subBufferSize, subStartIndex);
			buf.SetPointOffset(subBufferSize);
			buf.PackInt(m_nPointId);
			buf.PackInt(m_nFightStat);
			buf.PackInt(m_nGetScore);
			// Both uint times use the same cast-to-int round trip as the GUID.
			buf.PackInt((int)m_nFightTime);
			buf.PackInt((int)m_uReplayContextId);
			buffersize = buf.GetSize();
		}

		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			// Decode always builds a new challenger, so any earlier object in this field is
			// replaced, not filled in.
			m_szChallenger = new CProto.CorpsBattleChallengerData();
			int subStartIndex = buf.GetCurrentPosition();
			int subBufferSize = m_szChallenger.Decode(ref buffer, subStartIndex, tailIndex);
			// Advancing by the challenger's consumed size is what puts the reader on m_nPointId;
			// skipping it would read the point fields from inside the challenger's bytes.
			buf.SetPointOffset(subBufferSize);
			m_nPointId = buf.UnPackInt();
			m_nFightStat = buf.UnPackInt();
			m_nGetScore = buf.UnPackInt();
			m_nFightTime = (uint)buf.UnPackInt();
			m_uReplayContextId = (uint)buf.UnPackInt();
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
	/// <summary>
	/// Three ints, an embedded challenger, a cast time, then a counted list of enemy records, in
	/// that wire order.
	/// </summary>
	public class CorpsBattlePointData
	{
		public	int m_nPointId;
		public	int m_nPointStat;
		public	int m_nCorpsScore;
		public	CProto.CorpsBattleChallengerData	m_szChallenger;
		public	uint	m_nNextTIme;
		public	short	m_szEnemyInfo_arraylen;
		public	CProto.CorpsBattleEnemyData[]	m_szEnemyInfo;
		public CorpsBattlePointData()
		{
		}

		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			buf.PackInt(m_nPointId);
			buf.PackInt(m_nPointStat);
			buf.PackInt(m_nCorpsScore);
			// The challenger's start is taken only after the three ints are written, so it lands
			// right behind them.
			int subStartIndex = buf.GetCurrentPosition();
			int subBufferSize = buffersize - buf.GetSize();
			m_szChallenger.Encode(ref buffer, ref subBufferSize, subStartIndex);
			buf.SetPointOffset(subBufferSize);
			buf.PackInt((int)m_nNextTIme);
			buf.PackShort(m_szEnemyInfo_arraylen);
			// As with the other lists, m_szEnemyInfo must hold at least m_szEnemyInfo_arraylen
			// entries. The suffixed locals inside the loop keep it apart from the challenger's
			// subStartIndex and subBufferSize.
			for( int i=0; i<m_szEnemyInfo_arraylen; i++ )
			{
				CProto.CorpsBattleEnemyData	obj = m_szEnemyInfo[i];
				int subStartIndex1 = buf.GetCurrentPosition();
				int subBufferSize1 = buffersize - buf.GetSize();
				obj.Encode(ref buffer, ref subBufferSize1, subStartIndex1);
				buf.SetPointOffset(subBufferSize1);
			}
			buffersize = buf.GetSize();
		}

		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_nPointId = buf.UnPackInt();
			m_nPointStat = buf.UnPackInt();
			m_nCorpsScore = buf.UnPackInt();
			// A fresh challenger is decoded in place, and the reader advances by its returned size
			// before the next-time field is read.
			m_szChallenger = new CProto.CorpsBattleChallengerData();
			int subStartIndex = buf.GetCurrentPosition();
			int subBufferSize = m_szChallenger.Decode(ref buffer, subStartIndex, tailIndex);
			buf.SetPointOffset(subBufferSize);
			m_nNextTIme = (uint)buf.UnPackInt();
			// The enemy count is read only after the challenger and the time field are consumed; a
			// mismatch in either shifts this count.
			m_szEnemyInfo_arraylen = buf.UnPackShort();
			m_szEnemyInfo = new CProto.CorpsBattleEnemyData[ m_szEnemyInfo_arraylen ];
			for( int i=0; i<m_szEnemyInfo_arraylen; i++ )
			{
				int subStartIndex1 = buf.GetCurrentPosition();
				CProto.CorpsBattleEnemyData obj = new CProto.CorpsBattleEnemyData();
				int bufSize = obj.Decode(ref buffer, subStartIndex1, tailIndex);
				buf.SetPointOffset(bufSize);
				m_szEnemyInfo[i] = obj;
			}
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
	/// <summary>
	/// Five fixed fields, three ints and two uint times, with no nesting or counts.
	/// </summary>
	public class CorpsBattleFightData
	{
		public	int m_nAreaId;
		public	int m_nFightStat;
		public	int m_nCorpsScore;
		public	uint	m_nBeginTIme;
		public	uint	m_nEndTIme;
		public CorpsBattleFightData()
		{
		}

		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			buf.PackInt(m_nAreaId);
			buf.PackInt(m_nFightStat);
			buf.PackInt(m_nCorpsScore);
			// Begin and end times travel as cast ints and are cast back to uint in Decode, keeping
			// values above int.MaxValue intact.
			buf.PackInt((int)m_nBeginTIme);
			buf.PackInt((int)m_nEndTIme);
			buffersize = buf.GetSize();
		}

		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_nAreaId = buf.UnPackInt();
			m_nFightStat = buf.UnPackInt();
			m_nCorpsScore = buf.UnPackInt();
			m_nBeginTIme = (uint)buf.UnPackInt();
			m_nEndTIme = (uint)buf.UnPackInt();
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
	/// <summary>
	/// Ten scalar fields followed by a counted byte-string name; the name is the only
	/// variable-length part and comes last.
	/// </summary>
	public class CorpsMembersData
	{
		public	uint	m_dwGUID;
		public	uint	m_nJoinTime;
		public	int m_nRoleBaseId;
		public	int m_nRolePos;
		public	int m_nRoleLV;
		public	int m_nLadderScore;
		public	int m_nBattleScore;
		public	uint	m_nLastFightTime;
		public	uint	m_nLastRewardTime;
		public	int m_nTickerNums;
		public	short	m_szRoleName_arraylen;
		public	byte[]	m_szRoleName;
		public CorpsMembersData()
		{
		}

		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			// The four uint fields are packed through (int) casts and restored with (uint) casts
			// in the same positions in Decode.
			buf.PackInt((int)m_dwGUID);
			buf.PackInt((int)m_nJoinTime);
			buf.PackInt(m_nRoleBaseId);
			buf.PackInt(m_nRolePos);
			buf.PackInt(m_nRoleLV);
			buf.PackInt(m_nLadderScore);
			buf.PackInt(m_nBattleScore);
			buf.PackInt((int)m_nLastFightTime);
			buf.PackInt((int)m_nLastRewardTime);
			buf.PackInt(m_nTickerNums);
			// The name's count precedes its bytes; Decode uses that count both to size and to read
			// the name.
			buf.PackShort(m_szRoleName_arraylen);
			buf.PackByteArray(ref m_szRoleName);
			buffersize = buf.GetSize();
		}

		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_dwGUID = (uint)buf.UnPackInt();
			m_nJoinTime = (uint)buf.UnPackInt();
			m_nRoleBaseId = buf.UnPackInt();
			m_nRolePos = buf.UnPackInt();
			m_nRoleLV = buf.UnPackInt();
			m_nLadderScore = buf.UnPackInt();
			m_nBattleScore = buf.UnPackInt();
			m_nLastFightTime = (uint)buf.UnPackInt();
			m_nLastRewardTime = (uint)buf.UnPackInt();
			m_nTickerNums = buf.UnPackInt();
			// A negative count throws OverflowException at allocation; zero gives an empty name.
			m_szRoleName_arraylen = buf.UnPackShort();
			m_szRoleName = new byte[ m_szRoleName_arraylen ];
			m_szRoleName = buf.UnPackByteArray(m_szRoleName_arraylen);
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
	/// <summary>
	/// Two counted byte strings back to back after three ints. Each count sits directly before its
	/// own bytes, so the description's count is read only after all of the name's bytes are
	/// consumed.
	/// </summary>
	public class CorpsBaseData
	{
		public	uint	m_uCorpsIconID;
		public	int m_nJoinCond;
		public	int m_nJoinLimit;
		public	short	m_szCorpsName_arraylen;
		public	byte[]	m_szCorpsName;
		public	short	m_szCorpsDes_arraylen;
		public	byte[]	m_szCorpsDes;
		public CorpsBaseData()
		{
		}

		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			buf.PackInt((int)m_uCorpsIconID);
			buf.PackInt(m_nJoinCond);
			buf.PackInt(m_nJoinLimit);
			// If the name count disagrees with the bytes PackByteArray writes, Decode reads the
			// description's count from the wrong spot.
			buf.PackShort(m_szCorpsName_arraylen);
			buf.PackByteArray(ref m_szCorpsName);
			buf.PackShort(m_szCorpsDes_arraylen);
			buf.PackByteArray(ref m_szCorpsDes);
			buffersize = buf.GetSize();
		}

		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_uCorpsIconID = (uint)buf.UnPackInt();
			m_nJoinCond = buf.UnPackInt();
			m_nJoinLimit = buf.UnPackInt();
			m_szCorpsName_arraylen = buf.UnPackShort();
			m_szCorpsName = new byte[ m_szCorpsName_arraylen ];
			m_szCorpsName = buf.UnPackByteArray(m_szCorpsName_arraylen);
			// Read only after the name's bytes, so the description's position depends on the name
			// count being right.
			m_szCorpsDes_arraylen = buf.UnPackShort();
			m_szCorpsDes = new byte[ m_szCorpsDes_arraylen ];
			m_szCorpsDes = buf.UnPackByteArray(m_szCorpsDes_arraylen);
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
	/// <summary>
	/// Two int fields packed directly, with no casts.
	/// </summary>
	public class CorpsAssetsData
	{
		public	int m_uCorpsScore;
		public	int m_uCorpsTickers;
		public CorpsAssetsData()
		{
		}

		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			buf.PackInt(m_uCorpsScore);
			buf.PackInt(m_uCorpsTickers);
			buffersize = buf.GetSize();
		}

		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_uCorpsScore = buf.UnPackInt();
			m_uCorpsTickers = buf.UnPackInt();
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
	/// <summary>
	/// Six ints in fixed order; no counts or nested records, so the size Decode returns does not
	/// depend on any wire count.
	/// </summary>
	public class CorpsBattleMapData
	{
		public	int m_nAreaChaNums;
		public	int m_nAreaChaRate;
		public	int m_nAreaMostOpen;
		public	int m_nLastAreasNum;
		public	int m_nLastAreasRate;
		public	int m_nAreaLastOpen;
		public CorpsBattleMapData()
		{
		}

		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			buf.PackInt(m_nAreaChaNums);
			buf.PackInt(m_nAreaChaRate);
			buf.PackInt(m_nAreaMostOpen);
			buf.PackInt(m_nLastAreasNum);
			buf.PackInt(m_nLastAreasRate);
			buf.PackInt(m_nAreaLastOpen);
			buffersize = buf.GetSize();
		}

		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_nAreaChaNums = buf.UnPackInt();
			m_nAreaChaRate = buf.UnPackInt();
			m_nAreaMostOpen = buf.UnPackInt();
			m_nLastAreasNum = buf.UnPackInt();
			m_nLastAreasRate = buf.UnPackInt();
			m_nAreaLastOpen = buf.UnPackInt();
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
	/// <summary>
	/// Three embedded records, then a counted list of member records. All share one cursor, and
	/// each child's start is read only after the previous child's SetPointOffset.
	/// </summary>
	public class CorpsSearchData
	{
		public	CProto.CorpsBaseData	m_bsCorpsBaseInfo;
		public	CProto.CorpsAssetsData	m_bsAssetsInfo;
		public	CProto.CorpsBattleMapData	m_szAreaHis;
		public	short	m_cmMembers_arraylen;
		public	CProto.CorpsMembersData[]	m_cmMembers;
		public CorpsSearchData()
		{
		}

		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			// The numbered locals follow the pattern used elsewhere: take the position, offer
			// buffersize minus GetSize(), encode, then advance by the reported size. Swapping two
			// of these blocks swaps their order on the wire.
			int subStartIndex = buf.GetCurrentPosition();
			int subBufferSize = buffersize - buf.GetSize();
			// All three embedded fields must be non-null before Encode; a null one throws
			// NullReferenceException at its Encode call.
			m_bsCorpsBaseInfo.Encode(ref buffer, ref subBufferSize, subStartIndex);
			buf.SetPointOffset(subBufferSize);
			int subStartIndex1 = buf.GetCurrentPosition();
			int subBufferSize1 = buffersize - buf.GetSize();
			m_bsAssetsInfo.Encode(ref buffer, ref subBufferSize1, subStartIndex1);
			buf.SetPointOffset(subBufferSize1);
			int subStartIndex2 = buf.GetCurrentPosition();
			int subBufferSize2 = buffersize - buf.GetSize();
			m_szAreaHis.Encode(ref buffer, ref subBufferSize2, subStartIndex2);
			buf.SetPointOffset(subBufferSize2);
			// The member count follows all three embedded records, so it can only be located after
			// each of their sizes has been added.
			buf.PackShort(m_cmMembers_arraylen);
			for( int i=0; i<m_cmMembers_arraylen; i++ )
			{
				CProto.CorpsMembersData	obj = m_cmMembers[i];
				int subStartIndex3 = buf.GetCurrentPosition();
				int subBufferSize3 = buffersize - buf.GetSize();
				obj.Encode(ref buffer, ref subBufferSize3, subStartIndex3);
				buf.SetPointOffset(subBufferSize3);
			}
			buffersize = buf.GetSize();
		}

		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			// Each embedded record is created fresh, decoded at the current position, and the
			// reader advances by its returned size before the next begins.
			m_bsCorpsBaseInfo = new CProto.CorpsBaseData();
			int subStartIndex = buf.GetCurrentPosition();
			int subBufferSize = m_bsCorpsBaseInfo.Decode(ref buffer, subStartIndex, tailIndex);
			buf.SetPointOffset(subBufferSize);
			m_bsAssetsInfo = new CProto.CorpsAssetsData();
			int subStartIndex1 = buf.GetCurrentPosition();
			int subBufferSize1 = m_bsAssetsInfo.Decode(ref buffer, subStartIndex1, tailIndex);
			buf.SetPointOffset(subBufferSize1);
			m_szAreaHis = new CProto.CorpsBattleMapData();
			int subStartIndex2 = buf.GetCurrentPosition();
			int subBufferSize2 = m_szAreaHis.Decode(ref buffer, subStartIndex2, tailIndex);
			buf.SetPointOffset(subBufferSize2);
			m_cmMembers_arraylen = buf.UnPackShort();
			// Sized from the wire count; a zero count gives an empty member array.
			m_cmMembers = new CProto.CorpsMembersData[ m_cmMembers_arraylen ];
			for( int i=0; i<m_cmMembers_arraylen; i++ )
			{
				int subStartIndex3 = buf.GetCurrentPosition();
				CProto.CorpsMembersData obj = new CProto.CorpsMembersData();
				int bufSize = obj.Decode(ref buffer, subStartIndex3, tailIndex);
				buf.SetPointOffset(bufSize);
				m_cmMembers[i] = obj;
			}
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
	/// <summary>
	/// Two ints, then an embedded base-info record and an assets record, encoded and decoded in
	/// that order.
	/// </summary>
	public class CorpsSortlistData
	{
		public	int m_nSortRanking;
		public	int m_cmMembersNum;
		public	CProto.CorpsBaseData	m_bsCorpsBaseInfo;
		public	CProto.CorpsAssetsData	m_bsAssetsInfo;
		public CorpsSortlistData()
		{
		}

		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			buf.PackInt(m_nSortRanking);
			buf.PackInt(m_cmMembersNum);
			// The base info starts right after the two ints and is offered the space remaining.
			int subStartIndex = buf.GetCurrentPosition();
			int subBufferSize = buffersize - buf.GetSize();
			m_bsCorpsBaseInfo.Encode(ref buffer, ref subBufferSize, subStartIndex);
			buf.SetPointOffset(subBufferSize);
			int subStartIndex1 = buf.GetCurrentPosition();
			int subBufferSize1 = buffersize - buf.GetSize();
			m_bsAssetsInfo.Encode(ref buffer, ref subBufferSize1, subStartIndex1);
			buf.SetPointOffset(subBufferSize1);
			buffersize = buf.GetSize();
		}

		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_nSortRanking = buf.UnPackInt();
			m_cmMembersNum = buf.UnPackInt();
			// Fresh nested objects are built on every Decode, replacing any earlier ones.
			m_bsCorpsBaseInfo = new CProto.CorpsBaseData();
			int subStartIndex = buf.GetCurrentPosition();
			int subBufferSize = m_bsCorpsBaseInfo.Decode(ref buffer, subStartIndex, tailIndex);
			buf.SetPointOffset(subBufferSize);
			m_bsAssetsInfo = new CProto.CorpsAssetsData();
			int subStartIndex1 = buf.GetCurrentPosition();
			int subBufferSize1 = m_bsAssetsInfo.Decode(ref buffer, subStartIndex1, tailIndex);
			buf.SetPointOffset(subBufferSize1);
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
	/// <summary>
	/// The counted byte string comes first, so the two ints that follow are located by its count.
	/// </summary>
	public class CorpsAffairsData
	{
		public	short	m_nAffairsTarget_arraylen;
		public	byte[]	m_nAffairsTarget;
		public	int m_nAffairsType;
		public	int m_nAffairsParam;
		public CorpsAffairsData()
		{
		}

		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			buf.PackShort(m_nAffairsTarget_arraylen);
			buf.PackByteArray(ref m_nAffairsTarget);
			buf.PackInt(m_nAffairsType);
			buf.PackInt(m_nAffairsParam);
			buffersize = buf.GetSize();
		}

		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			// The count read here decides where the type and param ints are read from.
			m_nAffairsTarget_arraylen = buf.UnPackShort();
			m_nAffairsTarget = new byte[ m_nAffairsTarget_arraylen ];
			m_nAffairsTarget = buf.UnPackByteArray(m_nAffairsTarget_arraylen);
			m_nAffairsType = buf.UnPackInt();
			m_nAffairsParam = buf.UnPackInt();
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
	/// <summary>
	/// Five ints, two counted byte strings, then an embedded affairs record last.
	/// </summary>
	public class CorpsChatData
	{
		public	int m_nCount;
		public	int m_nType;
		public	int m_uGUID;
		public	int m_nPos;
		public	uint	m_uTimeUTC0;
		public	short	m_szName_arraylen;
		public	byte[]	m_szName;
		public	short	m_szContent_arraylen;
		public	byte[]	m_szContent;
		public	CProto.CorpsAffairsData	m_stAffair;
		public CorpsChatData()
		{
		}

		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			buf.PackInt(m_nCount);
			buf.PackInt(m_nType);
			buf.PackInt(m_uGUID);
			buf.PackInt(m_nPos);
			// Another uint sent through an int cast and restored with a uint cast on decode.
			buf.PackInt((int)m_uTimeUTC0);
			buf.PackShort(m_szName_arraylen);
			buf.PackByteArray(ref m_szName);
			buf.PackShort(m_szContent_arraylen);
			buf.PackByteArray(ref m_szContent);
			// The affairs record is written last and is offered whatever space the name and
			// content left over.
			int subStartIndex = buf.GetCurrentPosition();
			int subBufferSize = buffersize - buf.GetSize();
			// m_stAffair must be assigned before Encode, or this call throws
			// NullReferenceException.
			m_stAffair.Encode(ref buffer, ref subBufferSize, subStartIndex);
			buf.SetPointOffset(subBufferSize);
			buffersize = buf.GetSize();
		}

		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_nCount = buf.UnPackInt();
			m_nType = buf.UnPackInt();
			m_uGUID = buf.UnPackInt();
			m_nPos = buf.UnPackInt();
			m_uTimeUTC0 = (uint)buf.UnPackInt();
			m_szName_arraylen = buf.UnPackShort();
			m_szName = new byte[ m_szName_arraylen ];
			m_szName = buf.UnPackByteArray(m_szName_arraylen);
			// The content count is read only after the name's bytes, so a wrong name count shifts
			// the content and the nested affairs record.
			m_szContent_arraylen = buf.UnPackShort();
			m_szContent = new byte[ m_szContent_arraylen ];
			m_szContent = buf.UnPackByteArray(m_szContent_arraylen);
			// Decode always creates a new affairs record and decodes it at the position reached
			// after the content bytes.
			m_stAffair = new CProto.CorpsAffairsData();
			int subStartIndex = buf.GetCurrentPosition();
			int subBufferSize = m_stAffair.Decode(ref buffer, subStartIndex, tailIndex);
			buf.SetPointOffset(subBufferSize);
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
	/// <summary>
	/// Two ints in fixed order.
	/// </summary>
	public class FormulaDevelopData
	{
		public	int m_nFormulaID;
		public	int m_nDevelopType;
		public FormulaDevelopData()
		{
		}

		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			buf.PackInt(m_nFormulaID);
			buf.PackInt(m_nDevelopType);
			buffersize = buf.GetSize();
		}

		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_nFormulaID = buf.UnPackInt();
			m_nDevelopType = buf.UnPackInt();
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
	/// <summary>
	/// Four ints in fixed order; it is used as an element of the skill list in Pack_MercenaryData.
	/// </summary>
	public class Pack_SimpleSkillData
	{
		public	int m_nId;
		public	int m_nLevel;
		public	int m_nRage;
		public	int m_nTriggerTimes;
		public Pack_SimpleSkillData()
		{
		}

		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			buf.PackInt(m_nId);
			buf.PackInt(m_nLevel);
			buf.PackInt(m_nRage);
			buf.PackInt(m_nTriggerTimes);
			buffersize = buf.GetSize();
		}

		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_nId = buf.UnPackInt();
			m_nLevel = buf.UnPackInt();
			m_nRage = buf.UnPackInt();
			m_nTriggerTimes = buf.UnPackInt();
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
	/// <summary>
	/// Three ints in fixed order; it is used as an element of the rune list in Pack_MercenaryData.
	/// </summary>
	public class Pack_EquippingRune
	{
		public	int m_nMercenaryID;
		public	int m_nEquiped;
		public	int m_nItemRuneId;
		public Pack_EquippingRune()
		{
		}

		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			buf.PackInt(m_nMercenaryID);
			buf.PackInt(m_nEquiped);
			buf.PackInt(m_nItemRuneId);
			buffersize = buf.GetSize();
		}

		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_nMercenaryID = buf.UnPackInt();
			m_nEquiped = buf.UnPackInt();
			m_nItemRuneId = buf.UnPackInt();
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
	/// <summary>
	/// Four counted sections on the wire: skills, runes, raw int attributes, then two ints, then
	/// sync records. Every count must match its array, since each section's position depends on all
	/// the sections before it.
	/// </summary>
	public class Pack_MercenaryData
	{
		public	short	m_rgSkillList_arraylen;
		public	CProto.Pack_SimpleSkillData[]	m_rgSkillList;
		public	short	m_rgRuneList_arraylen;
		public	CProto.Pack_EquippingRune[]	m_rgRuneList;
		public	short	m_rgAttrs_arraylen;
		public	int[]	m_rgAttrs;
		public	int m_nAssistId;
		public	int m_nBaseId;
		public	short	m_rgSyncData_arraylen;
		public	CProto.MercenarySyncData[]	m_rgSyncData;
		public Pack_MercenaryData()
		{
		}

		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			// Each list's count is written right before its elements, so Decode can allocate
			// before reading them.
			buf.PackShort(m_rgSkillList_arraylen);
			for( int i=0; i<m_rgSkillList_arraylen; i++ )
			{
				CProto.Pack_SimpleSkillData	obj = m_rgSkillList[i];
				int subStartIndex = buf.GetCurrentPosition();
				int subBufferSize = buffersize - buf.GetSize();
				obj.Encode(ref buffer, ref subBufferSize, subStartIndex);
				buf.SetPointOffset(subBufferSize);
			}
			// The rune count is written only after every skill element has advanced the cursor, so
			// its position depends on each skill's reported size.
			buf.PackShort(m_rgRuneList_arraylen);
			for( int i=0; i<m_rgRuneList_arraylen; i++ )
			{
				CProto.Pack_EquippingRune	obj = m_rgRuneList[i];
				int subStartIndex1 = buf.GetCurrentPosition();
				int subBufferSize1 = buffersize - buf.GetSize();
				obj.Encode(ref buffer, ref subBufferSize1, subStartIndex1);
				buf.SetPointOffset(subBufferSize1);
			}
			// Attributes are plain ints packed inline, so they need no sub-record cursor handling;
			// m_rgAttrs must still hold at least m_rgAttrs_arraylen values.
			buf.PackShort(m_rgAttrs_arraylen);
			for( int i=0; i<m_rgAttrs_arraylen; i++ )
			{
				buf.PackInt(m_rgAttrs[i]);
			}
			// These two ints sit between the attribute list and the sync list, so their position
			// depends on the attribute count.
			buf.PackInt(m_nAssistId);
			buf.PackInt(m_nBaseId);
			buf.PackShort(m_rgSyncData_arraylen);
			// Sync records use the same nested-record pattern as skills and runes.
			for( int i=0; i<m_rgSyncData_arraylen; i++ )
			{
				CProto.MercenarySyncData	obj = m_rgSyncData[i];
				int subStartIndex2 = buf.GetCurrentPosition();
				int subBufferSize2 = buffersize - buf.GetSize();
				obj.Encode(ref buffer, ref subBufferSize2, subStartIndex2);
				buf.SetPointOffset(subBufferSize2);
			}
			buffersize = buf.GetSize();
		}

		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			// Sections are read in exactly the order they were written; a zero count gives an
			// empty array for that section.
			m_rgSkillList_arraylen = buf.UnPackShort();
			m_rgSkillList = new CProto.Pack_SimpleSkillData[ m_rgSkillList_arraylen ];
			for( int i=0; i<m_rgSkillList_arraylen; i++ )
			{
				int subStartIndex = buf.GetCurrentPosition();
				CProto.Pack_SimpleSkillData obj = new CProto.Pack_SimpleSkillData();
				int bufSize = obj.Decode(ref buffer, subStartIndex, tailIndex);
				buf.SetPointOffset(bufSize);
				m_rgSkillList[i] = obj;
			}
			m_rgRuneList_arraylen = buf.UnPackShort();
			m_rgRuneList = new CProto.Pack_EquippingRune[ m_rgRuneList_arraylen ];
			for( int i=0; i<m_rgRuneList_arraylen; i++ )
			{
				int subStartIndex1 = buf.GetCurrentPosition();
				CProto.Pack_EquippingRune obj = new CProto.Pack_EquippingRune();
				int bufSize = obj.Decode(ref buffer, subStartIndex1, tailIndex);
				buf.SetPointOffset(bufSize);
				m_rgRuneList[i] = obj;
			}
			m_rgAttrs_arraylen = buf.UnPackShort();
			// Each attribute is read with UnPackInt directly, matching the inline PackInt calls in
			// Encode.
			m_rgAttrs = new int[ m_rgAttrs_arraylen ];
			for( int i=0; i<m_rgAttrs_arraylen; i++ )
			{
				m_rgAttrs[i] = buf.UnPackInt();
			}
			m_nAssistId = buf.UnPackInt();
			m_nBaseId = buf.UnPackInt();
			m_rgSyncData_arraylen = buf.UnPackShort();
			// Created from the wire count after the two ints; a negative count throws
			// OverflowException here.
			m_rgSyncData = new CProto.MercenarySyncData[ m_rgSyncData_arraylen ];
			for( int i=0; i<m_rgSyncData_arraylen; i++ )
			{
				int subStartIndex2 = buf.GetCurrentPosition();
				CProto.MercenarySyncData obj = new CProto.MercenarySyncData();
				int bufSize = obj.Decode(ref buffer, subStartIndex2, tailIndex);
				buf.SetPointOffset(bufSize);
				m_rgSyncData[i] = obj;
			}
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
	/// <summary>
	/// An int, two single-byte fields, then a counted list of mercenary data records. This makes
	/// three levels of nesting: selection, mercenary, then skill, rune and sync records.
	/// </summary>
	public class Pack_BattleSelectionData
	{
		public	int m_nActorId;
		public	byte	m_bIsMercenary;
		public	byte	m_bIsAssist;
		public	short	m_rgData_arraylen;
		public	CProto.Pack_MercenaryData[]	m_rgData;
		public Pack_BattleSelectionData()
		{
		}

		public void Encode( ref byte[] buffer, ref int buffersize, int startIndex )
		{
			TPackBuffer	buf = new TPackBuffer(ref buffer, buffersize, startIndex);
			buf.PackInt(m_nActorId);
			// The two byte fields use PackByte and UnPackByte, so they must stay in this order
			// between the actor id and the count.
			buf.PackByte(m_bIsMercenary);
			buf.PackByte(m_bIsAssist);
			buf.PackShort(m_rgData_arraylen);
			// Each mercenary record is variable-length, so the offered space shrinks by however
			// much the previous records wrote.
			for( int i=0; i<m_rgData_arraylen; i++ )
			{
				CProto.Pack_MercenaryData	obj = m_rgData[i];
				int subStartIndex = buf.GetCurrentPosition();
				int subBufferSize = buffersize - buf.GetSize();
				obj.Encode(ref buffer, ref subBufferSize, subStartIndex);
				buf.SetPointOffset(subBufferSize);
			}
			buffersize = buf.GetSize();
		}

		public int Decode( ref byte[] buffer, int startIndex, int tailIndex )
		{
			TUnpackBuffer	buf = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_nActorId = buf.UnPackInt();
			m_bIsMercenary = buf.UnPackByte();
			m_bIsAssist = buf.UnPackByte();
			m_rgData_arraylen = buf.UnPackShort();
			// Sized from the wire count; each element's Decode returns how far to advance before
			// the next one.
			m_rgData = new CProto.Pack_MercenaryData[ m_rgData_arraylen ];
			for( int i=0; i<m_rgData_arraylen; i++ )
			{
				int subStartIndex = buf.GetCurrentPosition();
				CProto.Pack_MercenaryData obj = new CProto.Pack_MercenaryData();
				int bufSize = obj.Decode(ref buffer, subStartIndex, tailIndex);
				buf.SetPointOffset(bufSize);
				m_rgData[i] = obj;
			}
			int	retsize = buf.GetSize();
			return retsize;
		}
	}
}
