/*
 * Decodes one global setting from a stream: a 32-bit ID, the enumName and desc strings (each a
 * 16-bit character count plus UTF-16 bytes), and the 32-bit value. Key returns the ID.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class GlobalConfData : DataBase
	{
		public int ID; // ID
		public string enumName; // C#对应枚举
		public string desc; // 备注
		public int value; // 值
		
		
		public GlobalConfData()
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
			s.Read(pByte2, 0, 2);
			short length1 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString1 = new byte[length1 * 2];
			s.Read(pString1, 0, length1 * 2);
			this.enumName = System.Text.Encoding.GetEncoding("unicode").GetString(pString1);
			s.Read(pByte2, 0, 2);
			short length2 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString2 = new byte[length2 * 2];
			s.Read(pString2, 0, length2 * 2);
			this.desc = System.Text.Encoding.GetEncoding("unicode").GetString(pString2);
			// value is the last field, so it starts at 4 + 2 + 2·len(enumName) + 2 + 2·len(desc).
			// With strings of 3 and 5 characters that is byte 24.
			s.Read(pByte4, 0, 4);
			this.value = System.BitConverter.ToInt32(pByte4, 0);
		}
	}
}
