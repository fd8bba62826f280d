/*
 * Decodes one item record from a binary stream into public fields, reading each value in a fixed
 * order that must match the byte layout of the data exactly. Integers are four raw bytes each, and
 * strings are a two-byte count of UTF-16 code units followed by that many units, so a reader that
 * starts at a record ends just past it. Key returns the decoded ID, so Decode has to run before
 * Key gives a meaningful value.
 */
using System;
using System.Text;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    public class ItemData : DataBase {
	public int ID;
	public int type;
	public int subtype;
	public string name;
	public string icon;
	public string desc;
	public int level;
	public int quality;
	public int stack;
	public int salePrice;
	public int canSell;
	public string introduce;
	public string runeBg;
	public string runeDiamond;
	public string runeIcon;
	public string runeBackground;
	public int spellId;
	public int expItemShow;

	/// <summary>
	/// Both arrays are given five slots up front, and Decode fills indexes 0 to 4 in place without
	/// resizing them, so the stream must hold exactly five pairs.
	/// </summary>
	public int[] mapLevel = new int[5];
	public int[] diff = new int[5];
	public ItemData() { }

	public int Key() {
		return ID;
	}

	/// <summary>
	/// The stream order is three ints, three strings, five ints, a string, five interleaved
	/// mapLevel/diff pairs, four strings, then two ints; moving any read shifts every field after
	/// it.
	/// </summary>
	public void Decode(System.IO.MemoryStream s) {
		byte[] buff1 = new byte[1];
		byte[] buff2 = new byte[2];
		byte[] buff4 = new byte[4];
		s.Read(buff4, 0, 4);
		ID = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		type = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		subtype = BitConverter.ToInt32(buff4, 0);
		s.Read(buff2, 0, 2);
		// BitConverter reads in the machine's byte order, which on common little-endian hosts
		// matches the "unicode" (UTF-16 little-endian) encoding used for the text. The count is in
		// characters, so a value of 3 reads 6 bytes. A count of zero gives an empty string, and a
		// negative count makes the array allocation throw.
		short length1 = BitConverter.ToInt16(buff2, 0);
		byte[] name_Buffer = new byte[length1 * 2];
		s.Read(name_Buffer, 0, length1 * 2);
		name = System.Text.Encoding.GetEncoding("unicode").GetString(name_Buffer);
		s.Read(buff2, 0, 2);
		short length2 = BitConverter.ToInt16(buff2, 0);
		byte[] icon_Buffer = new byte[length2 * 2];
		s.Read(icon_Buffer, 0, length2 * 2);
		icon = System.Text.Encoding.GetEncoding("unicode").GetString(icon_Buffer);
		s.Read(buff2, 0, 2);
		short length3 = BitConverter.ToInt16(buff2, 0);
		byte[] desc_Buffer = new byte[length3 * 2];
		s.Read(desc_Buffer, 0, length3 * 2);
		desc = System.Text.Encoding.GetEncoding("unicode").GetString(desc_Buffer);
		s.Read(buff4, 0, 4);
		level = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		quality = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		stack = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		salePrice = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		canSell = BitConverter.ToInt32(buff4, 0);
		s.Read(buff2, 0, 2);
		short length4 = BitConverter.ToInt16(buff2, 0);
		byte[] introduce_Buffer = new byte[length4 * 2];
		s.Read(introduce_Buffer, 0, length4 * 2);
		introduce = System.Text.Encoding.GetEncoding("unicode").GetString(introduce_Buffer);
		// The two arrays are stored interleaved, one mapLevel then one diff per index, not as two
		// separate blocks.
		s.Read(buff4, 0, 4);
		mapLevel[0] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		diff[0] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		mapLevel[1] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		diff[1] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		mapLevel[2] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		diff[2] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		mapLevel[3] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		diff[3] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		mapLevel[4] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		diff[4] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff2, 0, 2);
		short length5 = BitConverter.ToInt16(buff2, 0);
		byte[] runeBg_Buffer = new byte[length5 * 2];
		s.Read(runeBg_Buffer, 0, length5 * 2);
		runeBg = System.Text.Encoding.GetEncoding("unicode").GetString(runeBg_Buffer);
		s.Read(buff2, 0, 2);
		short length6 = BitConverter.ToInt16(buff2, 0);
		byte[] runeDiamond_Buffer = new byte[length6 * 2];
		s.Read(runeDiamond_Buffer, 0, length6 * 2);
		runeDiamond = System.Text.Encoding.GetEncoding("unicode").GetString(runeDiamond_Buffer);
		s.Read(buff2, 0, 2);
		short length7 = BitConverter.ToInt16(buff2, 0);
		byte[] runeIcon_Buffer = new byte[length7 * 2];
		s.Read(runeIcon_Buffer, 0, length7 * 2);
		runeIcon = System.Text.Encoding.GetEncoding("unicode").GetString(runeIcon_Buffer);
		s.Read(buff2, 0, 2);
		short length8 = BitConverter.ToInt16(buff2, 0);
		byte[] runeBackground_Buffer = new byte[length8 * 2];
		s.Read(runeBackground_Buffer, 0, length8 * 2);
		runeBackground = System.Text.Encoding.GetEncoding("unicode").GetString(runeBackground_Buffer);
		// These are the last two ints; after them the stream sits at whatever follows this record.
		s.Read(buff4, 0, 4);
		spellId = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		expItemShow = BitConverter.ToInt32(buff4, 0);
	}
}
}
