/*
 * Holds the client's copy of the player's camp. The constructor loads the static building,
 * resource-building, NPC interaction and ball tables and indexes building level rows in two ways:
 * by building id and level, and by building id in leadership order. InitSystem then fills the
 * mutable state from a role sync: building levels, resource balls, the invasion defence team,
 * damage and fight records, and mercenary work entries. Most queries assume it has run. Network
 * requests change local state only inside their response callbacks, and the UI is told of changes
 * through the Action properties and the warning event. ResBall wraps one ball with a screen
 * position, and InvasionDmgLevelExtension maps damage and team slots to configured resource
 * values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.GameLogic.Data;
using Assets.Core.DataManager;
using CProto;
using UnityEngine;
using _ErrorDispatcher;

namespace _Camp
{
    /// <summary>
    /// Registers itself with the error display system and the server push for new balls as soon as
    /// it is constructed, so both can call back into this instance from then on.
    /// </summary>
    public class CampSystem : IDisposable, ICampSystem, IErrorDispatcher
    {
        /// <summary>
        /// Resource balls known on the client. InitSystem replaces them, server pushes add to them
        /// and a successful gather removes one.
        /// </summary>
        private List<ResBall> _ballList;
        /// <summary>
        /// Current level per building id as reported by the server. Ids that are absent read as
        /// level 0 through GetBuildingLevel, and BuildingUpgrade only updates ids that are already
        /// present.
        /// </summary>
        private Dictionary<int, int> _buildingLevelDict = new Dictionary<int, int>();
        // Map from bulding id to set of building level data records, each keyed by its level.
        private Dictionary<int, Dictionary<int, CampBuildingLevelData>> _campBuildingLevelDict = new Dictionary<int, Dictionary<int, CampBuildingLevelData>>();
        // Map from building id to sorted list of building level data records
        private Dictionary<int, List<CampBuildingLevelData>> _buildingLevelDatasOrderedByLeadership = new Dictionary<int, List<CampBuildingLevelData>>();
        // Map from building id to set of resource building data records, each keyed by its level.
        private Dictionary<int, Dictionary<int, CampResourceBuildingData>> _campResourceBuildingDict = new Dictionary<int, Dictionary<int, CampResourceBuildingData>>();

        /// <summary>
        /// Static table keyed by building id, read through GetCampBuildingBaseData and
        /// campBuildingBaseDict.
        /// </summary>
        private DataManager<CampBuildingBaseData> _campBuildingBaseData = new DataManager<CampBuildingBaseData>();
        private DataManager<NpcInteractionData> _npcInteractionData = new DataManager<NpcInteractionData>();
        private DataManager<BallData> _ballData = new DataManager<BallData>();

        // Invasion related
        private readonly List<int> _invasionDefenceMercenaries = new List<int>();
        /// <summary>
        /// Records are keyed by m_uTime, and the reversed comparer puts the newest first.
        /// SortedList.Add throws on a duplicate key, so two records with the same time cannot both
        /// be inserted.
        /// </summary>
        private readonly SortedList<uint, InvFightRec> _invasionFightRecords =
            new SortedList<uint, InvFightRec>(new InvFightRecComparer());

        #region Constructor

        public CampSystem()
        {
            GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);

            _ballList = new List<ResBall>();
            workDataList = new List<MercenaryWorkData>();

            // These two managers only feed the indexes built below and are not kept after the
            // constructor.
            DataManager<CampBuildingLevelData> campBuildingLevelData = new DataManager<CampBuildingLevelData>();
            DataManager<CampResourceBuildingData> campResourceBuildingData = new DataManager<CampResourceBuildingData>();

            _campBuildingBaseData.Load("Data/CampBuildingBaseData");
            campBuildingLevelData.Load("Data/CampBuildingLevelData");
            campResourceBuildingData.Load("Data/CampResourceBuildingData");
            _npcInteractionData.Load("Data/NpcInteractionData");
            _ballData.Load("Data/BallData");

            // Dictionary.Add throws if the table holds two rows with the same building id and
            // level.
            foreach (var data in campBuildingLevelData.Data.Values)
            {
                Dictionary<int, CampBuildingLevelData> dataOfId;
                if (_campBuildingLevelDict.TryGetValue(data.buildingID, out dataOfId))
                    dataOfId.Add(data.level, data);
                else
                    _campBuildingLevelDict.Add(data.buildingID, new Dictionary<int, CampBuildingLevelData> { { data.level, data } });

                // Rows are collected per building here and ordered by leadership in the next loop.
                List<CampBuildingLevelData> dataOrderedByLeadership;
                if (_buildingLevelDatasOrderedByLeadership.TryGetValue(data.buildingID, out dataOrderedByLeadership))
                    dataOrderedByLeadership.Add(data);
                else
                    _buildingLevelDatasOrderedByLeadership.Add(data.buildingID, new List<CampBuildingLevelData> { data });
            }

            foreach (var pair in _buildingLevelDatasOrderedByLeadership)
            {
                pair.Value.Sort(
                    delegate(CampBuildingLevelData x, CampBuildingLevelData y)
                    {
                        // Sorts ascending by leadership. For example, rows with 5 and 12 give -7,
                        // so 5 comes first. List.Sort is unstable, so rows with equal leadership
                        // have no fixed order.
                        return x.leadership - y.leadership;
                    }
                );
            }

            foreach (var data in campResourceBuildingData.Data.Values)
            {
                Dictionary<int, CampResourceBuildingData> dataOfId;
                if (_campResourceBuildingDict.TryGetValue(data.buildingID, out dataOfId))
                    dataOfId.Add(data.level, data);
                else
                    _campResourceBuildingDict.Add(data.buildingID, new Dictionary<int, CampResourceBuildingData> { { data.level, data } });
            }

            // New balls arrive from the server without a request and are handled in OnBallNew.
            GameLayer.NetCmdSystem.RegisterOneSideMsg(command.CMD_BALL_NEW, OnBallNew);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Coroutine step: it yields the async command and reads the result only after the caller
        /// resumes it. The level is updated and success feedback given only when the echoed id
        /// matches and the building is already known from the sync. Otherwise only the failure
        /// sound plays and the handler is not called.
        /// </summary>
        IEnumerator<IAsync> ICampSystem.BuildingUpgrade(int id, OnCmdComplete handler)
        {
            CMD_CAMP_BUILDCS cmd = new CMD_CAMP_BUILDCS();
            cmd.Cmd = command.CMD_CAMP_BUILD;

            cmd.m_nBuildingID = id;

            var async = GameLayer.NetCmdSystem.ExecuteAsync(cmd);
            yield return async;

            var result = async.Result.scCMD_CAMP_BUILD;

            // A building id missing from _buildingLevelDict is treated as a failure even if the
            // server answered, because the level is never inserted here.
            if (id == result.m_nBuildingID && _buildingLevelDict.ContainsKey(id))
            {
                _buildingLevelDict[id] = result.m_nBuildingLevel;
                FireBuildingInfoChangedEvent(id);

                if (handler != null)
                    handler();

                AudioManager.Instance.PlayEffect(AudioGame.Instance.effectCommonSucceeded);

                // Reports guide step 27 as done after a successful upgrade.
                GameLayer.GuideSystem.FinishGuiding(27);
            }
            else
            {
                AudioManager.Instance.PlayEffect(AudioGame.Instance.effectCommonFailed);
            }


        }

        //UI数据监听
        public Action<int> onBuildingUpgradeEvent { get; set; }
        /// <summary>
        /// Called after balls are added by a sync, a push, or a network or gather error, so the UI
        /// can redraw the ball list.
        /// </summary>
        public Action onResBallProduceEvent { get; set; }
		public Action onInvasionScoreChangeEvent { get; set; }
        /// <summary>
        /// Raised by SetInvasionWarning every time it is called, even if the value did not change.
        /// </summary>
        public event Action onInvasionWarningChanged;

        #endregion

        #region ICampSystem Members

        public CampFocusType focus { get; set; }
        public int selectedUnit { get; set; }
        public List<MercenaryWorkData> workDataList { get; private set;}
        /// <summary>
        /// Rebuilt on every access by GetBuildResBuildings, so callers get a fresh list each time.
        /// </summary>
        public List<int> buildingIds { get { return GetBuildResBuildings(); } }
        /// <summary>
        /// Builds a new list on every access, with one entry per work record, so a building with
        /// several records appears several times.
        /// </summary>
        public List<int> workingBuildingIds
        {
            get
            {
                List<int> result = new List<int>();
                foreach (var item in workDataList)
                {
                    result.Add(item.m_nBuildId);
                }
                return result;
            }
        }
        /// <summary>
        /// The feature is open once the player's leadership reaches the configured threshold. For
        /// example, a threshold of 20 opens at leadership 20 or more.
        /// </summary>
        public bool isFuncExpOpen
        {
            get
            {
                return GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_MercenaryExpUse_LEADERSHIPLEVEL)
                    <= GameLayer.RoleSystem.leaderShip;
            }
        }
        public bool isFuncSkillUpOpen
        {
            get
            {
                return GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_MercenarySkillLevelUp_LEADERSHIPLEVEL)
                    <= GameLayer.RoleSystem.leaderShip;
            }
        }
        public List<ResBall> ballList
        {
            get { return _ballList; }
            set { _ballList = value; }
        }
        public Dictionary<object, CampBuildingBaseData> campBuildingBaseDict { get { return _campBuildingBaseData.Data; } }
        //随机商店数据
        public Dictionary<int, CampBuildingLevelData> randShopLevelDict
        {
            // Reads the rows of building id 2 directly, so it throws KeyNotFoundException if the
            // level table has no rows for that id.
            get { return _campBuildingLevelDict[2]; }
        }

        void IDisposable.Dispose()
        {
        }

        #region Invasion

        public int invasionScore { get; private set; }
        public int invasionDmgRate { get; private set; }
        public List<int> invasionDefenceMercenaries
        {
            get { return _invasionDefenceMercenaries; }
        }
        /// <summary>
        /// Exposes the sorted list's values directly in newest-first order. The entries are the
        /// same objects that ClearInvasionWarning and RequestInvasionRecordReward change.
        /// </summary>
        public IList<InvFightRec> invasionFightRecords
        {
            get { return _invasionFightRecords.Values; }
        }
        public bool invasionWarning { get; private set; }

        #endregion

        #endregion

        //消息返回
        private void OnBallNew(PackSC packSc)
        {
            // Ignores a push with no ball data. Otherwise it appends every ball and raises the
            // produce event once for the whole batch.
            CMD_BALL_NEWSC cmd = packSc.scCMD_BALL_NEW;

            if (cmd.m_data != null && cmd.m_data.Length > 0)
            {
                foreach (BallInfo info in cmd.m_data)
                {
	                        ResBall resBall = new ResBall(info);
						
	                    _ballList.Add(resBall);
                }

                FireResBallProduceEvent();
            }
        }

        //资源球生产事件
        private void FireResBallProduceEvent()
        {
            if (onResBallProduceEvent != null)
                onResBallProduceEvent();
        }

        //获得能生产资源的建筑
        private List<int> GetBuildResBuildings()
        {
            // Lists resource buildings that the player has built (level above 0) and that have no
            // mercenary working in them.
            List<int> buildResBuildings = new List<int>();

            foreach (CampBuildingBaseData data in _campBuildingBaseData.Data.Values)
            {
                if (data.isResBuilding != 0 && GetBuildingLevel(data.ID) > 0)
                    buildResBuildings.Add(data.ID);
            }

            foreach (int buildingId in workingBuildingIds)
            {
                // List.Remove takes out only the first match, and a working id that is not in the
                // list is ignored.
                buildResBuildings.Remove(buildingId);
            }

            return buildResBuildings;
        }

        //初始化
        public void InitSystem(RoleSyncData data)
        {
            // Balls are replaced on every sync, but building levels are only overwritten per id,
            // so ids missing from a later sync keep their old level.
            _ballList.Clear();

            CampSyncData campData = data.m_stCamp;

            // Reads m_szBuildingLevels by the same index, so that array must be at least as long
            // as m_szBuildingIDs.
            for (int i = 0; i < campData.m_szBuildingIDs.Length; i++)
            {
                _buildingLevelDict[campData.m_szBuildingIDs[i]] = campData.m_szBuildingLevels[i];
            }

            if (data.m_ballDataList != null && data.m_ballDataList.Length != 0)
            {
                foreach (var ballInfo in data.m_ballDataList)
                {
                    _ballList.Add(new ResBall(ballInfo));
                }
            }

            // Invasion info
            invasionDmgRate = (int)data.m_stInvasionDefSetting.m_uDmgRate;
            // The defence team is replaced by the synced mercenary ids, converted from uint to
            // int.
            ResetInvasionDefSetting(data.m_stInvasionDefSetting.m_uMers);

            _invasionFightRecords.Clear();
            // Walks the received array backwards. The sorted list orders the records by time
            // anyway, so the walk order does not affect the result.
            for (int i = data.m_stInvFightRec_arraylen - 1; i >= 0; i--)
                InsertInvasionRecord(data.m_stInvFightRec[i]);

            // The warning is on when any record is marked new and has m_nIsAtk equal to 0. All
            // other records are ignored.
            SetInvasionWarning(invasionFightRecords.Any(rec => rec.m_nNew != 0 && rec.m_nIsAtk == 0));

            FireResBallProduceEvent();

            // Work entries are replaced from the sync. Later entries come only from OnMerWork.
            workDataList.Clear();
            foreach (var item in data.m_MerWorkData)
            {
                workDataList.Add(item);
            }
            
            // The score is not part of the sync payload and is fetched with a separate request, so
            // invasionScore keeps its previous value until that reply arrives.
            RequestInvasionScore(); // Invasion score info
        }

        public void RequestInvasionScore()
        {
            // Sets invasionScore from the reply and notifies listeners. Each call sends a new
            // request.
            CMD_LADDER_BATTLE_SCORE_SYNCCS cmd = new CMD_LADDER_BATTLE_SCORE_SYNCCS() { Cmd = command.CMD_LADDER_BATTLE_SCORE_SYNC };
            GameLayer.NetCmdSystem.ExcuteCmd(cmd, (PackSC pack) =>
            {
                var scoreInfo = pack.scCMD_LADDER_BATTLE_SCORE_SYNC;
                invasionScore = scoreInfo.m_nScore;
                if (onInvasionScoreChangeEvent != null)
                    onInvasionScoreChangeEvent();
            });
        }

        //拾取资源球
        public void ResBallGether(int id, OnCmdComplete handler)
        {
            // If the echoed id differs, a confirm box shows both ids, but the ball with the
            // requested id is still removed. When no ball matches, Find returns null and Remove
            // does nothing.
            GameLayer.NetCmdSystem.ExcuteCmd(new CMD_BALL_GATHERCS() { Cmd = command.CMD_BALL_GATHER, m_nId = id }, delegate(PackSC packSC)
            {
                if (id != packSC.scCMD_BALL_GATHER.m_nId)
                {
                    UIManager.ShowConfirmBox("gather id is not correct--" + id + "---" + packSC.scCMD_BALL_GATHER.m_nId);
                }

                ballList.Remove(ballList.Find((ResBall ball) => { return ball.ball.m_nId == id; }));
            }, handler);
        }

        //建筑类型数据
        public CampBuildingBaseData GetCampBuildingBaseData(int buildingID)
        { return _campBuildingBaseData.GetData(buildingID) as CampBuildingBaseData; }


        //建筑等级数据
        public CampBuildingLevelData GetCampBuildingDataForCurrentLevel(int buildingID)
        { return GetCampBuildingDataForLevel(buildingID, GetBuildingLevel(buildingID)); }

        /// <summary>
        /// Returns null when either the building id or the level has no row. For example, the level
        /// above the top level gives null, and BuildingUpgradable relies on that.
        /// </summary>
        public CampBuildingLevelData GetCampBuildingDataForLevel(int buildingID, int buildingLevel)
        {
            Dictionary<int, CampBuildingLevelData> levelDatas = null;
            if (_campBuildingLevelDict.TryGetValue(buildingID, out levelDatas))
            {
                CampBuildingLevelData data = null;
                levelDatas.TryGetValue(buildingLevel, out data);

                return data;
            }

            return null;
        }


        //资源建筑等级数据
        public CampResourceBuildingData GetResBuildingDataForCurrentLevel(int buildingID)
        { return GetResBuildingData(buildingID, GetBuildingLevel(buildingID)); }

        /// <summary>
        /// Same lookup as GetCampBuildingDataForLevel, against the resource-building table.
        /// </summary>
        public CampResourceBuildingData GetResBuildingData(int buildingID, int buildingLevel)
        {
            Dictionary<int, CampResourceBuildingData> levelDatas = null;
            if (_campResourceBuildingDict.TryGetValue(buildingID, out levelDatas))
            {
                CampResourceBuildingData data = null;
                levelDatas.TryGetValue(buildingLevel, out data);

                return data;
            }

            return null;
        }
        /// <summary>
        /// TryGetValue leaves level at 0 when the id is unknown, so unbuilt buildings report level
        /// 0.
        /// </summary>
        public int GetBuildingLevel(int buildingID) { int level = 0; _buildingLevelDict.TryGetValue(buildingID, out level); return level; }

        //升级
        public bool BuildingUpgradable(int buildingID)
        {
            // Expects the id to exist in the base table, because data.upgradable is read without a
            // null check.
            CampBuildingBaseData data = GetCampBuildingBaseData(buildingID);

            if (data.upgradable == 0)
                return false;//未解锁的建筑

            // Loads the row for the next level. It is null once the building is at its highest
            // level in the table.
            CampBuildingLevelData upgradeLevelData = GetCampBuildingDataForLevel(buildingID, GetBuildingLevel(buildingID) + 1);
            IRoleSystem roleSys = GameLayer.RoleSystem;

           
            //魔法坩埚建筑
            if (buildingID == 12)
            {
                // Building 12 is checked against the alchemy system instead of the building level
                // table. It is upgradable only if a next alchemy level exists and both building
                // resources cover costNum[0] and costNum[1] of the current alchemy level.
                IAlchemySystem alchemy = GameLayer.AlchemySystem;
                int nextId = alchemy.alchemyLv + 1;
                AlchemyLevelData levelData = GameLayer.AlchemySystem.GetAlchemyLevelDataByLv(alchemy.alchemyLv);
                AlchemyLevelData nextData = GameLayer.AlchemySystem.GetAlchemyLevelDataByLv(nextId);
                if (nextData == null)
                {
                    return false;
                }
                if (!(GameLayer.RoleSystem.buildingResCnt >= levelData.costNum[0] && GameLayer.RoleSystem.buildingRes2Cnt >= levelData.costNum[1]))                    
                {
                    return false;
                }

               

                return true;
            }

           

            // Every requirement of the next level must be met. For example, next-level leadership
            // 10 and coin 500 against a player with leadership 12 and coin 400 gives false on
            // coin.
            return upgradeLevelData != null
                && upgradeLevelData.leadership <= roleSys.leaderShip
                && upgradeLevelData.coin <= roleSys.coin
                && upgradeLevelData.crystal <= roleSys.tokenCoin
                && upgradeLevelData.buildingRes <= roleSys.buildingResCnt;

            
        }

        //建筑升级事件
        private void FireBuildingInfoChangedEvent(int buildingID)
        {
            // Listeners receive the id of the building whose level changed.
            if (onBuildingUpgradeEvent != null)
                onBuildingUpgradeEvent(buildingID);
        }
        //获取建筑等级功能参数
        private int GetBuildingParamForCurrentLevel(int buildingId, int funParam)
        {
            // Returns 0 when the building has no rows or no row for its current level, so an
            // unbuilt building at level 0 gives 0 unless the table has a level 0 row.
            int buildingLevel = GetBuildingLevel(buildingId);
            Dictionary<int, CampBuildingLevelData> data = null;

            if (!_campBuildingLevelDict.TryGetValue(buildingId, out data)) return 0;
            if (!data.ContainsKey(buildingLevel)) return 0;

            CampBuildingLevelData level = _campBuildingLevelDict[buildingId][buildingLevel];

            return level.funcParam[funParam];
        }

        //NPC交互数据
        public NpcInteractionData GetNpcInteractionData(int id)
        { return _npcInteractionData.GetData(id) as NpcInteractionData; }

        //资源球数据
        public BallData GetBallData(int id)
        { return _ballData.GetData(id) as BallData; }

        //资源工作
        public void MerWorking(int merId, int buldingId, OnCmdComplete handler)
        {
            // Starts work by a mercenary in a resource building. Local work entries change only
            // when the reply reaches OnMerWork.
            CMD_RESOURCE_MER_WORKCS cs = new CMD_RESOURCE_MER_WORKCS();
            cs.Cmd = command.CMD_RESOURCE_MER_WORK;
            cs.m_nMerID = merId;
            cs.m_nResourceBuildingID = buldingId;

            GameLayer.NetCmdSystem.ExcuteCmd(cs, OnMerWork, handler);
        }
        private void OnMerWork(PackSC packSc)
        {
            // Appends the entries returned by the server without removing older ones, so repeated
            // replies for the same building add more entries.
            CMD_RESOURCE_MER_WORKSC cmd = packSc.scCMD_RESOURCE_MER_WORK;
            foreach (var item in cmd.m_MerWorkData)
            {
                workDataList.Add(item);
            }
        }


        public MercenaryWorkData GetMercenaryWorkData(int id = -1)
        {
            // -1 means "use the currently selected unit", so selectedUnit must hold a building id
            // when this default is used.
            if (id == -1)
                id = selectedUnit;
            // Matches on building id, not mercenary id, and returns the first match or the default
            // value when there is none.
            return workDataList.Find(data => data.m_nBuildId == id);
        }
        public void RemoveWorkData(int buildingId)
        {
            // Removes the first entry for the building, and does nothing when there is no match.
            workDataList.Remove(GetMercenaryWorkData(buildingId));
        }
        public void ErrorDispatcher(command cmd, ErrorCodeDef.CONSTANT errorCode)
        {
            // A network loss or a failed gather re-raises the ball event so the UI can redraw
            // balls whose removal never happened. The two mercenary work errors are shown to the
            // player, and all other codes are ignored here.
            if (errorCode == ErrorCodeDef.CONSTANT.GAME_NETCONNECT
                || errorCode == ErrorCodeDef.CONSTANT.ERROR_RUNEBALL_GATHER)
            {
                FireResBallProduceEvent();
            }
            else if (errorCode == ErrorCodeDef.CONSTANT.ERROR_RESOURCE_MER_WORKING|| 
                errorCode == ErrorCodeDef.CONSTANT.ERROR_RESOURCE_BUILDING_WORK)
            {
                UIManager.ShowCmdError(cmd, errorCode);
            }
        }

        #region Invasion

        public void RequestInvasionDefSet(uint[] newMercenaries, int merCount, OnCmdComplete handler)
        {
            // The count sent is the smaller of the array length and merCount, cast to short. For
            // example, an array of 5 with merCount 3 sends 3.
            var cmd = new CMD_INVASION_DEF_SETCS() { 
                Cmd = command.CMD_INVASION_DEF_SET, m_uMers = newMercenaries, m_uMers_arraylen = (short)Mathf.Min(newMercenaries.Length, merCount) };
            GameLayer.NetCmdSystem.ExcuteCmd(cmd, delegate(PackSC pack)
            {
                // The local team is replaced only after the server accepts the command, and only
                // the entries that were sent are stored.
                ResetInvasionDefSetting(newMercenaries.Take(cmd.m_uMers_arraylen).ToArray());
                // Marks guide step 38 as done after the team is saved.
                GameLayer.GuideSystem.FinishGuiding(38);
            }, handler);
        }

        public void RequestInvasionDefRepair(OnCmdComplete handler)
        {
            var cmd = new CMD_INVASION_DEF_REPAIR_GRIDCS() { Cmd = command.CMD_INVASION_DEF_REPAIR_GRID };
            GameLayer.NetCmdSystem.ExcuteCmd(cmd, delegate(PackSC pack)
            {
                // A successful repair clears local damage to 0 without reading anything from the
                // reply.
                invasionDmgRate = 0;
            }, handler);
        }

        private void ResetInvasionDefSetting(uint[] mercenaries)
        {
            _invasionDefenceMercenaries.Clear();
            // The team is stored as int ids, converted from the uint ids used by the protocol.
            _invasionDefenceMercenaries.AddRange(mercenaries.Select(merId => (int) merId));
        }

        public void FillInvasionTeam(int num)
        {
            Dictionary<int, MercenaryData> mercenaryDict = GameLayer.MercenarySystem.MercenaryDict;
            _invasionDefenceMercenaries.Clear();
            // Replaces the team with every key of the mercenary dictionary, in that dictionary's
            // order.
            _invasionDefenceMercenaries.AddRange(mercenaryDict.Keys);
        }

        public void RequestInvasionRecordReward(uint recordIndex, OnCmdComplete handler)
        {
            var cmd = new CMD_INVASION_GET_DEF_REWARDCS() { 
                Cmd = command.CMD_INVASION_GET_DEF_REWARD, m_nID = recordIndex};

            GameLayer.NetCmdSystem.ExcuteCmd(cmd, delegate(PackSC pack)
            {
                // Finds the record by the id echoed in the reply. First throws if no local record
                // has that id.
                var rec = invasionFightRecords.First(rec1 => rec1.m_nID == pack.scCMD_INVASION_GET_DEF_REWARD.m_nID);
                // Marks the reward as collected on the shared record object, so
                // invasionFightRecords shows it at once.
                rec.m_nRewardGetted = 1;
            }, handler);
        }

        public void ClearInvasionWarning()
        {
            // Does nothing while the warning is off. Otherwise it clears the new flag on every
            // record, not just the defence records that set the warning.
            if (invasionWarning)
            {
                foreach (var rec in invasionFightRecords)
                {
                    rec.m_nNew = 0;
                }
                SetInvasionWarning(false);
            }
        }

        private void SetInvasionWarning(bool warning)
        {
            invasionWarning = warning;
            if (onInvasionWarningChanged != null)
                onInvasionWarningChanged();
        }

        /// <summary>
        /// Reverses uint order so larger times, meaning newer records, sort first. It returns the
        /// sign directly, which avoids the overflow that subtracting two uints could cause.
        /// </summary>
        private class InvFightRecComparer : Comparer<uint>
        {
            public override int Compare(uint x, uint y)
            {
                if (x > y) return -1;
                if (x < y) return 1;
                return 0;
            }
        }

        #endregion

        public int GetBuildingParam(int buildingId, int paramIndex)
        {
            CampBuildingBaseData data = GetCampBuildingBaseData(buildingId);

            // Buildings that cannot be upgraded take parameters from the leadership tier.
            // Upgradable ones take them from their current level. An unknown id gives 0.
            if (data != null)
                return data.upgradable == 0 ? GetBuildingParamForCurrentLeadership(buildingId, paramIndex) : GetBuildingParamForCurrentLevel(buildingId, paramIndex);
            else return 0;
        }

        private int GetBuildingParamForCurrentLeadership(int buildingId, int paramIndex)
        {
            CampBuildingLevelData data = GetBuildingLevelDataForCurrentLeadership(buildingId);

            if (data != null)
            {
                // An index outside funcParam gives 0 instead of throwing.
                if (paramIndex < 0 || paramIndex >= data.funcParam.Length) return 0;
                return data.funcParam[paramIndex];
            }

            return 0;
        }

        public List<CampBuildingLevelData> GetBuildingLevelDatasOrderedByLeadership(int buildingId)
        {
            // Returns the stored sorted list itself. A caller that reorders or edits it changes
            // what GetBuildingLevelDataForCurrentLeadership sees.
            if (_buildingLevelDatasOrderedByLeadership.ContainsKey(buildingId))
                return _buildingLevelDatasOrderedByLeadership[buildingId];

            return null;
        }

        private CampBuildingLevelData GetBuildingLevelDataForCurrentLeadership(int buildingId)
        {
            if (_buildingLevelDatasOrderedByLeadership.ContainsKey(buildingId))
            {
                var list = _buildingLevelDatasOrderedByLeadership[buildingId];
                // The list is ascending by leadership, so FindLast gives the highest tier already
                // reached. For example, with tiers 1, 5 and 10 and leadership 7 the result is tier
                // 5. Leadership below every tier gives null.
                CampBuildingLevelData data = list.FindLast(d => d.leadership <= GameLayer.RoleSystem.leaderShip);
                return data;
            }
        
            return null;
        }

        // Invasion
        public void InsertInvasionRecord(InvFightRec rec)
        {
            // Adds by time into the newest-first list. Adding a second record with an existing
            // time throws.
            _invasionFightRecords.Add(rec.m_uTime, rec);
        }

        public void InvasionBattleReplay(InvFightRec rec)
        {
            GameLayer.BattleSystem.CouldBeShare = true;
            // Replays the stored fight by its context id under the player's guid, with context
            // type 10 and both trailing flags off. The replay is marked as shareable first.
            GameLayer.BattleSystem.ReplayBattleWithContextId(GameLayer.RoleSystem.guid, 10, rec.m_uReplayContextId, false, false);
        }
    }
}

/// <summary>
/// A resource ball from the server plus the position where the client placed it. initPos tells
/// whether pos has been set yet.
/// </summary>
public class ResBall
{
    public BallInfo ball;
    public bool initPos;
    public Vector3 pos;

    /// <summary>
    /// Starts without a position: pos is zero and initPos is false until a setter runs.
    /// </summary>
    public ResBall(BallInfo ball)
    {
        this.ball = ball;
        this.initPos = false;
        this.pos = Vector3.zero;
    }

    /// <summary>
    /// Replaces the ball data and places it in one step, marking the position as set.
    /// </summary>
    public void SetBall(BallInfo ball, Vector3 pos)
    {
        this.ball = ball;
        this.pos = pos;
        this.initPos = true;
    }

    /// <summary>
    /// Moves the ball and marks its position as set, keeping the same ball data.
    /// </summary>
    public void SetBallPosition(Vector3 pos)
    {
        this.pos = pos;
        this.initPos = true;
    }
}


public static class InvasionDmgLevelExtension
{
    /// <summary>
    /// Maps damage to a tier: up to 20 is Light, 21 to 40 is Mid, and above 40 is Heavy. For
    /// example, 35 gives Mid, and negative values give Light.
    /// </summary>
    public static InvasionDmgLevel CheckDmgLevel(int dmg)
    {
        if (dmg <= 20) return InvasionDmgLevel.Light;
        if (dmg > 20 && dmg <= 40) return InvasionDmgLevel.Mid;
        return InvasionDmgLevel.Heavy;
    }

    /// <summary>
    /// Repair cost is the configured value for the damage tier. For example, damage 50 reads the
    /// third repair setting.
    /// </summary>
    public static int ResRequiredToRepair(this int dmg)
    {
        InvasionDmgLevel level = CheckDmgLevel(dmg);
        if (level == InvasionDmgLevel.Light) return GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_INVASION_REPAIR_1);
        if (level == InvasionDmgLevel.Mid) return GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_INVASION_REPAIR_2);
        if (level == InvasionDmgLevel.Heavy) return GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_INVASION_REPAIR_3);
        return 0;
    }

    /// <summary>
    /// Same tier lookup as ResRequiredToRepair, reading the configured resource loss for that tier
    /// instead.
    /// </summary>
    public static int ResPercentageLostForDmg(this int dmg)
    {
        InvasionDmgLevel level = CheckDmgLevel(dmg);
        if (level == InvasionDmgLevel.Light) return GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_INVASION_MAX_RS_1);
        if (level == InvasionDmgLevel.Mid) return GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_INVASION_MAX_RS_2);
        if (level == InvasionDmgLevel.Heavy) return GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_INVASION_MAX_RS_3);
        return 0;
    }

    /// <summary>
    /// Splits 10000 across team slots. Slot 0 gets RS_GET_12, slot 1 gets RS_GET_13 and the last
    /// slot gets the rest, so the shares add up to 10000 for any positive count. For example, with
    /// count 3: slot 0 gets GET_12, slot 1 gets GET_13, and slot 2 gets 10000 minus both. With
    /// count 1, slot 0 gets 10000. Other middle slots and any index at or beyond count get 0.
    /// </summary>
    public static int ResPercentageForTeamIndex(this int index, int count)
    {
        int percentage = 0;
        if (index < count)
        {
            if (index == count - 1)
            {
                int calc = 0;
                if (index > 0) calc += GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_INVASION_RS_GET_12);
                if (index > 1) calc += GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_INVASION_RS_GET_13);
                percentage = 10000 - calc;
            }
            else if (index == 0) percentage = GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_INVASION_RS_GET_12);
            else if (index == 1) percentage = GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_INVASION_RS_GET_13);
        }

        return percentage;
    }
}
