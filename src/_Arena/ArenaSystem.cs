/*
 * Keeps the client's arena state and drives the arena flow. Requests go out through
 * GameLayer.NetCmdSystem, and each reply handler rewrites the shared RoleArena, the enemy list or
 * the reward list before routing the UI. A typical run is a join, which fills roleArena.chooseMers
 * and sets showParticle, then a battle start, which fills the enemy list and starts the battle.
 * ArenaOver then updates the win and loss counts, and after that the reward reply and
 * ArenaRewardComplete reset the state to STAT_NULL. ShowArenaUi picks the screen from arenaStat
 * and isOver. The constructor subscribes to building upgrades and error dispatch, and Dispose
 * removes the upgrade subscription.
 */
using CProto;
using Assets.Core.Helper;
using System;
using System.Collections.Generic;

namespace _Arena
{
    /// <summary>
    /// Arena System
    /// </summary>
    public class ArenaSystem : IDisposable, IArenaSystem, _ErrorDispatcher.IErrorDispatcher
	{
        private string _enemyName;
        private int _enemyBaseId;
        private RoleArena _roleArena;

        /// <summary>
        /// Rebuilt by OnAreneBattleStart each time a battle starts.
        /// </summary>
        private List<MercenaryData> _enemyMers = new List<MercenaryData>();
        private List<ArenaRewardItem> _rewardItems = new List<ArenaRewardItem>();

        // 选中的佣兵，以 BaseId 为键
        private Dictionary<int, MercenaryData> _chooseMers = new Dictionary<int, MercenaryData>();
        /// <summary>
        /// Keyed by base id like the chosen set; adding an existing id replaces its entry, so each
        /// id appears once.
        /// </summary>
        private Dictionary<int, MercenaryData> _battleMers = new Dictionary<int, MercenaryData>();

        public List<MercenaryData> enemyMers { get { return _enemyMers; } }
        public Dictionary<int, MercenaryData> chooseMers { get { return _chooseMers; } }
        public Dictionary<int, MercenaryData> battleMers { get { return _battleMers; } }
        public List<ArenaRewardItem> rewardItems { get { return _rewardItems; } }

        public string enemyName { get { return _enemyName; } }
        public int enemyBaseId { get { return _enemyBaseId; } }

        /// <summary>
        /// 是否是玩家赢得战斗
        /// </summary>
        public bool arenaResult { get; set; }

        public RoleArena roleArena { get { return _roleArena; } }

        /// <summary>
        /// Reads through to _roleArena, which the constructor always creates.
        /// </summary>
        public int arenaStat
        {
            get
            {
                return _roleArena.arenaStat;
            }
        }

        public Boolean arenaOpen
        {
            get
            {
                bool result = false;

                int lvl = GameLayer.CampSystem.GetBuildingParam((int)EArtificeIndex.EAI_ARENA, 0);//竞技场等级
                // The parameter is tested as a bit flag. Values of 3 or 6 have bit 2 set, so the
                // arena is open; values of 1 or 4 do not, so it is closed.
                if ((lvl & 2) != 0)
                {
                    result = true;
                }

                return result;
            }
        }

        public bool isOver
        {
            get 
            {
                bool result = false;
                // States below STAT_NORMAL are never over. From STAT_NORMAL up, one loss or nine
                // wins end the run: winNum 9 with loseNum 0 is over, winNum 8 with loseNum 0 is
                // not, and any loseNum of 1 is over.
                if (_roleArena.arenaStat >= (int)ErrorCodeDef.AreneStat.STAT_NORMAL)
                {
                    if (_roleArena.arenaStat == (int)ErrorCodeDef.AreneStat.STAT_OVER
                        || _roleArena.loseNum >= 1 || _roleArena.winNum >= 9)
                    {
                        result = true;
                    }
                }

                return result;
            }
        }

        public ArenaSystem()
        {
            // Registers this system so that ErrorDispatcher receives command errors.
            GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);

            _roleArena = new RoleArena();

            GameLayer.CampSystem.onBuildingUpgradeEvent += OnPVPBuildingInfoChanged;

            //show display particle
            showParticle = false;
        }
 
        /// <summary>
        /// Set true by OnAreneJoin and reset by ArenaChooseScene after its one-by-one reveal.
        /// </summary>
        public bool showParticle { get; set; }

