/*
 * Decodes one reward group row: three header ints, then twenty (item, itemCnt) pairs, all 4-byte
 * ints, for a fixed 172-byte row. The pairs are read interleaved, so item[i] and itemCnt[i] always
 * come from the same stream pair and describe the same reward slot. Nothing here skips empty slots
 * or checks counts; every one of the twenty slots is filled.
 */
using System.IO;

namespace Assets.GameLogic.Data
{

public class RewardGroupData : Assets.Core.DataManager.DataBase
{
public int ID;
/// <summary>
/// rewardGroupID is a separate field from ID; Key returns ID, not this value.
/// </summary>
public int rewardGroupID;
/// <summary>
/// percent is stored as read; no range check or scaling happens in this class.
/// </summary>
public int percent;
/// <summary>
/// Both arrays have 20 slots to match the 20 pairs Decode reads. Changing one size without changing
/// Decode either leaves slots at 0 or indexes past the array.
/// </summary>
public int[] item = new int[20];
public int[] itemCnt = new int[20];

	public RewardGroupData()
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
		rewardGroupID = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		percent = System.BitConverter.ToInt32(buff_4_byte, 0);
		// Pair i starts at byte 12 + 8*i: pair 0 at 12, pair 10 at 92, and pair 19 at 164 with its
		// count at 168.
		s.Read(buff_4_byte, 0, 4);
		item[0] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[0] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[1] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[1] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[2] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[2] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[3] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[3] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[4] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[4] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[5] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[5] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[6] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[6] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[7] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[7] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[8] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[8] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[9] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[9] = System.BitConverter.ToInt32(buff_4_byte, 0);
		// This is the second half of the pairs; each index is still read item first, then count.
		s.Read(buff_4_byte, 0, 4);
		item[10] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[10] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[11] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[11] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[12] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[12] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[13] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[13] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[14] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[14] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[15] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[15] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[16] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[16] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[17] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[17] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		item[18] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[18] = System.BitConverter.ToInt32(buff_4_byte, 0);
		// This is the last pair. After it the stream sits 172 bytes past where this row began,
		// which is where the next row's read starts if rows are packed back to back.
		s.Read(buff_4_byte, 0, 4);
		item[19] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemCnt[19] = System.BitConverter.ToInt32(buff_4_byte, 0);
	}
}
}
