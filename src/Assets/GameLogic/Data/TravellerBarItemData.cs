/*
 * Decodes a fixed 36-byte record of nine 4-byte integers, read in host byte order from ID through
 * protectGroup in declaration order. Key returns the decoded ID, and the stream is left just past
 * the record.
 */
using UnityEngine;
using System;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data {
	public class TravellerBarItemData : DataBase {
		public int ID;
		public int type;
		public int coinType;
		public int cost;
		public int normalGroup;
		public int specialGroup;
		public int specialType;
		public int firstReward;
		public int protectGroup;
		public int Key() { return ID; }
		public void Decode(System.IO.MemoryStream s) {
			var _1b = new byte[1];
			var _2b = new byte[2];
			var _4b = new byte[4];
			// The read order must match the record layout exactly, because no field carries a tag
			// or a length. Swapping two reads swaps their values without any error.
			s.Read(_4b, 0, 4);
			this.ID = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.type = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.coinType = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cost = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.normalGroup = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.specialGroup = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.specialType = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.firstReward = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.protectGroup = BitConverter.ToInt32(_4b, 0);
		}
	} // class
} // namespace
