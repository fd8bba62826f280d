/*
 * Decodes one ladder battle reward record: ID, rewardTyepe, two length-prefixed UTF-16 strings,
 * three ints, then five interleaved rewardItem/num pairs. Only the strings vary in size;
 * everything else is four-byte ints in a fixed order. Key returns the ID.
 */
using System;
using System.Text;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    public class LadderBattleRewardData : DataBase {
	public int ID;
	public int rewardTyepe;
	public string titleDsec;
	public string contentDsec;
	public int isDel;
	public int begin;
	public int end;

	/// <summary>
	/// Both arrays have five slots matched by index, and each Decode overwrites all of them.
	/// </summary>
	public int[] rewardItem = new int[5];
	public int[] num = new int[5];
	public LadderBattleRewardData() { }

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
		rewardTyepe = BitConverter.ToInt32(buff4, 0);
		// Each string is a two-byte UTF-16 unit count followed by twice that many bytes, so a
		// title of 4 characters takes 2 + 8 bytes. A negative count makes the allocation throw.
		s.Read(buff2, 0, 2);
		short length1 = BitConverter.ToInt16(buff2, 0);
		byte[] titleDsec_Buffer = new byte[length1 * 2];
		s.Read(titleDsec_Buffer, 0, length1 * 2);
		titleDsec = System.Text.Encoding.GetEncoding("unicode").GetString(titleDsec_Buffer);
		s.Read(buff2, 0, 2);
		short length2 = BitConverter.ToInt16(buff2, 0);
		byte[] contentDsec_Buffer = new byte[length2 * 2];
		s.Read(contentDsec_Buffer, 0, length2 * 2);
		contentDsec = System.Text.Encoding.GetEncoding("unicode").GetString(contentDsec_Buffer);
		s.Read(buff4, 0, 4);
		isDel = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		begin = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		end = BitConverter.ToInt32(buff4, 0);
		// The pairs follow as rewardItem[i] then num[i] for i from 0 to 4, forty bytes in all.
		s.Read(buff4, 0, 4);
		rewardItem[0] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[0] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		rewardItem[1] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[1] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		rewardItem[2] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[2] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		rewardItem[3] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[3] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		rewardItem[4] = BitConverter.ToInt32(buff4, 0);
		s.Read(buff4, 0, 4);
		num[4] = BitConverter.ToInt32(buff4, 0);
	}
}
}
