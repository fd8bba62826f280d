/*
 * Decodes one VIP record. It reads eight 4-byte integers from ID through functionUnlock, then
 * VipDesc as a 2-byte UTF-16 unit count plus twice that many bytes, then upgradeExp. Key returns
 * the decoded ID.
 */
using UnityEngine;
using System;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data {
	public class VipWealData : DataBase {
		public int ID;
		public int vipLV;
		public int coinBuyMax;
		public int apBuyMax;
		public int skillpointBuyMax;
		public int ladderBuyMax;
		public int battlezoneResetNum;
		public int functionUnlock;
		public string VipDesc;
		public int upgradeExp;
		public int Key() { return ID; }
		public void Decode(System.IO.MemoryStream s) {
			var _1b = new byte[1];
			var _2b = new byte[2];
			var _4b = new byte[4];
			s.Read(_4b, 0, 4);
			this.ID = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.vipLV = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.coinBuyMax = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.apBuyMax = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.skillpointBuyMax = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.ladderBuyMax = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.battlezoneResetNum = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.functionUnlock = BitConverter.ToInt32(_4b, 0);
			// upgradeExp comes after the variable-length string, so its offset depends on the
			// count. For example, with a count of 4, VipDesc takes 8 bytes and upgradeExp sits at
			// offset 32 + 2 + 8 = 42.
			s.Read(_2b, 0, 2);
			short VipDesc_size = BitConverter.ToInt16(_2b, 0);
			byte[] VipDesc_s = new byte[VipDesc_size * 2];
			s.Read(VipDesc_s, 0, VipDesc_size * 2);
			this.VipDesc = System.Text.Encoding.GetEncoding("unicode").GetString(VipDesc_s);
			s.Read(_4b, 0, 4);
			this.upgradeExp = BitConverter.ToInt32(_4b, 0);
		}
	} // class
} // namespace
