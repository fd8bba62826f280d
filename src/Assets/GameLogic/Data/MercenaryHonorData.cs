/*
 * Decodes one mercenary honor record from a MemoryStream: an ID, one length-prefixed UTF-16
 * string, then sixteen more integers, the last four of which fill the rune array. The integers
 * total 72 bytes. A record with a 5-character job string therefore takes 72 + 2 + 10 = 84 bytes.
 */
using UnityEngine;

using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class MercenaryHonorData :DataBase
	{
		public int ID;//雇佣兵荣耀ID
    public string job;//职业
    public int baseid;//职业ID
    public int honor;//等阶
    public int hp;//生命值
    public int atkspd;//攻速
    public int pattack;//物理攻击
    public int mattack;//魔法攻击
    public int pdefence;//物理防御
    public int mdefence;//魔法防御
    public int cure;//治疗
    public int dodge;//闪避
    public int critical;//暴击
    public int cridmg;//伤害均值	100代表1
    public int coin;//铜币
    public int[] rune = new int[4];

		public MercenaryHonorData()
		{

		}

		/// <summary>
		/// Returns ID as the key; the job string plays no part.
		/// </summary>
		public int Key()
		{
			return ID;
		}
		public void Decode (MemoryStream s)
		{

			byte[] bytes = new byte[1];
			byte[] shortbytes = new byte[2];
			byte[] intbytes = new byte[4];
			s.Read(intbytes,0,4);
			ID = System.BitConverter.ToInt32(intbytes,0);
			// The job string is a 16-bit character count followed by count*2 bytes of UTF-16
			// little-endian text. It comes straight after ID and before baseid, so every integer
			// after it starts at an offset that depends on its length.
			s.Read(shortbytes,0,2);
			short m_joblen = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_jobbyte = new byte[m_joblen*2];
			s.Read(m_jobbyte,0,m_joblen*2);
			job = System.Text.Encoding.GetEncoding("unicode").GetString(m_jobbyte);
			s.Read(intbytes,0,4);
			baseid = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			honor = System.BitConverter.ToInt32(intbytes,0);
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
			// rune is filled in place in index order 0 to 3, and its array size of four matches
			// these reads.
			s.Read(intbytes,0,4);
			rune[0] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			rune[1] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			rune[2] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			rune[3] = System.BitConverter.ToInt32(intbytes,0);
		}
	}
}
