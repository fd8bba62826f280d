/*
 * Holds message structures that copy their public fields into a shared byte buffer through
 * TPackBuffer and rebuild them from one through TUnpackBuffer. In each class, Encode writes the
 * fields in the order they are declared, and Decode reads them back in that same order, so the two
 * must change together field for field. A variable-length list or byte array goes out as a short
 * count and then its contents. A nested structure is encoded or decoded in place at the parent's
 * current position, and the parent then moves on by the size the child reports. Fields typed uint
 * are written and read as int through casts.
 */
using System;
using Protocol;

namespace CProto
{
	/// <summary>
	/// Five ints with no count or nested data, so Encode always writes the same fields in the same
	/// order. Decode reads the five ints in the order Encode wrote them.
	/// </summary>
	public class MercenarySurfaceData
	{
		public int m_nBaseID;
		public int m_nLevel;
		public int m_nExp;
		public int m_nHonour;
		public int m_nQuality;
		/// <summary>
		/// For every Encode in this file, buffersize goes in as the room the packer may use from
		/// startIndex on. It comes back out as the packer's GetSize, which parent structures use to
		/// step past this record.
		/// </summary>
		public MercenarySurfaceData()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			// The packer writes into the caller's array at startIndex, so nested records can share
			// one buffer without any copying.
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			pbuffer.PackInt(m_nBaseID);
			pbuffer.PackInt(m_nLevel);
			pbuffer.PackInt(m_nExp);
			pbuffer.PackInt(m_nHonour);
			pbuffer.PackInt(m_nQuality);

			// This overwrites the incoming capacity. A caller that still needs the capacity must
			// keep its own copy before the call.
			buffersize = pbuffer.GetSize();
		}

		/// <summary>
		/// For every Decode here, reading starts at startIndex and is bounded by tailIndex. The
		/// return value is the unpacker's GetSize, which a parent Decode passes to its own
		/// SetPointOffset to skip past this record.
		/// </summary>
		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			// The read order must match the PackInt order in Encode. Swapping two lines would
			// silently exchange values, because all five fields are ints.
			m_nBaseID = ubuffer.UnPackInt();
			m_nLevel = ubuffer.UnPackInt();
			m_nExp = ubuffer.UnPackInt();
			m_nHonour = ubuffer.UnPackInt();
			m_nQuality = ubuffer.UnPackInt();

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// An int, then two counted lists of MercenarySyncData, each one a short count followed by that
	/// many nested records. The second list begins right after the last element of the first.
	/// </summary>
	public class EnemyData
	{
		public int m_bMersPower;
		public Int16 m_listMers_arraylen;
		public MercenarySyncData[] m_listMers;
		public Int16 m_listAssistMers_arraylen;
		public MercenarySyncData[] m_listAssistMers;
		public EnemyData()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			pbuffer.PackInt(m_bMersPower);
			// The count written is the separate _arraylen field, not m_listMers.Length. The loop
			// indexes the array up to that count, so the count must not exceed the array length or
			// the indexer throws. A count of 0 writes only the short and needs no array elements.
			pbuffer.PackShort(m_listMers_arraylen);
			for (Int16 i = 0; i < m_listMers_arraylen; ++i)
			{
				MercenarySyncData each = m_listMers[i];
				// Each child starts at the parent's current write position and receives what is
				// left of the parent's capacity. For example, a buffersize of 100 and a GetSize of
				// 10 give the child 90.
				int thisStartIndex = pbuffer.GetCurrentPosition();
				int thisBufferSize = buffersize - pbuffer.GetSize();
				// The child overwrites thisBufferSize through ref with its own GetSize. That value
				// is what the next line hands to the parent.
				each.Encode(ref buffer, ref thisBufferSize, thisStartIndex);
				// Without this call the parent would not move past the child's bytes. The next
				// element, or the next count, would then be written on top of them.
				pbuffer.SetPointOffset(thisBufferSize);
			}
			// The second count is written only after every element of the first list. Decode
			// depends on this order to know where the second list starts.
			pbuffer.PackShort(m_listAssistMers_arraylen);
			for (Int16 i = 0; i < m_listAssistMers_arraylen; ++i)
			{
				MercenarySyncData each = m_listAssistMers[i];
				int thisStartIndex = pbuffer.GetCurrentPosition();
				int thisBufferSize = buffersize - pbuffer.GetSize();
				each.Encode(ref buffer, ref thisBufferSize, thisStartIndex);
				pbuffer.SetPointOffset(thisBufferSize);
			}

			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_bMersPower = ubuffer.UnPackInt();
			// The count read here sets the array size. A count of 0 gives an empty array and skips
			// the loop. A negative short makes the array creation throw OverflowException.
			m_listMers_arraylen = ubuffer.UnPackShort();
			m_listMers = new MercenarySyncData[m_listMers_arraylen];
			for (Int16 i = 0; i < m_listMers_arraylen; ++i )
			{  
				// The child decoder starts wherever the parent's reader now stands. It gets the
				// same tailIndex, so every nested read shares the outer end bound.
				int nThisOffset = ubuffer.GetCurrentPosition();
				MercenarySyncData eachitem = new MercenarySyncData();
				int nNewOffset = eachitem.Decode(ref buffer, nThisOffset , tailIndex);
				// The value the child returns from GetSize moves the parent's reader. Leaving this
				// out would make the next element decode from the same bytes again.
				ubuffer.SetPointOffset(nNewOffset);
				m_listMers[i] = eachitem;
			}
			// This count is read only after the first loop has moved the reader past every element
			// of the first list.
			m_listAssistMers_arraylen = ubuffer.UnPackShort();
			m_listAssistMers = new MercenarySyncData[m_listAssistMers_arraylen];
			for (Int16 i = 0; i < m_listAssistMers_arraylen; ++i )
			{  
				int nThisOffset = ubuffer.GetCurrentPosition();
				MercenarySyncData eachitem = new MercenarySyncData();
				int nNewOffset = eachitem.Decode(ref buffer, nThisOffset , tailIndex);
				ubuffer.SetPointOffset(nNewOffset);
				m_listAssistMers[i] = eachitem;
			}

