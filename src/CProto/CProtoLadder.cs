/*
 * Serializes ladder battle messages to and from byte buffers. Encode packs the fields in
 * declaration order into the body after the header, sets Len, and only then writes the header at
 * offset 0. Decode reads the body first and the header afterwards. A nested record is handed to
 * its own Encode/Decode at the packer's current position. The size it reports is fed back through
 * SetPointOffset, so the body size includes it. Encode and Decode must keep the same field order.
 */
using System;

namespace CProto
{
    /// <summary>
    /// The fight record is sent as whatever m_FightRecord holds, so set it before encoding; Decode
    /// always replaces it with a new instance.
    /// </summary>
    public class CMD_LADDER_BATTLE_FIGHT_VERIFYSC: ProtocolHead
    {
        public int m_result;
        public int m_nScore;
        public int m_nFightCD;
        public LadderFightRecordData m_FightRecord;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
            tpackbuffer.PackInt(m_result);
            tpackbuffer.PackInt(m_nScore);
            tpackbuffer.PackInt(m_nFightCD);
            int m_FightRecord_startIndex = tpackbuffer.GetCurrentPosition();
            // The record gets the capacity still left: the caller's buffersize minus what is
            // already packed. On return this variable holds the bytes the record wrote.
            int m_FightRecord_buffersize = buffersize - tpackbuffer.GetSize();
            m_FightRecord.Encode(ref buffer, ref m_FightRecord_buffersize, m_FightRecord_startIndex);
            // Without this step GetSize would leave out the record, and both Len and the returned
            // buffersize would describe a shorter message.
            tpackbuffer.SetPointOffset(m_FightRecord_buffersize);
            buffersize = tpackbuffer.GetSize();

            // Len counts body plus header, so a 40-byte body with a 6-byte header gives 46; the
            // UInt16 cast keeps only the low 16 bits, so totals above 65535 wrap.
            Len = (UInt16)(buffersize + GetHeadLength());
            int startIndexTmp = GetHeadLength();
            buffersize = buffersize + GetHeadLength();
            // The header is written last because Len is only known after the body is packed. It
            // goes at offset 0 with the header length as its size, whatever startIndex was.
            base.Encode(ref buffer, ref startIndexTmp, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
            m_result = (int)tunpackbuffer.UnPackInt();
            m_nScore = (int)tunpackbuffer.UnPackInt();
            m_nFightCD = (int)tunpackbuffer.UnPackInt();
            m_FightRecord = new LadderFightRecordData();
            int m_FightRecord_startIndex = tunpackbuffer.GetCurrentPosition();
            // The record reads up to the same tailIndex and returns how many bytes it consumed,
            // which moves the unpacker past it.
            int m_FightRecord_offset = m_FightRecord.Decode(ref buffer, m_FightRecord_startIndex, tailIndex);
            tunpackbuffer.SetPointOffset(m_FightRecord_offset);
            int packageSize = tunpackbuffer.GetSize();
            Len = (UInt16)(packageSize + GetHeadLength());
            int startIndexTmp = GetHeadLength();
            base.Decode(ref buffer, 0, startIndexTmp);
            // Only the body size is returned; the header is counted in Len instead.
            return packageSize;
        }
    }

    /// <summary>
    /// Sends a single reserve int as its whole body; the reply below carries the score the same
    /// way.
    /// </summary>
    public class CMD_LADDER_BATTLE_SCORE_SYNCCS: ProtocolHead
    {
        public int m_reserve;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
            tpackbuffer.PackInt(m_reserve);
            buffersize = tpackbuffer.GetSize();

            Len = (UInt16)(buffersize + GetHeadLength());
            int startIndexTmp = GetHeadLength();
            buffersize = buffersize + GetHeadLength();
            base.Encode(ref buffer, ref startIndexTmp, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
            m_reserve = (int)tunpackbuffer.UnPackInt();
            int packageSize = tunpackbuffer.GetSize();
            Len = (UInt16)(packageSize + GetHeadLength());
            int startIndexTmp = GetHeadLength();
            base.Decode(ref buffer, 0, startIndexTmp);
            return packageSize;
        }
    }

    public class CMD_LADDER_BATTLE_SCORE_SYNCSC: ProtocolHead
    {
        public int m_nScore;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
            tpackbuffer.PackInt(m_nScore);
            buffersize = tpackbuffer.GetSize();

            Len = (UInt16)(buffersize + GetHeadLength());
            int startIndexTmp = GetHeadLength();
            buffersize = buffersize + GetHeadLength();
            base.Encode(ref buffer, ref startIndexTmp, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
            m_nScore = (int)tunpackbuffer.UnPackInt();
            int packageSize = tunpackbuffer.GetSize();
            Len = (UInt16)(packageSize + GetHeadLength());
            int startIndexTmp = GetHeadLength();
            base.Decode(ref buffer, 0, startIndexTmp);
            return packageSize;
        }
    }

}
