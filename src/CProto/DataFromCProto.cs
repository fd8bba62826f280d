/*
 * Defines message records that write themselves field by field into a shared byte buffer through
 * Protocol.TPackBuffer and read themselves back through Protocol.TUnpackBuffer. Each class pairs
 * an Encode method with a Decode method. Encode writes at startIndex and reports the bytes it
 * wrote back through buffersize. Decode reads from startIndex, stays bounded by tailIndex, and
 * returns the size its unpacker reports. A variable-length list goes out as a short count taken
 * from its _arraylen field, followed by its elements. Nested records are encoded or decoded in
 * place at the outer cursor. No field tags are written, so the call order alone fixes the layout,
 * and each Encode and Decode must stay in step.
 */
namespace CProto 
{


	/// <summary>
	/// Carries plain ints, one BattleFieldBuffData, a RewardItem list, an int list, a
	/// length-prefixed byte name, and two further record lists. BattleFieldSyncData holds a list of
	/// these, so the wire size of each instance varies with its contents.
	/// </summary>
	public class BattleFieldFightPointData
	{
		public int m_nId;
		public int m_nIdx;
		public int m_nPreIdx;
		public int m_nType;
		public int m_nPos;
		public int m_nFlag;
		public int m_nRewardType;
		public int m_nRewardFlag;
		/// <summary>
		/// Always encoded, with no presence flag, so Encode calls into it unconditionally and it
		/// must be set first. Decode always replaces it with a fresh instance.
		/// </summary>
		public BattleFieldBuffData m_nRewardBuff;
		/// <summary>
		/// Count written on the wire for m_nRewardItem. Encode loops to this value rather than to
		/// the array's Length, so the count must not exceed the array length. Decode sizes the
		/// array from it.
		/// </summary>
		public short m_nRewardItem_arraylen;
		public RewardItem[] m_nRewardItem;
		public int m_nEnemyType;
		public short m_szEnemyMonId_arraylen;
		public int[] m_szEnemyMonId;
		public int m_nEnemyRoleId;
		public int m_nEnemyRoleBaseId;
		public int m_nEnemyRoleLV;
		public int m_nEnemyScore;
		/// <summary>
		/// Sent as its own short ahead of the name bytes. Decode reads exactly this many bytes
		/// back. If it differs from m_szEnemyRoleName's length, every field after the name is read
		/// from the wrong offset.
		/// </summary>
		public short m_szEnemyRoleName_arraylen;
		public byte[] m_szEnemyRoleName;
		public short m_listMersCast_arraylen;
		public MercenarySyncData[] m_listMersCast;
		public short m_listEnmeyStatus_arraylen;
		public BattleFieldMerData[] m_listEnmeyStatus;

		public BattleFieldFightPointData ()
		{
		}

		/// <summary>
		/// Writes every field in declaration order, starting at startIndex. On entry, buffersize is
		/// the value handed to the packer's constructor. For a nested record, that is the parent's
		/// buffersize minus what the parent has written. On return, buffersize holds this record's
		/// GetSize.
		/// </summary>
		public void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer o = new Protocol.TPackBuffer (ref buffer, buffersize, startIndex);
			o.PackInt (m_nId);
			o.PackInt (m_nIdx);
			o.PackInt (m_nPreIdx);
			o.PackInt (m_nType);
			o.PackInt (m_nPos);
			o.PackInt (m_nFlag);
			o.PackInt (m_nRewardType);
			o.PackInt (m_nRewardFlag);

			// Nested-record pattern used throughout this file. s1 is the outer packer's current
			// position, and s2 is the size left, e.g. 100 minus 32 already written gives 68. The
			// nested Encode overwrites s2 with its own GetSize. SetPointOffset(s2) then advances
			// the outer packer by that count, so the next PackShort lands after the buff's bytes.
			int s1, s2;
			s1 = o.GetCurrentPosition ();
			s2 = buffersize - o.GetSize ();
			m_nRewardBuff.Encode (ref buffer, ref s2, s1);
			o.SetPointOffset (s2);

			// Count first, then each RewardItem encoded in place with the same position and
			// remaining-size handoff used for the buff.
			o.PackShort (m_nRewardItem_arraylen);
			for (int i = 0; i < m_nRewardItem_arraylen; i++) {
				RewardItem item = m_nRewardItem [i];
				int s3, s4;
				s3 = o.GetCurrentPosition ();
				s4 = buffersize - o.GetSize ();
				item.Encode (ref buffer, ref s4, s3);
				o.SetPointOffset (s4);
			}