			// The reported size covers the int, both counts and every nested element, because each
			// child's result was folded in through SetPointOffset.
			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// Two uints and a counted list of uints. The list elements are written inline as ints, not as
	/// nested records.
	/// </summary>
	public class InvasionDefSetting
	{
		public uint m_uLastSetTime;
		public uint m_uDmgRate;
		public Int16 m_uMers_arraylen;
		public uint[] m_uMers;
		public InvasionDefSetting()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			// The uint-to-int casts wrap in C#'s default unchecked context, and the decode casts
			// wrap back. For example, 4294967295 is packed as -1 and read back as 4294967295, so
			// large unsigned values survive the round trip.
			pbuffer.PackInt((int)m_uLastSetTime);
			pbuffer.PackInt((int)m_uDmgRate);
			pbuffer.PackShort(m_uMers_arraylen);
			// Each element is one PackInt on the same packer. Unlike the lists of records, no
			// child position or capacity bookkeeping is needed.
			for (Int16 i = 0; i < m_uMers_arraylen; ++i)
			{
				pbuffer.PackInt((int)m_uMers[i]);
			}

			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_uLastSetTime = (uint)ubuffer.UnPackInt();
			m_uDmgRate = (uint)ubuffer.UnPackInt();
			m_uMers_arraylen = ubuffer.UnPackShort();
			// The array is sized from the decoded count before the loop fills it. A count of 0
			// leaves an empty array.
			m_uMers = new uint[m_uMers_arraylen];
			for (Int16 i = 0; i < m_uMers_arraylen; ++i )
			{
				m_uMers[i] = (uint)ubuffer.UnPackInt();
			}

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// Four uints of fixed layout. This is the element type of InvasionEnemyInfo's m_stMers list.
	/// </summary>
	public class InvasionMerInfo
	{
		public uint m_nMerId;
		public uint m_nMerLevel;
		public uint m_nHonor;
		public uint m_nQuality;
		public InvasionMerInfo()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			pbuffer.PackInt((int)m_nMerId);
			pbuffer.PackInt((int)m_nMerLevel);
			pbuffer.PackInt((int)m_nHonor);
			pbuffer.PackInt((int)m_nQuality);

			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_nMerId = (uint)ubuffer.UnPackInt();
			m_nMerLevel = (uint)ubuffer.UnPackInt();
			m_nHonor = (uint)ubuffer.UnPackInt();
			m_nQuality = (uint)ubuffer.UnPackInt();

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// Six ints, then a counted byte array, then a counted list of InvasionMerInfo records.
	/// </summary>
	public class InvasionEnemyInfo
	{
		public uint m_uEnemyGUID;
		public uint m_nBaseid;
		public int m_nLeadership;
		public int m_nLadderScore;
		public uint m_uGold;
		public uint m_uMaterial;
		public Int16 m_szName_arraylen;
		public byte[] m_szName;
		public Int16 m_stMers_arraylen;
		public InvasionMerInfo[] m_stMers;
		public InvasionEnemyInfo()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			pbuffer.PackInt((int)m_uEnemyGUID);
			pbuffer.PackInt((int)m_nBaseid);
			pbuffer.PackInt(m_nLeadership);
			pbuffer.PackInt(m_nLadderScore);
			pbuffer.PackInt((int)m_uGold);
			pbuffer.PackInt((int)m_uMaterial);
			// The short written here comes from m_szName_arraylen, while the next line packs the
			// array itself. Decode reads exactly that many bytes. If the two disagree, for example
			// a 5-byte array with a count of 4, the reader treats the fifth byte as the start of
			// the m_stMers count and everything after it shifts.
			pbuffer.PackShort(m_szName_arraylen);
			pbuffer.PackByteArray(ref m_szName);
			// The record list follows the name bytes directly, so its position on the wire depends
			// on the name's length.
			pbuffer.PackShort(m_stMers_arraylen);
			for (Int16 i = 0; i < m_stMers_arraylen; ++i)
			{
				InvasionMerInfo each = m_stMers[i];
				int thisStartIndex = pbuffer.GetCurrentPosition();
				int thisBufferSize = buffersize - pbuffer.GetSize();
				// Each InvasionMerInfo writes its four ints at the parent's current position. The
				// size it reports back then moves the parent forward.
				each.Encode(ref buffer, ref thisBufferSize, thisStartIndex);
				pbuffer.SetPointOffset(thisBufferSize);
			}

			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_uEnemyGUID = (uint)ubuffer.UnPackInt();
			m_nBaseid = (uint)ubuffer.UnPackInt();
			m_nLeadership = ubuffer.UnPackInt();
			m_nLadderScore = ubuffer.UnPackInt();
			m_uGold = (uint)ubuffer.UnPackInt();
			m_uMaterial = (uint)ubuffer.UnPackInt();
			// The name length comes first. UnPackByteArray then reads that many bytes, and the
			// array it returns becomes m_szName.
			m_szName_arraylen = ubuffer.UnPackShort();
			m_szName = new byte[m_szName_arraylen];
			m_szName = ubuffer.UnPackByteArray(m_szName_arraylen);
			m_stMers_arraylen = ubuffer.UnPackShort();
			// The array is sized by the decoded count, and each slot receives a freshly decoded
			// InvasionMerInfo.
			m_stMers = new InvasionMerInfo[m_stMers_arraylen];
			for (Int16 i = 0; i < m_stMers_arraylen; ++i )
			{  
				int nThisOffset = ubuffer.GetCurrentPosition();
				InvasionMerInfo eachitem = new InvasionMerInfo();
				int nNewOffset = eachitem.Decode(ref buffer, nThisOffset , tailIndex);
				ubuffer.SetPointOffset(nNewOffset);
				m_stMers[i] = eachitem;
			}

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// Five fields of fixed layout. This is the element type of MapMainlandStruct's third list.
	/// </summary>
	public class InvLevelSimpleInfo
	{
		public uint m_nLevelID;
		public uint m_uEnemyGUID;
		public uint m_uEnemyBaseId;
		public int m_nLeadership;
		public uint m_uRefreshTime;
		public InvLevelSimpleInfo()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			pbuffer.PackInt((int)m_nLevelID);
			pbuffer.PackInt((int)m_uEnemyGUID);
			pbuffer.PackInt((int)m_uEnemyBaseId);
			pbuffer.PackInt(m_nLeadership);
			pbuffer.PackInt((int)m_uRefreshTime);

			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_nLevelID = (uint)ubuffer.UnPackInt();
			m_uEnemyGUID = (uint)ubuffer.UnPackInt();
			m_uEnemyBaseId = (uint)ubuffer.UnPackInt();
			m_nLeadership = ubuffer.UnPackInt();
			m_uRefreshTime = (uint)ubuffer.UnPackInt();

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// Mixes shorts and ints, with one counted byte array in the middle. m_uScoreChg is declared
	/// int, so it is packed with no cast despite its prefix.
	/// </summary>
	public class InvFightRec
	{
		public uint m_nID;
		public Int16 m_nNew;
		public Int16 m_nIsAtk;
		public uint m_uLevelId;
		public Int16 m_enemyName_arraylen;
		public byte[] m_enemyName;
		public int m_nDefSuc;
		public uint m_uGoldLost;
		public uint m_uMaterialLost;
		public uint m_uDmgRate;
		public int m_uScoreChg;
		public uint m_uCrystalReward;
		public int m_nRewardGetted;
		public uint m_uTime;
		public uint m_uReplayContextId;
		public InvFightRec()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			pbuffer.PackInt((int)m_nID);
			// These two fields go out through PackShort, not PackInt. Changing the type of either
			// field changes the width on the wire and moves every later field.
			pbuffer.PackShort(m_nNew);
			pbuffer.PackShort(m_nIsAtk);
			pbuffer.PackInt((int)m_uLevelId);
			// Same count-then-bytes pair as the other names here. m_enemyName_arraylen must equal
			// the packed array's length, or every field after it decodes from the wrong position.
			pbuffer.PackShort(m_enemyName_arraylen);
			pbuffer.PackByteArray(ref m_enemyName);
			pbuffer.PackInt(m_nDefSuc);
			pbuffer.PackInt((int)m_uGoldLost);
			pbuffer.PackInt((int)m_uMaterialLost);
			pbuffer.PackInt((int)m_uDmgRate);
			pbuffer.PackInt(m_uScoreChg);
			pbuffer.PackInt((int)m_uCrystalReward);
			pbuffer.PackInt(m_nRewardGetted);
			pbuffer.PackInt((int)m_uTime);
			pbuffer.PackInt((int)m_uReplayContextId);

			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_nID = (uint)ubuffer.UnPackInt();
			m_nNew = ubuffer.UnPackShort();
			m_nIsAtk = ubuffer.UnPackShort();
			m_uLevelId = (uint)ubuffer.UnPackInt();
			// Every int after the name is read from a position that depends on this decoded
			// length.
			m_enemyName_arraylen = ubuffer.UnPackShort();
			m_enemyName = new byte[m_enemyName_arraylen];
			m_enemyName = ubuffer.UnPackByteArray(m_enemyName_arraylen);
			m_nDefSuc = ubuffer.UnPackInt();
			m_uGoldLost = (uint)ubuffer.UnPackInt();
			m_uMaterialLost = (uint)ubuffer.UnPackInt();
			m_uDmgRate = (uint)ubuffer.UnPackInt();
			m_uScoreChg = ubuffer.UnPackInt();
			m_uCrystalReward = (uint)ubuffer.UnPackInt();
			m_nRewardGetted = ubuffer.UnPackInt();
			m_uTime = (uint)ubuffer.UnPackInt();
			m_uReplayContextId = (uint)ubuffer.UnPackInt();

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// The first five packed fields (level ID, two bytes, star count and star bytes) match
	/// CommonMapLevelPoint exactly, in the same order. After them come another byte, four ints, a
	/// second counted byte array and two more ints.
	/// </summary>
	public class MapLevelPoint
	{
		public int m_nLevelID;
		public byte m_bAvail;
		public byte m_bDifficulty;
		public Int16 m_szStar_arraylen;
		public byte[] m_szStar;
		public byte m_bResStatus;
		public uint m_enemyGuid;
		public uint m_enemyBaseid;
		public int m_nLadderScore;
		public int m_nLeadership;
		public Int16 m_enemyName_arraylen;
		public byte[] m_enemyName;
		public uint m_MineTime;
		public uint m_enemyTime;
		public MapLevelPoint()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			pbuffer.PackInt(m_nLevelID);
			// PackByte is used for the byte fields, and UnPackByte reads them back in Decode.
			pbuffer.PackByte(m_bAvail);
			pbuffer.PackByte(m_bDifficulty);
			pbuffer.PackShort(m_szStar_arraylen);
			// The star bytes follow their count directly. A mismatch between m_szStar_arraylen and
			// the array length shifts every later field, including the enemy name.
			pbuffer.PackByteArray(ref m_szStar);
			pbuffer.PackByte(m_bResStatus);
			pbuffer.PackInt((int)m_enemyGuid);
			pbuffer.PackInt((int)m_enemyBaseid);
			pbuffer.PackInt(m_nLadderScore);
			pbuffer.PackInt(m_nLeadership);
			// This is the second counted array in the record. Its position depends on the length
			// of the first, so both counts must be right.
			pbuffer.PackShort(m_enemyName_arraylen);
			pbuffer.PackByteArray(ref m_enemyName);
			pbuffer.PackInt((int)m_MineTime);
			pbuffer.PackInt((int)m_enemyTime);

			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_nLevelID = ubuffer.UnPackInt();
			m_bAvail = ubuffer.UnPackByte();
			m_bDifficulty = ubuffer.UnPackByte();
			// The star count is read before the star bytes, the same pairing Encode wrote.
			m_szStar_arraylen = ubuffer.UnPackShort();
			m_szStar = new byte[m_szStar_arraylen];
			m_szStar = ubuffer.UnPackByteArray(m_szStar_arraylen);
			m_bResStatus = ubuffer.UnPackByte();
			m_enemyGuid = (uint)ubuffer.UnPackInt();
			m_enemyBaseid = (uint)ubuffer.UnPackInt();
			m_nLadderScore = ubuffer.UnPackInt();
			m_nLeadership = ubuffer.UnPackInt();
			// The enemy-name length is read only after the star bytes and the four ints before it
			// have been consumed.
			m_enemyName_arraylen = ubuffer.UnPackShort();
			m_enemyName = new byte[m_enemyName_arraylen];
			m_enemyName = ubuffer.UnPackByteArray(m_enemyName_arraylen);
			m_MineTime = (uint)ubuffer.UnPackInt();
			m_enemyTime = (uint)ubuffer.UnPackInt();

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// Only the shared prefix of MapLevelPoint: an int, two bytes and a counted star byte array. It
	/// is the element type of MapMainlandStruct's first list.
	/// </summary>
	public class CommonMapLevelPoint
	{
		public int m_nLevelID;
		public byte m_bAvail;
		public byte m_bDifficulty;
		public Int16 m_szStar_arraylen;
		public byte[] m_szStar;
		public CommonMapLevelPoint()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			pbuffer.PackInt(m_nLevelID);
			pbuffer.PackByte(m_bAvail);
			pbuffer.PackByte(m_bDifficulty);
			pbuffer.PackShort(m_szStar_arraylen);
			pbuffer.PackByteArray(ref m_szStar);

			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_nLevelID = ubuffer.UnPackInt();
			m_bAvail = ubuffer.UnPackByte();
			m_bDifficulty = ubuffer.UnPackByte();
			m_szStar_arraylen = ubuffer.UnPackShort();
			m_szStar = new byte[m_szStar_arraylen];
			m_szStar = ubuffer.UnPackByteArray(m_szStar_arraylen);

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// An int, then three counted lists of different record types, written one after another in
	/// declaration order. Each list's count sits right after the last element of the list before
	/// it.
	/// </summary>
	public class MapMainlandStruct
	{
		public int m_nMainlandID;
		public Int16 m_rgCommonMapLevels_arraylen;
		public CommonMapLevelPoint[] m_rgCommonMapLevels;
		public Int16 m_rgResourceMapLevels_arraylen;
		public MapLevelPoint[] m_rgResourceMapLevels;
		public Int16 m_stInvLevels_arraylen;
		public InvLevelSimpleInfo[] m_stInvLevels;
		public MapMainlandStruct()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			pbuffer.PackInt(m_nMainlandID);
			pbuffer.PackShort(m_rgCommonMapLevels_arraylen);
			// Each CommonMapLevelPoint is a different size depending on its star array. This is
			// why the loop takes the next start from the parent's position rather than from a
			// fixed stride.
			for (Int16 i = 0; i < m_rgCommonMapLevels_arraylen; ++i)
			{
				CommonMapLevelPoint each = m_rgCommonMapLevels[i];
				int thisStartIndex = pbuffer.GetCurrentPosition();
				int thisBufferSize = buffersize - pbuffer.GetSize();
				each.Encode(ref buffer, ref thisBufferSize, thisStartIndex);
				pbuffer.SetPointOffset(thisBufferSize);
			}
			pbuffer.PackShort(m_rgResourceMapLevels_arraylen);
			// Resource levels are MapLevelPoint records, which carry two variable-length byte
			// arrays, so their sizes vary as well.
			for (Int16 i = 0; i < m_rgResourceMapLevels_arraylen; ++i)
			{
				MapLevelPoint each = m_rgResourceMapLevels[i];
				int thisStartIndex = pbuffer.GetCurrentPosition();
				int thisBufferSize = buffersize - pbuffer.GetSize();
				each.Encode(ref buffer, ref thisBufferSize, thisStartIndex);
				pbuffer.SetPointOffset(thisBufferSize);
			}
			pbuffer.PackShort(m_stInvLevels_arraylen);
			// The last list holds InvLevelSimpleInfo records of fixed layout. It uses the same
			// handoff as the other lists.
			for (Int16 i = 0; i < m_stInvLevels_arraylen; ++i)
			{
				InvLevelSimpleInfo each = m_stInvLevels[i];
				int thisStartIndex = pbuffer.GetCurrentPosition();
				int thisBufferSize = buffersize - pbuffer.GetSize();
				each.Encode(ref buffer, ref thisBufferSize, thisStartIndex);
				pbuffer.SetPointOffset(thisBufferSize);
			}

