/*
 * Holds one robot opponent row for player-versus-player and fills it from a binary table stream.
 * Decode reads four header ints, then six hero records, each a (merLevel, quality, honor) triple.
 * Every value is a 4-byte int in BitConverter's machine byte order. Key returns the ID that Decode
 * reads first, so it is 0 until Decode has run.
 */
using System.IO;

namespace Assets.GameLogic.Data
{

public class PvpRobot : Assets.Core.DataManager.DataBase
{
public int ID;
public int level;//玩家等级
public int score;//会员积分
public int score1;//竞技积分
/// <summary>
/// The three six-slot arrays are parallel: index i of each describes the same hero, because Decode
/// fills them together slot by slot.
/// </summary>
public int[] merLevel = new int[6];//英雄等级
public int[] quality = new int[6];//英雄话品质
public int[] honor = new int[6];//英雄勋章等级

	public PvpRobot()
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
		// The order of reads is the row layout; moving or dropping one read shifts every later
		// field by 4 bytes.
		s.Read(buff_4_byte, 0, 4);
		ID = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		level = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		score = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		score1 = System.BitConverter.ToInt32(buff_4_byte, 0);
		// Hero slot i starts at byte 16 + 12*i, so slot 5 starts at byte 76 and a full row is 88
		// bytes.
		s.Read(buff_4_byte, 0, 4);
		merLevel[0] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		quality[0] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		honor[0] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		merLevel[1] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		quality[1] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		honor[1] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		merLevel[2] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		quality[2] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		honor[2] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		merLevel[3] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		quality[3] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		honor[3] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		merLevel[4] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		quality[4] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		honor[4] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		merLevel[5] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		quality[5] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		honor[5] = System.BitConverter.ToInt32(buff_4_byte, 0);
	}
}
}
