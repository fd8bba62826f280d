/*
 * Tracks when the coin and crystal lotteries next allow a free draw and how many free draws
 * remain, and sends buy and info requests to the server. Free times are absolute local DateTime
 * values built from the server's seconds-remaining. Remaining counts are a configured maximum
 * minus the number already bought, updated by role sync, the info reply and the daily reset. Draw
 * results reach the UI through ShowResultEvent, and state refreshes go out through
 * DialyReleaseEvent.
 */
namespace _travellerBar
{
    using _ErrorDispatcher;
    using Assets.Core.DataManager;
    using Assets.GameLogic.Data;
    using CProto;
    using System;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class TravellerBarSystem : IDisposable, IErrorDispatcher, ITravellerBarSystem
    {

        public DateTime _coinFreeTime { get; set; }

        public int _coinFreeLeftNum { get; set; }

        public DateTime _crystalFreeTime { get; set; }

        public int _crystalFreeLeftNum { get; set; }

        public Action DialyReleaseEvent { get; set; }

        public Action<TrBarRewardItem[]> ShowResultEvent { get; set; }

        private DataManager<TravellerBarItemData> _travellerBarCost = new DataManager<TravellerBarItemData>();

        /// <summary>
        /// Registers for error dispatch and loads the per-type cost table once, at construction.
        /// </summary>
        public TravellerBarSystem()
        {
            GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);
            this._travellerBarCost.Load("Data/TravellerBarItemData");
        }

        public void Dispose()
        {
        }

        private void FireDialyReleaseEvent()
        {
            if (this.DialyReleaseEvent != null)
            {
                this.DialyReleaseEvent();
            }
        }

        private void FireResult(TrBarRewardItem[] item)
        {
            this.ShowResultEvent(item);
        }

        /// <summary>
        /// Looks up the cost row keyed by the lottery type's integer value.
        /// </summary>
        public int GetCostOfType(LotteryType type)
        {
            TravellerBarItemData data = _travellerBarCost.GetData((int)type) as TravellerBarItemData;
            return data.cost;
        }

        /// <summary>
        /// Returns 1 if either currency has a free draw due now with draws left, else 0. For
        /// example, coin time passed with 0 coin draws left and crystal time still ahead gives 0.
        /// </summary>
        public int GetHasFreeChance()
        {
            if (((this._coinFreeTime <= DateTime.Now) && (this._coinFreeLeftNum > 0)) || ((this._crystalFreeTime <= DateTime.Now) && (this._crystalFreeLeftNum > 0)))
            {
                return 1;
            }
            return 0;
        }

