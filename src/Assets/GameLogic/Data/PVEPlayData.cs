using System;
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
			byte[] buff2 = new byte[2];
			byte[] buff4 = new byte[4];
			Func<int> readInt = () => { s.Read(buff4, 0, 4); return BitConverter.ToInt32(buff4, 0); };
			Func<string> readString = () =>
			{
				s.Read(buff2, 0, 2);
				byte[] text = new byte[BitConverter.ToInt16(buff2, 0) * 2];
				s.Read(text, 0, text.Length);
				return System.Text.Encoding.GetEncoding("unicode").GetString(text);
			};
			ID = readInt();
			name = readString();
			desc = readString();
			ActivityIcon = readString();
			constraint = readInt();
			moreThanOnce = readInt();
			for (int i = 0; i < level.Length; i++)
				level[i] = readInt();
		}
	}
}
