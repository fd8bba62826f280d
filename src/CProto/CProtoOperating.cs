/*
 * Serializes the command message pair. The request packs a user id, a byte-string length, the
 * bytes, and two int parameters; the reply packs the user id and a return code. Both write the
 * body after the header, set Len from the packed size, write the header at offset 0 last, and
 * decode the body before the header.
 */
using System;

namespace CProto
{
    public class CMD_GMCS: ProtocolHead
    {
        public uint m_dwUserID;
        public Int16 m_szCmd_arraylen;
        public byte[] m_szCmd;
        public int m_dwPara1;
        public int m_dwPara2;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
            // The unsigned id is packed as an int. The unchecked cast keeps the bit pattern, so
            // 4294967295 goes out as -1, and Decode's cast back to uint restores it.
            tpackbuffer.PackInt((int)m_dwUserID);
            // Decode reads exactly this many bytes after the length. It must equal the number of
            // bytes PackByteArray writes, or both parameters that follow are read from the wrong
            // offset.
            tpackbuffer.PackShort(m_szCmd_arraylen);
            tpackbuffer.PackByteArray(ref m_szCmd);
            tpackbuffer.PackInt(m_dwPara1);
            tpackbuffer.PackInt(m_dwPara2);
            buffersize = tpackbuffer.GetSize();

            Len = (UInt16)(buffersize + GetHeadLength());
            int startIndexTmp = GetHeadLength();
            buffersize = buffersize + GetHeadLength();
            base.Encode(ref buffer, ref startIndexTmp, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
            m_dwUserID = (uint)tunpackbuffer.UnPackInt();
            // A negative length from the buffer makes the array allocation below throw
            // OverflowException.
            m_szCmd_arraylen = (Int16)tunpackbuffer.UnPackShort();
            m_szCmd = new byte[m_szCmd_arraylen];
            m_szCmd = tunpackbuffer.UnPackByteArray(m_szCmd_arraylen);
            m_dwPara1 = (int)tunpackbuffer.UnPackInt();
            // Both parameters are read only after the full byte string, so their position depends
            // on m_szCmd_arraylen.
            m_dwPara2 = (int)tunpackbuffer.UnPackInt();
            int packageSize = tunpackbuffer.GetSize();
            Len = (UInt16)(packageSize + GetHeadLength());
            int startIndexTmp = GetHeadLength();
            base.Decode(ref buffer, 0, startIndexTmp);
            return packageSize;
        }
    }

    /// <summary>
    /// The reply echoes a user id as the first field and then a return code.
    /// </summary>
    public class CMD_GMSC: ProtocolHead
    {
        public uint m_dwUserID;
        public int m_dwRet;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
            tpackbuffer.PackInt((int)m_dwUserID);
            tpackbuffer.PackInt(m_dwRet);
            buffersize = tpackbuffer.GetSize();

            Len = (UInt16)(buffersize + GetHeadLength());
            int startIndexTmp = GetHeadLength();
            buffersize = buffersize + GetHeadLength();
            base.Encode(ref buffer, ref startIndexTmp, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
            m_dwUserID = (uint)tunpackbuffer.UnPackInt();
            m_dwRet = (int)tunpackbuffer.UnPackInt();
            int packageSize = tunpackbuffer.GetSize();
            Len = (UInt16)(packageSize + GetHeadLength());
            int startIndexTmp = GetHeadLength();
            base.Decode(ref buffer, 0, startIndexTmp);
            return packageSize;
        }
    }
}
