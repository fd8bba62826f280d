/*
 * Defines message types, each a subclass of ProtocolHead that writes its public fields into a byte
 * buffer after a 13-byte header region and reads them back in the same order. Encode packs the
 * body with TPackBuffer starting at startIndex + 13. Nested records encode themselves at the
 * packer's current position, and the packer is then advanced by the length they report. After the
 * body, Len is set to body length plus 13 and the base Encode runs. Decode mirrors this with
 * TUnpackBuffer bounded by tailIndex and returns the body length without the header.
 * Variable-length arrays go out as a short count followed by the elements, and nothing on the wire
 * names a field, so the field order in Encode and Decode must match exactly.
 */
namespace CProto
{
	/// <summary>
	/// The body is a single sequence number, which makes this the smallest form of the
	/// Encode/Decode pattern that every class below repeats.
	/// </summary>
	public class CMD_PINGSC : ProtocolHead
	{
		/// <summary>
		/// Sent through PackShort as a signed short and restored with a ushort cast, so all 16 bits
		/// round-trip: 65535 goes out as -1 and comes back as 65535.
		/// </summary>
		public ushort	m_nSeq; // ping包序号
		public CMD_PINGSC()
		{
		}
		
		/// <summary>
		/// Writes the body first, after a 13-byte gap kept for the header, and fills the header
		/// last, once the body length is known. On entry buffersize is the capacity handed to the
		/// packer; on return it is the total written, body plus 13.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			// The packer's write position begins at startIndex + 13, so the header bytes stay
			// untouched until base.Encode runs.
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			st_packdata.PackShort((short)(m_nSeq));
			// GetSize reports only the body bytes packed so far; if PackShort writes two bytes,
			// this is 2.
			buffersize = st_packdata.GetSize();
			// Len counts header plus body, so in the two-byte case above it becomes 15. The ushort
			// cast keeps only the low 16 bits, so a total above 65535 wraps.
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			// Runs after Len is set so the header can carry the final length. It receives starting
			// index 0 and a size variable of 13, not startIndex.
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		/// <summary>
		/// Reads the body from startIndex + 13 up to tailIndex, in the order Encode wrote it. The
		/// return value is the body length only; Len holds that length plus the 13 header bytes.
		/// </summary>
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			this.m_nSeq = (ushort)(st_unpackdata.UnPackShort());
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			// The header is read from the fixed span 0 to 13 of the buffer, whatever startIndex
			// is, and only after the body fields have been filled.
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// The body is one VerifyBattleRequest record and nothing else, so the body length equals
	/// whatever that record reports for itself.
	/// </summary>
	public class CMD_LEVEL_BATTLE_VERIFYCS : ProtocolHead
	{
		public VerifyBattleRequest	m_stVerifyData; // 验证数据
		public CMD_LEVEL_BATTLE_VERIFYCS()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			// The nested record writes straight into the shared buffer at the packer's current
			// position, not through the packer's own Pack calls.
			int m_stVerifyData_byteoffset = st_packdata.GetCurrentPosition();
			// Starts as the room left: the capacity given to this method minus the body bytes
			// already packed. Because it is passed by ref, whatever the nested Encode leaves in it
			// is what SetPointOffset uses next to step over the nested bytes.
			int m_stVerifyData_bytearraylen = buffersize - st_packdata.GetSize();
			this.m_stVerifyData.Encode(ref buffer, ref m_stVerifyData_bytearraylen, m_stVerifyData_byteoffset);
			// Moves the packer past the nested record, so GetSize counts those bytes and anything
			// packed afterwards starts after them instead of on top of them.
			st_packdata.SetPointOffset(m_stVerifyData_bytearraylen);
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			// A new record is created on every decode, so any earlier m_stVerifyData object is
			// replaced rather than refilled.
			this.m_stVerifyData = new VerifyBattleRequest();
			int m_stVerifyData_byteoffset = st_unpackdata.GetCurrentPosition();
			// The nested Decode returns how many bytes it consumed, and it is bounded by the same
			// tailIndex as the outer message.
			int m_stVerifyData_bytelen = this.m_stVerifyData.Decode(ref buffer, m_stVerifyData_byteoffset, tailIndex);
			st_unpackdata.SetPointOffset(m_stVerifyData_bytelen);
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// The body is a VerifyBattleResponse, four ints, a MercenarySyncData record, two item ints,
	/// and a counted list of MapLevelPoint records, in exactly that order on the wire.
	/// </summary>
	public class CMD_LEVEL_BATTLE_VERIFYSC : ProtocolHead
	{
		public VerifyBattleResponse	m_stVerifyData; // 验证数据
		public int	m_nCoin; // 金币收入
		public int	m_nExp; // 角色经验
		public int	m_nTicket; // 门票
		public int	m_nMerExp; // 平均佣兵获得的经验数值
		public MercenarySyncData	m_newMer; // 更新的佣兵数据
		public int	m_nItemID; // 掉落的物品ID
		public int	m_nItemNum; // 掉落的物品数量
		/// <summary>
		/// Must match the number of entries in m_updateLevelPoint. Encode writes this count and
		/// then indexes the array that many times, so a larger count throws
		/// IndexOutOfRangeException and a smaller one sends only the first entries.
		/// </summary>
		public short	m_updateLevelPoint_arraylen; // 数组长度
		public MapLevelPoint[]	m_updateLevelPoint; // 更新的点信息
		public CMD_LEVEL_BATTLE_VERIFYSC()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			int m_stVerifyData_byteoffset = st_packdata.GetCurrentPosition();
			int m_stVerifyData_bytearraylen = buffersize - st_packdata.GetSize();
			this.m_stVerifyData.Encode(ref buffer, ref m_stVerifyData_bytearraylen, m_stVerifyData_byteoffset);
			st_packdata.SetPointOffset(m_stVerifyData_bytearraylen);
			// The four ints follow the verify record directly. Their order must match the four
			// UnPackInt calls in Decode, since a swap would exchange the values without any error.
			st_packdata.PackInt(this.m_nCoin);
			st_packdata.PackInt(this.m_nExp);
			st_packdata.PackInt(this.m_nTicket);
			st_packdata.PackInt(this.m_nMerExp);
			// Same nested-record steps as for m_stVerifyData: the offset is taken after the four
			// ints, and the room left is computed fresh from the current GetSize.
			int m_newMer_byteoffset = st_packdata.GetCurrentPosition();
			int m_newMer_bytearraylen = buffersize - st_packdata.GetSize();
			this.m_newMer.Encode(ref buffer, ref m_newMer_bytearraylen, m_newMer_byteoffset);
			st_packdata.SetPointOffset(m_newMer_bytearraylen);
			st_packdata.PackInt(this.m_nItemID);
			st_packdata.PackInt(this.m_nItemNum);
			// The count goes out as a signed short ahead of the elements, so at most 32767 points
			// can be described.
			st_packdata.PackShort(this.m_updateLevelPoint_arraylen);
			for (int i = 0; i < this.m_updateLevelPoint_arraylen; ++i) {
				MapLevelPoint temp_m_updateLevelPoint = this.m_updateLevelPoint[i];
				// Each element is encoded at the current position and then stepped over, so
				// elements lie back to back with no separator or per-element length on the wire.
				int m_updateLevelPoint_byteoffset = st_packdata.GetCurrentPosition();
				int m_updateLevelPoint_bytearraylen = buffersize - st_packdata.GetSize();
				temp_m_updateLevelPoint.Encode(ref buffer, ref m_updateLevelPoint_bytearraylen, m_updateLevelPoint_byteoffset);
				st_packdata.SetPointOffset(m_updateLevelPoint_bytearraylen);
			}
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			this.m_stVerifyData = new VerifyBattleResponse();
			int m_stVerifyData_byteoffset = st_unpackdata.GetCurrentPosition();
			int m_stVerifyData_bytelen = this.m_stVerifyData.Decode(ref buffer, m_stVerifyData_byteoffset, tailIndex);
			st_unpackdata.SetPointOffset(m_stVerifyData_bytelen);
			this.m_nCoin = (int)(st_unpackdata.UnPackInt());
			this.m_nExp = (int)(st_unpackdata.UnPackInt());
			this.m_nTicket = (int)(st_unpackdata.UnPackInt());
			this.m_nMerExp = (int)(st_unpackdata.UnPackInt());
			this.m_newMer = new MercenarySyncData();
			int m_newMer_byteoffset = st_unpackdata.GetCurrentPosition();
			int m_newMer_bytelen = this.m_newMer.Decode(ref buffer, m_newMer_byteoffset, tailIndex);
			st_unpackdata.SetPointOffset(m_newMer_bytelen);
			this.m_nItemID = (int)(st_unpackdata.UnPackInt());
			this.m_nItemNum = (int)(st_unpackdata.UnPackInt());
			// The count must be read before the array is built, because it is the only thing that
			// says how many MapLevelPoint records follow.
			this.m_updateLevelPoint_arraylen = (short)(st_unpackdata.UnPackShort());
			// The array is sized from the wire count before any element is read. A count of 0
			// gives an empty array rather than null, and a negative count makes the array creation
			// throw OverflowException.
			this.m_updateLevelPoint = new MapLevelPoint[this.m_updateLevelPoint_arraylen];
			for (int i = 0; i < this.m_updateLevelPoint_arraylen; ++i) {
				int m_updateLevelPoint_byteoffset = st_unpackdata.GetCurrentPosition();
				MapLevelPoint temp_m_updateLevelPoint = new MapLevelPoint();
				// Each element's decode is bounded only by tailIndex, so the length one element
				// reports decides where the next one begins.
				int m_updateLevelPoint_bytelen = temp_m_updateLevelPoint.Decode(ref buffer, m_updateLevelPoint_byteoffset, tailIndex);
				st_unpackdata.SetPointOffset(m_updateLevelPoint_bytelen);
				this.m_updateLevelPoint[i] = temp_m_updateLevelPoint;
			}
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// Same wire layout as CMD_LEVEL_BATTLE_VERIFYCS, a single VerifyBattleRequest body; the two
	/// differ here only by type.
	/// </summary>
	public class CMD_ARENA_BATTLE_VERIFYCS : ProtocolHead
	{
		public VerifyBattleRequest	m_stVerifyData; // 验证数据
		public CMD_ARENA_BATTLE_VERIFYCS()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			int m_stVerifyData_byteoffset = st_packdata.GetCurrentPosition();
			int m_stVerifyData_bytearraylen = buffersize - st_packdata.GetSize();
			this.m_stVerifyData.Encode(ref buffer, ref m_stVerifyData_bytearraylen, m_stVerifyData_byteoffset);
			st_packdata.SetPointOffset(m_stVerifyData_bytearraylen);
			// GetSize already includes the nested record because SetPointOffset stepped past it,
			// so the body length equals the record's reported length.
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			this.m_stVerifyData = new VerifyBattleRequest();
			int m_stVerifyData_byteoffset = st_unpackdata.GetCurrentPosition();
			// The VerifyBattleRequest decode starts right at startIndex + 13, since no field comes
			// before it.
			int m_stVerifyData_bytelen = this.m_stVerifyData.Decode(ref buffer, m_stVerifyData_byteoffset, tailIndex);
			st_unpackdata.SetPointOffset(m_stVerifyData_bytelen);
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// The body is a VerifyBattleResponse followed immediately by an ArenaResult, each laid out by
	/// its own Encode/Decode with no length prefix between them.
	/// </summary>
	public class CMD_ARENA_BATTLE_VERIFYSC : ProtocolHead
	{
		public VerifyBattleResponse	m_stVerifyData; // 验证数据
		public ArenaResult	m_ArenaResult; // 竞技场挑战结果
		public CMD_ARENA_BATTLE_VERIFYSC()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			int m_stVerifyData_byteoffset = st_packdata.GetCurrentPosition();
			int m_stVerifyData_bytearraylen = buffersize - st_packdata.GetSize();
			this.m_stVerifyData.Encode(ref buffer, ref m_stVerifyData_bytearraylen, m_stVerifyData_byteoffset);
			st_packdata.SetPointOffset(m_stVerifyData_bytearraylen);
			// The ArenaResult offset is taken after the first record has been stepped over, so it
			// starts exactly where VerifyBattleResponse ended.
			int m_ArenaResult_byteoffset = st_packdata.GetCurrentPosition();
			int m_ArenaResult_bytearraylen = buffersize - st_packdata.GetSize();
			this.m_ArenaResult.Encode(ref buffer, ref m_ArenaResult_bytearraylen, m_ArenaResult_byteoffset);
			st_packdata.SetPointOffset(m_ArenaResult_bytearraylen);
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			this.m_stVerifyData = new VerifyBattleResponse();
			int m_stVerifyData_byteoffset = st_unpackdata.GetCurrentPosition();
			int m_stVerifyData_bytelen = this.m_stVerifyData.Decode(ref buffer, m_stVerifyData_byteoffset, tailIndex);
			st_unpackdata.SetPointOffset(m_stVerifyData_bytelen);
			this.m_ArenaResult = new ArenaResult();
			int m_ArenaResult_byteoffset = st_unpackdata.GetCurrentPosition();
			// Decoding starts where VerifyBattleResponse's reported length ended; if that length
			// were wrong, ArenaResult would be read from the wrong bytes.
			int m_ArenaResult_bytelen = this.m_ArenaResult.Decode(ref buffer, m_ArenaResult_byteoffset, tailIndex);
			st_unpackdata.SetPointOffset(m_ArenaResult_bytelen);
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// The body is a VerifyBattleRequest followed by three ints, in the order level, play ID,
	/// battle count.
	/// </summary>
	public class CMD_PVEPERIOD_BATTLE_VERIFYCS : ProtocolHead
	{
		public VerifyBattleRequest	m_stVerifyData; // 验证数据
		public int	m_nLevel; // 关卡
		public int	m_nPlayID; // 玩法ID
		public int	m_nBattleCnt; // 战斗次数
		public CMD_PVEPERIOD_BATTLE_VERIFYCS()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			int m_stVerifyData_byteoffset = st_packdata.GetCurrentPosition();
			int m_stVerifyData_bytearraylen = buffersize - st_packdata.GetSize();
			this.m_stVerifyData.Encode(ref buffer, ref m_stVerifyData_bytearraylen, m_stVerifyData_byteoffset);
			st_packdata.SetPointOffset(m_stVerifyData_bytearraylen);
			// The three ints are packed after the nested record. If PackInt writes four bytes
			// each, they add 12 bytes to the record's reported length.
			st_packdata.PackInt(this.m_nLevel);
			st_packdata.PackInt(this.m_nPlayID);
			st_packdata.PackInt(this.m_nBattleCnt);
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			this.m_stVerifyData = new VerifyBattleRequest();
			int m_stVerifyData_byteoffset = st_unpackdata.GetCurrentPosition();
			int m_stVerifyData_bytelen = this.m_stVerifyData.Decode(ref buffer, m_stVerifyData_byteoffset, tailIndex);
			st_unpackdata.SetPointOffset(m_stVerifyData_bytelen);
			// Read back in the same level, play ID, count order; reordering either side swaps the
			// values silently.
			this.m_nLevel = (int)(st_unpackdata.UnPackInt());
			this.m_nPlayID = (int)(st_unpackdata.UnPackInt());
			this.m_nBattleCnt = (int)(st_unpackdata.UnPackInt());
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// The body is a VerifyBattleResponse, an int ticket change and a one-byte flag, in that order.
	/// </summary>
	public class CMD_PVEPERIOD_BATTLE_VERIFYSC : ProtocolHead
	{
		public VerifyBattleResponse	m_stVerifyData; // 验证数据
		public int	m_nTicket; // 门票变化
		public byte	m_bRecordFlag; // 记录标识
		public CMD_PVEPERIOD_BATTLE_VERIFYSC()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			int m_stVerifyData_byteoffset = st_packdata.GetCurrentPosition();
			int m_stVerifyData_bytearraylen = buffersize - st_packdata.GetSize();
			this.m_stVerifyData.Encode(ref buffer, ref m_stVerifyData_bytearraylen, m_stVerifyData_byteoffset);
			st_packdata.SetPointOffset(m_stVerifyData_bytearraylen);
			st_packdata.PackInt(this.m_nTicket);
			// Packed last as a single byte, so the body ends with this field.
			st_packdata.PackByte(this.m_bRecordFlag);
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			this.m_stVerifyData = new VerifyBattleResponse();
			int m_stVerifyData_byteoffset = st_unpackdata.GetCurrentPosition();
			int m_stVerifyData_bytelen = this.m_stVerifyData.Decode(ref buffer, m_stVerifyData_byteoffset, tailIndex);
			st_unpackdata.SetPointOffset(m_stVerifyData_bytelen);
			this.m_nTicket = (int)(st_unpackdata.UnPackInt());
			// Read with UnPackByte to match the single byte PackByte wrote; reading it any wider
			// would consume bytes past this field.
			this.m_bRecordFlag = (byte)(st_unpackdata.UnPackByte());
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// The body is one int play ID; if PackInt writes four bytes, Len becomes 17.
	/// </summary>
	public class CMD_PVEPERIOD_BATTLE_RESET_CDCS : ProtocolHead
	{
		public int	m_nPlayID; // 玩法ID
		public CMD_PVEPERIOD_BATTLE_RESET_CDCS()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			st_packdata.PackInt(this.m_nPlayID);
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			this.m_nPlayID = (int)(st_unpackdata.UnPackInt());
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// The body is one int result, packed and unpacked as a signed int.
	/// </summary>
	public class CMD_PVEPERIOD_BATTLE_RESET_CDSC : ProtocolHead
	{
		public int	m_result; // 结果
		public CMD_PVEPERIOD_BATTLE_RESET_CDSC()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			st_packdata.PackInt(this.m_result);
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			this.m_result = (int)(st_unpackdata.UnPackInt());
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// The body is an int level followed by a one-byte flag; with four- and one-byte writes it is 5
	/// bytes long and Len is 18.
	/// </summary>
	public class CMD_FIGHT_PATROLCS : ProtocolHead
	{
		public int	m_nLevel; // 关卡ID
		/// <summary>
		/// Carried as a raw byte, and nothing here restricts it to 0 or 1.
		/// </summary>
		public byte	m_bContinuous; // 是否连续进行战斗
		public CMD_FIGHT_PATROLCS()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			st_packdata.PackInt(this.m_nLevel);
			st_packdata.PackByte(this.m_bContinuous);
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			this.m_nLevel = (int)(st_unpackdata.UnPackInt());
			this.m_bContinuous = (byte)(st_unpackdata.UnPackByte());
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// The body is a one-byte result followed by a counted list of PatrolDrop records.
	/// </summary>
	public class CMD_FIGHT_PATROLSC : ProtocolHead
	{
		public byte	m_nResult; // 结果
		/// <summary>
		/// Must match the number of entries in m_szReward: Encode indexes the array this many
		/// times, and Decode sizes the new array from it.
		/// </summary>
		public short	m_szReward_arraylen; // 数组长度
		public PatrolDrop[]	m_szReward; // 战斗奖励
		public CMD_FIGHT_PATROLSC()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			st_packdata.PackByte(this.m_nResult);
			st_packdata.PackShort(this.m_szReward_arraylen);
			// When the count is 0 the loop never touches m_szReward, so an empty reward list can
			// be encoded even with the array left null.
			for (int i = 0; i < this.m_szReward_arraylen; ++i) {
				PatrolDrop temp_m_szReward = this.m_szReward[i];
				int m_szReward_byteoffset = st_packdata.GetCurrentPosition();
				int m_szReward_bytearraylen = buffersize - st_packdata.GetSize();
				temp_m_szReward.Encode(ref buffer, ref m_szReward_bytearraylen, m_szReward_byteoffset);
				st_packdata.SetPointOffset(m_szReward_bytearraylen);
			}
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			this.m_nResult = (byte)(st_unpackdata.UnPackByte());
			this.m_szReward_arraylen = (short)(st_unpackdata.UnPackShort());
			// A negative wire count makes this array creation throw OverflowException before any
			// reward is read.
			this.m_szReward = new PatrolDrop[this.m_szReward_arraylen];
			for (int i = 0; i < this.m_szReward_arraylen; ++i) {
				int m_szReward_byteoffset = st_unpackdata.GetCurrentPosition();
				PatrolDrop temp_m_szReward = new PatrolDrop();
				int m_szReward_bytelen = temp_m_szReward.Decode(ref buffer, m_szReward_byteoffset, tailIndex);
				st_unpackdata.SetPointOffset(m_szReward_bytelen);
				this.m_szReward[i] = temp_m_szReward;
			}
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// Two single bytes and then an int, in the order battle type, difficulty, level.
	/// </summary>
	public class CMD_BATTLE_ITEM_AWARDCS : ProtocolHead
	{
		public byte	m_bBattleType; // 战斗类型
		public byte	m_bDifficulty; // 难度
		public int	m_nLevel; // 关卡ID
		public CMD_BATTLE_ITEM_AWARDCS()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			st_packdata.PackByte(this.m_bBattleType);
			st_packdata.PackByte(this.m_bDifficulty);
			st_packdata.PackInt(this.m_nLevel);
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			// Read back as two bytes and then the int, matching Encode; with one-byte and
			// four-byte reads the body is 6 bytes.
			this.m_bBattleType = (byte)(st_unpackdata.UnPackByte());
			this.m_bDifficulty = (byte)(st_unpackdata.UnPackByte());
			this.m_nLevel = (int)(st_unpackdata.UnPackInt());
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// The body is a single ItemDropPkg record, so the body length is whatever that record reports.
	/// </summary>
	public class CMD_BATTLE_ITEM_AWARDSC : ProtocolHead
	{
		public ItemDropPkg	m_stItemDropPkg; // 道具奖励包
		public CMD_BATTLE_ITEM_AWARDSC()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			int m_stItemDropPkg_byteoffset = st_packdata.GetCurrentPosition();
			int m_stItemDropPkg_bytearraylen = buffersize - st_packdata.GetSize();
			this.m_stItemDropPkg.Encode(ref buffer, ref m_stItemDropPkg_bytearraylen, m_stItemDropPkg_byteoffset);
			st_packdata.SetPointOffset(m_stItemDropPkg_bytearraylen);
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			// A new package object is created before decoding, so a reused message object does not
			// keep the previous package.
			this.m_stItemDropPkg = new ItemDropPkg();
			int m_stItemDropPkg_byteoffset = st_unpackdata.GetCurrentPosition();
			int m_stItemDropPkg_bytelen = this.m_stItemDropPkg.Decode(ref buffer, m_stItemDropPkg_byteoffset, tailIndex);
			st_unpackdata.SetPointOffset(m_stItemDropPkg_bytelen);
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// One byte and then two ints, in the order battle type, play ID, level.
	/// </summary>
	public class CMD_PVEPERIOD_ITEM_AWARDCS : ProtocolHead
	{
		public byte	m_bBattleType; // 战斗类型
		public int	m_nPVEPlayID; // PVE玩法ID
		public int	m_nPVELevel; // PVE玩法关卡ID
		public CMD_PVEPERIOD_ITEM_AWARDCS()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			st_packdata.PackByte(this.m_bBattleType);
			st_packdata.PackInt(this.m_nPVEPlayID);
			st_packdata.PackInt(this.m_nPVELevel);
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			this.m_bBattleType = (byte)(st_unpackdata.UnPackByte());
			this.m_nPVEPlayID = (int)(st_unpackdata.UnPackInt());
			this.m_nPVELevel = (int)(st_unpackdata.UnPackInt());
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// The body is an ItemDropPkg record followed by two ints for remaining times and next time.
	/// </summary>
	public class CMD_PVEPERIOD_ITEM_AWARDSC : ProtocolHead
	{
		public ItemDropPkg	m_stItemDropPkg; // 道具奖励包
		public int	m_nRemainTimes; // 下次奖励剩余次数
		public uint	m_uNextTime; // 下次奖励时间点
		public CMD_PVEPERIOD_ITEM_AWARDSC()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			int m_stItemDropPkg_byteoffset = st_packdata.GetCurrentPosition();
			int m_stItemDropPkg_bytearraylen = buffersize - st_packdata.GetSize();
			this.m_stItemDropPkg.Encode(ref buffer, ref m_stItemDropPkg_bytearraylen, m_stItemDropPkg_byteoffset);
			st_packdata.SetPointOffset(m_stItemDropPkg_bytearraylen);
			st_packdata.PackInt(this.m_nRemainTimes);
			// The uint goes out through an int cast that keeps the bit pattern: 3000000000 is sent
			// as -1294967296.
			st_packdata.PackInt((int)(this.m_uNextTime));
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			this.m_stItemDropPkg = new ItemDropPkg();
			int m_stItemDropPkg_byteoffset = st_unpackdata.GetCurrentPosition();
			int m_stItemDropPkg_bytelen = this.m_stItemDropPkg.Decode(ref buffer, m_stItemDropPkg_byteoffset, tailIndex);
			st_unpackdata.SetPointOffset(m_stItemDropPkg_bytelen);
			this.m_nRemainTimes = (int)(st_unpackdata.UnPackInt());
			// Casting back to uint restores the sender's value: -1294967296 read from the wire
			// becomes 3000000000 again.
			this.m_uNextTime = (uint)(st_unpackdata.UnPackInt());
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// The body is a short count followed by that many ints, packed inline.
	/// </summary>
	public class CMD_BATTLE_SCROLL_USECS : ProtocolHead
	{
		/// <summary>
		/// Must match the number of entries in m_nScrollUse, because Encode indexes the array this
		/// many times.
		/// </summary>
		public short	m_nScrollUse_arraylen; // 数组长度
		public int[]	m_nScrollUse; // 各类型使用卷轴
		public CMD_BATTLE_SCROLL_USECS()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			st_packdata.PackShort(this.m_nScrollUse_arraylen);
			for (int i = 0; i < this.m_nScrollUse_arraylen; ++i) {
				// Plain ints are written through the packer itself rather than as nested records,
				// so no offset steps are needed; if PackInt writes four bytes, three entries give
				// a body of 2 + 12 = 14 bytes.
				st_packdata.PackInt(this.m_nScrollUse[i]);
			}
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			this.m_nScrollUse_arraylen = (short)(st_unpackdata.UnPackShort());
			// A negative wire count makes this array creation throw OverflowException; a count of
			// 0 yields an empty array.
			this.m_nScrollUse = new int[this.m_nScrollUse_arraylen];
			for (int i = 0; i < this.m_nScrollUse_arraylen; ++i) {
				this.m_nScrollUse[i] = (int)(st_unpackdata.UnPackInt());
			}
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// The body is one byte of result.
	/// </summary>
	public class CMD_BATTLE_SCROLL_USESC : ProtocolHead
	{
		public byte	m_nResult; // 结果
		public CMD_BATTLE_SCROLL_USESC()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			st_packdata.PackByte(this.m_nResult);
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			this.m_nResult = (byte)(st_unpackdata.UnPackByte());
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// The body is three ints; the two uint fields go through int casts that keep their bit pattern
	/// both ways.
	/// </summary>
	public class CMD_BATTLE_CONTEXT_GETCS : ProtocolHead
	{
		public uint	m_dwGUID; // 角色ID
		public uint	m_uReplayContextId; // 战斗回放ID
		public int	m_nBattleType; // 战斗类型
		public CMD_BATTLE_CONTEXT_GETCS()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			// Unsigned IDs above int.MaxValue are sent as negative ints and restored by the uint
			// cast in Decode.
			st_packdata.PackInt((int)(this.m_dwGUID));
			st_packdata.PackInt((int)(this.m_uReplayContextId));
			st_packdata.PackInt(this.m_nBattleType);
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			// The reverse cast returns the original uint, because both conversions keep the same
			// 32 bits.
			this.m_dwGUID = (uint)(st_unpackdata.UnPackInt());
			this.m_uReplayContextId = (uint)(st_unpackdata.UnPackInt());
			this.m_nBattleType = (int)(st_unpackdata.UnPackInt());
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// The body is an int result, then a short count, then that many Pack_BattleContext records.
	/// </summary>
	public class CMD_BATTLE_CONTEXT_GETSC : ProtocolHead
	{
		public int	m_nResult; // 结果
		/// <summary>
		/// Must match the length of m_stBattleContext when encoding, since the loop indexes the
		/// array this many times.
		/// </summary>
		public short	m_stBattleContext_arraylen; // 数组长度
		public Pack_BattleContext[]	m_stBattleContext; // 战斗上下文
		public CMD_BATTLE_CONTEXT_GETSC()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			st_packdata.PackInt(this.m_nResult);
			st_packdata.PackShort(this.m_stBattleContext_arraylen);
			for (int i = 0; i < this.m_stBattleContext_arraylen; ++i) {
				Pack_BattleContext temp_m_stBattleContext = this.m_stBattleContext[i];
				int m_stBattleContext_byteoffset = st_packdata.GetCurrentPosition();
				int m_stBattleContext_bytearraylen = buffersize - st_packdata.GetSize();
				temp_m_stBattleContext.Encode(ref buffer, ref m_stBattleContext_bytearraylen, m_stBattleContext_byteoffset);
				st_packdata.SetPointOffset(m_stBattleContext_bytearraylen);
			}
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			this.m_nResult = (int)(st_unpackdata.UnPackInt());
			this.m_stBattleContext_arraylen = (short)(st_unpackdata.UnPackShort());
			// The array is sized from the wire count; a negative count throws OverflowException,
			// and 0 gives an empty array.
			this.m_stBattleContext = new Pack_BattleContext[this.m_stBattleContext_arraylen];
			for (int i = 0; i < this.m_stBattleContext_arraylen; ++i) {
				int m_stBattleContext_byteoffset = st_unpackdata.GetCurrentPosition();
				Pack_BattleContext temp_m_stBattleContext = new Pack_BattleContext();
				// Each context decodes from the position the previous one ended at, so one record
				// reporting a wrong length misplaces every record after it.
				int m_stBattleContext_bytelen = temp_m_stBattleContext.Decode(ref buffer, m_stBattleContext_byteoffset, tailIndex);
				st_unpackdata.SetPointOffset(m_stBattleContext_bytelen);
				this.m_stBattleContext[i] = temp_m_stBattleContext;
			}
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// The body is one int join type.
	/// </summary>
	public class CMD_ARENA_JOIN_REQUESTCS : ProtocolHead
	{
		public int	m_nJoinType; // 参战类型
		public CMD_ARENA_JOIN_REQUESTCS()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			st_packdata.PackInt(this.m_nJoinType);
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			this.m_nJoinType = (int)(st_unpackdata.UnPackInt());
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
	
