/*
 * Decodes a fixed 16-byte score row of four 4-byte ints, read in the order ID, difference, wwin,
 * swin; each value is stored as read, and Key returns ID.
 */
using System.IO;

namespace Assets.GameLogic.Data
{

public class PvpScore : Assets.Core.DataManager.DataBase
{
public int ID;
public int difference;//差距
public int wwin;//胜
public int swin;//险胜

	public PvpScore()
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
		difference = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		wwin = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		swin = System.BitConverter.ToInt32(buff_4_byte, 0);
	}
}
}
