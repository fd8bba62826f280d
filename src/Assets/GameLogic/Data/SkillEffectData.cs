/*
 * Decodes one skill-effect record. It reads ID, then name and desc (each a 2-byte UTF-16 unit
 * count followed by twice that many bytes), then eight 4-byte integers: onlyMonster, effectType,
 * four param values, levelAddType and levelAddVal. Key returns the decoded ID.
 */
using UnityEngine;
using System;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data {
	public class SkillEffectData : DataBase {
		public int ID;
		public string name;
		public string desc;
		public int onlyMonster;
		public int effectType;
		public int[] param = new int[4];
		public int levelAddType;
		public int levelAddVal;
		public int Key() { return ID; }
		/// <summary>
		/// With both string counts at 0 the record is 4 + 2 + 2 + 32 = 40 bytes. Each extra
		/// character adds 2 bytes and shifts every later field.
		/// </summary>
		public void Decode(System.IO.MemoryStream s) {
			var _1b = new byte[1];
			var _2b = new byte[2];
			var _4b = new byte[4];
			s.Read(_4b, 0, 4);
			this.ID = BitConverter.ToInt32(_4b, 0);
			s.Read(_2b, 0, 2);
			short name_size = BitConverter.ToInt16(_2b, 0);
			// A negative count makes this allocation throw OverflowException, and a count of 0
			// gives an empty string.
			byte[] name_s = new byte[name_size * 2];
			s.Read(name_s, 0, name_size * 2);
			this.name = System.Text.Encoding.GetEncoding("unicode").GetString(name_s);
			s.Read(_2b, 0, 2);
			short desc_size = BitConverter.ToInt16(_2b, 0);
			byte[] desc_s = new byte[desc_size * 2];
			s.Read(desc_s, 0, desc_size * 2);
			this.desc = System.Text.Encoding.GetEncoding("unicode").GetString(desc_s);
			s.Read(_4b, 0, 4);
			this.onlyMonster = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.effectType = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.param[0] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.param[1] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.param[2] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.param[3] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.levelAddType = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.levelAddVal = BitConverter.ToInt32(_4b, 0);
		}
	} // class
} // namespace
