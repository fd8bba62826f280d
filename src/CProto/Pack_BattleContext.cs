/*
 * Serializes a battle context into a byte buffer and reads it back. The fields go out in one fixed
 * order: scalars, length-prefixed byte strings, counted arrays and nested records. Encode and
 * Decode each wrap the caller's buffer in a pack or unpack cursor. For every nested record they
 * pass the cursor's current position to the child's own Encode or Decode, then move the cursor by
 * the size the child reports. Nothing on the wire labels a field, so Decode must read in exactly
 * the order Encode writes, and any change has to be made in both methods.
 */
using Protocol;


namespace CProto
{
	/// <summary>
	/// All state is in public fields. Each array has a companion _arraylen short, and that short,
	/// not the array's Length, is what gets written as the count and what bounds both loops.
	/// </summary>
	public class Pack_BattleContext
	{
		public uint m_uId ;
		public int m_enemy_baseid ;
		public short m_enemy_roleName_arraylen ;
		/// <summary>
		/// PackByteArray receives only the array while the count comes from
		/// m_enemy_roleName_arraylen, so the two must agree; otherwise Decode reads a different
		/// number of bytes and every later field is misaligned.
		/// </summary>
		public byte[] m_enemy_roleName ;
		public int m_enemy_lv ;
		public int m_szBaseid ;
		public short m_szRoleName_arraylen ;
		public byte[] m_szRoleName ;
		public int m_szLv ;
		public byte m_bBattleType ;
		public byte m_bDifficulty ;
		public short m_rgFightingSpellIds_arraylen ;
		public int[] m_rgFightingSpellIds ;
		public short m_rgOriginalEnemyOnstageList_arraylen ;
		public Pack_BattleSelectionData[] m_rgOriginalEnemyOnstageList ;
		public short m_rgFightingOnstageList_arraylen ;
		public Pack_BattleSelectionData[] m_rgFightingOnstageList ;
		public int m_nCurrentLevelID ;
		public short m_rgInvasionEnemyMercenaries_arraylen ;
		public MercenarySyncData[] m_rgInvasionEnemyMercenaries ;
		public int m_nExpectedInvasionGold ;
		public int m_nExpectedInvasionMaterial ;
		public int m_nCurrentCorpsBattlePointId ;
		public int m_nCurrentBattleFieldPointId ;
		/// <summary>
		/// Nested record with no presence flag or count of its own. Encode calls into it directly,
		/// so it must be non-null before encoding; Decode always replaces it with a new instance.
		/// </summary>
		public ItemDropPkg m_stItemDropPkg ;
		public short m_rgBattleFieldBuffInfoList_arraylen ;
		public BattleFieldBuffData[] m_rgBattleFieldBuffInfoList ;
		public short m_rgBattleFieldStateChangeMerDatas_arraylen ;
		public BattleFieldMerData[] m_rgBattleFieldStateChangeMerDatas ;
		public short m_rgAssistMercenaryIds_arraylen ;
		public int[] m_rgAssistMercenaryIds ;
		public short m_rgPlayerInstructions_arraylen ;
		public Pack_BattleInstruction[] m_rgPlayerInstructions ;
		public int m_nRandomSeed ;
		public short m_rgCorpsEnemyDatas_arraylen ;
		public CorpsBattleEnemyData[] m_rgCorpsEnemyDatas ;

		public Pack_BattleContext()
		{
		}

		/// <summary>
		/// buffersize comes in as the space available from startIndex and goes out as the bytes
		/// written, as reported by the cursor. The nested Encode calls below use that same in/out
		/// convention.
		/// </summary>
		public void	Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer bufferobj	= new TPackBuffer(ref buffer, buffersize, startIndex);

