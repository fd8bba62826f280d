/*
 * Disposable contract for lottery draws: OnBuy takes a LotteryType and a free flag, alongside free
 * times, remaining free counts, daily reset and result events.
 */
using System;
using CProto;
using Assets.GameLogic.Data;

public interface ITravellerBarSystem : IDisposable {

    void InitSystem(RoleSyncData data);

    Action DialyReleaseEvent { get; set; }
    Action<TrBarRewardItem[]> ShowResultEvent { get; set; }

    DateTime _coinFreeTime { get; }
    DateTime _crystalFreeTime { get; }

    int _coinFreeLeftNum { get; }
    int _crystalFreeLeftNum { get; }

    void OnBuy(LotteryType type, bool free, OnCmdComplete handler);

    int GetCostOfType(LotteryType type);

    void TrabarDailyChange();

    int GetHasFreeChance();
}
