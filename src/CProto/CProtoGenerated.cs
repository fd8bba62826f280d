/*
 * Serializes game records and client–server messages into a byte buffer through
 * Protocol.TPackBuffer, and reads them back with Protocol.TUnpackBuffer in exactly the same field
 * order. Records encode from a given start index and report their packed size. A nested record or
 * record array is written by giving the child the parent's current position and remaining
 * capacity, then moving the parent past the size the child reports. The CMD_ classes derive from
 * ProtocolHead: they pack their body 13 bytes past startIndex, set Len to the body size plus 13,
 * and let the base class write or read the 13-byte head at buffer offset 0. Every variable-length
 * array is preceded on the wire by its own Int16 count field.
 */
using System;
namespace CProto
{
	/// <summary>
	/// Fight record that packs two nested PvpPlayerSimpleInfo values between its scalar fields, so
	/// its packed size depends on how large each player encodes.
	/// </summary>
	public class PvpFightSimpleRecord
	{
		public UInt32 m_uId;
		public PvpPlayerSimpleInfo m_stPlayer1;
		public PvpPlayerSimpleInfo m_stPlayer2;
		public UInt32 m_uWiner;
		public Int32 m_nScoreChg;
		public UInt32 m_uSelfGuid;
	
		public PvpFightSimpleRecord()
		{
		}
		
		/// <summary>
		/// On entry buffersize is the capacity available from startIndex; on return it is the
		/// number of bytes packed. m_stPlayer1 and m_stPlayer2 must be non-null, or the nested
		/// Encode calls throw NullReferenceException.
		/// </summary>
		public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tTPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			tTPackBuffer.PackInt((int)m_uId);
			// The child writes into the same buffer at the parent's current position. It takes
			// buffSize as its remaining capacity and overwrites it with the bytes it wrote.
			// SetPointOffset then moves the parent past those bytes, so m_stPlayer2 starts right
			// after m_stPlayer1.
			int currentPosition = tTPackBuffer.GetCurrentPosition();
			// Remaining capacity is the total minus what the parent has packed so far. For
			// example, a capacity of 100 with the 4-byte id already packed leaves 96 for the first
			// player.
			int buffSize = buffersize - tTPackBuffer.GetSize();
			m_stPlayer1.Encode(ref buffer, ref buffSize, currentPosition);
			tTPackBuffer.SetPointOffset(buffSize);
			int currentPosition2 = tTPackBuffer.GetCurrentPosition();
			int buffSize2 = buffersize - tTPackBuffer.GetSize();
			m_stPlayer2.Encode(ref buffer, ref buffSize2, currentPosition2);
			tTPackBuffer.SetPointOffset(buffSize2);
			// In C#'s default unchecked context the unsigned fields are reinterpreted as int
			// rather than range-checked. A value above int.MaxValue packs as a negative int and is
			// cast back to the same uint in Decode.
			tTPackBuffer.PackInt((int)m_uWiner);
			tTPackBuffer.PackInt((int)m_nScoreChg);
			tTPackBuffer.PackInt((int)m_uSelfGuid);
			buffersize = tTPackBuffer.GetSize();
		}
	
