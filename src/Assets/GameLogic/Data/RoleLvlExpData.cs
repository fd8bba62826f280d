/*
 * Decodes a role level row of four consecutive 4-byte ints (ID, exp, total, rate), 16 bytes in
 * all. Values are stored exactly as read, with no link between exp and total checked here; Key
 * returns ID.
 */
using System.IO;

namespace Assets.GameLogic.Data
{

public class RoleLvlExpData : Assets.Core.DataManager.DataBase
{
public int ID;
public int exp;
public int total;
public int rate;

	public RoleLvlExpData()
	{
	}
	
	public int Key()
	{
		return ID;
	}
	
	public void Decode(MemoryStream s)
	{
		byte[] buff_1_byte = new byte[1];
		byte[] buff_2_byte = new byte[2];
		byte[] buff_4_byte = new byte[4];
		s.Read(buff_4_byte, 0, 4);
		ID = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		exp = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		total = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		rate = System.BitConverter.ToInt32(buff_4_byte, 0);
	}
}
}
