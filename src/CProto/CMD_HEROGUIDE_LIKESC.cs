/*
 * Carries a result code and a variable-length list of unsigned ids, written as a 16-bit count
 * followed by that many ints; the header again goes in last, once the body size is known.
 */
using System;
using Protocol;

namespace CProto
{
	public class CMD_HEROGUIDE_LIKESC : ProtocolHead
	{
		public int m_nResult = 0;
		public Int16 m_likeList_arraylen;
		public uint[] m_likeList;

		public CMD_HEROGUIDE_LIKESC()
		{

		}

		override public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer e = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13 );

			e.PackInt(m_nResult);
			// The loop trusts this count rather than the array's length, so a shorter array throws
			// and a negative count writes no elements.
			e.PackShort(m_likeList_arraylen);
			for(int likeList_i = 0; likeList_i < m_likeList_arraylen; likeList_i++)
			{
				 e.PackInt((int)m_likeList[likeList_i]);
			}

			buffersize = e.GetSize();

			Len = (ushort)(buffersize + 13);

			int newstart = 13;
			buffersize = buffersize + 13;

			base.Encode(ref buffer, ref newstart, 0);
		}

		override public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer d = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);

			m_nResult = d.UnPackInt();
			m_likeList_arraylen = d.UnPackShort();
			// A negative count read from the wire makes this allocation throw.
			m_likeList = new uint[m_likeList_arraylen];
			for(int likeList_i = 0; likeList_i < m_likeList_arraylen; likeList_i++)
			{
				 m_likeList[likeList_i] = (uint)d.UnPackInt();
			}

			int size = d.GetSize();

			Len = (ushort)(size + 13);

			int newstart = 13;

			base.Decode(ref buffer, 0, newstart);

			return size;
		}
	}

}
