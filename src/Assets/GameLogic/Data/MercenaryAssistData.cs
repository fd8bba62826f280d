/*
 * Builds one MercenaryAssistData from a binary record: Decode reads ints and length-prefixed
 * UTF-16 strings from a MemoryStream in one fixed sequence, and Key returns the stored ID. Strings
 * and ints alternate, so every field after headIcon starts at an offset that depends on the string
 * lengths before it. The five-entry skill array comes from its field initializer and is filled in
 * place. The bytes carry no tags, so any change to a field's type or position must be matched in
 * the data.
 */
using System;
using System.IO;
using UnityEngine;

namespace Assets.GameLogic.Data
{
    public class MercenaryAssistData : Assets.Core.DataManager.DataBase {
        public int		ID;	///<summary>对应表格中的ID^</summary>
        public int		assistId;	///<summary>AssistID^</summary>
        public string		headIcon;	///<summary>默认头像^</summary>
        public string		name;	///<summary>探索成功的头像^</summary>
        public string		desc;	///<summary>描述^</summary>
        /// <summary>
        /// appearance is read as a length-prefixed string, while weapon just after it is read as a
        /// four-byte int.
        /// </summary>
        public string		appearance;	///<summary>外观^AppearanceData_iIndex</summary>
        public int		weapon;	///<summary>武器外观^AppearanceData_iIndex</summary>
        public string		hitSound;	///<summary>攻击音效^audio</summary>
        public string		reliveSound;	///<summary>复活音效^audio</summary>
        public string		dieSound;	///<summary>死亡光效^audio</summary>
        public int		job;	///<summary>职业^CharacterJobData_iIndex</summary>
        public int		race;	///<summary>种族^CharacterSpeciesData_iIndex</summary>
        /// <summary>
        /// Decode fills all five slots, so this length must match the five skill reads in Decode
        /// and the data.
        /// </summary>
        public int[]		skill = new int[5];	///<summary>技能^SkillData_iIndex</summary>
        public int		hp;	///<summary>生命值^</summary>
        public int		atkspd;	///<summary>攻速^</summary>
        public int		pattack;	///<summary>物理攻击^</summary>
        public int		mattack;	///<summary>魔法攻击^</summary>
        public int		pdefence;	///<summary>物理防御^</summary>
        public int		mdefence;	///<summary>魔法防御^</summary>
        public int		cure;	///<summary>治疗^</summary>
        public int		dodge;	///<summary>闪避^</summary>
        public int		critical;	///<summary>暴击^</summary>
        public int		cridmg;	///<summary>暴伤^</summary>
        public int		honor;	///<summary>出战荣誉^</summary>
        public int		level;	///<summary>等级^</summary>
        public int		quality;	///<summary>品质^QualityData_iIndex</summary>


        /// <summary>
        /// Returns the decoded ID; an undecoded instance returns 0.
        /// </summary>
        public int Key()
                {
                    return ID;
                }

