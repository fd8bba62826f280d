/*
 * Contract for realtime PVP, seeded by InitSystem from RoleSyncData. It holds season, score and
 * daily reward state, formations per index, matchmaking and battle flow, history, replays and
 * season rankings. Formation getters fill caller-supplied IList<int> objects, and SetFormation
 * sends all three lists together. Action packs go out through SendAction, while received sync
 * packs are taken with PopActionSyncPack. It publishes OnNewSeasonEvent as a C# event, unlike the
 * other interfaces here, which expose settable Action properties.
 */
using System;
using CProto;
using Assets.GameLogic.Data;
using System.Collections.Generic;
using Assets.Core.DataManager;
using System.Collections.ObjectModel;

public interface IRealtimePVPSystem {

    /// <summary>
    /// As an event, outside code can only add or remove handlers; only the implementing class can
    /// raise it.
    /// </summary>
    event Action OnNewSeasonEvent;

    bool seasonRewardRemained { get; }

    bool seasonRewardFirstCheck { get; set; }

    string seasonEndText { get; }

    int seasonRewardLevel { get; }

    int seasonLittleLevel { get; }

    int seasonScore { get; }

    int killScore { get; }

    int killScoreMax { get; }

    int timesOfDailyRewardGot { get; }

    bool allDailyRewardGot { get; }

    int dailyRewardTimeRemaining { get; }

    bool dailyRewardWaiting { get; }

    /// <summary>
    /// History is exposed as a ReadOnlyCollection, so callers cannot add or remove records.
    /// </summary>
    ReadOnlyCollection<PvpFightSimpleRecord> battleHistory { get; }

    bool battleHistoryRequested { get; }

    PvpPlayerData selfData { get; }
    PvpPlayerData enemyData { get; }

    List<PvPLastSortRoleData> lastSeasonRankList { get; }
    List<PvPSortRoleData> curSeasonRankList { get; }

    bool newActionArrived { get; }

    uint teamCode { get; }

    int randomSeed { get; }

    bool isAiBattle { get; }

    DateTime timeOfBattleStart { get; }

    int lastBattleKillScoreChange { get; }

    int lastBattleEndedStatus { get; }

    bool lastBattleFromCamp { get; }

    bool IsRealtimePvpOpen { get; }

    bool isInOpeningTime { get; }

    int timeOfNextOpen { get; }

    void InitSystem(RoleSyncData syncData);

    //获取阵型相关数据
    void GetFirstStageFormation(int formationIndex, IList<int> formation);
    /// <summary>
    /// Each getter writes into the IList&lt;int&gt; passed in, so the caller creates and owns the
    /// list.
    /// </summary>
    void GetSecondStageFormation(int formationIndex, IList<int> formation);
    void GetChoosenScrolls(int formationIndex, IList<int> scrolls);

    //通知服务器阵型设定
    void SetFormation(int formationIndex, IList<int> firstStage, IList<int> secondStage, IList<int> scrolls);

    //通知服务器领取每日奖励
    void GetDailyReward();

    //请求匹配记录
    void RequestBattleHistory();

    //请求匹配记录回放
    void ReplayBattleWithRecordId(uint recordId, uint guid = 0);

    //用最后一次匹配的敌人回放
    void ReplayBattle();

    //通知服务器请求匹配
    void RequestMatching(int formationIndex);

    //通知服务器取消匹配，匹配的过程中还能取消，如果匹配完成则不可以取消
    void CancelMatching();

    //匹配到敌人之后通知服务器玩家已准备好战斗
    void ReportReady();

    //通知服务器战斗指令
    void SendAction(CMD_PVP_FIGHT_ACTIONCS actionPack);

    //战斗校验
    void RequestBattleVerify(bool suc, Action<int, int> onVerifyResult);

    //判断是否当前有收到的战斗序列消息
    CMD_PVP_FIGHT_SYNCSC PopActionSyncPack();

    //根据大等级ID获取实时PVP赛季奖励数据
    PvpSeasonReward GetRealtimePvpSeasonRewardByLevel(int level);

    //根据大等级小等级获取实时PVP赛季奖励数据
    PvpSeasonLittleLevelData GetSeasonLittleLevelData(int level);

    //请求赛季排名信息
    void RequestSeasonRank(OnCmdComplete handler);

    //请求赛季奖励
    void RequestSeasonReward(OnCmdComplete handler);

    //重置非正常结束战斗的结果到正常情况，然后才可以再次发起请求
    void ResetImproperEnding();
    /// <summary>
    /// Like ResetImproperEnding above, this takes no arguments and returns nothing.
    /// </summary>
    void ResetLastBattleKillScoreChange();

}
