/*
 * Battle-field messages that convert their public fields to bytes and back using one shared
 * layout: a 13-byte head region filled by ProtocolHead, then a body packed field by field in
 * declaration order. Encode packs the body with TPackBuffer starting 13 bytes past startIndex,
 * sets Len to body size plus 13, and leaves the full size in buffersize before base.Encode writes
 * the head. Decode does the reverse with TUnpackBuffer: it reads the body first, then the head,
 * and returns only the body size. Lists go on the wire as a short count followed by the items, and
 * nested records encode themselves at the packer's current position.
 */
using Protocol;
namespace CProto
{
/// <summary>
/// Carries two counters and a list of fight-point records. Both ints go out before the list, and
/// Decode reads them back in that same order.
/// </summary>
public class CMD_BATTLE_FIELD_RESETSC : ProtocolHead 
{
 public int m_nResetNum;
 public int m_nVipResetNum;
 /// <summary>
 /// Packed before the items. Encode loops on this count rather than on m_szFightPointInfo.Length,
 /// so the count must not exceed the array length.
 /// </summary>
 public short m_szFightPointInfo_arraylen;
 public BattleFieldFightPointData[] m_szFightPointInfo;

 public CMD_BATTLE_FIELD_RESETSC() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  // The packer starts 13 bytes past startIndex, which leaves room for the head that base.Encode
  // fills at the end.
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackInt(m_nResetNum);
  roPackBuffer.PackInt(m_nVipResetNum);
  roPackBuffer.PackShort(m_szFightPointInfo_arraylen);
  for (int i = 0; i < m_szFightPointInfo_arraylen; ++i)
  {
   BattleFieldFightPointData cls_m_szFightPointInfo = m_szFightPointInfo[i];
   int point = roPackBuffer.GetCurrentPosition();
   // The room given to the nested record is the caller's capacity minus what the packer already
   // holds. The record reports its written size back through this ref, and SetPointOffset moves
   // the outer cursor by that amount so the next item follows it.
   int buffSize = buffersize - roPackBuffer.GetSize();
   cls_m_szFightPointInfo.Encode(ref buffer, ref buffSize, point);
   roPackBuffer.SetPointOffset(buffSize);
  }
  buffersize = roPackBuffer.GetSize();

  // Len counts head plus body, so a 9-byte body gives Len 22. The ushort cast keeps only the low
  // 16 bits, so Len is exact only while the body stays at or below 65522 bytes.
  Len = (ushort)(buffersize + 13);
  int offset = 13;
  // On return, buffersize holds the whole message size rather than the body alone.
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  m_nResetNum = roUnpackBuffer.UnPackInt();
  m_nVipResetNum = roUnpackBuffer.UnPackInt();
  m_szFightPointInfo_arraylen= roUnpackBuffer.UnPackShort();
  // The array is sized by the wire count. A count of zero gives an empty array, and a negative
  // count makes the allocation throw OverflowException.
  m_szFightPointInfo = new BattleFieldFightPointData[m_szFightPointInfo_arraylen];
  for (int i = 0; i < m_szFightPointInfo_arraylen; ++i)
  {
   int point = roUnpackBuffer.GetCurrentPosition();
   BattleFieldFightPointData cls_m_szFightPointInfo = new BattleFieldFightPointData();
   // Each record decodes at the current cursor and returns the bytes it consumed; SetPointOffset
   // uses that number to move past the record before the next one.
   int nTemp = cls_m_szFightPointInfo.Decode(ref buffer, point,tailIndex);
   roUnpackBuffer.SetPointOffset(nTemp);
   m_szFightPointInfo[i] = cls_m_szFightPointInfo;
  }

  // This is the body size only; the 13 head bytes go into Len but not into the return value.
  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  // The head is read after the body, from the first 13 bytes of the buffer.
  base.Decode(ref buffer, 0, offset);
  return sizeofRoGb;
 }
}
}// namespace CProto
namespace CProto
{
public class CMD_BATTLE_FIELD_GET_POINT_CHGCS : ProtocolHead 
{
 public byte m_bReserve;

