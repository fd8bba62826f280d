/*
 * Serializes and parses the messages for binding, unbinding and verifying a third-party account,
 * each a ProtocolHead subclass with paired Encode and Decode overrides. Every Encode packs the
 * fields at startIndex + 13, which leaves room for a 13-byte header. It then takes the payload
 * size from the pack buffer, stores payload plus 13 in Len and only then calls the base Encode, so
 * the header is written after Len is final. Decode reads the fields back in the same order, sets
 * Len the same way and reads the header from offset 0. Field order must therefore match exactly on
 * both sides.
 */
using Protocol;

namespace CProto
{
    /// <summary>
    /// 账号绑定第三方账号申请
    /// Cli->Svr
    /// </summary>
    public class CMD_BIND_THIRD_ACCOUNTCS : ProtocolHead
    {
        public int m_nAccontType;//账号类型 uint_32 
        /// <summary>
        /// Length written ahead of m_szUUID. Encode packs this value and the array separately, so
        /// it must equal the number of bytes in m_szUUID or the receiver reads the wrong count.
        /// </summary>
        public short m_szUUID_arraylen;
        public byte[] m_szUUID;// 第三平台账号，FB时为UUID char[33] 
        /// <summary>
        /// Same rule for the second array: this count must match m_szAccountID's byte length,
        /// because Decode uses it alone to decide how many bytes to take.
        /// </summary>
        public short m_szAccountID_arraylen;
        public byte[] m_szAccountID;// 第三平台游戏APP的UUID char[33] 

        public CMD_BIND_THIRD_ACCOUNTCS()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // Fields start 13 bytes past startIndex, leaving the header area free; buffersize is
            // passed in as the capacity the pack buffer may use.
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            _buffer.PackInt(m_nAccontType);
            _buffer.PackShort(m_szUUID_arraylen);
            _buffer.PackByteArray(ref m_szUUID);
            _buffer.PackShort(m_szAccountID_arraylen);
            _buffer.PackByteArray(ref m_szAccountID);
            // buffersize is reused: first it holds the payload size reported by the pack buffer,
            // then it gets 13 added, so the caller receives the total message length.
            buffersize = _buffer.GetSize();
            // Len counts the header too, so a payload reported as 74 bytes gives Len 87. The
            // ushort cast wraps any total above 65535.
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            // The header is written last, starting at offset 0 with index 13, so that it is
            // written after Len holds the final length.
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            // Reading starts at startIndex + 13, past the header, and is bounded by tailIndex.
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_nAccontType = _buffer.UnPackInt();
            // The 16-bit count read first decides how many bytes UnPackByteArray takes for
            // m_szUUID. A negative count makes the array allocation just below throw
            // OverflowException.
            m_szUUID_arraylen = _buffer.UnPackShort();
            m_szUUID = new byte[m_szUUID_arraylen];
            m_szUUID = _buffer.UnPackByteArray(m_szUUID_arraylen);
            m_szAccountID_arraylen = _buffer.UnPackShort();
            m_szAccountID = new byte[m_szAccountID_arraylen];
            m_szAccountID = _buffer.UnPackByteArray(m_szAccountID_arraylen);
            // _len is the payload size the unpack buffer reports. Len adds the header, but the
            // method returns only the payload size.
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            // The header is read from offset 0 through index 13, after the payload fields have
            // been read.
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 账号绑定第三方账号回应
    /// Svr->Cli
    /// </summary>
    public class CMD_BIND_THIRD_ACCOUNTSC : ProtocolHead
    {
        public int m_nAccontType;//账号类型绑定的类型由Cli传递上来的第三方账号来标识 uint_32 

        public CMD_BIND_THIRD_ACCOUNTSC()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            _buffer.PackInt(m_nAccontType);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_nAccontType = _buffer.UnPackInt();
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 账号解除绑定第三方账号申请
    /// Cli->Svr
    /// </summary>
    public class CMD_UNBIND_THIRD_ACCOUNTCS : ProtocolHead
    {
        public int m_nAccontType;//账号类型 uint_32 

        public CMD_UNBIND_THIRD_ACCOUNTCS()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            // The unbind request carries only the account type, so its whole payload is this one
            // int.
            _buffer.PackInt(m_nAccontType);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_nAccontType = _buffer.UnPackInt();
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 账号解除绑定第三方账号回应
    /// Svr->Cli
    /// </summary>
    public class CMD_UNBIND_THIRD_ACCOUNTSC : ProtocolHead
    {
        public int m_nAccontType;//账号类型绑定的类型由Cli传递上来的第三方账号来标识 uint_32 

        public CMD_UNBIND_THIRD_ACCOUNTSC()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            _buffer.PackInt(m_nAccontType);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_nAccontType = _buffer.UnPackInt();
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 账户状态验证通知
    /// Cli->Svr
    /// </summary>
    public class CMD_THIRD_ACCOUNT_VERIFYCS : ProtocolHead
    {
        public int m_nAccontType;//账号类型 uint_32 
        public short m_szUUID_arraylen;
        public byte[] m_szUUID;// 第三平台账号，FB时为UUID char[33] 

        public CMD_THIRD_ACCOUNT_VERIFYCS()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // The verify request is the bind request without the second array: type, count, then
            // the UUID bytes.
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            _buffer.PackInt(m_nAccontType);
            // The count written here comes from the field, not from m_szUUID.Length, so the two
            // must agree for the receiver to read the right number of bytes.
            _buffer.PackShort(m_szUUID_arraylen);
            _buffer.PackByteArray(ref m_szUUID);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_nAccontType = _buffer.UnPackInt();
            m_szUUID_arraylen = _buffer.UnPackShort();
            m_szUUID = new byte[m_szUUID_arraylen];
            m_szUUID = _buffer.UnPackByteArray(m_szUUID_arraylen);
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 账户状态验证响应
    /// Svr->Cli
    /// </summary>
    public class CMD_THIRD_ACCOUNT_VERIFYSC : ProtocolHead
    {
        public int m_nResult;//0:验证成功,1:该账号未绑定任何账号,2:绑定过其它账号 int_32 

        public CMD_THIRD_ACCOUNT_VERIFYSC()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            // The result code is packed as a signed int, and Decode reads it back unchanged.
            _buffer.PackInt(m_nResult);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_nResult = _buffer.UnPackInt();
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
}
