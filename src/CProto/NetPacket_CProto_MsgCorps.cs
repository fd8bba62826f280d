/*
 * Corps messages, paired by CS and SC suffixes, that serialize their public fields with the same
 * scheme: a 13-byte head region and a body packed through TPackBuffer and unpacked through
 * TUnpackBuffer. Names and descriptions travel as a short count followed by raw bytes. Unsigned
 * ids are cast to int for packing and cast back to uint on decode. Nested records (base data,
 * members, map data, enemy data, verify data, battle contexts) each encode themselves at the
 * packer's cursor and report their size so the outer cursor can move past them. Every Decode reads
 * fields strictly in sequence, so it must take them in exactly the order Encode wrote them.
 */
using Protocol;
namespace CProto
{
/// <summary>
/// The change flag comes before the name, and the name's byte count is sent as a short immediately
/// before its bytes.
/// </summary>
public class CMD_CORPS_INFO_CHANGESC : ProtocolHead 
{
 public int m_nChangeFlag;
 /// <summary>
 /// Should equal m_szCorpsName.Length, because Decode reads back exactly this many bytes for the
 /// name.
 /// </summary>
 public short m_szCorpsName_arraylen;
 public byte[] m_szCorpsName;

 public CMD_CORPS_INFO_CHANGESC() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackInt(m_nChangeFlag);
  roPackBuffer.PackShort(m_szCorpsName_arraylen);
  // The field is passed by ref, so the packer works on the field itself rather than on a copied
  // reference.
  roPackBuffer.PackByteArray(ref m_szCorpsName);
  buffersize = roPackBuffer.GetSize();

  // The head is written only after Len has its final value, which depends on the packed body size.
  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  // Reading starts 13 bytes after startIndex, past the head; tailIndex is the limit handed to the
  // unpacker.
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  m_nChangeFlag = roUnpackBuffer.UnPackInt();
  m_szCorpsName_arraylen= roUnpackBuffer.UnPackShort();
  m_szCorpsName = new byte[m_szCorpsName_arraylen];
  m_szCorpsName = roUnpackBuffer.UnPackByteArray(m_szCorpsName_arraylen);

  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  base.Decode(ref buffer, 0, offset);
  return sizeofRoGb;
 }
}
}// namespace CProto
namespace CProto
{
/// <summary>
/// Three ints (icon id, join condition, join limit) come before two counted byte strings: name
/// first, then description.
/// </summary>
public class CMD_CORPS_CREATECS : ProtocolHead 
{
 public uint m_uCorpsIconID;
 public int m_nJoinCond;
 public int m_nJoinLimit;
 public short m_szCorpsName_arraylen;
 public byte[] m_szCorpsName;
 public short m_szCorpsDes_arraylen;
 public byte[] m_szCorpsDes;

 public CMD_CORPS_CREATECS() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  // The unsigned icon id is reinterpreted as an int for packing. Values above int.MaxValue go out
  // as negatives, so 4000000000 is sent as -294967296, and the (uint) cast in Decode restores the
  // original value.
  roPackBuffer.PackInt((int)m_uCorpsIconID);
  roPackBuffer.PackInt(m_nJoinCond);
  roPackBuffer.PackInt(m_nJoinLimit);
  roPackBuffer.PackShort(m_szCorpsName_arraylen);
  roPackBuffer.PackByteArray(ref m_szCorpsName);
  // Each string carries its own count, so name and description can differ in length; an empty
  // description goes out as count 0.
  roPackBuffer.PackShort(m_szCorpsDes_arraylen);
  roPackBuffer.PackByteArray(ref m_szCorpsDes);
  buffersize = roPackBuffer.GetSize();

  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  m_uCorpsIconID = (uint)roUnpackBuffer.UnPackInt();
  m_nJoinCond = roUnpackBuffer.UnPackInt();
  m_nJoinLimit = roUnpackBuffer.UnPackInt();
  m_szCorpsName_arraylen= roUnpackBuffer.UnPackShort();
  m_szCorpsName = new byte[m_szCorpsName_arraylen];
  m_szCorpsName = roUnpackBuffer.UnPackByteArray(m_szCorpsName_arraylen);
  // The description count can only be read after the whole name is consumed, because the name's
  // length decides where it starts.
  m_szCorpsDes_arraylen= roUnpackBuffer.UnPackShort();
  m_szCorpsDes = new byte[m_szCorpsDes_arraylen];
  m_szCorpsDes = roUnpackBuffer.UnPackByteArray(m_szCorpsDes_arraylen);

  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  base.Decode(ref buffer, 0, offset);
  // The caller receives the body size; adding 13 gives the full message length, as Len already
  // does.
  return sizeofRoGb;
 }
}
}// namespace CProto
namespace CProto
{
/// <summary>
/// A result byte followed by two nested records, base info then members, laid end to end with no
/// separator.
/// </summary>
public class CMD_CORPS_CREATESC : ProtocolHead 
{
 public byte m_bResult;
 public CorpsBaseData m_bsCorpsBaseInfo;
 public CorpsMembersData m_meCorpsMem;

