/*
 * Decodes one fixed-size record of fifteen 32-bit integers from a MemoryStream and keys it by ID.
 * It reads 60 bytes (15 × 4) in declaration order, and each Decode call overwrites every field.
 */
using UnityEngine;

using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class MercenaryQualityData :DataBase
	{
		public int ID;//雇佣兵品质ID
    public int baseid;//职业ID
    public int quality;//等阶
    public int hp;//生命值
    public int atkspd;//攻速
    public int pattack;//物理攻击
    public int mattack;//魔法攻击
    public int pdefence;//物理防御
    public int mdefence;//魔法防御
    public int cure;//治疗
    public int dodge;//闪避
    public int critical;//暴击
    /// <summary>
    /// Per the field comment, this value is scaled so that 1000 stands for 1. Nothing in this class
    /// applies the scale.
    /// </summary>
    public int cridmg;//伤害均值	1000代表1
    public int coin;//铜币
    public int medalAmount;//升级需要绑定勋章

		public MercenaryQualityData()
		{

		}

		public int Key()
		{
			return ID;
		}
		/// <summary>
		/// The first thirteen reads have the same positions as in MercenaryAttributeData, with
		/// quality in the third slot. coin and medalAmount follow, adding 8 bytes.
		/// </summary>
		public void Decode (MemoryStream s)
		{

			byte[] bytes = new byte[1];
			byte[] shortbytes = new byte[2];
			byte[] intbytes = new byte[4];
			// intbytes is overwritten by every read, so each value is converted before the next
			// read.
			s.Read(intbytes,0,4);
			ID = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			baseid = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			quality = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			hp = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			atkspd = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			pattack = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			mattack = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			pdefence = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			mdefence = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			cure = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			dodge = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			critical = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			cridmg = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			coin = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			medalAmount = System.BitConverter.ToInt32(intbytes,0);
	
		}
	}
}