        public MercenaryData LookupMercenaryData(int id)
        {
            MercenaryData mer = null;

            // Searches the roleArena array, not the _chooseMers dictionary. The array stays null
            // until InitSystem, a sync reply or a join reply fills it, and the method returns the
            // first BaseId match or null.
            MercenaryData[] allMers = roleArena.chooseMers;

            foreach (MercenaryData m in allMers)
            {
                if (m.BaseId == id)
                {
                    mer = m;
                    break;
                }
            }
            
            return mer;
        }

        public void Dispose()
        {
            // Removes the upgrade handler that the constructor added.
            GameLayer.CampSystem.onBuildingUpgradeEvent -= OnPVPBuildingInfoChanged;
        }

        #region Arena Quest

        /// <summary>
        /// Quest Arena Sync
        /// </summary>
        public void RequestArenaSync(OnCmdComplete handler = null)
        {
            int lvl = GameLayer.CampSystem.GetBuildingParam((int)EArtificeIndex.EAI_ARENA
                , 0);//竞技场等级
            
            // Uses the same bit test as arenaOpen; when the bit is unset it returns without
            // sending anything, so handler is never called.
            if ((lvl & 2) == 0)
            {
                return;
            }

            CMD_ARENA_INFO_SYNCCS tmpCmd = new CMD_ARENA_INFO_SYNCCS();
            tmpCmd.Cmd = command.CMD_ARENA_INFO_SYNC;

            GameLayer.NetCmdSystem.ExcuteCmd(tmpCmd, OnSyncArena, handler);
        }

        /// <summary>
        /// Init System
        /// </summary>
        public void InitSystem(RoleSyncData data)
        {
            ArenaSyncData arenaSyncData = data.m_stArenaData;

            _roleArena.arenaStat = arenaSyncData.m_nStat;

            //备选佣兵界面
            if (_roleArena.arenaStat == (int)ErrorCodeDef.AreneStat.STAT_HASCHOOSE)
            {
                // A STAT_HASCHOOSE state from the server is stored as STAT_NORMAL, so ShowArenaUi
                // takes its default path for it.
                _roleArena.arenaStat = (int)ErrorCodeDef.AreneStat.STAT_NORMAL;
            }

            _roleArena.winNum = arenaSyncData.m_nWinNum;
            _roleArena.loseNum = arenaSyncData.m_nLoseNum;

            // When the state is STAT_NULL, the previous chooseMers array and its length are left
            // as they were.
            if (_roleArena.arenaStat != (int)ErrorCodeDef.AreneStat.STAT_NULL)
            {
                // Each entry is wrapped in a new MercenaryData, and the length comes from the sync
                // data as a short.
                _roleArena.chooseMers = new MercenaryData[arenaSyncData.m_listChooseMers_arraylen];
                for (int idx = 0; idx < arenaSyncData.m_listChooseMers_arraylen; idx++)
                {
                    _roleArena.chooseMers[idx] = new MercenaryData(arenaSyncData.m_listChooseMers[idx]);
                }

                _roleArena.chooseMersLen = arenaSyncData.m_listChooseMers_arraylen;
            }
        }

        private void OnSyncArena(PackSC pack)
        {
            CMD_ARENA_INFO_SYNCSC recvMsg = (CMD_ARENA_INFO_SYNCSC)(pack.scCMD_ARENA_INFO_SYNC);

            // Applies the same mapping as InitSystem, this time to a sync reply.
            _roleArena.arenaStat = recvMsg.m_nStat;

            //备选佣兵界面
            if (_roleArena.arenaStat == (int)ErrorCodeDef.AreneStat.STAT_HASCHOOSE)
            {
                _roleArena.arenaStat = (int)ErrorCodeDef.AreneStat.STAT_NORMAL;
            }

            _roleArena.winNum = recvMsg.m_nWinNum;
            _roleArena.loseNum = recvMsg.m_nLoseNum;

            if (_roleArena.arenaStat != (int)ErrorCodeDef.AreneStat.STAT_NULL)
            {
                _roleArena.chooseMers = new MercenaryData[recvMsg.m_listChooseMers_arraylen];
                for (int idx = 0; idx < recvMsg.m_listChooseMers_arraylen; idx++)
                {
                    _roleArena.chooseMers[idx] = new MercenaryData(recvMsg.m_listChooseMers[idx]);
                }

                _roleArena.chooseMersLen = recvMsg.m_listChooseMers_arraylen;
            }
        }

