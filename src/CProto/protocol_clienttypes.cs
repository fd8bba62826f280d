/*
 * Defines protocol records and their binary layout, built on TPackBuffer and TUnpackBuffer. Each
 * Encode writes its fields in declaration order at startIndex, takes buffersize as the room
 * available and sets it to the bytes written. Each Decode reads the same order between startIndex
 * and tailIndex and returns the bytes consumed. Arrays go on the wire as a 16-bit count followed
 * by the elements. Nested records are encoded or decoded in place in the same buffer, and the
 * outer packer then skips the size they report. Encode and Decode must keep the same field order
 * for data to round-trip.
 */
using System;

using Protocol;

namespace CProto
{
    public class DATETIME
    {
        public ushort m_dwYear;
        public byte m_bMonth;
        public byte m_bDay;
        public byte m_bHour;
        public byte m_bMin;
        public byte m_bSec;

        public DATETIME()
        {
        }

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            TPackBuffer pack_buffer = new TPackBuffer(ref buffer, buffersize, startIndex);

            // Year goes as a signed short, but the cast keeps all 16 bits and Decode casts back to
            // ushort, so 0 to 65535 survives.
            pack_buffer.PackShort((short)m_dwYear);
            pack_buffer.PackByte(m_bMonth);
            pack_buffer.PackByte(m_bDay);
            pack_buffer.PackByte(m_bHour);
            pack_buffer.PackByte(m_bMin);
            pack_buffer.PackByte(m_bSec);

            // The caller reads the bytes written from buffersize; containers use this to advance.
            buffersize = pack_buffer.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {

            TUnpackBuffer unpack_buffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

            m_dwYear = (ushort)(unpack_buffer.UnPackShort());
            m_bMonth = unpack_buffer.UnPackByte();
            m_bDay = unpack_buffer.UnPackByte();
            m_bHour = unpack_buffer.UnPackByte();
            m_bMin = unpack_buffer.UnPackByte();
            m_bSec = unpack_buffer.UnPackByte();

            // Returned as the bytes consumed, so an enclosing Decode can move past this record.
            int ret = unpack_buffer.GetSize();
            return ret;
        }

    }

    public class PROPERTY
    {
        public byte m_bPropType;
        public uint m_dwPropValue;

        public PROPERTY()
        {
        }

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            TPackBuffer pack_buffer = new TPackBuffer(ref buffer, buffersize, startIndex);

            pack_buffer.PackByte(m_bPropType);
            // The unsigned value is sent bit-for-bit through an int cast; Decode casts it back to
            // uint.
            pack_buffer.PackInt((int)m_dwPropValue);

            buffersize = pack_buffer.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {

            TUnpackBuffer unpack_buffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

            m_bPropType = unpack_buffer.UnPackByte();
            m_dwPropValue = (uint)(unpack_buffer.UnPackInt());

            int ret = unpack_buffer.GetSize();
            return ret;
        }

    }

    public class ThirdAccount
    {
        public Int16 m_szUID_arraylen;
        public byte[] m_szUID;
        public Int16 m_szAccountID_arraylen;
        public byte[] m_szAccountID;

        public ThirdAccount()
        {
        }

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            TPackBuffer pack_buffer = new TPackBuffer(ref buffer, buffersize, startIndex);

            // The count is written as stored, not taken from the array, so it must equal the
            // array's length, because Decode reads exactly that many bytes.
            pack_buffer.PackShort(m_szUID_arraylen);
            pack_buffer.PackByteArray(ref m_szUID);
            pack_buffer.PackShort(m_szAccountID_arraylen);
            pack_buffer.PackByteArray(ref m_szAccountID);

            buffersize = pack_buffer.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {

            TUnpackBuffer unpack_buffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

            // A count that decodes as negative makes the array allocation throw.
            m_szUID_arraylen = (Int16)(unpack_buffer.UnPackShort());
            m_szUID = new byte[m_szUID_arraylen];
            m_szUID = unpack_buffer.UnPackByteArray(m_szUID_arraylen);
            m_szAccountID_arraylen = (Int16)(unpack_buffer.UnPackShort());
            m_szAccountID = new byte[m_szAccountID_arraylen];
            m_szAccountID = unpack_buffer.UnPackByteArray(m_szAccountID_arraylen);

            int ret = unpack_buffer.GetSize();
            return ret;
        }

    }

    public class Item
    {
        public int m_nItemId;
        public int m_nNum;
        public int m_nPos;

        public Item()
        {
        }

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            TPackBuffer pack_buffer = new TPackBuffer(ref buffer, buffersize, startIndex);

            pack_buffer.PackInt((int)m_nItemId);
            pack_buffer.PackInt((int)m_nNum);
            pack_buffer.PackInt((int)m_nPos);

            buffersize = pack_buffer.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {

            TUnpackBuffer unpack_buffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

            m_nItemId = unpack_buffer.UnPackInt();
            m_nNum = unpack_buffer.UnPackInt();
            m_nPos = unpack_buffer.UnPackInt();

            int ret = unpack_buffer.GetSize();
            return ret;
        }

    }

    public class ItemsPkg
    {
        public Int16 m_stItemList_arraylen;
        public Item[] m_stItemList;

        public ItemsPkg()
        {
        }

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            TPackBuffer pack_buffer = new TPackBuffer(ref buffer, buffersize, startIndex);

