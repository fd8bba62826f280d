/*
 * Packs one battle instruction as four ints followed by two bytes and reads the same six fields
 * back in the same order. Decode returns the bytes consumed so that an enclosing record can step
 * past it.
 */
using Protocol;


namespace CProto
{
	public class Pack_BattleInstruction
	{
		public int m_nCasterIndex ;
		public int m_nTargetIndex ;
		public int m_nSkillIndex ;
		public int m_nSpellId ;
		public byte m_bType ;
		public byte m_bTargetTeam ;

		public Pack_BattleInstruction()
		{
		}

		public void	Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer bufferobj	= new TPackBuffer(ref buffer, buffersize, startIndex);

			bufferobj.PackInt( m_nCasterIndex );
			bufferobj.PackInt( m_nTargetIndex );
			bufferobj.PackInt( m_nSkillIndex );
			bufferobj.PackInt( m_nSpellId );
			bufferobj.PackByte( m_bType );
			bufferobj.PackByte( m_bTargetTeam );

			// Overwrites the caller's remaining-space value with the bytes written; PvpFightAction
			// relies on this to advance past the instruction.
			buffersize = bufferobj.GetSize();
		}

		public int	Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			TUnpackBuffer bufferobj	= new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_nCasterIndex = bufferobj.UnPackInt();
			m_nTargetIndex = bufferobj.UnPackInt();
			m_nSkillIndex = bufferobj.UnPackInt();
			m_nSpellId = bufferobj.UnPackInt();
			m_bType = bufferobj.UnPackByte();
			m_bTargetTeam = bufferobj.UnPackByte();

			int nSize = bufferobj.GetSize();
			return nSize;
		}
	}
}
