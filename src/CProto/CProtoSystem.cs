/*
 * Serializes the item messages: sync requests, sell and use requests, special-sell requests, and
 * their replies. The replies carry result codes, a single item, or a whole item package. Each
 * Encode packs the fields after the header, lets any nested item or package write itself at the
 * packer's current position, and adds the reported length with SetPointOffset. It then sets Len to
 * body plus header and writes the header at offset 0 last. Each Decode mirrors that order,
 * creating fresh nested objects and returning the body size without the header.
 */
using System;

namespace CProto
{
	/// <summary>
	/// The body is only the reserve int; it has the same layout as the other reserve-only requests.
	/// </summary>
	public class CMD_SYNC_ITEMSCS: ProtocolHead
	{
		public int m_reserve;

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
    /// A bag size int followed by an item package; the package starts four packed positions later
    /// only if PackInt advanced by that much.
    /// </summary>
    public class CMD_SYNC_ITEMSSC : ProtocolHead
    {
        public int m_nBagSize;
        public ItemsPkg m_stData;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
            tpackbuffer.PackInt(m_nBagSize);
            int m_stData_startIndex = tpackbuffer.GetCurrentPosition();
            // The package gets the caller's capacity minus the bag size already packed.
            int m_stData_buffersize = buffersize - tpackbuffer.GetSize();
            m_stData.Encode(ref buffer, ref m_stData_buffersize, m_stData_startIndex);
            // Skipping this would leave the package out of GetSize, so Len would cover only the
            // header and the bag size.
            tpackbuffer.SetPointOffset(m_stData_buffersize);
            buffersize = tpackbuffer.GetSize();

            // The UInt16 cast wraps once body plus header exceeds 65535, which a large package
            // could reach.
            Len = (UInt16)(buffersize + GetHeadLength());
            int startIndexTmp = GetHeadLength();
            buffersize = buffersize + GetHeadLength();
            base.Encode(ref buffer, ref startIndexTmp, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
            m_nBagSize = (int)tunpackbuffer.UnPackInt();
            // A new package is created for every decode, so fields from an earlier message never
            // leak into this one.
            m_stData = new ItemsPkg();
            int m_stData_startIndex = tunpackbuffer.GetCurrentPosition();
            // The returned length tells the unpacker where the package ended; nothing follows it
            // in this message.
            int m_stData_offset = m_stData.Decode(ref buffer, m_stData_startIndex, tailIndex);
            tunpackbuffer.SetPointOffset(m_stData_offset);
            int packageSize = tunpackbuffer.GetSize();
            Len = (UInt16)(packageSize + GetHeadLength());
            int startIndexTmp = GetHeadLength();
            base.Decode(ref buffer, 0, startIndexTmp);
            return packageSize;
        }
    }

	/// <summary>
	/// Carries three ints in order, position, count and mercenary; swapping any two in either
	/// method would misassign all three on the other side.
	/// </summary>
	public class CMD_USE_ITEMCS : ProtocolHead
	{
		public int m_nPos;
		public int m_nNum;
		public int m_nMercenary;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			tpackbuffer.PackInt(m_nPos);
			tpackbuffer.PackInt(m_nNum);
			tpackbuffer.PackInt(m_nMercenary);
			buffersize = tpackbuffer.GetSize();

