/*
 * Disposable contract for the player role, seeded by InitSystem from RoleSyncData. It exposes
 * currencies, points with their last-add times, VIP and leadership values, server time data and
 * function-open flags. Cost and VIP checks return bool and can optionally show a warning.
 * Daily-change flags, counters and callbacks are keyed by an int type or a ConsumeType. Naming,
 * icon and buying exchanges are IEnumerator<IAsync> coroutines, while account binding uses
 * OnCmdComplete or Action callbacks.
 */
using System;
using CProto;
using Assets.GameLogic.Data;
using System.Collections.Generic;
using System.Collections;
using Assets.Core.DataManager;

public interface IRoleSystem : IDisposable {

    Action roleInfoSyncEvent { get; set; }
    Action roleInfoChangeEvent { get; set; }
    Action leadershipUpgradeEvent { get; set; }


    bool skillUpOpen { get; }
    bool expUseOpen { get; }
    bool vipOpen { get; }


    uint guid { get; }
    int baseID { get; }
    int leaderShipExp { get; }
    int leaderShip { get; }
    int coin { get; }
    int tokenCoin { get; }
    int actionPoint { get; }
    uint lastAddApTime { get; }
    int skillPoint { get; }
    uint lastAddSPTime { get; }
    string roleName { get; }
    int vipLevel { get; }
    int vipExp { get; }
    int[] dailyLimitList { get; }
    string corpsName { get; set; }
    int buildingResCnt { get; }
    int buildingRes2Cnt { get; }

    int timeZone { get; }
    TimeSpan timeSpanServer { get; set; }
    ulong serverTime { get; }

    bool sign { get; set; }

    bool notifyDelay { get; set; }

    DataManager<VipWealData> vipWealData { get; }

    RoleBase roleData { get; }
    ThirdAccount[] roleAccount { get; set; }

    void InitSystem(RoleSyncData data);

    /// <summary>
    /// showWorning defaults to false here, while VipPrivilegeLimit defaults its flag to true.
    /// </summary>
    bool CostEnough(int coinID, int cost, bool showWorning = false);


    int GetRoleAttr(CONSTANT lifeAtt);


    /// <summary>
    /// 获取每日刷新标识 
    /// </summary>
    /// <param name="type"></param>
    int GetDailyChangeFlag(int type);

    void ReleaseDailyChangeFlag(int type);

    void RequestRoleInfo();

    void FireRoleInfoChange();

    void SetName(string name);

    LoadingMentionData GetLoadingMentionByLevel();

    IEnumerator<IAsync> SetIconID(int ID, Action<bool> resultEvent);

    PlayerLvlExpData GetPlayerLvExpData(int lvID);

    bool TriggerSetName();

    IEnumerator<IAsync> SubmitName(string name, Action successDo, Action<string> failDo);
    IEnumerator<IAsync> GetRandName(Action<string> getEvent);

    int GetConsumeCost(ConsumeType consumeType);

    int GetConsumeGain(ConsumeType consumeType);

    /// <summary>
    /// vipLevel defaults to -1, so callers may omit it; GetConsumeTimesByConsumeType takes no level
    /// at all.
    /// </summary>
    int GetConsumeTimesByVipLevel(ConsumeType consumeType, int vipLevel = -1);

    int GetConsumeTimesByConsumeType(ConsumeType consumeType);

    void BuyNumDailyChange();

    /// <summary>
    /// typeId defaults to 0.
    /// </summary>
    IEnumerator<IAsync> DiamondBuyRes(ConsumeType consumeType, OnCmdComplete handler, int typeId = 0);

    //Vip特权接口
    VipWealData GetVipDataByLevel(int level);
    VipWealData GetVipDataById(int id);
    int GetVipMaxLevel();

    void UpdateDailyLimit(ConsumeType type, int newValue = -1);

    //vip特权
    bool VipPrivilegeLimit(int funParam,bool showWorning = true);

    //功能是否开启
    bool IsFunctionOpen(int function);

    //修改功能开启状态
    void SetFunctionState(int function, bool open);


    //删除玩家的多重帐号映射
    void ResetRoleAccountData(ThirdAccount[] account);

    //第三方接口绑定
    void OnBindAccount(int accountType, string uuid, string accountName, OnCmdComplete handler);
    void OnReleaseAccount(int accountType, OnCmdComplete handler);
    void OnRoleVerifyValied(int accountType, string uuid, Action<int> result);

	//注册每日刷新事件
	void RegisterDailyChange(int type, Action callback);
	/// <summary>
	/// Delegate removal matches by equality, so callers must pass the same type and an Action equal
	/// to the one they registered.
	/// </summary>
	void UnregisterDailyChange(int type, Action callback);
}