 public CMD_CORPS_CREATESC() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackByte(m_bResult);
  CorpsBaseData cls_m_bsCorpsBaseInfo = m_bsCorpsBaseInfo;
  int point = roPackBuffer.GetCurrentPosition();
  // The space left for the base record is measured against the caller's capacity before anything
  // nested has been written.
  int buffSize = buffersize - roPackBuffer.GetSize();
  cls_m_bsCorpsBaseInfo.Encode(ref buffer, ref buffSize, point);
  roPackBuffer.SetPointOffset(buffSize);
  CorpsMembersData cls_m_meCorpsMem = m_meCorpsMem;
  int memPoint = roPackBuffer.GetCurrentPosition();
  // Recomputed after the base record has moved the cursor, so the member record sees only the room
  // that is still free.
  int memBuffSize = buffersize - roPackBuffer.GetSize();
  // Encode calls straight into the member record, so m_meCorpsMem must be set before encoding; a
  // null field throws NullReferenceException.
  cls_m_meCorpsMem.Encode(ref buffer, ref memBuffSize, memPoint);
  roPackBuffer.SetPointOffset(memBuffSize);
  buffersize = roPackBuffer.GetSize();

  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  m_bResult = roUnpackBuffer.UnPackByte();
  m_bsCorpsBaseInfo = new CorpsBaseData();
  int point = roUnpackBuffer.GetCurrentPosition();
  // nTemp is the number of bytes the base record consumed. Passing it to SetPointOffset puts the
  // cursor at the start of the member record.
  int nTemp = m_bsCorpsBaseInfo.Decode(ref buffer, point,tailIndex);
  roUnpackBuffer.SetPointOffset(nTemp);
  m_meCorpsMem = new CorpsMembersData();
  int memPoint = roUnpackBuffer.GetCurrentPosition();
  int memTemp = m_meCorpsMem.Decode(ref buffer, memPoint,tailIndex);
  roUnpackBuffer.SetPointOffset(memTemp);

  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  base.Decode(ref buffer, 0, offset);
  return sizeofRoGb;
 }
}
}// namespace CProto
namespace CProto
{
/// <summary>
/// The body is only a corps name, sent as a counted byte string.
/// </summary>
public class CMD_CORPS_JOINCS : ProtocolHead 
{
 public short m_szCorpsName_arraylen;
 public byte[] m_szCorpsName;

 public CMD_CORPS_JOINCS() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackShort(m_szCorpsName_arraylen);
  roPackBuffer.PackByteArray(ref m_szCorpsName);
  buffersize = roPackBuffer.GetSize();

  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  // The count read here decides how many bytes UnPackByteArray takes for the name.
  m_szCorpsName_arraylen= roUnpackBuffer.UnPackShort();
  m_szCorpsName = new byte[m_szCorpsName_arraylen];
  m_szCorpsName = roUnpackBuffer.UnPackByteArray(m_szCorpsName_arraylen);

  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  base.Decode(ref buffer, 0, offset);
  return sizeofRoGb;
 }
}
}// namespace CProto
namespace CProto
{
/// <summary>
/// The body is a single result byte.
/// </summary>
public class CMD_CORPS_JOINSC : ProtocolHead 
{
 public byte m_bResult;

 public CMD_CORPS_JOINSC() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackByte(m_bResult);
  buffersize = roPackBuffer.GetSize();

  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  m_bResult = roUnpackBuffer.UnPackByte();

  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  base.Decode(ref buffer, 0, offset);
  return sizeofRoGb;
 }
}
}// namespace CProto
namespace CProto
{
/// <summary>
/// The body is nothing but one nested base-data record, so the body size is whatever that record
/// reports back.
/// </summary>
public class CMD_CORPS_BASE_CHANGECS : ProtocolHead 
{
 public CorpsBaseData m_bsCorpsBaseInfo;