			o.PackInt (m_nEnemyType);
			// Plain int list, so the outer packer writes each element itself and no size handoff
			// is needed.
			o.PackShort (m_szEnemyMonId_arraylen);
			for (int i = 0; i < m_szEnemyMonId_arraylen; i++) {
				o.PackInt (m_szEnemyMonId [i]);
			}
			o.PackInt (m_nEnemyRoleId);
			o.PackInt (m_nEnemyRoleBaseId);
			o.PackInt (m_nEnemyRoleLV);
			o.PackInt (m_nEnemyScore);
			// The length goes out as a separate short, and PackByteArray receives the whole array.
			// The short and the array length must agree for Decode's UnPackByteArray(len) to take
			// back the same bytes.
			o.PackShort (m_szEnemyRoleName_arraylen);
			o.PackByteArray (ref m_szEnemyRoleName);
			o.PackShort (m_listMersCast_arraylen);
			// Each MercenarySyncData gets a freshly computed remaining size, because the previous
			// items have already shrunk the room left.
			for (int i = 0; i < m_listMersCast_arraylen; i++) {
				MercenarySyncData item = m_listMersCast [i];
				int s5, s6;
				s5 = o.GetCurrentPosition ();
				s6 = buffersize - o.GetSize ();
				item.Encode (ref buffer, ref s6, s5);
				o.SetPointOffset (s6);
			}
			o.PackShort (m_listEnmeyStatus_arraylen);
			for (int i = 0; i < m_listEnmeyStatus_arraylen; i++) {
				BattleFieldMerData item = m_listEnmeyStatus [i];
				int s7, s8;
				s7 = o.GetCurrentPosition ();
				s8 = buffersize - o.GetSize ();
				item.Encode (ref buffer, ref s8, s7);
				o.SetPointOffset (s8);
			}
			
			// This reassignment is what a parent reads back through its s2. Without it, the parent
			// would get its own remaining-size value back and advance its cursor by the wrong
			// amount.
			buffersize = o.GetSize ();
		}

