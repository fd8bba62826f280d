/*
 * Disposable contract for resource buildings: seeded from ResourceSyncData rather than
 * RoleSyncData, it reports production rates and counts per building, gathers through an
 * IEnumerator<IAsync> coroutine, and maps between building IDs and resource level types.
 */
using System;
using CProto;
using Assets.GameLogic.Data;
using System.Collections.Generic;
using System.Collections;

public interface IResourceSystem : IDisposable {

    Action resourceInfoChanged { set; get; }

    int productivityOfCoin { get; }

    int productivityOfExpItem { get; }

    int productivityOfCrystal { get; }

    void InitSystem(ResourceSyncData data);

    int GetNumberOfRes(int buildingID);

    IEnumerator<IAsync> GatherResource(int buildingID, OnCmdComplete handler);

    void SettleResources(List<DynamicResMapLevelData> lostList);

    bool isAnyResBuildingBuilt();

    int ResLevelTypeToBuildingID(int resLevelType);
    int ResBuildingToResLevelType(int buildingID);
}
