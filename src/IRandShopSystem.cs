/*
 * Contract for a random shop with positioned slots and a common shop: lookups by slot position or
 * index, purchase and refresh requests with OnCmdComplete callbacks, refresh timing and cost, and
 * a change event.
 */
using System;
using CProto;
using System.Collections.Generic;
using Assets.GameLogic.Data;

public interface IRandShopSystem : IDisposable {
    // RandShopItemChangeEvent
    Action RandShopItemChangeEvent { get; set; }

    RandShopItemObj GetItemDataByPos(int pos);

    int commonShopPveCoin { get; }
    int commonShopPvpCoin { get; }

    void BuyItem(int pos, OnCmdComplete handler);

    void BuyCommonItem(int buyId, OnCmdComplete handler);

    void InitSystem(RoleSyncData data);

    /// <summary>
    /// byHand defaults to 0 and handler to null.
    /// </summary>
    void RefreshShopInfo(int byHand = 0, OnCmdComplete handler = null);

    int GetItemsCount();

    int GetTotalItemCount();

    uint GetNextTime();

    uint GetRefreshToday();

    int GetRefreshCost();

    List<CommonShopData> GetCommonShopItems(int type);

    RandShopItemObj GetItemDataByIndex(int index);

    void OnGetFlag();
    void RequestOpenRandShopCell(OnCmdComplete handler);
}
