/*
 * Serializes a single int result after a 13-byte header: Encode packs the body first and then
 * writes the header at offset 0, while Decode reads the body before the header.
 */
using Protocol;

namespace CProto
{
	public class CMD_HEROGUIDE_ADDSC : ProtocolHead
	{
		public int m_nResult = 0;

		public CMD_HEROGUIDE_ADDSC()
		{

		}

		override public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer e = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13 );

			e.PackInt(m_nResult);

			buffersize = e.GetSize();

			// Len counts header plus body, so a 4-byte result gives 17.
			Len = (ushort)(buffersize + 13);

			int newstart = 13;
			buffersize = buffersize + 13;

			base.Encode(ref buffer, ref newstart, 0);
		}

		override public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer d = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

			m_nResult = d.UnPackInt();

			int size = d.GetSize();

			Len = (ushort)(size + 13);

			int newstart = 13;

			// The header is read after Len was set above, so Len ends up holding the value stored
			// on the wire.
			base.Decode(ref buffer, 0, newstart);

			return size;
		}
	}

}