 public CMD_CORPS_BASE_CHANGECS() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  CorpsBaseData cls_m_bsCorpsBaseInfo = m_bsCorpsBaseInfo;
  int point = roPackBuffer.GetCurrentPosition();
  int buffSize = buffersize - roPackBuffer.GetSize();
  // The record writes straight into the shared buffer at the packer's current position and returns
  // its size through buffSize.
  cls_m_bsCorpsBaseInfo.Encode(ref buffer, ref buffSize, point);
  roPackBuffer.SetPointOffset(buffSize);
  buffersize = roPackBuffer.GetSize();

  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  // A new record is created on every decode, so m_bsCorpsBaseInfo is never null afterwards.
  m_bsCorpsBaseInfo = new CorpsBaseData();
  int point = roUnpackBuffer.GetCurrentPosition();
  int nTemp = m_bsCorpsBaseInfo.Decode(ref buffer, point,tailIndex);
  roUnpackBuffer.SetPointOffset(nTemp);

  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  base.Decode(ref buffer, 0, offset);
  return sizeofRoGb;
 }
}
}// namespace CProto
namespace CProto
{
/// <summary>
/// The body is one result byte, packed and unpacked at the start of the body.
/// </summary>
public class CMD_CORPS_BASE_CHANGESC : ProtocolHead 
{
 public byte m_bResult;

 public CMD_CORPS_BASE_CHANGESC() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackByte(m_bResult);
  buffersize = roPackBuffer.GetSize();

  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  m_bResult = roUnpackBuffer.UnPackByte();

  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  base.Decode(ref buffer, 0, offset);
  return sizeofRoGb;
 }
}
}// namespace CProto
namespace CProto
{
/// <summary>
/// A uint id packed through an int cast, followed by two ints. There are no counts or nested
/// records, so the same three fields always go out in the same order.
/// </summary>
public class CMD_CORPS_POS_CHANGECS : ProtocolHead 
{
 public uint m_uGUID;
 public int m_nAffairsType;
 public int m_nAffairsSub;

 public CMD_CORPS_POS_CHANGECS() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackInt((int)m_uGUID);
  roPackBuffer.PackInt(m_nAffairsType);
  roPackBuffer.PackInt(m_nAffairsSub);
  buffersize = roPackBuffer.GetSize();

  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  // Cast back to uint so that ids above int.MaxValue survive the round trip unchanged.
  m_uGUID = (uint)roUnpackBuffer.UnPackInt();
  m_nAffairsType = roUnpackBuffer.UnPackInt();
  m_nAffairsSub = roUnpackBuffer.UnPackInt();

  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  base.Decode(ref buffer, 0, offset);
  return sizeofRoGb;
 }
}
}// namespace CProto
namespace CProto
{
public class CMD_CORPS_POS_CHANGESC : ProtocolHead 
{
 public byte m_bResult;

 public CMD_CORPS_POS_CHANGESC() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackByte(m_bResult);
  buffersize = roPackBuffer.GetSize();

  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  m_bResult = roUnpackBuffer.UnPackByte();

  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  base.Decode(ref buffer, 0, offset);
  return sizeofRoGb;
 }
}
}// namespace CProto
namespace CProto
{
/// <summary>
/// Sends one int area id as the entire body.
/// </summary>
public class CMD_CORPS_BATTLE_OPENCS : ProtocolHead 
{
 public int m_nAreaId;

 public CMD_CORPS_BATTLE_OPENCS() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackInt(m_nAreaId);
  buffersize = roPackBuffer.GetSize();

  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  m_nAreaId = roUnpackBuffer.UnPackInt();

  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  base.Decode(ref buffer, 0, offset);
  return sizeofRoGb;
 }
}
}// namespace CProto
namespace CProto
{
/// <summary>
/// A result byte followed by one nested map record. The map record is encoded whatever value
/// m_bResult holds.
/// </summary>
public class CMD_CORPS_BATTLE_OPENSC : ProtocolHead 
{
 public byte m_bResult;
 public CorpsBattleMapData m_szAreaHis;

