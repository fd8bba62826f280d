/*
 * Runs a rotating shop with a countdown to its next refresh. On opening it calls the helper's
 * SetRandshopState, then sells the items returned by GetItemListOfType(1, 11) in bulk, with a
 * summary box and a coin fly. It then draws the shop and subscribes Refresh to the shop's change
 * event. Refresh fills the unlocked cells with shop items and the remaining cells with locked
 * slots that carry the building level unlocking them. Update counts down on server-adjusted time
 * and requests an automatic refresh when it ends; the refresh button asks for confirmation and
 * checks the token-coin cost first.
 */
using UnityEngine;
using System;
using System.Text;
using Assets.GameLogic.Data;
using CProto;
using System.Collections.Generic;
using Assets.Core.Helper;

public class RandShopController : UIBoxBase 
{
    public CellTable cellTable;
    public UILabel ShopInfo;

    private int _selectedPos;
    private DateTime _nextTime;    
    private string _infoText;

    /// <summary>
    /// Items to auto-sell; set on opening and cleared on closing.
    /// </summary>
    List<ItemObj> itemList;

    /// <summary>
    /// Kept in a field so the SellGoldItem callback can show the summary built before the call.
    /// </summary>
    private string _sellItemDesc = string.Empty;
    void Awake()
    {
        cellTable.Index = 0;
        cellTable.ShowEmptySlot = false;
    }

    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            DRAVEVANHelper.SetRandshopState();
            AutoSellMoneyItem();
            Refresh();
            GameLayer.RandShopSystem.RandShopItemChangeEvent += this.Refresh;
        }
        else
        {
            itemList = null;
            GameLayer.RandShopSystem.RandShopItemChangeEvent -= this.Refresh;
            //取消选择的时候，隐藏高亮.
            if (this.lastItemCell != null)
            {
                lastItemCell.highlightSprite.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns at once when there is nothing to sell. Otherwise builds a header line, one line per
    /// item and a total line, joined by newlines without a trailing one. The total is the sum of
    /// count times sale price; for example, 3 items priced 10 and 2 priced 5 give 40.
    /// </summary>
    void AutoSellMoneyItem()
    {
        itemList = GameLayer.ItemSystem.GetItemListOfType(1, 11);
        if (itemList.Count <= 0) return;

        int money = 0;


        List<string> listStr = new List<string>();
        Action<string> AddText = str => {
            listStr.Add(str);
        };

        AddText(Localization.Get("dialog_sell_desc"));
        itemList.ForEach(new Action<ItemObj>((ItemObj item) => {
            money += item.itemNum * item.itemData.salePrice;
            AddText(Localization.Format("dialog_item_unit", Localization.Get(item.itemData.name), item.itemNum));
        }));
        AddText(Localization.Format("dialog_auto_sale_Item",money.ToString()));

        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < listStr.Count; i++)
        {
            builder.Append(listStr[i]);
            if (i != listStr.Count - 1)
            {
                builder.Append('\n');
            }
        }
        _sellItemDesc = builder.ToString();
        // notifyDelay is set before selling; the callback then shows the summary and flies the
        // coin total to the player's coin icon.
        GameLayer.RoleSystem.notifyDelay = true;
        GameLayer.ItemSystem.SellGoldItem(() =>
        {
            UIManager.ShowConfirmBox(_sellItemDesc, UIConfirmBox.ButtonType.YES, null);
            DRAVEVANHelper.AddFly(this.gameObject, PlayerInfo.Inst.coinFlyTrans.gameObject,"icon_coin",money,null);
        });        
    }

    private RandShopItemCell _lastItemCell;
    /// <summary>
    /// Setting this hides the previous cell's highlight before showing the new one's.
    /// </summary>
    public RandShopItemCell lastItemCell
    {
        get { return _lastItemCell; }
        set
        {
            if (lastItemCell != null)
            {
                _lastItemCell.highlightSprite.SetActive(false);
            }
            _lastItemCell = value;
            _lastItemCell.highlightSprite.SetActive(true);
        }
    }

    void Refresh()
    {
        System.DateTime unixTime = new System.DateTime(1970, 1, 1);
        // GetNextTime is read as seconds since the Unix epoch and turned into a DateTime for the
        // countdown in Update.
        this._nextTime = unixTime.AddSeconds(GameLayer.RandShopSystem.GetNextTime());

        //得到可用的道具的个数--
        int count = GameLayer.RandShopSystem.GetItemsCount();
        //得到总的个数.
        int max = GameLayer.RandShopSystem.GetTotalItemCount();
        // Cells 0 to count-1 hold available items, and cells count to max-1 are locked slots.
        cellTable.SetCellCount(max);
        
        for (int i = 0; i < count; i++)
        {
            RandShopItemCell cell = cellTable.GetCell(i).GetComponent<RandShopItemCell>();
            RandShopItemObj data = GameLayer.RandShopSystem.GetItemDataByPos(i);
            cell.Reset(data);
            // Sold items get no click handler, so they cannot open the buy page again.
            if (!data.isSaled)
            {
                cell.onCellClickEvent = (iconcell) =>
                {
                    this.ShowBuyPage(iconcell);
                };
            }
            else
            {
                cell.onCellClickEvent = null;
            }
            cell.BGSprite.enabled = false;
        }
        List<CampBuildingLevelData> list = GameLayer.CampSystem.GetBuildingLevelDatasOrderedByLeadership((int)CampBuildingFunctionType.RAND_SHOP);
        // Levels are sorted by their first function parameter. For each locked slot i, listIndex
        // skips every level whose parameter is at most i, so the slot gets the first level with a
        // larger value. Example: with parameters 6, 8 and 10, slot 7 gets the level with 8. Past
        // the last level, no level is assigned and the cell keeps its earlier value.
        list.Sort((x, y) => { return (int)(x.funcParam[0] - y.funcParam[0]); });
        int listIndex = 0;
        for (int i = count; i < max; i++)
        {
            RandShopItemCell itemcell = cellTable.GetCell(i).GetComponent<RandShopItemCell>();
            // Only the first locked slot is marked as the one being unlocked.
            itemcell.isUnlockingOne = (i == count);
            while (listIndex < list.Count && list[listIndex].funcParam[0] <= i)
            {
                listIndex++;
            }
            if (listIndex < list.Count)
                itemcell.unlockingBuildingLevelData = list[listIndex];
            RandShopItemObj data = GameLayer.RandShopSystem.GetItemDataByPos(i);
            itemcell.Reset(data, true);
            // trigger unlock
            itemcell.onCellClickEvent = (iconcell) =>
            {
                itemcell.Unlock(iconcell);
                this.lastItemCell = itemcell;
            };
        }

        // Prepares the cost text used by the confirm box that onRefreshBtn opens.
        this._infoText = Localization.Format("RandShop_RefreshCost", GameLayer.RandShopSystem.GetRefreshCost().ToString());
    }

    void Update()
    {   
        // Remaining time is _nextTime minus local time shifted by the server offset. While it is
        // positive it shows as HH:MM:SS. At or below zero, RefreshShopInfo(0) is requested each
        // frame until Refresh moves _nextTime forward.
        TimeSpan time = (this._nextTime - DateTime.Now.AddSeconds(GameLayer.RoleSystem.timeSpanServer.TotalSeconds));
        if(time.TotalSeconds > 0)
        {
            ShopInfo.text = Localization.Format("RandShop_NextTimeRefresh",
                time.Hours.ToString("00"),
                time.Minutes.ToString("00"),
                time.Seconds.ToString("00"));
        }
        else
        {            
            GameLayer.RandShopSystem.RefreshShopInfo(0);           
        }
    }

    public void ShowBuyPage(IconCell iconCell)
    {
        lastItemCell = iconCell as RandShopItemCell;
        this._selectedPos = iconCell.Index;
        UIManager.ShowItemMsgBox(null, iconCell as ItemCell, UIItemMsgBox.ItemMsgBoxType.RANDSHOP);
    }

    //手动刷新商店.
    public void OnRefreshByHand()
    {
        GameLayer.RandShopSystem.RefreshShopInfo(1);        
    }
    /// <summary>
    /// Confirm result handler: on yes, shows the lack-of-diamond box when the refresh cost exceeds
    /// tokenCoin, and otherwise requests the manual refresh.
    /// </summary>
    public void OnRefreshByHand1(UIConfirmBox.ResultID result)
    {
        if (result == UIConfirmBox.ResultID.YES)
        {
            if (GameLayer.RandShopSystem.GetRefreshCost() > GameLayer.RoleSystem.tokenCoin)
            {
                UIManager.ShowLackDiamondBox(null);
            }
            else
            {
                this.OnRefreshByHand();
            }
        }
    }

    /// <summary>
    /// Opens a yes/no box with the cost text built in Refresh; its result goes to OnRefreshByHand1.
    /// </summary>
    public void onRefreshBtn()
    {
        UIConfirmBox.ButtonType type = UIConfirmBox.ButtonType.YESNO;
        UIManager.ShowConfirmBox(_infoText, type,
            this.OnRefreshByHand1, UIConfirmBox.ResultID.All, false,
            Localization.Get("btn_label_ladderrefresh"));
    }
}
