/*
 * Keeps the client-side state of the world map. Static tables for mainlands, areas, levels,
 * patrols and doodads load at construction, and per-mainland dictionaries of dynamic level state
 * are built from the server's map sync. OnSyncMapInfo rebuilds all of it: levels, enemy names, the
 * capped lost-resource record and the inspected list, then the captured list, and finally hands
 * resource data to the resource system. Afterwards, UpdateMapLevels and the invasion handlers
 * patch single levels through InsertDynamicMapLevelData. Update ticks at least 60 seconds apart
 * once a sync has happened, settles captured resource levels whose enemy time has passed, and asks
 * the server which of them were lost. Listeners hear about single levels through onLevelInfoChaned
 * and about the whole map through onMapInfoChanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CProto;
using System;
using Assets.Core.DataManager;
using Assets.Core.Helper;
using Assets.GameLogic.Data;

namespace _Map
{
    public class MapSystem : IDisposable,_ErrorDispatcher.IErrorDispatcher,IMapSystem
    {
        /// <summary>
        /// Invoked with a level ID whenever one level's dynamic data is created, replaced or
        /// updated; a null value means nobody is listening and the call is skipped.
        /// </summary>
        public Action<int> onLevelInfoChaned
        {
            get;
            set;
        }

        /// <summary>
        /// Raised after whole-map changes: a sync, a batch of level updates, a mainland switch, an
        /// inspection, or a network-connect error.
        /// </summary>
        public Action onMapInfoChanged
        {
            get;
            set;
        }

        // 单位切换聚焦
        public MapFocusType focus
        {
            get;
            set;
        }

        // 是否在主大陆
        private bool _mainlandShowing = false;


        public int LinkToPointID { get; set; }

        /// <summary>
        /// The setter raises onMapInfoChanged even when the assigned value equals the current one.
        /// </summary>
        public bool mainlandShowing
        {
            get
            {
                return _mainlandShowing;
            }

            set
            {
                _mainlandShowing = value;
                FireMapInfoChangedEvent();
            }
        }

        private int _curMainlandID = 0;

        /// <summary>
        /// availableMainLevel looks this ID up in _availMainLevelDict, so switching mainlands
        /// changes what it returns.
        /// </summary>
        public int currentMainlandID
        {
            get
            {
                return _curMainlandID;
            }

            set
            {
                _curMainlandID = value;
                FireMapInfoChangedEvent();
            }
        }

        /// <summary>
        /// Maps a mainland ID to the ID of its type 0 level whose m_bAvail is 1. When several
        /// qualify during a sync, the last one in list order wins.
        /// </summary>
        private IDictionary<int, int> _availMainLevelDict = new Dictionary<int, int>();

        /// <summary>
        /// Set by Update when a 60-second tick arrives while updates are blocked, so the tick is
        /// replayed once they are unblocked.
        /// </summary>
        private bool _updateLater = false;
        /// <summary>
        /// When a tick was deferred and updates are blocked, the assigned value is discarded and
        /// UpdateResLevels runs at once. _allowUpdate is then set back by UpdateResLevels (nothing
        /// expired) or by UpdateInfo (server replied), not by this setter. In every case the
        /// deferred flag is cleared.
        /// </summary>
        public bool allowUpdate
        {
            get
            {
                return _allowUpdate;
            }
            set
            {
                if (_updateLater && !_allowUpdate)
                {
                    UpdateResLevels();
                }
                else
                {
                    _allowUpdate = value;
                }
                _updateLater = false;
            }
        }

        /// <summary>
        /// Stays 0 until the first sync completes, and Update does nothing while it is 0.
        /// </summary>
        private float _lastUpdateTime = 0;

        public List<int> resourceLevelListCaptured
        {
            get
            {
                return _resourceLevelCapturedList;
            }
        }

        /// <summary>
        /// IDs of resource levels whose status is RESLEVEL_FORTIFIED, meaning held by the player.
        /// FindResLevels rebuilds it at sync; UpdateMapLevels and UpdateResLevels edit it.
        /// </summary>
        private List<int> _resourceLevelCapturedList = new List<int>();

        public List<LostResLevel> allLostResourceLevelList
        {
            get
            {
                return _resourceLevelLostList;
            }
        }
        /// <summary>
        /// Loss events in arrival order, capped at 50 by FIFOResLevelLostList. A level appears once
        /// per time it was lost.
        /// </summary>
        private List<LostResLevel> _resourceLevelLostList = new List<LostResLevel>();

        public List<int> lostResLevelsInspected
        {
            get
            {
                return _resLevelsLostInspected;
            }
        }

        /// <summary>
        /// A multiset of level IDs paired with the lost list: a level counts as unread while it
        /// occurs more often in the lost list than here. It is persisted per role as a
        /// colon-separated string.
        /// </summary>
        private List<int> _resLevelsLostInspected = new List<int>();

        /// <summary>
        /// Captured resource levels whose enemy time has passed, waiting for the server to report
        /// them. An entry leaves when UpdateMapLevels sees that level contested, or when a sync
        /// clears the list.
        /// </summary>
        private List<DynamicResMapLevelData> _outOfDateList = new List<DynamicResMapLevelData>();

        // 标记地图数据是否有变化
        public bool availLevelChanged
        {
            get;
            set;
        }

        /// <summary>
        /// Returns 0 when no mainland is showing or the current mainland has no recorded available
        /// main level.
        /// </summary>
        public int availableMainLevel
        {
            get
            {
                if (mainlandShowing)
                {
                    int level = 0;
                    _availMainLevelDict.TryGetValue(currentMainlandID, out level);
                    return level;
                }
                return 0;
            }
        }

        // 标记地图数据是否有变化
        public bool levelStarChanged
        {
            get;
            set;
        }

        public int preStar
        {
            get;
            set;
        }

        public bool shouldShowFirstHard
        {
            get;
            set;
        }

        public bool shouldShowFirstPatrol
        {
            get;
            set;
        }

        public bool doodadShouldDissmis
        {
            get;
            set;
        }

        /// <summary>
        /// Static tables, loaded once in the constructor and queried by ID through the Get...ByID
        /// methods.
        /// </summary>
        private DataManager<MapMainlandData> _mapMainlandData = new DataManager<MapMainlandData>();

        private DataManager<MapAreaData> _mapAreaData = new DataManager<MapAreaData>();
        private DataManager<MapLevelData> _mapLevelData = new DataManager<MapLevelData>();
        private DataManager<PatrolData> _mapPatrolData = new DataManager<PatrolData>();
        private DataManager<MapDoodadData> _mapDoodadData = new DataManager<MapDoodadData>();

        public DataManager<MapLevelData> mapLevelDataMgr { get { return _mapLevelData; } }
        /// <summary>
        /// Mainland ID to (level ID to dynamic level data). Lookups by level alone, such as
        /// GetDynamicMapLevel, scan every mainland and take the first hit.
        /// </summary>
        private Dictionary<int, Dictionary<int, DynamicMapLevelData>> _mainlandLevelsDict = new Dictionary<int, Dictionary<int, DynamicMapLevelData>>();
        /// <summary>
        /// Enemy display names keyed by player guid. A name that converts to empty is stored as the
        /// guid's decimal string.
        /// </summary>
        private IDictionary<uint, string> _enemyNameDict = new Dictionary<uint, string>();

        private bool _allowUpdate = true;


        public MapSystem()
        {
            // Registering here routes command errors to ErrorDispatcher for the object's whole
            // lifetime.
            GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);

            _mapMainlandData.Load("Data/MapMainlandData");
            _mapAreaData.Load("Data/MapAreaData");
            _mapLevelData.Load("Data/MapLevelData");
            _mapPatrolData.Load("Data/PatrolData");
            _mapDoodadData.Load("Data/MapDoodadData");

            // -1 marks that no link point is set.
            LinkToPointID = -1;
        }

        public void Dispose()
        {
        }

        public void InitSystem(RoleSyncData data)
        {
            // The role data is not used. The map fills in only when the OnSyncMapInfo callback
            // runs, so queries made before then find no dynamic levels.
            RequestSyncMapInfo();
        }

        ///<summary>
        ///数据结构转换
        ///</summary>
        private void InitMainlandStruct(MapMainlandStruct[] mainlands)
        {
            // 清除地图保存的地图数据
            foreach (Dictionary<int, DynamicMapLevelData> mainlandDict in _mainlandLevelsDict.Values)
            {
                // The inner dictionaries are emptied before being dropped, so any caller still
                // holding one from GetDynLevelDictForMainland sees it become empty.
                mainlandDict.Clear();
            }
            _mainlandLevelsDict.Clear();

            // 重新设置地图
            foreach (MapMainlandStruct mainland in mainlands)
            {
                Dictionary<int, DynamicMapLevelData> dynMainlandLevelsDict = new Dictionary<int, DynamicMapLevelData>();
                // 1、提取主城信息
                int mainlandID = mainland.m_nMainlandID;
                // Dictionary.Add throws ArgumentException if the sync lists the same mainland ID
                // twice.
                _mainlandLevelsDict.Add(mainlandID, dynMainlandLevelsDict);
                // 2、注册资源等级动态数据
                foreach (MapLevelPoint dynResMapLevel in mainland.m_rgResourceMapLevels)
                {
                    DynamicResMapLevelData dynLevelData = new DynamicResMapLevelData(dynResMapLevel);
                    // The resource, common and invasion lists share one dictionary, so the same
                    // level ID appearing twice in this mainland makes Add throw.
                    dynMainlandLevelsDict.Add(dynResMapLevel.m_nLevelID, dynLevelData);

                    FireLevelInfoChangedEvent(dynResMapLevel.m_nLevelID);
                }
                // 3、注册通用地图等级动态数据
                foreach (CommonMapLevelPoint dynCommMapLevel in mainland.m_rgCommonMapLevels)
                {
                    DynamicMainMapLevelData dynLevelData = new DynamicMainMapLevelData(dynCommMapLevel);
                    int mapLevelId = dynCommMapLevel.m_nLevelID;
                    dynMainlandLevelsDict.Add(mapLevelId, dynLevelData);
                    MapLevelData mapLevelData = GetLevelDataByID(dynCommMapLevel.m_nLevelID);
                    // Only type 0 (main) levels marked available are recorded as the mainland's
                    // current main level.
                    if (mapLevelData.type == 0 && dynCommMapLevel.m_bAvail == 1)
                    {
                        _availMainLevelDict[mainland.m_nMainlandID] = dynCommMapLevel.m_nLevelID;
                    }

                    FireLevelInfoChangedEvent(dynCommMapLevel.m_nLevelID);
                    // client handle tactic and boss tower
                    bool needHandle = NeedHandleTacticAndBossTower(mapLevelId);
                    if (needHandle)
                    {
                        int branchLevelId = GameLayer.MapSystem.GetLevelDataByID(mapLevelId).postLevel[1];

                        // The client builds the branch entry itself only when the server did not
                        // already send that branch for this mainland.
                        bool flag = BranchLevelExistInMainLandLevel(mainlandID, branchLevelId);

                        if (!flag)
                        {
                            HandleTacticAndBossTowerByClient(dynMainlandLevelsDict, mainlandID, mapLevelId, dynCommMapLevel.m_bAvail);
                        }
                    }
                }
                // 4、注册侵略地图等级动态数据
                foreach (InvLevelSimpleInfo invLevel in mainland.m_stInvLevels)
                {
                    // Invasion levels take their ID from the constructed object rather than from
                    // the network struct.
                    DynamicInvasionMapLevelData dynLevelData = new DynamicInvasionMapLevelData(invLevel);
                    dynMainlandLevelsDict.Add(dynLevelData.m_nLevelID, dynLevelData);

                    FireLevelInfoChangedEvent(dynLevelData.m_nLevelID);
                }
            }
        }

        private bool NeedHandleTacticAndBossTower(int levelId)
        {
            // Preconditions: the level must exist in the table and postLevel must have at least
            // two entries, because index 1 is read below.
            MapLevelData mapLevelData = GameLayer.MapSystem.GetLevelDataByID(levelId);
            bool needHandle = false;

            //战术关不需要
            bool isTactic = mapLevelData.type == 1 && mapLevelData.subtype == 12;
            if( isTactic )
            {
                return needHandle;
            }

            //boss塔不需要
            bool isBossTowe = mapLevelData.type == 1 && mapLevelData.subtype == 13;
            if( isBossTowe )
            {
                return needHandle;
            }

            //存在分支关卡，且分支关卡是战术关或boss塔的主城关打通后需要客户端特殊处理
            bool hasBanchLevel = mapLevelData.postLevel[1] != 0;
            if( hasBanchLevel )
            {
                MapLevelData banchMapLevelData = GameLayer.MapSystem.GetLevelDataByID(mapLevelData.postLevel[1]);
                // A branch ID that is missing from the level table yields false instead of
                // throwing.
                if( banchMapLevelData == null)
                {
                    return needHandle;
                }

                return (banchMapLevelData.type == 1 && banchMapLevelData.subtype == 12) ||
                    (banchMapLevelData.type == 1 && banchMapLevelData.subtype == 13);
            }

            return needHandle;
        }

        private bool BranchLevelExistInMainLandLevel(int mainLandId, int branchLevelId)
        {
            // The indexer throws KeyNotFoundException for an unknown mainland. InitMainlandStruct
            // only calls this after adding the mainland.
            Dictionary<int, DynamicMapLevelData> mainLandMapLevels = _mainlandLevelsDict[mainLandId];
            bool isExist = mainLandMapLevels.ContainsKey(branchLevelId);
            return isExist;
        }

        /// <summary>
        /// Creates the client-side entry for a tactic or boss-tower branch from the static table,
        /// using availability derived from the parent main level.
        /// </summary>
        private void HandleTacticAndBossTowerByClient(Dictionary<int, DynamicMapLevelData> dic,int mainLandId,int levelId,byte available)
        {
            MapLevelData mapLevelData = GameLayer.MapSystem.GetLevelDataByID(levelId);
            int branchLevelId = mapLevelData.postLevel[1];
            MapLevelData branchMapLevelData = GameLayer.MapSystem.GetLevelDataByID(branchLevelId);

            // Lowers the parent's availability by one but never below zero. Example: a parent
            // m_bAvail of 2 gives the branch 1, 1 gives 0, and 0 stays 0.
            available = available == 0 ? available : (byte)(available - 1);
            DynamicBranchTowerAndTacticMapLevelData dynLevelData = new DynamicBranchTowerAndTacticMapLevelData(branchMapLevelData, available);
            // Add throws if the branch ID is already in this mainland; the caller checks
            // BranchLevelExistInMainLandLevel first.
            dic.Add(branchLevelId, dynLevelData);

            FireLevelInfoChangedEvent(branchLevelId);

        }



        /// <summary>
        /// 根据ID获取地图大陆数据
        /// </summary>
        /// <param name="id">大陆Id</param>
        /// <returns></returns>
        public MapMainlandData GetMainlandDataByID(int id)
        {
            // The as-cast yields null when the stored object is not a MapMainlandData. The same
            // holds for the other table getters below.
            return _mapMainlandData.GetData(id) as MapMainlandData;
        }

        /// <summary>
        /// 根据ID获取地图区域数据
        /// </summary>
        /// <param name="id">区域Id</param>
        /// <returns></returns>
        public MapAreaData GetAreaDataByID(int id)
        {
            return _mapAreaData.GetData(id) as MapAreaData;
        }

        /// <summary>
        /// 根据ID获取地图关卡数据
        /// </summary>
        /// <param name="id">关卡Id</param>
        /// <returns></returns>
        public MapLevelData GetLevelDataByID(int id)
        {
            return _mapLevelData.GetData(id) as MapLevelData;
        }

        /// <summary>
        /// 根据ID获取地图巡逻数据
        /// </summary>
        /// <param name="id">巡逻Id</param>
        /// <returns></returns>
        public PatrolData GetPatrolDataByID(int id)
        {
            return _mapPatrolData.GetData(id) as PatrolData;
        }

        /// <summary>
        /// 根据ID获取地图装饰物件数据
        /// </summary>
        /// <param name="id">装饰物件Id</param>
        /// <returns></returns>
        public MapDoodadData GetDoodadData(int id)
        {
            return _mapDoodadData.GetData(id) as MapDoodadData;
        }

        public string QueryEnemyName(uint guid)
        {
            string resultStr = string.Empty;
            // On a miss, TryGetValue sets the out value to default, so an unknown guid returns
            // null, not the empty string assigned above.
            _enemyNameDict.TryGetValue(guid, out resultStr);
            return resultStr;
        }

        /// <summary>
        /// Compares total counts only. Example: 5 loss records and 3 inspections mean unread losses
        /// exist, whichever levels they belong to.
        /// </summary>
        public bool isThereResLevelLost()
        {
            return allLostResourceLevelList.Count > lostResLevelsInspected.Count;
        }

        public bool isThereResLevelLostInMainland(int mainlandID)
        {
            int lostLevelsCountInMainland = 0;
            int totalLostLevelsCount = 0;
            // For each level of the mainland, adds its loss records to the first counter and its
            // inspections to the second. Example: level 7 lost twice and inspected once gives 2 >
            // 1, so the result is true.
            foreach (int level in GetMainlandDataByID(mainlandID).level)
            {
                lostLevelsCountInMainland += allLostResourceLevelList.Count(lost => lost.levelID == level);
                totalLostLevelsCount += lostResLevelsInspected.Count(lost => lost == level);
            }
            return lostLevelsCountInMainland > totalLostLevelsCount;
        }

        /// <summary>
        /// Adds one inspection only while that level has fewer inspections than losses, so a
        /// level's inspection count never exceeds its loss count. Example: lost twice and inspected
        /// once, it can be inspected once more. Each accepted inspection is saved and notifies
        /// listeners.
        /// </summary>
        public void InspectLostResLevel(int levelID)
        {
            int lostTimes = allLostResourceLevelList.Count(lost => lost.levelID == levelID);
            int inspectedTimes = lostResLevelsInspected.Count(lost => lost == levelID);
            if (inspectedTimes < lostTimes)
            {
                _resLevelsLostInspected.Add(levelID);
                SaveResLevelsLostInspected();
                FireMapInfoChangedEvent();
            }
        }

        public List<int> GetCapturedLevelList(int buildingID)
        {
            List<int> capturedLevels = new List<int>();
            IMapSystem mapSystem = GameLayer.MapSystem;

            // Maps the building to the resource-level subtype it draws from, then keeps the
            // captured levels of that subtype.
            int subType = GameLayer.ResourceSystem.ResBuildingToResLevelType(buildingID);
            foreach (int levelID in resourceLevelListCaptured)
            {
                MapLevelData levelData = mapSystem.GetLevelDataByID(levelID);
                if (levelData.subtype == subType)
                {
                    capturedLevels.Add(levelID);
                }
            }

            return capturedLevels;
        }

        public void Update()
        {
            // Time.realtimeSinceStartup is unaffected by Time.timeScale. Example: a sync at 100 s
            // gives the first tick at 160 s or later. Each tick restarts the 60 s window from its
            // own time.
            if (_lastUpdateTime > 0f)
            {
                float time = Time.realtimeSinceStartup;
                if (_lastUpdateTime + 60.0f <= time)
                {
                    _lastUpdateTime = time;
                    if (allowUpdate)
                    {
                        UpdateResLevels();
                    }
                    else
                    {
                        // The tick is remembered and replayed when allowUpdate is next assigned.
                        _updateLater = true;
                    }
                }
            }
        }

        public void UpdateResLevels()
        {
            // With no resource building built, nothing is settled and the update flags are left as
            // they are.
            if (!GameLayer.ResourceSystem.isAnyResBuildingBuilt())
            {
                return;
            }

            ulong serverTime = GameLayer.RoleSystem.serverTime;
            //收集未被达到的资源矿，server将会重置为可开采的
            foreach (int levelID in _resourceLevelCapturedList)
            {
                DynamicResMapLevelData resLevelData = GetDynamicMapLevel(levelID) as DynamicResMapLevelData;
                // A captured level whose m_enemyTime is earlier than the server time has expired
                // and is queued for settlement and a server check.
                if (resLevelData.m_enemyTime < serverTime)
                {
                    _outOfDateList.Add(resLevelData);
                }
            }
            // Removal happens in a second loop because changing _resourceLevelCapturedList while a
            // foreach enumerates it would throw InvalidOperationException.
            foreach (DynamicResMapLevelData resLevelData in _outOfDateList)
            {
                _resourceLevelCapturedList.Remove(resLevelData.m_nLevelID);
            }

            // _outOfDateList is not cleared here, so it can still hold levels from earlier ticks
            // that the server has not yet reported as contested.
            GameLayer.ResourceSystem.SettleResources(_outOfDateList);

            // When something expired, the flags are reset only after UpdateInfo gets the server
            // reply. Otherwise they are reset at once.
            if (_outOfDateList.Count > 0)
            {
                AsyncExtensions.Start(UpdateInfo());

                FireMapInfoChangedEvent();
            }
            else
            {
                _allowUpdate = true;
                _updateLater = false;
            }
        }

        /// <summary>
        /// Coroutine: it yields until the network command completes, then passes the server's list
        /// of lost levels to UpdateMapLevels. That marks them contested and moves them from
        /// _outOfDateList into the lost record.
        /// </summary>
        private IEnumerator<IAsync> UpdateInfo()
        {
            CProto.CMD_MAP_RES_LEVEL_UPDATECS cmd = new CMD_MAP_RES_LEVEL_UPDATECS();
            cmd.Cmd = CProto.command.CMD_MAP_RES_LEVEL_UPDATE;

            var async = GameLayer.NetCmdSystem.ExecuteAsync(cmd);
            yield return async;

            CProto.CMD_MAP_RES_LEVEL_UPDATESC cmdSC = async.Result.scCMD_MAP_RES_LEVEL_UPDATE;

            UpdateMapLevels(cmdSC.m_rgResLevelLost);

            _allowUpdate = true;
            _updateLater = false;
        }

        private void FindResLevels()
        {
            // Rebuilds the captured list from scratch using the fortified status of every resource
            // level in every mainland.
            _resourceLevelCapturedList.Clear();
            foreach (var mainlandDict in _mainlandLevelsDict.Values)
            {
                foreach (DynamicResMapLevelData dynamicMapLevel in mainlandDict.Values.OfType<DynamicResMapLevelData>())
                {
                    if (dynamicMapLevel.m_bResStatus == (int)CProto.CONSTANT.RESLEVEL_FORTIFIED)
                    {
                        _resourceLevelCapturedList.Add(dynamicMapLevel.m_nLevelID);
                    }
                }
            }
        }

        private void FIFOResLevelLostList(int levelID, uint enemyGUID)
        {
            // Keeps at most 50 records. Dropping the oldest also removes one matching inspection
            // (List.Remove takes the first occurrence), so losses and inspections stay paired.
            // Example: with 50 records, a new loss drops record 0, and if its level had an
            // inspection, one inspection is removed and saved.
            while (_resourceLevelLostList.Count >= 50)
            {
                if (_resLevelsLostInspected.Remove(_resourceLevelLostList[0].levelID))
                {
                    SaveResLevelsLostInspected();
                }
                _resourceLevelLostList.RemoveAt(0);
            }
            _resourceLevelLostList.Add(new LostResLevel(levelID, enemyGUID));
        }


        private void LoadResLevelsLostInspected()
        {
            _resLevelsLostInspected.Clear();
            string inspectedString = LocalConfig.GetStringForRole("lostlevelsinspected", string.Empty);
            if (!string.IsNullOrEmpty(inspectedString))
            {
                // Pieces that fail int.TryParse are skipped silently.
                string[] levelIDStringArray = inspectedString.Split(':');
                foreach (string levelIDString in levelIDStringArray)
                {
                    int levelID = 0;
                    if (int.TryParse(levelIDString, out levelID))
                    {
                        _resLevelsLostInspected.Add(levelID);
                    }
                }
            }
        }

        private void SaveResLevelsLostInspected()
        {
            // Example: inspected [3, 7, 7] is saved as "3:7:7". An empty list is saved as the
            // empty string.
            StringBuilder sBuilder = new StringBuilder();
            if (_resLevelsLostInspected.Count > 0)
            {
                int sizeMinusOne = _resLevelsLostInspected.Count - 1;
                for (int i = 0; i < sizeMinusOne; i++)
                {
                    sBuilder.Append(_resLevelsLostInspected[i]).Append(":");
                }
                sBuilder.Append(_resLevelsLostInspected[sizeMinusOne]);
            }
            else
            {
                sBuilder.Append(string.Empty);
            }
            LocalConfig.SetStringForRole("lostlevelsinspected", sBuilder.ToString());
        }

        public MapMainlandData GetMainlandDataLevelBelongsTo(int levelID)
        {
            // Linear scan over every mainland's level array. The first mainland listing the level
            // wins, and null means no mainland lists it.
            foreach (MapMainlandData mainlandData in _mapMainlandData.Data.Values)
            {
                foreach (int id in mainlandData.level)
                {
                    if (id == levelID)
                    {
                        return mainlandData;
                    }
                }
            }
            return null;
        }

        public bool IsTheLevelVisible(int levelID)
        {
            // A level counts as visible when any mainland holds dynamic data for it, meaning the
            // server has sent it or the client built it as a branch.
            return GetDynamicMapLevel(levelID) != null;
        }

        public int GetNumOfVisibleResLevel()
        {
            int res = _mainlandLevelsDict.Values.Sum(mainlandDict => mainlandDict.Values.OfType<DynamicResMapLevelData>().Count());
            return res;
        }

        public int GetNumOfVisibleResLevelForMainLand(int mainlandID)
        {
            int num = 0;
            if (_mainlandLevelsDict.ContainsKey(mainlandID))
            {
                num = _mainlandLevelsDict[mainlandID].Values.OfType<DynamicResMapLevelData>().Count();
            }
            return num;
        }

        public bool IsInvasionLevelOpen(out DynamicMapLevelData levelData)
        {
            DynamicMapLevelData result = null;
            bool hasInvasionLevel = false;
            // break leaves only the inner loop, so the outer loop goes on. The result is the first
            // invasion level of the last mainland that contains one.
            foreach (var dict in _mainlandLevelsDict.Values)
            {
                foreach (var mapdata in dict.Values)
                {
                    if (mapdata is DynamicInvasionMapLevelData)
                    {
                        hasInvasionLevel = true;
                        result = mapdata;
                        break;
                    }
                }
            }
            levelData = result;
            return hasInvasionLevel;
        }

        public DynamicMapLevelData GetDynamicMapLevel(int levelID)
        {
            // Mainlands are scanned in dictionary enumeration order, and the first one containing
            // the level ID wins.
            foreach (Dictionary<int, DynamicMapLevelData> mainlandDict in _mainlandLevelsDict.Values)
            {
                if (mainlandDict.ContainsKey(levelID))
                {
                    return mainlandDict[levelID];
                }
            }
            return null;
        }

        public Dictionary<int, DynamicMapLevelData> GetDynLevelDictForMainland(int mainlandID)
        {
            Dictionary<int, DynamicMapLevelData> dict;
            // Returns null for a mainland that has no dynamic entries, because TryGetValue outputs
            // default on a miss.
            _mainlandLevelsDict.TryGetValue(mainlandID, out dict);
            return dict;
        }


        ///<summary>
        ///更新单个动态地图
        ///</summary>
        public void UpdateMapLevels(params CProto.MapLevelPoint[] levelsToUpdate)
        {
            foreach (MapLevelPoint mapLevel in levelsToUpdate)
            {
                int mainlandID = 0;
                MapLevelData levelData = GetLevelDataByID(mapLevel.m_nLevelID);
                DynamicMapLevelData dynMapLevelData = null;
                // Type 0, or subtype 12 of any type, is stored as main-level data, and other type
                // 1 levels as resource data. Any other level is skipped with no event. A type 1,
                // subtype 12 level still goes through the resource-status block below, because
                // that block checks only the type.
                if (levelData.type == 0 || levelData.subtype == 12)
                {
                    dynMapLevelData = new DynamicMainMapLevelData(mapLevel);
                }
                else if (levelData.type == 1)
                {
                    dynMapLevelData = new DynamicResMapLevelData(mapLevel);
                }
                else
                {
                    continue;
                }
                // Replaces the existing entry wherever it lives, or adds it to the mainland that
                // lists it in the static table. mainlandID stays 0 if no mainland lists it.
                InsertDynamicMapLevelData(dynMapLevelData, ref mainlandID);

                // 资源等级保存
                if (levelData.type == 1)
                {
                    // Fortified means captured by the player. The Contains check keeps each level
                    // in the list at most once.
                    if (mapLevel.m_bResStatus == (int)CProto.CONSTANT.RESLEVEL_FORTIFIED)
                    {
                        if (!_resourceLevelCapturedList.Contains(mapLevel.m_nLevelID))
                        {
                            _resourceLevelCapturedList.Add(mapLevel.m_nLevelID);
                        }
                    }
                    else if (mapLevel.m_bResStatus == (int)CProto.CONSTANT.RESLEVEL_CONTESTING) // 被敌军占领
                    {
                        // A contested level counts as a new loss only if it was captured or
                        // waiting in _outOfDateList. Updates for levels the player never held
                        // leave the lost record alone.
                        int indexOutOfDate = _outOfDateList.FindIndex(point => point.m_nLevelID == mapLevel.m_nLevelID);
                        if (_resourceLevelCapturedList.Remove(mapLevel.m_nLevelID) || indexOutOfDate != -1)
                        {
                            string enemyName = DRAVEVANHelper.ConvertToString(mapLevel.m_enemyName);
                            if (string.IsNullOrEmpty(enemyName))
                            {
                                enemyName = mapLevel.m_enemyGuid.ToString();
                            }
                            _enemyNameDict[mapLevel.m_enemyGuid] = enemyName;
                            // The record goes through the FIFO, so the 50-entry cap and the
                            // pairing with inspections hold here as well.
                            FIFOResLevelLostList(mapLevel.m_nLevelID, mapLevel.m_enemyGuid);
                            if (indexOutOfDate != -1)
                            {
                                _outOfDateList.RemoveAt(indexOutOfDate);
                            }
                        }
                    }
                }
                else if (levelData.type == 0 && mapLevel.m_bAvail == 1)
                {
                    // If the insert found no mainland, mainlandID is 0 and the entry is stored
                    // under key 0.
                    _availMainLevelDict[mainlandID] = mapLevel.m_nLevelID;
                }

                FireLevelInfoChangedEvent(mapLevel.m_nLevelID);
            }

            // A single map-wide event is raised after the whole batch, even if every level was
            // skipped.
            FireMapInfoChangedEvent();
        }

        public void RequestSyncMapInfo()
        {
            CProto.CMD_MAP_SYNC_INFOCS cmd = new CProto.CMD_MAP_SYNC_INFOCS();
            cmd.Cmd = CProto.command.CMD_MAP_SYNC_INFO;

            // OnSyncMapInfo runs when the response arrives; until then the previous map state
            // stays in place.
            GameLayer.NetCmdSystem.ExcuteCmd(cmd, OnSyncMapInfo);

        }

        /// <summary>
        /// The map sync carries every mainland, so the world map uses the same command.
        /// </summary>
        public void RequestSyncWorldMap(OnCmdComplete handler)
        {
            CProto.CMD_MAP_SYNC_INFOCS cmd = new CProto.CMD_MAP_SYNC_INFOCS();
            cmd.Cmd = CProto.command.CMD_MAP_SYNC_INFO;

            GameLayer.NetCmdSystem.ExcuteCmd(cmd, OnSyncMapInfo, handler);
        }

        private void OnSyncMapInfo(CProto.PackSC pack)
        {
            // Processing order matters: levels first, then names, then the lost record, then
            // inspections, which are paired with that record, then captured levels, which need the
            // levels.
            CMD_MAP_SYNC_INFOSC cmdSC = pack.scCMD_MAP_SYNC_INFO;

            string str1 = "";
            foreach(var item in cmdSC.m_stMapData.m_rgMainlandStruct[0].m_rgCommonMapLevels ){
                str1 += "|"+item.m_nLevelID;
            }

            // 1、转换结构体
            InitMainlandStruct(cmdSC.m_stMapData.m_rgMainlandStruct);

            _enemyNameDict.Clear();
            foreach (RoleName data in cmdSC.m_stMapData.m_rgEnemyNames)
            {
                // A guid of 0 marks a deleted player, so no name entry is kept for it.
                if (data.m_nGuid != 0) // 如果guid为0，意味着那个玩家已经被删除了
                {
                    string nameStr = DRAVEVANHelper.ConvertToString(data.m_rgName);
                    if (string.IsNullOrEmpty(nameStr))
                    {
                        nameStr = data.m_nGuid.ToString();
                    }
                    _enemyNameDict[data.m_nGuid] = nameStr;
                }
            }

            // The lost record is rebuilt through the FIFO, so an oversized server history keeps
            // only its newest 50 entries.
            _resourceLevelLostList.Clear();
            foreach (LostResLevelData levelData in cmdSC.m_stMapData.m_rgResLevelLostRec)
            {
                FIFOResLevelLostList(levelData.m_nLevelID, levelData.m_nEnemyGuid);
            }

            // With no saved key for this role, every loss currently on record is marked inspected,
            // so losses that existed before the first sync do not show as new.
            if (LocalConfig.HasKeyForRole("lostlevelsinspected"))
            {
                LoadResLevelsLostInspected();
            }
            else
            {
                _resLevelsLostInspected.Clear();
                foreach (LostResLevel lostInfo in _resourceLevelLostList)
                {
                    _resLevelsLostInspected.Add(lostInfo.levelID);
                }
                SaveResLevelsLostInspected();
            }

            FindResLevels();
            // Starting the timer here enables Update; the first settlement tick comes 60 s after
            // this sync.
            _lastUpdateTime = Time.realtimeSinceStartup;

            _allowUpdate = true;
            _updateLater = false;
            // Pending expirations are dropped because the sync already carries the server's
            // current resource state.
            _outOfDateList.Clear();

            FireMapInfoChangedEvent();

            // 资源系统初始化
            GameLayer.ResourceSystem.InitSystem(cmdSC.m_stResData);
        }

        public MapLevelData GetNextFightLevel(int levelId)
        {
            MapLevelData curMainLevelData = GetLevelDataByID(levelId);
            // Depth-first search over post levels, following only type 0 levels that have dynamic
            // data. The first available level, or achievement level (subtype 5), is returned.
            // Example: from A with post {B}, where B is visible but not available and B has post
            // {C} available, the result is C.
            foreach (int id in curMainLevelData.postLevel)
            {
                MapLevelData nextMainLevelData = GetLevelDataByID(id);
                if (nextMainLevelData != null && nextMainLevelData.type == 0)
                {
                    DynamicMapLevelData dynamicLevelData = GetDynamicMapLevel(id);
                    if (dynamicLevelData != null)
                    {
                        if (dynamicLevelData.m_bAvail == 1 || nextMainLevelData.subtype == 5) // 5代表成就关
                        {
                            return nextMainLevelData;
                        }
                        MapLevelData ret = GetNextFightLevel(id);
                        if (ret != null)
                            return ret;
                    }
                }
            }

            return null;
        }

        public MapLevelData GetFirstRepeatLevel()
        {
            // The stored global value is used directly as the level ID where the search starts.
            int curMaterial = GlobalConf.GetValue(CProto.CONSTANT.PLAYERATT_BUILDING_MATERIAL);
            return GetNextCommonLevel(curMaterial);
        }

        private MapLevelData GetNextCommonLevel(int levelID)
        {
            MapLevelData curLevelData = GetLevelDataByID(levelID);
            // Uses static data only: a depth-first search over postLevel that returns the first
            // reachable type 0, subtype 5 level, with null when no branch leads to one.
            if (curLevelData.type == 0 && curLevelData.subtype == 5)
            {
                return curLevelData;
            }

            foreach (int postLevelID in curLevelData.postLevel)
            {
                MapLevelData commonLevelData = GetNextCommonLevel(postLevelID);
                if (commonLevelData != null)
                {
                    return commonLevelData;
                }
            }

            return null;
        }

        public MapLevelData GetAvailableResLevel()
        {
            MapLevelData rtn = null;
            List<object> keyList = null;
            // GetKeyList fills keyList, and levels are tried in that key order. The first type 1
            // level whose dynamic data has m_bAvail 1 is returned.
            _mapLevelData.GetKeyList(ref keyList);

            foreach (var key in keyList)
            {
                var mapLvData = (_mapLevelData.GetData((int)key) as MapLevelData);

                if (mapLvData.type == 1)
                {
                    DynamicMapLevelData dynamicLevelData = GetDynamicMapLevel((int)key);
                    if (dynamicLevelData != null && dynamicLevelData.m_bAvail == 1)
                    {
                        rtn = mapLvData;
                        break;
                    }
                }
            }
            return rtn;
        }

        public MapLevelData GetLevelDataByHardLevelId(int id)
        {
            MapLevelData rtn = null;
            List<object> keyList = null;
            _mapLevelData.GetKeyList(ref keyList);


            foreach (var key in keyList)
            {
                var mapLvData = (_mapLevelData.GetData((int)key) as MapLevelData);

                // Finds the achievement main level (type 0, subtype 5) whose hardLevel field
                // points at the given ID, scanning the level table in key order.
                if (mapLvData.type == 0 && mapLvData.subtype == 5 && mapLvData.hardLevel == id)
                {
                    rtn = mapLvData;
                    break;
                }
            }
            return rtn;
        }

        public bool LevelApproach(ref int levelId)
        {
            bool rtnValue = false;
            MapLevelData config = GetLevelDataByID(levelId);
            // With dynamic data present, the result is whether its availability reaches
            // MAPLEVEL_ATTACK.
            DynamicMapLevelData dynamic = GetDynamicMapLevel(levelId);

            if (dynamic == null)
            {
                // GetLevelDataByHardLevelId returns null when nothing matches, and false is
                // returned then.
                MapLevelData softLevelData = GetLevelDataByHardLevelId(levelId);
                if (softLevelData == null)
                {
                    return rtnValue;
                }
                int softLevelId = softLevelData.ID;
                dynamic = GetDynamicMapLevel(softLevelId);

                if (dynamic == null)
                {
                    return rtnValue;
                }

                // levelId is rewritten through ref as soon as the soft level's dynamic data is
                // found, even if the result below is false.
                levelId = softLevelId;

                DynamicMainMapLevelData dynamicMain = dynamic as DynamicMainMapLevelData;
                // True only when the soft level holds main-level data at elite difficulty.
                rtnValue = dynamicMain != null &&
                   dynamicMain.m_bDifficulty == (int)CProto.CONSTANT.LEVEL_TYPE_ELITE;
            }
            else
            {
                rtnValue = dynamic.m_bAvail >= (int)CProto.CONSTANT.MAPLEVEL_ATTACK;
            }

            return rtnValue;
        }

        public MapLevelData GetRecentDoodadMapLevel(int levelId)
        {
            MapLevelData rtnValue = GetLevelDataByID(levelId);
            DynamicMapLevelData curDynamic = GetDynamicMapLevel(levelId);

            if (rtnValue == null || curDynamic == null)
            {
                return null;
            }

            // Searches depth first through visible post levels for the nearest level with a
            // nonzero doodad. The start level itself is returned when it has one, and null comes
            // back when the start level is not visible.
            if (rtnValue.doodad != 0) // it is doodad already
            {
                return rtnValue;
            }

            foreach (int id in rtnValue.postLevel)
            {
                MapLevelData nextMapLevelData = GetLevelDataByID(id);
                DynamicMapLevelData nextDynamic = GetDynamicMapLevel(id);
                if (nextMapLevelData != null && nextDynamic != null)
                {
                    if (nextMapLevelData.doodad != 0)
                    {
                        return nextMapLevelData;
                    }
                    MapLevelData ret = GetRecentDoodadMapLevel(id);
                    if (ret != null)
                        return ret;
                }
            }

            return null;
        }
        public bool CheckMapLevelContidion(int mapLevelID)
        {
            MapLevelData mapLevelData = GetLevelDataByID(mapLevelID);
            DynamicMapLevelData dynMapLevelData = GetDynamicMapLevel(mapLevelID);
            // Returns false when either the static or the dynamic data is missing.
            if (mapLevelData != null && dynMapLevelData != null)
            {
                if (dynMapLevelData is DynamicResMapLevelData)
                {
                    DynamicResMapLevelData resMap = dynMapLevelData as DynamicResMapLevelData;
                    // Entry conditions are checked only for an uncaptured type 1 level or an
                    // available type 0 level. Any other resource entry passes without a check.
                    if ((mapLevelData.type == 1 && resMap.m_bResStatus == (int)CProto.CONSTANT.RESLEVEL_UNCAPTURED) ||
                        (mapLevelData.type == 0 && dynMapLevelData.m_bAvail == 1))
                    {
                        return DetectCondition(mapLevelData);
                    }
                    return true;
                }
                else if (dynMapLevelData is DynamicBranchTowerAndTacticMapLevelData)
                {
                    // Client-built branch entries pass only when their availability is exactly 1.
                    return dynMapLevelData.m_bAvail == 1;
                }
                else
                {
                    //其他类型的关卡暂时不需要检测是否满足条件
                    return true;
                }

            }
            return false;
        }

        private bool DetectCondition(MapLevelData levelData)
        {
            // Each condition reads "option-compare-value" or "option-compare-value-desired", split
            // on '-'. Example for an item check: "opt->-1001-3" requires more than 3 of item 1001.
            char[] separator = new char[] { '-' };
            foreach (string cond in levelData.condition)
            {
                if (string.IsNullOrEmpty(cond))
                {
                    continue;
                }
                var parsedCondition = cond.Split(separator);
                // byte.Parse and int.Parse throw FormatException on malformed fields, and a
                // missing field throws IndexOutOfRangeException.
                byte option = byte.Parse(parsedCondition[0]);
                string compare = parsedCondition[1];
                int condVal = int.Parse(parsedCondition[2]);
                bool isOk = true;
                string prompt = null;

                if (option == (int)CProto.CONSTANT.DETECT_LEADERSHIP)
                {
                    isOk = ConditionCompare(GameLayer.RoleSystem.leaderShip, compare, condVal);
                    if (!isOk)
                    {
                        prompt = Localization.Get("warning_leadership_notenough");
                    }
                }
                else if (option == (int)CProto.CONSTANT.DETECT_ITEM)
                {
                    int itemNum = GameLayer.ItemSystem.GetItemObjNum(condVal);
                    int desireVal = int.Parse(parsedCondition[3]);
                    isOk = ConditionCompare(itemNum, compare, desireVal);
                    if (!isOk)
                    {
                        prompt = Localization.Get("warning_item_notenough");
                    }
                }
                else if (option == (int)CProto.CONSTANT.DETECT_COIN)
                {
                    isOk = ConditionCompare(GameLayer.RoleSystem.coin, compare, condVal);
                    if (!isOk)
                    {
                        prompt = Localization.Get("warning_gold_notenough");
                    }
                }
                else if (option == (int)CProto.CONSTANT.DETECT_MUL_CREDIT)
                {
                    isOk = ConditionCompare(GameLayer.RoleSystem.tokenCoin, compare, condVal);
                    if (!isOk)
                    {
                        prompt = Localization.Get("warning_crystal_notenough");
                    }
                }
                else if (option == (int)CProto.CONSTANT.DETECT_SPECIFIC_BUILDING)
                {
                    int desireVal = int.Parse(parsedCondition[3]);
                    int curLv = GameLayer.CampSystem.GetBuildingLevel(condVal);
                    isOk = ConditionCompare(curLv, compare, desireVal);
                    if (!isOk)
                    {
                        CampBuildingBaseData bldData = GameLayer.CampSystem.GetCampBuildingBaseData(condVal);
                        string buildingName = Localization.Get(bldData.name);
                        // "> 0" on a building level means the building only has to exist, so a
                        // different message is shown.
                        if (compare == ">" && desireVal == 0)
                        {
                            prompt = Localization.Format("warning_resattackconbuild_desc", buildingName);
                        }
                        else
                        {
                            // The shown level is the lowest one that satisfies the check. Example:
                            // "> 4" shows 5, while "= 4" shows 4.
                            prompt = Localization.Format("warning_any_level_notenough", buildingName, desireVal + (compare == "=" ? 0 : 1));
                        }
                    }
                }

                if (!isOk)
                {
                    // Checks stop at the first failure: one confirm box is shown and later
                    // conditions are not evaluated.
                    UIManager.ShowConfirmBox(prompt, UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All);
                    return false;
                }
            }

            return true;
        }

        private bool ConditionCompare(int val, string cond, int condVal)
        {
            // Only ">", "=" and "<" are understood; any other operator, or an empty one, fails the
            // check. Example: val 5 with ">" and 4 gives true, and with "<" and 4 gives false.
            if (!string.IsNullOrEmpty(cond))
            {
                if ((cond == ">" && val > condVal) ||
                cond == "=" && val == condVal ||
                cond == "<" && val < condVal)
                {
                    return true;
                }
            }
            return false;
        }

        private void FireLevelInfoChangedEvent(int levelID)
        {
            if (null != onLevelInfoChaned)
            {
                onLevelInfoChaned(levelID);
            }
        }

        private void FireMapInfoChangedEvent()
        {
            if (null != onMapInfoChanged)
            {
                onMapInfoChanged();
            }
        }

        public void ErrorDispatcher(command cmd, ErrorCodeDef.CONSTANT errorCode)
        {
            // A connection error only makes listeners redraw from the current state.
            if (errorCode == ErrorCodeDef.CONSTANT.GAME_NETCONNECT)
            {
                FireMapInfoChangedEvent();
            }
            else if (errorCode == ErrorCodeDef.CONSTANT.ERROR_LEVEL_POINT)
            {
                // A level-point error shows the message, then resyncs the whole map so the client
                // matches the server again.
                UIManager.ShowCmdError(cmd, errorCode);
                RequestSyncMapInfo();
            }
            else if (errorCode == ErrorCodeDef.CONSTANT.ERROR_INVASION_FIGHT_TIMEOUT)
            {
                // Invasion fight timeout: auto battle is turned off and the speed-up reset, then
                // the invasion result opens once the error box is dismissed.
                BattleController battleController = BattleController.Instance;
                if( battleController.autoBattle )
                {
                    battleController.SwitchAutoBattle();
                }
                battleController._uiBattleController.ResetAccelerate();

                UIManager.ShowCmdError(cmd, errorCode, ()=>
                {
                    BattleUI.Instance.controlWidget.ShowInvasionBattleResult(null);
                });
            }
        }

        public void RequestInvasionGetRSPoint()
        {
            CProto.CMD_INVASION_GET_RS_POINTCS cmd = new CProto.CMD_INVASION_GET_RS_POINTCS();
            cmd.Cmd = CProto.command.CMD_INVASION_GET_RS_POINT;

            GameLayer.NetCmdSystem.ExcuteCmd(cmd, (CProto.PackSC pack) =>
            {
                // Clears the daily-change flag for the invasion resource task, then updates or
                // creates each returned invasion level.
                GameLayer.RoleSystem.ReleaseDailyChangeFlag((int)CProto.TaskType.TASK_INVASION_RES);
                CProto.CMD_INVASION_GET_RS_POINTSC receive = pack.scCMD_INVASION_GET_RS_POINT;

                foreach (InvLevelSimpleInfo invLevel in receive.m_stResPoints)
                {
                    UpdateInvasionLevelData(invLevel);
                }
                FireMapInfoChangedEvent();
            });
        }

        public void RequestInvasionEnemyChange(int levelID)
        {
            CProto.CMD_INVASION_ENEMY_CHANGECS cmd = new CProto.CMD_INVASION_ENEMY_CHANGECS();
            cmd.Cmd = CProto.command.CMD_INVASION_ENEMY_CHANGE;
            cmd.m_uLevelId = (uint)levelID;

            // The response needs no client-side handling; the callback returns immediately.
            GameLayer.NetCmdSystem.ExcuteCmd(cmd, (CProto.PackSC pack) =>
            {
                return;
            });
        }

        private void UpdateInvasionLevelData(CProto.InvLevelSimpleInfo invasionLevel)
        {
            // An existing entry of another type makes the as-cast return null, so a new invasion
            // entry is built and replaces it through InsertDynamicMapLevelData.
            var level = GetDynamicMapLevel((int)invasionLevel.m_nLevelID) as DynamicInvasionMapLevelData;
            if (null != level)
            {
                level.Update(invasionLevel);
            }
            else
            {
                level = new DynamicInvasionMapLevelData(invasionLevel);
                int mainlandid = 0;
                InsertDynamicMapLevelData(level, ref mainlandid);
            }
            // Fires even when no mainland lists the level and nothing was stored.
            FireLevelInfoChangedEvent((int)invasionLevel.m_nLevelID);
        }

        private void InsertDynamicMapLevelData(DynamicMapLevelData dynMapLevelData, ref int mainlandID)
        {
            // The cast to a nullable pair makes FirstOrDefault return null on no match, instead of
            // a default pair with key 0 and a null dictionary.
            var existingLevel = _mainlandLevelsDict.Cast<KeyValuePair<int, Dictionary<int, DynamicMapLevelData>>?>()
                .FirstOrDefault(mainland => mainland.Value.Value.ContainsKey(dynMapLevelData.m_nLevelID));
            if (existingLevel.HasValue)
            {
                existingLevel.Value.Value[dynMapLevelData.m_nLevelID] = dynMapLevelData;
                mainlandID = existingLevel.Value.Key;
            }
            else
            {
                // For a level new to every mainland, the owner comes from the static mainland
                // table, and its dictionary is created if the sync did not provide one. With no
                // owner, nothing is stored and mainlandID is left unchanged.
                var mainland = GetMainlandDataLevelBelongsTo(dynMapLevelData.m_nLevelID);
                if (mainland != null)
                {
                    Dictionary<int, DynamicMapLevelData> dynMainlandLevelsDict = null;
                    if (!_mainlandLevelsDict.TryGetValue(mainland.ID, out dynMainlandLevelsDict))
                    {
                        dynMainlandLevelsDict = new Dictionary<int, DynamicMapLevelData>();
                        _mainlandLevelsDict.Add(mainland.ID, dynMainlandLevelsDict);
                    }
                    dynMainlandLevelsDict.Add(dynMapLevelData.m_nLevelID, dynMapLevelData);
                    mainlandID = mainland.ID;
                }
            }
        }

        public void ResetInvasionMapLevel(int levelId, uint refreshLeftTime)
        {
            // No effect, and no event, when the level is absent or is not an invasion level.
            DynamicInvasionMapLevelData level = GetDynamicMapLevel(levelId) as DynamicInvasionMapLevelData;
            if (level != null)
            {
                level.Reset(refreshLeftTime);
                FireLevelInfoChangedEvent(levelId);
            }
        }

        public void UpdateInvasionEnemyInfo(int levelId, CProto.InvasionEnemyInfo enemyInfo)
        {
            // Same rule as ResetInvasionMapLevel: only existing invasion entries are updated and
            // announced.
            DynamicInvasionMapLevelData level = GetDynamicMapLevel(levelId) as DynamicInvasionMapLevelData;
            if (level != null)
            {
                level.UpdateEnemyInfo(enemyInfo);
                FireLevelInfoChangedEvent(levelId);
            }
        }
    }

}
