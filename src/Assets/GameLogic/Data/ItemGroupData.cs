/*
 * Decodes one item group record from a stream: an int ID, a length-prefixed UTF-16 desc string, an
 * int type, then nineteen fixed slots. Each slot is three consecutive ints stored as item, num,
 * prob, so the arrays are filled in parallel and index i in each refers to the same slot. After
 * the string the layout is fixed at 4 + 19 × 12 = 232 bytes. Key exposes the decoded ID.
 */
using System;
using System.Text;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    public class ItemGroupData : DataBase {
	public int ID;
	public string desc;
	public int type;

	/// <summary>
	/// The three arrays share a length of nineteen, and Decode writes every index, so each record
	/// on the stream must carry all nineteen triples.
	/// </summary>
	public int[] item = new int[19];
	public int[] num = new int[19];
	public int[] prob = new int[19];
	public ItemGroupData() { }

	public int Key() {
		return ID;
	}

	/// <summary>
	/// The string is the only part whose size varies. Its two-byte count is in UTF-16 code units,
	/// so a desc of 5 characters takes 2 + 10 bytes, and the whole record is 4 + 12 + 4 + 228 = 248
	/// bytes.
	/// </summary>
	public void Decode(System.IO.MemoryStream s) {
		byte[] buff1 = new byte[1];
		byte[] buff2 = new byte[2];
		byte[] buff4 = new byte[4];
		s.Read(buff4, 0, 4);
		ID = BitConverter.ToInt32(buff4, 0);
		// A count of zero gives an empty desc, and a negative count makes the buffer allocation
		// throw before anything else is read.
		s.Read(buff2, 0, 2);
		short length1 = BitConverter.ToInt16(buff2, 0);
		byte[] desc_Buffer = new byte[length1 * 2];
		s.Read(desc_Buffer, 0, length1 * 2);
		desc = System.Text.Encoding.GetEncoding("unicode").GetString(desc_Buffer);
		s.Read(buff4, 0, 4);
		type = BitConverter.ToInt32(buff4, 0);
		// Slot 0 starts here. The pattern item, num, prob repeats up to index 18, and each read
		// moves the stream forward four bytes, so slot i begins 12 × i bytes after this point.
		s.Read(buff4, 0, 4);
		item[0] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[0] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[0] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[1] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[1] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[1] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[2] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[2] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[2] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[3] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[3] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[3] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[4] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[4] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[4] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[5] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[5] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[5] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[6] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[6] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[6] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[7] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[7] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[7] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[8] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[8] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[8] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[9] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[9] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[9] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[10] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[10] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[10] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[11] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[11] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[11] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[12] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[12] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[12] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[13] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[13] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[13] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[14] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[14] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[14] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[15] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[15] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[15] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[16] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[16] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[16] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[17] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[17] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[17] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		// This is the final triple; afterwards the stream sits just past this record, ready for
		// the next one if the caller decodes several in a row.
		item[18] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[18] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		prob[18] = BitConverter.ToInt32(buff4, 0);
	}
}
}