		/// <summary>
		/// Reads the fields back in Encode's order and returns the bytes consumed from startIndex.
		/// tailIndex is passed unchanged to the nested decoders as the shared end bound.
		/// </summary>
		public Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_uId = (uint)tUnpackBuffer.UnPackInt();
			// A new player object is created on every decode, so objects returned by an earlier
			// decode are never modified.
			this.m_stPlayer1 = new PvpPlayerSimpleInfo();
			int currentPosition = tUnpackBuffer.GetCurrentPosition();
			int pointOffset = m_stPlayer1.Decode(ref buffer, currentPosition, tailIndex);
			// The child's Decode returns its consumed size, and the parent skips exactly that many
			// bytes before it reads the second player.
			tUnpackBuffer.SetPointOffset(pointOffset);
			this.m_stPlayer2 = new PvpPlayerSimpleInfo();
			int currentPosition2 = tUnpackBuffer.GetCurrentPosition();
			int pointOffset2 = m_stPlayer2.Decode(ref buffer, currentPosition2, tailIndex);
			tUnpackBuffer.SetPointOffset(pointOffset2);
			m_uWiner = (uint)tUnpackBuffer.UnPackInt();
			m_nScoreChg = (int)tUnpackBuffer.UnPackInt();
			m_uSelfGuid = (uint)tUnpackBuffer.UnPackInt();
			int size = tUnpackBuffer.GetSize();
			return size;
		}
	}
	/// <summary>
	/// Notice record: an id, a byte-array content with its count, and three timing ints.
	/// </summary>
	public class SysNoticeData
	{
		public UInt32 m_uID;
		public Int16 m_cContent_arraylen;
		public Byte[] m_cContent;
		public UInt32 m_uBeginTime;
		public UInt32 m_uEndTime;
		public Int32 m_nInterval;
	
		public SysNoticeData()
		{
		}
		
		/// <summary>
		/// The count is written from m_cContent_arraylen and the bytes from m_cContent, and the two
		/// are never compared. Whoever fills these fields must keep them equal, because the decoder
		/// uses the count to decide how many bytes to take.
		/// </summary>
		public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tTPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			tTPackBuffer.PackInt((int)m_uID);
			tTPackBuffer.PackShort(m_cContent_arraylen);
			tTPackBuffer.PackByteArray(ref m_cContent);
			tTPackBuffer.PackInt((int)m_uBeginTime);
			tTPackBuffer.PackInt((int)m_uEndTime);
			tTPackBuffer.PackInt((int)m_nInterval);
			buffersize = tTPackBuffer.GetSize();
		}
	
		public Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_uID = (uint)tUnpackBuffer.UnPackInt();
			// A negative count makes the array allocation on the next line throw OverflowException
			// before any content is read. A count of zero yields an empty array.
			m_cContent_arraylen = tUnpackBuffer.UnPackShort();
			m_cContent = new byte[(int)m_cContent_arraylen];
			m_cContent = (byte[])tUnpackBuffer.UnPackByteArray(m_cContent_arraylen);
			m_uBeginTime = (uint)tUnpackBuffer.UnPackInt();
			m_uEndTime = (uint)tUnpackBuffer.UnPackInt();
			m_nInterval = (int)tUnpackBuffer.UnPackInt();
			int size = tUnpackBuffer.GetSize();
			return size;
		}
	}
	/// <summary>
	/// Record holding two UInt32 lists, each written as an Int16 count followed by that many packed
	/// ints, with a flag field after them.
	/// </summary>
	public class ActivityData
	{
		public UInt32 m_uId;
		public Int16 m_uPreConParams_arraylen;
		public UInt32[] m_uPreConParams;
		public Int16 m_uConParam_arraylen;
		public UInt32[] m_uConParam;
		public UInt32 m_uRewardFlag;
	
		public ActivityData()
		{
		}
		
		public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tTPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			tTPackBuffer.PackInt((int)m_uId);
			tTPackBuffer.PackShort(m_uPreConParams_arraylen);
			// The loop bound is the count field, not the array's Length. An array shorter than the
			// count throws IndexOutOfRangeException, and extra elements beyond the count are not
			// written. With a negative count the loop does not run, but the negative count is
			// still packed.
			for (int i = 0; i < (int)m_uPreConParams_arraylen; i++)
			{
				tTPackBuffer.PackInt((int)m_uPreConParams[i]);
			}
			// The second list begins immediately after the last element of the first, so the two
			// count fields are what separate the lists on the wire.
			tTPackBuffer.PackShort(m_uConParam_arraylen);
			for (int j = 0; j < (int)m_uConParam_arraylen; j++)
			{
				tTPackBuffer.PackInt((int)m_uConParam[j]);
			}
			tTPackBuffer.PackInt((int)m_uRewardFlag);
			buffersize = tTPackBuffer.GetSize();
		}
	
		public Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_uId = (uint)tUnpackBuffer.UnPackInt();
			m_uPreConParams_arraylen = tUnpackBuffer.UnPackShort();
			// Each list is rebuilt to exactly the decoded count, e.g. a count of 3 gives a
			// 3-element array filled by three UnPackInt calls. A negative count throws
			// OverflowException here.
			m_uPreConParams = new uint[(int)m_uPreConParams_arraylen];
			for (int i = 0; i < (int)m_uPreConParams_arraylen; i++)
			{
				m_uPreConParams[i] = (uint)tUnpackBuffer.UnPackInt();
			}
			m_uConParam_arraylen = tUnpackBuffer.UnPackShort();
			m_uConParam = new uint[(int)m_uConParam_arraylen];
			for (int j = 0; j < (int)m_uConParam_arraylen; j++)
			{
				m_uConParam[j] = (uint)tUnpackBuffer.UnPackInt();
			}
			m_uRewardFlag = (uint)tUnpackBuffer.UnPackInt();
			int size = tUnpackBuffer.GetSize();
			return size;
		}
	}
	/// <summary>
	/// Reward tier: a title byte array, two scalar ints, then an array of RewardItem records that
	/// are each encoded by their own Encode method.
	/// </summary>
	public class ActivityReward
	{
		public Int16 m_szTitle_arraylen;
		public Byte[] m_szTitle;
		public UInt32 m_uTarget;
		public Int32 m_status;
		public Int16 m_stItems_arraylen;
		public RewardItem[] m_stItems;
	
		public ActivityReward()
		{
		}
		
		public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tTPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			tTPackBuffer.PackShort(m_szTitle_arraylen);
			tTPackBuffer.PackByteArray(ref m_szTitle);
			tTPackBuffer.PackInt((int)m_uTarget);
			tTPackBuffer.PackInt((int)m_status);
			tTPackBuffer.PackShort(m_stItems_arraylen);
			// Each RewardItem is written at the current position with the capacity still left. The
			// parent then advances by the size the item reports, so the items sit back to back. A
			// null entry in the array throws NullReferenceException.
			for (int i = 0; i < (int)m_stItems_arraylen; i++)
			{
				RewardItem rewardItem = m_stItems[i];
				int currentPosition = tTPackBuffer.GetCurrentPosition();
				int buffSize = buffersize - tTPackBuffer.GetSize();
				rewardItem.Encode(ref buffer, ref buffSize, currentPosition);
				tTPackBuffer.SetPointOffset(buffSize);
			}
			// The returned size covers the title, the scalars and all nested items, because each
			// SetPointOffset call added the size of one item.
			buffersize = tTPackBuffer.GetSize();
		}
	
		public Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_szTitle_arraylen = tUnpackBuffer.UnPackShort();
			m_szTitle = new byte[(int)m_szTitle_arraylen];
			m_szTitle = (byte[])tUnpackBuffer.UnPackByteArray(m_szTitle_arraylen);
			m_uTarget = (uint)tUnpackBuffer.UnPackInt();
			m_status = (int)tUnpackBuffer.UnPackInt();
			m_stItems_arraylen = tUnpackBuffer.UnPackShort();
			// The array gets one slot for each decoded count, and every slot is filled with a
			// fresh RewardItem decoded at the running position.
			m_stItems = new RewardItem[(int)m_stItems_arraylen];
			for (int i = 0; i < (int)m_stItems_arraylen; i++)
			{
				int currentPosition = tUnpackBuffer.GetCurrentPosition();
				RewardItem rewardItem = new RewardItem();
				int pointOffset = rewardItem.Decode(ref buffer, currentPosition, tailIndex);
				tUnpackBuffer.SetPointOffset(pointOffset);
				m_stItems[i] = rewardItem;
			}
			int size = tUnpackBuffer.GetSize();
			return size;
		}
	}
	/// <summary>
	/// Activity description nesting three levels deep: an ActivityReward array, whose elements hold
	/// RewardItem arrays, plus one ActivityData. Title and text fields come before and after these
	/// nested parts.
	/// </summary>
	public class ActivityInfo
	{
		public UInt32 m_uId;
		public UInt32 m_uSort;
		public UInt32 m_uInFront;
		public UInt32 m_uIsPkg;
		public Int16 m_szTitle_arraylen;
		public Byte[] m_szTitle;
		public Int16 m_szSimpleInfo_arraylen;
		public Byte[] m_szSimpleInfo;
		public Int16 m_szDetailInfo_arraylen;
		public Byte[] m_szDetailInfo;
		public Int16 m_szConDesc_arraylen;
		public Byte[] m_szConDesc;
		public UInt32 m_uPreCon;
		public UInt32 m_uPreConTarget;
		public UInt32 m_uRewardCon;
		public Int16 m_stRewardLevels_arraylen;
		public ActivityReward[] m_stRewardLevels;
		public ActivityData m_stData;
		public UInt32 m_uBeginTime;
		public UInt32 m_uEndTime;
		public Int16 m_szPostTitle_arraylen;
		public Byte[] m_szPostTitle;
		public Int16 m_szPostDesc_arraylen;
		public Byte[] m_szPostDesc;
	
		public ActivityInfo()
		{
		}
		
		/// <summary>
		/// Packs four ints, four counted byte arrays and three more ints, then the reward tiers,
		/// then m_stData, then the trailing times and post texts. Decode must read in this same
		/// order.
		/// </summary>
		public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tTPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			tTPackBuffer.PackInt((int)m_uId);
			tTPackBuffer.PackInt((int)m_uSort);
			tTPackBuffer.PackInt((int)m_uInFront);
			tTPackBuffer.PackInt((int)m_uIsPkg);
			tTPackBuffer.PackShort(m_szTitle_arraylen);
			tTPackBuffer.PackByteArray(ref m_szTitle);
			tTPackBuffer.PackShort(m_szSimpleInfo_arraylen);
			tTPackBuffer.PackByteArray(ref m_szSimpleInfo);
			tTPackBuffer.PackShort(m_szDetailInfo_arraylen);
			tTPackBuffer.PackByteArray(ref m_szDetailInfo);
			tTPackBuffer.PackShort(m_szConDesc_arraylen);
			tTPackBuffer.PackByteArray(ref m_szConDesc);
			tTPackBuffer.PackInt((int)m_uPreCon);
			tTPackBuffer.PackInt((int)m_uPreConTarget);
			tTPackBuffer.PackInt((int)m_uRewardCon);
			tTPackBuffer.PackShort(m_stRewardLevels_arraylen);
			// Each tier is encoded with the capacity left at that moment, so a tier that overruns
			// the remaining space affects every later field.
			for (int i = 0; i < (int)m_stRewardLevels_arraylen; i++)
			{
				ActivityReward activityReward = m_stRewardLevels[i];
				int currentPosition = tTPackBuffer.GetCurrentPosition();
				int buffSize = buffersize - tTPackBuffer.GetSize();
				activityReward.Encode(ref buffer, ref buffSize, currentPosition);
				tTPackBuffer.SetPointOffset(buffSize);
			}
			// m_stData must be non-null. It is encoded once, after all reward tiers, and never
			// skipped, even when the tier count is zero.
			int currentPosition2 = tTPackBuffer.GetCurrentPosition();
			int buffSize2 = buffersize - tTPackBuffer.GetSize();
			m_stData.Encode(ref buffer, ref buffSize2, currentPosition2);
			tTPackBuffer.SetPointOffset(buffSize2);
			// These fields follow the variable-size nested data, so their byte offsets change
			// whenever a tier or m_stData changes size.
			tTPackBuffer.PackInt((int)m_uBeginTime);
			tTPackBuffer.PackInt((int)m_uEndTime);
			tTPackBuffer.PackShort(m_szPostTitle_arraylen);
			tTPackBuffer.PackByteArray(ref m_szPostTitle);
			tTPackBuffer.PackShort(m_szPostDesc_arraylen);
			tTPackBuffer.PackByteArray(ref m_szPostDesc);
			buffersize = tTPackBuffer.GetSize();
		}
	
		/// <summary>
		/// Mirrors Encode field by field. Each nested decode returns its consumed size, and that
		/// size is what places every field after it.
		/// </summary>
		public Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_uId = (uint)tUnpackBuffer.UnPackInt();
			m_uSort = (uint)tUnpackBuffer.UnPackInt();
			m_uInFront = (uint)tUnpackBuffer.UnPackInt();
			m_uIsPkg = (uint)tUnpackBuffer.UnPackInt();
			m_szTitle_arraylen = tUnpackBuffer.UnPackShort();
			m_szTitle = new byte[(int)m_szTitle_arraylen];
			m_szTitle = (byte[])tUnpackBuffer.UnPackByteArray(m_szTitle_arraylen);
			m_szSimpleInfo_arraylen = tUnpackBuffer.UnPackShort();
			m_szSimpleInfo = new byte[(int)m_szSimpleInfo_arraylen];
			m_szSimpleInfo = (byte[])tUnpackBuffer.UnPackByteArray(m_szSimpleInfo_arraylen);
			m_szDetailInfo_arraylen = tUnpackBuffer.UnPackShort();
			m_szDetailInfo = new byte[(int)m_szDetailInfo_arraylen];
			m_szDetailInfo = (byte[])tUnpackBuffer.UnPackByteArray(m_szDetailInfo_arraylen);
			m_szConDesc_arraylen = tUnpackBuffer.UnPackShort();
			m_szConDesc = new byte[(int)m_szConDesc_arraylen];
			m_szConDesc = (byte[])tUnpackBuffer.UnPackByteArray(m_szConDesc_arraylen);
			m_uPreCon = (uint)tUnpackBuffer.UnPackInt();
			m_uPreConTarget = (uint)tUnpackBuffer.UnPackInt();
			m_uRewardCon = (uint)tUnpackBuffer.UnPackInt();
			m_stRewardLevels_arraylen = tUnpackBuffer.UnPackShort();
			m_stRewardLevels = new ActivityReward[(int)m_stRewardLevels_arraylen];
			for (int i = 0; i < (int)m_stRewardLevels_arraylen; i++)
			{
				int currentPosition = tUnpackBuffer.GetCurrentPosition();
				ActivityReward activityReward = new ActivityReward();
				int pointOffset = activityReward.Decode(ref buffer, currentPosition, tailIndex);
				tUnpackBuffer.SetPointOffset(pointOffset);
				m_stRewardLevels[i] = activityReward;
			}
			// The activity data is always decoded into a new ActivityData, even when no reward
			// tiers came before it.
			this.m_stData = new ActivityData();
			int currentPosition2 = tUnpackBuffer.GetCurrentPosition();
			int pointOffset2 = m_stData.Decode(ref buffer, currentPosition2, tailIndex);
			tUnpackBuffer.SetPointOffset(pointOffset2);
			m_uBeginTime = (uint)tUnpackBuffer.UnPackInt();
			m_uEndTime = (uint)tUnpackBuffer.UnPackInt();
			m_szPostTitle_arraylen = tUnpackBuffer.UnPackShort();
			m_szPostTitle = new byte[(int)m_szPostTitle_arraylen];
			m_szPostTitle = (byte[])tUnpackBuffer.UnPackByteArray(m_szPostTitle_arraylen);
			m_szPostDesc_arraylen = tUnpackBuffer.UnPackShort();
			m_szPostDesc = new byte[(int)m_szPostDesc_arraylen];
			m_szPostDesc = (byte[])tUnpackBuffer.UnPackByteArray(m_szPostDesc_arraylen);
			int size = tUnpackBuffer.GetSize();
			return size;
		}
	}
	/// <summary>
	/// Ranking entry: scalar ids, level and score, plus two counted byte arrays for names.
	/// </summary>
	public class PvPSortRoleData
	{
		public UInt32 m_uGuid;
		public UInt32 m_uBaseId;
		public Int32 m_nLV;
		public Int16 m_szName_arraylen;
		public Byte[] m_szName;
		public UInt32 m_uScore;
		public UInt32 m_uCorpsIconID;
		public Int16 m_szCorpsName_arraylen;
		public Byte[] m_szCorpsName;
	
		public PvPSortRoleData()
		{
		}
		
		/// <summary>
		/// The two counted byte arrays are independent. Each count must match its own array, or the
		/// decoder's position slips for the fields after it.
		/// </summary>
		public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tTPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			tTPackBuffer.PackInt((int)m_uGuid);
			tTPackBuffer.PackInt((int)m_uBaseId);
			tTPackBuffer.PackInt((int)m_nLV);
			tTPackBuffer.PackShort(m_szName_arraylen);
			tTPackBuffer.PackByteArray(ref m_szName);
			tTPackBuffer.PackInt((int)m_uScore);
			tTPackBuffer.PackInt((int)m_uCorpsIconID);
			tTPackBuffer.PackShort(m_szCorpsName_arraylen);
			tTPackBuffer.PackByteArray(ref m_szCorpsName);
			buffersize = tTPackBuffer.GetSize();
		}
	
		/// <summary>
		/// If the first count is wrong, m_uScore and the rest are read from the wrong offset. That
		/// is why the counts must match their arrays.
		/// </summary>
		public Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_uGuid = (uint)tUnpackBuffer.UnPackInt();
			m_uBaseId = (uint)tUnpackBuffer.UnPackInt();
			m_nLV = (int)tUnpackBuffer.UnPackInt();
			m_szName_arraylen = tUnpackBuffer.UnPackShort();
			m_szName = new byte[(int)m_szName_arraylen];
			m_szName = (byte[])tUnpackBuffer.UnPackByteArray(m_szName_arraylen);
			m_uScore = (uint)tUnpackBuffer.UnPackInt();
			m_uCorpsIconID = (uint)tUnpackBuffer.UnPackInt();
			m_szCorpsName_arraylen = tUnpackBuffer.UnPackShort();
			m_szCorpsName = new byte[(int)m_szCorpsName_arraylen];
			m_szCorpsName = (byte[])tUnpackBuffer.UnPackByteArray(m_szCorpsName_arraylen);
			int size = tUnpackBuffer.GetSize();
			return size;
		}
	}
	/// <summary>
	/// Shorter ranking entry with only two ids, one counted name and a score.
	/// </summary>
	public class PvPLastSortRoleData
	{
		public UInt32 m_uGuid;
		public UInt32 m_uBaseId;
		public Int16 m_szName_arraylen;
		public Byte[] m_szName;
		public UInt32 m_uScore;
	
		public PvPLastSortRoleData()
		{
		}
		
		public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tTPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			tTPackBuffer.PackInt((int)m_uGuid);
			tTPackBuffer.PackInt((int)m_uBaseId);
			tTPackBuffer.PackShort(m_szName_arraylen);
			tTPackBuffer.PackByteArray(ref m_szName);
			tTPackBuffer.PackInt((int)m_uScore);
			buffersize = tTPackBuffer.GetSize();
		}
	
		/// <summary>
		/// Fields are read in the exact order of Encode, and the consumed byte count is returned.
		/// </summary>
		public Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_uGuid = (uint)tUnpackBuffer.UnPackInt();
			m_uBaseId = (uint)tUnpackBuffer.UnPackInt();
			m_szName_arraylen = tUnpackBuffer.UnPackShort();
			m_szName = new byte[(int)m_szName_arraylen];
			m_szName = (byte[])tUnpackBuffer.UnPackByteArray(m_szName_arraylen);
			m_uScore = (uint)tUnpackBuffer.UnPackInt();
			int size = tUnpackBuffer.GetSize();
			return size;
		}
	}
	/// <summary>
	/// Guide record with two counted byte arrays between an id and two trailing ints.
	/// </summary>
	public class HeroGuideData
	{
		public UInt32 m_uGuideId;
		public Int16 m_szName_arraylen;
		public Byte[] m_szName;
		public Int16 m_guideDesc_arraylen;
		public Byte[] m_guideDesc;
		public Int32 m_nLikeNum;
		public UInt32 m_uTime;
	
		public HeroGuideData()
		{
		}
		
		public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tTPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			tTPackBuffer.PackInt((int)m_uGuideId);
			tTPackBuffer.PackShort(m_szName_arraylen);
			tTPackBuffer.PackByteArray(ref m_szName);
			tTPackBuffer.PackShort(m_guideDesc_arraylen);
			tTPackBuffer.PackByteArray(ref m_guideDesc);
			tTPackBuffer.PackInt((int)m_nLikeNum);
			tTPackBuffer.PackInt((int)m_uTime);
			buffersize = tTPackBuffer.GetSize();
		}
	
		/// <summary>
		/// The return value includes both counts and both byte arrays, so a caller decoding a list
		/// of these records can advance by it.
		/// </summary>
		public Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_uGuideId = (uint)tUnpackBuffer.UnPackInt();
			m_szName_arraylen = tUnpackBuffer.UnPackShort();
			m_szName = new byte[(int)m_szName_arraylen];
			m_szName = (byte[])tUnpackBuffer.UnPackByteArray(m_szName_arraylen);
			m_guideDesc_arraylen = tUnpackBuffer.UnPackShort();
			m_guideDesc = new byte[(int)m_guideDesc_arraylen];
			m_guideDesc = (byte[])tUnpackBuffer.UnPackByteArray(m_guideDesc_arraylen);
			m_nLikeNum = (int)tUnpackBuffer.UnPackInt();
			m_uTime = (uint)tUnpackBuffer.UnPackInt();
			int size = tUnpackBuffer.GetSize();
			return size;
		}
	}
	/// <summary>
	/// Message whose body is a counted byte array followed by an account-type int; the 13-byte head
	/// comes from ProtocolHead.
	/// </summary>
	public class CMD_SERVER_ADDRCS: ProtocolHead
	{
		public Int16 m_szUUID_arraylen;
		public Byte[] m_szUUID;
		public Int32 m_nAccountType;
	
		public CMD_SERVER_ADDRCS()
		{
		}
		
		/// <summary>
		/// The body is packed first, after the 13-byte gap. Len is then set to the full message
		/// size before the head is written, so the head carries the total. On return buffersize is
		/// the head plus the body, e.g. a 10-byte body gives Len 23 and buffersize 23.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			// Offsetting by 13 leaves room for the head, which base.Encode fills in after the body
			// size is known.
			Protocol.TPackBuffer tTPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			tTPackBuffer.PackShort(m_szUUID_arraylen);
			tTPackBuffer.PackByteArray(ref m_szUUID);
			tTPackBuffer.PackInt((int)m_nAccountType);
			buffersize = tTPackBuffer.GetSize();
			// Len is UInt16, so a total above 65535 wraps instead of failing.
			Len = (UInt16)(buffersize + 13);
			int headSize = 13;
			buffersize = buffersize + 13;
			// The head is written at buffer offset 0, not at startIndex, so the head and body are
			// contiguous only when startIndex is 0.
			base.Encode(ref buffer, ref headSize, 0);
		}
	
		/// <summary>
		/// The body is read from startIndex + 13. The return value is the body size alone, while
		/// Len includes the 13 head bytes; e.g. a 10-byte body returns 10 and sets Len to 23.
		/// </summary>
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			m_szUUID_arraylen = tUnpackBuffer.UnPackShort();
			m_szUUID = new byte[(int)m_szUUID_arraylen];
			m_szUUID = (byte[])tUnpackBuffer.UnPackByteArray(m_szUUID_arraylen);
			m_nAccountType = (int)tUnpackBuffer.UnPackInt();
			int num = tUnpackBuffer.GetSize();
			Len = (UInt16)(num + 13);
			int headSize = 13;
			// The head is parsed from offset 0 up to index 13, after the body has been read.
			base.Decode(ref buffer, 0, headSize);
			return num;
		}
	}
	/// <summary>
	/// Reply message whose body is two ints, a counted byte array and a trailing port int.
	/// </summary>
	public class CMD_SERVER_ADDRSC: ProtocolHead
	{
		public Int32 m_nType;
		public Int32 m_nServerId;
		public Int16 m_szServerIp_arraylen;
		public Byte[] m_szServerIp;
		public Int32 m_nPort;
	
		public CMD_SERVER_ADDRSC()
		{
		}
		
		/// <summary>
		/// Same head handling as the other CMD_ messages: body at startIndex + 13, Len set to body
		/// + 13, head written at offset 0.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tTPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			tTPackBuffer.PackInt((int)m_nType);
			tTPackBuffer.PackInt((int)m_nServerId);
			tTPackBuffer.PackShort(m_szServerIp_arraylen);
			tTPackBuffer.PackByteArray(ref m_szServerIp);
			tTPackBuffer.PackInt((int)m_nPort);
			buffersize = tTPackBuffer.GetSize();
			Len = (UInt16)(buffersize + 13);
			int headSize = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref headSize, 0);
		}
	
		/// <summary>
		/// The byte array's count decides where m_nPort is read from, so a mismatched count shifts
		/// the port read.
		/// </summary>
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			m_nType = (int)tUnpackBuffer.UnPackInt();
			m_nServerId = (int)tUnpackBuffer.UnPackInt();
			m_szServerIp_arraylen = tUnpackBuffer.UnPackShort();
			m_szServerIp = new byte[(int)m_szServerIp_arraylen];
			m_szServerIp = (byte[])tUnpackBuffer.UnPackByteArray(m_szServerIp_arraylen);
			m_nPort = (int)tUnpackBuffer.UnPackInt();
			int num = tUnpackBuffer.GetSize();
			Len = (UInt16)(num + 13);
			int headSize = 13;
			base.Decode(ref buffer, 0, headSize);
			return num;
		}
	}
	/// <summary>
	/// Body matches CMD_SERVER_ADDRCS, with a second counted byte array appended at the end.
	/// </summary>
	public class CMD_SERVER_ADDR_EXCS: ProtocolHead
	{
		public Int16 m_szUUID_arraylen;
		public Byte[] m_szUUID;
		public Int32 m_nAccountType;
		public Int16 m_szVer_arraylen;
		public Byte[] m_szVer;
	
		public CMD_SERVER_ADDR_EXCS()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tTPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			tTPackBuffer.PackShort(m_szUUID_arraylen);
			tTPackBuffer.PackByteArray(ref m_szUUID);
			tTPackBuffer.PackInt((int)m_nAccountType);
			// The extra counted array goes after m_nAccountType, so the bytes before it are laid
			// out exactly as in CMD_SERVER_ADDRCS.
			tTPackBuffer.PackShort(m_szVer_arraylen);
			tTPackBuffer.PackByteArray(ref m_szVer);
			buffersize = tTPackBuffer.GetSize();
			Len = (UInt16)(buffersize + 13);
			int headSize = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref headSize, 0);
		}
	
		/// <summary>
		/// The two byte arrays are read in order, each sized by the Int16 count that comes just
		/// before it.
		/// </summary>
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			m_szUUID_arraylen = tUnpackBuffer.UnPackShort();
			m_szUUID = new byte[(int)m_szUUID_arraylen];
			m_szUUID = (byte[])tUnpackBuffer.UnPackByteArray(m_szUUID_arraylen);
			m_nAccountType = (int)tUnpackBuffer.UnPackInt();
			m_szVer_arraylen = tUnpackBuffer.UnPackShort();
			m_szVer = new byte[(int)m_szVer_arraylen];
			m_szVer = (byte[])tUnpackBuffer.UnPackByteArray(m_szVer_arraylen);
			int num = tUnpackBuffer.GetSize();
			Len = (UInt16)(num + 13);
			int headSize = 13;
			base.Decode(ref buffer, 0, headSize);
			return num;
		}
	}
	/// <summary>
	/// Body layout is identical to CMD_SERVER_ADDRSC, field by field, so the same body bytes decode
	/// into either class.
	/// </summary>
	public class CMD_SERVER_ADDR_EXSC: ProtocolHead
	{
		public Int32 m_nType;
		public Int32 m_nServerId;
		public Int16 m_szServerIp_arraylen;
		public Byte[] m_szServerIp;
		public Int32 m_nPort;
	
		public CMD_SERVER_ADDR_EXSC()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tTPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			tTPackBuffer.PackInt((int)m_nType);
			tTPackBuffer.PackInt((int)m_nServerId);
			tTPackBuffer.PackShort(m_szServerIp_arraylen);
			tTPackBuffer.PackByteArray(ref m_szServerIp);
			tTPackBuffer.PackInt((int)m_nPort);
			buffersize = tTPackBuffer.GetSize();
			Len = (UInt16)(buffersize + 13);
			int headSize = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref headSize, 0);
		}
	
		/// <summary>
		/// The return value excludes the head; Len holds the body plus 13.
		/// </summary>
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			m_nType = (int)tUnpackBuffer.UnPackInt();
			m_nServerId = (int)tUnpackBuffer.UnPackInt();
			m_szServerIp_arraylen = tUnpackBuffer.UnPackShort();
			m_szServerIp = new byte[(int)m_szServerIp_arraylen];
			m_szServerIp = (byte[])tUnpackBuffer.UnPackByteArray(m_szServerIp_arraylen);
			m_nPort = (int)tUnpackBuffer.UnPackInt();
			int num = tUnpackBuffer.GetSize();
			Len = (UInt16)(num + 13);
			int headSize = 13;
			base.Decode(ref buffer, 0, headSize);
			return num;
		}
	}
	/// <summary>
	/// Login request body mixing field widths: three counted byte arrays, an account-type int, a
	/// 64-bit session id, a time-zone int and a single trailing byte.
	/// </summary>
	public class CMD_ALOGINCS: ProtocolHead
	{
		public Int16 m_szUUID_arraylen;
		public Byte[] m_szUUID;
		public Int32 m_nAccountType;
		public Int16 m_szTicket_arraylen;
		public Byte[] m_szTicket;
		public Int16 m_szVerion_arraylen;
		public Byte[] m_szVerion;
		public UInt64 m_uSessionID;
		public Int32 m_nTimeZone;
		public Byte m_bTopLevel;
	
		public CMD_ALOGINCS()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tTPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			tTPackBuffer.PackShort(m_szUUID_arraylen);
			tTPackBuffer.PackByteArray(ref m_szUUID);
			tTPackBuffer.PackInt((int)m_nAccountType);
			tTPackBuffer.PackShort(m_szTicket_arraylen);
			tTPackBuffer.PackByteArray(ref m_szTicket);
			tTPackBuffer.PackShort(m_szVerion_arraylen);
			tTPackBuffer.PackByteArray(ref m_szVerion);
			// The UInt64 session id is reinterpreted as long for packing and cast back to ulong in
			// Decode, so every 64-bit value round-trips.
			tTPackBuffer.PackInt64((long)m_uSessionID);
			tTPackBuffer.PackInt((int)m_nTimeZone);
			// The flag is packed as one raw byte, so it adds one byte to the body size rather than
			// an int's width.
			tTPackBuffer.PackByte(m_bTopLevel);
			buffersize = tTPackBuffer.GetSize();
			Len = (UInt16)(buffersize + 13);
			int headSize = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref headSize, 0);
		}
	
		/// <summary>
		/// Reads the three counted arrays, then the 64-bit id, the int and the byte, in Encode's
		/// order. Any width change on one side must be made on the other as well.
		/// </summary>
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			m_szUUID_arraylen = tUnpackBuffer.UnPackShort();
			m_szUUID = new byte[(int)m_szUUID_arraylen];
			m_szUUID = (byte[])tUnpackBuffer.UnPackByteArray(m_szUUID_arraylen);
			m_nAccountType = (int)tUnpackBuffer.UnPackInt();
			m_szTicket_arraylen = tUnpackBuffer.UnPackShort();
			m_szTicket = new byte[(int)m_szTicket_arraylen];
			m_szTicket = (byte[])tUnpackBuffer.UnPackByteArray(m_szTicket_arraylen);
			m_szVerion_arraylen = tUnpackBuffer.UnPackShort();
			m_szVerion = new byte[(int)m_szVerion_arraylen];
			m_szVerion = (byte[])tUnpackBuffer.UnPackByteArray(m_szVerion_arraylen);
			m_uSessionID = (ulong)tUnpackBuffer.UnPackInt64();
			m_nTimeZone = (int)tUnpackBuffer.UnPackInt();
			m_bTopLevel = tUnpackBuffer.UnPackByte();
			int num = tUnpackBuffer.GetSize();
			Len = (UInt16)(num + 13);
			int headSize = 13;
			base.Decode(ref buffer, 0, headSize);
			return num;
		}
	}
	/// <summary>
	/// Login reply carrying two Int16 codes, three counted byte arrays, a session id, three ints
	/// and a ThirdAccount array.
	/// </summary>
	public class CMD_ALOGINSC: ProtocolHead
	{
		public Int16 m_nResult;
		public Int16 m_nReload;
		public Int16 m_szKey_arraylen;
		public Byte[] m_szKey;
		public Int16 m_szIV_arraylen;
		public Byte[] m_szIV;
		public Int16 m_szLoginMsg_arraylen;
		public Byte[] m_szLoginMsg;
		public UInt64 m_uSessionID;
		public Int32 m_nOneSideCount;
		public UInt32 m_nTime;
		public UInt32 m_uForbidLeftTime;
		public Int16 m_stThirdAccount_arraylen;
		public ThirdAccount[] m_stThirdAccount;
	
		public CMD_ALOGINSC()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tTPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			// These two fields are already Int16 and are packed with PackShort, unlike the scalars
			// in the other records, which are widened to int.
			tTPackBuffer.PackShort(m_nResult);
			tTPackBuffer.PackShort(m_nReload);
			tTPackBuffer.PackShort(m_szKey_arraylen);
			tTPackBuffer.PackByteArray(ref m_szKey);
			tTPackBuffer.PackShort(m_szIV_arraylen);
			tTPackBuffer.PackByteArray(ref m_szIV);
			tTPackBuffer.PackShort(m_szLoginMsg_arraylen);
			tTPackBuffer.PackByteArray(ref m_szLoginMsg);
			tTPackBuffer.PackInt64((long)m_uSessionID);
			tTPackBuffer.PackInt((int)m_nOneSideCount);
			tTPackBuffer.PackInt((int)m_nTime);
			tTPackBuffer.PackInt((int)m_uForbidLeftTime);
			tTPackBuffer.PackShort(m_stThirdAccount_arraylen);
			// Each ThirdAccount is encoded at the running position with the capacity left. Its
			// reported size advances the parent, so the accounts are packed back to back after the
			// count.
			for (int i = 0; i < (int)m_stThirdAccount_arraylen; i++)
			{
				ThirdAccount thirdAccount = m_stThirdAccount[i];
				int currentPosition = tTPackBuffer.GetCurrentPosition();
				int buffSize = buffersize - tTPackBuffer.GetSize();
				thirdAccount.Encode(ref buffer, ref buffSize, currentPosition);
				tTPackBuffer.SetPointOffset(buffSize);
			}
			// The body size includes every nested account, and Len below is derived from that
			// total plus 13.
			buffersize = tTPackBuffer.GetSize();
			Len = (UInt16)(buffersize + 13);
			int headSize = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref headSize, 0);
		}
	
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			m_nResult = tUnpackBuffer.UnPackShort();
			m_nReload = tUnpackBuffer.UnPackShort();
			m_szKey_arraylen = tUnpackBuffer.UnPackShort();
			m_szKey = new byte[(int)m_szKey_arraylen];
			m_szKey = (byte[])tUnpackBuffer.UnPackByteArray(m_szKey_arraylen);
			m_szIV_arraylen = tUnpackBuffer.UnPackShort();
			m_szIV = new byte[(int)m_szIV_arraylen];
			m_szIV = (byte[])tUnpackBuffer.UnPackByteArray(m_szIV_arraylen);
			m_szLoginMsg_arraylen = tUnpackBuffer.UnPackShort();
			m_szLoginMsg = new byte[(int)m_szLoginMsg_arraylen];
			m_szLoginMsg = (byte[])tUnpackBuffer.UnPackByteArray(m_szLoginMsg_arraylen);
			m_uSessionID = (ulong)tUnpackBuffer.UnPackInt64();
			m_nOneSideCount = (int)tUnpackBuffer.UnPackInt();
			m_nTime = (uint)tUnpackBuffer.UnPackInt();
			m_uForbidLeftTime = (uint)tUnpackBuffer.UnPackInt();
			m_stThirdAccount_arraylen = tUnpackBuffer.UnPackShort();
			// The array length comes from the decoded count; a negative count throws
			// OverflowException here, and zero leaves an empty array.
			m_stThirdAccount = new ThirdAccount[(int)m_stThirdAccount_arraylen];
			for (int i = 0; i < (int)m_stThirdAccount_arraylen; i++)
			{
				int currentPosition = tUnpackBuffer.GetCurrentPosition();
				ThirdAccount thirdAccount = new ThirdAccount();
				// All accounts share tailIndex as the end bound, and each one starts where the
				// previous one stopped.
				int pointOffset = thirdAccount.Decode(ref buffer, currentPosition, tailIndex);
				tUnpackBuffer.SetPointOffset(pointOffset);
				m_stThirdAccount[i] = thirdAccount;
			}
			int num = tUnpackBuffer.GetSize();
			Len = (UInt16)(num + 13);
			int headSize = 13;
			base.Decode(ref buffer, 0, headSize);
			return num;
		}
	}
	/// <summary>
	/// Message whose body is a single Int32 after the 13-byte head.
	/// </summary>
	public class CMD_KICK_OFF_BY_ANOTHERSC: ProtocolHead
	{
		public Int32 m_reserve;
	
		public CMD_KICK_OFF_BY_ANOTHERSC()
		{
		}
		
		/// <summary>
		/// If PackInt writes 4 bytes, the body is 4 bytes, Len becomes 17, and buffersize returns
		/// 17.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tTPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			tTPackBuffer.PackInt((int)m_reserve);
			buffersize = tTPackBuffer.GetSize();
			Len = (UInt16)(buffersize + 13);
			int headSize = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref headSize, 0);
		}
	
		/// <summary>
		/// Returns only the body size; Len is set to that size plus 13 before the head is parsed
		/// from offset 0.
		/// </summary>
		public override Int32 Decode(ref byte[] buffer, Int32 startIndex, Int32 tailIndex)
		{
			Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			m_reserve = (int)tUnpackBuffer.UnPackInt();
			int num = tUnpackBuffer.GetSize();
			Len = (UInt16)(num + 13);
			int headSize = 13;
			base.Decode(ref buffer, 0, headSize);
			return num;
		}
	}
}