        /// <summary>
        /// Reads one record from the current position and leaves the stream just past it. Worked
        /// size: 23 ints, counting the five skill entries, take 92 bytes, and the seven string
        /// prefixes take 14, so the record is 106 bytes when every string is empty. A 3-character
        /// headIcon plus a 4-character name adds 14 bytes, giving 120.
        /// </summary>
        public void Decode(System.IO.MemoryStream s)
        		{
                    byte[] sa = new byte[1];
       				byte[] sh = new byte[2];
        			byte[] bt = new byte[4];
        			s.Read(bt, 0, 4);
        			ID = BitConverter.ToInt32(bt, 0);
        			s.Read(bt, 0, 4);
        			assistId = BitConverter.ToInt32(bt, 0);
        			// The prefix counts UTF-16 characters, so a prefix of 3 reads 6 bytes; a
        			// prefix of 0 reads nothing and leaves headIcon as an empty string.
        			s.Read(sh, 0, 2);
        			Int16 len_headIcon = BitConverter.ToInt16(sh, 0);
        			byte[] str_headIcon = new byte[len_headIcon * 2];
        			s.Read(str_headIcon, 0, (int)len_headIcon * 2);
        			headIcon = System.Text.Encoding.GetEncoding("unicode").GetString(str_headIcon);
        			s.Read(sh, 0, 2);
        			Int16 len_name = BitConverter.ToInt16(sh, 0);
        			byte[] str_name = new byte[len_name * 2];
        			s.Read(str_name, 0, (int)len_name * 2);
        			name = System.Text.Encoding.GetEncoding("unicode").GetString(str_name);
        			s.Read(sh, 0, 2);
        			Int16 len_desc = BitConverter.ToInt16(sh, 0);
        			byte[] str_desc = new byte[len_desc * 2];
        			s.Read(str_desc, 0, (int)len_desc * 2);
        			desc = System.Text.Encoding.GetEncoding("unicode").GetString(str_desc);
        			s.Read(sh, 0, 2);
        			Int16 len_appearance = BitConverter.ToInt16(sh, 0);
        			byte[] str_appearance = new byte[len_appearance * 2];
        			s.Read(str_appearance, 0, (int)len_appearance * 2);
        			appearance = System.Text.Encoding.GetEncoding("unicode").GetString(str_appearance);
        			// weapon breaks up the string run: it is a plain four-byte int between
        			// appearance and hitSound, so the three sound strings begin only after it.
        			s.Read(bt, 0, 4);
        			weapon = BitConverter.ToInt32(bt, 0);
        			s.Read(sh, 0, 2);
        			Int16 len_hitSound = BitConverter.ToInt16(sh, 0);
        			byte[] str_hitSound = new byte[len_hitSound * 2];
        			s.Read(str_hitSound, 0, (int)len_hitSound * 2);
        			hitSound = System.Text.Encoding.GetEncoding("unicode").GetString(str_hitSound);
        			s.Read(sh, 0, 2);
        			Int16 len_reliveSound = BitConverter.ToInt16(sh, 0);
        			byte[] str_reliveSound = new byte[len_reliveSound * 2];
        			s.Read(str_reliveSound, 0, (int)len_reliveSound * 2);
        			reliveSound = System.Text.Encoding.GetEncoding("unicode").GetString(str_reliveSound);
        			s.Read(sh, 0, 2);
        			Int16 len_dieSound = BitConverter.ToInt16(sh, 0);
        			byte[] str_dieSound = new byte[len_dieSound * 2];
        			s.Read(str_dieSound, 0, (int)len_dieSound * 2);
        			dieSound = System.Text.Encoding.GetEncoding("unicode").GetString(str_dieSound);
        			// With every string empty, job starts at offset 4+4+2+2+2+2+4+2+2+2 = 26.
        			s.Read(bt, 0, 4);
        			job = BitConverter.ToInt32(bt, 0);
        			s.Read(bt, 0, 4);
        			race = BitConverter.ToInt32(bt, 0);
        			// The skill entries follow race directly, index 0 through 4; with empty
        			// strings skill[0] starts at offset 34.
        			s.Read(bt, 0, 4);
        			skill[0]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			skill[1]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			skill[2]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			skill[3]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			skill[4]= BitConverter.ToInt32(bt, 0);	
        			// Thirteen single ints follow the skills, hp through quality, in this exact
        			// order; with empty strings hp starts at offset 54.
        			s.Read(bt, 0, 4);
        			hp = BitConverter.ToInt32(bt, 0);
        			s.Read(bt, 0, 4);
        			atkspd = BitConverter.ToInt32(bt, 0);
        			s.Read(bt, 0, 4);
        			pattack = BitConverter.ToInt32(bt, 0);
        			s.Read(bt, 0, 4);
        			mattack = BitConverter.ToInt32(bt, 0);
        			s.Read(bt, 0, 4);
        			pdefence = BitConverter.ToInt32(bt, 0);
        			s.Read(bt, 0, 4);
        			mdefence = BitConverter.ToInt32(bt, 0);
        			s.Read(bt, 0, 4);
        			cure = BitConverter.ToInt32(bt, 0);
        			s.Read(bt, 0, 4);
        			dodge = BitConverter.ToInt32(bt, 0);
        			s.Read(bt, 0, 4);
        			critical = BitConverter.ToInt32(bt, 0);
        			s.Read(bt, 0, 4);
        			cridmg = BitConverter.ToInt32(bt, 0);
        			s.Read(bt, 0, 4);
        			honor = BitConverter.ToInt32(bt, 0);
        			s.Read(bt, 0, 4);
        			level = BitConverter.ToInt32(bt, 0);
        			// quality is the last field: with empty strings it fills bytes 102 to 105,
        			// ending the 106-byte record.
        			s.Read(bt, 0, 4);
        			quality = BitConverter.ToInt32(bt, 0);
                }


    }
}
