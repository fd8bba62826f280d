using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	/// <summary>
	/// Items shown for one weekday and tier of the daily challenge, for the honor challenge and the bounty quest.
	/// Read order is the field order below; arrays are inlined with a fixed length.
	/// </summary>
	public class PVEPeriodItemDisplayData : DataBase
	{
		public int ID;
		public int dayOfWeek;
		public int level;
		public int[] hcItemLevel = new int[5];
		public int[] bqItemLevel = new int[5];

		public int Key()
		{
			return ID;
		}

		public void Decode(MemoryStream s)
		{
			ID = s.ReadInt();
			dayOfWeek = s.ReadInt();
			level = s.ReadInt();
			for (int i = 0; i < hcItemLevel.Length; i++)
				hcItemLevel[i] = s.ReadInt();
			for (int i = 0; i < bqItemLevel.Length; i++)
				bqItemLevel[i] = s.ReadInt();
		}
	}
}