			// The final size includes all three lists, because each child's reported size was
			// applied before the next write.
			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_nMainlandID = ubuffer.UnPackInt();
			// The three lists must be decoded in the same order Encode wrote them. Reading the
			// resource list first would treat common-level bytes as MapLevelPoint fields.
			m_rgCommonMapLevels_arraylen = ubuffer.UnPackShort();
			m_rgCommonMapLevels = new CommonMapLevelPoint[m_rgCommonMapLevels_arraylen];
			for (Int16 i = 0; i < m_rgCommonMapLevels_arraylen; ++i )
			{  
				int nThisOffset = ubuffer.GetCurrentPosition();
				CommonMapLevelPoint eachitem = new CommonMapLevelPoint();
				int nNewOffset = eachitem.Decode(ref buffer, nThisOffset , tailIndex);
				ubuffer.SetPointOffset(nNewOffset);
				m_rgCommonMapLevels[i] = eachitem;
			}
			// The reader now sits just past the last common level, where Encode placed this count.
			m_rgResourceMapLevels_arraylen = ubuffer.UnPackShort();
			m_rgResourceMapLevels = new MapLevelPoint[m_rgResourceMapLevels_arraylen];
			for (Int16 i = 0; i < m_rgResourceMapLevels_arraylen; ++i )
			{  
				int nThisOffset = ubuffer.GetCurrentPosition();
				MapLevelPoint eachitem = new MapLevelPoint();
				int nNewOffset = eachitem.Decode(ref buffer, nThisOffset , tailIndex);
				ubuffer.SetPointOffset(nNewOffset);
				m_rgResourceMapLevels[i] = eachitem;
			}
			// The third count is read last, after both earlier lists have moved the reader
			// forward.
			m_stInvLevels_arraylen = ubuffer.UnPackShort();
			m_stInvLevels = new InvLevelSimpleInfo[m_stInvLevels_arraylen];
			for (Int16 i = 0; i < m_stInvLevels_arraylen; ++i )
			{  
				int nThisOffset = ubuffer.GetCurrentPosition();
				InvLevelSimpleInfo eachitem = new InvLevelSimpleInfo();
				int nNewOffset = eachitem.Decode(ref buffer, nThisOffset , tailIndex);
				ubuffer.SetPointOffset(nNewOffset);
				m_stInvLevels[i] = eachitem;
			}

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// Two ints. It is the element type for the item lists in ItemDrop and PatrolDrop.
	/// </summary>
	public class RewardItem
	{
		public int m_nItemId;
		public int m_nNum;
		public RewardItem()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			pbuffer.PackInt(m_nItemId);
			pbuffer.PackInt(m_nNum);

			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_nItemId = ubuffer.UnPackInt();
			m_nNum = ubuffer.UnPackInt();

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// Three ints in fixed order. The layout is byte-for-byte the same as ArenaRewardItem's, though
	/// the two are separate types.
	/// </summary>
	public class TrBarRewardItem
	{
		public int m_nMerId;
		public int m_nItemId;
		public int m_nNum;
		public TrBarRewardItem()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			pbuffer.PackInt(m_nMerId);
			pbuffer.PackInt(m_nItemId);
			pbuffer.PackInt(m_nNum);

			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_nMerId = ubuffer.UnPackInt();
			m_nItemId = ubuffer.UnPackInt();
			m_nNum = ubuffer.UnPackInt();

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// Same three-int layout as TrBarRewardItem.
	/// </summary>
	public class ArenaRewardItem
	{
		public int m_nMerId;
		public int m_nItemId;
		public int m_nNum;
		public ArenaRewardItem()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			pbuffer.PackInt(m_nMerId);
			pbuffer.PackInt(m_nItemId);
			pbuffer.PackInt(m_nNum);

			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_nMerId = ubuffer.UnPackInt();
			m_nItemId = ubuffer.UnPackInt();
			m_nNum = ubuffer.UnPackInt();

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// A counted list of RewardItem followed by two bytes. Because the bytes come after the list,
	/// where they sit depends on how many items precede them.
	/// </summary>
	public class ItemDrop
	{
		public Int16 m_szItems_arraylen;
		public RewardItem[] m_szItems;
		public byte m_bBattleIdx;
		public byte m_bMonsterIdx;
		public ItemDrop()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			// A count of 0 writes only the short, and the two bytes follow it immediately.
			pbuffer.PackShort(m_szItems_arraylen);
			for (Int16 i = 0; i < m_szItems_arraylen; ++i)
			{
				RewardItem each = m_szItems[i];
				int thisStartIndex = pbuffer.GetCurrentPosition();
				int thisBufferSize = buffersize - pbuffer.GetSize();
				each.Encode(ref buffer, ref thisBufferSize, thisStartIndex);
				pbuffer.SetPointOffset(thisBufferSize);
			}
			// These bytes are packed only after the packer has been moved past the last
			// RewardItem. Packing them earlier would put them where Decode expects item data.
			pbuffer.PackByte(m_bBattleIdx);
			pbuffer.PackByte(m_bMonsterIdx);

			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_szItems_arraylen = ubuffer.UnPackShort();
			m_szItems = new RewardItem[m_szItems_arraylen];
			for (Int16 i = 0; i < m_szItems_arraylen; ++i )
			{  
				int nThisOffset = ubuffer.GetCurrentPosition();
				RewardItem eachitem = new RewardItem();
				int nNewOffset = eachitem.Decode(ref buffer, nThisOffset , tailIndex);
				ubuffer.SetPointOffset(nNewOffset);
				m_szItems[i] = eachitem;
			}
			// Decode reads the two bytes only after the loop has consumed every item, mirroring
			// the Encode order.
			m_bBattleIdx = ubuffer.UnPackByte();
			m_bMonsterIdx = ubuffer.UnPackByte();

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// One counted list of ItemDrop, giving two levels of nesting. For example, 2 drops with 3
	/// items each decode as 2 ItemDrop.Decode calls, which together make 6 RewardItem.Decode calls,
	/// all sharing one buffer and one tailIndex.
	/// </summary>
	public class ItemDropPkg
	{
		public Int16 m_szItemDrop_arraylen;
		public ItemDrop[] m_szItemDrop;
		public ItemDropPkg()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			pbuffer.PackShort(m_szItemDrop_arraylen);
			for (Int16 i = 0; i < m_szItemDrop_arraylen; ++i)
			{
				ItemDrop each = m_szItemDrop[i];
				int thisStartIndex = pbuffer.GetCurrentPosition();
				// The capacity passed down shrinks with each drop written, and ItemDrop passes its
				// own shrinking capacity on to each of its RewardItems.
				int thisBufferSize = buffersize - pbuffer.GetSize();
				each.Encode(ref buffer, ref thisBufferSize, thisStartIndex);
				pbuffer.SetPointOffset(thisBufferSize);
			}

			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_szItemDrop_arraylen = ubuffer.UnPackShort();
			m_szItemDrop = new ItemDrop[m_szItemDrop_arraylen];
			for (Int16 i = 0; i < m_szItemDrop_arraylen; ++i )
			{  
				int nThisOffset = ubuffer.GetCurrentPosition();
				ItemDrop eachitem = new ItemDrop();
				// Each ItemDrop reports a size that covers its items and its two trailing bytes,
				// so the next drop begins after all of them.
				int nNewOffset = eachitem.Decode(ref buffer, nThisOffset , tailIndex);
				ubuffer.SetPointOffset(nNewOffset);
				m_szItemDrop[i] = eachitem;
			}

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// Four ints, then a counted list of RewardItem. Only the list varies in length.
	/// </summary>
	public class PatrolDrop
	{
		public int m_nCoin;
		public int m_nTicket;
		public int m_nExp;
		public int m_nMerExp;
		public Int16 m_szItems_arraylen;
		public RewardItem[] m_szItems;
		public PatrolDrop()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			pbuffer.PackInt(m_nCoin);
			pbuffer.PackInt(m_nTicket);
			pbuffer.PackInt(m_nExp);
			pbuffer.PackInt(m_nMerExp);
			pbuffer.PackShort(m_szItems_arraylen);
			// Each item is written at the current position and the packer then moves on. The list
			// is the last thing in the record, so nothing is written after it.
			for (Int16 i = 0; i < m_szItems_arraylen; ++i)
			{
				RewardItem each = m_szItems[i];
				int thisStartIndex = pbuffer.GetCurrentPosition();
				int thisBufferSize = buffersize - pbuffer.GetSize();
				each.Encode(ref buffer, ref thisBufferSize, thisStartIndex);
				pbuffer.SetPointOffset(thisBufferSize);
			}

			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_nCoin = ubuffer.UnPackInt();
			m_nTicket = ubuffer.UnPackInt();
			m_nExp = ubuffer.UnPackInt();
			m_nMerExp = ubuffer.UnPackInt();
			m_szItems_arraylen = ubuffer.UnPackShort();
			m_szItems = new RewardItem[m_szItems_arraylen];
			// The array holds exactly the decoded count of items, each decoded from where the
			// previous one ended.
			for (Int16 i = 0; i < m_szItems_arraylen; ++i )
			{  
				int nThisOffset = ubuffer.GetCurrentPosition();
				RewardItem eachitem = new RewardItem();
				int nNewOffset = eachitem.Decode(ref buffer, nThisOffset , tailIndex);
				ubuffer.SetPointOffset(nNewOffset);
				m_szItems[i] = eachitem;
			}

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// Five ints in fixed order, with no variable-length data.
	/// </summary>
	public class QuestCliInfo
	{
		public int m_nId;
		public int m_questEnabled;
		public int m_questAttr;
		public int m_nStat;
		public int m_nRecord;
		public QuestCliInfo()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			pbuffer.PackInt(m_nId);
			pbuffer.PackInt(m_questEnabled);
			pbuffer.PackInt(m_questAttr);
			pbuffer.PackInt(m_nStat);
			pbuffer.PackInt(m_nRecord);

			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_nId = ubuffer.UnPackInt();
			m_questEnabled = ubuffer.UnPackInt();
			m_questAttr = ubuffer.UnPackInt();
			m_nStat = ubuffer.UnPackInt();
			m_nRecord = ubuffer.UnPackInt();

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// Two ints, written and read in the same order.
	/// </summary>
	public class ArenaResult
	{
		public int m_nWin;
		public int m_nLose;
		public ArenaResult()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			pbuffer.PackInt(m_nWin);
			pbuffer.PackInt(m_nLose);

			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_nWin = ubuffer.UnPackInt();
			m_nLose = ubuffer.UnPackInt();

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}

