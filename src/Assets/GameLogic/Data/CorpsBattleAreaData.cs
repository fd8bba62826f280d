/*
 * Decodes one corps battle area record from a binary stream. It reads a 4-byte ID, then four
 * UTF-16 strings (name, desc, rewardTitleDesc, rewardContentDesc), each led by an Int16 character
 * count. Then come ticket, fightCD and rate, followed by five rewardID/rewardNum pairs. Everything
 * after the strings is a fixed 52 bytes, so a record with empty strings is 64 bytes. Key returns
 * ID.
 */
using UnityEngine;
using System.IO;
using System;

namespace Assets.GameLogic.Data
{
	public class CorpsBattleAreaData : Assets.Core.DataManager.DataBase
	{
		public  int ID;
		public string name;
		public string desc;
		public string rewardTitleDesc;
		public string rewardContentDesc;
		public int ticket;
		public int fightCD;
		public int rate;
		/// <summary>
		/// Both reward arrays hold five slots because Decode writes indexes 0 to 4 without checking
		/// the length.
		/// </summary>
		public int[] rewardID= new int[5];
		public int[] rewardNum= new int[5];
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
			Int16 descLen = BitConverter.ToInt16(byte2,0);
			byte[] descbyte1 =new byte[descLen*2];
			s.Read(descbyte1,0,descLen*2);
			desc = System.Text.Encoding.GetEncoding("unicode").GetString(descbyte1);
			s.Read(byte2,0,2);
			Int16 rewardTitleDescLen = BitConverter.ToInt16(byte2,0);
			byte[] rewardTitleDescbyte1 =new byte[rewardTitleDescLen*2];
			s.Read(rewardTitleDescbyte1,0,rewardTitleDescLen*2);
			rewardTitleDesc = System.Text.Encoding.GetEncoding("unicode").GetString(rewardTitleDescbyte1);
			s.Read(byte2,0,2);
			Int16 rewardContentDescLen = BitConverter.ToInt16(byte2,0);
			byte[] rewardContentDescbyte1 =new byte[rewardContentDescLen*2];
			s.Read(rewardContentDescbyte1,0,rewardContentDescLen*2);
			rewardContentDesc = System.Text.Encoding.GetEncoding("unicode").GetString(rewardContentDescbyte1);
			// From here the layout is fixed-size: thirteen 4-byte integers.
			s.Read(byte4,0,4);
			ticket = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			fightCD = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			rate = BitConverter.ToInt32(byte4,0);
			// Rewards are stored as pairs, ID then count for each index, so rewardID[i] and
			// rewardNum[i] always come from adjacent values.
			s.Read(byte4,0,4);
			rewardID[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			rewardNum[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			rewardID[1] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			rewardNum[1] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			rewardID[2] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			rewardNum[2] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			rewardID[3] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			rewardNum[3] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			rewardID[4] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			rewardNum[4] = BitConverter.ToInt32(byte4,0);
		}
		
	}
}