	/// <summary>
	/// The body is a short count followed by that many MercenarySyncData records, the same record
	/// type CMD_LEVEL_BATTLE_VERIFYSC sends as a single m_newMer.
	/// </summary>
	public class CMD_ARENA_JOIN_REQUESTSC : ProtocolHead
	{
		/// <summary>
		/// Must match the length of m_listMers when encoding; a larger count throws
		/// IndexOutOfRangeException in the loop.
		/// </summary>
		public short	m_listMers_arraylen; // 数组长度
		public MercenarySyncData[]	m_listMers; // 佣兵
		public CMD_ARENA_JOIN_REQUESTSC()
		{
		}
		
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer st_packdata = 
				new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
			st_packdata.PackShort(this.m_listMers_arraylen);
			for (int i = 0; i < this.m_listMers_arraylen; ++i) {
				MercenarySyncData temp_m_listMers = this.m_listMers[i];
				int m_listMers_byteoffset = st_packdata.GetCurrentPosition();
				// The room left shrinks as each mercenary is packed, because GetSize grows after
				// every SetPointOffset.
				int m_listMers_bytearraylen = buffersize - st_packdata.GetSize();
				temp_m_listMers.Encode(ref buffer, ref m_listMers_bytearraylen, m_listMers_byteoffset);
				st_packdata.SetPointOffset(m_listMers_bytearraylen);
			}
			buffersize = st_packdata.GetSize();
			Len = (ushort)(buffersize + 13);
			int unpack_index = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref unpack_index, 0);			
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer st_unpackdata =
				new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
			this.m_listMers_arraylen = (short)(st_unpackdata.UnPackShort());
			// A negative wire count makes this array creation throw OverflowException before any
			// mercenary is read.
			this.m_listMers = new MercenarySyncData[this.m_listMers_arraylen];
			for (int i = 0; i < this.m_listMers_arraylen; ++i) {
				int m_listMers_byteoffset = st_unpackdata.GetCurrentPosition();
				MercenarySyncData temp_m_listMers = new MercenarySyncData();
				int m_listMers_bytelen = temp_m_listMers.Decode(ref buffer, m_listMers_byteoffset, tailIndex);
				st_unpackdata.SetPointOffset(m_listMers_bytelen);
				this.m_listMers[i] = temp_m_listMers;
			}
			// The returned length covers the count and every mercenary record, since each record's
			// length was added through SetPointOffset.
			int datalen = st_unpackdata.GetSize();
			Len = (ushort)(datalen + 13);
			int unpack_index = 13;
			base.Decode(ref buffer, 0, unpack_index);
			return datalen;
		}
	}
}