 public CMD_CORPS_BATTLE_OPENSC() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackByte(m_bResult);
  CorpsBattleMapData cls_m_szAreaHis = m_szAreaHis;
  int point = roPackBuffer.GetCurrentPosition();
  int buffSize = buffersize - roPackBuffer.GetSize();
  // m_szAreaHis must be non-null here, since its Encode is called directly with no check.
  cls_m_szAreaHis.Encode(ref buffer, ref buffSize, point);
  roPackBuffer.SetPointOffset(buffSize);
  buffersize = roPackBuffer.GetSize();

  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  m_bResult = roUnpackBuffer.UnPackByte();
  // A map record is created on every decode, so callers always find m_szAreaHis set after Decode.
  m_szAreaHis = new CorpsBattleMapData();
  int point = roUnpackBuffer.GetCurrentPosition();
  int nTemp = m_szAreaHis.Decode(ref buffer, point,tailIndex);
  roUnpackBuffer.SetPointOffset(nTemp);

  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  base.Decode(ref buffer, 0, offset);
  return sizeofRoGb;
 }
}
}// namespace CProto
namespace CProto
{
/// <summary>
/// Area id, then point id, both sent as ints in that order.
/// </summary>
public class CMD_CORPS_BATTLE_FIGHT_STARTCS : ProtocolHead 
{
 public int m_nAreaId;
 public int m_nPonitId;

 public CMD_CORPS_BATTLE_FIGHT_STARTCS() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackInt(m_nAreaId);
  roPackBuffer.PackInt(m_nPonitId);
  buffersize = roPackBuffer.GetSize();

  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  m_nAreaId = roUnpackBuffer.UnPackInt();
  m_nPonitId = roUnpackBuffer.UnPackInt();

  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  base.Decode(ref buffer, 0, offset);
  return sizeofRoGb;
 }
}
}// namespace CProto
namespace CProto
{
/// <summary>
/// A single result byte.
/// </summary>
public class CMD_CORPS_BATTLE_FIGHT_STARTSC : ProtocolHead 
{
 public byte m_bResult;

 public CMD_CORPS_BATTLE_FIGHT_STARTSC() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackByte(m_bResult);
  buffersize = roPackBuffer.GetSize();

  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  m_bResult = roUnpackBuffer.UnPackByte();

  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  base.Decode(ref buffer, 0, offset);
  return sizeofRoGb;
 }
}
}// namespace CProto
namespace CProto
{
/// <summary>
/// Three ints, a counted enemy list, one nested verify record, then a counted battle-context list.
/// The verify record sits between the two lists with no count of its own, so only its reported size
/// decides where the second count is read.
/// </summary>
public class CMD_CORPS_BATTLE_FIGHT_CHANGECS : ProtocolHead 
{
 public int m_nAreaId;
 public int m_nPonitId;
 public int m_nIsOver;
 /// <summary>
 /// Drives the enemy loop in Encode, so it must stay within m_szEnemyInfo.Length.
 /// </summary>
 public short m_szEnemyInfo_arraylen;
 public CorpsBattleEnemyData[] m_szEnemyInfo;
 public VerifyBattleRequest m_stVerifyData;
 public short m_rgBattleContext_arraylen;
 public Pack_BattleContext[] m_rgBattleContext;

