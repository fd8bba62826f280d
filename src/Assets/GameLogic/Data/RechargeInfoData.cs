/*
 * Decodes one purchasable product row for the recharge store from a binary stream. Strings take a
 * 2-byte character count plus two bytes per character, and ints take four bytes. Only ID has a
 * fixed offset; every later field depends on the lengths of the strings before it. Key returns
 * that ID.
 */
using System.IO;

namespace Assets.GameLogic.Data
{

/// <summary>
/// In-app product row. Ints and length-prefixed UTF-16 strings alternate. The order is ID,
/// productName, RechargeType, packageID, icon, ItuneID, GoogleID, AlvenixID, costType,
/// CommodityPrice, Discount, RealPrice, CommodityAmount, worth, vipExp, commodityName, worth2.
/// </summary>
public class RechargeInfoData : Assets.Core.DataManager.DataBase
{
public int ID;
public string productName;
public int RechargeType;//充值分类
public int packageID;
public string icon;//商品图标
public string ItuneID;//ios
public string GoogleID;//google
public string AlvenixID;//渠道
public int costType;//RMB对应类型
/// <summary>
/// CommodityPrice and RealPrice are kept as text exactly as stored; nothing here converts them to
/// numbers.
/// </summary>
public string CommodityPrice;//金额，美元
/// <summary>
/// Discount sits between the two price strings on the stream and is read as a raw int.
/// </summary>
public int Discount;
public string RealPrice;//实际价格
public int CommodityAmount;//奖励金额
/// <summary>
/// worth and worth2 are both read, worth before vipExp and worth2 last, so dropping either field
/// from Decode would misalign everything after it.
/// </summary>
public int worth;//价值，已乘10000，旧搜服
public int vipExp;//vip经验值
public string commodityName;//商品名称
public int worth2;//价值，新老通用

	public RechargeInfoData()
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
		// String read: a prefix of 4 makes an 8-byte buffer, which is decoded as UTF-16
		// little-endian into 4 characters. A prefix of 0 gives an empty string.
		s.Read(buff_2_byte, 0, 2);
		short length_productName = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_productName = new byte[length_productName * 2];
		s.Read(buff_productName, 0, length_productName * 2);
		productName = System.Text.Encoding.GetEncoding("unicode").GetString(buff_productName);
		s.Read(buff_4_byte, 0, 4);
		RechargeType = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		packageID = System.BitConverter.ToInt32(buff_4_byte, 0);
		// icon follows two ints, so with a productName of n characters it starts at byte 4 + 2 +
		// 2n + 8. For n = 6 that is byte 26.
		s.Read(buff_2_byte, 0, 2);
		short length_icon = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_icon = new byte[length_icon * 2];
		s.Read(buff_icon, 0, length_icon * 2);
		icon = System.Text.Encoding.GetEncoding("unicode").GetString(buff_icon);
		// The three identifier strings are read back to back, each with its own prefix, so one
		// wrong length corrupts the other two and all later fields.
		s.Read(buff_2_byte, 0, 2);
		short length_ItuneID = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_ItuneID = new byte[length_ItuneID * 2];
		s.Read(buff_ItuneID, 0, length_ItuneID * 2);
		ItuneID = System.Text.Encoding.GetEncoding("unicode").GetString(buff_ItuneID);
		s.Read(buff_2_byte, 0, 2);
		short length_GoogleID = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_GoogleID = new byte[length_GoogleID * 2];
		s.Read(buff_GoogleID, 0, length_GoogleID * 2);
		GoogleID = System.Text.Encoding.GetEncoding("unicode").GetString(buff_GoogleID);
		s.Read(buff_2_byte, 0, 2);
		short length_AlvenixID = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_AlvenixID = new byte[length_AlvenixID * 2];
		s.Read(buff_AlvenixID, 0, length_AlvenixID * 2);
		AlvenixID = System.Text.Encoding.GetEncoding("unicode").GetString(buff_AlvenixID);
		s.Read(buff_4_byte, 0, 4);
		costType = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_2_byte, 0, 2);
		short length_CommodityPrice = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_CommodityPrice = new byte[length_CommodityPrice * 2];
		s.Read(buff_CommodityPrice, 0, length_CommodityPrice * 2);
		CommodityPrice = System.Text.Encoding.GetEncoding("unicode").GetString(buff_CommodityPrice);
		s.Read(buff_4_byte, 0, 4);
		Discount = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_2_byte, 0, 2);
		short length_RealPrice = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_RealPrice = new byte[length_RealPrice * 2];
		s.Read(buff_RealPrice, 0, length_RealPrice * 2);
		RealPrice = System.Text.Encoding.GetEncoding("unicode").GetString(buff_RealPrice);
		s.Read(buff_4_byte, 0, 4);
		CommodityAmount = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		worth = System.BitConverter.ToInt32(buff_4_byte, 0);
		s.Read(buff_4_byte, 0, 4);
		vipExp = System.BitConverter.ToInt32(buff_4_byte, 0);
		// commodityName is the last string; worth2 follows it as the row's final 4 bytes.
		s.Read(buff_2_byte, 0, 2);
		short length_commodityName = System.BitConverter.ToInt16(buff_2_byte, 0);
		byte[] buff_commodityName = new byte[length_commodityName * 2];
		s.Read(buff_commodityName, 0, length_commodityName * 2);
		commodityName = System.Text.Encoding.GetEncoding("unicode").GetString(buff_commodityName);
		s.Read(buff_4_byte, 0, 4);
		worth2 = System.BitConverter.ToInt32(buff_4_byte, 0);
	}
}
}
