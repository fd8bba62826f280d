/*
 * Decodes the configuration of one scripted battle from a stream of 80 consecutive 32-bit integers
 * (320 bytes) and exposes it as public fields, with Key returning the ID. Decode first reads four
 * scalar settings, then the three mercenary values and the boss. Next come 12 own-side formation
 * values and 10 enemy formation values. It ends with ten interleaved five-value groups that spread
 * across the round, guideStep, targetJob, skillIdx and targetEnemy arrays. The read order in
 * Decode defines the stream layout and differs from the field declaration order.
 */
using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class FirstBattleConfigData : DataBase
	{
		public int ID; // ID
		public int totalRounds; // 总回合数
		public int dragonRound; // 放出BOSS回合
		public int rageGuideStep; // 激活怒气引导结束点
		public int boss; // BossID(格式劣化怪物)
		/// <summary>
		/// Decode writes indices 0 to 2 by position, so this array needs at least three slots.
		/// Every array below is likewise filled index by index up to its declared length.
		/// </summary>
		public int[] mercenary = new int[3]; // 雇佣兵(1远战攻击祭司0 2近战攻击机动士兵1 3魔法攻击法师2)
		/// <summary>
		/// Decode reads all twelve of these values before the first queue2 value. Their count
		/// therefore fixes where the enemy formation starts in the stream, at byte 80.
		/// </summary>
		public int[] queue1 = new int[12]; // 本方阵型
		public int[] queue2 = new int[10]; // 敌方阵型
		/// <summary>
		/// The five arrays from here down are parallel: index i of each comes from one consecutive
		/// 20-byte group in the stream.
		/// </summary>
		public int[] round = new int[10]; // 回合数
		public int[] guideStep = new int[10]; // 引导步骤
		public int[] targetJob = new int[10]; // 对应法师
		public int[] skillIdx = new int[10]; // 对应技能
		public int[] targetEnemy = new int[10]; // 对应敌人具体哪一只
		
		public FirstBattleConfigData()
		{
		}
		
		public int Key()
		{
			return this.ID;
		}
		
		/// <summary>
		/// Uses one 4-byte buffer for every value. Each value is converted immediately after its
		/// Read, before the next Read overwrites the buffer.
		/// </summary>
		public void Decode(MemoryStream s)
		{
			byte[] pByte4 = new byte[4];
			
			s.Read(pByte4, 0, 4);
			this.ID = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.totalRounds = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.dragonRound = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.rageGuideStep = System.BitConverter.ToInt32(pByte4, 0);
			// mercenary is read before boss even though boss is declared first. Bytes 16 to 27
			// hold the three mercenary values and byte 28 holds the boss.
			s.Read(pByte4, 0, 4);
			this.mercenary[0] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.mercenary[1] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.mercenary[2] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.boss = System.BitConverter.ToInt32(pByte4, 0);
			// queue1 occupies bytes 32 through 79, directly after the boss.
			s.Read(pByte4, 0, 4);
			this.queue1[0] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue1[1] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue1[2] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue1[3] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue1[4] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue1[5] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue1[6] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue1[7] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue1[8] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue1[9] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue1[10] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue1[11] = System.BitConverter.ToInt32(pByte4, 0);
			// queue2 occupies bytes 80 through 119.
			s.Read(pByte4, 0, 4);
			this.queue2[0] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue2[1] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue2[2] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue2[3] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue2[4] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue2[5] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue2[6] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue2[7] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue2[8] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.queue2[9] = System.BitConverter.ToInt32(pByte4, 0);
			// From byte 120 the stream holds ten 20-byte groups, one per index. For example, index
			// 3 starts at 120 + 3 × 20 = 180 with round[3], and targetEnemy[3] sits at 196.
			s.Read(pByte4, 0, 4);
			this.round[0] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.guideStep[0] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetJob[0] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.skillIdx[0] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetEnemy[0] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.round[1] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.guideStep[1] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetJob[1] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.skillIdx[1] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetEnemy[1] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.round[2] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.guideStep[2] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetJob[2] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.skillIdx[2] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetEnemy[2] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.round[3] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.guideStep[3] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetJob[3] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.skillIdx[3] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetEnemy[3] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.round[4] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.guideStep[4] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetJob[4] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.skillIdx[4] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetEnemy[4] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.round[5] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.guideStep[5] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetJob[5] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.skillIdx[5] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetEnemy[5] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.round[6] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.guideStep[6] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetJob[6] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.skillIdx[6] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetEnemy[6] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.round[7] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.guideStep[7] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetJob[7] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.skillIdx[7] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetEnemy[7] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.round[8] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.guideStep[8] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetJob[8] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.skillIdx[8] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetEnemy[8] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.round[9] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.guideStep[9] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.targetJob[9] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.skillIdx[9] = System.BitConverter.ToInt32(pByte4, 0);
			// The last group ends at byte 320, the full record size, which leaves the stream just
			// past this record.
			s.Read(pByte4, 0, 4);
			this.targetEnemy[9] = System.BitConverter.ToInt32(pByte4, 0);
		}
	}
}
