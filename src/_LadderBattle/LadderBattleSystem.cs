/*
 * Holds the client's copy of ladder (PvP) state and keeps it in step with the server.
 * LadderBattleInfo stores remaining attempts, cooldown, score, the opponent list and past fight
 * records. LadderBattleSystem sends requests through GameLayer.NetCmdSystem, and its private On*
 * reply handlers overwrite that shared object; most then raise LadderChangedEvent. A full sync
 * must arrive before an opponent is selected, listed or refreshed, since those read or write the
 * enemys array it creates. Ladder error codes are shown to the player, and running out of attempts
 * or hitting the cooldown triggers a fresh sync.
 */
using _ErrorDispatcher;

using CProto;

using System;
using System.Linq;

using UnityEngine;


using EnemyData = CProto.LadderBattleEnemyData;
using FightRecord = CProto.LadderFightRecordData;

using System.Collections.Generic;

using _Mercenary;

/// <summary>
/// Filled by OnLadderBattleSync; the reset, refill and enemy-refresh replies update parts of it in
/// place.
/// </summary>
public class LadderBattleInfo
{
    public int leftNum;

    public int fightCD;

    public int score;

    public short enemysLen;

    /// <summary>
    /// Ordered by ascending score, then level, after each sync or refresh.
    /// </summary>
    public EnemyData[] enemys;

    /// <summary>
    /// Keyed by the negated record time, so the dictionary's ascending order lists the newest
    /// record first.
    /// </summary>
    public SortedDictionary<int, FightRecord> battleRecord = new SortedDictionary<int, FightRecord>();
}

namespace _LadderBattle
{
    public class LadderBattleSystem : IDisposable, IErrorDispatcher, ILadderBattleSystem
    {
        private LadderBattleInfo _ladderBattle;

        /// <summary>
        /// A value of 0 means no opponent is selected.
        /// </summary>
        private uint _enemyGuid = 0;

        /// <summary>
        /// Absolute local time when the fight cooldown ends, computed as now plus the cooldown
        /// seconds.
        /// </summary>
        private DateTime _fightTime;

        private bool _ladderSync = false;

        public System.Action LadderChangedEvent
        {
            get;
            set;
        }

        public LadderBattleInfo ladderBattle
        {
            get
            {
                return _ladderBattle;
            }
        }

        public uint enemyGuID
        {
            get
            {
                return _enemyGuid;
            }
            private set
            {
                _enemyGuid = value;
                // Also caches the matching opponent, or null when none has this GUID; enemys must
                // already be set by a sync.
                ladderBattleEnemyData = ladderBattle.enemys.FirstOrDefault(ladder => ladder.m_dwGUID == enemyGuID);
            }
        }

        public EnemyData ladderBattleEnemyData
        {
            get;
            private set;
        }

        public DateTime fightTime
        {
            get
            {
                return _fightTime;
            }
        }

        public int ladderRank
        {
            get;
            private set;
        }

        public bool isLadderOpen
        {
            get
            {
                int param = GameLayer.CampSystem.GetBuildingParam((int)CProto.Buildings.PVP, 0);
                // Bit 0 of the PVP building's parameter is the open flag: a parameter of 3 means
                // open, 2 means closed.
                return (param & (0x00000001)) != 0;
            }
        }

        // 构造
        public LadderBattleSystem()
        {
            _ladderBattle = new LadderBattleInfo();
        }

        public void Dispose()
        {
            GameLayer.CampSystem.onBuildingUpgradeEvent -= OnPVPBuildingInfoChanged;
        }

        public void SetLadderBattleEnemy(uint roleId)
        {
            enemyGuID = roleId;
        }

        public bool GetEnemyList(ref List<MercenaryData> list, ref List<MercenaryData> assist,uint EnemyID=0)
        {
            // An ID of 0 falls back to the selected opponent.
            if (EnemyID == 0)
            {
                EnemyID = enemyGuID;
            }

            EnemyData enemyBattle = (from info in _ladderBattle.enemys where info.m_dwGUID == EnemyID select info).FirstOrDefault();

            // Returns false, leaving both lists untouched, when the opponent is not in the current
            // list.
            if (enemyBattle == null) { return false; }

            list.Clear();

            for (short i = 0; i < enemyBattle.m_listMersCast_arraylen; ++i)
            {
                // Fighting mercenaries are built from full data; the assists below carry only a
                // base ID.
                MercenaryData mercenaryData = new MercenaryData(enemyBattle.m_listMersCast[i]);
                list.Add(mercenaryData);
            }

            assist.Clear();
            for (short i = 0; i < enemyBattle.m_ListMersassist_arraylen; ++i)
            {
                MercenarySyncData _data = new MercenarySyncData();
                _data.m_nBaseID = enemyBattle.m_ListMersassist[i];

                MercenaryData mercenaryData = new MercenaryData(_data);
                assist.Add(mercenaryData);
            }

            return true;
        }

