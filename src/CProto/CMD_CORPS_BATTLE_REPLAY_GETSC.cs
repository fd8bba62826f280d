/*
 * Serializes and parses a reply holding a result byte and an Int16-counted list of battle-context
 * records. Encode packs the body from startIndex + 13 and gives each record the space still
 * unused. It then sets Len to the body size plus 13 and calls the base Encode at index 0. Decode
 * reads the same fields in the same order and returns the body size without the 13 header bytes.
 */
using System;

namespace CProto
{
	public class CMD_CORPS_BATTLE_REPLAY_GETSC : ProtocolHead
	{
		public byte m_bResult;						///< 标明客户端能否发战斗回放
		public Int16 m_rgBattleContext_arraylen;
		public Pack_BattleContext[] m_rgBattleContext;   ///< 标明该打的战役索引

		public CMD_CORPS_BATTLE_REPLAY_GETSC ()
		{
		}

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tmpPackBuffer;
			tmpPackBuffer = new Protocol.TPackBuffer (ref buffer,
				buffersize, startIndex + 13);
			tmpPackBuffer.PackByte (m_bResult);
			tmpPackBuffer.PackShort (m_rgBattleContext_arraylen);
			// The loop runs to m_rgBattleContext_arraylen, not to the array's Length, so the array
			// must hold at least that many records or indexing throws.
			for (int i = 0; i < m_rgBattleContext_arraylen; i++) {
				Pack_BattleContext pack = m_rgBattleContext [i];
				int currPostion = tmpPackBuffer.GetCurrentPosition ();
				int tmpbuffersize = buffersize - tmpPackBuffer.GetSize ();
				pack.Encode (ref buffer, ref tmpbuffersize, currPostion);
				tmpPackBuffer.SetPointOffset (tmpbuffersize);
			}
			buffersize = tmpPackBuffer.GetSize ();
			Len = (UInt16)(buffersize + 13);
			int tmpStartIndex = 13;
			buffersize = buffersize + 13;
			base.Encode (ref buffer, ref tmpStartIndex, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tmpUnPackBuffer;
			tmpUnPackBuffer = new Protocol.TUnpackBuffer (ref buffer,
				startIndex + 13, tailIndex);
			m_bResult = tmpUnPackBuffer.UnPackByte ();
			m_rgBattleContext_arraylen = tmpUnPackBuffer.UnPackShort ();
			// A count of zero yields an empty array and skips the loop; a negative Int16 from the
			// wire makes this allocation throw OverflowException.
			m_rgBattleContext = new Pack_BattleContext[ m_rgBattleContext_arraylen ];
			for (int i = 0; i < m_rgBattleContext_arraylen; i++) {
				int currPostion = tmpUnPackBuffer.GetCurrentPosition ();
				Pack_BattleContext pack = new Pack_BattleContext();
				int curPos = pack.Decode (ref buffer, currPostion, tailIndex);
				tmpUnPackBuffer.SetPointOffset (curPos);
				m_rgBattleContext [i] = pack;
			}
			int tmpLen = tmpUnPackBuffer.GetSize ();
			Len = (UInt16)(tmpLen + 13);
			int tmpStartIndex = 13;
			base.Decode (ref buffer, 0, tmpStartIndex);
			return tmpLen;
		}
	}
}
