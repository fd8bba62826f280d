/*
 * Decodes one fixed-size record of thirteen 32-bit integers from a MemoryStream and keys it by ID.
 * Decode consumes 52 bytes (13 × 4) in the field order below, so the stream must already sit at
 * the start of the record.
 */
using UnityEngine;

using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class MercenaryAttributeData :DataBase
	{
		public int ID;//雇佣兵属性ID
    public int baseid;//职业ID
    public int level;//等阶
    public int hp;//生命值
    public int atkspd;//攻速
    public int pattack;//物理攻击
    public int mattack;//魔法攻击
    public int pdefence;//物理防御
    public int mdefence;//魔法防御
    public int cure;//治疗
    public int dodge;//闪避
    public int critical;//暴击
    public int cridmg;//伤害均值	1000代表1


		public MercenaryAttributeData()
		{

		}

		/// <summary>
		/// Returns ID unchanged as the record's key.
		/// </summary>
		public int Key()
		{
			return ID;
		}
		/// <summary>
		/// Each field is four bytes converted with BitConverter.ToInt32, which uses the running
		/// machine's byte order. intbytes is reused for every field, so each value is converted
		/// before the next read. Changing the read order misaligns every later value.
		/// </summary>
		public void Decode (MemoryStream s)
		{

			byte[] bytes = new byte[1];
			byte[] shortbytes = new byte[2];
			byte[] intbytes = new byte[4];
			s.Read(intbytes,0,4);
			ID = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			baseid = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			level = System.BitConverter.ToInt32(intbytes,0);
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
	
		}
	}
}
