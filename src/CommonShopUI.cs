/*
 * Lists the items of one of two common shops, chosen by a type number, and shows how much of that
 * shop's coin the player holds. Show stores the type and calls Refresh. Refresh sizes the cell
 * table to the item list, fills each cell, wires its click to ShowBuyPage and shows either the PVE
 * or the PVP widget. While the box is open, Refresh is also subscribed to the item system's change
 * event, so any item change redraws the list and the balance. Closing removes that handler and
 * clears the highlight.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.GameLogic.Data;
using CProto;

public class CommonShopUI : UIBoxBase
{
    public CellTable cellTable;
    public UISprite CoinType;
    public UILabel CoinNUM;
    public GameObject PvpWidget;
    public GameObject PveWidget;

    private int _selectedPos;
    private DateTime _nextTime;
    private string _infoText;
    
    private CommonShopItemCell _lastItemCell;
    /// <summary>
    /// Setting this hides the previous cell's highlight sprite before showing the new one's, so
    /// through this setter only the newly set cell stays lit.
    /// </summary>
    public CommonShopItemCell lastItemCell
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
    /// <summary>
    /// Stays on the PVE shop until Show passes another type.
    /// </summary>
    int _type = (int)CommonShopType.OpenPVE;

    void Awake()
    {
        // Starts the table at index zero and hides empty slots, so the visible cells follow the
        // count later given to SetCellCount.
        cellTable.Index = 0;
        cellTable.ShowEmptySlot = false;
    }

    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            // The close branch removes the same handler, so each opening adds one subscription and
            // each closing removes it.
            GameLayer.ItemSystem.ItemChangedEvent += this.Refresh;
        }
        else
        {
            //取消选择的时候，隐藏高亮.
            GameLayer.ItemSystem.ItemChangedEvent -= this.Refresh;
            if (this.lastItemCell != null)
            {
                lastItemCell.highlightSprite.SetActive(false);
            }
        }

    }

    public void Refresh()
    {
        int coinNum = 0;
        
        List<CommonShopData> shopDatas = GameLayer.RandShopSystem.GetCommonShopItems(this._type);
        int max = shopDatas.Count;
        this.cellTable.SetCellCount(max);

        // The coin icon comes from the first item's money id, so the list must hold at least one
        // item.
        this.CoinType.spriteName = GameLayer.ItemSystem.GetItemData(shopDatas[0].moneyId).icon;
        for (int i = 0; i < max; i++)
        {
            CommonShopItemCell cell = cellTable.GetCell(i).GetComponent<CommonShopItemCell>();
            cell.Reset(shopDatas[i]);
            // The handler is assigned, not added, so each refresh replaces the previous click
            // action on a reused cell.
            cell.onCellClickEvent = (iconcell) =>
            {
                this.ShowBuyPage(iconcell);
            };
        }
        // The balance is the count of the first stack of the shop's coin item, or 0 when none is
        // held.
        if (this._type == (int)CommonShopType.OpenPVE)
        {
            if (GameLayer.ItemSystem.GetFirstItemObjByID(GameLayer.RandShopSystem.commonShopPveCoin) != null)
            {
                coinNum = GameLayer.ItemSystem.GetFirstItemObjByID(GameLayer.RandShopSystem.commonShopPveCoin).itemNum;
            }
            PveWidget.SetActive(true);
            PvpWidget.SetActive(false);
        }
        else if (this._type == (int)CommonShopType.OpenPVP)
        {
            if (GameLayer.ItemSystem.GetFirstItemObjByID(GameLayer.RandShopSystem.commonShopPvpCoin) != null)
            {
                coinNum = GameLayer.ItemSystem.GetFirstItemObjByID(GameLayer.RandShopSystem.commonShopPvpCoin).itemNum;
            }
            PvpWidget.SetActive(true);
            PveWidget.SetActive(false);
        }
        CoinNUM.text = coinNum.ToString();
    }

    //根据传入进来的类型，显示不同的商店--野外或竞技场
    public void Show(int type)
    {
        this._type = type;
        this.Refresh();
    }
    /// <summary>
    /// The clicked cell is cast to the shop cell type for the highlight and to ItemCell for the
    /// message box.
    /// </summary>
    public void ShowBuyPage(IconCell iconCell)
    {
        lastItemCell = iconCell as CommonShopItemCell;
        UIManager.ShowItemMsgBox(null, iconCell as ItemCell, UIItemMsgBox.ItemMsgBoxType.COMMONSHOP);
    }
}
