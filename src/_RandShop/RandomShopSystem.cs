/*
 * Mirrors the server's random shop and reads the common shop config table. InitSystem or a refresh
 * reply replaces the fixed-size slot array with one RandShopItemObj per server item, keyed by
 * position. Purchases address a slot by position plus the current _shopIndex. A successful
 * purchase only marks that slot sold, while a failed one triggers a full refresh. Every change to
 * the slots ends in RandShopItemChangeEvent. The daily refresh flag in RoleSystem controls whether
 * OnGetFlag fetches new stock.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CProto;
using _Quest;
using Assets.GameLogic.Data;

/// <summary>
/// Client view of one random-shop slot, copied from the server item when constructed; only isSaled
/// is changed afterwards.
/// </summary>
public class RandShopItemObj
{
    public int itemID;

    public bool isSaled;

    public int itemNum;

	public int coinType;

	public int price;

	public int cutOff;

	public int finPrice;

	public RandShopItemObj(RandShopItem item)
	{
		itemID = item.m_nItemId;
        // Any non-zero m_bSelled counts as sold.
        isSaled = (item.m_bSelled != 0) ? true : false;
		itemNum = item.m_nNum;
		coinType = item.m_nMoneyType;
		price = item.m_nPrice;
		cutOff = item.m_nCutOff;
		// Integer arithmetic truncates the result: price 250 with cutOff 8 gives 2000/10 = 200,
		// and price 15 with cutOff 7 gives 105/10 = 10.
		finPrice = price * cutOff / 10;
		itemData = GameLayer.ItemSystem.GetItemData(itemID);
	}

	public ItemData itemData
	{
		private set;
		get;
	}
}

namespace _RandShop
{
public class RandShopSystem: IDisposable, _ErrorDispatcher.IErrorDispatcher,IRandShopSystem
{
	public Action RandShopItemChangeEvent
	{
		set;
		get;
	}
    
    /// <summary>
    /// Id of the current shop stock as sent by the server; it is sent back with every buy request.
    /// </summary>
    private uint _shopIndex;

    private uint nextTime;

    private uint refreshToday;

    private int refreshCost;

    private Assets.Core.DataManager.DataManager<Assets.GameLogic.Data.CommonShopData> _commonShopData = new Assets.Core.DataManager.DataManager<Assets.GameLogic.Data.CommonShopData>();

    private int shopLv;

    /// <summary>
    /// It is only ever cleared in the shown code, when a refresh reply carries a next-refresh time
    /// different from the stored one.
    /// </summary>
    private bool _timeUpToRefresh = false;

    private int _commonShopPveCoin = 0;

    private int _commonShopPvpCoin = 0;	
	
    /// <summary>
    /// One entry per server slot, indexed by slot position; Reset replaces the whole array before
    /// every refill.
    /// </summary>
    private RandShopItemObj[] _randShopItems = null;	
	
	/// <summary>
	/// Both coin ids are valid only after GetCommonShopItems has run, because that method resets
	/// and recomputes them.
	/// </summary>
	public int commonShopPveCoin
    {
        get { return _commonShopPveCoin; }
    }

	public int commonShopPvpCoin
    {
        get { return _commonShopPvpCoin; }
    }

	public RandShopSystem()
	{
		GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);
        _commonShopData.Load("Data/CommonShopData");
	}
	
	public void Dispose()
	{
		
	}

	public void InitSystem(RoleSyncData data)
	{
        // The login snapshot goes through the same replace-and-fill steps as OnRefreshShopInfo,
        // but without playing a sound.
        _shopIndex = data.m_stRandShop.m_uShopIndex;

        nextTime = data.m_stRandShop.m_uNextRefreshTime;        

        refreshToday = data.m_stRandShop.m_uRefreshTimes;

        refreshCost = data.m_stRandShop.m_nRefreshCost;

        Reset(data.m_stRandShop.m_stItems_arraylen);

        int pos = 0;

		foreach (RandShopItem item in data.m_stRandShop.m_stItems)
		{
			UpdateRandShopItemByPos(item, pos++);
		}

		FireRandShopItemChangeEvent();        
	}

    public uint GetNextTime()
    {
        return nextTime;
    }

    public uint GetRefreshToday()
    {
        return refreshToday;
    }

    public int GetRefreshCost()
    {
        return refreshCost;
    }

    /// <summary>
    /// Scans every configured common-shop row. Rows with shopType 1 set the PVE coin id and all
    /// others set the PVP coin id, with the last row seen winning. The method returns only the rows
    /// whose shopType equals type, in key-list order.
    /// </summary>
    public List<Assets.GameLogic.Data.CommonShopData> GetCommonShopItems(int type)
    {
        _commonShopPveCoin = 0;
		_commonShopPvpCoin = 0;
        List<Assets.GameLogic.Data.CommonShopData> itemList = new List<Assets.GameLogic.Data.CommonShopData>();
        List<object> keyList = null;
        this._commonShopData.GetKeyList(ref keyList);
        keyList.ForEach((key) =>
		{
			Assets.GameLogic.Data.CommonShopData itemData = this._commonShopData.GetData((int)key) as Assets.GameLogic.Data.CommonShopData;
			if (itemData.shopType == 1) {
				_commonShopPveCoin = itemData.moneyId;
			}
			else{
				_commonShopPvpCoin = itemData.moneyId;
			}
            if (itemData.shopType == type)
            {
                itemList.Add(itemData);
            }
        });

        return itemList;
    }

    /// <summary>
    /// Despite the parameter name, this matches on itemID rather than slot position and returns the
    /// first matching slot, or null.
    /// </summary>
    public RandShopItemObj GetItemDataByIndex(int index)
    {
        foreach (RandShopItemObj itemObj in _randShopItems)
        {
            if (itemObj != null && itemObj.itemID == index)
            {
                return itemObj;
            }
        }
        return null;
    }    

	/// <summary>
	/// Returns null for any position outside the current array, including negatives.
	/// </summary>
	public RandShopItemObj GetItemDataByPos(int pos)
    {
        if (pos >= _randShopItems.Length || pos < 0)
        {
            return null;
        }
        return _randShopItems[pos];
    }

    public int GetItemIDByPos(int pos)
    {
        return GetItemDataByPos(pos).itemID;
    }    
    
    /// <summary>
    /// Out-of-range positions are dropped without a request or a handler call.
    /// </summary>
    public void BuyItem(int pos, OnCmdComplete handler)
    {
        if (pos >= _randShopItems.Length || pos < 0)
        {
            return;
        }
		CMD_RANDSHOP_BUYCS cs = new CMD_RANDSHOP_BUYCS();
        cs.Cmd = command.CMD_RANDSHOP_BUY;
        cs.m_uItemIndex = (uint)pos;
        cs.m_uShopIndex = _shopIndex;        

		GameLayer.NetCmdSystem.ExcuteCmd(cs, this.OnBuyItem, handler, 1.0f);
    }

    /// <summary>
    /// On success only the reported slot is marked sold. On failure the whole shop is refetched
    /// with byHand 1, which leaves the daily flag untouched.
    /// </summary>
    private void OnBuyItem(PackSC pack)
    {
        CMD_RANDSHOP_BUYSC sc = pack.scCMD_RANDSHOP_BUY;
        if (sc.m_bSuc == 1)
        {
            UpdateItemToBeSaledByPos(sc.m_uIndex);
            FireRandShopItemChangeEvent();
        }
		else{
			this.RefreshShopInfo(1);
		}
    }

	public void BuyCommonItem(int buyId,OnCmdComplete handler)
	{
        if (buyId <= 0)
        {
            return;
        }
		
		CMD_COMMON_SHOP_BUYCS cs = new CMD_COMMON_SHOP_BUYCS();
        cs.Cmd = command.CMD_COMMON_SHOP_BUY;
        cs.m_uShopIndex = (uint)buyId;      

		GameLayer.NetCmdSystem.ExcuteCmd(cs, this.OnBuyCommonItem, handler, 1.0f);
	}

    /// <summary>
    /// Only reads the reply; common-shop purchases change no state held here.
    /// </summary>
    private void OnBuyCommonItem(PackSC pack)
    {
        CMD_COMMON_SHOP_BUYSC sc = pack.scCMD_COMMON_SHOP_BUY;
    }

    /// <summary>
    /// byHand is sent as m_bRefresh. Only when it is 0 does the callback release the daily refresh
    /// flag, and it does so before the reply is applied.
    /// </summary>
    public void RefreshShopInfo(int byHand = 0, OnCmdComplete handler = null)
    {
        CMD_RANDSHOP_REQ_INFOCS cs = new CMD_RANDSHOP_REQ_INFOCS();
        cs.Cmd = command.CMD_RANDSHOP_REQ_INFO;
        cs.m_bRefresh = byHand;

		GameLayer.NetCmdSystem.ExcuteCmd(cs, (CProto.PackSC packSc)=>{
           if(byHand == 0){
            	GameLayer.RoleSystem.ReleaseDailyChangeFlag(ECommonFlag.RANDOM_SHOP_REFRESH);
			}
			OnRefreshShopInfo(packSc);
			}, handler, 1.0f);
    }

    /// <summary>
    /// Replaces shop index, timers, cost and all slots from the reply, plays the success sound, and
    /// then notifies listeners.
    /// </summary>
    private void OnRefreshShopInfo(PackSC pack)
    {
        CMD_RANDSHOP_REQ_INFOSC sc = pack.scCMD_RANDSHOP_REQ_INFO;
        if (_timeUpToRefresh && sc.m_uNextRefreshTime != nextTime)
        {
            _timeUpToRefresh = false;
        }

        _shopIndex = sc.m_uShopIndex;
        nextTime = sc.m_uNextRefreshTime;
        refreshToday = sc.m_uRefreshTimes;
        refreshCost = sc.m_nRefreshCost;
        Reset(sc.m_stItems_arraylen);
        int pos = 0;
        foreach (RandShopItem item in sc.m_stItems)
        {
            UpdateRandShopItemByPos(item, pos++);
        }

        AudioManager.Instance.PlayEffect(AudioGame.Instance.effectCommonSucceeded);
        FireRandShopItemChangeEvent();
    }

    /// <summary>
    /// Finds the highest level key in the camp's random-shop level table and returns its first
    /// function parameter. It expects the table to be non-empty.
    /// </summary>
    public int GetTotalItemCount()
    {
        Dictionary<int, CampBuildingLevelData> shopLvDict = GameLayer.CampSystem.randShopLevelDict;
        int maxLv = -1;
        foreach (int key in shopLvDict.Keys)
        {
            if (key > maxLv)
            {
                maxLv = key;
            }
        }
        return shopLvDict[maxLv].funcParam[0];
    }

    public int GetItemsCount()
    {
        return _randShopItems.Length;
    }

    private void UpdateRandShopItemByPos(RandShopItem item, int pos)
    {
        RandShopItemObj itemObj = new RandShopItemObj(item);
        if (itemObj != null)
        {
            _randShopItems[pos] = itemObj;
        }
    }

    /// <summary>
    /// Indexed directly with the server's slot index; marking an already sold slot does nothing.
    /// </summary>
    private void UpdateItemToBeSaledByPos(uint pos)
    {
        if (_randShopItems[pos].isSaled)
        {
            return;
        }
        _randShopItems[pos].isSaled = true;
    }

    private void Reset(int capacity)
    {
        _randShopItems = new RandShopItemObj[capacity];
    }

    private void FireRandShopItemChangeEvent()
    {
        if (RandShopItemChangeEvent != null)
        {
            RandShopItemChangeEvent();
        }
    }

	/// <summary>
	/// Refreshes only when the daily flag is set and releases the flag here too, so the release
	/// also happens outside the refresh callback.
	/// </summary>
	public void OnGetFlag()
	{
		if (GameLayer.RoleSystem.GetDailyChangeFlag(ECommonFlag.RANDOM_SHOP_REFRESH) > 0)
        {
            this.RefreshShopInfo(0);
			GameLayer.RoleSystem.ReleaseDailyChangeFlag(ECommonFlag.RANDOM_SHOP_REFRESH);
        }
	}

	/// <summary>
	/// 网络错误监听器回调
	/// </summary>
	/// <param name="cmd">命令号参数</param>
	/// <param name="errorCode">错误暗号.</param>
	public void ErrorDispatcher( command cmd , ErrorCodeDef.CONSTANT errorCode )
	{
		// Both branches go through OnGetFlag, which asks for new stock only when the daily refresh
		// flag is set.
		if (errorCode == ErrorCodeDef.CONSTANT.GAME_NETCONNECT)
		{
			OnGetFlag();
		}

        //有可能网络延迟使得商店中所选的物品已被出售或商店锁定或在连点购买时由于第一次的购买使得商品处于售罄状态,这时需要刷新商城
        if (errorCode == ErrorCodeDef.CONSTANT.ERROR_RANDSHOP_ITEM_SELLED || errorCode == ErrorCodeDef.CONSTANT.ERROR_COMMONSHOP_ITEM_EXIST || errorCode == ErrorCodeDef.CONSTANT.ERROR_ITEM_CAN_NOT_SELL)
        {
			UIManager.ShowCmdError(cmd,errorCode);
			OnGetFlag();
        }
	}
	
	/// <summary>
	/// 云游商店中花钱解锁格子接口
	/// </summary>
	/// <param name="handler">Handler.</param>
	public void RequestOpenRandShopCell(OnCmdComplete handler)
	{
		// The reply callback is empty, so results reach the caller only through handler, and no
		// local shop state changes.
		CMD_RANDSHOP_OPENCELLCS cs = new CMD_RANDSHOP_OPENCELLCS();
        cs.Cmd = command.CMD_RANDSHOP_OPENCELL;

		GameLayer.NetCmdSystem.ExcuteCmd(cs, (CProto.PackSC pack)=>{
			}, handler, 1.0f);
	}
}
}
//end of file