		/// <summary>
		/// Reads fields in exactly the order Encode wrote them. tailIndex is passed unchanged to
		/// every nested Decode, so all reads stay bounded by the end of the enclosing message. The
		/// returned GetSize is what a parent hands to SetPointOffset to skip this record.
		/// </summary>
		public int Decode (ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer i = new Protocol.TUnpackBuffer (ref buffer, startIndex, tailIndex);
			m_nId = i.UnPackInt ();
			m_nIdx = i.UnPackInt ();
			m_nPreIdx = i.UnPackInt ();
			m_nType = i.UnPackInt ();
			m_nPos = i.UnPackInt ();
			m_nFlag = i.UnPackInt ();
			m_nRewardType = i.UnPackInt ();
			m_nRewardFlag = i.UnPackInt ();
			// Always created anew, replacing whatever the field held, since Encode later requires
			// it to be non-null.
			m_nRewardBuff = new BattleFieldBuffData ();
			int s1;
			// The nested decode starts at the outer unpacker's current position. The size it
			// returns is handed to SetPointOffset, so the following UnPackShort reads the bytes
			// right after the buff.
			s1 = i.GetCurrentPosition ();
			int s2;
			s2 = m_nRewardBuff.Decode (ref buffer, s1, tailIndex);
			i.SetPointOffset (s2);
			m_nRewardItem_arraylen = i.UnPackShort ();
			// Array length comes straight from the wire count. Zero gives an empty array, not
			// null. A negative short makes the allocation throw OverflowException before any item
			// is read.
			m_nRewardItem = new RewardItem[m_nRewardItem_arraylen];
			for (int a = 0; a < m_nRewardItem_arraylen; a++) {
				int s3;
				s3 = i.GetCurrentPosition ();
				// A fresh RewardItem per slot. Items are decoded strictly in sequence because each
				// one starts where the size returned by the previous one left the cursor.
				RewardItem item = new RewardItem ();
				int s4;
				s4 = item.Decode (ref buffer, s3, tailIndex);
				i.SetPointOffset (s4);
				m_nRewardItem [a] = item;
			}
			m_nEnemyType = i.UnPackInt ();
			m_szEnemyMonId_arraylen = i.UnPackShort ();
			m_szEnemyMonId = new int[m_szEnemyMonId_arraylen];
			for (int b = 0; b < m_szEnemyMonId_arraylen; b++) {
				m_szEnemyMonId [b] = i.UnPackInt ();
			}
			m_nEnemyRoleId = i.UnPackInt ();
			m_nEnemyRoleBaseId = i.UnPackInt ();
			m_nEnemyRoleLV = i.UnPackInt ();
			m_nEnemyScore = i.UnPackInt ();
			// Reads the short written before the name, then takes exactly that many bytes for the
			// name.
			m_szEnemyRoleName_arraylen = i.UnPackShort ();
			m_szEnemyRoleName = new byte[m_szEnemyRoleName_arraylen];
			m_szEnemyRoleName = i.UnPackByteArray (m_szEnemyRoleName_arraylen);
			m_listMersCast_arraylen = i.UnPackShort ();
			m_listMersCast = new MercenarySyncData[m_listMersCast_arraylen];
			for (int c = 0; c < m_listMersCast_arraylen; c++) {
				int s5;
				s5 = i.GetCurrentPosition ();
				MercenarySyncData item = new MercenarySyncData ();
				int s6;
				s6 = item.Decode (ref buffer, s5, tailIndex);
				i.SetPointOffset (s6);
				m_listMersCast [c] = item;
			}
			// The last list in the record. After it, the unpacker's size covers everything from
			// startIndex through the final BattleFieldMerData.
			m_listEnmeyStatus_arraylen = i.UnPackShort ();
			m_listEnmeyStatus = new BattleFieldMerData[m_listEnmeyStatus_arraylen];
			for (int d = 0; d < m_listEnmeyStatus_arraylen; d++) {
				int s7;
				s7 = i.GetCurrentPosition ();
				BattleFieldMerData item = new BattleFieldMerData ();
				int s8;
				s8 = item.Decode (ref buffer, s7, tailIndex);
				i.SetPointOffset (s8);
				m_listEnmeyStatus [d] = item;
			}
			
			int size = i.GetSize ();
			return size;
		}

	}
	
	/// <summary>
	/// Two int lists, each sent as its own short count followed by its values. Nothing in the code
	/// ties the two counts together, so they may differ.
	/// </summary>
	public class CampSyncData
	{
		public short m_szBuildingIDs_arraylen;
		public int[] m_szBuildingIDs;
		public short m_szBuildingLevels_arraylen;
		public int[] m_szBuildingLevels;

		public CampSyncData ()
		{
		}

		/// <summary>
		/// Only plain ints are packed, so the packer tracks its own position without any nested
		/// size handoff.
		/// </summary>
		public void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer o = new Protocol.TPackBuffer (ref buffer, buffersize, startIndex);
			o.PackShort (m_szBuildingIDs_arraylen);
			for (int i = 0; i < m_szBuildingIDs_arraylen; i++) {
				o.PackInt (m_szBuildingIDs [i]);
			}
			o.PackShort (m_szBuildingLevels_arraylen);
			for (int i = 0; i < m_szBuildingLevels_arraylen; i++) {
				o.PackInt (m_szBuildingLevels [i]);
			}
			
			buffersize = o.GetSize ();
		}

		/// <summary>
		/// Each array is allocated from its wire count before its values are read. A count of zero
		/// yields an empty array rather than null.
		/// </summary>
		public int Decode (ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer i = new Protocol.TUnpackBuffer (ref buffer, startIndex, tailIndex);
			m_szBuildingIDs_arraylen = i.UnPackShort ();
			m_szBuildingIDs = new int[m_szBuildingIDs_arraylen];
			for (int a = 0; a < m_szBuildingIDs_arraylen; a++) {
				m_szBuildingIDs [a] = i.UnPackInt ();
			}
			m_szBuildingLevels_arraylen = i.UnPackShort ();
			m_szBuildingLevels = new int[m_szBuildingLevels_arraylen];
			for (int b = 0; b < m_szBuildingLevels_arraylen; b++) {
				m_szBuildingLevels [b] = i.UnPackInt ();
			}
			
			int size = i.GetSize ();
			return size;
		}

	}

	/// <summary>
	/// A list of nested QuestCliInfo records followed by a plain int list. The records come first
	/// on the wire, and Decode expects that order.
	/// </summary>
	public class QuestSyncData
	{
		public short m_stQuestData_arraylen;
		public QuestCliInfo[] m_stQuestData;
		public short m_stQuestOverList_arraylen;
		public int[] m_stQuestOverList;

		public QuestSyncData ()
		{
		}

		/// <summary>
		/// Each QuestCliInfo receives the outer buffer, the current position and the remaining
		/// size. The size it reports moves the outer packer forward before the next item is
		/// written.
		/// </summary>
		public void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer o = new Protocol.TPackBuffer (ref buffer, buffersize, startIndex);
			o.PackShort (m_stQuestData_arraylen);
			for (int i = 0; i < m_stQuestData_arraylen; i++) {
				QuestCliInfo item = m_stQuestData [i];
				int s1, s2;
				s1 = o.GetCurrentPosition ();
				s2 = buffersize - o.GetSize ();
				item.Encode (ref buffer, ref s2, s1);
				o.SetPointOffset (s2);
			}
			// Written after the last nested record, so the int list starts at the offset set by
			// the final SetPointOffset.
			o.PackShort (m_stQuestOverList_arraylen);
			for (int i = 0; i < m_stQuestOverList_arraylen; i++) {
				o.PackInt (m_stQuestOverList [i]);
			}
			
			buffersize = o.GetSize ();
		}

		/// <summary>
		/// Mirrors Encode. Nested records are read one by one from the current position, and the
		/// plain ints follow directly after them.
		/// </summary>
		public int Decode (ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer i = new Protocol.TUnpackBuffer (ref buffer, startIndex, tailIndex);
			m_stQuestData_arraylen = i.UnPackShort ();
			m_stQuestData = new QuestCliInfo[m_stQuestData_arraylen];
			for (int a = 0; a < m_stQuestData_arraylen; a++) {
				int s1;
				s1 = i.GetCurrentPosition ();
				QuestCliInfo item = new QuestCliInfo ();
				int s2;
				s2 = item.Decode (ref buffer, s1, tailIndex);
				i.SetPointOffset (s2);
				m_stQuestData [a] = item;
			}
			m_stQuestOverList_arraylen = i.UnPackShort ();
			m_stQuestOverList = new int[m_stQuestOverList_arraylen];
			for (int b = 0; b < m_stQuestOverList_arraylen; b++) {
				m_stQuestOverList [b] = i.UnPackInt ();
			}
			
			int size = i.GetSize ();
			return size;
		}

	}

	/// <summary>
	/// Five values with no lists or nested records. Encode and Decode are straight sequences of
	/// single packs and unpacks.
	/// </summary>
	public class SignInSyncData
	{
		public int m_nSignAllNum;
		public int m_nSignMonthNum;
		public int m_nSignDayNum;
		public int m_nCurSignMonth;
		public uint m_nNextSignTime;

		public SignInSyncData ()
		{
		}

		public void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer o = new Protocol.TPackBuffer (ref buffer, buffersize, startIndex);
			o.PackInt (m_nSignAllNum);
			o.PackInt (m_nSignMonthNum);
			o.PackInt (m_nSignDayNum);
			o.PackInt (m_nCurSignMonth);
			// The uint is reinterpreted as an int for packing. In the default unchecked context,
			// 3000000000 travels as -1294967296, and the (uint) cast in Decode restores
			// 3000000000.
			o.PackInt ((int)m_nNextSignTime);
			
			buffersize = o.GetSize ();
		}

		public int Decode (ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer i = new Protocol.TUnpackBuffer (ref buffer, startIndex, tailIndex);
			m_nSignAllNum = i.UnPackInt ();
			m_nSignMonthNum = i.UnPackInt ();
			m_nSignDayNum = i.UnPackInt ();
			m_nCurSignMonth = i.UnPackInt ();
			// Reverses the Encode cast bit for bit, so no unsigned value is lost across the trip.
			m_nNextSignTime = (uint)i.UnPackInt ();
			
			int size = i.GetSize ();
			return size;
		}

	}

	/// <summary>
	/// Three unsigned values and a signed cost, followed by a RandShopItem list. The unsigned
	/// fields go through int casts on both sides.
	/// </summary>
	public class RandShopSyncData
	{
		public uint m_uShopIndex;
		public uint m_uNextRefreshTime;
		public uint m_uRefreshTimes;
		public int m_nRefreshCost;
		public short m_stItems_arraylen;
		public RandShopItem[] m_stItems;

		public RandShopSyncData ()
		{
		}

		public void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer o = new Protocol.TPackBuffer (ref buffer, buffersize, startIndex);
			// Same uint-to-int reinterpretation as the other unsigned fields, applied to each of
			// the first three values.
			o.PackInt ((int)m_uShopIndex);
			o.PackInt ((int)m_uNextRefreshTime);
			o.PackInt ((int)m_uRefreshTimes);
			o.PackInt (m_nRefreshCost);
			o.PackShort (m_stItems_arraylen);
			// The loop bound is m_stItems_arraylen, not m_stItems.Length. A count larger than the
			// array throws IndexOutOfRangeException, and a smaller one leaves the trailing items
			// out of the message.
			for (int i = 0; i < m_stItems_arraylen; i++) {
				RandShopItem item = m_stItems [i];
				int s1, s2;
				s1 = o.GetCurrentPosition ();
				s2 = buffersize - o.GetSize ();
				item.Encode (ref buffer, ref s2, s1);
				o.SetPointOffset (s2);
			}
			
			buffersize = o.GetSize ();
		}

		/// <summary>
		/// Reads the four scalars, then the count, then each RandShopItem from wherever the
		/// previous item left the cursor.
		/// </summary>
		public int Decode (ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer i = new Protocol.TUnpackBuffer (ref buffer, startIndex, tailIndex);
			m_uShopIndex = (uint)i.UnPackInt ();
			m_uNextRefreshTime = (uint)i.UnPackInt ();
			m_uRefreshTimes = (uint)i.UnPackInt ();
			m_nRefreshCost = i.UnPackInt ();
			m_stItems_arraylen = i.UnPackShort ();
			m_stItems = new RandShopItem[m_stItems_arraylen];
			for (int a = 0; a < m_stItems_arraylen; a++) {
				int s1;
				s1 = i.GetCurrentPosition ();
				RandShopItem item = new RandShopItem ();
				int s2;
				s2 = item.Decode (ref buffer, s1, tailIndex);
				i.SetPointOffset (s2);
				m_stItems [a] = item;
			}
			
			int size = i.GetSize ();
			return size;
		}

	}

	/// <summary>
	/// Four ints with no lists, read back in the same order they are written.
	/// </summary>
	public class TravellerBarSyncData
	{
		public int m_nCoinTime;
		public int m_nCoinBuyNum;
		public int m_nCrystalTime;
		public int m_nCrystalBuyNum;

		public TravellerBarSyncData ()
		{
		}

		public void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer o = new Protocol.TPackBuffer (ref buffer, buffersize, startIndex);
			o.PackInt (m_nCoinTime);
			o.PackInt (m_nCoinBuyNum);
			o.PackInt (m_nCrystalTime);
			o.PackInt (m_nCrystalBuyNum);
			
			buffersize = o.GetSize ();
		}

		public int Decode (ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer i = new Protocol.TUnpackBuffer (ref buffer, startIndex, tailIndex);
			m_nCoinTime = i.UnPackInt ();
			m_nCoinBuyNum = i.UnPackInt ();
			m_nCrystalTime = i.UnPackInt ();
			m_nCrystalBuyNum = i.UnPackInt ();
			
			int size = i.GetSize ();
			return size;
		}

	}

	/// <summary>
	/// A uint followed by a length-prefixed byte array. MapSyncData encodes and decodes lists of
	/// these as nested records.
	/// </summary>
	public class RoleName
	{
		public uint m_nGuid;
		public short m_rgName_arraylen;
		public byte[] m_rgName;

		public RoleName ()
		{
		}

		public void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer o = new Protocol.TPackBuffer (ref buffer, buffersize, startIndex);
			// Cast to int for packing and cast back in Decode, so values above int.MaxValue keep
			// their bits.
			o.PackInt ((int)m_nGuid);
			o.PackShort (m_rgName_arraylen);
			// Packs the bytes after the separate short count. That count must match m_rgName's
			// length for Decode to stop at the right byte.
			o.PackByteArray (ref m_rgName);
			
			buffersize = o.GetSize ();
		}

		public int Decode (ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer i = new Protocol.TUnpackBuffer (ref buffer, startIndex, tailIndex);
			m_nGuid = (uint)i.UnPackInt ();
			m_rgName_arraylen = i.UnPackShort ();
			m_rgName = new byte[m_rgName_arraylen];
			m_rgName = i.UnPackByteArray (m_rgName_arraylen);
			
			int size = i.GetSize ();
			return size;
		}

	}

	/// <summary>
	/// Two values on the wire. The second is a uint carried through int casts on both sides.
	/// </summary>
	public class LostResLevelData
	{
		public int m_nLevelID;
		public uint m_nEnemyGuid;

		public LostResLevelData ()
		{
		}

		public void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer o = new Protocol.TPackBuffer (ref buffer, buffersize, startIndex);
			o.PackInt (m_nLevelID);
			o.PackInt ((int)m_nEnemyGuid);
			
			buffersize = o.GetSize ();
		}

		public int Decode (ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer i = new Protocol.TUnpackBuffer (ref buffer, startIndex, tailIndex);
			m_nLevelID = i.UnPackInt ();
			m_nEnemyGuid = (uint)i.UnPackInt ();
			
			int size = i.GetSize ();
			return size;
		}

	}

	/// <summary>
	/// Three lists of nested records written back to back, each with its own short count, in the
	/// order MapMainlandStruct, LostResLevelData, RoleName.
	/// </summary>
	public class MapSyncData
	{
		public short m_rgMainlandStruct_arraylen;
		public MapMainlandStruct[] m_rgMainlandStruct;
		public short m_rgResLevelLostRec_arraylen;
		public LostResLevelData[] m_rgResLevelLostRec;
		public short m_rgEnemyNames_arraylen;
		public RoleName[] m_rgEnemyNames;

		public MapSyncData ()
		{
		}

		public void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer o = new Protocol.TPackBuffer (ref buffer, buffersize, startIndex);
			o.PackShort (m_rgMainlandStruct_arraylen);
			for (int i = 0; i < m_rgMainlandStruct_arraylen; i++) {
				MapMainlandStruct item = m_rgMainlandStruct [i];
				int s1, s2;
				s1 = o.GetCurrentPosition ();
				// Recomputed for every item from the outer packer's current GetSize, so each
				// nested record is given less room than the one before it.
				s2 = buffersize - o.GetSize ();
				item.Encode (ref buffer, ref s2, s1);
				o.SetPointOffset (s2);
			}
			o.PackShort (m_rgResLevelLostRec_arraylen);
			for (int i = 0; i < m_rgResLevelLostRec_arraylen; i++) {
				LostResLevelData item = m_rgResLevelLostRec [i];
				int s3, s4;
				s3 = o.GetCurrentPosition ();
				s4 = buffersize - o.GetSize ();
				item.Encode (ref buffer, ref s4, s3);
				o.SetPointOffset (s4);
			}
			o.PackShort (m_rgEnemyNames_arraylen);
			for (int i = 0; i < m_rgEnemyNames_arraylen; i++) {
				RoleName item = m_rgEnemyNames [i];
				int s5, s6;
				s5 = o.GetCurrentPosition ();
				s6 = buffersize - o.GetSize ();
				item.Encode (ref buffer, ref s6, s5);
				o.SetPointOffset (s6);
			}
			
			buffersize = o.GetSize ();
		}

		/// <summary>
		/// Decodes the three lists in Encode's order. Every item reads from the current position
		/// and reports its size back before the next one starts.
		/// </summary>
		public int Decode (ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer i = new Protocol.TUnpackBuffer (ref buffer, startIndex, tailIndex);
			m_rgMainlandStruct_arraylen = i.UnPackShort ();
			m_rgMainlandStruct = new MapMainlandStruct[m_rgMainlandStruct_arraylen];
			for (int a = 0; a < m_rgMainlandStruct_arraylen; a++) {
				int s1;
				s1 = i.GetCurrentPosition ();
				MapMainlandStruct item = new MapMainlandStruct ();
				int s2;
				s2 = item.Decode (ref buffer, s1, tailIndex);
				i.SetPointOffset (s2);
				m_rgMainlandStruct [a] = item;
			}
			m_rgResLevelLostRec_arraylen = i.UnPackShort ();
			m_rgResLevelLostRec = new LostResLevelData[m_rgResLevelLostRec_arraylen];
			for (int b = 0; b < m_rgResLevelLostRec_arraylen; b++) {
				int s3;
				s3 = i.GetCurrentPosition ();
				LostResLevelData item = new LostResLevelData ();
				int s4;
				s4 = item.Decode (ref buffer, s3, tailIndex);
				i.SetPointOffset (s4);
				m_rgResLevelLostRec [b] = item;
			}
			m_rgEnemyNames_arraylen = i.UnPackShort ();
			m_rgEnemyNames = new RoleName[m_rgEnemyNames_arraylen];
			for (int c = 0; c < m_rgEnemyNames_arraylen; c++) {
				int s5;
				s5 = i.GetCurrentPosition ();
				RoleName item = new RoleName ();
				int s6;
				s6 = item.Decode (ref buffer, s5, tailIndex);
				i.SetPointOffset (s6);
				m_rgEnemyNames [c] = item;
			}
			
			int size = i.GetSize ();
			return size;
		}

	}

	/// <summary>
	/// A single int list: the short count, then the values.
	/// </summary>
	public class GuideSyncData
	{
		public short m_rgFinishedGuides_arraylen;
		public int[] m_rgFinishedGuides;

		public GuideSyncData ()
		{
		}

		public void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer o = new Protocol.TPackBuffer (ref buffer, buffersize, startIndex);
			o.PackShort (m_rgFinishedGuides_arraylen);
			for (int i = 0; i < m_rgFinishedGuides_arraylen; i++) {
				o.PackInt (m_rgFinishedGuides [i]);
			}
			
			buffersize = o.GetSize ();
		}

		public int Decode (ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer i = new Protocol.TUnpackBuffer (ref buffer, startIndex, tailIndex);
			m_rgFinishedGuides_arraylen = i.UnPackShort ();
			m_rgFinishedGuides = new int[m_rgFinishedGuides_arraylen];
			for (int a = 0; a < m_rgFinishedGuides_arraylen; a++) {
				m_rgFinishedGuides [a] = i.UnPackInt ();
			}
			
			int size = i.GetSize ();
			return size;
		}

	}

	/// <summary>
	/// A 64-bit value followed by two nested record lists, ResBuildingItem and then RewardItem.
	/// </summary>
	public class ResourceSyncData
	{
		public ulong m_ulLastUpdateTime;
		public short m_rgResItem_arraylen;
		public ResBuildingItem[] m_rgResItem;
		public short m_rgResOverflow_arraylen;
		public RewardItem[] m_rgResOverflow;

		public ResourceSyncData ()
		{
		}

		public void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer o = new Protocol.TPackBuffer (ref buffer, buffersize, startIndex);
			// A ulong packed through PackInt64 with a long cast. Values above long.MaxValue keep
			// their bits and are restored by the (ulong) cast in Decode.
			o.PackInt64 ((long)m_ulLastUpdateTime);
			o.PackShort (m_rgResItem_arraylen);
			for (int i = 0; i < m_rgResItem_arraylen; i++) {
				ResBuildingItem item = m_rgResItem [i];
				int s1, s2;
				s1 = o.GetCurrentPosition ();
				s2 = buffersize - o.GetSize ();
				item.Encode (ref buffer, ref s2, s1);
				o.SetPointOffset (s2);
			}
			// The second list's count is written only after every ResBuildingItem has advanced the
			// packer, so it lands right after the last one.
			o.PackShort (m_rgResOverflow_arraylen);
			for (int i = 0; i < m_rgResOverflow_arraylen; i++) {
				RewardItem item = m_rgResOverflow [i];
				int s3, s4;
				s3 = o.GetCurrentPosition ();
				s4 = buffersize - o.GetSize ();
				item.Encode (ref buffer, ref s4, s3);
				o.SetPointOffset (s4);
			}
			
			buffersize = o.GetSize ();
		}

		public int Decode (ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer i = new Protocol.TUnpackBuffer (ref buffer, startIndex, tailIndex);
			m_ulLastUpdateTime = (ulong)i.UnPackInt64 ();
			m_rgResItem_arraylen = i.UnPackShort ();
			m_rgResItem = new ResBuildingItem[m_rgResItem_arraylen];
			for (int a = 0; a < m_rgResItem_arraylen; a++) {
				int s1;
				s1 = i.GetCurrentPosition ();
				ResBuildingItem item = new ResBuildingItem ();
				int s2;
				s2 = item.Decode (ref buffer, s1, tailIndex);
				i.SetPointOffset (s2);
				m_rgResItem [a] = item;
			}
			m_rgResOverflow_arraylen = i.UnPackShort ();
			m_rgResOverflow = new RewardItem[m_rgResOverflow_arraylen];
			for (int b = 0; b < m_rgResOverflow_arraylen; b++) {
				int s3;
				s3 = i.GetCurrentPosition ();
				RewardItem item = new RewardItem ();
				int s4;
				s4 = item.Decode (ref buffer, s3, tailIndex);
				i.SetPointOffset (s4);
				m_rgResOverflow [b] = item;
			}
			
			int size = i.GetSize ();
			return size;
		}

	}

	/// <summary>
	/// Three ints followed by two separate MercenarySyncData lists, each with its own count.
	/// </summary>
	public class ArenaSyncData
	{
		public int m_nWinNum;
		public int m_nLoseNum;
		public int m_nStat;
		public short m_listChooseMers_arraylen;
		public MercenarySyncData[] m_listChooseMers;
		public short m_listPoolMers_arraylen;
		public MercenarySyncData[] m_listPoolMers;

		public ArenaSyncData ()
		{
		}

		public void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer o = new Protocol.TPackBuffer (ref buffer, buffersize, startIndex);
			o.PackInt (m_nWinNum);
			o.PackInt (m_nLoseNum);
			o.PackInt (m_nStat);
			o.PackShort (m_listChooseMers_arraylen);
			for (int i = 0; i < m_listChooseMers_arraylen; i++) {
				MercenarySyncData item = m_listChooseMers [i];
				int s1, s2;
				s1 = o.GetCurrentPosition ();
				s2 = buffersize - o.GetSize ();
				item.Encode (ref buffer, ref s2, s1);
				o.SetPointOffset (s2);
			}
			o.PackShort (m_listPoolMers_arraylen);
			for (int i = 0; i < m_listPoolMers_arraylen; i++) {
				MercenarySyncData item = m_listPoolMers [i];
				int s3, s4;
				s3 = o.GetCurrentPosition ();
				s4 = buffersize - o.GetSize ();
				item.Encode (ref buffer, ref s4, s3);
				o.SetPointOffset (s4);
			}
			
			buffersize = o.GetSize ();
		}

		/// <summary>
		/// Both lists use the same item type, so only their order on the wire tells them apart.
		/// Decode must read the m_listChooseMers entries before the m_listPoolMers entries.
		/// </summary>
		public int Decode (ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer i = new Protocol.TUnpackBuffer (ref buffer, startIndex, tailIndex);
			m_nWinNum = i.UnPackInt ();
			m_nLoseNum = i.UnPackInt ();
			m_nStat = i.UnPackInt ();
			m_listChooseMers_arraylen = i.UnPackShort ();
			m_listChooseMers = new MercenarySyncData[m_listChooseMers_arraylen];
			for (int a = 0; a < m_listChooseMers_arraylen; a++) {
				int s1;
				s1 = i.GetCurrentPosition ();
				MercenarySyncData item = new MercenarySyncData ();
				int s2;
				s2 = item.Decode (ref buffer, s1, tailIndex);
				i.SetPointOffset (s2);
				m_listChooseMers [a] = item;
			}
			m_listPoolMers_arraylen = i.UnPackShort ();
			m_listPoolMers = new MercenarySyncData[m_listPoolMers_arraylen];
			for (int b = 0; b < m_listPoolMers_arraylen; b++) {
				int s3;
				s3 = i.GetCurrentPosition ();
				MercenarySyncData item = new MercenarySyncData ();
				int s4;
				s4 = item.Decode (ref buffer, s3, tailIndex);
				i.SetPointOffset (s4);
				m_listPoolMers [b] = item;
			}
			
			int size = i.GetSize ();
			return size;
		}

	}

	/// <summary>
	/// The outermost record here. Its methods drive the BattleFieldFightPointData methods above,
	/// which in turn drive BattleFieldBuffData, RewardItem, MercenarySyncData and
	/// BattleFieldMerData, all within one shared buffer.
	/// </summary>
	public class BattleFieldSyncData
	{
		public int m_nResetNum;
		public short m_szBuffInfo_arraylen;
		public BattleFieldBuffData[] m_szBuffInfo;
		public short m_szFightPointInfo_arraylen;
		public BattleFieldFightPointData[] m_szFightPointInfo;
		public short m_szFightPointPos_arraylen;
		public int[] m_szFightPointPos;
		public short m_listMersCast_arraylen;
		public BattleFieldMerData[] m_listMersCast;

		public BattleFieldSyncData ()
		{
		}

		public void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer o = new Protocol.TPackBuffer (ref buffer, buffersize, startIndex);
			o.PackInt (m_nResetNum);
			o.PackShort (m_szBuffInfo_arraylen);
			for (int i = 0; i < m_szBuffInfo_arraylen; i++) {
				BattleFieldBuffData item = m_szBuffInfo [i];
				int s1, s2;
				s1 = o.GetCurrentPosition ();
				s2 = buffersize - o.GetSize ();
				item.Encode (ref buffer, ref s2, s1);
				o.SetPointOffset (s2);
			}
			// Each fight point holds several variable-length lists, so its size differs per
			// element. The cursor must advance by the size each one reports rather than by any
			// fixed stride.
			o.PackShort (m_szFightPointInfo_arraylen);
			for (int i = 0; i < m_szFightPointInfo_arraylen; i++) {
				BattleFieldFightPointData item = m_szFightPointInfo [i];
				int s3, s4;
				s3 = o.GetCurrentPosition ();
				s4 = buffersize - o.GetSize ();
				item.Encode (ref buffer, ref s4, s3);
				o.SetPointOffset (s4);
			}
			o.PackShort (m_szFightPointPos_arraylen);
			for (int i = 0; i < m_szFightPointPos_arraylen; i++) {
				o.PackInt (m_szFightPointPos [i]);
			}
			o.PackShort (m_listMersCast_arraylen);
			for (int i = 0; i < m_listMersCast_arraylen; i++) {
				BattleFieldMerData item = m_listMersCast [i];
				int s5, s6;
				s5 = o.GetCurrentPosition ();
				s6 = buffersize - o.GetSize ();
				item.Encode (ref buffer, ref s6, s5);
				o.SetPointOffset (s6);
			}
			
			buffersize = o.GetSize ();
		}

		/// <summary>
		/// Reads in Encode's order. A wrong count anywhere inside a nested fight point shifts every
		/// later field, because no tags or per-record lengths are written.
		/// </summary>
		public int Decode (ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer i = new Protocol.TUnpackBuffer (ref buffer, startIndex, tailIndex);
			m_nResetNum = i.UnPackInt ();
			m_szBuffInfo_arraylen = i.UnPackShort ();
			m_szBuffInfo = new BattleFieldBuffData[m_szBuffInfo_arraylen];
			for (int a = 0; a < m_szBuffInfo_arraylen; a++) {
				int s1;
				s1 = i.GetCurrentPosition ();
				BattleFieldBuffData item = new BattleFieldBuffData ();
				int s2;
				s2 = item.Decode (ref buffer, s1, tailIndex);
				i.SetPointOffset (s2);
				m_szBuffInfo [a] = item;
			}
			m_szFightPointInfo_arraylen = i.UnPackShort ();
			m_szFightPointInfo = new BattleFieldFightPointData[m_szFightPointInfo_arraylen];
			for (int b = 0; b < m_szFightPointInfo_arraylen; b++) {
				int s3;
				s3 = i.GetCurrentPosition ();
				BattleFieldFightPointData item = new BattleFieldFightPointData ();
				int s4;
				s4 = item.Decode (ref buffer, s3, tailIndex);
				i.SetPointOffset (s4);
				m_szFightPointInfo [b] = item;
			}
			m_szFightPointPos_arraylen = i.UnPackShort ();
			m_szFightPointPos = new int[m_szFightPointPos_arraylen];
			for (int c = 0; c < m_szFightPointPos_arraylen; c++) {
				m_szFightPointPos [c] = i.UnPackInt ();
			}
			m_listMersCast_arraylen = i.UnPackShort ();
			m_listMersCast = new BattleFieldMerData[m_listMersCast_arraylen];
			for (int d = 0; d < m_listMersCast_arraylen; d++) {
				int s5;
				s5 = i.GetCurrentPosition ();
				BattleFieldMerData item = new BattleFieldMerData ();
				int s6;
				s6 = item.Decode (ref buffer, s5, tailIndex);
				i.SetPointOffset (s6);
				m_listMersCast [d] = item;
			}
			
			int size = i.GetSize ();
			return size;
		}

	}

	/// <summary>
	/// Three ints with no lists or nested records, the simplest layout in this file.
	/// </summary>
	public class BallInfo
	{
		public int m_nId;
		public int m_nType;
		public int m_nNum;

		public BallInfo ()
		{
		}

		public void Encode (ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer o = new Protocol.TPackBuffer (ref buffer, buffersize, startIndex);
			o.PackInt (m_nId);
			o.PackInt (m_nType);
			o.PackInt (m_nNum);
			
			buffersize = o.GetSize ();
		}

		public int Decode (ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer i = new Protocol.TUnpackBuffer (ref buffer, startIndex, tailIndex);
			m_nId = i.UnPackInt ();
			m_nType = i.UnPackInt ();
			m_nNum = i.UnPackInt ();
			
			int size = i.GetSize ();
			return size;
		}

	}

}
