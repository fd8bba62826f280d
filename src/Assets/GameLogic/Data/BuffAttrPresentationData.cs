/*
 * Decodes one buff-attribute presentation record: ID and attr as 4-byte integers, then increase
 * and decrease as UTF-16 strings, each led by an Int16 character count. For example, a prefix of 5
 * consumes 10 more bytes. Key returns ID.
 */
using UnityEngine;
using System.IO;
using System;

namespace Assets.GameLogic.Data
{
	public class BuffAttrPresentationData : Assets.Core.DataManager.DataBase
	{
		public  int ID;
		public int attr;
		public string increase;
		public string decrease;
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
			attr = BitConverter.ToInt32(byte4,0);
			s.Read(byte2,0,2);
			Int16 increaseLen = BitConverter.ToInt16(byte2,0);
			byte[] increasebyte1 =new byte[increaseLen*2];
			s.Read(increasebyte1,0,increaseLen*2);
			increase = System.Text.Encoding.GetEncoding("unicode").GetString(increasebyte1);
			s.Read(byte2,0,2);
			Int16 decreaseLen = BitConverter.ToInt16(byte2,0);
			byte[] decreasebyte1 =new byte[decreaseLen*2];
			s.Read(decreasebyte1,0,decreaseLen*2);
			decrease = System.Text.Encoding.GetEncoding("unicode").GetString(decreasebyte1);
		}
		
	}
}
