/*
 * Decodes one map area record: an int ID, three length-prefixed UTF-16 strings (name, prefab,
 * unlockDesc), two ints, then eight area ints. The strings are the only part that varies in size;
 * after them come a fixed 8 + 32 = 40 bytes. Key returns the ID.
 */
using System;
using System.Text;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    public class MapAreaData : DataBase {
	public int ID;
	public string name;
	public string prefab;
	public string unlockDesc;
	public int unlockArea;
	public int unlockLevel;

	/// <summary>
	/// The eight slots are filled in index order from the stream, one four-byte int each, with no
	/// count prefix, so the array length must stay in step with the data layout.
	/// </summary>
	public int[] area = new int[8];
	public MapAreaData() { }

	public int Key() {
		return ID;
	}

	public void Decode(System.IO.MemoryStream s) {
		byte[] buff1 = new byte[1];
		byte[] buff2 = new byte[2];
		byte[] buff4 = new byte[4];
		s.Read(buff4, 0, 4);
		ID = BitConverter.ToInt32(buff4, 0);
		s.Read(buff2, 0, 2);
		short length1 = BitConverter.ToInt16(buff2, 0);
		byte[] name_Buffer = new byte[length1 * 2];
		s.Read(name_Buffer, 0, length1 * 2);
		name = System.Text.Encoding.GetEncoding("unicode").GetString(name_Buffer);
		s.Read(buff2, 0, 2);
		short length2 = BitConverter.ToInt16(buff2, 0);
		byte[] prefab_Buffer = new byte[length2 * 2];
		s.Read(prefab_Buffer, 0, length2 * 2);
		prefab = System.Text.Encoding.GetEncoding("unicode").GetString(prefab_Buffer);
		s.Read(buff2, 0, 2);
		short length3 = BitConverter.ToInt16(buff2, 0);
		byte[] unlockDesc_Buffer = new byte[length3 * 2];
		s.Read(unlockDesc_Buffer, 0, length3 * 2);
		unlockDesc = System.Text.Encoding.GetEncoding("unicode").GetString(unlockDesc_Buffer);
		s.Read(buff4, 0, 4);
		unlockArea = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		unlockLevel = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		area[0] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		area[1] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		area[2] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		area[3] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		area[4] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		area[5] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		area[6] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		area[7] = BitConverter.ToInt32(buff4, 0);
	}
}
}