			// The uint is cast to int with its bits kept in C#'s default unchecked context, so
			// 4000000000u is packed as -294967296 and Decode's cast back restores 4000000000u.
			bufferobj.PackInt( (int)m_uId );
			bufferobj.PackInt( m_enemy_baseid );
			// The count is written ahead of the bytes so Decode can size its read.
			bufferobj.PackShort( m_enemy_roleName_arraylen );
			bufferobj.PackByteArray( ref m_enemy_roleName );
			bufferobj.PackInt( m_enemy_lv );
			bufferobj.PackInt( m_szBaseid );
			bufferobj.PackShort( m_szRoleName_arraylen );
			bufferobj.PackByteArray( ref m_szRoleName );
			bufferobj.PackInt( m_szLv );
			bufferobj.PackByte( m_bBattleType );
			bufferobj.PackByte( m_bDifficulty );
			bufferobj.PackShort( m_rgFightingSpellIds_arraylen );
			// Loop bound is the _arraylen field: a count above the array's length throws
			// IndexOutOfRangeException, a smaller one leaves the tail unwritten, and zero or a
			// negative count writes no elements.
			for(int i=0 ; i<m_rgFightingSpellIds_arraylen ; i++)
			{
				bufferobj.PackInt(m_rgFightingSpellIds[i]);
			}
			bufferobj.PackShort( m_rgOriginalEnemyOnstageList_arraylen );
			for(int i=0 ; i<m_rgOriginalEnemyOnstageList_arraylen ; i++)
			{
				Pack_BattleSelectionData value = m_rgOriginalEnemyOnstageList[i];
				// The child is given the cursor's position and, as its buffersize, the space left:
				// the total minus what is already packed. For example, 1024 total with 40 bytes
				// used gives the child 984.
				int curindex	= bufferobj.GetCurrentPosition();
				int cursize	= buffersize-bufferobj.GetSize();

				// The shown record types overwrite cursize with the bytes they wrote, and
				// SetPointOffset then moves this cursor past them so the next element starts right
				// after.
				value.Encode(ref buffer, ref cursize, curindex);
				bufferobj.SetPointOffset( cursize );
			}
			bufferobj.PackShort( m_rgFightingOnstageList_arraylen );
			for(int i=0 ; i<m_rgFightingOnstageList_arraylen ; i++)
			{
				Pack_BattleSelectionData value = m_rgFightingOnstageList[i];
				int curindex	= bufferobj.GetCurrentPosition();
				int cursize	= buffersize-bufferobj.GetSize();

				value.Encode(ref buffer, ref cursize, curindex);
				bufferobj.SetPointOffset( cursize );
			}
			bufferobj.PackInt( m_nCurrentLevelID );
			bufferobj.PackShort( m_rgInvasionEnemyMercenaries_arraylen );
			for(int i=0 ; i<m_rgInvasionEnemyMercenaries_arraylen ; i++)
			{
				MercenarySyncData value = m_rgInvasionEnemyMercenaries[i];
				int curindex	= bufferobj.GetCurrentPosition();
				int cursize	= buffersize-bufferobj.GetSize();

				value.Encode(ref buffer, ref cursize, curindex);
				bufferobj.SetPointOffset( cursize );
			}
			bufferobj.PackInt( m_nExpectedInvasionGold );
			bufferobj.PackInt( m_nExpectedInvasionMaterial );
			bufferobj.PackInt( m_nCurrentCorpsBattlePointId );
			bufferobj.PackInt( m_nCurrentBattleFieldPointId );
			// Same hand-off as the array elements, done once for the single drop package.
			int curindex_stItemDropPkg	= bufferobj.GetCurrentPosition();
			int cursize_stItemDropPkg	= buffersize-bufferobj.GetSize();
			m_stItemDropPkg.Encode(ref buffer, ref cursize_stItemDropPkg, curindex_stItemDropPkg);
			bufferobj.SetPointOffset( cursize_stItemDropPkg );
			bufferobj.PackShort( m_rgBattleFieldBuffInfoList_arraylen );
			for(int i=0 ; i<m_rgBattleFieldBuffInfoList_arraylen ; i++)
			{
				BattleFieldBuffData value = m_rgBattleFieldBuffInfoList[i];
				int curindex	= bufferobj.GetCurrentPosition();
				int cursize	= buffersize-bufferobj.GetSize();

				value.Encode(ref buffer, ref cursize, curindex);
				bufferobj.SetPointOffset( cursize );
			}
			bufferobj.PackShort( m_rgBattleFieldStateChangeMerDatas_arraylen );
			for(int i=0 ; i<m_rgBattleFieldStateChangeMerDatas_arraylen ; i++)
			{
				BattleFieldMerData value = m_rgBattleFieldStateChangeMerDatas[i];
				int curindex	= bufferobj.GetCurrentPosition();
				int cursize	= buffersize-bufferobj.GetSize();

				value.Encode(ref buffer, ref cursize, curindex);
				bufferobj.SetPointOffset( cursize );
			}
			bufferobj.PackShort( m_rgAssistMercenaryIds_arraylen );
			for(int i=0 ; i<m_rgAssistMercenaryIds_arraylen ; i++)
			{
				bufferobj.PackInt(m_rgAssistMercenaryIds[i]);
			}
			bufferobj.PackShort( m_rgPlayerInstructions_arraylen );
			for(int i=0 ; i<m_rgPlayerInstructions_arraylen ; i++)
			{
				Pack_BattleInstruction value = m_rgPlayerInstructions[i];
				int curindex	= bufferobj.GetCurrentPosition();
				int cursize	= buffersize-bufferobj.GetSize();

				value.Encode(ref buffer, ref cursize, curindex);
				bufferobj.SetPointOffset( cursize );
			}
			bufferobj.PackInt( m_nRandomSeed );
			bufferobj.PackShort( m_rgCorpsEnemyDatas_arraylen );
			for(int i=0 ; i<m_rgCorpsEnemyDatas_arraylen ; i++)
			{
				CorpsBattleEnemyData value = m_rgCorpsEnemyDatas[i];
				int curindex	= bufferobj.GetCurrentPosition();
				int cursize	= buffersize-bufferobj.GetSize();

				value.Encode(ref buffer, ref cursize, curindex);
				bufferobj.SetPointOffset( cursize );
			}