            pack_buffer.PackShort(m_stItemList_arraylen);
            // m_stItemList must hold at least m_stItemList_arraylen items.
            for (int i = 0; i < m_stItemList_arraylen; i++)
            {
                Item item = m_stItemList[i];
                int current_position = pack_buffer.GetCurrentPosition();
                // The child gets the room left: total room minus bytes already packed. For
                // example, with 100 bytes of room and 14 already written, the item is given 86.
                int size = buffersize - pack_buffer.GetSize();
                item.Encode(ref buffer, ref size, current_position);
                // Skips the packer past the item's bytes; without this the next item would
                // overwrite them and the final size would leave them out.
                pack_buffer.SetPointOffset(size);
            }

            buffersize = pack_buffer.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {

            TUnpackBuffer unpack_buffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

            m_stItemList_arraylen = (Int16)(unpack_buffer.UnPackShort());
            m_stItemList = new Item[m_stItemList_arraylen];
            for (int i = 0; i < m_stItemList_arraylen; i++)
            {
                int current_position = unpack_buffer.GetCurrentPosition();
                Item item = new Item();
                // Each item reads from the shared buffer at the current position, bounded by the
                // same tailIndex, and its size moves the outer reader on.
                int size = item.Decode(ref buffer, current_position, tailIndex);
                unpack_buffer.SetPointOffset(size);
                m_stItemList[i] = item;
            }

            int ret = unpack_buffer.GetSize();
            return ret;
        }

    }

    public class SkillData
    {
        public int m_nId;
        public int m_nRage;
        public int m_nLevel;

        public SkillData()
        {
        }

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            TPackBuffer pack_buffer = new TPackBuffer(ref buffer, buffersize, startIndex);

            pack_buffer.PackInt((int)m_nId);
            pack_buffer.PackInt((int)m_nRage);
            pack_buffer.PackInt((int)m_nLevel);

            buffersize = pack_buffer.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {

            TUnpackBuffer unpack_buffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

            m_nId = unpack_buffer.UnPackInt();
            m_nRage = unpack_buffer.UnPackInt();
            m_nLevel = unpack_buffer.UnPackInt();

            int ret = unpack_buffer.GetSize();
            return ret;
        }

    }

    public class MercenarySyncData
    {
        public int m_nBaseID;
        public Int16 m_awRoleAttr_arraylen;
        public uint[] m_awRoleAttr;
        public Int16 m_listSkills_arraylen;
        public SkillData[] m_listSkills;
        public Int16 m_listRunes_arraylen;
        public int[] m_listRunes;

        public MercenarySyncData()
        {
        }

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            TPackBuffer pack_buffer = new TPackBuffer(ref buffer, buffersize, startIndex);

            // Wire order: base id, attribute count and values, skill count and records, rune count
            // and values.
            pack_buffer.PackInt((int)m_nBaseID);
            pack_buffer.PackShort(m_awRoleAttr_arraylen);
            for (int i = 0; i < m_awRoleAttr_arraylen; i++)
            {
                // Attributes are unsigned but packed through int casts, keeping their bits.
                pack_buffer.PackInt((int)m_awRoleAttr[i]);
            }
            pack_buffer.PackShort(m_listSkills_arraylen);
            for (int i = 0; i < m_listSkills_arraylen; i++)
            {
                SkillData skilldata = m_listSkills[i];
                int current_position = pack_buffer.GetCurrentPosition();
                // Same remaining-room calculation as in ItemsPkg; the skill reports its written
                // size back in size.
                int size = buffersize - pack_buffer.GetSize();
                skilldata.Encode(ref buffer, ref size, current_position);
                pack_buffer.SetPointOffset(size);
            }
            pack_buffer.PackShort(m_listRunes_arraylen);
            for (int i = 0; i < m_listRunes_arraylen; i++)
            {
                pack_buffer.PackInt((int)m_listRunes[i]);
            }

            buffersize = pack_buffer.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {

            TUnpackBuffer unpack_buffer = new TUnpackBuffer(ref buffer, startIndex, tailIndex);

            m_nBaseID = unpack_buffer.UnPackInt();
            m_awRoleAttr_arraylen = (Int16)(unpack_buffer.UnPackShort());
            m_awRoleAttr = new uint[m_awRoleAttr_arraylen];
            for (int i = 0; i < m_awRoleAttr_arraylen; i++)
            {
                m_awRoleAttr[i] = (uint)(unpack_buffer.UnPackInt());
            }
            m_listSkills_arraylen = (Int16)(unpack_buffer.UnPackShort());
            m_listSkills = new SkillData[m_listSkills_arraylen];
            for (int i = 0; i < m_listSkills_arraylen; i++)
            {
                int current_position = unpack_buffer.GetCurrentPosition();
                SkillData skilldata = new SkillData();
                int size = skilldata.Decode(ref buffer, current_position, tailIndex);
                unpack_buffer.SetPointOffset(size);
                m_listSkills[i] = skilldata;
            }
            // The rune count is read only after every skill has moved the reader, so a wrong size
            // from SkillData.Decode would misplace it.
            m_listRunes_arraylen = (Int16)(unpack_buffer.UnPackShort());
            m_listRunes = new int[m_listRunes_arraylen];
            for (int i = 0; i < m_listRunes_arraylen; i++)
            {
                m_listRunes[i] = unpack_buffer.UnPackInt();
            }

            int ret = unpack_buffer.GetSize();
            return ret;
        }

    }

}
