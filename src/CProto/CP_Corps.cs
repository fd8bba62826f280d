/*
 * Serializes and parses the request and reply messages below, each a ProtocolHead subclass with
 * paired Encode and Decode overrides. Encode packs the body from startIndex + 13 and nests record
 * fields: each record gets the capacity still unused, and the packer then advances by the size
 * that record reports. After the body, Encode sets Len to the body size plus 13 and calls the base
 * Encode with index 0 and size 13. Decode reads the fields back in the same order from startIndex
 * + 13, builds new records and arrays, and calls the base Decode on bytes 0 to 13. It returns the
 * body size alone, so sender and receiver must agree exactly on field order.
 */
using System;

namespace CProto
{
	/// <summary>
	/// 请求仙盟基本信息
	/// </summary>
	public class CMD_CORPS_BASE_INFO_GETCS: ProtocolHead
	{
		/// <summary>
		/// The entire body of this request; it is packed and read back, but nothing in these
		/// methods interprets its value.
		/// </summary>
		public byte m_bReserve;                              ///< 保留

		public CMD_CORPS_BASE_INFO_GETCS()
		{
		}

		/// <summary>
		/// buffersize enters as the capacity the caller offers and leaves as the full message size:
		/// if GetSize reports 1 after the reserve byte, Len and buffersize both become 14.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tmpPackBuffer;
			// Packing starts 13 bytes past startIndex, which leaves the front of the message free
			// for the base header written after the body is measured.
			tmpPackBuffer = new Protocol.TPackBuffer(ref buffer,
				buffersize, startIndex + 13);
			tmpPackBuffer.PackByte(m_bReserve);
			buffersize = tmpPackBuffer.GetSize();
			// Len is set from the measured body before base.Encode runs, so the header step sees
			// the final length rather than a stale one.
			Len = (UInt16)(buffersize + 13);
			int tmpStartIndex = 13;
			buffersize = buffersize + 13;
			// tmpStartIndex goes in by ref as the size 13, and the start index is the literal 0,
			// so the header lands at the very front of buffer whatever startIndex was.
			base.Encode(ref buffer, ref tmpStartIndex, 0);
		}

