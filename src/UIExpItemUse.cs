/*
 * Opens a dialog for using an experience item. It shows the item's name, an experience description
 * and one item cell, then builds one to three use buttons based on the owned count. Each button
 * uses a fixed amount, capped at the count, through MercenaryFuncItem and then closes the dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Core.Helper;

public class UIExpItemUse : UIBoxBase
{
    public UIGrid _grid;
    public GameObject _itemCell;
    public GameObject _itemRoot;

    public UILabel _itemNameLabel;
    public UILabel _itemDescLabel;

    public UIWidget _bgWidget;

    private Assets.GameLogic.Data.ItemData _itemData;
    private Assets.GameLogic.Data.ItemExpData _itemExpData;

    public void ResetExpItem(int itemId, int itemCnt)
    {
        _itemData = GameLayer.ItemSystem.GetItemData(itemId);
        _itemExpData = GameLayer.ItemSystem.GetItemExpData(itemId);

        _itemNameLabel.text = Localization.Get(_itemData.name);
        _itemDescLabel.text = Localization.Format("dialog_exp_desc", _itemExpData.exp);

       
        // The item cell is created only on the first call and reused afterward as child 0.
        if(_itemRoot.transform.childCount == 0)
        {
            NGUITools.AddChild(_itemRoot,_itemCell);
        }
        ItemCell itemCell = _itemRoot.transform.GetChild(0).GetComponent<ItemCell>();

        ItemObj itemObj = new ItemObj();
        itemObj.itemID = itemId;
        itemObj.Reset();
        itemObj.itemNum = itemCnt;
        itemCell.Reset(itemObj);
        // The displayed cell is set to be not clickable, show no tips and not be selectable.
        itemCell.clickable = false;
        itemCell.showTips = false;
        itemCell.selectable = false;


        int buttonCnt = 0;
        // Counts above 100 get three buttons, 11 to 100 get two, and 10 or fewer get one.
        if (itemCnt > 100) { buttonCnt = 3; }
        else if (itemCnt > 10 && itemCnt <= 100) { buttonCnt = 2; }
        else { buttonCnt = 1; }

        GameObject childGo = _grid.GetChild(0).gameObject;
        // The first grid child is passed with buttonCnt to ResetListCount before repositioning,
        // and the loop below reads children 0 to buttonCnt-1.
        DRAVEVANHelper.ResetListCount(_grid.transform, childGo, 0, buttonCnt, DRAVEVANHelper.ListDirection.DOWN, true);
        _grid.Reposition();

        for (int i = 0; i < buttonCnt;i++)
        { 
            UIButton button = _grid.GetChild(i).GetComponent<UIButton>();
            int itemUseCount = 1;
            if (i == 0)
                { itemUseCount = 10; }
            else if (i == 1)
                { itemUseCount = 100; }
            else 
                { itemUseCount = itemCnt; }

            UILabel countLabel = button.GetComponentInChildren<UILabel>();
            // Amounts are 10, 100 and the whole count, each capped at itemCnt. For 150 items the
            // buttons read 10, 100 and 150; for 50 they read 10 and 50; for 5 a single button
            // reads 5.
            int itemUseCnt = Mathf.Min(itemCnt, itemUseCount);
            countLabel.text = Localization.Format("item_exp_use_cnt", itemUseCnt);

            // itemUseCnt is declared inside the loop, so each closure keeps its own amount.
            // Assigning a new list replaces any handlers left from an earlier call.
            List<EventDelegate> eventList = new List<EventDelegate>();
            eventList.Add(new EventDelegate(() =>
                {
                    MercenaryFuncItem.Instance.UseItem(itemUseCnt);
                    OnClose();
                }));
            button.onClick = eventList;

        }
    }
}
