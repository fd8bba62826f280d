/*
 * Decodes a quest choice row holding ID and three quest options. Each option is four ints
 * (questId, limitType, paramA, paramB) read together, so index i of all four arrays belongs to one
 * option.
 */
using System.IO;

namespace Assets.GameLogic.Data
{

public class QuestChooseData : Assets.Core.DataManager.DataBase
{
public int ID;
public int[] questId = new int[3];
public int[] limitType = new int[3];
public int[] paramA = new int[3];
public int[] paramB = new int[3];

	public QuestChooseData()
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
		// Option i starts at byte 4 + 16*i, so option 2 starts at byte 36 and a row is 52 bytes.
		// Reading the arrays one after another instead would mix up the options.
		s.Read(buff_4_byte, 0, 4);
		questId[0] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		limitType[0] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		paramA[0] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		paramB[0] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		questId[1] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		limitType[1] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		paramA[1] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		paramB[1] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		questId[2] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		limitType[2] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		paramA[2] = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		paramB[2] = System.BitConverter.ToInt32(buff_4_byte, 0);
	}
}
}
