/*
 * Decodes one monster record from a MemoryStream and keys it by ID. The layout mixes 42 32-bit
 * integers with 13 length-prefixed UTF-16 strings, in the exact order of the Decode body. The
 * record's size is 168 bytes plus, for each string, 2 prefix bytes and 2 bytes per character.
 * Skill IDs alternate with their description strings, and itemgroup and prob are read as pairs.
 * Each call overwrites every field and fills the arrays in place.
 */
using UnityEngine;

using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class MonsterData :DataBase
	{
		public int ID;//ID
    public string name;//名称
    public int level;//等级
    public string desc;//描述
    public int job;//职业
    public int race;//种族
    public int quality;//品质
    /// <summary>
    /// Kept as the raw integer read from the stream; Decode does no conversion to bool.
    /// </summary>
    public int isBoss;//是否BOSS
    public int immBuff;//免疫BUFF
    public int immdam;//免伤
    public int isTotem;//部署类NPC
    public string bornEffect;//出生特效
    public int effectTimes;//出现次数
    public string headIcon;//头像
    public string appearance;//模型
    public int weapon;//武器
    public string hitSound;//被击音效
    public string reliveSound;//复活音效
    public string dieSound;//死亡音效
    public int hp;//生命值
    public int atkspd;//攻速
    public int pattack;//物理攻击力
    public int mattack;//法术攻击力
    public int pdefence;//物理防御
    public int mdefence;//法术防御
    public int cure;//治疗
    public int dodge;//闪避
    public int critical;//暴击
    public int cridmg;//暴击伤害
    /// <summary>
    /// Five slots, written by the five skill reads. In the stream, each skill[i] is immediately
    /// followed by its description string.
    /// </summary>
    public int[] skill = new int[5];
    /// <summary>
    /// Descriptions are numbered from 1 while skill is indexed from 0, so skilldesc1 goes with
    /// skill[0].
    /// </summary>
    public string skilldesc1;
    public string skilldesc2;
    public string skilldesc3;
    public string skilldesc4;
    public string skilldesc5;
    /// <summary>
    /// Six slots paired with prob by index; the stream stores itemgroup[i] then prob[i].
    /// </summary>
    public int[] itemgroup = new int[6];
    public int[] prob = new int[6];
    public int ai;//AI
    public int honor;//怪物积分
    public int Battlefieldflag;
    public int SpecialBloodBar;

		public MonsterData()
		{

		}

		/// <summary>
		/// Returns ID as the key.
		/// </summary>
		public int Key()
		{
			return ID;
		}
		/// <summary>
		/// Every string read below follows one pattern: a signed 16-bit count of UTF-16 code units,
		/// then count*2 bytes decoded as UTF-16 little-endian. A count of 0 gives an empty string.
		/// </summary>
		public void Decode (MemoryStream s)
		{

			// intbytes and shortbytes are reused by every read, so each value is converted before
			// the buffer is refilled.
			byte[] bytes = new byte[1];
			byte[] shortbytes = new byte[2];
			byte[] intbytes = new byte[4];
			s.Read(intbytes,0,4);
			ID = System.BitConverter.ToInt32(intbytes,0);
			// For a 6-character name the prefix holds 6 and the next 12 bytes are the text, so
			// level starts 4 + 2 + 12 = 18 bytes into the record.
			s.Read(shortbytes,0,2);
			short m_namelen = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_namebyte = new byte[m_namelen*2];
			s.Read(m_namebyte,0,m_namelen*2);
			name = System.Text.Encoding.GetEncoding("unicode").GetString(m_namebyte);
			s.Read(intbytes,0,4);
			level = System.BitConverter.ToInt32(intbytes,0);
			// desc sits between level and job, so the integer block job through isTotem starts
			// only after its variable-length text.
			s.Read(shortbytes,0,2);
			short m_desclen = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_descbyte = new byte[m_desclen*2];
			s.Read(m_descbyte,0,m_desclen*2);
			desc = System.Text.Encoding.GetEncoding("unicode").GetString(m_descbyte);
			s.Read(intbytes,0,4);
			job = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			race = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			quality = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			isBoss = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			immBuff = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			immdam = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			isTotem = System.BitConverter.ToInt32(intbytes,0);
			// Strings and integers alternate here: bornEffect, effectTimes, headIcon, appearance,
			// weapon, then the three sound strings.
			s.Read(shortbytes,0,2);
			short m_bornEffect = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_bornEffectbyte = new byte[m_bornEffect*2];
			s.Read(m_bornEffectbyte,0,m_bornEffect*2);
			bornEffect = System.Text.Encoding.GetEncoding("unicode").GetString(m_bornEffectbyte);
			s.Read(intbytes,0,4);
			effectTimes = System.BitConverter.ToInt32(intbytes,0);
			s.Read(shortbytes,0,2);
			short m_headIcon = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_headIconbyte = new byte[m_headIcon*2];
			s.Read(m_headIconbyte,0,m_headIcon*2);
			headIcon = System.Text.Encoding.GetEncoding("unicode").GetString(m_headIconbyte);
			s.Read(shortbytes,0,2);
			short m_appearance = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_appearancebyte = new byte[m_appearance*2];
			s.Read(m_appearancebyte,0,m_appearance*2);
			appearance = System.Text.Encoding.GetEncoding("unicode").GetString(m_appearancebyte);
			s.Read(intbytes,0,4);
			weapon = System.BitConverter.ToInt32(intbytes,0);
			s.Read(shortbytes,0,2);
			short m_hitSound = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_hitSoundbyte = new byte[m_hitSound*2];
			s.Read(m_hitSoundbyte,0,m_hitSound*2);
			hitSound = System.Text.Encoding.GetEncoding("unicode").GetString(m_hitSoundbyte);
			s.Read(shortbytes,0,2);
			// The sound names are three separate strings in the order hit, relive, die. Each has
			// its own prefix, so any of them may be empty.
			short m_reliveSound = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_reliveSoundbyte = new byte[m_reliveSound*2];
			s.Read(m_reliveSoundbyte,0,m_reliveSound*2);
			reliveSound = System.Text.Encoding.GetEncoding("unicode").GetString(m_reliveSoundbyte);
			s.Read(shortbytes,0,2);
			short m_dieSound = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_dieSoundbyte = new byte[m_dieSound*2];
			s.Read(m_dieSoundbyte,0,m_dieSound*2);
			dieSound = System.Text.Encoding.GetEncoding("unicode").GetString(m_dieSoundbyte);
			// Ten combat integers, hp through cridmg, are read consecutively, 40 bytes in all.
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
			// Five skill and description pairs follow. Moving a description read away from its
			// skill would shift every later field.
			s.Read(intbytes,0,4);
			skill[0] = System.BitConverter.ToInt32(intbytes,0);
			// skilldesc1 is read right after skill[0], inside the skill sequence rather than after
			// all five skills.
			s.Read(shortbytes,0,2);
			short m_skilldesc1 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_skilldesc1byte = new byte[m_skilldesc1*2];
			s.Read(m_skilldesc1byte,0,m_skilldesc1*2);
			skilldesc1 = System.Text.Encoding.GetEncoding("unicode").GetString(m_skilldesc1byte);
			s.Read(intbytes,0,4);
			skill[1] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(shortbytes,0,2);
			short m_skilldesc2 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_skilldesc2byte = new byte[m_skilldesc2*2];
			s.Read(m_skilldesc2byte,0,m_skilldesc2*2);
			skilldesc2 = System.Text.Encoding.GetEncoding("unicode").GetString(m_skilldesc2byte);
			s.Read(intbytes,0,4);
			skill[2] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(shortbytes,0,2);
			short m_skilldesc3 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_skilldesc3byte = new byte[m_skilldesc3*2];
			s.Read(m_skilldesc3byte,0,m_skilldesc3*2);
			skilldesc3 = System.Text.Encoding.GetEncoding("unicode").GetString(m_skilldesc3byte);
			s.Read(intbytes,0,4);
			skill[3] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(shortbytes,0,2);
			short m_skilldesc4 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_skilldesc4byte = new byte[m_skilldesc4*2];
			s.Read(m_skilldesc4byte,0,m_skilldesc4*2);
			skilldesc4 = System.Text.Encoding.GetEncoding("unicode").GetString(m_skilldesc4byte);
			s.Read(intbytes,0,4);
			skill[4] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(shortbytes,0,2);
			short m_skilldesc5 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_skilldesc5byte = new byte[m_skilldesc5*2];
			s.Read(m_skilldesc5byte,0,m_skilldesc5*2);
			skilldesc5 = System.Text.Encoding.GetEncoding("unicode").GetString(m_skilldesc5byte);
			// Twelve reads alternate itemgroup[i] and prob[i] for i from 0 to 5, 48 bytes in all.
			s.Read(intbytes,0,4);
			itemgroup[0] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			prob[0] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			itemgroup[1] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			prob[1] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			itemgroup[2] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			prob[2] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			itemgroup[3] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			prob[3] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			itemgroup[4] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			prob[4] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			itemgroup[5] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			prob[5] = System.BitConverter.ToInt32(intbytes,0);
			// The record ends with four integers, ai through SpecialBloodBar, and the stream is
			// left right after SpecialBloodBar.
			s.Read(intbytes,0,4);
			ai = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			honor = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			Battlefieldflag = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			SpecialBloodBar = System.BitConverter.ToInt32(intbytes,0);
		}
	}
}
