/*
 * Decodes one fixed-size sign-in record from a binary stream into a table of 31 slots held in four
 * parallel arrays. Decode reads only 4-byte integers, in order: ID, days, and then, for each slot
 * index 0 to 30, the values for day, reward_id, rewrad_num and cond at that index. Key hands back
 * the decoded ID. The arrays are created with the object, so each Decode overwrites them in place.
 * Each Decode consumes exactly 504 bytes (8 + 31 × 16) and leaves the stream just past the record.
 */
using UnityEngine;
using System;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data {
	public class SignInData : DataBase {
		/// <summary>
		/// Read from the first 4 bytes of the record and returned by Key.
		/// </summary>
		public int ID;
		/// <summary>
		/// Second integer of the record, at byte offset 4. Decode does not use it to limit how many
		/// slots it reads, so all 31 are filled whatever this holds.
		/// </summary>
		public int days;
		/// <summary>
		/// Slot i of this array and of reward_id, rewrad_num and cond comes from one 16-byte group
		/// at offset 8 + 16 × i. Shrinking any length below 31 makes Decode throw
		/// IndexOutOfRangeException. Growing a length leaves the extra slots at 0, because Decode
		/// reads only 31 groups.
		/// </summary>
		public int[] day = new int[31];
		/// <summary>
		/// Second value of each slot group, at offset 8 + 16 × i + 4.
		/// </summary>
		public int[] reward_id = new int[31];
		/// <summary>
		/// Third value of each slot group, at offset 8 + 16 × i + 8.
		/// </summary>
		public int[] rewrad_num = new int[31];
		/// <summary>
		/// Last value of each slot group, at offset 8 + 16 × i + 12.
		/// </summary>
		public int[] cond = new int[31];
		/// <summary>
		/// Returns ID as it stood after the last Decode, or 0 on an instance that has not decoded
		/// anything.
		/// </summary>
		public int Key() { return ID; }
		/// <summary>
		/// Expects the stream to sit at the start of a record with at least 504 bytes left. The
		/// count returned by each Read is not checked. If the stream ends early, the bytes not
		/// refilled in _4b keep the previous field's contents, and the value is converted from that
		/// mix without an exception.
		/// </summary>
		public void Decode(System.IO.MemoryStream s) {
			var _1b = new byte[1];
			var _2b = new byte[2];
			// _4b is reused for every field: each value is converted by BitConverter.ToInt32
			// before the next Read overwrites the buffer, so each field must keep the
			// read-then-convert order.
			var _4b = new byte[4];
			// BitConverter.ToInt32 follows the host's byte order, so on little-endian platforms
			// the record's integers are read as little-endian.
			s.Read(_4b, 0, 4);
			this.ID = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.days = BitConverter.ToInt32(_4b, 0);
			// The slot 0 group starts at offset 8: day[0] at 8, reward_id[0] at 12, rewrad_num[0]
			// at 16 and cond[0] at 20.
			s.Read(_4b, 0, 4);
			this.day[0] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[0] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[0] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[0] = BitConverter.ToInt32(_4b, 0);
			// The slot 1 group starts at offset 24 (8 + 16 × 1). Each later slot repeats the same
			// four-field pattern 16 bytes further on.
			s.Read(_4b, 0, 4);
			this.day[1] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[1] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[1] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[1] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[2] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[2] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[2] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[2] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[3] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[3] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[3] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[3] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[4] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[4] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[4] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[4] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[5] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[5] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[5] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[5] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[6] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[6] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[6] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[6] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[7] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[7] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[7] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[7] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[8] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[8] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[8] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[8] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[9] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[9] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[9] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[9] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[10] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[10] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[10] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[10] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[11] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[11] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[11] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[11] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[12] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[12] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[12] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[12] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[13] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[13] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[13] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[13] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[14] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[14] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[14] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[14] = BitConverter.ToInt32(_4b, 0);
			// Slot 15 starts at offset 8 + 16 × 15 = 248, with cond[15] at 260.
			s.Read(_4b, 0, 4);
			this.day[15] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[15] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[15] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[15] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[16] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[16] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[16] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[16] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[17] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[17] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[17] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[17] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[18] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[18] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[18] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[18] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[19] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[19] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[19] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[19] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[20] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[20] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[20] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[20] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[21] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[21] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[21] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[21] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[22] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[22] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[22] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[22] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[23] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[23] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[23] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[23] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[24] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[24] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[24] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[24] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[25] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[25] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[25] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[25] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[26] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[26] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[26] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[26] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[27] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[27] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[27] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[27] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[28] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[28] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[28] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[28] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.day[29] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[29] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[29] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.cond[29] = BitConverter.ToInt32(_4b, 0);
			// The final slot, 30, starts at offset 8 + 16 × 30 = 488. Its cond value ends at byte
			// 503, which makes the record 504 bytes long.
			s.Read(_4b, 0, 4);
			this.day[30] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.reward_id[30] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			this.rewrad_num[30] = BitConverter.ToInt32(_4b, 0);
			s.Read(_4b, 0, 4);
			// After this read the stream sits at the record's end, which is where a following
			// Decode on the same stream would start.
			this.cond[30] = BitConverter.ToInt32(_4b, 0);
		}
	} // class
} // namespace