        /// <summary>
        /// Request Join Arena
        /// </summary>
        public void RequestArenaJoin(int ticketType)
        {
            CMD_ARENA_JOIN_REQUESTCS csMsg = new CMD_ARENA_JOIN_REQUESTCS();
            csMsg.Cmd = command.CMD_ARENA_JOIN_REQUEST;
            csMsg.m_nJoinType = ticketType;

            GameLayer.NetCmdSystem.ExcuteCmd(csMsg, OnAreneJoin);
        }

        private void OnAreneJoin(PackSC pack)
        {
            // Tells ArenaChooseScene to reveal the new team one by one.
            showParticle = true;

            CMD_ARENA_JOIN_REQUESTSC recvMsg = (CMD_ARENA_JOIN_REQUESTSC)(pack.scCMD_ARENA_JOIN_REQUEST);

            _roleArena.arenaStat = (int)ErrorCodeDef.AreneStat.STAT_NORMAL;
            // The received list becomes chooseMers, and its count is stored in both poolMersLen
            // and chooseMersLen; poolMers itself is left as it was.
            _roleArena.poolMersLen = recvMsg.m_listMers_arraylen;
            _roleArena.chooseMers = new MercenaryData[recvMsg.m_listMers_arraylen];
            for (int idx = 0; idx < recvMsg.m_listMers_arraylen; idx++)
            {
                _roleArena.chooseMers[idx] = new MercenaryData(recvMsg.m_listMers[idx]);
            }
            _roleArena.chooseMersLen = recvMsg.m_listMers_arraylen;

            // clear arena formtaion
            GameLayer.BattleSystem.ClearArenaFormation();

            ShowArenaUi();
        }

        public void addChooseMers(int baseId, MercenaryData data)
        {
            // Indexer assignment overwrites, so choosing the same base id twice keeps one entry
            // holding the latest data.
            _chooseMers[baseId] = data;
        }

        public void delChooseMers(int baseId)
        {
            _chooseMers.Remove(baseId);
        }

        public void clearChooseMers()
        {
            _chooseMers.Clear();
        }

        /// <summary>
        /// Sends the chosen base ids; the reply is the team, stored like a join.
        /// </summary>
        public void ArenaChooseMers()
        {
            CMD_ARENA_CHOOSE_MERSCS csMsg = new CMD_ARENA_CHOOSE_MERSCS();
            csMsg.Cmd = command.CMD_ARENA_CHOOSE_MERS;
            // Base ids are sent in the dictionary's enumeration order, and the count is cast to
            // short.
            csMsg.m_nChooseId = new List<int>(_chooseMers.Keys).ToArray();
            csMsg.m_nChooseId_arraylen = (short)csMsg.m_nChooseId.Length;

            GameLayer.NetCmdSystem.ExcuteCmd(csMsg, OnArenaChooseMers);
        }

        private void OnArenaChooseMers(PackSC pack)
        {
            CMD_ARENA_CHOOSE_MERSSC recvMsg = pack.scCMD_ARENA_CHOOSE_MERS;

            // The reply replaces chooseMers the same way a join does, but showParticle is left
            // unchanged, so the scene loads the team without the reveal.
            _roleArena.arenaStat = (int)ErrorCodeDef.AreneStat.STAT_NORMAL;
            _roleArena.chooseMers = new MercenaryData[recvMsg.m_listMers_arraylen];
            for (int idx = 0; idx < recvMsg.m_listMers_arraylen; idx++)
            {
                _roleArena.chooseMers[idx] = new MercenaryData(recvMsg.m_listMers[idx]);
            }
            _roleArena.chooseMersLen = recvMsg.m_listMers_arraylen;

            ShowArenaUi();
        }

        public void addBattleMers(int baseId, MercenaryData data)
        {
            _battleMers[baseId] = data;
        }

        public void delBattleMers(int baseId)
        {
            _battleMers.Remove(baseId);
        }

        public void clearBattleMers()
        {
            _battleMers.Clear();
        }

        public List<MercenaryData> GetBattleList()
        {
            // Returns a new list, so adding or removing items does not change _battleMers; the
            // MercenaryData objects themselves are shared.
            return new List<MercenaryData>(_battleMers.Values);
        }

