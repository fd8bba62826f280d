/*
 * Sends one reserved int as its whole body, written at startIndex+13 before the header is filled
 * in from offset 0.
 */
using Protocol;

namespace CProto
{
	public class CMD_HEROGUIDE_RELEASECS : ProtocolHead
	{
		public int m_reserve = 0;

		public CMD_HEROGUIDE_RELEASECS()
		{

		}

		override public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer e = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13 );

			e.PackInt(m_reserve);

			buffersize = e.GetSize();

			Len = (ushort)(buffersize + 13);

			int newstart = 13;
			// buffersize changes from body size to full message length, so callers see header plus
			// body.
			buffersize = buffersize + 13;

			base.Encode(ref buffer, ref newstart, 0);
		}

		override public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer d = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

			m_reserve = d.UnPackInt();

			int size = d.GetSize();

			Len = (ushort)(size + 13);

			int newstart = 13;

			base.Decode(ref buffer, 0, newstart);

			return size;
		}
	}

}
