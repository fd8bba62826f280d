using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	/// <summary>
	/// One weekday of the daily challenge: the reward items and reward-type bit masks of the honor challenge (hc) and the bounty quest (bq).
	/// Read order is the field order below; arrays are inlined with a fixed length.
	/// </summary>
	public class PVEPeriodData : DataBase
	{
		public int ID;
		public int[] hcItem = new int[5];
		public int hcRewardType;
		public int[] bqItem = new int[5];
		public int bqRewardType;
		public int runeColor;

		public int Key()
		{
			return ID;
		}

		public void Decode(MemoryStream s)
		{
			ID = s.ReadInt();
			for (int i = 0; i < hcItem.Length; i++)
				hcItem[i] = s.ReadInt();
			hcRewardType = s.ReadInt();
			for (int i = 0; i < bqItem.Length; i++)
				bqItem[i] = s.ReadInt();
			bqRewardType = s.ReadInt();
			runeColor = s.ReadInt();
		}
	}
}