 public CMD_CORPS_BATTLE_FIGHT_CHANGECS() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackInt(m_nAreaId);
  roPackBuffer.PackInt(m_nPonitId);
  roPackBuffer.PackInt(m_nIsOver);
  roPackBuffer.PackShort(m_szEnemyInfo_arraylen);
  for (int i = 0; i < m_szEnemyInfo_arraylen; ++i)
  {
   CorpsBattleEnemyData cls_m_szEnemyInfo = m_szEnemyInfo[i];
   int point = roPackBuffer.GetCurrentPosition();
   int buffSize = buffersize - roPackBuffer.GetSize();
   cls_m_szEnemyInfo.Encode(ref buffer, ref buffSize, point);
   roPackBuffer.SetPointOffset(buffSize);
  }
  // Verify data is a single record, not a list, and must be non-null before encoding.
  VerifyBattleRequest cls_m_stVerifyData = m_stVerifyData;
  int verifyPoint = roPackBuffer.GetCurrentPosition();
  int verifyBuffSize = buffersize - roPackBuffer.GetSize();
  cls_m_stVerifyData.Encode(ref buffer, ref verifyBuffSize, verifyPoint);
  roPackBuffer.SetPointOffset(verifyBuffSize);
  // The second count is packed only after the verify record, at whatever offset that record's size
  // left the cursor.
  roPackBuffer.PackShort(m_rgBattleContext_arraylen);
  for (int i = 0; i < m_rgBattleContext_arraylen; ++i)
  {
   Pack_BattleContext cls_m_rgBattleContext = m_rgBattleContext[i];
   int point = roPackBuffer.GetCurrentPosition();
   // The remaining room is recomputed for each context from the packer's running size, as in the
   // enemy loop above.
   int buffSize = buffersize - roPackBuffer.GetSize();
   cls_m_rgBattleContext.Encode(ref buffer, ref buffSize, point);
   roPackBuffer.SetPointOffset(buffSize);
  }
  buffersize = roPackBuffer.GetSize();

  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  m_nAreaId = roUnpackBuffer.UnPackInt();
  m_nPonitId = roUnpackBuffer.UnPackInt();
  m_nIsOver = roUnpackBuffer.UnPackInt();
  m_szEnemyInfo_arraylen= roUnpackBuffer.UnPackShort();
  // A zero count gives an empty enemy array; a negative count throws OverflowException at this
  // allocation.
  m_szEnemyInfo = new CorpsBattleEnemyData[m_szEnemyInfo_arraylen];
  for (int i = 0; i < m_szEnemyInfo_arraylen; ++i)
  {
   int point = roUnpackBuffer.GetCurrentPosition();
   CorpsBattleEnemyData cls_m_szEnemyInfo = new CorpsBattleEnemyData();
   int nTemp = cls_m_szEnemyInfo.Decode(ref buffer, point,tailIndex);
   roUnpackBuffer.SetPointOffset(nTemp);
   m_szEnemyInfo[i] = cls_m_szEnemyInfo;
  }
  m_stVerifyData = new VerifyBattleRequest();
  int verifyPoint = roUnpackBuffer.GetCurrentPosition();
  // verifyTemp must equal the size Encode produced for this record; otherwise the context count on
  // the next line would be read from the wrong bytes.
  int verifyTemp = m_stVerifyData.Decode(ref buffer, verifyPoint,tailIndex);
  roUnpackBuffer.SetPointOffset(verifyTemp);
  m_rgBattleContext_arraylen= roUnpackBuffer.UnPackShort();
  // The context array follows the same count rules as the enemy array above.
  m_rgBattleContext = new Pack_BattleContext[m_rgBattleContext_arraylen];
  for (int i = 0; i < m_rgBattleContext_arraylen; ++i)
  {
   int point = roUnpackBuffer.GetCurrentPosition();
   Pack_BattleContext cls_m_rgBattleContext = new Pack_BattleContext();
   int nTemp = cls_m_rgBattleContext.Decode(ref buffer, point,tailIndex);
   roUnpackBuffer.SetPointOffset(nTemp);
   m_rgBattleContext[i] = cls_m_rgBattleContext;
  }

  // Covers all three ints, both lists, the verify record and both counts.
  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  base.Decode(ref buffer, 0, offset);
  return sizeofRoGb;
 }
}
}// namespace CProto
namespace CProto
{
/// <summary>
/// A result byte followed by a uint replay id that is packed as an int.
/// </summary>
public class CMD_CORPS_BATTLE_FIGHT_CHANGESC : ProtocolHead 
{
 public byte m_bResult;
 public uint m_uReplayContextId;

 public CMD_CORPS_BATTLE_FIGHT_CHANGESC() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackByte(m_bResult);
  roPackBuffer.PackInt((int)m_uReplayContextId);
  buffersize = roPackBuffer.GetSize();

  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  m_bResult = roUnpackBuffer.UnPackByte();
  // The (uint) cast undoes the int cast from Encode, so large replay ids come back unchanged.
  m_uReplayContextId = (uint)roUnpackBuffer.UnPackInt();

  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  base.Decode(ref buffer, 0, offset);
  return sizeofRoGb;
 }
}
}// namespace CProto
namespace CProto
{
/// <summary>
/// A replay id and a point id sent as two ints; the unsigned id round-trips through the int cast.
/// </summary>
public class CMD_CORPS_BATTLE_REPLAY_GETCS : ProtocolHead 
{
 public uint m_uReplayContextId;
 public int m_nPonitId;

 public CMD_CORPS_BATTLE_REPLAY_GETCS() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackInt((int)m_uReplayContextId);
  roPackBuffer.PackInt(m_nPonitId);
  buffersize = roPackBuffer.GetSize();

  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  // Reads in packing order, replay id first and then point id; swapping these lines would mix up
  // the two values.
  m_uReplayContextId = (uint)roUnpackBuffer.UnPackInt();
  m_nPonitId = roUnpackBuffer.UnPackInt();

  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  base.Decode(ref buffer, 0, offset);
  return sizeofRoGb;
 }
}
}// namespace CProto
