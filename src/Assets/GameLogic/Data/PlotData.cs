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
			ID = s.ReadInt();
			name = s.ReadText();
			type = s.ReadInt();
			plotType = s.ReadInt();
			triggerGroup = s.ReadInt();
			level = s.ReadInt();
			prop = s.ReadInt();
			placeb = s.ReadInt();
			placef = s.ReadInt();
			position = s.ReadInt();
			for (int i = 0; i < limit_type.Length; i++)
				limit_type[i] = s.ReadInt();
			for (int i = 0; i < limit_target.Length; i++)
				limit_target[i] = s.ReadInt();
			for (int i = 0; i < limit_compare_type.Length; i++)
				limit_compare_type[i] = s.ReadInt();
			for (int i = 0; i < limit_value.Length; i++)
				limit_value[i] = s.ReadInt();
			for (int i = 0; i < limit_valueEX.Length; i++)
				limit_valueEX[i] = s.ReadInt();
			dialogueText = s.ReadText();
			image3D = s.ReadText();
			audioClip = s.ReadText();
			finish = s.ReadInt();
			postPlot = s.ReadInt();
			optionNum = s.ReadInt();
			for (int i = 0; i < option.Length; i++)
				option[i] = s.ReadText();
			for (int i = 0; i < cost.Length; i++)
				cost[i] = s.ReadInt();
			for (int i = 0; i < op_postPlot.Length; i++)
				op_postPlot[i] = s.ReadInt();
		}
	}
}