	/// <summary>
	/// Two identities, each an int pair followed by a counted name, then four more ints. The
	/// defender's fields sit after the first name's bytes, so their position depends on that name's
	/// length.
	/// </summary>
	public class LadderFightRecordData
	{
		public uint m_nFightGuid;
		public int m_nFightBaseID;
		public Int16 m_szFightName_arraylen;
		public byte[] m_szFightName;
		public uint m_nDefendGuid;
		public int m_nDefendBaseID;
		public Int16 m_szDefendName_arraylen;
		public byte[] m_szDefendName;
		public int m_nTime;
		public int m_nResult;
		public int m_nScore;
		public uint m_uReplayContextId;
		public LadderFightRecordData()
		{
		} public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer pbuffer = new TPackBuffer(ref buffer, buffersize, startIndex);

			pbuffer.PackInt((int)m_nFightGuid);
			pbuffer.PackInt(m_nFightBaseID);
			pbuffer.PackShort(m_szFightName_arraylen);
			// The first name's count and bytes must agree, or the defender's GUID is read from the
			// wrong position.
			pbuffer.PackByteArray(ref m_szFightName);
			pbuffer.PackInt((int)m_nDefendGuid);
			pbuffer.PackInt(m_nDefendBaseID);
			pbuffer.PackShort(m_szDefendName_arraylen);
			// The same count-and-bytes rule applies to the second name. An error here shifts only
			// the four trailing ints.
			pbuffer.PackByteArray(ref m_szDefendName);
			pbuffer.PackInt(m_nTime);
			pbuffer.PackInt(m_nResult);
			pbuffer.PackInt(m_nScore);
			pbuffer.PackInt((int)m_uReplayContextId);

