/*
 * Decodes one mercenary record from a MemoryStream: 28 32-bit integers mixed with 11
 * length-prefixed UTF-16 strings, in the exact order of the Decode body. Key exposes ID. Unlike
 * the fixed-size records, the byte size depends on the text: 112 bytes of integers, plus 2 prefix
 * bytes and 2 bytes per character for each string. Each call overwrites every field and fills the
 * skill arrays in place.
 */
using UnityEngine;

using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class MercenaryBaseData :DataBase
	{
		public int ID;//雇佣兵ID
    public string name;//名称
    public string headIcon;//头像
    public string appearance;//外观
    public string anim;//动作
    public int weapon;//武器
    public string hitSound;//被击音效
    public string reliveSound;//复活音效
    public string dieSound;//死亡音效
    public int job;//职业
    public int race;//种族
    public int quality;//品质
    public int medal;//绑定勋章
    public int medalQuantity;//绑定勋章数量
    public int exchangeCoin;//不可交易铜币数
    public int medalEx;//不绑定勋章
    /// <summary>
    /// Five slots, matching the five skill reads in Decode. Any extra slots in a larger array would
    /// never be written and would stay zero.
    /// </summary>
    public int[] skill = new int[5];
    /// <summary>
    /// Paired with skill by index: the stream stores skill[i] immediately followed by skillcon[i].
    /// </summary>
    public int[] skillcon = new int[5];
    public int soulmate;//默契关系
    public int soulmateBuff;//默契关系效果
    public string soulmateDesc;//默契关系描述
    public string assistDesc;//协助关系描述
    public int assistTar;//协助目标
    public int assistCon;//协助条件
    public int assistParam;//参数
    public int assistBuff;//协助属性
    public int aneraStat;//作战属性
    public int ai;//AI
    public int speed;//寻路速度
    public string story;//雇佣兵故事
    public string feature;//雇佣兵特色

		public MercenaryBaseData()
		{

		}

		/// <summary>
		/// Returns ID as the record's key.
		/// </summary>
		public int Key()
		{
			return ID;
		}
		/// <summary>
		/// The stream position advances by the bytes read. Decoding consecutive records from one
		/// stream therefore means calling Decode again where the last call stopped.
		/// </summary>
		public void Decode (MemoryStream s)
		{

			byte[] bytes = new byte[1];
			byte[] shortbytes = new byte[2];
			byte[] intbytes = new byte[4];
			s.Read(intbytes,0,4);
			ID = System.BitConverter.ToInt32(intbytes,0);
			// A string is stored as a signed 16-bit count of UTF-16 code units, followed by twice
			// that many bytes. For a 4-character name the prefix is 4 and 8 bytes follow. The
			// multiplication happens in int, so even 32767 gives 65534 without overflow.
			s.Read(shortbytes,0,2);
			short m_namelen = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_namebyte = new byte[m_namelen*2];
			s.Read(m_namebyte,0,m_namelen*2);
			// The "unicode" encoding name means UTF-16 little-endian in .NET. A zero prefix yields
			// an empty array and an empty string.
			name = System.Text.Encoding.GetEncoding("unicode").GetString(m_namebyte);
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
			s.Read(shortbytes,0,2);
			short m_animlen = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_animbyte = new byte[m_animlen*2];
			s.Read(m_animbyte,0,m_animlen*2);
			anim = System.Text.Encoding.GetEncoding("unicode").GetString(m_animbyte);
			// weapon is a plain integer placed between the anim and hitSound strings, so its read
			// must stay between those two.
			s.Read(intbytes,0,4);
			weapon = System.BitConverter.ToInt32(intbytes,0);
			s.Read(shortbytes,0,2);
			short m_hitSound = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_hitSoundbyte = new byte[m_hitSound*2];
			s.Read(m_hitSoundbyte,0,m_hitSound*2);
			hitSound = System.Text.Encoding.GetEncoding("unicode").GetString(m_hitSoundbyte);
			s.Read(shortbytes,0,2);
			short m_reliveSound = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_reliveSoundbyte = new byte[m_reliveSound*2];
			s.Read(m_reliveSoundbyte,0,m_reliveSound*2);
			reliveSound = System.Text.Encoding.GetEncoding("unicode").GetString(m_reliveSoundbyte);
			s.Read(shortbytes,0,2);
			short m_dieSound = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_dieSoundbyte = new byte[m_dieSound*2];
			s.Read(m_dieSoundbyte,0,m_dieSound*2);
			dieSound = System.Text.Encoding.GetEncoding("unicode").GetString(m_dieSoundbyte);
			// Seven integers, job through medalEx, are read back to back, each four bytes.
			s.Read(intbytes,0,4);
			job = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			race = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			quality = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			medal = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			medalQuantity = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			exchangeCoin = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			medalEx = System.BitConverter.ToInt32(intbytes,0);
			// Skill data is interleaved rather than grouped: ten reads alternate skill[i] then
			// skillcon[i] for i from 0 to 4.
			s.Read(intbytes,0,4);
			skill[0] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			skillcon[0] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			skill[1] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			skillcon[1] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			skill[2] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			skillcon[2] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			skill[3] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			skillcon[3] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			skill[4] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			skillcon[4] = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			soulmate = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			soulmateBuff = System.BitConverter.ToInt32(intbytes,0);
			// Two description strings sit between soulmateBuff and the assist integers.
			s.Read(shortbytes,0,2);
			short m_soulmateDesc = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_soulmateDescbyte = new byte[m_soulmateDesc*2];
			s.Read(m_soulmateDescbyte,0,m_soulmateDesc*2);
			soulmateDesc = System.Text.Encoding.GetEncoding("unicode").GetString(m_soulmateDescbyte);
			s.Read(shortbytes,0,2);
			short m_assistDesc = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_assistDescbyte = new byte[m_assistDesc*2];
			s.Read(m_assistDescbyte,0,m_assistDesc*2);
			assistDesc = System.Text.Encoding.GetEncoding("unicode").GetString(m_assistDescbyte);
			// Seven integers, assistTar through speed, are read back to back, 28 bytes in all.
			s.Read(intbytes,0,4);
			assistTar = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			assistCon = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			assistParam = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			assistBuff = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			aneraStat = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			ai = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			speed = System.BitConverter.ToInt32(intbytes,0);
			// story and feature close the record. After these reads the stream sits just past the
			// last character of feature.
			s.Read(shortbytes,0,2);
			short m_story = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_storybyte = new byte[m_story*2];
			s.Read(m_storybyte,0,m_story*2);
			story = System.Text.Encoding.GetEncoding("unicode").GetString(m_storybyte);
			s.Read(shortbytes,0,2);
			short m_feature = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_featurebyte = new byte[m_feature*2];
			s.Read(m_featurebyte,0,m_feature*2);
			feature = System.Text.Encoding.GetEncoding("unicode").GetString(m_featurebyte);
	
		}
	}
}
