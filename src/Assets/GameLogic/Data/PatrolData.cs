using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	/// <summary>
	/// Patrol of a cleared level: its action-point cost and the item groups of the normal and the hard drop table.
	/// Read order is the field order below; arrays are inlined with a fixed length.
	/// </summary>
	public class PatrolData : DataBase
	{
		public int ID;
		public string name;
		public int actionpoint;
		public int[] itemgroup = new int[5];
		public int[] itemgroupex = new int[5];

		public int Key()
		{
			return ID;
		}

		public void Decode(MemoryStream s)
		{
			ID = s.ReadInt();
			name = s.ReadText();
			actionpoint = s.ReadInt();
			for (int i = 0; i < itemgroup.Length; i++)
				itemgroup[i] = s.ReadInt();
			for (int i = 0; i < itemgroupex.Length; i++)
				itemgroupex[i] = s.ReadInt();
		}
	}
}