        //////////////////////////////////////////////////////////////////////////
        // Request
        //////////////////////////////////////////////////////////////////////////

        // 竞技信息同步

        //pvp buildingId 活动建筑ID 7
        public void RequestLadderBattleSync(OnCmdComplete handler = null)
        {
            // The handler is called when the reply comes back, not before the request goes out.
            CProto.CMD_LADDER_BATTLE_INFO_SYNCCS msg = new CProto.CMD_LADDER_BATTLE_INFO_SYNCCS();
            msg.Cmd = CProto.command.CMD_LADDER_BATTLE_INFO_SYNC;
            GameLayer.NetCmdSystem.ExcuteCmd(msg, OnLadderBattleSync, handler);
        }

        private void OnLadderBattleSync(CProto.PackSC pack)
        {
            CProto.CMD_LADDER_BATTLE_INFO_SYNCSC msg = pack.scCMD_LADDER_BATTLE_INFO_SYNC;

            _ladderBattle.leftNum = msg.m_nLeftNum;
            _ladderBattle.fightCD = msg.m_nFightCD;
            ladderRank = msg.m_nRank;
            // Cooldown seconds become an absolute end time; a cooldown of 300 gives now plus five
            // minutes.
            _fightTime = DateTime.Now.AddSeconds(msg.m_nFightCD);

            _ladderBattle.score = msg.m_nScore;
            _ladderBattle.enemysLen = msg.m_listEnemys_arraylen;
            // A fresh array sized by this reply; later refresh replies write into it by index.
            _ladderBattle.enemys = new EnemyData[msg.m_listEnemys_arraylen];

            for (int i = 0; i < msg.m_listEnemys_arraylen; i++)
            {
                _ladderBattle.enemys[i] = msg.m_listEnemys[i];
            }

            SortLadderEnemy();

            _ladderBattle.battleRecord.Clear();
            for (int i = 0; i < msg.m_FightRecord_arraylen; ++i)
            {
				// Example: records at times 100 and 250 get keys -100 and -250, so 250 sorts
				// first. Two records with the same time would make Add throw.
				int key = msg.m_FightRecord[i].m_nTime * -1;
                _ladderBattle.battleRecord.Add(key, msg.m_FightRecord[i]);
            }

            FireLadderChangeEvent();
        }

        // 排序
        private void SortLadderEnemy()
        {
            // Exchange sort: each position min is compared with every later entry and swapped when
            // that entry has a lower score, or the same score and a lower level. Example: scores
            // 50, 20, 20 with levels 3, 9, 4 end as 20/4, 20/9, 50/3.
            int cnt = _ladderBattle.enemys.Length;
            for (int min = 0; min < cnt; ++min)
            {
                for (int i = min + 1; i < cnt; ++i)
                {
                    EnemyData minEnemy = _ladderBattle.enemys[min];
                    EnemyData enemy = _ladderBattle.enemys[i];
                    //根据积分从低到高排序
                    if (minEnemy.m_nScore > enemy.m_nScore)
                    {
                        _ladderBattle.enemys[min] = enemy;
                        _ladderBattle.enemys[i] = minEnemy;
                    }
                    else if (minEnemy.m_nScore == enemy.m_nScore)
                    {
                        //目前只以等级作为附加排序条件
                        if (minEnemy.m_dwLevel > enemy.m_dwLevel)
                        {
                            _ladderBattle.enemys[min] = enemy;
                            _ladderBattle.enemys[i] = minEnemy; 
                        }
                    }
                }
            }
        }

