/*
 * Decodes one feature-prompt record from a stream into public fields: a 32-bit ID, three UTF-16
 * strings each prefixed by a character count, then triggerScene and funcID as 32-bit integers. Key
 * returns the ID.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class FuncPromptData : DataBase
	{
		public int ID; // ID
		public string promptIcon; // 提示图标
		public string funcName; // 功能名称
		public string funcDescription; // 功能介绍
		public int triggerScene; // 触发场景ID
		public int funcID; // 功能开启ID
		
		
		public FuncPromptData()
		{
		}
		
		public int Key()
		{
			return this.ID;
		}
		
		public void Decode(MemoryStream s)
		{
			// pByte2 is reused for every length prefix and pByte4 for every integer. Each buffer
			// is converted right after its Read, before the next Read overwrites it.
			byte[] pByte2 = new byte[2];
			byte[] pByte4 = new byte[4];
			
			s.Read(pByte4, 0, 4);
			this.ID = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte2, 0, 2);
			short length1 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString1 = new byte[length1 * 2];
			s.Read(pString1, 0, length1 * 2);
			this.promptIcon = System.Text.Encoding.GetEncoding("unicode").GetString(pString1);
			s.Read(pByte2, 0, 2);
			short length2 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString2 = new byte[length2 * 2];
			s.Read(pString2, 0, length2 * 2);
			this.funcName = System.Text.Encoding.GetEncoding("unicode").GetString(pString2);
			s.Read(pByte2, 0, 2);
			short length3 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString3 = new byte[length3 * 2];
			s.Read(pString3, 0, length3 * 2);
			this.funcDescription = System.Text.Encoding.GetEncoding("unicode").GetString(pString3);
			// triggerScene is read before funcID; swapping these two reads would silently exchange
			// the two values.
			s.Read(pByte4, 0, 4);
			this.triggerScene = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.funcID = System.BitConverter.ToInt32(pByte4, 0);
		}
	}
}
