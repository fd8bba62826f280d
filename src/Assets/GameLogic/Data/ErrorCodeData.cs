/*
 * Decodes one error-code record from a stream into public fields: a 32-bit ID, three
 * length-prefixed UTF-16 strings and a 32-bit ErrorType, in that order, with Key returning the ID.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class ErrorCodeData : DataBase
	{
		public int ID; // ID
		public string enumName; // C#对应枚举
		public string errorDescription; // 错误描述
		public string errorWarning; // 错误警告
		public int ErrorType; // 错误类型(1错误 2警告 3Tips)
		
		
		public ErrorCodeData()
		{
		}
		
		public int Key()
		{
			return this.ID;
		}
		
		public void Decode(MemoryStream s)
		{
			byte[] pByte2 = new byte[2];
			byte[] pByte4 = new byte[4];
			
			s.Read(pByte4, 0, 4);
			this.ID = System.BitConverter.ToInt32(pByte4, 0);
			// Each string is a 16-bit character count followed by twice that many bytes, decoded
			// as UTF-16 little-endian. A count of 5 consumes 10 bytes, and a count of 0 yields an
			// empty string.
			s.Read(pByte2, 0, 2);
			short length1 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString1 = new byte[length1 * 2];
			s.Read(pString1, 0, length1 * 2);
			this.enumName = System.Text.Encoding.GetEncoding("unicode").GetString(pString1);
			s.Read(pByte2, 0, 2);
			short length2 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString2 = new byte[length2 * 2];
			s.Read(pString2, 0, length2 * 2);
			this.errorDescription = System.Text.Encoding.GetEncoding("unicode").GetString(pString2);
			s.Read(pByte2, 0, 2);
			short length3 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString3 = new byte[length3 * 2];
			s.Read(pString3, 0, length3 * 2);
			this.errorWarning = System.Text.Encoding.GetEncoding("unicode").GetString(pString3);
			s.Read(pByte4, 0, 4);
			this.ErrorType = System.BitConverter.ToInt32(pByte4, 0);
		}
	}
}
