/*
 * Decodes one corps battle point record from a binary stream. It reads ID and areaId, then four
 * UTF-16 strings (name, desc, sceneName, icon), each led by an Int16 character count. Next come
 * levelType, roundLimit and cd. Then come three monster groups A, B and C, each a score, a begin
 * value, an end value and three flags. useSpot comes last. With all strings empty a record is 104
 * bytes: 8 for the first two integers, 8 for the prefixes and 88 for the 22 trailing integers. Key
 * returns ID.
 */
using UnityEngine;
using System.IO;
using System;

namespace Assets.GameLogic.Data
{
	public class CorpsBattlePointData : Assets.Core.DataManager.DataBase
	{
		public  int ID;
		public int areaId;
		public string name;
		public string desc;
		public string sceneName;
		public string icon;
		public int levelType;
		public int roundLimit;
		public int cd;
		public int MonScoreA;
		public int matchMonBegA;
		public int matchMonEndA;
		/// <summary>
		/// Each monFlag array needs three slots, since Decode writes indexes 0 to 2 for every
		/// group.
		/// </summary>
		public int[] monFlagA= new int[3];
		public int MonScoreB;
		public int matchMonBegB;
		public int matchMonEndB;
		public int[] monFlagB= new int[3];
		public int MonScoreC;
		public int matchMonBegC;
		public int matchMonEndC;
		public int[] monFlagC= new int[3];
		public int useSpot;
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
			areaId = BitConverter.ToInt32(byte4,0);
			s.Read(byte2,0,2);
			Int16 nameLen = BitConverter.ToInt16(byte2,0);
			byte[] namebyte1 =new byte[nameLen*2];
			s.Read(namebyte1,0,nameLen*2);
			name = System.Text.Encoding.GetEncoding("unicode").GetString(namebyte1);
			s.Read(byte2,0,2);
			Int16 descLen = BitConverter.ToInt16(byte2,0);
			byte[] descbyte1 =new byte[descLen*2];
			s.Read(descbyte1,0,descLen*2);
			desc = System.Text.Encoding.GetEncoding("unicode").GetString(descbyte1);
			s.Read(byte2,0,2);
			Int16 sceneNameLen = BitConverter.ToInt16(byte2,0);
			byte[] sceneNamebyte1 =new byte[sceneNameLen*2];
			s.Read(sceneNamebyte1,0,sceneNameLen*2);
			sceneName = System.Text.Encoding.GetEncoding("unicode").GetString(sceneNamebyte1);
			s.Read(byte2,0,2);
			Int16 iconLen = BitConverter.ToInt16(byte2,0);
			byte[] iconbyte1 =new byte[iconLen*2];
			s.Read(iconbyte1,0,iconLen*2);
			icon = System.Text.Encoding.GetEncoding("unicode").GetString(iconbyte1);
			s.Read(byte4,0,4);
			levelType = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			roundLimit = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			cd = BitConverter.ToInt32(byte4,0);
			// Group A takes six integers (24 bytes) in the order score, begin, end, flag 0, flag
			// 1, flag 2; groups B and C repeat the same layout.
			s.Read(byte4,0,4);
			MonScoreA = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			matchMonBegA = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			matchMonEndA = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			monFlagA[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			monFlagA[1] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			monFlagA[2] = BitConverter.ToInt32(byte4,0);
			// Group B starts 24 bytes after MonScoreA.
			s.Read(byte4,0,4);
			MonScoreB = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			matchMonBegB = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			matchMonEndB = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			monFlagB[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			monFlagB[1] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			monFlagB[2] = BitConverter.ToInt32(byte4,0);
			// Group C follows group B with the same six-integer layout.
			s.Read(byte4,0,4);
			MonScoreC = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			matchMonBegC = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			matchMonEndC = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			monFlagC[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			monFlagC[1] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			monFlagC[2] = BitConverter.ToInt32(byte4,0);
			// useSpot is the final value, read after all three monster groups.
			s.Read(byte4,0,4);
			useSpot = BitConverter.ToInt32(byte4,0);
		}
		
	}
}
