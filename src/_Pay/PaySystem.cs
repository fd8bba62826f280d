/*
 * Handles in-game purchases and the current promotion list. The constructor loads the recharge
 * table and groups it by recharge type. InitSystem and every purchase reply replace the promotion
 * list through RefreshGoodsPromotionData, which also resends a pending Google Play confirmation.
 * BuyCrystal and BuyPromotionByMoney build _orderData, start a Google Play purchase and report the
 * request, while SendGooglePlayOrder and SendGooglePlayConsume carry the Google Play order and its
 * confirmation to the server. _orderData, _tradeReceipt and _lockRequest are single fields that
 * each purchase overwrites, so only one purchase is tracked at a time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CProto;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using Assets.Core.DataManager;

namespace _Pay
{
    public class PaySystem : IPaySystem
    {
        #region define
        //global　
        private OrderData _orderData;
        /// <summary>
        /// Set when a receipt check or Google Play confirmation is sent; the iTunes and Google Play
        /// replies clear it. While it is non-empty, each promotion refresh resends the Google Play
        /// confirmation.
        /// </summary>
        private string _tradeReceipt;
        //global

        //global for promotion
        private CProto.GoodsPromotionCliData _tradePromotionClipData;
        //global for promotion

        LockScreenRequest _lockRequest;

        public DateTime goodsPromotionStartTime { get; private set; }

        /// <summary>
        /// Refilled in place by RefreshGoodsPromotionData. goodPromotionList returns this same
        /// instance, so callers see every refresh.
        /// </summary>
        private List<CProto.GoodsPromotionCliData> _goodPromotionList = new List<CProto.GoodsPromotionCliData>();
        private DataManager<RechargeInfoData> _rechargeInfoData = new DataManager<RechargeInfoData>();
        /// <summary>
        /// Recharge rows keyed by RechargeType, except month cards, which the constructor files
        /// under key 0.
        /// </summary>
        private Dictionary<int, List<RechargeInfoData>> _rechargeShopDic = new Dictionary<int, List<RechargeInfoData>>();
        #endregion define



        #region public action define
        //public action

        public System.Action goodsPromotionEvent { get; set; }

        //public action for promotion

        //public field
        public List<CProto.GoodsPromotionCliData> goodPromotionList
        {
            get
            {
                return _goodPromotionList;
            }
        }

        /// <summary>
        /// Picks one promotion with Normal display, by shop position priority: RandomClamp first,
        /// then ItemStore, then MaterialStore. Within a position the first list entry wins, and the
        /// result is null if nothing matches.
        /// </summary>
        public CProto.GoodsPromotionCliData AvailablePromotionClipData
        {
            get
            {
                CProto.GoodsPromotionCliData data = goodPromotionList.Find(
                        (CProto.GoodsPromotionCliData data2) => { return (data2.m_nPos == (int)DropItemShopType.RandomClamp) && (data2.m_nShowType == (int)ItemShowType.Normal); });


                if (data == null)
                {
                    data = goodPromotionList.Find(
                        (CProto.GoodsPromotionCliData data2) => { return (data2.m_nPos == (int)DropItemShopType.ItemStore) && (data2.m_nShowType == (int)ItemShowType.Normal); });
                }

                if (data == null)
                {
                    data = goodPromotionList.Find(
                        (CProto.GoodsPromotionCliData data2) => { return (data2.m_nPos == (int)DropItemShopType.MaterialStore) && (data2.m_nShowType == (int)ItemShowType.Normal); });
                }

                return data;
            }
        }

        /// <summary>
        /// Reads the current order, so it has a value only after a purchase flow has set
        /// _orderData.
        /// </summary>
        private string _orderId
        {
            get
            {
                return _orderData. orderId;
            }
        }

        public void InitSystem(RoleSyncData data)
        {
            RefreshGoodsPromotionData(data.m_bPromotionShow);
        }

        /// <summary>
        /// Stamps goodsPromotionStartTime with local time, replaces the list contents with the
        /// server array, then retries any pending Google Play confirmation.
        /// </summary>
        private void RefreshGoodsPromotionData(CProto.GoodsPromotionCliData[] promotionList)
        {
            goodsPromotionStartTime = DateTime.Now;
            _goodPromotionList.Clear();
            _goodPromotionList.AddRange(promotionList);
            FireBadTrade();
        }

        /// <summary>
        /// check local data incase of some trade failed
        /// </summary>
        private void FireBadTrade()
        {
            if (!string.IsNullOrEmpty(_tradeReceipt))
            {
                SendGooglePlayConsume();
            }
        }
        #endregion public action define

        #region public method define
        public PaySystem()
        {
            // Loading happens here, so GetRechargeDataById and the grouped lists are ready as soon
            // as the system exists.
            _rechargeInfoData.Load("Data/RechargeInfoData");
            foreach (RechargeInfoData info in _rechargeInfoData.Data.Values)
            {
                int rType = 0;
                // Month cards go under key 0 rather than their own type value, so
                // GetRechargeDatasByType(0) returns them together with any rows whose type is 0.
                if (info.RechargeType == (int)RechargeType.RechargeTypeMonthCard)
                {
                    if (!_rechargeShopDic.ContainsKey(rType))
                    {
                        _rechargeShopDic.Add(rType, new List<RechargeInfoData>());
                    }

                    _rechargeShopDic[rType].Add(info);
                }
                else
                {
                    if (!_rechargeShopDic.ContainsKey(info.RechargeType))
                    {
                        _rechargeShopDic.Add(info.RechargeType, new List<RechargeInfoData>());
                    }

                    _rechargeShopDic[info.RechargeType].Add(info);
                }
            }
        }


        /// <summary>
        /// Returns the stored list itself, not a copy, or null for an unknown type.
        /// </summary>
        public List<RechargeInfoData> GetRechargeDatasByType(int type)
        {
            if (_rechargeShopDic.ContainsKey(type))
            {
                return _rechargeShopDic[type];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Clears the caller's list and refills it in the order GetKeyList yields keys. The
        /// unboxing cast requires every key to be an int.
        /// </summary>
        public void GetRechargePageItemsList(ref List<RechargeInfoData> list)
        {
            list.Clear();
            List<object> keyList = null;
            _rechargeInfoData.GetKeyList(ref keyList);
            foreach (var key in keyList)
            {
                list.Add(_rechargeInfoData.GetData((int)key) as RechargeInfoData);
            }
        }


        #region Alvenix pay
        /// <summary>
        /// Shows the pay lock, then wraps the current order for the SDK. _orderData becomes the
        /// wrapper so that VerifyAlvenixReceipt can cast it back.
        /// </summary>
        private void AlvenixPay(Assets.GameLogic.Data.RechargeInfoData data)
        {
            ShowLockScreenRequest();
            AlvenixOrderData alvenixData = new AlvenixOrderData(Localization.Get(data.productName), _orderData);

            AlvenixSDK.Pay(alvenixData);
            _orderData = alvenixData;
        }

        private void AlvenixPay(CProto.GoodsPromotionCliData data)
        {
            ShowLockScreenRequest();
            AlvenixOrderData alvenixData = new AlvenixOrderData(DRAVEVANHelper.ConvertToString(data.m_szProductName), _orderData);
            AlvenixSDK.Pay(alvenixData);
            _orderData = alvenixData;
        }
        #endregion Alvenix pay

        #region AppStore pay
        private void AppstorePay()
        {
        }
        #endregion AppStore pay

        #region GooglePlay pay
        private void GooglePlayPay()
        {
            GoogleAccountManager.GooglePlayBuy(_orderData.payId);
        }


        #endregion GooglePlay pay

        /// <summary>
        /// If either argument is empty, only the pay lock is released. Otherwise the order id is
        /// recorded as pending and the verification is sent; a reply of 1 runs FirePaySuccess, and
        /// anything else shows a failure bubble. A non-numeric alvenixUserId leaves lyid at 0.
        /// </summary>
        public void VerifyAlvenixReceipt(string alvenixUserId, string paySign)
        {
            if (string.IsNullOrEmpty(paySign) || string.IsNullOrEmpty(alvenixUserId))
            {
                HideLockScreenRequest();
                return;
            }

            HideLockScreenRequest();
            AlvenixOrderData order = _orderData as AlvenixOrderData;
            _tradeReceipt = order.orderId;

            CMD_LY_CRYSTAL_BUY_VERIFYCS cs = new CMD_LY_CRYSTAL_BUY_VERIFYCS();
            cs.Cmd = command.CMD_LY_CRYSTAL_BUY_VERIFY;
            cs.m_nBuyType = _orderData.consumeType;
            int lyid = 0;
            if (!Int32.TryParse(alvenixUserId, out lyid))
            { }

            cs.m_nLYID = lyid;

            cs.m_nBuyID = _orderData.rechargeId;
            // Each string field is sent as bytes, with its length cast to short in the matching
            // _arraylen field.
            cs.m_sValue = DRAVEVANHelper.ConvertToBytes(_orderData.realPrice);
            cs.m_sValue_arraylen = (short)cs.m_sValue.Length;
            cs.m_szOrder = DRAVEVANHelper.ConvertToBytes(_orderData.orderId);
            cs.m_szOrder_arraylen = (short)cs.m_szOrder.Length;
            cs.m_szAPP = DRAVEVANHelper.ConvertToBytes(GameLayer.RoleSystem.guid.ToString());
            cs.m_szAPP_arraylen = (short)cs.m_szAPP.Length;
            cs.m_szProduct = DRAVEVANHelper.ConvertToBytes(_orderData.payId);
            cs.m_szProduct_arraylen = (short)cs.m_szProduct.Length;
            cs.m_szSign = DRAVEVANHelper.ConvertToBytes(paySign);
            cs.m_szSign_arraylen = (short)cs.m_szSign.Length;

            GameLayer.NetCmdSystem.ExcuteCmd(cs, (CProto.PackSC packSc) =>
            {
                HideLockScreenRequest();
                CProto.CMD_LY_CRYSTAL_BUY_VERIFYSC netResult = packSc.scCMD_LY_CRYSTAL_BUY_VERIFY;
                if (netResult.m_nRet == 1)
                {
                    FirePaySuccess(netResult.m_gpCurShow);
                }
                else
                {
                    UIManager.ShowBubbleWidget(Localization.Get("buy_failed_desc"));
                }
            }, null, 0f);
        }

        /// <summary>
        /// Success path shared by all verification replies: first the tip and analytics, then the
        /// promotion list refresh, then the promotion event.
        /// </summary>
        void FirePaySuccess(CProto.GoodsPromotionCliData[] m_gpCurShow)
        {
            ShowVipExpObtainAndFBEvent();
            RefreshGoodsPromotionData(m_gpCurShow);
            FireGoodPromotionEvent();
        }

        #region PlatformMonitorTool
        /// <summary>
        /// Shows the pay lock and reports the charge request. Price and amount are parsed from the
        /// order's strings, values that cannot be parsed are reported as 0, and the currency is
        /// fixed to CNY.
        /// </summary>
        void OnRechargeRequest(string paymentType)
        {
            ShowLockScreenRequest();
            double valueTemp = 0;
            if (!double.TryParse(_orderData.realPrice, out valueTemp))
            { }
            int valueTemp2 = 0;
            if (!int.TryParse(_orderData.commodityAmount, out valueTemp2))
            { }
            PlatformMonitorTool.OnChargeRequest(_orderData.orderId, _orderData.payId,
                valueTemp, "CNY", valueTemp2, paymentType);
        }
        #endregion PlatformMonitorTool


        /// <summary>
        /// The order id concatenates the role guid, the server time and the recharge ID; for
        /// example, guid 42, time 1000 and ID 7 give "4210007". Payment goes through Google Play
        /// using data.GoogleID.
        /// </summary>
        public void BuyCrystal(Assets.GameLogic.Data.RechargeInfoData data, System.Action<bool> handler = null)
        {
            string orderId = Convert.ToString(GameLayer.RoleSystem.guid) + GameLayer.RoleSystem.serverTime.ToString() + data.ID;

            // use 1.00 as price for testing
            _orderData = new CommonOrderData((int)ConsumeType.BuyChipGold, data.ID, data.ItuneID, orderId, "1.00", data.CommodityAmount.ToString());

            string paymentType = null;

            _orderData.payId = data.GoogleID;
            paymentType = "GooglePlayIAP";

            GooglePlayPay();

            if (!string.IsNullOrEmpty(paymentType))
            {
                OnRechargeRequest(paymentType);
            }
        }




        #region AppStore Receipt Verify Related
        /// <summary>
        /// An empty receipt only releases the lock. Otherwise the receipt stays pending until the
        /// reply and is sent with the consume type and recharge ID of the current CommonOrderData.
        /// </summary>
        public void VerifyITuneReceipt(string receipt)
        {
            if (string.IsNullOrEmpty(receipt))
            {
                HideLockScreenRequest();
                return;
            }

            HideLockScreenRequest();
            // record and send
            _tradeReceipt = receipt;

            CommonOrderData cOrder = _orderData as CommonOrderData;

            CMD_ITUNE_CRYSTAL_BUY_VERIFYCS cs = new CMD_ITUNE_CRYSTAL_BUY_VERIFYCS();
            cs.Cmd = command.CMD_ITUNE_CRYSTAL_BUY_VERIFY;
            cs.m_szReceipt = System.Text.Encoding.UTF8.GetBytes(receipt);
            cs.m_szReceipt_arraylen = (short)cs.m_szReceipt.Length;
            cs.m_nBuyType = cOrder.consumeType;
            cs.m_nBuyID = cOrder.rechargeId;

            GameLayer.NetCmdSystem.ExcuteCmd(cs, (CProto.PackSC pack) =>
            {

                // Cleared before the result is checked, so a failed verification is not retried by
                // FireBadTrade.
                _tradeReceipt = null;
                HideLockScreenRequest();
                CMD_ITUNE_CRYSTAL_BUY_VERIFYSC txt = pack.scCMD_ITUNE_CRYSTAL_BUY_VERIFY;
                if (txt.m_nRet == 1)
                {
                    FirePaySuccess(txt.m_gpCurShow);
                }
                else
                {
                    UIManager.ShowBubbleWidget(Localization.Get("buy_failed_desc"));
                }
            }, null, 0f);
        }
        #endregion AppStore Receipt Verify Related


        public RechargeInfoData GetRechargeDataById(int id)
        {
            return _rechargeInfoData.GetData(id) as RechargeInfoData;
        }
        #endregion

        #region For Promotion

        private CProto.GoodsPromotionCliData LookupClipDataByPromotionId(
            int promotionId)
        {
            GoodsPromotionCliData retVal = goodPromotionList.Find(
                (CProto.GoodsPromotionCliData data) =>
                {
                    return data.m_nPromationId == promotionId;
                }
            );

            return retVal;
        }

        private CProto.GoodsPromotionCliData LookupClipDataByRechargeInfoId(
            int rechargeInfoId)
        {
            GoodsPromotionCliData retVal = goodPromotionList.Find(
                (CProto.GoodsPromotionCliData data) =>
                {
                    return data.m_nRechargeID == rechargeInfoId;
                }
            );

            return retVal;
        }

        private void FireGoodPromotionEvent()
        {
            if (goodsPromotionEvent != null)
            {
                goodsPromotionEvent();
            }
        }
        #endregion

        #region public method dealing with buy promotion

        /// <summary>
        /// A null clipData sends ID 0 and, on success, releases the daily change flag without
        /// showing a bubble. Cost type 1 adds a success or failure sound to the bubble. Every reply
        /// refreshes the promotion list from the server and fires the event, and handler is passed
        /// on to ExcuteCmd.
        /// </summary>
        public void BuyPromotionByCrystal(CProto.GoodsPromotionCliData clipData, OnCmdComplete handler = null)
        {
            CProto.CMD_GAMECONSUME_PACKAGE_BUYCS cs = new CProto.CMD_GAMECONSUME_PACKAGE_BUYCS();
            cs.Cmd = CProto.command.CMD_GAMECONSUME_PACKAGE_BUY;
            if (clipData == null)
            {
                cs.m_nID = 0;
            }
            else
            {
                cs.m_nID = clipData.m_nRechargeID;
            }


            GameLayer.NetCmdSystem.ExcuteCmd(cs, (CProto.PackSC packSc) =>
            {
                CProto.CMD_GAMECONSUME_PACKAGE_BUYSC netResult = packSc.scCMD_GAMECONSUME_PACKAGE_BUY;
                if (netResult.m_bSuc == 1)
                {
                    if (clipData != null && clipData.m_nCostType == 1)
                    {
                        AudioManager.Instance.PlayEffect(AudioGame.Instance.effectCommonSucceeded, 0f, false, 1f, 1f);
                        UIManager.ShowBubbleWidget(Localization.Get("buy_success_desc"));
                    }
                    else if (clipData != null)
                    {
                        UIManager.ShowBubbleWidget(Localization.Get("buy_success_desc"));
                    }

                    if (clipData == null)
                    {
                        //每日逛大礼包结束
                        GameLayer.RoleSystem.ReleaseDailyChangeFlag(9);
                    }
                }
                else if (clipData != null && clipData.m_nCostType == 1)
                {
                    AudioManager.Instance.PlayEffect(AudioGame.Instance.effectBattleFailure, 0f, false, 1f, 1f);
                    UIManager.ShowBubbleWidget(Localization.Get("buy_failed_desc"));
                }
                else if (clipData != null)
                {
                    UIManager.ShowBubbleWidget(Localization.Get("buy_failed_desc"));
                }

                RefreshGoodsPromotionData(netResult.m_gpCurShow);
                FireGoodPromotionEvent();
            }, handler, 1f);
        }

        /// <summary>
        /// clipData must not be null. The order id ends with the clip's m_nPos value. The clip is
        /// kept in _tradePromotionClipData so that ShowVipExpObtainAndFBEvent can later read its
        /// worth and VIP score.
        /// </summary>
        public void BuyPromotionByMoney(CProto.GoodsPromotionCliData clipData, OnCmdComplete handler = null)
        {
            int promotionId = clipData.m_nPos;

            string orderId = Convert.ToString(GameLayer.RoleSystem.guid) + GameLayer.RoleSystem.serverTime.ToString() + promotionId;

            //use 1.00 as price for testing
            _orderData = new CommonOrderData((int)ConsumeType.BuyPackage, clipData.m_nRechargeID, clipData.m_nPromationId,
                DRAVEVANHelper.ConvertToString(clipData.m_szItunesID),orderId,
                "1.00", clipData.m_nCommodityAcount.ToString());
            _tradePromotionClipData = clipData;

            string paymentType = string.Empty;

            _orderData.payId = DRAVEVANHelper.ConvertToString(clipData.m_szGoogleID);
            paymentType = "GooglePlayIAP";
            
            GooglePlayPay();

            if (!string.IsNullOrEmpty(paymentType))
            {
                OnRechargeRequest(paymentType);
            }
        }

        /// <summary>
        /// Month cards use the same Google Play flow as crystals.
        /// </summary>
        public void BuyMonthCardByMoney(Assets.GameLogic.Data.RechargeInfoData data, System.Action<bool> handler = null)
        {
            BuyCrystal(data, handler);
        }
        #endregion public method dealing with buy promotion
        #region For Google Api Verify
        /// <summary>
        /// signData must hold at least two parts joined by "&amp;&amp;": signed data first, then
        /// the order id. The reply's amount, order and product are stored on GoogleAccountManager
        /// for SendGooglePlayConsume before the verify result is reported.
        /// </summary>
        public void SendGooglePlayOrder(string pID, string signData, string signature)
        {
            string[] bbb = signData.Split(new string[1] { "&&" }, System.StringSplitOptions.None);

            //read the object.
            CProto.CMD_TRADE_GPLAY_ORDERCS cmd = new CProto.CMD_TRADE_GPLAY_ORDERCS();
            cmd.m_szProductId = DRAVEVANHelper.ConvertToBytes(pID);
            cmd.m_szProductId_arraylen = (short)cmd.m_szProductId.Length;

            cmd.m_szSignedData = DRAVEVANHelper.ConvertToBytes(bbb[0]);
            cmd.m_szSignedData_arraylen = (short)cmd.m_szSignedData.Length;

            cmd.m_szOrderId = DRAVEVANHelper.ConvertToBytes(bbb[1]);
            cmd.m_szOrderId_arraylen = (short)cmd.m_szOrderId.Length;

            cmd.m_szSignature = DRAVEVANHelper.ConvertToBytes(signature);
            cmd.m_szSignature_arraylen = (short)cmd.m_szSignature.Length;

            cmd.Cmd = CProto.command.CMD_TRADE_GPLAY_ORDER;

            //send the cmd to the cloud.
            GameLayer.NetCmdSystem.ExcuteCmd(cmd, (CProto.PackSC packSc) =>
            {
                CProto.CMD_TRADE_GPLAY_ORDERSC netResult = packSc.scCMD_TRADE_GPLAY_ORDER;

                //record the data to the global.
                GoogleAccountManager.amount = netResult.m_dwAmount;
                GoogleAccountManager.orderID = DRAVEVANHelper.ConvertToString(netResult.m_szOrderId);
                GoogleAccountManager.productID = DRAVEVANHelper.ConvertToString(netResult.m_szProductId);

                //google pay verify result .
                GoogleAccountManager.GooglePlayVerifyResult(netResult.m_bSuc == 1);

            }, null, 1f);
        }

        /// <summary>
        /// Reports the charge success, then takes worth and VIP score from the kept promotion clip
        /// when consumeType is 2, or from the recharge row otherwise. Worth is reported divided by
        /// 100, so 600 gives 6.0. A positive VIP score adds a gain line, with month-card wording
        /// for month cards.
        /// </summary>
        private void ShowVipExpObtainAndFBEvent()
        {
            int rechargeId = _orderData.rechargeId;
            PlatformMonitorTool.OnChargeSuccess(this._orderId);
            bool isPromotion = (_orderData.consumeType == 2);
            int price = 0;
            int vipScore = 0;
            bool isMonthCard = false;
            if (isPromotion)
            {
                GoodsPromotionCliData promotionClipData = _tradePromotionClipData;
                if (promotionClipData != null)
                {
                    price = promotionClipData.m_nWorth2;
                    vipScore = promotionClipData.m_nVipScore;
                }
            }
            else
            {
                Assets.GameLogic.Data.RechargeInfoData rechargeData = GameLayer.PaySystem.GetRechargeDataById(rechargeId);
                price = rechargeData.worth2;
                vipScore = rechargeData.vipExp;
                isMonthCard = rechargeData.RechargeType == (int)Assets.GameLogic.Data.RechargeType.RechargeTypeMonthCard;
            }

            PlatformMonitorTool.OnPurchaseEvent(((float)price) / 100);

            if (vipScore > 0)
            {
                string tipMessage = "buy_success_desc";
                if (!isPromotion && isMonthCard)
                {
                    tipMessage = "buy_monthcard_success_desc";
                }
                string message = Localization.Get(tipMessage) + "\n" + Localization.Format("vip_exp_gain_key", new object[] { vipScore });
                UIManager.ShowBubbleWidget(message);
            }
            else
            {
                UIManager.ShowBubbleWidget(Localization.Get("buy_success_desc"));
            }
        }
        /// <summary>
        /// Builds the confirmation from the product, order and amount that SendGooglePlayOrder
        /// stored on GoogleAccountManager, with a signature from DRAVEVANHelper.Md5Sum. The product
        /// id is marked as pending until the reply arrives.
        /// </summary>
        public void SendGooglePlayConsume()
        {
            //read the cmd object.
            CProto.CMD_TRADE_GPLAY_ORDER_CONFIRMCS cmd = new CProto.CMD_TRADE_GPLAY_ORDER_CONFIRMCS();

            cmd.m_szProductId = DRAVEVANHelper.ConvertToBytes(GoogleAccountManager.productID);
            _tradeReceipt = GoogleAccountManager.productID;
            cmd.m_szProductId_arraylen = (short)cmd.m_szProductId.Length;

            cmd.m_szOrderId = DRAVEVANHelper.ConvertToBytes(GoogleAccountManager.orderID);
            cmd.m_szOrderId_arraylen = (short)cmd.m_szOrderId.Length;

            cmd.m_dwAmount = GoogleAccountManager.amount;

            //make an signature by md5.
            string text =
                GoogleAccountManager.productID
                + GoogleAccountManager.orderID
                + GoogleAccountManager.amount
                + "<SIGNATURE_SECRET>";
            string MD5s = DRAVEVANHelper.Md5Sum(text);

            cmd.m_szSignature = DRAVEVANHelper.ConvertToBytes(MD5s);
            cmd.m_szSignature_arraylen = (short)cmd.m_szSignature.Length;

            cmd.Cmd = CProto.command.CMD_TRADE_GPLAY_ORDER_CONFIRM;

            GameLayer.NetCmdSystem.ExcuteCmd(cmd, (CProto.PackSC packSc) =>
            {
                CProto.CMD_TRADE_GPLAY_ORDER_CONFIRMSC netResult = packSc.scCMD_TRADE_GPLAY_ORDER_CONFIRM;

                // Cleared whatever the result, so a failed confirmation is not resent on the next
                // refresh. GoogleAccountManager learns the outcome before the UI updates.
                _tradeReceipt = null;//bad trade deal!
                GoogleAccountManager.GooglePlayConfirm(netResult.m_bSuc == 1);

                if (netResult.m_bSuc == 1)
                {
                    FirePaySuccess(netResult.m_gpCurShow);
                }
                else
                {
                    UIManager.ShowBubbleWidget(Localization.Get("buy_failed_desc"));
                }
            }, null, 0f);
        }
        #endregion For Google Api Verify
        /// <summary>
        /// Does nothing when no lock exists or it is already hidden, so the verification paths can
        /// call it more than once.
        /// </summary>
        public void HideLockScreenRequest()
        {
            if (_lockRequest != null && _lockRequest.showing)
            {
                _lockRequest.Show(false);
            }
        }

        /// <summary>
        /// Each call replaces the stored lock with a new one from UIManager; an earlier lock is not
        /// hidden here.
        /// </summary>
        private void ShowLockScreenRequest()
        {
            _lockRequest = UIManager.ShowPayLockRequest();
        }
    }

}