			Len = (UInt16)(buffersize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			buffersize = buffersize + GetHeadLength();
			base.Encode(ref buffer, ref startIndexTmp, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
			m_nPos = (int)tunpackbuffer.UnPackInt();
			m_nNum = (int)tunpackbuffer.UnPackInt();
			m_nMercenary = (int)tunpackbuffer.UnPackInt();
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}

	/// <summary>
	/// A result byte followed by one item record; the sell reply below uses the same layout.
	/// </summary>
	public class CMD_USE_ITEMSC : ProtocolHead
	{
		public byte m_bResult;
		public Item m_item;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			tpackbuffer.PackByte(m_bResult);
			// The item is written right after the result byte, using the capacity that remains.
			int m_item_startIndex = tpackbuffer.GetCurrentPosition();
			int m_item_buffersize = buffersize - tpackbuffer.GetSize();
			m_item.Encode(ref buffer, ref m_item_buffersize, m_item_startIndex);
			// The item's written length is added so the body covers both the byte and the item.
			tpackbuffer.SetPointOffset(m_item_buffersize);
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
			// A new item is created, decoded from the position just after the result byte, and
			// bounded by tailIndex.
			m_item = new Item();
			int m_item_startIndex = tunpackbuffer.GetCurrentPosition();
			int m_item_offset = m_item.Decode(ref buffer, m_item_startIndex, tailIndex);
			tunpackbuffer.SetPointOffset(m_item_offset);
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}

	/// <summary>
	/// Carries the position and then the count as two ints.
	/// </summary>
	public class CMD_SELL_ITEMCS : ProtocolHead
	{
		public int m_nPos;
		public int m_nNum;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			tpackbuffer.PackInt(m_nPos);
			tpackbuffer.PackInt(m_nNum);
			buffersize = tpackbuffer.GetSize();

			Len = (UInt16)(buffersize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			buffersize = buffersize + GetHeadLength();
			base.Encode(ref buffer, ref startIndexTmp, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
			m_nPos = (int)tunpackbuffer.UnPackInt();
			m_nNum = (int)tunpackbuffer.UnPackInt();
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}

	/// <summary>
	/// Same layout as the use reply: the result byte first, then the item that the code places
	/// after it.
	/// </summary>
	public class CMD_SELL_ITEMSC : ProtocolHead
	{
		public byte m_bResult;
		public Item m_item;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			tpackbuffer.PackByte(m_bResult);
			int m_item_startIndex = tpackbuffer.GetCurrentPosition();
			int m_item_buffersize = buffersize - tpackbuffer.GetSize();
			m_item.Encode(ref buffer, ref m_item_buffersize, m_item_startIndex);
			// Without this the returned buffersize would cover only the result byte.
			tpackbuffer.SetPointOffset(m_item_buffersize);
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
			m_item = new Item();
			int m_item_startIndex = tunpackbuffer.GetCurrentPosition();
			// The item's consumed length moves the unpacker past it so that packageSize covers the
			// whole body.
			int m_item_offset = m_item.Decode(ref buffer, m_item_startIndex, tailIndex);
			tunpackbuffer.SetPointOffset(m_item_offset);
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}

	/// <summary>
	/// The body is a single item package with no leading fields, so it starts directly after the
	/// header.
	/// </summary>
	public class CMD_ITEM_CHANGESC: ProtocolHead
	{
		public ItemsPkg m_ItemChange;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			int m_ItemChange_startIndex = tpackbuffer.GetCurrentPosition();
			// Nothing has been packed yet, so the package is offered the whole capacity.
			int m_ItemChange_buffersize = buffersize - tpackbuffer.GetSize();
			m_ItemChange.Encode(ref buffer, ref m_ItemChange_buffersize, m_ItemChange_startIndex);
			tpackbuffer.SetPointOffset(m_ItemChange_buffersize);
			buffersize = tpackbuffer.GetSize();

			Len = (UInt16)(buffersize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			buffersize = buffersize + GetHeadLength();
			base.Encode(ref buffer, ref startIndexTmp, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
			m_ItemChange = new ItemsPkg();
			int m_ItemChange_startIndex = tunpackbuffer.GetCurrentPosition();
			// The package decodes up to tailIndex, and its returned length is the entire body
			// size.
			int m_ItemChange_offset = m_ItemChange.Decode(ref buffer, m_ItemChange_startIndex, tailIndex);
			tunpackbuffer.SetPointOffset(m_ItemChange_offset);
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}

	/// <summary>
	/// Sends one item id as its only field.
	/// </summary>
	public class CMD_ITEM_RUNECRAFTINGCS : ProtocolHead
	{
		public int m_nItemID;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			tpackbuffer.PackInt(m_nItemID);
			buffersize = tpackbuffer.GetSize();

			Len = (UInt16)(buffersize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			buffersize = buffersize + GetHeadLength();
			base.Encode(ref buffer, ref startIndexTmp, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
			m_nItemID = (int)tunpackbuffer.UnPackInt();
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}

	/// <summary>
	/// Only a result byte is sent, so Len is the header length plus one.
	/// </summary>
	public class CMD_ITEM_RUNECRAFTINGSC : ProtocolHead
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

	/// <summary>
	/// Another reserve-only request whose body is a single int.
	/// </summary>
	public class CMD_SELL_ITEM_SPECIALCS : ProtocolHead
	{
		public int m_reserve;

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
	/// The reply's result is an int here, unlike the byte results of the other replies, so the two
	/// sides must agree on its width.
	/// </summary>
	public class CMD_SELL_ITEM_SPECIALSC : ProtocolHead
	{
		public int m_result;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{
			Protocol.TPackBuffer tpackbuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + GetHeadLength());
			tpackbuffer.PackInt(m_result);
			buffersize = tpackbuffer.GetSize();

			Len = (UInt16)(buffersize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			buffersize = buffersize + GetHeadLength();
			base.Encode(ref buffer, ref startIndexTmp, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
		{
			Protocol.TUnpackBuffer tunpackbuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + GetHeadLength(), tailIndex);
			m_result = (int)tunpackbuffer.UnPackInt();
			int packageSize = tunpackbuffer.GetSize();
			Len = (UInt16)(packageSize + GetHeadLength());
			int startIndexTmp = GetHeadLength();
			base.Decode(ref buffer, 0, startIndexTmp);
			return packageSize;
		}
	}
}
