/*
 * Decodes a fixed eight-byte record: a four-byte ID followed by a four-byte exp value, with Key
 * returning the ID.
 */
using System;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    public class ItemExpData : DataBase {
	public int ID;
	public int exp;
	public ItemExpData() { }

	public int Key() {
		return ID;
	}

	public void Decode(System.IO.MemoryStream s) {
		byte[] buff1 = new byte[1];
		byte[] buff2 = new byte[2];
		byte[] buff4 = new byte[4];
		s.Read(buff4, 0, 4);
		ID = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		exp = BitConverter.ToInt32(buff4, 0);
	}
}
}
