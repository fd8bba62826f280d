/*
 * Decodes one buff definition from a binary stream. First come a 4-byte ID and three UTF-16
 * strings (name, icon, desc), each led by an Int16 character count. Then come 16 integers in
 * declaration order, including the four param slots. With all strings empty the record is 74
 * bytes: 4 for ID, 6 for the prefixes and 64 for the integers. Key returns ID.
 */
using UnityEngine;
using System.IO;
using System;

namespace Assets.GameLogic.Data
{
	public class BuffData : Assets.Core.DataManager.DataBase
	{
		public  int ID;
		public string name;
		public string icon;
		public string desc;
		public int benefit;
		public int lasttime;
		public int maxLasttime;
		public int trigger;
		public int multiplicity;
		public int effectType;
		/// <summary>
		/// Decode writes param[0] to param[3] directly, so the array must keep at least four slots.
		/// </summary>
		public int[] param= new int[4];
		public int levelAddType;
		public int levelAddVal;
		public int minAddCountLvl;
		public int lvlInterval;
		public int lvlIntervalInc;
		public int clearAfterBattle;
		public int Key()
		{return ID;}
		public void Decode(MemoryStream s)
		{
			byte[] pFlag = new byte[1];
			byte[] byte2 = new byte[2];
			byte[] byte4 = new byte[4];
			s.Read(byte4,0,4);
			ID = BitConverter.ToInt32(byte4,0);
			s.Read(byte2,0,2);
			Int16 nameLen = BitConverter.ToInt16(byte2,0);
			byte[] namebyte1 =new byte[nameLen*2];
			s.Read(namebyte1,0,nameLen*2);
			name = System.Text.Encoding.GetEncoding("unicode").GetString(namebyte1);
			s.Read(byte2,0,2);
			Int16 iconLen = BitConverter.ToInt16(byte2,0);
			byte[] iconbyte1 =new byte[iconLen*2];
			s.Read(iconbyte1,0,iconLen*2);
			icon = System.Text.Encoding.GetEncoding("unicode").GetString(iconbyte1);
			s.Read(byte2,0,2);
			Int16 descLen = BitConverter.ToInt16(byte2,0);
			byte[] descbyte1 =new byte[descLen*2];
			s.Read(descbyte1,0,descLen*2);
			desc = System.Text.Encoding.GetEncoding("unicode").GetString(descbyte1);
			// From here on every field is a fixed 4-byte integer, so the rest of the record is
			// always 64 bytes.
			s.Read(byte4,0,4);
			benefit = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			lasttime = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			maxLasttime = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			trigger = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			multiplicity = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			effectType = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			param[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			param[1] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			param[2] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			param[3] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			levelAddType = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			levelAddVal = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			minAddCountLvl = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			lvlInterval = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			lvlIntervalInc = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			clearAfterBattle = BitConverter.ToInt32(byte4,0);
		}
		
	}
}