			buffersize = pbuffer.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex , int tailIndex)
		{
			TUnpackBuffer ubuffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_nFightGuid = (uint)ubuffer.UnPackInt();
			m_nFightBaseID = ubuffer.UnPackInt();
			// The first name is decoded with its own count before any defender field is read.
			m_szFightName_arraylen = ubuffer.UnPackShort();
			m_szFightName = new byte[m_szFightName_arraylen];
			m_szFightName = ubuffer.UnPackByteArray(m_szFightName_arraylen);
			m_nDefendGuid = (uint)ubuffer.UnPackInt();
			m_nDefendBaseID = ubuffer.UnPackInt();
			// The reader has already moved past the first name's bytes, so this count comes from
			// exactly where Encode wrote it.
			m_szDefendName_arraylen = ubuffer.UnPackShort();
			m_szDefendName = new byte[m_szDefendName_arraylen];
			m_szDefendName = ubuffer.UnPackByteArray(m_szDefendName_arraylen);
			m_nTime = ubuffer.UnPackInt();
			m_nResult = ubuffer.UnPackInt();
			m_nScore = ubuffer.UnPackInt();
			// The last int. The size Decode reports is taken after this read, so it covers the
			// whole record.
			m_uReplayContextId = (uint)ubuffer.UnPackInt();

			int newoffset = ubuffer.GetSize();
			return newoffset;
		}

	}
}
