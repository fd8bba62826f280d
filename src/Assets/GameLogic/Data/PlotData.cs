using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	/// <summary>
	/// A drama plot: its trigger, the limit conditions that must all hold, the dialogue and up to two options with their costs and follow-up plots.
	/// Read order is the field order below; arrays are inlined with a fixed length.
	/// </summary>
	public class PlotData : DataBase
	{
		public int ID;
		public string name;
		public int type;
		public int plotType;
		public int triggerGroup;
		public int level;
		public int prop;
		public int placeb;
		public int placef;
		public int position;
		public int[] limit_type = new int[3];
		public int[] limit_target = new int[3];
		public int[] limit_compare_type = new int[3];
		public int[] limit_value = new int[3];
		public int[] limit_valueEX = new int[3];
		public string dialogueText;
		public string image3D;
		public string audioClip;
		public int finish;
		public int postPlot;
		public int optionNum;
		public string[] option = new string[2];
		public int[] cost = new int[2];
		public int[] op_postPlot = new int[2];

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
			type = readInt();
			plotType = readInt();
			triggerGroup = readInt();
			level = readInt();
			prop = readInt();
			placeb = readInt();
			placef = readInt();
			position = readInt();
			for (int i = 0; i < limit_type.Length; i++)
				limit_type[i] = readInt();
			for (int i = 0; i < limit_target.Length; i++)
				limit_target[i] = readInt();
			for (int i = 0; i < limit_compare_type.Length; i++)
				limit_compare_type[i] = readInt();
			for (int i = 0; i < limit_value.Length; i++)
				limit_value[i] = readInt();
			for (int i = 0; i < limit_valueEX.Length; i++)
				limit_valueEX[i] = readInt();
			dialogueText = readString();
			image3D = readString();
			audioClip = readString();
			finish = readInt();
			postPlot = readInt();
			optionNum = readInt();
			for (int i = 0; i < option.Length; i++)
				option[i] = readString();
			for (int i = 0; i < cost.Length; i++)
				cost[i] = readInt();
			for (int i = 0; i < op_postPlot.Length; i++)
				op_postPlot[i] = readInt();
		}
	}
}
