/*
 * Serializes the mercenary messages: requests that carry an id (and for runes a slot), and replies
 * that carry result bytes, mercenary records, a mercenary list or an item package. Every Encode
 * packs the body just past the header, takes the size from the packer, sets Len to body plus
 * header, and writes the header at offset 0 last. Every Decode unpacks the body in the same order,
 * lets nested records report their consumed bytes through SetPointOffset, reads the header from
 * offset 0, and returns the body size. Field order in Encode and Decode must match exactly.
 */
using System;

namespace CProto
{
	/// <summary>
	/// The body is only the reserve int, so this request's size is fixed.
	/// </summary>
	public class CMD_SYNC_MERCENARIESCS: ProtocolHead
	{
		public int m_reserve;

		/// <summary>
		/// buffersize is capacity on entry and body plus header length on return, so callers must
		/// reread it after the call.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			tpackbuffer.PackInt(m_reserve);
			buffersize = tpackbuffer.GetSize();

			Len = (UInt16)(buffersize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			buffersize = buffersize + GetHeadLength();
			base.Encode(ref buffer, ref startIndexTmp, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
			m_reserve = (int)tunpackbuffer.UnPackInt();
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}

	/// <summary>
	/// Encodes a list as an Int16 count followed by that many mercenary records back to back, with
	/// no per-element length prefix.
	/// </summary>
	public class CMD_SYNC_MERCENARIESSC: ProtocolHead
	{
		/// <summary>
		/// The count that is sent is this field, not m_listMers.Length. It must not exceed the
		/// array length, and it is capped at 32767 by its Int16 type.
		/// </summary>
		public Int16 m_listMers_arraylen;
		public MercenarySyncData[] m_listMers;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			tpackbuffer.PackShort(m_listMers_arraylen);
			// Each element is told to write at the current position with the capacity still left,
			// then the packer is advanced by what it wrote. The next element therefore starts
			// right after it, and GetSize covers the whole list.
			for (int m_listMers_i = 0; m_listMers_i < m_listMers_arraylen; ++m_listMers_i)
			{
				// Indexing throws IndexOutOfRangeException if m_listMers holds fewer entries than
				// m_listMers_arraylen. A zero or negative count packs no elements at all.
				MercenarySyncData m_listMers_element = m_listMers[m_listMers_i];
				int m_listMers_startIndex = tpackbuffer.GetCurrentPosition();
				int m_listMers_buffersize = buffersize - tpackbuffer.GetSize();
				m_listMers_element.Encode(ref buffer, ref m_listMers_buffersize, m_listMers_startIndex);
				tpackbuffer.SetPointOffset(m_listMers_buffersize);
			}
			buffersize = tpackbuffer.GetSize();

			Len = (UInt16)(buffersize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			buffersize = buffersize + GetHeadLength();
			base.Encode(ref buffer, ref startIndexTmp, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
			m_listMers_arraylen = (Int16)tunpackbuffer.UnPackShort();
			// A negative count read from the buffer makes this allocation throw OverflowException;
			// a count of zero yields an empty array and the loop is skipped.
			m_listMers = new MercenarySyncData[m_listMers_arraylen];
			for (int m_listMers_i = 0; m_listMers_i < m_listMers_arraylen; ++m_listMers_i)
			{
				int m_listMers_startIndex = tunpackbuffer.GetCurrentPosition();
				MercenarySyncData m_listMers_element = new MercenarySyncData();
				// Each record decodes from where the previous one ended, bounded by tailIndex, and
				// its returned length advances the unpacker. For instance, records of 12 and 20
				// bytes after a 2-byte count would leave a 34-byte body.
				int m_listMers_offset = m_listMers_element.Decode(ref buffer, m_listMers_startIndex, tailIndex);
				tunpackbuffer.SetPointOffset(m_listMers_offset);
				m_listMers[m_listMers_i] = m_listMers_element;
			}
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}

	/// <summary>
	/// Sends one base id; the exchange, honor and quality requests below use the same one-int
	/// layout.
	/// </summary>
	public class CMD_ADD_MERCENARYCS: ProtocolHead
	{
		public int m_nBaseID;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			tpackbuffer.PackInt(m_nBaseID);
			buffersize = tpackbuffer.GetSize();

			Len = (UInt16)(buffersize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			buffersize = buffersize + GetHeadLength();
			base.Encode(ref buffer, ref startIndexTmp, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
			m_nBaseID = (int)tunpackbuffer.UnPackInt();
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}

	/// <summary>
	/// The body is a single mercenary record with nothing before it, so the record starts right
	/// after the header.
	/// </summary>
	public class CMD_ADD_MERCENARYSC : ProtocolHead
	{
		public MercenarySyncData m_mercenary;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			int m_mercenary_startIndex = tpackbuffer.GetCurrentPosition();
			// Nothing has been packed yet, so the record is offered the full capacity passed in.
			int m_mercenary_buffersize = buffersize - tpackbuffer.GetSize();
			m_mercenary.Encode(ref buffer, ref m_mercenary_buffersize, m_mercenary_startIndex);
			// Without this the body size would stay at zero and Len would count only the header.
			tpackbuffer.SetPointOffset(m_mercenary_buffersize);
			buffersize = tpackbuffer.GetSize();

			Len = (UInt16)(buffersize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			buffersize = buffersize + GetHeadLength();
			base.Encode(ref buffer, ref startIndexTmp, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
			// A fresh record is created before decoding, so a previously held value is never
			// partly overwritten.
			m_mercenary = new MercenarySyncData();
			int m_mercenary_startIndex = tunpackbuffer.GetCurrentPosition();
			int m_mercenary_offset = m_mercenary.Decode(ref buffer, m_mercenary_startIndex, tailIndex);
			tunpackbuffer.SetPointOffset(m_mercenary_offset);
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}

	public class CMD_MER_EXCHANGECS : ProtocolHead
	{
		public int m_nBaseID;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			tpackbuffer.PackInt(m_nBaseID);
			buffersize = tpackbuffer.GetSize();

			Len = (UInt16)(buffersize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			buffersize = buffersize + GetHeadLength();
			base.Encode(ref buffer, ref startIndexTmp, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
			m_nBaseID = (int)tunpackbuffer.UnPackInt();
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}

	/// <summary>
	/// Same layout as the add reply: one mercenary record as the whole body.
	/// </summary>
	public class CMD_MER_EXCHANGESC : ProtocolHead
	{
		public MercenarySyncData m_mercenary;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			int m_mercenary_startIndex = tpackbuffer.GetCurrentPosition();
			int m_mercenary_buffersize = buffersize - tpackbuffer.GetSize();
			// The record's Encode reports its written length back through m_mercenary_buffersize,
			// which becomes the body size.
			m_mercenary.Encode(ref buffer, ref m_mercenary_buffersize, m_mercenary_startIndex);
			tpackbuffer.SetPointOffset(m_mercenary_buffersize);
			buffersize = tpackbuffer.GetSize();

			Len = (UInt16)(buffersize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			buffersize = buffersize + GetHeadLength();
			base.Encode(ref buffer, ref startIndexTmp, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
			m_mercenary = new MercenarySyncData();
			int m_mercenary_startIndex = tunpackbuffer.GetCurrentPosition();
			int m_mercenary_offset = m_mercenary.Decode(ref buffer, m_mercenary_startIndex, tailIndex);
			tunpackbuffer.SetPointOffset(m_mercenary_offset);
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}

	public class CMD_UPGRADE_HONORCS : ProtocolHead
	{
		public int m_nBaseID;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			tpackbuffer.PackInt(m_nBaseID);
			buffersize = tpackbuffer.GetSize();

			Len = (UInt16)(buffersize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			buffersize = buffersize + GetHeadLength();
			base.Encode(ref buffer, ref startIndexTmp, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
			m_nBaseID = (int)tunpackbuffer.UnPackInt();
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}

	/// <summary>
	/// The body is one result byte, so Len is the header length plus one.
	/// </summary>
	public class CMD_UPGRADE_HONORSC : ProtocolHead
	{
		public byte m_bResult;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			tpackbuffer.PackByte(m_bResult);
			buffersize = tpackbuffer.GetSize();

			Len = (UInt16)(buffersize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			buffersize = buffersize + GetHeadLength();
			base.Encode(ref buffer, ref startIndexTmp, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
			m_bResult = (byte)tunpackbuffer.UnPackByte();
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}

	public class CMD_UPGRADE_QUALITYCS : ProtocolHead
	{
		public int m_nBaseID;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			tpackbuffer.PackInt(m_nBaseID);
			buffersize = tpackbuffer.GetSize();

			Len = (UInt16)(buffersize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			buffersize = buffersize + GetHeadLength();
			base.Encode(ref buffer, ref startIndexTmp, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
			m_nBaseID = (int)tunpackbuffer.UnPackInt();
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}

	/// <summary>
	/// A result byte followed by an item package; the package begins immediately after that byte.
	/// </summary>
	public class CMD_UPGRADE_QUALITYSC : ProtocolHead
	{
		public byte m_bResult;
		public ItemsPkg m_stItemData;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			tpackbuffer.PackByte(m_bResult);
			int m_stItemData_startIndex = tpackbuffer.GetCurrentPosition();
			// The package is limited to the capacity left after the result byte.
			int m_stItemData_buffersize = buffersize - tpackbuffer.GetSize();
			m_stItemData.Encode(ref buffer, ref m_stItemData_buffersize, m_stItemData_startIndex);
			// Adding the package's length here is what makes the returned buffersize and Len
			// include the items.
			tpackbuffer.SetPointOffset(m_stItemData_buffersize);
			buffersize = tpackbuffer.GetSize();

			Len = (UInt16)(buffersize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			buffersize = buffersize + GetHeadLength();
			base.Encode(ref buffer, ref startIndexTmp, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
			m_bResult = (byte)tunpackbuffer.UnPackByte();
			m_stItemData = new ItemsPkg();
			int m_stItemData_startIndex = tunpackbuffer.GetCurrentPosition();
			// The package decodes up to tailIndex and returns its consumed length, which is added
			// to the one byte already read.
			int m_stItemData_offset = m_stItemData.Decode(ref buffer, m_stItemData_startIndex, tailIndex);
			tunpackbuffer.SetPointOffset(m_stItemData_offset);
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}

	/// <summary>
	/// Carries two ints, the base id and then the item position; the decoder reads them back in
	/// that same order.
	/// </summary>
	public class CMD_EQUIP_RUNECS : ProtocolHead
	{
		public int m_nBaseID;
		public int m_nItemPos;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			tpackbuffer.PackInt(m_nBaseID);
			tpackbuffer.PackInt(m_nItemPos);
			buffersize = tpackbuffer.GetSize();

			Len = (UInt16)(buffersize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			buffersize = buffersize + GetHeadLength();
			base.Encode(ref buffer, ref startIndexTmp, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
			m_nBaseID = (int)tunpackbuffer.UnPackInt();
			m_nItemPos = (int)tunpackbuffer.UnPackInt();
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}
}
