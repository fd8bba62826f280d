/*
 * Holds one read cursor into a caller's byte array. Each UnPack call first checks the cursor
 * against the tail with Require, then reads and moves the cursor past the bytes it read, so calls
 * must follow the order in which the fields were written. GetSize counts the bytes consumed since
 * the start index, and SetPointOffset moves the cursor forward after a nested decoder has read.
 */
using System;

namespace Protocol
{
	/// <summary>
	/// Reads what <see cref="TPackBuffer"/> wrote, big-endian, between startIndex and the
	/// exclusive tailIndex; reading past the tail throws.
	/// </summary>
	public class TUnpackBuffer
	{
		private byte[] _buffer;
		private int _start;
		private int _tail;
		private int _position;

		public TUnpackBuffer(ref byte[] buffer, int startIndex, int tailIndex)
		{
			_buffer = buffer;
			_start = startIndex;
			// The tail is clamped to the array length, so a tailIndex larger than the buffer
			// cannot let Require pass a read beyond the array's end.
			_tail = Math.Min(tailIndex, buffer.Length);
			_position = startIndex;
		}

		private void Require(int count)
		{
			// A negative count is refused. With the cursor at 10 and the tail at 12, a 4-byte read
			// gives 14 > 12 and throws.
			if (count < 0 || _position + count > _tail)
				throw new IndexOutOfRangeException("TUnpackBuffer read past the end");
		}

		public byte UnPackByte()
		{
			Require(1);
			return _buffer[_position++];
		}

		public short UnPackShort()
		{
			Require(2);
			// The high byte comes first. Bytes 0xFF, 0x38 form 0xFF38, which the short cast turns
			// into -200.
			short value = (short)((_buffer[_position] << 8) | _buffer[_position + 1]);
			_position += 2;
			return value;
		}

		public int UnPackInt()
		{
			Require(4);
			int value = 0;
			for (int i = 0; i < 4; i++)
				value = (value << 8) | _buffer[_position++];
			return value;
		}

		public long UnPackInt64()
		{
			Require(8);
			long value = 0;
			for (int i = 0; i < 8; i++)
				value = (value << 8) | _buffer[_position++];
			return value;
		}

		public byte[] UnPackByteArray(int length)
		{
			Require(length);
			byte[] bytes = new byte[length];
			Array.Copy(_buffer, _position, bytes, 0, length);
			_position += length;
			return bytes;
		}

		public int GetSize()
		{
			// Relative to startIndex, unlike GetCurrentPosition, which returns the absolute index
			// into the array.
			return _position - _start;
		}

		public int GetCurrentPosition()
		{
			return _position;
		}

		/// <summary>Skips the bytes that a nested decoder consumed.</summary>
		public void SetPointOffset(int offset)
		{
			// The offset is added without Require, but the next read still checks the moved cursor
			// against the tail.
			_position += offset;
		}
	}
}
