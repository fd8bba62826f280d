/*
 * Payment contract seeded by InitSystem from RoleSyncData. It buys crystals, promotions and month
 * cards, and verifies receipts for iTunes, Google Play and Alvenix. It exposes promotion data with
 * a settable change event. It does not extend IDisposable.
 */
using System;
using Assets.GameLogic.Data;
using Assets.Core.DataManager;
using CProto;
using System.Collections.Generic;
public interface IPaySystem {
    DateTime goodsPromotionStartTime { get; }
    Action goodsPromotionEvent { get; set; }
    List<GoodsPromotionCliData> goodPromotionList { get; }

    GoodsPromotionCliData AvailablePromotionClipData { get; }

    void InitSystem(RoleSyncData data);

    void BuyCrystal(RechargeInfoData data, Action<bool> handler);

    void VerifyITuneReceipt(string receipt);

    void BuyPromotionByCrystal(GoodsPromotionCliData clipData, OnCmdComplete handler);

    void BuyPromotionByMoney(GoodsPromotionCliData clipData, OnCmdComplete handler = null);

    void BuyMonthCardByMoney(RechargeInfoData rechargeData, Action<bool> handler = null);

    RechargeInfoData GetRechargeDataById(int id);

    List<RechargeInfoData> GetRechargeDatasByType(int type);

    /// <summary>
    /// The list is passed by ref, so the method can fill the caller's list or replace it outright.
    /// </summary>
    void GetRechargePageItemsList(ref List<RechargeInfoData> list);

    void SendGooglePlayOrder(string pID, string signData,string signature);

    void SendGooglePlayConsume();

    void VerifyAlvenixReceipt(string alvenixUserId, string paySign);

    void HideLockScreenRequest();

}
