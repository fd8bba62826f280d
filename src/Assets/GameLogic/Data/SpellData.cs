/*
 * Decodes one spell record: four 4-byte integers (ID, spot, itemId, skillId), followed by desc
 * stored as a 2-byte UTF-16 unit count and twice that many bytes. Key returns the decoded ID.
 */
using UnityEngine;
using System;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data {
	public class SpellData : DataBase {
		public int ID;
		public int spot;
		public int itemId;
		public int skillId;
		public string desc;
		public int Key() { return ID; }
		public void Decode(System.IO.MemoryStream s) {
			var _1b = new byte[1];
			var _2b = new byte[2];
			var _4b = new byte[4];
			s.Read(_4b, 0, 4);
			this.ID = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.spot = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.itemId = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.skillId = BitConverter.ToInt32(_4b, 0);
			s.Read(_2b, 0, 2);
			// A desc count of 5 reads 10 bytes, which makes the record 16 + 2 + 10 = 28 bytes.
			short desc_size = BitConverter.ToInt16(_2b, 0);
			byte[] desc_s = new byte[desc_size * 2];
			s.Read(desc_s, 0, desc_size * 2);
			this.desc = System.Text.Encoding.GetEncoding("unicode").GetString(desc_s);
		}
	} // class
} // namespace
