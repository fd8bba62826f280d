/*
 * Carries an int and an unsigned guide id after the 13-byte header, packing the body before the
 * header so the header's length is known when it is written.
 */
using Protocol;

namespace CProto
{
	public class CMD_HEROGUIDE_LIKECS : ProtocolHead
	{
		public int m_nID = 0;
		public uint m_uGuideId = 0;

		public CMD_HEROGUIDE_LIKECS()
		{

		}

		override public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer e = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13 );

			e.PackInt(m_nID);
			// The uint is reinterpreted as an int for packing and cast back on decode, so its bits
			// survive the round trip, including values above int.MaxValue.
			e.PackInt((int)m_uGuideId);

			buffersize = e.GetSize();

			Len = (ushort)(buffersize + 13);

			int newstart = 13;
			buffersize = buffersize + 13;

			base.Encode(ref buffer, ref newstart, 0);
		}

		override public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer d = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

			m_nID = d.UnPackInt();
			m_uGuideId = (uint)d.UnPackInt();

			int size = d.GetSize();

			Len = (ushort)(size + 13);

			int newstart = 13;

			base.Decode(ref buffer, 0, newstart);

			return size;
		}
	}

}
