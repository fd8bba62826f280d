/*
 * Serializes and parses two prompt messages: one carries a single int, the other an Int16 count
 * followed by that many ints. Both pack their body after a 13-byte slot and set Len to the body
 * size plus 13. They call the base Encode or Decode on the first 13 bytes of buffer, and Decode
 * returns only the body size.
 */
using System;

namespace CProto
{
	/// <summary>
	/// 向服务器发送可提示的消息 trunk 编号
	/// </summary>
	public class CMD_PROMPT_FINISHCS: ProtocolHead
	{
		public int m_nPromptID;

		public CMD_PROMPT_FINISHCS()
		{
		}

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tmpPackBuffer;
			tmpPackBuffer = new Protocol.TPackBuffer(ref buffer,
				buffersize, startIndex + 13);
			// The int is the whole body, so Len comes out as the size GetSize reports for it plus
			// 13.
			tmpPackBuffer.PackInt(m_nPromptID);
			buffersize = tmpPackBuffer.GetSize();
			Len = (UInt16)(buffersize + 13);
			int tmpStartIndex = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref tmpStartIndex, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tmpUnPackBuffer;
			tmpUnPackBuffer = new Protocol.TUnpackBuffer(ref buffer,
				startIndex + 13, tailIndex);
			m_nPromptID = tmpUnPackBuffer.UnPackInt();
			int tmpLen = tmpUnPackBuffer.GetSize();
			Len = (UInt16)(tmpLen + 13);
			int tmpStartIndex = 13;
			base.Decode(ref buffer, 0, tmpStartIndex);
			return tmpLen;
		}
	}
		
	/// <summary>
	/// 向客户端发送可提示的消息
	/// </summary>
	public class CMD_PROMPT_FINISHSC: ProtocolHead
	{
		public Int16 m_bPromptFinish_arraylen;
		public int[] m_bPromptFinish;

		public CMD_PROMPT_FINISHSC()
		{
		}

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tmpPackBuffer;
			tmpPackBuffer = new Protocol.TPackBuffer(ref buffer,
				buffersize, startIndex + 13);
			tmpPackBuffer.PackShort(m_bPromptFinish_arraylen);
			// Each element goes through PackInt directly, with no nested Encode; the array must
			// hold at least m_bPromptFinish_arraylen entries or indexing throws.
			for (int i = 0 ; i < m_bPromptFinish_arraylen; i++){
				 tmpPackBuffer.PackInt(m_bPromptFinish[i]);
			}

			buffersize = tmpPackBuffer.GetSize();
			Len = (UInt16)(buffersize + 13);
			int tmpStartIndex = 13;
			buffersize = buffersize + 13;
			base.Encode(ref buffer, ref tmpStartIndex, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tmpUnPackBuffer;
			tmpUnPackBuffer = new Protocol.TUnpackBuffer(ref buffer,
				startIndex + 13, tailIndex);
			m_bPromptFinish_arraylen = tmpUnPackBuffer.UnPackShort();
			// A zero count leaves an empty array; a negative one makes this allocation throw
			// OverflowException before any element is read.
			m_bPromptFinish = new int[m_bPromptFinish_arraylen];
			for (int i = 0 ; i < m_bPromptFinish_arraylen; i++ ){
				 // Elements are read in the order they were packed, one UnPackInt each, so the
				 // array index matches the sender's index.
				 m_bPromptFinish[i]=tmpUnPackBuffer.UnPackInt();
			}
			int tmpLen = tmpUnPackBuffer.GetSize();
			Len = (UInt16)(tmpLen + 13);
			int tmpStartIndex = 13;
			base.Decode(ref buffer, 0, tmpStartIndex);
			return tmpLen;
		}
	}
		
}