			// Returns this record's total size, nested children included, through the ref
			// parameter.
			buffersize = bufferobj.GetSize();
		}

		/// <summary>
		/// Reads from startIndex and returns the bytes consumed, which a caller adds to its own
		/// cursor. The same tailIndex is handed unchanged to every nested Decode.
		/// </summary>
		public int	Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			TUnpackBuffer bufferobj	= new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_uId = (uint)bufferobj.UnPackInt();
			m_enemy_baseid = bufferobj.UnPackInt();
			// The decoded count is stored in the field and also used as the byte count for the
			// read, so re-encoding a decoded context writes the same length.
			m_enemy_roleName_arraylen = bufferobj.UnPackShort();
			m_enemy_roleName = new byte[m_enemy_roleName_arraylen];
			m_enemy_roleName = bufferobj.UnPackByteArray( m_enemy_roleName_arraylen );
			m_enemy_lv = bufferobj.UnPackInt();
			m_szBaseid = bufferobj.UnPackInt();
			m_szRoleName_arraylen = bufferobj.UnPackShort();
			m_szRoleName = new byte[m_szRoleName_arraylen];
			m_szRoleName = bufferobj.UnPackByteArray( m_szRoleName_arraylen );
			m_szLv = bufferobj.UnPackInt();
			m_bBattleType = bufferobj.UnPackByte();
			m_bDifficulty = bufferobj.UnPackByte();
			m_rgFightingSpellIds_arraylen = bufferobj.UnPackShort();
			// The array is sized from the wire count before any element is read. A zero count
			// gives an empty array rather than null, and a negative count makes the allocation
			// throw OverflowException.
			m_rgFightingSpellIds = new int[(int)m_rgFightingSpellIds_arraylen];   
			for(int i=0 ; i<m_rgFightingSpellIds_arraylen ; i++)
			{
				m_rgFightingSpellIds[i] = bufferobj.UnPackInt();
			}
			m_rgOriginalEnemyOnstageList_arraylen = bufferobj.UnPackShort();
			m_rgOriginalEnemyOnstageList = new Pack_BattleSelectionData[(int)m_rgOriginalEnemyOnstageList_arraylen];
			for(int i=0 ; i<m_rgOriginalEnemyOnstageList_arraylen ; i++)
			{
				int curindex = bufferobj.GetCurrentPosition();
				Pack_BattleSelectionData info	= new Pack_BattleSelectionData();

				// Only the child's Decode knows how long an element is, so its returned size is
				// what moves the cursor to the start of the next element.
				int cursize = info.Decode(ref buffer, curindex, tailIndex);
				bufferobj.SetPointOffset( cursize );
				m_rgOriginalEnemyOnstageList[i] = info;
			}
			m_rgFightingOnstageList_arraylen = bufferobj.UnPackShort();
			m_rgFightingOnstageList = new Pack_BattleSelectionData[(int)m_rgFightingOnstageList_arraylen];
			for(int i=0 ; i<m_rgFightingOnstageList_arraylen ; i++)
			{
				int curindex = bufferobj.GetCurrentPosition();
				Pack_BattleSelectionData info	= new Pack_BattleSelectionData();

				int cursize = info.Decode(ref buffer, curindex, tailIndex);
				bufferobj.SetPointOffset( cursize );
				m_rgFightingOnstageList[i] = info;
			}
			m_nCurrentLevelID = bufferobj.UnPackInt();
			m_rgInvasionEnemyMercenaries_arraylen = bufferobj.UnPackShort();
			m_rgInvasionEnemyMercenaries = new MercenarySyncData[(int)m_rgInvasionEnemyMercenaries_arraylen];
			for(int i=0 ; i<m_rgInvasionEnemyMercenaries_arraylen ; i++)
			{
				int curindex = bufferobj.GetCurrentPosition();
				MercenarySyncData info	= new MercenarySyncData();

				int cursize = info.Decode(ref buffer, curindex, tailIndex);
				bufferobj.SetPointOffset( cursize );
				m_rgInvasionEnemyMercenaries[i] = info;
			}
			m_nExpectedInvasionGold = bufferobj.UnPackInt();
			m_nExpectedInvasionMaterial = bufferobj.UnPackInt();
			m_nCurrentCorpsBattlePointId = bufferobj.UnPackInt();
			m_nCurrentBattleFieldPointId = bufferobj.UnPackInt();
			// A new instance is created here, so the result does not depend on what an earlier
			// decode left in this object.
			m_stItemDropPkg = new ItemDropPkg();
			int curindex_stItemDropPkg = bufferobj.GetCurrentPosition();
			int cursize_stItemDropPkg = m_stItemDropPkg.Decode(ref buffer, curindex_stItemDropPkg, tailIndex);
			bufferobj.SetPointOffset( cursize_stItemDropPkg );
			m_rgBattleFieldBuffInfoList_arraylen = bufferobj.UnPackShort();
			m_rgBattleFieldBuffInfoList = new BattleFieldBuffData[(int)m_rgBattleFieldBuffInfoList_arraylen];
			for(int i=0 ; i<m_rgBattleFieldBuffInfoList_arraylen ; i++)
			{
				int curindex = bufferobj.GetCurrentPosition();
				BattleFieldBuffData info	= new BattleFieldBuffData();

				int cursize = info.Decode(ref buffer, curindex, tailIndex);
				bufferobj.SetPointOffset( cursize );
				m_rgBattleFieldBuffInfoList[i] = info;
			}
			m_rgBattleFieldStateChangeMerDatas_arraylen = bufferobj.UnPackShort();
			m_rgBattleFieldStateChangeMerDatas = new BattleFieldMerData[(int)m_rgBattleFieldStateChangeMerDatas_arraylen];
			for(int i=0 ; i<m_rgBattleFieldStateChangeMerDatas_arraylen ; i++)
			{
				int curindex = bufferobj.GetCurrentPosition();
				BattleFieldMerData info	= new BattleFieldMerData();

				int cursize = info.Decode(ref buffer, curindex, tailIndex);
				bufferobj.SetPointOffset( cursize );
				m_rgBattleFieldStateChangeMerDatas[i] = info;
			}
			m_rgAssistMercenaryIds_arraylen = bufferobj.UnPackShort();
			m_rgAssistMercenaryIds = new int[(int)m_rgAssistMercenaryIds_arraylen];   
			for(int i=0 ; i<m_rgAssistMercenaryIds_arraylen ; i++)
			{
				m_rgAssistMercenaryIds[i] = bufferobj.UnPackInt();
			}
			m_rgPlayerInstructions_arraylen = bufferobj.UnPackShort();
			m_rgPlayerInstructions = new Pack_BattleInstruction[(int)m_rgPlayerInstructions_arraylen];
			for(int i=0 ; i<m_rgPlayerInstructions_arraylen ; i++)
			{
				int curindex = bufferobj.GetCurrentPosition();
				Pack_BattleInstruction info	= new Pack_BattleInstruction();

				int cursize = info.Decode(ref buffer, curindex, tailIndex);
				bufferobj.SetPointOffset( cursize );
				m_rgPlayerInstructions[i] = info;
			}
			m_nRandomSeed = bufferobj.UnPackInt();
			m_rgCorpsEnemyDatas_arraylen = bufferobj.UnPackShort();
			m_rgCorpsEnemyDatas = new CorpsBattleEnemyData[(int)m_rgCorpsEnemyDatas_arraylen];
			for(int i=0 ; i<m_rgCorpsEnemyDatas_arraylen ; i++)
			{
				int curindex = bufferobj.GetCurrentPosition();
				CorpsBattleEnemyData info	= new CorpsBattleEnemyData();

				int cursize = info.Decode(ref buffer, curindex, tailIndex);
				bufferobj.SetPointOffset( cursize );
				m_rgCorpsEnemyDatas[i] = info;
			}

			// Bytes consumed from startIndex; when this record is nested, a parent passes this
			// value to SetPointOffset.
			int nSize = bufferobj.GetSize();
			return nSize;
		}
	}
}
