/*
 * Serializes a role summary: a 32-bit time zone value, a counted list of unsigned 32-bit
 * attributes and two length-prefixed byte strings. Encode and Decode walk the fields in the same
 * order, and each count comes from the matching _arraylen field rather than from the array itself.
 */
namespace CProto
{
    public class RoleBase
    {
        public System.Int32 m_nTimeZone;		// 对手时区

        public System.Int16 m_awRoleAttr_arraylen;
        public System.UInt32[] m_awRoleAttr;// 0 对手等级	// 1 vip

        public System.Int16 m_szName_arraylen;
        public System.Byte[] m_szName;// 对手姓名

        public System.Int16 m_szCorpsName_arraylen;
        public System.Byte[] m_szCorpsName;// 对手军团姓名

        public RoleBase()
        {
        }

        public void Encode(ref System.Byte[] buffer, ref System.Int32 buffersize, System.Int32 startIndex)
        {
            Protocol.TPackBuffer pack_buffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);

            pack_buffer.PackInt(m_nTimeZone);		// 对手时区
            pack_buffer.PackShort(m_awRoleAttr_arraylen);// 0 对手等级	// 1 vip
            // Each attribute is cast to int for packing and back to uint on reading. The bits are
            // kept, so values above int.MaxValue survive the round trip.
            for (int i = 0; i < m_awRoleAttr_arraylen; i++)
            {
                pack_buffer.PackInt((int)m_awRoleAttr[i]);
            }

            pack_buffer.PackShort(m_szName_arraylen);// 对手姓名
            // Decode reads back exactly m_szName_arraylen bytes, so the prefix must match the
            // array's length; otherwise the corps name that follows is read from the wrong offset.
            pack_buffer.PackByteArray(ref m_szName);

            pack_buffer.PackShort(m_szCorpsName_arraylen);// 对手军团姓名
            pack_buffer.PackByteArray(ref m_szCorpsName);

            buffersize = pack_buffer.GetSize();
        }

        public System.Int32 Decode(ref System.Byte[] buffer, System.Int32 startIndex, System.Int32 tailIndex)
        {
            Protocol.TUnpackBuffer unpack_buffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);

            m_nTimeZone = unpack_buffer.UnPackInt();		// 对手时区
            m_awRoleAttr_arraylen = unpack_buffer.UnPackShort();// 0 对手等级	// 1 vip
            // A negative count read here makes the allocation throw.
            m_awRoleAttr = new uint[(int)m_awRoleAttr_arraylen];
            for (int i = 0; i < m_awRoleAttr_arraylen; i++)
            {
                m_awRoleAttr[i] = (uint)unpack_buffer.UnPackInt();
            }
            m_szName_arraylen = unpack_buffer.UnPackShort();// 对手姓名
            m_szName = new byte[(int)m_szName_arraylen];
            m_szName = unpack_buffer.UnPackByteArray(m_szName_arraylen);
            m_szCorpsName_arraylen = unpack_buffer.UnPackShort();// 对手军团姓名
            m_szCorpsName = new byte[(int)m_szCorpsName_arraylen];
            m_szCorpsName = unpack_buffer.UnPackByteArray(m_szCorpsName_arraylen);

            System.Int32 n_pointoffset = unpack_buffer.GetSize();

            return n_pointoffset;
        }
    }
}
