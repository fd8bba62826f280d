/*
 * Decodes one guide definition from a stream: 42 consecutive 32-bit integers (168 bytes) followed
 * by a single length-prefixed UTF-16 desc string, with Key returning the ID. Several cond fields
 * are read directly before related values. Examples are condLevelClear with clearLevelID,
 * condLevelAtk with levelID and travelToLevel, and condLeadership with its lower and upper limits.
 * The stream order in Decode, not the declaration order, defines the layout: next is read before
 * relatedGuide.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class GuideBaseData : DataBase
	{
		public int ID; // ID
		public int isOn; // 是否生效
		/// <summary>
		/// Declared before next but read after it. In the stream, next sits at byte 8 and
		/// relatedGuide[0] and [1] at bytes 12 and 16.
		/// </summary>
		public int[] relatedGuide = new int[2]; // 相关引导
		public int next; // 其后引导
		public int autoFinish; // 自动完成
		public int condDramaFinished; // 剧情已观看
		public int dramaID; // 剧情ID
		public int condRecruit; // 招募
		public int condHonor; // 声望条件
		public int condLevelClear; // 关卡已通关
		public int clearLevelID; // 关卡id
		public int condInLevel; // 在关卡中
		public int condLevelNotClear; // 关卡未通关
		public int restartIfInterrupted; // 整条引导中倘若出现引导任意条件(教学关除外)不满足
		public int finishWhenClearingLevel; // 引导在教学关未通关情况下线则直接结束
		public int flagGuide; // 扩展引导
		public int condLevelAtk; // 战斗关卡条件
		public int levelID; // 教学关卡ID
		public int travelToLevel; // 检测开始直接跳转教学关卡
		public int condQuest; // 任务接取成功区分
		public int questId; // 任务id
		public int condBuild; // 建筑教学
		public int condBuildingID; // 建筑ID
		public int condEquip; // 装备附魔引导
		public int condEquipID; // 装备类型
		public int condQuality; // 品质条件
		public int condSkill; // 技能满级
		public int condHardLevel; // 关卡是否难
		public int condLeadership; // 带兵数引导
		public int leadershipLowerLimit; // 带兵数下限
		public int leadershipUpperLimit; // 带兵数上限
		public int condMerUpgrade; // 佣兵升级引导
		public int condMerLevel; // 佣兵等级
		public int merLevelLowerLimit; // 佣兵等级下限
		public int merLevelUpperLimit; // 佣兵等级上限
		public int condAlchemyFormula; // 配方图出
		public int alchemycost; // 花费
		public int condAlchemyCrystal; // 有水晶Y和N
		public int condItemType; // 拥有物品类型
		public int itemType; // 类型
		public int itemSubType; // 子类型
		public string desc; // 描述
		
		
		public GuideBaseData()
		{
		}
		
		public int Key()
		{
			return this.ID;
		}
		
		public void Decode(MemoryStream s)
		{
			// pByte4 serves every integer and pByte2 serves the single string length prefix. Each
			// value is converted before the next Read reuses its buffer.
			byte[] pByte2 = new byte[2];
			byte[] pByte4 = new byte[4];
			
			// ID is at byte 0 and each following integer is 4 bytes further on. Field n in stream
			// order, counting from 0, therefore sits at 4 × n.
			s.Read(pByte4, 0, 4);
			this.ID = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.isOn = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.next = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.relatedGuide[0] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.relatedGuide[1] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.autoFinish = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condDramaFinished = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.dramaID = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condRecruit = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condHonor = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condLevelClear = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.clearLevelID = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condInLevel = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condLevelNotClear = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			// restartIfInterrupted and finishWhenClearingLevel are read back to back, at bytes 56
			// and 60.
			this.restartIfInterrupted = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.finishWhenClearingLevel = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.flagGuide = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condLevelAtk = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			// levelID at byte 72 and travelToLevel at 76 follow condLevelAtk at 68.
			this.levelID = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.travelToLevel = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condQuest = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.questId = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condBuild = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condBuildingID = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condEquip = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condEquipID = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condQuality = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condSkill = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condHardLevel = System.BitConverter.ToInt32(pByte4, 0);
			// condLeadership at byte 116 is followed by leadershipLowerLimit at 120 and
			// leadershipUpperLimit at 124.
			s.Read(pByte4, 0, 4);
			this.condLeadership = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.leadershipLowerLimit = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.leadershipUpperLimit = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condMerUpgrade = System.BitConverter.ToInt32(pByte4, 0);
			// condMerLevel is at byte 132, then merLevelLowerLimit at 136 and merLevelUpperLimit
			// at 140.
			s.Read(pByte4, 0, 4);
			this.condMerLevel = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.merLevelLowerLimit = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.merLevelUpperLimit = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condAlchemyFormula = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.alchemycost = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.condAlchemyCrystal = System.BitConverter.ToInt32(pByte4, 0);
			// condItemType, itemType and itemSubType are the last three integers, at bytes 156,
			// 160 and 164.
			s.Read(pByte4, 0, 4);
			this.condItemType = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.itemType = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.itemSubType = System.BitConverter.ToInt32(pByte4, 0);
			// desc begins at byte 168. A 10-character description has prefix 10 and occupies 2 +
			// 20 bytes, so the record ends at byte 190.
			s.Read(pByte2, 0, 2);
			short length1 = System.BitConverter.ToInt16(pByte2, 0);
			byte[] pString1 = new byte[length1 * 2];
			s.Read(pString1, 0, length1 * 2);
			this.desc = System.Text.Encoding.GetEncoding("unicode").GetString(pString1);
		}
	}
}
