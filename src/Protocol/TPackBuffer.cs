using System;

namespace Protocol
{
	/// <summary>
	/// Writes the protocol's primitives into a caller's buffer in network byte order (big-endian).
	/// The buffer is never reallocated: nested encoders write into the same array.
	/// </summary>
	public class TPackBuffer
	{
		private byte[] _buffer;
		private int _start;
		private int _capacity;
		private int _position;

		public TPackBuffer(ref byte[] buffer, int bufferSize, int startIndex)
		{
			_buffer = buffer;
			_start = startIndex;
			_capacity = bufferSize;
			_position = startIndex;
		}

		private void Reserve(int count)
		{
			if (_position - _start + count > _capacity || _position + count > _buffer.Length)
				throw new IndexOutOfRangeException("TPackBuffer overflow");
		}

		public void PackByte(byte value)
		{
			Reserve(1);
			_buffer[_position++] = value;
		}

		public void PackShort(short value)
		{
			Reserve(2);
			_buffer[_position++] = (byte)(value >> 8);
			_buffer[_position++] = (byte)value;
		}

		public void PackInt(int value)
		{
			Reserve(4);
			for (int shift = 24; shift >= 0; shift -= 8)
				_buffer[_position++] = (byte)(value >> shift);
		}

		public void PackInt64(long value)
		{
			Reserve(8);
			for (int shift = 56; shift >= 0; shift -= 8)
				_buffer[_position++] = (byte)(value >> shift);
		}

		/// <summary>Raw bytes with no length: the count is packed before it by the caller.</summary>
		public void PackByteArray(ref byte[] bytes)
		{
			if (bytes == null)
				return;
			Reserve(bytes.Length);
			Array.Copy(bytes, 0, _buffer, _position, bytes.Length);
			_position += bytes.Length;
		}

		public int GetSize()
		{
			return _position - _start;
		}

		public int GetCurrentPosition()
		{
			return _position;
		}

		/// <summary>Moves past bytes that a nested encoder wrote into the same buffer.</summary>
		public void SetPointOffset(int offset)
		{
			_position += offset;
		}
	}
}
