/*
 * Declares the map system contract: change notifications, navigation and focus state, lookups of
 * static and dynamic level data, and requests for map and invasion syncs. The map scene components
 * read and write these members to decide what each level point shows and where the camera goes.
 */
using System;
using System.Collections.Generic;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using CProto;
public interface IMapSystem : IDisposable {
    /// <summary>
    /// Raised with a level ID. MainlandController subscribes RefreshPoint to it in Reset and
    /// removes it in OnDisable, so each call rebuilds a single point.
    /// </summary>
    Action<int> onLevelInfoChaned { get; set; }
    Action onMapInfoChanged { get; set; }

    MapFocusType focus { set; get; }
    /// <summary>
    /// ID of the point that TravalToFight centers on when the travel focus is Linkfight.
    /// </summary>
    int LinkToPointID { set; get; }

    bool mainlandShowing { set; get; }
    int currentMainlandID { set; get; }

    /// <summary>
    /// avail关卡开启标志
    /// </summary>
    bool availLevelChanged { set; get; }

    /// <summary>
    /// The map scene treats 0 as meaning there is no open main level, and TravelMap skips the head
    /// point lookup in that case.
    /// </summary>
    int availableMainLevel { get; }

    //面板跳转，是否显示第一次打精英和第一次打巡逻提示信息
    bool shouldShowFirstHard { set; get; }
    bool shouldShowFirstPatrol { set; get; }

    bool levelStarChanged { set; get; }
    int preStar { set; get; }
    bool doodadShouldDissmis { set; get; }

    List<int> resourceLevelListCaptured { get; }

    List<LostResLevel> allLostResourceLevelList { get; }

    DataManager<MapLevelData> mapLevelDataMgr { get; }

    List<int> lostResLevelsInspected { get; }

    bool allowUpdate { get; set; }

    string QueryEnemyName(uint guid);

    bool isThereResLevelLost();

    bool isThereResLevelLostInMainland(int mainlandID);

    List<int> GetCapturedLevelList(int buildingID);

    void InspectLostResLevel(int levelID);

    void Update();

    void UpdateResLevels();

    MapMainlandData GetMainlandDataByID(int id);

    MapAreaData GetAreaDataByID(int id);

    MapLevelData GetLevelDataByID(int id);

    PatrolData GetPatrolDataByID(int id);

    MapDoodadData GetDoodadData(int id);

    void InitSystem(RoleSyncData data);

    MapMainlandData GetMainlandDataLevelBelongsTo(int levelID);

    /// <summary>
    /// The travel code ignores the returned flag and relies only on whether levelData comes back
    /// non-null.
    /// </summary>
    bool IsInvasionLevelOpen(out DynamicMapLevelData levelData);

    bool IsTheLevelVisible(int levelID);

    int GetNumOfVisibleResLevel();

    int GetNumOfVisibleResLevelForMainLand(int mainlandID);

    DynamicMapLevelData GetDynamicMapLevel(int levelID);

    Dictionary<int, DynamicMapLevelData> GetDynLevelDictForMainland(int mainlandID);

    void UpdateMapLevels(params MapLevelPoint[] levelsToUpdate);

    bool CheckMapLevelContidion(int mapLevelID);

    void RequestSyncMapInfo();

    void RequestSyncWorldMap(OnCmdComplete handler);

    MapLevelData GetNextFightLevel(int levelId);

    MapLevelData GetFirstRepeatLevel();

    MapLevelData GetAvailableResLevel();

    MapLevelData GetLevelDataByHardLevelId(int id);

    bool LevelApproach(ref int levelId);

    MapLevelData GetRecentDoodadMapLevel(int levelID);

    #region Invasion
    void RequestInvasionGetRSPoint();
    void RequestInvasionEnemyChange(int levelID);
    void ResetInvasionMapLevel(int levelID, uint refreshLeftTime);
    void UpdateInvasionEnemyInfo(int levelId, InvasionEnemyInfo enemyInfo);
    #endregion
}

/// <summary>
/// Chooses where MainlandController.TravelMap sends the camera. Guild and Chat have no branch
/// there, and MapRootController.Start consumes RealtimePvp by resetting focus to None.
/// </summary>
public enum MapFocusType {
    None = 0,
    Refight = 1,
    Linkfight = 2,
    LinkNextLevel = 3,
    LinkToLevel = 4,
    Guild = 5,
    RealtimePvp = 6,
    Chat = 7,
    Invasion = 8
}
