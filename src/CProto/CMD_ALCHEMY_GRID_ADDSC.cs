/*
 * Serializes and parses one message: a 13-byte header, then a result byte, a grid number, a
 * short-counted int array and a final int. Encode packs the fields from startIndex + 13, sets Len
 * to the payload size plus 13, and then has the base write the header at index 0. Decode reads the
 * fields back in the same order and returns the payload size without the header.
 */
using Protocol;
namespace CProto
{
    public class CMD_ALCHEMY_GRID_ADDSC : ProtocolHead
    {
        public byte m_bResult;
        public int m_nGridNum;
        public short m_nFormula_arraylen;
        public int[] m_nFormula;
        public int m_nFormulaAdded;
        public CMD_ALCHEMY_GRID_ADDSC()
        {
        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, (startIndex + 13));
            packobj.PackByte(this.m_bResult);
            packobj.PackInt(this.m_nGridNum);
            packobj.PackShort(this.m_nFormula_arraylen);
            // The loop runs on m_nFormula_arraylen, not on the array's Length, so the array must
            // hold at least that many entries. If byte, int and short are packed at their C#
            // widths, two formulas give 1+4+2+8+4 = 19 payload bytes and a Len of 32.
            for (int i = 0; i < m_nFormula_arraylen; i++)
            {
                packobj.PackInt(this.m_nFormula[i]);
            }
            packobj.PackInt(this.m_nFormulaAdded);
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, (startIndex + 13), tailIndex);
            this.m_bResult = unpackobj.UnPackByte();
            this.m_nGridNum = unpackobj.UnPackInt();
            this.m_nFormula_arraylen = unpackobj.UnPackShort();
            // A zero count gives an empty array rather than null. A negative count read from the
            // buffer makes this allocation throw OverflowException.
            this.m_nFormula = new int[this.m_nFormula_arraylen];
            for (int i = 0; i < m_nFormula_arraylen; i++)
            {
                this.m_nFormula[i] = unpackobj.UnPackInt();
            }
            this.m_nFormulaAdded = unpackobj.UnPackInt();
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
        
    }
}
