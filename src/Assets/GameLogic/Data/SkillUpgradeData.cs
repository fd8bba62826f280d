/*
 * Decodes a fixed 12-byte record of three 4-byte integers, read in host byte order as ID, coin and
 * skillpoint. Key returns the decoded ID.
 */
using UnityEngine;
using System;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data {
	public class SkillUpgradeData : DataBase {
		public int ID;
		public int coin;
		public int skillpoint;
		public int Key() { return ID; }
		public void Decode(System.IO.MemoryStream s) {
			var _1b = new byte[1];
			var _2b = new byte[2];
			var _4b = new byte[4];
			s.Read(_4b, 0, 4);
			this.ID = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.coin = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.skillpoint = BitConverter.ToInt32(_4b, 0);
		}
	} // class
} // namespace
