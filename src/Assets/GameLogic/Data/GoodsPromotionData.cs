/*
 * Decodes one promoted-goods record from a stream into public fields and exposes its ID through
 * Key. The layout starts with six 32-bit integers, then the promotionIcon and promotionDesc
 * strings, then limitType and the startTime string. It continues with seven more integers and ends
 * with five pairs of reward values. Each string is a 16-bit character count followed by UTF-16
 * bytes, so every field after the first string sits at an offset that depends on the string
 * lengths.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class GoodsPromotionData : DataBase
	{
		public int ID; // ID
		public int RechargeinfoID; // 商品ID
		public int activityID; // 对应活动ID
		public int pos; // 位置
		public int level; // 档次
		public int align; // 二级档次
		public string promotionIcon; // 商品图标
		public string promotionDesc; // 描述
		public int limitType; // 上下架(0上架1下架2强制上架)
		/// <summary>
		/// startTime is kept as the decoded string; nothing in Decode parses it.
		/// </summary>
		public string startTime; // 整点上架时间
		public int refreshTime; // 刷新周期(小时)
		public int normalProp; // 概率/比重
		public int limit; // 限购个数
		public int leaderLvBeg; // 主角等级起
		public int leaderLvEnd; // 主角等级止
		public int totalCostBeg; // 累计花费起
		public int totalCostEnd; // 累计花费止
		/// <summary>
		/// rewardID and rewardNum are parallel. Decode reads them as pairs, rewardID[i] then
		/// rewardNum[i], so index i of both comes from one consecutive 8-byte pair.
		/// </summary>
		public int[] rewardID = new int[5]; // 档次奖励ID
		public int[] rewardNum = new int[5]; // 档次奖励数量
		
		public GoodsPromotionData()
		{
		}
		
		public int Key()
		{
			return this.ID;
		}
		
		public void Decode(MemoryStream s)
		{
			byte[] pByte2 = new byte[2];
			byte[] pByte4 = new byte[4];
			
			s.Read(pByte4, 0, 4);
			this.ID = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.RechargeinfoID = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.activityID = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.pos = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.level = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.align = System.BitConverter.ToInt32(pByte4, 0);
			// The first string begins at byte 24, after the six integers. An icon of 6 characters
			// has prefix 6 and takes 2 + 12 = 14 bytes.
			s.Read(pByte2, 0, 2);
			short length1 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString1 = new byte[length1 * 2];
			s.Read(pString1, 0, length1 * 2);
			this.promotionIcon = System.Text.Encoding.GetEncoding("unicode").GetString(pString1);
			s.Read(pByte2, 0, 2);
			short length2 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString2 = new byte[length2 * 2];
			s.Read(pString2, 0, length2 * 2);
			this.promotionDesc = System.Text.Encoding.GetEncoding("unicode").GetString(pString2);
			s.Read(pByte4, 0, 4);
			this.limitType = System.BitConverter.ToInt32(pByte4, 0);
			// startTime is decoded between limitType and refreshTime, so both its prefix and its
			// characters shift every later integer.
			s.Read(pByte2, 0, 2);
			short length3 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString3 = new byte[length3 * 2];
			s.Read(pString3, 0, length3 * 2);
			this.startTime = System.Text.Encoding.GetEncoding("unicode").GetString(pString3);
			s.Read(pByte4, 0, 4);
			this.refreshTime = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.normalProp = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.limit = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.leaderLvBeg = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.leaderLvEnd = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.totalCostBeg = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.totalCostEnd = System.BitConverter.ToInt32(pByte4, 0);
			// The reward pairs fill the last 40 bytes of the record; pair 2, for example, begins
			// 16 bytes into that block.
			s.Read(pByte4, 0, 4);
			this.rewardID[0] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.rewardNum[0] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.rewardID[1] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.rewardNum[1] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.rewardID[2] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.rewardNum[2] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.rewardID[3] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.rewardNum[3] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.rewardID[4] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.rewardNum[4] = System.BitConverter.ToInt32(pByte4, 0);
		}
	}
}