        public void ArenaBattleStart()
        {
            CMD_ARENA_FIGHT_INTOCS csMsg = new CMD_ARENA_FIGHT_INTOCS();
            csMsg.Cmd = command.CMD_ARENA_FIGHT_INTO;

            GameLayer.NetCmdSystem.ExcuteCmd(csMsg, OnAreneBattleStart);
        }

        private void OnAreneBattleStart(PackSC pack)
        {
            CMD_ARENA_FIGHT_INTOSC recvMsg = (CMD_ARENA_FIGHT_INTOSC)(pack.scCMD_ARENA_FIGHT_INTO);

            // Cleared first so that a second battle start does not append to the previous enemy
            // list.
            _enemyMers.Clear();
            for (int idx = 0; idx < recvMsg.m_EnemyMers_arraylen; idx++)
            {
                MercenaryData tmpMerData = new MercenaryData(recvMsg.m_EnemyMers[idx]);
                _enemyMers.Add(tmpMerData);
            }

            _enemyName = DRAVEVANHelper.ConvertToString(recvMsg.m_szName);

            if (string.IsNullOrEmpty(_enemyName))
            {
                // An empty or null converted name falls back to the enemy's GUID as a decimal
                // string.
                _enemyName = Convert.ToString(recvMsg.m_dwGUID);
            }
            _enemyBaseId = (int)recvMsg.m_dwBaseID;

            // Start Battle
            GameLayer.BattleSystem.battleType = BattleType.ArenaAttack;
            GameLayer.BattleSystem.currentLevelID = GlobalConf.GetValue(CONSTANT.PLAYERATT_SKILLPOINTS);
            GameLayer.BattleSystem.SetFightEnemyMer(GameLayer.ArenaSystem.enemyMers);
            GameLayer.BattleSystem.SetLastArenaBattleList();
            // BattleStart runs last, after the battle type, level, enemy list and last battle list
            // are set on BattleSystem.
            GameLayer.BattleSystem.BattleStart();
        }

        public void ArenaRewardQuest()
        {
            CMD_ARENA_REWARDCS csMsg = new CMD_ARENA_REWARDCS();
            csMsg.Cmd = command.CMD_ARENA_REWARD;

            GameLayer.NetCmdSystem.ExcuteCmd(csMsg, onArenaReward);
        }

        private void onArenaReward(PackSC pack)
        {
            CMD_ARENA_REWARDSC recvMsg = (CMD_ARENA_REWARDSC)(pack.scCMD_ARENA_REWARD);

            // Replaces the reward list rather than appending to it, before the result screen reads
            // it.
            _rewardItems.Clear();
            for (int idx = 0; idx < recvMsg.m_listDrops_arraylen; idx++)
            {
                _rewardItems.Add(recvMsg.m_listDrops[idx]);
            }

            ShowArenaDropResult();
        }

        public void ArenaRewardComplete()
        {
            // Returns to STAT_NULL with zero counts, so the next ShowArenaUi opens the join
            // screen; chooseMers is kept.
            _roleArena.arenaStat = (int)ErrorCodeDef.AreneStat.STAT_NULL;
            _roleArena.winNum = 0;
            _roleArena.loseNum = 0;

            _rewardItems.Clear();
        }

        public void ArenaReject()
        {
            CMD_ARENA_REJECTCS csMsg = new CMD_ARENA_REJECTCS();
            csMsg.Cmd = command.CMD_ARENA_REJECT;

            GameLayer.NetCmdSystem.ExcuteCmd(csMsg, onArenaReject);
        }

        private void onArenaReject(PackSC pack)
        {
            CMD_ARENA_REJECTSC recvMsg = (CMD_ARENA_REJECTSC)(pack.scCMD_ARENA_REJECT);

            // Only a result of 1 counts as success: the state moves to STAT_OVER, which makes
            // isOver true, and the rewards are requested. Any other value leaves the state
            // unchanged and only plays the failure sound.
            if (recvMsg.m_nResult == 1)
            {
                _roleArena.arenaStat = (int)ErrorCodeDef.AreneStat.STAT_OVER;
                ArenaRewardQuest();

                AudioManager.Instance.PlayEffect(AudioGame.Instance.effectCommonSucceeded);
            }
            else
            {
                AudioManager.Instance.PlayEffect(AudioGame.Instance.effectCommonFailed);
            }
        }
        #endregion

