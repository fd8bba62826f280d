/*
 * Message classes for system notices: two that carry only a reserved int, and one that carries a
 * counted list of SysNoticeData. All of them use the shared layout of a 13-byte header area at
 * offset 0 followed by a body packed from startIndex + 13. Encode writes the body, sets Len, and
 * then writes the header; Decode reverses this and returns the body length.
 */
namespace CProto
{
    /// <summary>
    /// The body holds only the m_reserve int.
    /// </summary>
    public class CMD_SYS_NOTICE_GETCS : ProtocolHead
    {
        public int m_reserve;       //保留字段

        public CMD_SYS_NOTICE_GETCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            unpackbuffer.PackInt(this.m_reserve);
            buffersize = unpackbuffer.GetSize();

            this.Len = (ushort)(buffersize + 13);
            int tmpstart = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref tmpstart, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer packbuffer = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);

            this.m_reserve = packbuffer.UnPackInt();
            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            return packsize;
        }
    }

    /// <summary>
    /// The body is a 16-bit count followed by that many SysNoticeData entries.
    /// </summary>
    public class CMD_SYS_NOTICE_GETSC : ProtocolHead
    {
        public short m_stNotice_arraylen;
        public SysNoticeData[] m_stNotice; //系统公告数据

        public CMD_SYS_NOTICE_GETSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            // The count sent is m_stNotice_arraylen, which must not exceed m_stNotice.Length
            // because the loop indexes the array up to it.
            unpackbuffer.PackShort((short)this.m_stNotice_arraylen);
            for (int i = 0; i < m_stNotice_arraylen; ++i)
            {
                SysNoticeData tmpVal = m_stNotice[i];
                int pos = unpackbuffer.GetCurrentPosition();
                // Each notice receives the remaining capacity and writes back its own length,
                // which advances the writer past it.
                int size = buffersize - unpackbuffer.GetSize();
                tmpVal.Encode(ref buffer, ref size, pos);
        		unpackbuffer.SetPointOffset(size);
            }

            buffersize = unpackbuffer.GetSize();

            this.Len = (ushort)(buffersize + 13);
            int tmpstart = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref tmpstart, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer packbuffer = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);

            this.m_stNotice_arraylen = packbuffer.UnPackShort();
            // A negative wire count throws OverflowException here, and a zero count leaves an
            // empty array.
            this.m_stNotice = new SysNoticeData[this.m_stNotice_arraylen];
            for (int i = 0; i < m_stNotice_arraylen; ++i)
            {
                int pos = packbuffer.GetCurrentPosition();
                SysNoticeData tmpVal = new SysNoticeData();
                // The notice's returned length is what SetPointOffset skips, placing the reader at
                // the next notice.
                int tmpOffset = tmpVal.Decode(ref buffer, pos, tailIndex);
                packbuffer.SetPointOffset(tmpOffset);
                m_stNotice[i] = tmpVal;
            }

            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            return packsize;
        }
    }

    /// <summary>
    /// The body holds only the m_reserve int.
    /// </summary>
    public class CMD_SYS_NOTICE_CHANGESC : ProtocolHead
    {
        public int m_reserve;       //保留字段

        public CMD_SYS_NOTICE_CHANGESC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer unpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));

            unpackbuffer.PackInt(this.m_reserve);
            buffersize = unpackbuffer.GetSize();

            // Len includes the 13 header bytes and is set before the header is encoded.
            this.Len = (ushort)(buffersize + 13);
            int tmpstart = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref tmpstart, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer packbuffer = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);

            this.m_reserve = packbuffer.UnPackInt();
            int packsize = packbuffer.GetSize();
            this.Len = (ushort)(packsize + 13);
            int tmpstart = 13;
            base.Decode(ref buffer, 0, tmpstart);
            // Only the body length is returned, without the header.
            return packsize;
        }
    }
}
