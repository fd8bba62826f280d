/*
 * Packs and unpacks a sync reply of nine int-sized fields followed by two byte arrays, each
 * preceded by its short length. Encode writes everything 13 bytes past startIndex, sets Len to
 * body size plus 13, then has ProtocolHead.Encode write the header from index 0. Decode reads the
 * fields in the identical order, using each short as the byte count for the array after it, and
 * returns only the body size.
 */
namespace CProto
{
    // 同步
    public class CMD_PVEPERIOD_SYNCSC : ProtocolHead
    {
        public int m_nDayOfWeek; //当前服务器日子是星期几

		public int m_nBQCostTimes; // 今天赏金任务挑战次数

		public int m_nHCCostTimes; // 今天荣誉挑战挑战次数

		public uint m_nBQNextTime; //赏金任务下次刷新时间

		public uint m_nHCNextTime; // 荣誉挑战下次刷新时间

		public int m_nBountyQuestPlayID; //赏金任务当前挑战的关卡ID

		public int m_nHonorChallengePlayID;//荣誉挑战当前挑战的关卡ID

		public int m_nPostBountyQuestPlayID; //赏金任务后续关卡ID

		public int m_nPostHonorChallengePlayID;//荣誉挑战后续关卡ID

		public short m_szBountyQuestRecord_arraylen; //赏金任务挑战、扫荡记录
		public byte[] m_szBountyQuestRecord;

		public short m_szHonorChallengeRecord_arraylen; //荣誉挑战挑战、扫荡记录
		public byte[] m_szHonorChallengeRecord;
        
        public CMD_PVEPERIOD_SYNCSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            tPackBuffer.PackInt(this.m_nDayOfWeek);
            tPackBuffer.PackInt(this.m_nBQCostTimes);
            tPackBuffer.PackInt(this.m_nHCCostTimes);
            // The two uint times are cast to int when packed and back when decoded, so their bits
            // survive the round trip.
            tPackBuffer.PackInt((int)this.m_nBQNextTime);
            tPackBuffer.PackInt((int)this.m_nHCNextTime);
            tPackBuffer.PackInt(this.m_nBountyQuestPlayID);
            tPackBuffer.PackInt(this.m_nHonorChallengePlayID);
            tPackBuffer.PackInt(this.m_nPostBountyQuestPlayID);
            tPackBuffer.PackInt(this.m_nPostHonorChallengePlayID);
            // Decode passes this short to UnPackByteArray as the number of bytes to read, so it
            // has to agree with what PackByteArray writes for the array that follows.
            tPackBuffer.PackShort(this.m_szBountyQuestRecord_arraylen);
            tPackBuffer.PackByteArray(ref this.m_szBountyQuestRecord);
            tPackBuffer.PackShort(this.m_szHonorChallengeRecord_arraylen);
            tPackBuffer.PackByteArray(ref this.m_szHonorChallengeRecord);
            buffersize = tPackBuffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int num = 13;
            buffersize += 13;
            base.Encode(ref buffer, ref num, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_nDayOfWeek = tUnpackBuffer.UnPackInt();
            this.m_nBQCostTimes = tUnpackBuffer.UnPackInt();
            this.m_nHCCostTimes = tUnpackBuffer.UnPackInt();
            this.m_nBQNextTime = (uint)tUnpackBuffer.UnPackInt();
            this.m_nHCNextTime = (uint)tUnpackBuffer.UnPackInt();
            this.m_nBountyQuestPlayID = tUnpackBuffer.UnPackInt();
            this.m_nHonorChallengePlayID = tUnpackBuffer.UnPackInt();
            this.m_nPostBountyQuestPlayID = tUnpackBuffer.UnPackInt();
            this.m_nPostHonorChallengePlayID = tUnpackBuffer.UnPackInt();
            // A negative length read here makes the new byte[] on the next line throw
            // OverflowException.
            this.m_szBountyQuestRecord_arraylen = tUnpackBuffer.UnPackShort();
            this.m_szBountyQuestRecord = new byte[(int)this.m_szBountyQuestRecord_arraylen];
            this.m_szBountyQuestRecord = tUnpackBuffer.UnPackByteArray(this.m_szBountyQuestRecord_arraylen);
            // The second length starts right where the first array's bytes ended.
            this.m_szHonorChallengeRecord_arraylen = tUnpackBuffer.UnPackShort();
            this.m_szHonorChallengeRecord = new byte[(int)this.m_szHonorChallengeRecord_arraylen];
            this.m_szHonorChallengeRecord = tUnpackBuffer.UnPackByteArray(this.m_szHonorChallengeRecord_arraylen);
            // If ints pack as 4 bytes and shorts as 2, two empty record arrays give a body of 40
            // bytes and a Len of 53.
            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
