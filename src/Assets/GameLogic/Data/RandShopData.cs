/*
 * Decodes a random-shop entry: ten 4-byte ints (40 bytes) followed by a length-prefixed UTF-16
 * description. Values are stored exactly as read, with no check here that minNum ≤ maxNum or
 * minCutOff ≤ maxCutOff. Key returns the ID read first.
 */
using System.IO;

namespace Assets.GameLogic.Data
{

public class RandShopData : Assets.Core.DataManager.DataBase
{
public int ID;
public int shoplevel;//商店等级
public int itemId;//商品Id
public int moneyType;//货币类型
public int price;//原价
public int minNum;//随机到的商品最小个数
public int maxNum;//随机到的商品最大个数
public int minCutOff;//最小折扣
public int maxCutOff;//最大折扣
/// <summary>
/// rate is read as a plain int; nothing in this class sums or normalises the weights.
/// </summary>
public int rate;//随机权重值
public string Desc;//物品描述

	public RandShopData()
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
		shoplevel = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		itemId = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		moneyType = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		price = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		minNum = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		maxNum = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		minCutOff = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		maxCutOff = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		rate = System.BitConverter.ToInt32(buff_4_byte, 0);
		// Desc begins at byte 40, and its 2-byte prefix is a character count. A 12-character text
		// takes 24 bytes, making the row 66 bytes long.
		s.Read(buff_2_byte, 0, 2);
		short length_Desc = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_Desc = new byte[length_Desc * 2];
		s.Read(buff_Desc, 0, length_Desc * 2);
		Desc = System.Text.Encoding.GetEncoding("unicode").GetString(buff_Desc);
	}
}
}
