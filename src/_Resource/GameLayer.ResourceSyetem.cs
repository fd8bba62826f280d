/*
 * Tracks, per resource building, the produced items waiting to be gathered, and estimates their
 * growth locally between server syncs. InitSystem loads the server's snapshot of the reward lists,
 * the fractional carry-overs and the last update time. SettleResources then adds what the camp
 * building and the captured map levels produced since that time, and GatherResource clears a
 * building's list once the gather command returns. Fractional output is carried per product ID in
 * _rewardOverflowDict, so short intervals still add up to whole items. Every change fires
 * resourceInfoChanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.GameLogic.Data;

namespace _Resource
{
    public class ResourceSystem : IDisposable, _ErrorDispatcher.IErrorDispatcher, IResourceSystem
    {
        /// <summary>
        /// Only buildings whose base data has a non-zero isResBuilding get a unit, and later
        /// lookups skip any other building ID.
        /// </summary>
        public ResourceSystem()
        {
            GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);

            ICampSystem campSys = GameLayer.CampSystem;
            campSys.onBuildingUpgradeEvent += OnCampBuildingUpgraded;

            foreach (var buildingData in campSys.campBuildingBaseDict.Values)
            {
                if (buildingData.isResBuilding != 0)
                    _resUnitDict.Add(buildingData.ID, new ResUnitStruct(buildingData.ID, buildingData.resLevelType));
            }
        }

        void IDisposable.Dispose()
        {
        }

        #region IResourceSystem implement
        public Action resourceInfoChanged { get; set; }

        public int productivityOfCoin { get { return CalculateProductivity(8); } }
        public int productivityOfExpItem { get { return CalculateProductivity(9); } }
        public int productivityOfCrystal { get { return CalculateProductivity(10); } }

        /// <summary>
        /// Existing reward lists are emptied before refilling, so items for buildings the sync
        /// omits end at zero. Items for unknown building IDs are ignored. The overflow numbers
        /// arrive as integers in millionths, so 2500000 becomes a carry of 2.5.
        /// </summary>
        public void InitSystem(CProto.ResourceSyncData data)
        {
            foreach (var resUnitStruct in _resUnitDict.Values)
            {
                resUnitStruct.rewardItemList.Clear();
            }

            foreach (var resItem in data.m_rgResItem)
            {
                if (_resUnitDict.ContainsKey(resItem.m_nBuildingID))
                {
                    foreach (var rewardItem in resItem.m_rgRewardItem)
                    {
                        _resUnitDict[resItem.m_nBuildingID].rewardItemList.Add(rewardItem);
                    }
                }
            }

            _lastUpdateTime = data.m_ulLastUpdateTime;
            _rewardOverflowDict.Clear();
            foreach (var overflowItem in data.m_rgResOverflow)
            {
                _rewardOverflowDict[overflowItem.m_nItemId] = (float)overflowItem.m_nNum / 1000000f;
            }

            FireResourceInfoChangedEvent();
        }

        /// <summary>
        /// Adds up m_nNum over all reward items of the building, and returns 0 for a building that
        /// has no unit.
        /// </summary>
        public int GetNumberOfRes(int buildingID)
        {
            if (_resUnitDict.ContainsKey(buildingID))
            {
                int number = 0;
                _resUnitDict[buildingID].rewardItemList.ForEach(item => number += item.m_nNum);
                return number;
            }

            return 0;
        }

        /// <summary>
        /// Expects buildingID to have a unit, since the dictionary indexer below throws for unknown
        /// keys. The local list is cleared only after the command has been awaited, and only then
        /// are the listeners and the handler called.
        /// </summary>
        public IEnumerator<IAsync> GatherResource(int buildingID, OnCmdComplete handler)
        {
            GameLayer.MapSystem.UpdateResLevels();

            CProto.CMD_RESOURCE_GATHERCS cmd = new CProto.CMD_RESOURCE_GATHERCS();
            cmd.Cmd = CProto.command.CMD_RESOURCE_GATHER;
            cmd.m_nResourceBuildingID = buildingID;

            var asyncCmd = GameLayer.NetCmdSystem.ExecuteAsync(cmd, 1f);
            yield return asyncCmd;

            var result = asyncCmd.Result.scCMD_RESOURCE_GATHER;
            _resUnitDict[buildingID].rewardItemList.Clear();
            FireResourceInfoChangedEvent();

            if (handler != null)
                handler();
        }
        #endregion

        //系统只与服务器只有发奖交互，更新资源值只发生在如下两种情况：
        //第1中情况：主城奖励，资源矿山在野外被击败
        //第2种情况：场景战斗，玩家没败，获得奖励
        public void SettleResources(List<DynamicResMapLevelData> lostList)
        {
            // Returning here also leaves _lastUpdateTime and the upgrading flags untouched.
            if (!isAnyResBuildingBuilt())
                return;

            IMapSystem mapSys = GameLayer.MapSystem;

            UInt64 updateTime = GameLayer.RoleSystem.serverTime;
            // The first settlement after InitSystem with a zero time, or a clock that has not
            // advanced, only records the time and produces nothing.
            if (_lastUpdateTime > 0 && updateTime > _lastUpdateTime)
            {
                //主城奖励
                SettleHallResources(updateTime);
                List<int> resLevelIDs = mapSys.resourceLevelListCaptured;
                foreach (var id in resLevelIDs)
                {
                    var resLevelPoint = mapSys.GetDynamicMapLevel(id);
                    SettleResLevelResources(updateTime , resLevelPoint as DynamicResMapLevelData);                   
                }

                //争夺资源战斗奖励
                foreach (var item in lostList)
                {
                    SettleResLevelResources(updateTime, item);
                }

                FireResourceInfoChangedEvent();
            }

            // Clearing upgrading after each settlement means the one-level reduction below applies
            // only to the interval that ended with the upgrade.
            _lastUpdateTime = updateTime;
            foreach (var resUnit in _resUnitDict.Values)
            {
                resUnit.upgrading = false;
            }
        }

        void SettleHallResources(UInt64 updateTime)
        {
            //建筑不会被破坏，取当前建筑等级
            foreach (var pair in _resUnitDict)
            {
                int level = GameLayer.CampSystem.GetBuildingLevel(pair.Key);
                // An upgrading building is counted one level below what GetBuildingLevel reports,
                // for the interval being settled.
                if (pair.Value.upgrading)
                    --level;

                if (level > 0)
                {
                    CampResourceBuildingData resBuildingData = GameLayer.CampSystem.GetResBuildingData(pair.Key, level);
                    if (resBuildingData != null)
                        CalculateResources(updateTime, _lastUpdateTime, resBuildingData, resBuildingData.productivity, pair.Value.rewardItemList);
                }
            }
        }

        private void SettleResLevelResources(UInt64 updateTime, DynamicResMapLevelData levelPoint)
        {
            // Credit from a map level goes to the camp building whose resLevelType matches the
            // level's subtype, but uses the map level's own productivity.
            MapLevelData data = GameLayer.MapSystem.GetLevelDataByID(levelPoint.m_nLevelID);
            int buildingID = ResLevelTypeToBuildingID(data.subtype);

            if (!_resUnitDict.ContainsKey(buildingID))
                return;

            ResUnitStruct resUnit = _resUnitDict[buildingID];
            int level = GameLayer.CampSystem.GetBuildingLevel(buildingID);
            if (resUnit.upgrading)
                --level;
            if (level < 1)
                return;

            CampResourceBuildingData resBuildingData = GameLayer.CampSystem.GetResBuildingData(buildingID, level);
            if (resBuildingData == null)
                return;

            // The window is clipped to start no earlier than m_MineTime and end no later than
            // m_enemyTime. For example, last update 100, mine time 150, now 400 and enemy time 300
            // gives 150 to 300; an empty window produces nothing in CalculateResources.
            UInt64 lastUpdateTime = _lastUpdateTime;
            if(_lastUpdateTime < levelPoint.m_MineTime)
            {
                lastUpdateTime = levelPoint.m_MineTime;
            }

            UInt64 upTime = updateTime;
            if(updateTime > levelPoint.m_enemyTime)
            {
                upTime = levelPoint.m_enemyTime;
            }

            CalculateResources(upTime, lastUpdateTime, resBuildingData, data.productivity, resUnit.rewardItemList);
        }

        /// <summary>
        /// Productivity is per hour. With 360 per hour and 25 seconds the delta is 2.5, so 2 whole
        /// items and 0.5 carry. With a stored carry of 0.7 the carry becomes 1.2, the loop moves 1
        /// into the whole count to give 3 and 0.2, and an existing 10 makes 13. An upper limit of
        /// 12 clamps that to 12 and zeroes the carry.
        /// </summary>
        private void CalculateResources(UInt64 updateTime, UInt64 lastUpdateTime, CampResourceBuildingData resBuildingData, int productivity, List<CProto.RewardItem> rewardList)
        {
            if (resBuildingData == null || updateTime <= lastUpdateTime)
                return;

            int productID = resBuildingData.productID;
            var rewardItem = rewardList.Find(item => item.m_nItemId == productID);
            // A product already at its limit returns before the carry is touched, so no fraction
            // piles up while it is full.
            if (rewardItem != null && rewardItem.m_nNum >= resBuildingData.upperLimit)
                return;

            UInt64 timeDelta = updateTime - lastUpdateTime;
            float rewardDeltaPerSec = (float)productivity / 3600f;
            float rewardDelta = (float)timeDelta * rewardDeltaPerSec;
            int intReward = (int)rewardDelta;
            float floatReward = rewardDelta - (float)intReward;

            if (_rewardOverflowDict.ContainsKey(productID))
            {
                floatReward += _rewardOverflowDict[productID];
                while (floatReward >= 1.0f)
                {
                    --floatReward;
                    ++intReward;
                }
            }
            // The carry is keyed by product ID, not by building, so hall and map-level settlements
            // for the same product share it.
            _rewardOverflowDict[productID] = floatReward;

            if (rewardItem != null)
                intReward += rewardItem.m_nNum;

            if (intReward >= resBuildingData.upperLimit)
            {
                intReward = resBuildingData.upperLimit;
                _rewardOverflowDict[productID] = 0.0f;
            }

            if (rewardItem != null)
            {
                rewardItem.m_nNum = intReward;
            }
            else
            {
                rewardItem = new CProto.RewardItem();
                rewardItem.m_nItemId = productID;
                rewardItem.m_nNum = intReward;
                rewardList.Add(rewardItem);
            }
        }

        public bool isAnyResBuildingBuilt()
        {
            foreach (var buildingID in _resUnitDict.Keys)
            {
                if (GameLayer.CampSystem.GetBuildingLevel(buildingID) > 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns 0 when no unit has that type, and SettleResLevelResources then finds no unit and
        /// skips the level.
        /// </summary>
        public int ResLevelTypeToBuildingID(int resLevelType)
        {
            foreach (var resUnit in _resUnitDict.Values)
            {
                if (resUnit.resLevelType == resLevelType)
                    return resUnit.buildingID;
            }

            return 0;
        }

        public int ResBuildingToResLevelType(int buildingID)
        {
            foreach (var resUnit in _resUnitDict.Values)
            {
                if (resUnit.buildingID == buildingID)
                    return resUnit.resLevelType;
            }
            return 0;
        }

        /// <summary>
        /// Adds the camp building's productivity at its current level to that of every captured map
        /// level tied to the building. The three properties above call this with fixed building
        /// IDs.
        /// </summary>
        int CalculateProductivity(int buildingID)
        {
            int productivity = 0;
            CampResourceBuildingData resBuildingData = GameLayer.CampSystem.GetResBuildingDataForCurrentLevel(buildingID);
            productivity += resBuildingData.productivity;

            IMapSystem mapSys = GameLayer.MapSystem;
            List<int> resLevelList = mapSys.GetCapturedLevelList(buildingID);
            foreach (var resLevelID in resLevelList)
            {
                MapLevelData mapLevelData = mapSys.GetLevelDataByID(resLevelID);
                productivity += mapLevelData.productivity;
            }

            return productivity;
        }

        /// <summary>
        /// Sets a flag so that the next SettleResources counts this building one level lower, then
        /// refreshes the resource levels on the map.
        /// </summary>
        void OnCampBuildingUpgraded(int buildingID)
        {
            if (_resUnitDict.ContainsKey(buildingID))
            {
                _resUnitDict[buildingID].upgrading = true;
                GameLayer.MapSystem.UpdateResLevels();
            }
        }

        void FireResourceInfoChangedEvent()
        {
            if (resourceInfoChanged != null)
                resourceInfoChanged();
        }

        #region IErrorDispatcher
        /// <summary>
        /// A network connection error only fires the change event, so listeners can redraw from the
        /// current local values.
        /// </summary>
        public void ErrorDispatcher(CProto.command cmd, ErrorCodeDef.CONSTANT errorCode)
        {
            if (errorCode == ErrorCodeDef.CONSTANT.GAME_NETCONNECT)
            {
                FireResourceInfoChangedEvent();
            }
        }
        #endregion


        /// <summary>
        /// This is a class, not a struct, so setting upgrading or editing rewardItemList through a
        /// dictionary lookup changes the stored unit.
        /// </summary>
        private class ResUnitStruct
        {
            public bool upgrading;

            public ResUnitStruct(int buildingID, int resLevelType)
            {
                this.buildingID = buildingID;
                this.resLevelType = resLevelType;
                rewardItemList = new List<CProto.RewardItem>();
                upgrading = false;
            }

            public int buildingID { get; private set; }
            public int resLevelType { get; private set; }            
            public List<CProto.RewardItem> rewardItemList { get; private set; }
        }

        #region private members

        UInt64 _lastUpdateTime = 0;
        Dictionary<int, ResUnitStruct> _resUnitDict = new Dictionary<int, ResUnitStruct>();
        /// <summary>
        /// Fractional output not yet turned into whole items, keyed by product ID, in the range 0
        /// to below 1 once settled.
        /// </summary>
        Dictionary<int, float> _rewardOverflowDict = new Dictionary<int, float>();

        #endregion
    }
}