        public void LadderBattleFightStart(OnCmdComplete comAction)
        {
            CProto.CMD_LADDER_BATTLE_FIGHT_STARTCS msg = new CProto.CMD_LADDER_BATTLE_FIGHT_STARTCS();
            msg.Cmd = CProto.command.CMD_LADDER_BATTLE_FIGHT_START;
            msg.m_nEnemyId = enemyGuID;

            // Assist and on-stage IDs come from BattleSystem; each array is allocated only when
            // its list is non-empty.
            if (GameLayer.BattleSystem.fightingAssistList.Count > 0)
            {
                msg.m_assist = new int[GameLayer.BattleSystem.fightingAssistList.Count];
                foreach (BattleSelectionData assist in GameLayer.BattleSystem.fightingAssistList)
                {
                    // The length field doubles as the write index, so after the loop it equals the
                    // number of IDs.
                    msg.m_assist[msg.m_assist_arraylen++] = assist.actorID;
                }
            }

            var battleMList = GameLayer.BattleSystem.battleContext.fightingOnstageList;
            if (battleMList.Count>0)
            {
                msg.m_mercenaries = new int[battleMList.Count];
                foreach (BattleSelectionData m in battleMList)
                {
                    msg.m_mercenaries[msg.m_mercenaries_arraylen++] = m.actorID;
                }
            }

            GameLayer.NetCmdSystem.ExcuteCmd(msg, OnLadderBattleFightStart, comAction);
            // A provisional end time from a GlobalConf value is set right after sending; the reply
            // handler overwrites it with the server's cooldown.
            _fightTime = DateTime.Now.AddSeconds(GlobalConf.GetValue(CProto.CONSTANT.LIFEATT_CRIHIT));
        }

        private void OnLadderBattleFightStart(CProto.PackSC pack)
        {
            CProto.CMD_LADDER_BATTLE_FIGHT_STARTSC msg = pack.scCMD_LADDER_BATTLE_FIGHT_START;

            _ladderBattle.leftNum = msg.m_nLeftNum;
            _ladderBattle.fightCD = msg.m_nFightCD;
            // Unlike the other replies, this one raises no LadderChangedEvent.
            _fightTime = DateTime.Now.AddSeconds(msg.m_nFightCD);
        }

        // 重置冷却时间

        public void LadderBattleResetCD()
        {
            CProto.CMD_LADDER_BATTLE_RESET_CDCS msg = new CProto.CMD_LADDER_BATTLE_RESET_CDCS();
            msg.Cmd = CProto.command.CMD_LADDER_BATTLE_RESET_CD;
            GameLayer.NetCmdSystem.ExcuteCmd(msg, OnLadderBattleResetCD, null);
        }

        private void OnLadderBattleResetCD(CProto.PackSC pack)
        {
            CProto.CMD_LADDER_BATTLE_RESET_CDSC msg = pack.scCMD_LADDER_BATTLE_RESET_CD;
            if (msg.m_result == 1)
            {
                // Success zeroes the cooldown and sets the end time to now; the change event fires
                // either way.
                _ladderBattle.fightCD = 0;
                _fightTime = System.DateTime.Now;
                AudioManager.Instance.PlayEffect(AudioGame.Instance.effectCommonSucceeded);
            }
            else
            {
                AudioManager.Instance.PlayEffect(AudioGame.Instance.effectCommonFailed);
            }

            FireLadderChangeEvent();
        }

        private void FireLadderChangeEvent()
        {
            if (LadderChangedEvent != null)
            {
                LadderChangedEvent();
            }
        }

        // 增加竞技卷

        public void LadderBattleAmountAdd(OnCmdComplete comAction = null)
        {
            CProto.CMD_LADDER_BATTLE_AMOUNT_ADDCS msg = new CProto.CMD_LADDER_BATTLE_AMOUNT_ADDCS();
            msg.Cmd = CProto.command.CMD_LADDER_BATTLE_AMOUNT_ADD;
            GameLayer.NetCmdSystem.ExcuteCmd(msg, OnLadderBattleAmountAdd, comAction);
        }

        private void OnLadderBattleAmountAdd(CProto.PackSC pack)
        {
            CProto.CMD_LADDER_BATTLE_AMOUNT_ADDSC msg = pack.scCMD_LADDER_BATTLE_AMOUNT_ADD;
            if (msg.m_result == 1)
            {
                // On success, leftNum is refilled to the value GetConsumeGain returns for Ladder,
                // and then UpdateDailyLimit is called with -1.
                int maxNum = GameLayer.RoleSystem.GetConsumeGain(ConsumeType.Ladder);

                _ladderBattle.leftNum = maxNum;

                GameLayer.RoleSystem.UpdateDailyLimit(ConsumeType.Ladder, -1);
            }

            FireLadderChangeEvent();
        }

