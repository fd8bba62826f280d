/*
 * Decodes a loading mention record that is all strings apart from the leading int ID:
 * loadingSceneFrom, loadingSceneTo, then seventeen loadingTxt entries. Each string uses the same
 * layout, a two-byte count of UTF-16 code units followed by twice that many bytes, decoded with
 * the "unicode" (UTF-16 little-endian) encoding. Every field after ID varies in size, so there are
 * no fixed offsets, and a later entry can only be reached by reading every earlier one in order.
 * Key returns the ID.
 */
using System;
using System.Text;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    public class LoadingMentionData : DataBase {
	public int ID;
	public string loadingSceneFrom;
	public string loadingSceneTo;

	/// <summary>
	/// Seventeen slots are allocated up front, and Decode assigns every index from 0 to 16. Each
	/// record on the stream must therefore carry exactly seventeen text entries after the two scene
	/// names, with a blank entry written as a zero count.
	/// </summary>
	public string[] loadingTxt = new string[17];
	public LoadingMentionData() { }

	public int Key() {
		return ID;
	}

	public void Decode(System.IO.MemoryStream s) {
		byte[] buff1 = new byte[1];
		byte[] buff2 = new byte[2];
		byte[] buff4 = new byte[4];
		s.Read(buff4, 0, 4);
		ID = BitConverter.ToInt32(buff4, 0);
		// A count of 0 allocates an empty buffer, reads nothing and gives an empty string, so a
		// blank field still costs two bytes. A negative count makes the allocation throw.
		s.Read(buff2, 0, 2);
		short length1 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingSceneFrom_Buffer = new byte[length1 * 2];
		s.Read(loadingSceneFrom_Buffer, 0, length1 * 2);
		loadingSceneFrom = System.Text.Encoding.GetEncoding("unicode").GetString(loadingSceneFrom_Buffer);
		s.Read(buff2, 0, 2);
		short length2 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingSceneTo_Buffer = new byte[length2 * 2];
		s.Read(loadingSceneTo_Buffer, 0, length2 * 2);
		loadingSceneTo = System.Text.Encoding.GetEncoding("unicode").GetString(loadingSceneTo_Buffer);
		// This is the first text entry, and each later block repeats the pattern with a new length
		// variable and buffer. The buffer suffixes run one behind the array index, so
		// loadingTxt_Buffer0 feeds loadingTxt[1] and loadingTxt_Buffer15 feeds loadingTxt[16].
		s.Read(buff2, 0, 2);
		short length3 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingTxt_Buffer = new byte[length3 * 2];
		s.Read(loadingTxt_Buffer, 0, length3 * 2);
		loadingTxt[0] = System.Text.Encoding.GetEncoding("unicode").GetString(loadingTxt_Buffer);
		// Worked size: if this entry holds 12 characters, its count reads 12 and 24 bytes follow,
		// so the block takes 26 bytes of the stream.
		s.Read(buff2, 0, 2);
		short length4 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingTxt_Buffer0 = new byte[length4 * 2];
		s.Read(loadingTxt_Buffer0, 0, length4 * 2);
		loadingTxt[1] = System.Text.Encoding.GetEncoding("unicode").GetString(loadingTxt_Buffer0);
		s.Read(buff2, 0, 2);
		short length5 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingTxt_Buffer1 = new byte[length5 * 2];
		s.Read(loadingTxt_Buffer1, 0, length5 * 2);
		loadingTxt[2] = System.Text.Encoding.GetEncoding("unicode").GetString(loadingTxt_Buffer1);
		s.Read(buff2, 0, 2);
		short length6 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingTxt_Buffer2 = new byte[length6 * 2];
		s.Read(loadingTxt_Buffer2, 0, length6 * 2);
		loadingTxt[3] = System.Text.Encoding.GetEncoding("unicode").GetString(loadingTxt_Buffer2);
		s.Read(buff2, 0, 2);
		short length7 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingTxt_Buffer3 = new byte[length7 * 2];
		s.Read(loadingTxt_Buffer3, 0, length7 * 2);
		loadingTxt[4] = System.Text.Encoding.GetEncoding("unicode").GetString(loadingTxt_Buffer3);
		s.Read(buff2, 0, 2);
		short length8 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingTxt_Buffer4 = new byte[length8 * 2];
		s.Read(loadingTxt_Buffer4, 0, length8 * 2);
		loadingTxt[5] = System.Text.Encoding.GetEncoding("unicode").GetString(loadingTxt_Buffer4);
		s.Read(buff2, 0, 2);
		short length9 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingTxt_Buffer5 = new byte[length9 * 2];
		s.Read(loadingTxt_Buffer5, 0, length9 * 2);
		loadingTxt[6] = System.Text.Encoding.GetEncoding("unicode").GetString(loadingTxt_Buffer5);
		s.Read(buff2, 0, 2);
		short length10 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingTxt_Buffer6 = new byte[length10 * 2];
		s.Read(loadingTxt_Buffer6, 0, length10 * 2);
		loadingTxt[7] = System.Text.Encoding.GetEncoding("unicode").GetString(loadingTxt_Buffer6);
		s.Read(buff2, 0, 2);
		short length11 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingTxt_Buffer7 = new byte[length11 * 2];
		s.Read(loadingTxt_Buffer7, 0, length11 * 2);
		loadingTxt[8] = System.Text.Encoding.GetEncoding("unicode").GetString(loadingTxt_Buffer7);
		s.Read(buff2, 0, 2);
		short length12 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingTxt_Buffer8 = new byte[length12 * 2];
		s.Read(loadingTxt_Buffer8, 0, length12 * 2);
		loadingTxt[9] = System.Text.Encoding.GetEncoding("unicode").GetString(loadingTxt_Buffer8);
		s.Read(buff2, 0, 2);
		short length13 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingTxt_Buffer9 = new byte[length13 * 2];
		s.Read(loadingTxt_Buffer9, 0, length13 * 2);
		loadingTxt[10] = System.Text.Encoding.GetEncoding("unicode").GetString(loadingTxt_Buffer9);
		s.Read(buff2, 0, 2);
		short length14 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingTxt_Buffer10 = new byte[length14 * 2];
		s.Read(loadingTxt_Buffer10, 0, length14 * 2);
		loadingTxt[11] = System.Text.Encoding.GetEncoding("unicode").GetString(loadingTxt_Buffer10);
		s.Read(buff2, 0, 2);
		short length15 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingTxt_Buffer11 = new byte[length15 * 2];
		s.Read(loadingTxt_Buffer11, 0, length15 * 2);
		loadingTxt[12] = System.Text.Encoding.GetEncoding("unicode").GetString(loadingTxt_Buffer11);
		s.Read(buff2, 0, 2);
		short length16 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingTxt_Buffer12 = new byte[length16 * 2];
		s.Read(loadingTxt_Buffer12, 0, length16 * 2);
		loadingTxt[13] = System.Text.Encoding.GetEncoding("unicode").GetString(loadingTxt_Buffer12);
		s.Read(buff2, 0, 2);
		short length17 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingTxt_Buffer13 = new byte[length17 * 2];
		s.Read(loadingTxt_Buffer13, 0, length17 * 2);
		loadingTxt[14] = System.Text.Encoding.GetEncoding("unicode").GetString(loadingTxt_Buffer13);
		s.Read(buff2, 0, 2);
		short length18 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingTxt_Buffer14 = new byte[length18 * 2];
		s.Read(loadingTxt_Buffer14, 0, length18 * 2);
		loadingTxt[15] = System.Text.Encoding.GetEncoding("unicode").GetString(loadingTxt_Buffer14);
		// This is the last entry. The length variables have reached length19 because the two scene
		// names used length1 and length2. After this read the stream points past the record.
		s.Read(buff2, 0, 2);
		short length19 = BitConverter.ToInt16(buff2, 0);
		byte[] loadingTxt_Buffer15 = new byte[length19 * 2];
		s.Read(loadingTxt_Buffer15, 0, length19 * 2);
		loadingTxt[16] = System.Text.Encoding.GetEncoding("unicode").GetString(loadingTxt_Buffer15);
	}
}
}
