/*
 * Decodes a season reward row: ID and score, then two reward entries, then a tip string. The item
 * and num arrays are parallel and are read as item[0], num[0], item[1], num[1], so each reward's
 * item and count sit side by side on the stream.
 */
using System.IO;

namespace Assets.GameLogic.Data
{

public class PvpSeasonReward : Assets.Core.DataManager.DataBase
{
public int ID;
public int score;//赛季分数
public int[] item = new int[2];//奖励道具
public int[] num = new int[2];//奖励数量
public string rewardTip;//赛季奖励提示

	public PvpSeasonReward()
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
		s.Read(buff_4_byte, 0, 4);
		item[0] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		num[0] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[1] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		num[1] = System.BitConverter.ToInt32(buff_4_byte, 0);
		// The tip starts at byte 24, after six 4-byte ints, and its prefix counts 2-byte
		// characters.
		s.Read(buff_2_byte, 0, 2);
		short length_rewardTip = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_rewardTip = new byte[length_rewardTip * 2];
		s.Read(buff_rewardTip, 0, length_rewardTip * 2);
		rewardTip = System.Text.Encoding.GetEncoding("unicode").GetString(buff_rewardTip);
	}
}
}
