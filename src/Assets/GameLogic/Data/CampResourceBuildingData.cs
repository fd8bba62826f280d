/*
 * Decodes one resource-building record as seven consecutive 4-byte integers in declaration order,
 * so every record is exactly 28 bytes. Key returns ID.
 */
using UnityEngine;
using System.IO;
using System;

namespace Assets.GameLogic.Data
{
	public class CampResourceBuildingData : Assets.Core.DataManager.DataBase
	{
		public  int ID;
		public int buildingID;
		public int level;
		public int productID;
		public int productivity;
		public int hintNum;
		public int upperLimit;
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
			s.Read(byte4,0,4);
			productID = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			productivity = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			hintNum = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			upperLimit = BitConverter.ToInt32(byte4,0);
		}
		
	}
}
