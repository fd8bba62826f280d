/*
 * Decodes a season stage row: ID and score as 4-byte ints, then icon as length-prefixed UTF-16
 * text.
 */
using System.IO;

namespace Assets.GameLogic.Data
{

public class PvpSeasonLittleLevelData : Assets.Core.DataManager.DataBase
{
public int ID;
public int score;//阶段分数
public string icon;//图片

	public PvpSeasonLittleLevelData()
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
		score = System.BitConverter.ToInt32(buff_4_byte, 0);
		// The 2-byte prefix counts UTF-16 characters, so a prefix of 5 reads 10 bytes. A prefix of
		// 0 yields an empty string, and a negative prefix gives a negative array size and throws.
		s.Read(buff_2_byte, 0, 2);
		short length_icon = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_icon = new byte[length_icon * 2];
		s.Read(buff_icon, 0, length_icon * 2);
		icon = System.Text.Encoding.GetEncoding("unicode").GetString(buff_icon);
	}
}
}
