/*
 * Packs and unpacks the fixed message header shared by the command classes here, which write or
 * read their body first and then call these methods at offset 0.
 */
using System;
using Protocol;

namespace CProto
{
	public class ProtocolHead
	{
		/// <summary>
		/// The field widths 2+2+2+2+4+1 sum to this 13.
		/// </summary>
		public const int HeadLen = 13;
		public UInt16 Len; public UInt16 ProtoVer; public command Cmd; public UInt16 ErrCode; public UInt32 MsgCount; public byte Crypted;

		public int GetHeadLength()
		{
			return HeadLen;
		}

		virtual public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
		{  
			TPackBuffer e= new TPackBuffer(ref buffer, buffersize, startIndex );
			e.PackShort((Int16)Len);
			e.PackShort((Int16)ProtoVer);
			e.PackShort((Int16)Cmd);
			e.PackShort((Int16)ErrCode);
			e.PackInt((Int32)MsgCount);
			e.PackByte(Crypted);
			// Reports the packer's position rather than its size; the subclasses ignore this
			// value.
			buffersize = e.GetCurrentPosition();
		}

		virtual public int Decode(ref byte[] buffer,int startIndex, int tailIndex)
		{
			TUnpackBuffer d= new TUnpackBuffer(ref buffer, startIndex, tailIndex );
			Len = (UInt16)d.UnPackShort();
			ProtoVer = (UInt16)d.UnPackShort();
			Cmd = (command)d.UnPackShort();
			ErrCode = (UInt16)d.UnPackShort();
			MsgCount = (UInt32)d.UnPackInt();
			Crypted = (byte)d.UnPackByte();
			int size = d.GetCurrentPosition();
			return size;
		}
	}
}
