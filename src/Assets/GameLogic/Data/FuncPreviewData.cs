/*
 * Decodes one feature-preview record into public fields: a 32-bit ID, three length-prefixed UTF-16
 * strings (previewIcon, funName, funDescription) and three 32-bit level values, with Key returning
 * the ID.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class FuncPreviewData : DataBase
	{
		public int ID; // ID
		public string previewIcon; // 预告图标
		public string funName; // 功能名称
		public string funDescription; // 功能介绍
		public int openLevel; // 开放等级
		public int levelBegin; // 等级起
		public int levelEnd; // 等级止
		
		
		public FuncPreviewData()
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
			// The 16-bit prefix counts characters rather than bytes, so the read length is
			// doubled. A prefix of 4 reads 8 bytes, and a negative prefix makes the array
			// allocation throw.
			s.Read(pByte2, 0, 2);
			short length1 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString1 = new byte[length1 * 2];
			s.Read(pString1, 0, length1 * 2);
			this.previewIcon = System.Text.Encoding.GetEncoding("unicode").GetString(pString1);
			s.Read(pByte2, 0, 2);
			short length2 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString2 = new byte[length2 * 2];
			s.Read(pString2, 0, length2 * 2);
			this.funName = System.Text.Encoding.GetEncoding("unicode").GetString(pString2);
			s.Read(pByte2, 0, 2);
			short length3 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString3 = new byte[length3 * 2];
			s.Read(pString3, 0, length3 * 2);
			this.funDescription = System.Text.Encoding.GetEncoding("unicode").GetString(pString3);
			// The three level integers follow the last string directly, so their offsets depend on
			// all three string lengths.
			s.Read(pByte4, 0, 4);
			this.openLevel = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.levelBegin = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.levelEnd = System.BitConverter.ToInt32(pByte4, 0);
		}
	}
}
