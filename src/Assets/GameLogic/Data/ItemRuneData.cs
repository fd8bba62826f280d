/*
 * Decodes one rune record made only of four-byte ints, so its size is fixed at 19 × 4 = 76 bytes.
 * The order is ID, craftable, eleven stat values, then three interleaved item/itemCnt pairs. Key
 * returns the ID that is read first.
 */
using System;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    public class ItemRuneData : DataBase {
	public int ID;
	public int craftable;
	public int hp;
	public int atkspd;
	public int pattack;
	public int mattack;
	public int pdefence;
	public int mdefence;
	public int cure;
	public int dodge;
	public int critical;
	public int cridmg;
	public int coin;

	/// <summary>
	/// Both arrays are pre-sized to three, and Decode fills them in pairs, with item[i] followed
	/// directly by itemCnt[i] on the stream.
	/// </summary>
	public int[] item = new int[3];
	public int[] itemCnt = new int[3];
	public ItemRuneData() { }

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
		craftable = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		hp = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		atkspd = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		pattack = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		mattack = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		pdefence = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		mdefence = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		cure = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		dodge = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		critical = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		cridmg = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		coin = BitConverter.ToInt32(buff4, 0);
		// From here the stream alternates item and itemCnt for indexes 0 to 2.
		s.Read(buff4, 0, 4);
		item[0] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		itemCnt[0] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[1] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		itemCnt[1] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		item[2] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		itemCnt[2] = BitConverter.ToInt32(buff4, 0);
	}
}
}
