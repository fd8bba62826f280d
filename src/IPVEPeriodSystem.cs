/*
 * Disposable contract for periodic PVE content, seeded by InitSystem from RoleSyncData. It tracks
 * remaining attempts, next times and record bytes for bounty quests and honor challenges. It also
 * looks up period and play data, and runs server exchanges as IEnumerator<IAsync> coroutines.
 */
using System;
using CProto;
using System.Collections.Generic;
using System.Collections;
using Assets.GameLogic.Data;

public interface IPVEPeriodSystem : IDisposable {

    Action infoChangedEvent { get; set; }

    void SetDailyChange();

    bool isOpen { get; }

    //成就数据
    int dayOfWeek { get; }

    int bountyQuestRemainTimes { get; }
    int honorChallengeRemainTimes { get; }

    uint BQNextTime { get; set; }
    uint HCNextTime { get; set; }

    int curPlayChallengeTime { get; }

    byte[] bountyQuestRecord { get; }
    byte[] honorChallengeRecord { get; }

    void InitSystem(RoleSyncData data);

    PVEPeriodData GetPeriodData(int id);

    PVEPeriodData PVEPeriodDataOfToday { get; }

    PVEPlayData GetPlayData(int id);

    //筛选出用于显示的奖励物品
    PVEPeriodItemDisplayData GetPeriodItemDisplayData(int dayOfWeek, int level);

    //获取当前难度悬赏任务的奖励物品
    List<ItemData> GetTodayItemListToDisplay(int level, bool isBountyQuest);

    PVEPlayData bountyQuestPlayData { get; }

    PVEPlayData honorChallengePlayData { get; }

    PVEPlayData postBountyQuestPlayData { get; }

    PVEPlayData postHonorChallengePlayData { get; }

    int levelChosen { get; set; }

    bool playingBountyQuest { get; set; }

    void UpdateRemainTimes(int remainTimes);

    void UpdateRecord(byte record);

    void PVEResetCD(int id, OnCmdComplete handler);

    /// <summary>
    /// RequestInfoSync takes an optional OnCmdComplete, while RefreshPlay and RequestOneKey take
    /// none, so their callers learn of completion only by iterating the returned enumerator.
    /// </summary>
    IEnumerator<IAsync> RequestInfoSync(OnCmdComplete handler = null);

    IEnumerator<IAsync> RefreshPlay();

    IEnumerator<IAsync> RequestOneKey();

    MonsterData GetBossMonsterData(int id);
}
