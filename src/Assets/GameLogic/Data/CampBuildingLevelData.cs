/*
 * Decodes one camp building level record: ID, buildingID and level, five funcParam integers, the
 * appearance string, four cost-style integers, and the unLockDesc string. Strings are UTF-16 and
 * led by an Int16 character count. Key returns ID. With both strings empty a record is 52 bytes:
 * twelve 4-byte integers and two 2-byte prefixes.
 */
using UnityEngine;
using System.IO;
using System;

namespace Assets.GameLogic.Data
{
	public class CampBuildingLevelData : Assets.Core.DataManager.DataBase
	{
		public  int ID;
		public int buildingID;
		public int level;
		public string appearance;
		/// <summary>
		/// Decode writes funcParam[0] to funcParam[4] directly, so the array needs five slots.
		/// </summary>
		public int[] funcParam= new int[5];
		public int leadership;
		public int coin;
		public int crystal;
		public int buildingRes;
		public string unLockDesc;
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
			buildingID = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			level = BitConverter.ToInt32(byte4,0);
			// funcParam is read before appearance, although it is declared after it; the stream
			// follows this order, not the field list.
			s.Read(byte4,0,4);
			funcParam[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			funcParam[1] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			funcParam[2] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			funcParam[3] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			funcParam[4] = BitConverter.ToInt32(byte4,0);
			s.Read(byte2,0,2);
			Int16 appearanceLen = BitConverter.ToInt16(byte2,0);
			byte[] appearancebyte1 =new byte[appearanceLen*2];
			s.Read(appearancebyte1,0,appearanceLen*2);
			appearance = System.Text.Encoding.GetEncoding("unicode").GetString(appearancebyte1);
			s.Read(byte4,0,4);
			leadership = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			coin = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			crystal = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			buildingRes = BitConverter.ToInt32(byte4,0);
			s.Read(byte2,0,2);
			Int16 unLockDescLen = BitConverter.ToInt16(byte2,0);
			byte[] unLockDescbyte1 =new byte[unLockDescLen*2];
			s.Read(unLockDescbyte1,0,unLockDescLen*2);
			unLockDesc = System.Text.Encoding.GetEncoding("unicode").GetString(unLockDescbyte1);
		}
		
	}
}