 public CMD_BATTLE_FIELD_GET_POINT_CHGCS() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackByte(m_bReserve);
  buffersize = roPackBuffer.GetSize();

  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  m_bReserve = roUnpackBuffer.UnPackByte();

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
/// Uses the same list encoding as the reset reply, without the two leading counters.
/// </summary>
public class CMD_BATTLE_FIELD_GET_POINT_CHGSC : ProtocolHead 
{
 public short m_szFightPointInfo_arraylen;
 public BattleFieldFightPointData[] m_szFightPointInfo;

 public CMD_BATTLE_FIELD_GET_POINT_CHGSC() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackShort(m_szFightPointInfo_arraylen);
  for (int i = 0; i < m_szFightPointInfo_arraylen; ++i)
  {
   BattleFieldFightPointData cls_m_szFightPointInfo = m_szFightPointInfo[i];
   int point = roPackBuffer.GetCurrentPosition();
   int buffSize = buffersize - roPackBuffer.GetSize();
   cls_m_szFightPointInfo.Encode(ref buffer, ref buffSize, point);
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
  m_szFightPointInfo_arraylen= roUnpackBuffer.UnPackShort();
  m_szFightPointInfo = new BattleFieldFightPointData[m_szFightPointInfo_arraylen];
  for (int i = 0; i < m_szFightPointInfo_arraylen; ++i)
  {
   int point = roUnpackBuffer.GetCurrentPosition();
   BattleFieldFightPointData cls_m_szFightPointInfo = new BattleFieldFightPointData();
   int nTemp = cls_m_szFightPointInfo.Decode(ref buffer, point,tailIndex);
   roUnpackBuffer.SetPointOffset(nTemp);
   m_szFightPointInfo[i] = cls_m_szFightPointInfo;
  }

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
/// Positions go out as a short count followed by that many ints packed directly, with no nested
/// records.
/// </summary>
public class CMD_BATTLE_FIELD_POINT_POS_SETCS : ProtocolHead 
{
 public short m_szFightPointPos_arraylen;
 public int[] m_szFightPointPos;

 public CMD_BATTLE_FIELD_POINT_POS_SETCS() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackShort(m_szFightPointPos_arraylen);
  for (int i = 0; i < m_szFightPointPos_arraylen; ++i)
  {
   roPackBuffer.PackInt(m_szFightPointPos[i]);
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
  m_szFightPointPos_arraylen= roUnpackBuffer.UnPackShort();
  m_szFightPointPos = new int[m_szFightPointPos_arraylen];
  for (int i = 0; i < m_szFightPointPos_arraylen; ++i)
  {
   // Ints are read one at a time, straight into the new array, in wire order.
   m_szFightPointPos[i] = roUnpackBuffer.UnPackInt();
  }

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
/// The body is a single byte, handled exactly like the point-change request.
/// </summary>
public class CMD_BATTLE_FIELD_POINT_POS_SETSC : ProtocolHead 
{
 public byte m_bReserve;

 public CMD_BATTLE_FIELD_POINT_POS_SETSC() {}
 public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
 {
  TPackBuffer roPackBuffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
  roPackBuffer.PackByte(m_bReserve);
  buffersize = roPackBuffer.GetSize();

  Len = (ushort)(buffersize + 13);
  int offset = 13;
  buffersize = buffersize + 13;
  base.Encode(ref buffer, ref offset, 0);

 }

 public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
 {
  TUnpackBuffer roUnpackBuffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
  m_bReserve = roUnpackBuffer.UnPackByte();

  int sizeofRoGb = roUnpackBuffer.GetSize();
  Len = (ushort)(sizeofRoGb + 13);

  int offset = 13;
  base.Decode(ref buffer, 0, offset);
  return sizeofRoGb;
 }
}
}// namespace CProto