        public void ShowArenaUi()
        {
            // For example, STAT_NULL opens the join popup, STAT_NORMAL with winNum 4 and loseNum 0
            // loads ArenaChooseScene, and the same state with loseNum 1 shows the drop result.
            switch (arenaStat)
            {
                case (int)ErrorCodeDef.AreneStat.STAT_NULL:
                    {
                        ShowArenaJoin();
                        break;
                    }
                
                case (int)ErrorCodeDef.AreneStat.STAT_HASCHOOSE:
                    {
                        ShowArenaChoose();
                        break;
                    }

                default:
                    {
                        if(isOver)
                        {
                            ShowArenaDropResult();
                        }
                        else
                        {
                            ShowArenaNormal();
                        }
                        break;
                    }
            }
        }

        public void ArenaOver(ArenaResult result)
        {
            // Only the counts change here; isOver reads them, so a loss or a ninth win ends the
            // run the next time ShowArenaUi runs.
            _roleArena.winNum = result.m_nWin;
            _roleArena.loseNum = result.m_nLose;
        }

        void ShowArenaJoin()
        {
            // An already active PVPPlayUI is reused; otherwise the popup is toggled and
            // ShowArenaJoin runs in its callback.
            if (PVPPlayUI.Instance != null && PVPPlayUI.Instance.gameObject.activeInHierarchy)
            {
                PVPPlayUI.Instance.ShowArenaJoin();
            }
            else
            {
                UIManager.TogglePopupUI<PVPPlayUI>("UIPrefabs/PVPPlayUI", (box) =>
                {
                    box.ShowArenaJoin();
                });
            }
        }

        void ShowArenaChoose()
        {
            SceneLoading.inst.LoadScene("ArenaChooseScene");
        }

        void ShowArenaNormal()
        {
            // Loads the same scene as ShowArenaChoose; the scene picks its loading mode from
            // showParticle.
            SceneLoading.inst.LoadScene("ArenaChooseScene");
        }

        void ShowArenaDropResult()
        {
            // 如果已经在arena当中
            if (ArenaChooseScene.Instance != null)
            {
                // When the scene is open, the drop result appears as a popup over it; otherwise
                // the scene is loaded.
                UIManager.TogglePopupUI("UIPrefabs/ArenaDropResultUI ", null);                                    
            }
            else
            {
                SceneLoading.inst.LoadScene("ArenaChooseScene");                
            }
        }

        void OnPVPBuildingInfoChanged(int buildingID)
        {
            // Only upgrades of the arena building trigger a resync, and RequestArenaSync still
            // skips it while the arena bit is unset.
            if (buildingID == (int)EArtificeIndex.EAI_ARENA)
            {
                RequestArenaSync();
            }
        }

        // Implementation of _ErrorDispatcher.IErrorDispatcher
        public void ErrorDispatcher(command cmd, ErrorCodeDef.CONSTANT errorCode)
        {
            // Only the listed arena errors are shown to the player; this listener ignores every
            // other code.
            switch (errorCode)
            {
                case ErrorCodeDef.CONSTANT.ERROR_ANERA_ENEMY_MERS:
                case ErrorCodeDef.CONSTANT.ERROR_ANERA_HAS_JOINED:
                case ErrorCodeDef.CONSTANT.ERROP_ANERA_JOIN_TYPE:
                case ErrorCodeDef.CONSTANT.ERROR_ANERA_GET_MERS_POOL:
                case ErrorCodeDef.CONSTANT.ERROR_ANERA_MERS_INFO_CALC:
                case ErrorCodeDef.CONSTANT.ERROR_ANERA_MERS_CHOOSE:
                case ErrorCodeDef.CONSTANT.ERROR_ANERA_STAT:
                case ErrorCodeDef.CONSTANT.ERROR_ANERA_GET_REWARD:
                case ErrorCodeDef.CONSTANT.ERROR_ANERA_GIVE_REWARD:
                case ErrorCodeDef.CONSTANT.ERROR_ANERA_ENEMY_STAT:
                case ErrorCodeDef.CONSTANT.ERROR_ANERA_GET_ENEMY:
                {
                    UIManager.ShowCmdError(cmd, errorCode);
                    break;
                }

                default:
                {
                    break;
                }
            }
        }
	}
}
