/*
 * Decodes one purchase-cost record: ID, a UTF-16 desc led by an Int16 character count, optNum,
 * five cost/reward pairs, and four flag integers. Key returns ID.
 */
using UnityEngine;
using System.IO;
using System;

namespace Assets.GameLogic.Data
{
	public class BuyingCostInfoData : Assets.Core.DataManager.DataBase
	{
		public  int ID;
		public string desc;
		public int optNum;
		/// <summary>
		/// Both arrays have five slots because Decode always fills indexes 0 to 4.
		/// </summary>
		public int[] optCost= new int[5];
		public int[] optReward= new int[5];
		public int costMulFlag;
		public int costAddFlag;
		public int rewardMulFlag;
		public int rewardAddFlag;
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
			Int16 descLen = BitConverter.ToInt16(byte2,0);
			byte[] descbyte1 =new byte[descLen*2];
			s.Read(descbyte1,0,descLen*2);
			desc = System.Text.Encoding.GetEncoding("unicode").GetString(descbyte1);
			s.Read(byte4,0,4);
			// optNum does not control how many pairs are read. Decode always reads all five pairs,
			// so a record with optNum 2 still uses 40 bytes for them.
			optNum = BitConverter.ToInt32(byte4,0);
			// Costs and rewards are interleaved: cost 0, reward 0, cost 1, reward 1, and so on.
			s.Read(byte4,0,4);
			optCost[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			optReward[0] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			optCost[1] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			optReward[1] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			optCost[2] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			optReward[2] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			optCost[3] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			optReward[3] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			optCost[4] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			optReward[4] = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			costMulFlag = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			costAddFlag = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			rewardMulFlag = BitConverter.ToInt32(byte4,0);
			s.Read(byte4,0,4);
			rewardAddFlag = BitConverter.ToInt32(byte4,0);
		}
		
	}
}
