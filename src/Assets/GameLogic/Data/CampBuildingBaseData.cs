/*
 * Decodes one camp building base record from a binary stream. It reads the ID, the UTF-16 strings
 * name and uiName, three integers, and finally the npc string. Each string is led by an Int16
 * count of characters, so it takes count*2 bytes after the prefix. Key returns ID.
 */
using UnityEngine;
using System.IO;
using System;

namespace Assets.GameLogic.Data
{
	public class CampBuildingBaseData : Assets.Core.DataManager.DataBase
	{
		public  int ID;
		public string name;
		public string uiName;
		public int isResBuilding;
		public int resLevelType;
		public int upgradable;
		public string npc;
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
			Int16 uiNameLen = BitConverter.ToInt16(byte2,0);
			byte[] uiNamebyte1 =new byte[uiNameLen*2];
			s.Read(uiNamebyte1,0,uiNameLen*2);
			uiName = System.Text.Encoding.GetEncoding("unicode").GetString(uiNamebyte1);
			// The three integers sit between the two leading strings and npc, so the strings are
			// not grouped together in the stream.
			s.Read(byte4,0,4);
			isResBuilding = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			resLevelType = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			upgradable = BitConverter.ToInt32(byte4,0);
			// npc is the last field; a prefix of 0 gives an empty string and ends the record right
			// after the prefix.
			s.Read(byte2,0,2);
			Int16 npcLen = BitConverter.ToInt16(byte2,0);
			byte[] npcbyte1 =new byte[npcLen*2];
			s.Read(npcbyte1,0,npcLen*2);
			npc = System.Text.Encoding.GetEncoding("unicode").GetString(npcbyte1);
		}
		
	}
}
