/*
 * Pairs an action-type code with a battle instruction. The type is written as an int, then the
 * instruction's own Encode writes it at the next position; Decode mirrors this and returns the
 * combined size.
 */
using Protocol;


namespace CProto
{
	public class PvpFightAction
	{
		public uint m_uActType ;
		public Pack_BattleInstruction m_uAction ;

		public PvpFightAction()
		{
		}

		public void	Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			TPackBuffer bufferobj	= new TPackBuffer(ref buffer, buffersize, startIndex);

			bufferobj.PackInt( (int)m_uActType );
			int curindex_uAction	= bufferobj.GetCurrentPosition();
			int cursize_uAction	= buffersize-bufferobj.GetSize();
			// m_uAction must be set before encoding. Decode always creates it, so a decoded action
			// can be re-encoded as it is.
			m_uAction.Encode(ref buffer, ref cursize_uAction, curindex_uAction);
			bufferobj.SetPointOffset( cursize_uAction );

			buffersize = bufferobj.GetSize();
		}

		public int	Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			TUnpackBuffer bufferobj	= new TUnpackBuffer(ref buffer, startIndex, tailIndex);

			m_uActType = (uint)bufferobj.UnPackInt();
			m_uAction = new Pack_BattleInstruction();
			int curindex_uAction = bufferobj.GetCurrentPosition();
			int cursize_uAction = m_uAction.Decode(ref buffer, curindex_uAction, tailIndex);
			bufferobj.SetPointOffset( cursize_uAction );

			int nSize = bufferobj.GetSize();
			return nSize;
		}
	}
}
