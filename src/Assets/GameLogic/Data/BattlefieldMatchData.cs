/*
 * Holds one battlefield match record and fills it from a binary stream: Decode reads every public
 * field in a fixed order, and Key returns ID. Integers are 4-byte values converted with
 * BitConverter in the platform's byte order. Each string is an Int16 count of UTF-16 code units
 * followed by twice that many bytes, decoded with the "unicode" encoding (UTF-16 little-endian).
 * The read order is not the declaration order, so the byte layout is defined by Decode alone. With
 * every string empty, a record takes 124 bytes: 29 integers and four 2-byte prefixes.
 */
using UnityEngine;
using System.IO;
using System;

namespace Assets.GameLogic.Data
{
	public class BattlefieldMatchData : Assets.Core.DataManager.DataBase
	{
		public  int ID;
		public int mapLevelId;
		public int levelType;
		public int GroupId;
		public string name;
		public string awardTitle;
		public string sceneName;
		public int roundLimit;
		public string icon;
		public int fog;
		public int coin;
		public int exp;
		public int ticket;
		public int ticketProb;
		public int buffBoxID;
		public int DropBoxId;
		/// <summary>
		/// Each branch array has two slots, and Decode writes index 0 and index 1 directly, so an
		/// array shorter than 2 would throw IndexOutOfRangeException part-way through decoding.
		/// </summary>
		public int[] branchFightProp= new int[2];
		public int[] branchFightPropGroupId= new int[2];
		public int[] branchBuffProp= new int[2];
		public int[] branchBuffPropGroupId= new int[2];
		public int[] branchBoxProp= new int[2];
		public int[] branchBoxPropGroupId= new int[2];
		public int NextbuffProp;
		public int NextbuffPropGroupId;
		public int NextboxProp;
		public int NextboxPropGroupId;
		public int useSpot;
		public int Key()
		{return ID;}
		public void Decode(MemoryStream s)
		{
			byte[] pFlag = new byte[1];
			byte[] byte2 = new byte[2];
			byte[] byte4 = new byte[4];
			// Each Read moves the stream position forward, so fields must be read in exactly the
			// order they were written; swapping two reads shifts every later field.
			s.Read(byte4,0,4);
			ID = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			mapLevelId = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			levelType = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			GroupId = BitConverter.ToInt32(byte4,0);
			s.Read(byte2,0,2);
			// The prefix counts characters, not bytes: a prefix of 4 means 8 bytes follow, and 0
			// yields an empty array and an empty string.
			Int16 nameLen = BitConverter.ToInt16(byte2,0);
			byte[] namebyte1 =new byte[nameLen*2];
			s.Read(namebyte1,0,nameLen*2);
			name = System.Text.Encoding.GetEncoding("unicode").GetString(namebyte1);
			s.Read(byte2,0,2);
			Int16 awardTitleLen = BitConverter.ToInt16(byte2,0);
			byte[] awardTitlebyte1 =new byte[awardTitleLen*2];
			s.Read(awardTitlebyte1,0,awardTitleLen*2);
			awardTitle = System.Text.Encoding.GetEncoding("unicode").GetString(awardTitlebyte1);
			s.Read(byte2,0,2);
			Int16 sceneNameLen = BitConverter.ToInt16(byte2,0);
			byte[] sceneNamebyte1 =new byte[sceneNameLen*2];
			s.Read(sceneNamebyte1,0,sceneNameLen*2);
			sceneName = System.Text.Encoding.GetEncoding("unicode").GetString(sceneNamebyte1);
			s.Read(byte4,0,4);
			roundLimit = BitConverter.ToInt32(byte4,0);
			s.Read(byte2,0,2);
			Int16 iconLen = BitConverter.ToInt16(byte2,0);
			byte[] iconbyte1 =new byte[iconLen*2];
			s.Read(iconbyte1,0,iconLen*2);
			icon = System.Text.Encoding.GetEncoding("unicode").GetString(iconbyte1);
			s.Read(byte4,0,4);
			fog = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			coin = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			exp = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			ticket = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			ticketProb = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			buffBoxID = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			DropBoxId = BitConverter.ToInt32(byte4,0);
			// The four Next values come before the branch arrays in the stream, although they are
			// declared after them.
			s.Read (byte4, 0, 4);
			NextbuffProp = BitConverter.ToInt32(byte4, 0);
			s.Read (byte4, 0, 4);
			NextbuffPropGroupId = BitConverter.ToInt32(byte4, 0);
			s.Read (byte4, 0, 4);
			NextboxProp = BitConverter.ToInt32(byte4, 0);
			s.Read (byte4, 0, 4);
			NextboxPropGroupId = BitConverter.ToInt32(byte4, 0);
			// Branch data is stored by index: all six index-0 values first, then all six index-1
			// values, not one whole array after another.
			s.Read(byte4,0,4);
			branchFightProp[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			branchFightPropGroupId[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			branchBuffProp[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			branchBuffPropGroupId[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			branchBoxProp[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			branchBoxPropGroupId[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			branchFightProp[1] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			branchFightPropGroupId[1] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			branchBuffProp[1] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			branchBuffPropGroupId[1] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			branchBoxProp[1] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			branchBoxPropGroupId[1] = BitConverter.ToInt32(byte4,0);
			// useSpot is the last value, so the stream is left just past this record.
			s.Read(byte4,0,4);
			useSpot = BitConverter.ToInt32(byte4,0);
		}
		
	}
}
