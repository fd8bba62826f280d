using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	/// <summary>
	/// Player (leadership) level row: the experience to the next level and the action-point cap and restore speed at this level.
	/// Read order is the field order below; arrays are inlined with a fixed length.
	/// </summary>
	public class PlayerLvlExpData : DataBase
	{
		public int ID;
		public int exp;
		public int actionpointMax;
		public int restoreSpd;

		public int Key()
		{
			return ID;
		}

		public void Decode(MemoryStream s)
		{
			ID = s.ReadInt();
			exp = s.ReadInt();
			actionpointMax = s.ReadInt();
			restoreSpd = s.ReadInt();
		}
	}
}