		/// <summary>
		/// Returns only the body length, while Len holds body plus 13; the base header is read from
		/// index 0 up to 13, independent of startIndex.
		/// </summary>
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tmpUnPackBuffer;
			tmpUnPackBuffer = new Protocol.TUnpackBuffer(ref buffer,
				startIndex + 13, tailIndex);
			m_bReserve = tmpUnPackBuffer.UnPackByte();
			int tmpLen = tmpUnPackBuffer.GetSize();
			Len = (UInt16)(tmpLen + 13);
			int tmpStartIndex = 13;
			base.Decode(ref buffer, 0, tmpStartIndex);
			return tmpLen;
		}
	}
		
	/// <summary>
	/// 仙盟基础信息返回
	/// </summary>
	public class CMD_CORPS_BASE_INFO_GETSC: ProtocolHead
	{
		/// <summary>
		/// Encoded first, then m_bsAssetsInfo; no count or tag separates the two in this message,
		/// so Decode must read them in exactly this order.
		/// </summary>
		public CorpsBaseData m_bsCorpsBaseInfo;                      ///< 仙盟基础数据
		public CorpsAssetsData m_bsAssetsInfo;                       ///< 仙盟财产属性

		public CMD_CORPS_BASE_INFO_GETSC()
		{
		}

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tmpPackBuffer;
			tmpPackBuffer = new Protocol.TPackBuffer(ref buffer,
				buffersize, startIndex + 13);
			
			// tmpbuffersize goes in as the capacity left (buffersize minus bytes already packed)
			// and comes back holding the size the record reports. SetPointOffset uses that size to
			// move the packer past the record.
			int currPostion = tmpPackBuffer.GetCurrentPosition();
			int tmpbuffersize = buffersize - tmpPackBuffer.GetSize();
			m_bsCorpsBaseInfo.Encode(ref buffer, ref tmpbuffersize, currPostion);
			tmpPackBuffer.SetPointOffset(tmpbuffersize);
			
			
			// Recomputed after the first record so the assets record only gets what remains: with
			// buffersize 500 and GetSize at 120, it is offered 380.
			currPostion = tmpPackBuffer.GetCurrentPosition();
			tmpbuffersize = buffersize - tmpPackBuffer.GetSize();
			m_bsAssetsInfo.Encode(ref buffer, ref tmpbuffersize, currPostion);
			tmpPackBuffer.SetPointOffset(tmpbuffersize);
			
			
			// buffersize is reused: it held the caller's capacity, now becomes the body size, and
			// two lines later the full message size.
			buffersize = tmpPackBuffer.GetSize();
			Len = (UInt16)(buffersize + 13);
			int tmpStartIndex = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref tmpStartIndex, 0);
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tmpUnPackBuffer;
			tmpUnPackBuffer = new Protocol.TUnpackBuffer(ref buffer,
				startIndex + 13, tailIndex);
			
			// New instances are built on every Decode, so a message object reused for several
			// packets never keeps records from an earlier one.
			m_bsCorpsBaseInfo = new CorpsBaseData();
			int currPostion = tmpUnPackBuffer.GetCurrentPosition();
			// The nested Decode starts at the unpacker's current position, and its return value
			// goes to SetPointOffset, mirroring how Encode advances by the size each record
			// reports.
			int curPos = m_bsCorpsBaseInfo.Decode(ref buffer, currPostion, tailIndex);
			tmpUnPackBuffer.SetPointOffset(curPos);
			
			m_bsAssetsInfo = new CorpsAssetsData();
			currPostion = tmpUnPackBuffer.GetCurrentPosition();
			curPos = m_bsAssetsInfo.Decode(ref buffer, currPostion, tailIndex);
			tmpUnPackBuffer.SetPointOffset(curPos);
			
			int tmpLen = tmpUnPackBuffer.GetSize();
			Len = (UInt16)(tmpLen + 13);
			int tmpStartIndex = 13;
			base.Decode(ref buffer, 0, tmpStartIndex);
			return tmpLen;
		}
	}
		
	/// <summary>
	/// 请求仙盟成员信息
	/// </summary>
	public class CMD_CORPS_MEMBERS_GETCS: ProtocolHead
	{
		public byte m_bReserve;                      ///< 保留

		public CMD_CORPS_MEMBERS_GETCS()
		{
		}

		/// <summary>
		/// Same layout as the base-info request: one reserve byte after the 13-byte header slot, so
		/// Len comes out as body size plus 13.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tmpPackBuffer;
			tmpPackBuffer = new Protocol.TPackBuffer(ref buffer,
				buffersize, startIndex + 13);
			tmpPackBuffer.PackByte(m_bReserve);
			buffersize = tmpPackBuffer.GetSize();
			Len = (UInt16)(buffersize + 13);
			int tmpStartIndex = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref tmpStartIndex, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tmpUnPackBuffer;
			tmpUnPackBuffer = new Protocol.TUnpackBuffer(ref buffer,
				startIndex + 13, tailIndex);
			m_bReserve = tmpUnPackBuffer.UnPackByte();
			int tmpLen = tmpUnPackBuffer.GetSize();
			Len = (UInt16)(tmpLen + 13);
			int tmpStartIndex = 13;
			base.Decode(ref buffer, 0, tmpStartIndex);
			return tmpLen;
		}
	}
		
	/// <summary>
	/// 仙盟成员返回
	/// </summary>
	public class CMD_CORPS_MEMBERS_GETSC: ProtocolHead
	{
		public CorpsBaseData m_bsCorpsBaseInfo;                      ///< 仙盟基础数据
		public CorpsAssetsData m_bsAssetsInfo;                       ///< 仙盟财产属性
		/// <summary>
		/// Written as an Int16 ahead of the member records, and it, not m_meCorpsMem.Length,
		/// decides how many are encoded; it must not exceed the array length and cannot go above
		/// 32767.
		/// </summary>
		public Int16 m_meCorpsMem_arraylen;
		public CorpsMembersData[] m_meCorpsMem;

		public CMD_CORPS_MEMBERS_GETSC()
		{
		}

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tmpPackBuffer;
			tmpPackBuffer = new Protocol.TPackBuffer(ref buffer,
				buffersize, startIndex + 13);
			
			int currPostion = tmpPackBuffer.GetCurrentPosition();
			int tmpbuffersize = buffersize - tmpPackBuffer.GetSize();
			m_bsCorpsBaseInfo.Encode(ref buffer, ref tmpbuffersize, currPostion);
			tmpPackBuffer.SetPointOffset(tmpbuffersize);
			
			
			currPostion = tmpPackBuffer.GetCurrentPosition();
			tmpbuffersize = buffersize - tmpPackBuffer.GetSize();
			m_bsAssetsInfo.Encode(ref buffer, ref tmpbuffersize, currPostion);
			tmpPackBuffer.SetPointOffset(tmpbuffersize);
			
			// The member count follows both fixed records directly, so a receiver reaches it only
			// after consuming the base and assets records in full.
			tmpPackBuffer.PackShort(m_meCorpsMem_arraylen);
			for (int i = 0; i < m_meCorpsMem_arraylen; i++) {
				CorpsMembersData pack = m_meCorpsMem [i];
				// Each member is offered the capacity left after every earlier byte, so a long
				// member list steadily shrinks what later members may use.
				currPostion = tmpPackBuffer.GetCurrentPosition ();
				tmpbuffersize = buffersize - tmpPackBuffer.GetSize ();
				pack.Encode (ref buffer, ref tmpbuffersize, currPostion);
				tmpPackBuffer.SetPointOffset (tmpbuffersize);
			}
			buffersize = tmpPackBuffer.GetSize ();
			// Len is a UInt16 built from an int; in the default unchecked context, a body larger
			// than 65522 bytes makes this cast keep only the low 16 bits, which bounds how many
			// members fit.
			Len = (UInt16)(buffersize + 13);
			int tmpStartIndex = 13;
			buffersize = buffersize + 13;
			base.Encode (ref buffer, ref tmpStartIndex, 0);
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tmpUnPackBuffer;
			tmpUnPackBuffer = new Protocol.TUnpackBuffer(ref buffer,
				startIndex + 13, tailIndex);
			
			m_bsCorpsBaseInfo = new CorpsBaseData();
			int currPostion = tmpUnPackBuffer.GetCurrentPosition();
			int curPos = m_bsCorpsBaseInfo.Decode(ref buffer, currPostion, tailIndex);
			tmpUnPackBuffer.SetPointOffset(curPos);
			
			m_bsAssetsInfo = new CorpsAssetsData();
			currPostion = tmpUnPackBuffer.GetCurrentPosition();
			curPos = m_bsAssetsInfo.Decode(ref buffer, currPostion, tailIndex);
			tmpUnPackBuffer.SetPointOffset(curPos);
			
			m_meCorpsMem_arraylen = tmpUnPackBuffer.UnPackShort();
			// A zero count gives an empty array and skips the loop; a negative Int16 makes the
			// allocation throw OverflowException and ends the decode.
			m_meCorpsMem = new CorpsMembersData[ m_meCorpsMem_arraylen ];
			for (int i = 0; i < m_meCorpsMem_arraylen; i++) {
				currPostion = tmpUnPackBuffer.GetCurrentPosition ();
				CorpsMembersData pack = new CorpsMembersData();
				curPos = pack.Decode (ref buffer, currPostion, tailIndex);
				tmpUnPackBuffer.SetPointOffset (curPos);
				m_meCorpsMem [i] = pack;
			}
			int tmpLen = tmpUnPackBuffer.GetSize();
			Len = (UInt16)(tmpLen + 13);
			int tmpStartIndex = 13;
			base.Decode(ref buffer, 0, tmpStartIndex);
			return tmpLen;
		}
	}
		
	/// <summary>
	/// 请求仙盟战相关信息
	/// </summary>
	public class CMD_CORPS_BATTLE_INFO_GETCS: ProtocolHead
	{
		public byte m_bReserve;                      ///< 保留

		public CMD_CORPS_BATTLE_INFO_GETCS()
		{
		}

		/// <summary>
		/// Packs only the reserve byte, the same body the other corps requests send, so the message
		/// type, not the body, tells these requests apart.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tmpPackBuffer;
			tmpPackBuffer = new Protocol.TPackBuffer(ref buffer,
				buffersize, startIndex + 13);
			tmpPackBuffer.PackByte(m_bReserve);
			buffersize = tmpPackBuffer.GetSize();
			Len = (UInt16)(buffersize + 13);
			int tmpStartIndex = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref tmpStartIndex, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tmpUnPackBuffer;
			tmpUnPackBuffer = new Protocol.TUnpackBuffer(ref buffer,
				startIndex + 13, tailIndex);
			m_bReserve = tmpUnPackBuffer.UnPackByte();
			int tmpLen = tmpUnPackBuffer.GetSize();
			Len = (UInt16)(tmpLen + 13);
			int tmpStartIndex = 13;
			base.Decode(ref buffer, 0, tmpStartIndex);
			return tmpLen;
		}
	}
		
	/// <summary>
	/// 仙盟战信息返回
	/// </summary>
	public class CMD_CORPS_BATTLE_INFO_GETSC: ProtocolHead
	{
		public CorpsBaseData m_bsCorpsBaseInfo;                      ///< 仙盟基础数据
		public CorpsAssetsData m_bsAssetsInfo;                       ///< 仙盟财产属性
		/// <summary>
		/// The third fixed record sits after the base and assets records and before the two counted
		/// lists; Encode and Decode both keep this order.
		/// </summary>
		public CorpsBattleFightData m_foFightInfo;                   ///< 仙盟战数据
		/// <summary>
		/// Each list has its own Int16 count written immediately before its records, so points and
		/// history are stored back to back with no offsets between them.
		/// </summary>
		public Int16 m_szPointsInfo_arraylen;
		public CorpsBattlePointData[] m_szPointsInfo;
		public Int16 m_szFightHis_arraylen;
		public CorpsBattleHisData[] m_szFightHis;

		public CMD_CORPS_BATTLE_INFO_GETSC()
		{
		}

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tmpPackBuffer;
			tmpPackBuffer = new Protocol.TPackBuffer(ref buffer,
				buffersize, startIndex + 13);
			
			int currPostion = tmpPackBuffer.GetCurrentPosition();
			int tmpbuffersize = buffersize - tmpPackBuffer.GetSize();
			m_bsCorpsBaseInfo.Encode(ref buffer, ref tmpbuffersize, currPostion);
			tmpPackBuffer.SetPointOffset(tmpbuffersize);
			
			
			currPostion = tmpPackBuffer.GetCurrentPosition();
			tmpbuffersize = buffersize - tmpPackBuffer.GetSize();
			m_bsAssetsInfo.Encode(ref buffer, ref tmpbuffersize, currPostion);
			tmpPackBuffer.SetPointOffset(tmpbuffersize);
			
			
			currPostion = tmpPackBuffer.GetCurrentPosition();
			tmpbuffersize = buffersize - tmpPackBuffer.GetSize();
			m_foFightInfo.Encode(ref buffer, ref tmpbuffersize, currPostion);
			tmpPackBuffer.SetPointOffset(tmpbuffersize);
			
			tmpPackBuffer.PackShort(m_szPointsInfo_arraylen);
			for (int i = 0; i < m_szPointsInfo_arraylen; i++) {
				CorpsBattlePointData pack = m_szPointsInfo [i];
				currPostion = tmpPackBuffer.GetCurrentPosition ();
				tmpbuffersize = buffersize - tmpPackBuffer.GetSize ();
				pack.Encode (ref buffer, ref tmpbuffersize, currPostion);
				tmpPackBuffer.SetPointOffset (tmpbuffersize);
			}
			// The history count is packed only after every point record, so where it falls depends
			// on the sizes all point records reported.
			tmpPackBuffer.PackShort(m_szFightHis_arraylen);
			for (int i = 0; i < m_szFightHis_arraylen; i++) {
				CorpsBattleHisData pack = m_szFightHis [i];
				currPostion = tmpPackBuffer.GetCurrentPosition ();
				tmpbuffersize = buffersize - tmpPackBuffer.GetSize ();
				pack.Encode (ref buffer, ref tmpbuffersize, currPostion);
				tmpPackBuffer.SetPointOffset (tmpbuffersize);
			}
			buffersize = tmpPackBuffer.GetSize ();
			Len = (UInt16)(buffersize + 13);
			int tmpStartIndex = 13;
			buffersize = buffersize + 13;
			base.Encode (ref buffer, ref tmpStartIndex, 0);
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tmpUnPackBuffer;
			tmpUnPackBuffer = new Protocol.TUnpackBuffer(ref buffer,
				startIndex + 13, tailIndex);
			
			m_bsCorpsBaseInfo = new CorpsBaseData();
			int currPostion = tmpUnPackBuffer.GetCurrentPosition();
			int curPos = m_bsCorpsBaseInfo.Decode(ref buffer, currPostion, tailIndex);
			tmpUnPackBuffer.SetPointOffset(curPos);
			
			m_bsAssetsInfo = new CorpsAssetsData();
			currPostion = tmpUnPackBuffer.GetCurrentPosition();
			curPos = m_bsAssetsInfo.Decode(ref buffer, currPostion, tailIndex);
			tmpUnPackBuffer.SetPointOffset(curPos);
			
			// Decoded after the assets record to match Encode's order; reading it before the
			// assets would misalign every field that follows.
			m_foFightInfo = new CorpsBattleFightData();
			currPostion = tmpUnPackBuffer.GetCurrentPosition();
			curPos = m_foFightInfo.Decode(ref buffer, currPostion, tailIndex);
			tmpUnPackBuffer.SetPointOffset(curPos);
			
			m_szPointsInfo_arraylen = tmpUnPackBuffer.UnPackShort();
			m_szPointsInfo = new CorpsBattlePointData[ m_szPointsInfo_arraylen ];
			for (int i = 0; i < m_szPointsInfo_arraylen; i++) {
				currPostion = tmpUnPackBuffer.GetCurrentPosition ();
				CorpsBattlePointData pack = new CorpsBattlePointData();
				curPos = pack.Decode (ref buffer, currPostion, tailIndex);
				tmpUnPackBuffer.SetPointOffset (curPos);
				m_szPointsInfo [i] = pack;
			}
			// Read only after the point loop has moved the unpacker past every point record, so a
			// misreported point size shifts this count onto the wrong bytes.
			m_szFightHis_arraylen = tmpUnPackBuffer.UnPackShort();
			m_szFightHis = new CorpsBattleHisData[ m_szFightHis_arraylen ];
			for (int i = 0; i < m_szFightHis_arraylen; i++) {
				currPostion = tmpUnPackBuffer.GetCurrentPosition ();
				CorpsBattleHisData pack = new CorpsBattleHisData();
				curPos = pack.Decode (ref buffer, currPostion, tailIndex);
				tmpUnPackBuffer.SetPointOffset (curPos);
				m_szFightHis [i] = pack;
			}
			// GetSize here spans all three records and both counted lists, which is why it is
			// taken only after the history loop ends.
			int tmpLen = tmpUnPackBuffer.GetSize();
			Len = (UInt16)(tmpLen + 13);
			int tmpStartIndex = 13;
			base.Decode(ref buffer, 0, tmpStartIndex);
			return tmpLen;
		}
	}
		
	/// <summary>
	/// 请求仙盟所有信息
	/// </summary>
	public class CMD_CORPS_ALL_INFO_GETCS: ProtocolHead
	{
		public byte m_bReserve;

		public CMD_CORPS_ALL_INFO_GETCS()
		{
		}

		/// <summary>
		/// One reserve byte again; Decode below returns the size of that body, not including the 13
		/// header bytes.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tmpPackBuffer;
			tmpPackBuffer = new Protocol.TPackBuffer(ref buffer,
				buffersize, startIndex + 13);
			tmpPackBuffer.PackByte(m_bReserve);
			buffersize = tmpPackBuffer.GetSize();
			Len = (UInt16)(buffersize + 13);
			int tmpStartIndex = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref tmpStartIndex, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tmpUnPackBuffer;
			tmpUnPackBuffer = new Protocol.TUnpackBuffer(ref buffer,
				startIndex + 13, tailIndex);
			m_bReserve = tmpUnPackBuffer.UnPackByte();
			int tmpLen = tmpUnPackBuffer.GetSize();
			Len = (UInt16)(tmpLen + 13);
			int tmpStartIndex = 13;
			base.Decode(ref buffer, 0, tmpStartIndex);
			return tmpLen;
		}
	}
		
	/// <summary>
	/// 仙盟所有信息返回 
	/// </summary>
	public class CMD_CORPS_ALL_INFO_GETSC: ProtocolHead
	{
		public CorpsBaseData m_bsCorpsBaseInfo;                      ///< 仙盟基础数据
		public CorpsAssetsData m_bsAssetsInfo;                       ///< 仙盟财产属性
		/// <summary>
		/// This reply's body order is base, assets, member count and members, fight record, point
		/// count and points, history count and history, then the area record.
		/// </summary>
		public Int16 m_meCorpsMem_arraylen;
		public CorpsMembersData[] m_meCorpsMem;				         ///< 仙盟成员信息
		public CorpsBattleFightData m_foFightInfo;					 ///< 仙盟战数据
		public Int16 m_szPointsInfo_arraylen;
		public CorpsBattlePointData[] m_szPointsInfo;				///< 仙盟据点信息
		public Int16 m_szFightHis_arraylen;
		public CorpsBattleHisData[] m_szFightHis;					///< 仙盟战历史数据（保留所有的）
		/// <summary>
		/// The last field of the body; it is found only by walking every field before it, including
		/// all three counted lists.
		/// </summary>
		public CorpsBattleMapData m_szAreaHis;						 ///< 占领历史数据（保留所有的）

		public CMD_CORPS_ALL_INFO_GETSC()
		{
		}

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tmpPackBuffer;
			tmpPackBuffer = new Protocol.TPackBuffer(ref buffer,
				buffersize, startIndex + 13);
			
			int currPostion = tmpPackBuffer.GetCurrentPosition();
			int tmpbuffersize = buffersize - tmpPackBuffer.GetSize();
			m_bsCorpsBaseInfo.Encode(ref buffer, ref tmpbuffersize, currPostion);
			tmpPackBuffer.SetPointOffset(tmpbuffersize);
			
			
			currPostion = tmpPackBuffer.GetCurrentPosition();
			tmpbuffersize = buffersize - tmpPackBuffer.GetSize();
			m_bsAssetsInfo.Encode(ref buffer, ref tmpbuffersize, currPostion);
			tmpPackBuffer.SetPointOffset(tmpbuffersize);
			
			// Members come between the assets and fight records here, whereas the battle-info
			// reply puts the fight record right after assets, so the two layouts cannot be
			// swapped.
			tmpPackBuffer.PackShort(m_meCorpsMem_arraylen);
			for (int i = 0; i < m_meCorpsMem_arraylen; i++) {
				CorpsMembersData pack = m_meCorpsMem [i];
				currPostion = tmpPackBuffer.GetCurrentPosition ();
				tmpbuffersize = buffersize - tmpPackBuffer.GetSize ();
				pack.Encode (ref buffer, ref tmpbuffersize, currPostion);
				tmpPackBuffer.SetPointOffset (tmpbuffersize);
			}
			
			currPostion = tmpPackBuffer.GetCurrentPosition();
			tmpbuffersize = buffersize - tmpPackBuffer.GetSize();
			m_foFightInfo.Encode(ref buffer, ref tmpbuffersize, currPostion);
			tmpPackBuffer.SetPointOffset(tmpbuffersize);
			
			tmpPackBuffer.PackShort(m_szPointsInfo_arraylen);
			for (int i = 0; i < m_szPointsInfo_arraylen; i++) {
				CorpsBattlePointData pack = m_szPointsInfo [i];
				currPostion = tmpPackBuffer.GetCurrentPosition ();
				tmpbuffersize = buffersize - tmpPackBuffer.GetSize ();
				pack.Encode (ref buffer, ref tmpbuffersize, currPostion);
				tmpPackBuffer.SetPointOffset (tmpbuffersize);
			}
			// The third Int16 count in this body; like the others, it must not exceed its array's
			// length, because the loop indexes m_szFightHis by it.
			tmpPackBuffer.PackShort(m_szFightHis_arraylen);
			for (int i = 0; i < m_szFightHis_arraylen; i++) {
				CorpsBattleHisData pack = m_szFightHis [i];
				currPostion = tmpPackBuffer.GetCurrentPosition ();
				tmpbuffersize = buffersize - tmpPackBuffer.GetSize ();
				pack.Encode (ref buffer, ref tmpbuffersize, currPostion);
				tmpPackBuffer.SetPointOffset (tmpbuffersize);
			}
			
			currPostion = tmpPackBuffer.GetCurrentPosition();
			tmpbuffersize = buffersize - tmpPackBuffer.GetSize();
			// The area record is encoded last, so its capacity is whatever the three lists and the
			// fixed records left over.
			m_szAreaHis.Encode(ref buffer, ref tmpbuffersize, currPostion);
			tmpPackBuffer.SetPointOffset(tmpbuffersize);
			
			buffersize = tmpPackBuffer.GetSize ();
			Len = (UInt16)(buffersize + 13);
			int tmpStartIndex = 13;
			buffersize = buffersize + 13;
			base.Encode (ref buffer, ref tmpStartIndex, 0);
		}
		
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tmpUnPackBuffer;
			tmpUnPackBuffer = new Protocol.TUnpackBuffer(ref buffer,
				startIndex + 13, tailIndex);
			
			m_bsCorpsBaseInfo = new CorpsBaseData();
			int currPostion = tmpUnPackBuffer.GetCurrentPosition();
			int curPos = m_bsCorpsBaseInfo.Decode(ref buffer, currPostion, tailIndex);
			tmpUnPackBuffer.SetPointOffset(curPos);
			
			m_bsAssetsInfo = new CorpsAssetsData();
			currPostion = tmpUnPackBuffer.GetCurrentPosition();
			curPos = m_bsAssetsInfo.Decode(ref buffer, currPostion, tailIndex);
			tmpUnPackBuffer.SetPointOffset(curPos);
			
			m_meCorpsMem_arraylen = tmpUnPackBuffer.UnPackShort();
			m_meCorpsMem = new CorpsMembersData[ m_meCorpsMem_arraylen ];
			for (int i = 0; i < m_meCorpsMem_arraylen; i++) {
				currPostion = tmpUnPackBuffer.GetCurrentPosition ();
				CorpsMembersData pack = new CorpsMembersData();
				curPos = pack.Decode (ref buffer, currPostion, tailIndex);
				tmpUnPackBuffer.SetPointOffset (curPos);
				m_meCorpsMem [i] = pack;
			}
			
			// Decoded between the member loop and the points count, matching its position in
			// Encode; moving either call changes every later read.
			m_foFightInfo = new CorpsBattleFightData();
			currPostion = tmpUnPackBuffer.GetCurrentPosition();
			curPos = m_foFightInfo.Decode(ref buffer, currPostion, tailIndex);
			tmpUnPackBuffer.SetPointOffset(curPos);
			
			m_szPointsInfo_arraylen = tmpUnPackBuffer.UnPackShort();
			m_szPointsInfo = new CorpsBattlePointData[ m_szPointsInfo_arraylen ];
			for (int i = 0; i < m_szPointsInfo_arraylen; i++) {
				currPostion = tmpUnPackBuffer.GetCurrentPosition ();
				CorpsBattlePointData pack = new CorpsBattlePointData();
				curPos = pack.Decode (ref buffer, currPostion, tailIndex);
				tmpUnPackBuffer.SetPointOffset (curPos);
				m_szPointsInfo [i] = pack;
			}
			m_szFightHis_arraylen = tmpUnPackBuffer.UnPackShort();
			m_szFightHis = new CorpsBattleHisData[ m_szFightHis_arraylen ];
			for (int i = 0; i < m_szFightHis_arraylen; i++) {
				currPostion = tmpUnPackBuffer.GetCurrentPosition ();
				CorpsBattleHisData pack = new CorpsBattleHisData();
				curPos = pack.Decode (ref buffer, currPostion, tailIndex);
				tmpUnPackBuffer.SetPointOffset (curPos);
				m_szFightHis [i] = pack;
			}
			
			// Created and decoded last, so the GetSize taken right after covers the whole body.
			m_szAreaHis = new CorpsBattleMapData();
			currPostion = tmpUnPackBuffer.GetCurrentPosition();
			curPos = m_szAreaHis.Decode(ref buffer, currPostion, tailIndex);
			tmpUnPackBuffer.SetPointOffset(curPos);
			
			int tmpLen = tmpUnPackBuffer.GetSize();
			Len = (UInt16)(tmpLen + 13);
			int tmpStartIndex = 13;
			base.Decode(ref buffer, 0, tmpStartIndex);
			return tmpLen;
		}
	}

	/// <summary>
	/// 仙盟搜索请求
	/// </summary>
	public class CMD_CORPS_SEARCHCS : ProtocolHead
	{
		public byte m_bFlag;                         ///< 搜索标志：0-id,1-name
		/// <summary>
		/// Written as the length prefix, but the bytes come from PackByteArray on m_szSearchStr, so
		/// the caller must keep this count equal to the array length for the receiver to read the
		/// right number of bytes.
		/// </summary>
		public Int16 m_szSearchStr_arraylen;
		public byte[] m_szSearchStr;				 ///< 搜索字符

		public CMD_CORPS_SEARCHCS()
		{
		}

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tmpPackBuffer;
			tmpPackBuffer = new Protocol.TPackBuffer(ref buffer,
				buffersize, startIndex + 13);
			tmpPackBuffer.PackByte(m_bFlag);
			// The flag and the count are packed before the bytes, so a decoder knows how many
			// search bytes to take before reaching them.
			tmpPackBuffer.PackShort(m_szSearchStr_arraylen);
			tmpPackBuffer.PackByteArray(ref m_szSearchStr);
			buffersize = tmpPackBuffer.GetSize();
			Len = (UInt16)(buffersize + 13);
			int tmpStartIndex = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref tmpStartIndex, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tmpUnPackBuffer;
			tmpUnPackBuffer = new Protocol.TUnpackBuffer(ref buffer,
				startIndex + 13, tailIndex);
			m_bFlag = tmpUnPackBuffer.UnPackByte();
			m_szSearchStr_arraylen = tmpUnPackBuffer.UnPackShort();
			// A negative count read from the wire makes this allocation throw OverflowException
			// before any search bytes are read.
			m_szSearchStr = new byte[ m_szSearchStr_arraylen ];
			// Takes exactly the count just unpacked; no text decoding happens here, so turning the
			// bytes into a string is left to the caller.
			m_szSearchStr = tmpUnPackBuffer.UnPackByteArray(m_szSearchStr_arraylen);
			int tmpLen = tmpUnPackBuffer.GetSize();
			Len = (UInt16)(tmpLen + 13);
			int tmpStartIndex = 13;
			base.Decode(ref buffer, 0, tmpStartIndex);
			return tmpLen;
		}
	}

	/// <summary>
	/// 仙盟搜索返回
	/// </summary>
	public class CMD_CORPS_SEARCHSC : ProtocolHead
	{
		/// <summary>
		/// Number of search results; zero is valid, and then the body holds only this count.
		/// </summary>
		public Int16 m_meCorps_arraylen;
		public CorpsSearchData[] m_meCorps;

		public CMD_CORPS_SEARCHSC()
		{
		}

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tmpPackBuffer;
			tmpPackBuffer = new Protocol.TPackBuffer(ref buffer,
				buffersize, startIndex + 13);
			tmpPackBuffer.PackShort(m_meCorps_arraylen);
			// Each result is packed through its own Encode, with capacity and advance handled the
			// same way as the nested records in the other replies.
			for (int i = 0; i < m_meCorps_arraylen; i++) {
				CorpsSearchData pack = m_meCorps [i];
				int currPostion = tmpPackBuffer.GetCurrentPosition ();
				int tmpbuffersize = buffersize - tmpPackBuffer.GetSize ();
				pack.Encode (ref buffer, ref tmpbuffersize, currPostion);
				tmpPackBuffer.SetPointOffset (tmpbuffersize);
			}
			buffersize = tmpPackBuffer.GetSize ();
			Len = (UInt16)(buffersize + 13);
			int tmpStartIndex = 13;
			buffersize = buffersize + 13;
			base.Encode (ref buffer, ref tmpStartIndex, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tmpUnPackBuffer;
			tmpUnPackBuffer = new Protocol.TUnpackBuffer(ref buffer,
				startIndex + 13, tailIndex);
			m_meCorps_arraylen = tmpUnPackBuffer.UnPackShort();
			// A negative count throws OverflowException here; zero gives an empty result array.
			m_meCorps = new CorpsSearchData[ m_meCorps_arraylen ];
			for (int i = 0; i < m_meCorps_arraylen; i++) {
				int currPostion = tmpUnPackBuffer.GetCurrentPosition ();
				CorpsSearchData pack = new CorpsSearchData();
				int curPos = pack.Decode (ref buffer, currPostion, tailIndex);
				tmpUnPackBuffer.SetPointOffset (curPos);
				m_meCorps [i] = pack;
			}
			int tmpLen = tmpUnPackBuffer.GetSize();
			Len = (UInt16)(tmpLen + 13);
			int tmpStartIndex = 13;
			base.Decode(ref buffer, 0, tmpStartIndex);
			return tmpLen;
		}
	}

	/// <summary>
	/// 仙盟排行请求
	/// </summary>
	public class CMD_CORPS_SORT_LISTCS : ProtocolHead
	{
		public byte m_bReserve;                      ///<保留

		public CMD_CORPS_SORT_LISTCS()
		{
		}

		/// <summary>
		/// The request body is just the reserve byte, so Len is the packed size of that byte plus
		/// 13.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tmpPackBuffer;
			tmpPackBuffer = new Protocol.TPackBuffer(ref buffer,
				buffersize, startIndex + 13);
			tmpPackBuffer.PackByte(m_bReserve);
			buffersize = tmpPackBuffer.GetSize();
			Len = (UInt16)(buffersize + 13);
			int tmpStartIndex = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref tmpStartIndex, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tmpUnPackBuffer;
			tmpUnPackBuffer = new Protocol.TUnpackBuffer(ref buffer,
				startIndex + 13, tailIndex);
			m_bReserve = tmpUnPackBuffer.UnPackByte();
			int tmpLen = tmpUnPackBuffer.GetSize();
			Len = (UInt16)(tmpLen + 13);
			int tmpStartIndex = 13;
			base.Decode(ref buffer, 0, tmpStartIndex);
			return tmpLen;
		}
	}

	/// <summary>
	/// 仙盟排行返回
	/// </summary>
	public class CMD_CORPS_SORT_LISTSC : ProtocolHead
	{
		/// <summary>
		/// Same count-then-records shape as the search reply but with CorpsSortlistData elements,
		/// so each reply must be decoded with its own class.
		/// </summary>
		public Int16 m_meCorps_arraylen;
		public CorpsSortlistData[] m_meCorps;

		public CMD_CORPS_SORT_LISTSC()
		{
		}

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tmpPackBuffer;
			tmpPackBuffer = new Protocol.TPackBuffer(ref buffer,
				buffersize, startIndex + 13);
			tmpPackBuffer.PackShort(m_meCorps_arraylen);
			// Loops to m_meCorps_arraylen, so the array must hold at least that many entries or
			// indexing throws.
			for (int i = 0; i < m_meCorps_arraylen; i++) {
				CorpsSortlistData pack = m_meCorps [i];
				int currPostion = tmpPackBuffer.GetCurrentPosition ();
				int tmpbuffersize = buffersize - tmpPackBuffer.GetSize ();
				pack.Encode (ref buffer, ref tmpbuffersize, currPostion);
				tmpPackBuffer.SetPointOffset (tmpbuffersize);
			}
			buffersize = tmpPackBuffer.GetSize ();
			Len = (UInt16)(buffersize + 13);
			int tmpStartIndex = 13;
			buffersize = buffersize + 13;
			base.Encode (ref buffer, ref tmpStartIndex, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tmpUnPackBuffer;
			tmpUnPackBuffer = new Protocol.TUnpackBuffer(ref buffer,
				startIndex + 13, tailIndex);
			m_meCorps_arraylen = tmpUnPackBuffer.UnPackShort();
			m_meCorps = new CorpsSortlistData[ m_meCorps_arraylen ];
			for (int i = 0; i < m_meCorps_arraylen; i++) {
				int currPostion = tmpUnPackBuffer.GetCurrentPosition ();
				CorpsSortlistData pack = new CorpsSortlistData();
				int curPos = pack.Decode (ref buffer, currPostion, tailIndex);
				tmpUnPackBuffer.SetPointOffset (curPos);
				m_meCorps [i] = pack;
			}
			int tmpLen = tmpUnPackBuffer.GetSize();
			Len = (UInt16)(tmpLen + 13);
			int tmpStartIndex = 13;
			base.Decode(ref buffer, 0, tmpStartIndex);
			return tmpLen;
		}
	}

	/// <summary>
	/// 公会聊天
	/// </summary>
	public class CMD_CORPS_CHATCS : ProtocolHead
	{
		/// <summary>
		/// The length prefix for m_szContent; as with the search string, it must equal the array's
		/// length, because the bytes are packed from the array and read back by this count.
		/// </summary>
		public Int16 m_szContent_arraylen;
		public byte[] m_szContent;

		public CMD_CORPS_CHATCS()
		{
		}

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tmpPackBuffer;
			tmpPackBuffer = new Protocol.TPackBuffer(ref buffer,
				buffersize, startIndex + 13);
			tmpPackBuffer.PackShort(m_szContent_arraylen);
			tmpPackBuffer.PackByteArray(ref m_szContent);
			buffersize = tmpPackBuffer.GetSize();
			Len = (UInt16)(buffersize + 13);
			int tmpStartIndex = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref tmpStartIndex, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tmpUnPackBuffer;
			tmpUnPackBuffer = new Protocol.TUnpackBuffer(ref buffer,
				startIndex + 13, tailIndex);
			m_szContent_arraylen = tmpUnPackBuffer.UnPackShort();
			// A negative count throws OverflowException; a zero count yields an empty message body
			// after the prefix.
			m_szContent = new byte[ m_szContent_arraylen ];
			m_szContent = tmpUnPackBuffer.UnPackByteArray(m_szContent_arraylen);
			int tmpLen = tmpUnPackBuffer.GetSize();
			Len = (UInt16)(tmpLen + 13);
			int tmpStartIndex = 13;
			base.Decode(ref buffer, 0, tmpStartIndex);
			return tmpLen;
		}
	}

	/// <summary>
	/// 公会聊天返回
	/// </summary>
	public class CMD_CORPS_CHATSC : ProtocolHead
	{
		/// <summary>
		/// Packed with PackInt rather than PackByte, so this reply's body differs in size from the
		/// byte-sized reserve fields of the requests.
		/// </summary>
		public int m_reserve;                      ///< 保留

		public CMD_CORPS_CHATSC()
		{
		}

		/// <summary>
		/// Same header arithmetic as elsewhere: if GetSize reports 4 for the int, Len and
		/// buffersize become 17.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tmpPackBuffer;
			tmpPackBuffer = new Protocol.TPackBuffer(ref buffer,
				buffersize, startIndex + 13);
			tmpPackBuffer.PackInt(m_reserve);
			buffersize = tmpPackBuffer.GetSize();
			Len = (UInt16)(buffersize + 13);
			int tmpStartIndex = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref tmpStartIndex, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tmpUnPackBuffer;
			tmpUnPackBuffer = new Protocol.TUnpackBuffer(ref buffer,
				startIndex + 13, tailIndex);
			// Must be read with UnPackInt to match the PackInt in Encode; a byte-sized read would
			// make the returned body size disagree with what was sent.
			m_reserve = tmpUnPackBuffer.UnPackInt();
			int tmpLen = tmpUnPackBuffer.GetSize();
			Len = (UInt16)(tmpLen + 13);
			int tmpStartIndex = 13;
			base.Decode(ref buffer, 0, tmpStartIndex);
			return tmpLen;
		}
	}
}
