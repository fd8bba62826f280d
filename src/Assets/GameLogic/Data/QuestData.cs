/*
 * Decodes a quest definition row that mixes UTF-16 text and 4-byte ints. Three text fields come
 * right after ID, then twenty ints, then four time fields kept as raw strings that nothing here
 * parses or checks. Because string lengths vary, no field after nameDesc has a fixed offset, so
 * the reads must stay in exactly this order.
 */
using System.IO;

namespace Assets.GameLogic.Data
{

public class QuestData : Assets.Core.DataManager.DataBase
{
public int ID;
public string nameDesc;
public string desc;
public string rewardDesc;
public int attr;
public int pre;
/// <summary>
/// post, cond, rewardSub and rewardNum have fixed sizes that match the number of values Decode
/// reads for each. Resizing an array without changing Decode leaves slots unread or indexes past
/// the end.
/// </summary>
public int[] post = new int[5];
public int limit_type;
public int limit_num;
public int[] cond = new int[4];
public int type;
public int target;
public int complete;
/// <summary>
/// rewardSub and rewardNum are parallel: entry i of each comes from the same stream pair.
/// </summary>
public int[] rewardSub = new int[2];
public int[] rewardNum = new int[2];
public string runBegTime;
public string runEndTime;
public string rewardBegTime;
public string rewardEndTime;

	public QuestData()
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
		// Each string is a 2-byte character count followed by count*2 bytes decoded as UTF-16. A
		// count of 3 reads 6 bytes, and a count of 0 gives an empty string.
		s.Read(buff_2_byte, 0, 2);
		short length_nameDesc = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_nameDesc = new byte[length_nameDesc * 2];
		s.Read(buff_nameDesc, 0, length_nameDesc * 2);
		nameDesc = System.Text.Encoding.GetEncoding("unicode").GetString(buff_nameDesc);
		s.Read(buff_2_byte, 0, 2);
		short length_desc = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_desc = new byte[length_desc * 2];
		s.Read(buff_desc, 0, length_desc * 2);
		desc = System.Text.Encoding.GetEncoding("unicode").GetString(buff_desc);
		s.Read(buff_2_byte, 0, 2);
		short length_rewardDesc = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_rewardDesc = new byte[length_rewardDesc * 2];
		s.Read(buff_rewardDesc, 0, length_rewardDesc * 2);
		rewardDesc = System.Text.Encoding.GetEncoding("unicode").GetString(buff_rewardDesc);
		// From here the twenty ints take 80 bytes in a row.
		s.Read(buff_4_byte, 0, 4);
		attr = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		pre = System.BitConverter.ToInt32(buff_4_byte, 0);
		// The five post values are consecutive ints, 20 bytes in all.
		s.Read(buff_4_byte, 0, 4);
		post[0] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		post[1] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		post[2] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		post[3] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		post[4] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		limit_type = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		limit_num = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		cond[0] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		cond[1] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		cond[2] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		cond[3] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		type = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		target = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		complete = System.BitConverter.ToInt32(buff_4_byte, 0);
		// Reward entries are stored interleaved, sub then num for entry 0 and then for entry 1,
		// not as two separate runs.
		s.Read(buff_4_byte, 0, 4);
		rewardSub[0] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		rewardNum[0] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		rewardSub[1] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		rewardNum[1] = System.BitConverter.ToInt32(buff_4_byte, 0);
		// The four time strings are decoded as text only; no date parsing happens here.
		s.Read(buff_2_byte, 0, 2);
		short length_runBegTime = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_runBegTime = new byte[length_runBegTime * 2];
		s.Read(buff_runBegTime, 0, length_runBegTime * 2);
		runBegTime = System.Text.Encoding.GetEncoding("unicode").GetString(buff_runBegTime);
		s.Read(buff_2_byte, 0, 2);
		short length_runEndTime = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_runEndTime = new byte[length_runEndTime * 2];
		s.Read(buff_runEndTime, 0, length_runEndTime * 2);
		runEndTime = System.Text.Encoding.GetEncoding("unicode").GetString(buff_runEndTime);
		s.Read(buff_2_byte, 0, 2);
		short length_rewardBegTime = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_rewardBegTime = new byte[length_rewardBegTime * 2];
		s.Read(buff_rewardBegTime, 0, length_rewardBegTime * 2);
		rewardBegTime = System.Text.Encoding.GetEncoding("unicode").GetString(buff_rewardBegTime);
		s.Read(buff_2_byte, 0, 2);
		short length_rewardEndTime = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_rewardEndTime = new byte[length_rewardEndTime * 2];
		s.Read(buff_rewardEndTime, 0, length_rewardEndTime * 2);
		rewardEndTime = System.Text.Encoding.GetEncoding("unicode").GetString(buff_rewardEndTime);
	}
}
}
