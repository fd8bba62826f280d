/*
 * Decodes one shop entry from a binary stream: six 4-byte integers from ID to price, then Desc as
 * a UTF-16 string led by an Int16 character count. An empty Desc makes the record 26 bytes. Key
 * returns ID.
 */
using UnityEngine;
using System.IO;
using System;

namespace Assets.GameLogic.Data
{
	public class CommonShopData : Assets.Core.DataManager.DataBase
	{
		public  int ID;
		public int shopType;
		public int itemId;
		public int itemNum;
		public int moneyId;
		public int price;
		public string Desc;
		public int Key()
		{return ID;}
		public void Decode(MemoryStream s)
		{
			byte[] pFlag = new byte[1];
			byte[] byte2 = new byte[2];
			byte[] byte4 = new byte[4];
			s.Read(byte4,0,4);
			ID = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			shopType = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			itemId = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			itemNum = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			moneyId = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			price = BitConverter.ToInt32(byte4,0);
			// A Desc prefix of 10 consumes 20 more bytes.
			s.Read(byte2,0,2);
			Int16 DescLen = BitConverter.ToInt16(byte2,0);
			byte[] Descbyte1 =new byte[DescLen*2];
			s.Read(Descbyte1,0,DescLen*2);
			Desc = System.Text.Encoding.GetEncoding("unicode").GetString(Descbyte1);
		}
		
	}
}
