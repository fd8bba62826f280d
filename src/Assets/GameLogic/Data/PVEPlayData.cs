using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	/// <summary>
	/// A daily-challenge play: its name, texts, mercenary constraint and the map levels of its tiers.
	/// Read order is the field order below; arrays are inlined with a fixed length.
	/// </summary>
	public class PVEPlayData : DataBase
	{
		public int ID;
		public string name;
		public string desc;
		public string ActivityIcon;
		public int constraint;
		public int moreThanOnce;
		public int[] level = new int[5];

		public int Key()
		{
			return ID;
		}

		public void Decode(MemoryStream s)
		{
			ID = s.ReadInt();
			name = s.ReadText();
			desc = s.ReadText();
			ActivityIcon = s.ReadText();
			constraint = s.ReadInt();
			moreThanOnce = s.ReadInt();
			for (int i = 0; i < level.Length; i++)
				level[i] = s.ReadInt();
		}
	}
}