        // 一局竞技结束
        public void LadderBattleOver(CProto.CMD_LADDER_BATTLE_FIGHT_VERIFYSC result)
        {
            // The verify result is not read here; a full sync reloads attempts, score, opponents
            // and records.
            RequestLadderBattleSync(null);
        }

        // 刷新敌人
        public void LadderBattleRefreshEnemy()
        {
            CProto.CMD_LADDER_BATTLE_REFRESH_ENEMYCS msg = new CProto.CMD_LADDER_BATTLE_REFRESH_ENEMYCS();
            msg.Cmd = CProto.command.CMD_LADDER_BATTLE_REFRESH_ENEMY;
            enemyGuID = 0; // 刷新后已选定的角色不再有效
            GameLayer.NetCmdSystem.ExcuteCmd(msg, OnLadderBattleRefreshEnemy, null);
        }

        private void OnLadderBattleRefreshEnemy(CProto.PackSC pack)
        {
            CProto.CMD_LADDER_BATTLE_REFRESH_ENEMYSC msg = pack.scCMD_LADDER_BATTLE_REFRESH_ENEMY;
            // Overwrites in place, so a prior sync must have sized enemys to at least this many
            // entries; entries beyond the reply keep their old data.
            for (int i = 0; i < msg.m_listEnemys_arraylen; i++)
            {
                _ladderBattle.enemys[i] = msg.m_listEnemys[i];
            }

            SortLadderEnemy();
            FireLadderChangeEvent();
        }

        private void OnPVPBuildingInfoChanged(int buildingID)
        {
            // Any other building ID is ignored.
            if (buildingID == 7)
            {
                RequestLadderBattleSync(null);
            }
        }

        //////////////////////////////////////////////////////////////////////////
        // Error
        //////////////////////////////////////////////////////////////////////////

        public void ErrorDispatcher(CProto.command cmd, ErrorCodeDef.CONSTANT errorCode)
        {
            if (errorCode == ErrorCodeDef.CONSTANT.ERROR_LADDER_INFO_GET ||
                errorCode == ErrorCodeDef.CONSTANT.ERROR_LADDER_ENEMY_GET ||
                errorCode == ErrorCodeDef.CONSTANT.ERROR_LADDER_ENEMY_PACK ||
                errorCode == ErrorCodeDef.CONSTANT.ERROR_LADDER_ENEMY_NUM ||
                errorCode == ErrorCodeDef.CONSTANT.ERROR_LADDER_FIGHTING_ENEMY ||
                errorCode == ErrorCodeDef.CONSTANT.ERROR_LADDER_FIGHTING_STAT ||
                errorCode == ErrorCodeDef.CONSTANT.ERROR_LADDER_SCORE_GET ||
                errorCode == ErrorCodeDef.CONSTANT.ERROR_LADDER_FIGHT_LEFT_NUM ||
                errorCode == ErrorCodeDef.CONSTANT.ERROR_LADDER_FIGHT_ON_CD ||
                errorCode == ErrorCodeDef.CONSTANT.ERROR_LADDER_FIGHT_ENEMY_FIND||
                errorCode==ErrorCodeDef.CONSTANT.ERROR_LADDER_FIGHT_AMOUNT_ADD||
                errorCode==ErrorCodeDef.CONSTANT.ERROR_LADDER_FIGHT_RESET)

            {
                // Only these ladder codes are shown; other codes reaching this listener are
                // dropped.
                UIManager.ShowCmdError(cmd, errorCode);

                if (errorCode == ErrorCodeDef.CONSTANT.ERROR_LADDER_FIGHT_LEFT_NUM ||
                   errorCode == ErrorCodeDef.CONSTANT.ERROR_LADDER_FIGHT_ON_CD)
                {
                    // For these two codes, a sync refreshes the attempts and cooldown held
                    // locally.
                    RequestLadderBattleSync(null);
                }
            }
        }

        // 战报信息
        public void LadderBattleReplay(CProto.LadderFightRecordData recordData)
        {
            GameLayer.BattleSystem.CouldBeShare = true;
            // Turns sharing on before starting the replay of this record's context ID for the
            // current role.
            GameLayer.BattleSystem.ReplayBattleWithContextId(GameLayer.RoleSystem.guid, 0x05, recordData.m_uReplayContextId);
            return;
        }
    }
}
