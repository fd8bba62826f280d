/*
 * Decodes one map doodad record: ID, the prefab and headIcon strings, an int icon, the name and
 * text strings, then offsetX and offsetY. Strings use a two-byte UTF-16 unit count followed by the
 * text bytes, and ints are four bytes each. Key returns the ID.
 */
using System;
using System.Text;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    public class MapDoodadData : DataBase {
	public int ID;
	public string prefab;
	public string headIcon;
	public int icon;
	public string name;
	public string text;
	public int offsetX;
	public int offsetY;
	public MapDoodadData() { }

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
		byte[] prefab_Buffer = new byte[length1 * 2];
		s.Read(prefab_Buffer, 0, length1 * 2);
		prefab = System.Text.Encoding.GetEncoding("unicode").GetString(prefab_Buffer);
		s.Read(buff2, 0, 2);
		short length2 = BitConverter.ToInt16(buff2, 0);
		byte[] headIcon_Buffer = new byte[length2 * 2];
		s.Read(headIcon_Buffer, 0, length2 * 2);
		headIcon = System.Text.Encoding.GetEncoding("unicode").GetString(headIcon_Buffer);
		// Unlike headIcon, icon is stored as a four-byte int between the string fields, so the
		// read order here switches between types and cannot be regrouped.
		s.Read(buff4, 0, 4);
		icon = BitConverter.ToInt32(buff4, 0);
		s.Read(buff2, 0, 2);
		short length3 = BitConverter.ToInt16(buff2, 0);
		byte[] name_Buffer = new byte[length3 * 2];
		s.Read(name_Buffer, 0, length3 * 2);
		name = System.Text.Encoding.GetEncoding("unicode").GetString(name_Buffer);
		s.Read(buff2, 0, 2);
		short length4 = BitConverter.ToInt16(buff2, 0);
		byte[] text_Buffer = new byte[length4 * 2];
		s.Read(text_Buffer, 0, length4 * 2);
		text = System.Text.Encoding.GetEncoding("unicode").GetString(text_Buffer);
		s.Read(buff4, 0, 4);
		offsetX = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		offsetY = BitConverter.ToInt32(buff4, 0);
	}
}
}
