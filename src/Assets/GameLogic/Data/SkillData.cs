/*
 * Decodes one skill record from a binary stream into plain fields. Decode reads in a fixed order:
 * ID, then four length-prefixed UTF-16 strings (name, spirit, prefab, desc), then a run of 4-byte
 * integers that includes fixed-length arrays, and finally one more string, beizhu. Because the
 * strings vary in length, the record has no fixed size, and every field must be read in exactly
 * this order to stay aligned. Key returns the decoded ID.
 */
using UnityEngine;
using System;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data {
	public class SkillData : DataBase {
		public int ID;
		public string name;
		public string spirit;
		public string prefab;
		public string desc;
		public int skillTypeForSound;
		public int skillType;
		public int useType;
		public int triggerCount;
		public int triggerOther;
		public int targetType;
		public int condition;
		/// <summary>
		/// Each fixed-size array is filled element by element at its place in Decode's sequence. If
		/// an array is shorter than the number of reads into it, Decode throws
		/// IndexOutOfRangeException. If it is longer, the trailing elements stay at 0.
		/// </summary>
		public int[] conParam = new int[2];
		public int selectCon;
		public int[] selectConParam = new int[2];
		public int tarCon;
		public int[] tarConParam = new int[2];
		public int rage;
		public int isSpec;
		public int preCon;
		public int[] preParam = new int[2];
		public int preEffect;
		public int[] effect = new int[10];
		public int targetEx;
		public int tarConEx;
		public int[] tarConParamEx = new int[2];
		public int[] effectEx = new int[4];
		public int afterCon;
		public int[] afterConParam = new int[2];
		public int afterTar;
		public int afterEffect;
		public int canUpgrade;
		public int deadCanUse;
		public string beizhu;
		public int Key() { return ID; }
		/// <summary>
		/// The stream must be positioned at the start of a record. Integers go through BitConverter
		/// and so follow the host byte order. When Decode returns, the stream is just past beizhu.
		/// </summary>
		public void Decode(System.IO.MemoryStream s) {
			var _1b = new byte[1];
			var _2b = new byte[2];
			var _4b = new byte[4];
			s.Read(_4b, 0, 4);
			this.ID = BitConverter.ToInt32(_4b, 0);
			// Each string is stored as a 2-byte signed count of UTF-16 code units, followed by
			// count × 2 bytes. For example, a count of 3 reads 6 bytes and yields a 3-character
			// string.
			s.Read(_2b, 0, 2);
			short name_size = BitConverter.ToInt16(_2b, 0);
			// A count of 0 gives an empty byte array and an empty string. A negative count makes
			// this array allocation throw OverflowException.
			byte[] name_s = new byte[name_size * 2];
			s.Read(name_s, 0, name_size * 2);
			// The encoding name "unicode" selects UTF-16 little-endian, two bytes per code unit.
			this.name = System.Text.Encoding.GetEncoding("unicode").GetString(name_s);
			s.Read(_2b, 0, 2);
			short spirit_size = BitConverter.ToInt16(_2b, 0);
			byte[] spirit_s = new byte[spirit_size * 2];
			s.Read(spirit_s, 0, spirit_size * 2);
			this.spirit = System.Text.Encoding.GetEncoding("unicode").GetString(spirit_s);
			s.Read(_2b, 0, 2);
			short prefab_size = BitConverter.ToInt16(_2b, 0);
			byte[] prefab_s = new byte[prefab_size * 2];
			s.Read(prefab_s, 0, prefab_size * 2);
			this.prefab = System.Text.Encoding.GetEncoding("unicode").GetString(prefab_s);
			s.Read(_2b, 0, 2);
			short desc_size = BitConverter.ToInt16(_2b, 0);
			byte[] desc_s = new byte[desc_size * 2];
			s.Read(desc_s, 0, desc_size * 2);
			this.desc = System.Text.Encoding.GetEncoding("unicode").GetString(desc_s);
			// Next come 46 consecutive 4-byte integers (184 bytes), from skillTypeForSound through
			// deadCanUse, with no length prefixes. Adding or removing one read here shifts every
			// later field, including beizhu.
			s.Read(_4b, 0, 4);
			this.skillTypeForSound = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.skillType = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.useType = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.triggerCount = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.triggerOther = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.targetType = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.condition = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.conParam[0] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.conParam[1] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.selectCon = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.selectConParam[0] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.selectConParam[1] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.tarCon = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.tarConParam[0] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.tarConParam[1] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rage = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.isSpec = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.preCon = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.preParam[0] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.preParam[1] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.preEffect = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.effect[0] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.effect[1] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.effect[2] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.effect[3] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.effect[4] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.effect[5] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.effect[6] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.effect[7] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.effect[8] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.effect[9] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.targetEx = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.tarConEx = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.tarConParamEx[0] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.tarConParamEx[1] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.effectEx[0] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.effectEx[1] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.effectEx[2] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.effectEx[3] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.afterCon = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.afterConParam[0] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.afterConParam[1] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.afterTar = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.afterEffect = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.canUpgrade = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.deadCanUse = BitConverter.ToInt32(_4b, 0);
			// beizhu is the only string after the integer block. The total record size is 4 + 184
			// + 10 bytes for the five 2-byte prefixes + 2 × the sum of the five counts. For
			// example, if all five counts are 0, the record is 198 bytes.
			s.Read(_2b, 0, 2);
			short beizhu_size = BitConverter.ToInt16(_2b, 0);
			byte[] beizhu_s = new byte[beizhu_size * 2];
			s.Read(beizhu_s, 0, beizhu_size * 2);
			this.beizhu = System.Text.Encoding.GetEncoding("unicode").GetString(beizhu_s);
		}
	} // class
} // namespace
