/*
 * Decodes one guide step from a stream: integer settings and display flags interleaved with four
 * length-prefixed UTF-16 strings (desc1, beauty, text and desc), with Key returning the ID.
 * Integers are 32-bit values in host byte order. Each string is a 16-bit character count followed
 * by twice as many bytes. Because desc1 sits third in the stream, every field after it has an
 * offset that depends on the string lengths.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class GuideData : DataBase
	{
		public int ID; // ID
		public int guideID; // 对应引导
		public string desc1; // 描述1
		public int guideStep; // 引导步骤
		public int finishIfInterrupted; // 中断自动完成
		public int modalOption; // 点击关闭
		public int blockAll; // 全部触摸屏蔽
		/// <summary>
		/// showSlide through side are read consecutively as six 32-bit integers after blockAll.
		/// </summary>
		public int showSlide;
		public int showHalo;
		public int showFinger;
		public int showBeauty;
		public int showText;
		public int side;
		public string beauty; // 头像
		public string text; // 引导语
		public int dialogOffsetY; // 引导语偏移位置Y
		public int dialogOffsetX; // 引导语偏移位置X
		public int clearOnstageList; // 清除上阵列表
		public int mercenaryId; // 暂时佣兵ID
		public string desc; // 描述
		
		public GuideData()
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
			s.Read(pByte4, 0, 4);
			this.guideID = System.BitConverter.ToInt32(pByte4, 0);
			// desc1 begins at byte 8, after ID and guideID. An empty desc1 (prefix 0) takes only
			// the 2 prefix bytes and puts guideStep at byte 10.
			s.Read(pByte2, 0, 2);
			short length1 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString1 = new byte[length1 * 2];
			s.Read(pString1, 0, length1 * 2);
			this.desc1 = System.Text.Encoding.GetEncoding("unicode").GetString(pString1);
			s.Read(pByte4, 0, 4);
			this.guideStep = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.finishIfInterrupted = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.modalOption = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.blockAll = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.showSlide = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.showHalo = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.showFinger = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.showBeauty = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.showText = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.side = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte2, 0, 2);
			short length2 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString2 = new byte[length2 * 2];
			s.Read(pString2, 0, length2 * 2);
			this.beauty = System.Text.Encoding.GetEncoding("unicode").GetString(pString2);
			s.Read(pByte2, 0, 2);
			short length3 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString3 = new byte[length3 * 2];
			s.Read(pString3, 0, length3 * 2);
			this.text = System.Text.Encoding.GetEncoding("unicode").GetString(pString3);
			// With every string empty, dialogOffsetY would sit at 10 + 40 + 2 + 2 = 54. That
			// counts ten integers after desc1 plus the prefixes of beauty and text.
			s.Read(pByte4, 0, 4);
			this.dialogOffsetY = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.dialogOffsetX = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.clearOnstageList = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.mercenaryId = System.BitConverter.ToInt32(pByte4, 0);
			// desc is the final field; the record ends right after its 2 × length bytes.
			s.Read(pByte2, 0, 2);
			short length4 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString4 = new byte[length4 * 2];
			s.Read(pString4, 0, length4 * 2);
			this.desc = System.Text.Encoding.GetEncoding("unicode").GetString(pString4);
		}
	}
}
