/*
 * Decodes one record of ID, levelBeg and levelEnd, followed by three buildingID/rate/time triples.
 * All values are 4-byte integers, so each record is exactly 48 bytes. Key returns ID.
 */
using UnityEngine;
using System.IO;
using System;

namespace Assets.GameLogic.Data
{
	public class CampResourceMerWorkData : Assets.Core.DataManager.DataBase
	{
		public  int ID;
		public int levelBeg;
		public int levelEnd;
		/// <summary>
		/// All three arrays need three slots because Decode writes indexes 0, 1 and 2.
		/// </summary>
		public int[] buildingID= new int[3];
		public int[] rate= new int[3];
		public int[] time= new int[3];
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
			levelBeg = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			levelEnd = BitConverter.ToInt32(byte4,0);
			// The triples are stored one after another, buildingID then rate then time for index
			// 0, then for index 1, then for index 2, not as three separate arrays.
			s.Read(byte4,0,4);
			buildingID[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			rate[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			time[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			buildingID[1] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			rate[1] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			time[1] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			buildingID[2] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			rate[2] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			time[2] = BitConverter.ToInt32(byte4,0);
		}
		
	}
}