        public void InitSystem(RoleSyncData data)
        {
            // Seconds remaining become a local deadline: m_nCoinTime 3600 means free one hour
            // after this call, and 0 or less means free now.
            this._coinFreeTime = DateTime.Now.AddSeconds((double)data.m_stTravellerBar.m_nCoinTime);
            this._crystalFreeTime = DateTime.Now.AddSeconds((double)data.m_stTravellerBar.m_nCrystalTime);
            this._coinFreeLeftNum = GlobalConf.GetValue(CONSTANT.Guide_QuitInvasionTeamUI) - data.m_stTravellerBar.m_nCoinBuyNum;
            this._crystalFreeLeftNum = GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_TRAVELLERBAR_CRYSTAL_NUM) - data.m_stTravellerBar.m_nCrystalBuyNum;
            this.FireDialyReleaseEvent();
        }

        private void OnRefreshTime(PackSC pack)
        {
            CMD_TRAVELLERBAR_INFO_REQSC pdata = pack.scCMD_TRAVELLERBAR_INFO_REQ;
            this._coinFreeTime = DateTime.Now.AddSeconds((double)pdata.m_nCoinTime);
            this._crystalFreeTime = DateTime.Now.AddSeconds((double)pdata.m_nCrystalTime);
            this._coinFreeLeftNum = GlobalConf.GetValue(CONSTANT.Guide_QuitInvasionTeamUI) - pdata.m_nCoinBuyNum;
            this._crystalFreeLeftNum = GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_TRAVELLERBAR_CRYSTAL_NUM) - pdata.m_nCrystalBuyNum;
        }

        public void OnBuy(LotteryType type, bool free, OnCmdComplete handler)
        {
            CMD_TRAVELLERBAR_BUYCS cs = new CMD_TRAVELLERBAR_BUYCS();
            cs.Cmd = command.CMD_TRAVELLERBAR_BUY;
            cs.m_nType = (int)type;
            cs.m_nFree = free ? 1 : 0;
            // A free buy finishes the matching guide step on success. Its completion callback
            // re-requests the info so that free times and counts refresh, passing handler on to
            // that request instead of running it directly.
            if (free)
            {
                GameLayer.NetCmdSystem.ExcuteCmd(cs, delegate (PackSC pack)
                {
                    if (type == LotteryType.CoinOne)
                    {
                        GameLayer.GuideSystem.FinishGuiding(3, true, null);
                    }
                    else if (type == LotteryType.CrystalOne)
                    {
                        GameLayer.GuideSystem.FinishGuiding(10, true, null);
                    }
                    this.OnGetResult(pack);
                }, delegate ()
                {
                    this.RequireFreeTime(handler);
                }, 1f);
            }
            else
            {
                GameLayer.NetCmdSystem.ExcuteCmd(cs, new NetMsgHandler(this.OnGetResult), handler, 1f);
            }
        }

        private void OnGetResult(PackSC pack)
        {
            CMD_TRAVELLERBAR_BUYSC pdata = pack.scCMD_TRAVELLERBAR_BUY;
            int length = pdata.m_listItems_arraylen;
            TrBarRewardItem[] rewards = pdata.m_listItems;
            ItemObj[] items = new ItemObj[length];
            for (int i = 0; i < length; i++)
            {
                ItemObj iobj = new ItemObj();
                TrBarRewardItem item = rewards[i];
                iobj.itemID = item.m_nItemId;
                iobj.itemNum = item.m_nNum;
                iobj.Reset();
                items[i] = iobj;
            }
            // For a ten-item result, the reward at index 9 is swapped with one at a random index
            // from 0 to 7, since the int overload of Random.Range excludes its upper bound.
            if (length == 10)
            {
                int rn = UnityEngine.Random.Range(0, 8);
                TrBarRewardItem temp = rewards[9];
                rewards[9] = rewards[rn];
                rewards[rn] = temp;
            }
            this.FireResult(rewards);
        }

        private void RequireFreeTime(OnCmdComplete handler)
        {
            CMD_TRAVELLERBAR_INFO_REQCS cs = new CMD_TRAVELLERBAR_INFO_REQCS();
            cs.Cmd = command.CMD_TRAVELLERBAR_INFO_REQ;
            GameLayer.NetCmdSystem.ExcuteCmd(cs, new NetMsgHandler(this.OnRefreshTime), handler, 1f);
        }

        /// <summary>
        /// The daily reset restores both remaining counts to their configured maximum but leaves
        /// the free times unchanged, then releases daily flag 1 and notifies listeners.
        /// </summary>
        public void TrabarDailyChange()
        {
            this._coinFreeLeftNum = GlobalConf.GetValue(CONSTANT.Guide_QuitInvasionTeamUI);
            this._crystalFreeLeftNum = GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_TRAVELLERBAR_CRYSTAL_NUM);
            GameLayer.RoleSystem.ReleaseDailyChangeFlag(1);
            this.FireDialyReleaseEvent();
        }

        /// <summary>
        /// A network-connect error re-raises DialyReleaseEvent, and the three traveller bar errors
        /// are shown to the player. Any other code is ignored here.
        /// </summary>
        public void ErrorDispatcher(command cmd, ErrorCodeDef.CONSTANT errorCode)
        {
            if (errorCode == ErrorCodeDef.CONSTANT.GAME_NETCONNECT)
            {
                this.FireDialyReleaseEvent();
            }
            if ((errorCode == ErrorCodeDef.CONSTANT.ERROR_TRAVELLER_BAR_BUY_TYPE_ERR) || (errorCode == ErrorCodeDef.CONSTANT.ERROR_TRAVELLER_BAR_FREE_TIME_ERR) || (errorCode == ErrorCodeDef.CONSTANT.ERROR_TRAVELLER_BAR_REWARD_ERR))
            {
                UIManager.ShowCmdError(cmd, errorCode, null);
            }
        }
    }

}
