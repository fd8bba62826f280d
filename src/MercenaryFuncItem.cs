/*
 * Feeds experience items into the shown mercenary. Refresh fills a cell table with the held
 * experience items through a coroutine and wires each cell: a tap uses one item, and a long press
 * opens a quantity box capped at what the mercenary can still absorb. UseItem checks that cap
 * through CheckMercenaryLevel, predicts a level-up and sends the use request. On the request's
 * callback it plays an animation and redraws the selected cell or the whole list. Instance is set
 * in Awake and cleared in OnDestroy so other UI can reach the live panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic;
using Assets.GameLogic.Data;
using UnityEngine;

public class MercenaryFuncItem : MercenaryFuncBase
{
    public static MercenaryFuncItem Instance;
    public CellTable _itemTable;
    public GameObject _expAnimationRoot;
    public GameObject _expItemUseAnimation;
    public GameObject _expLvUpAnimation;

    int _lastUseCnt = 1;
    /// <summary>
    /// At most this many experience animations stay under the animation root at once.
    /// </summary>
    int animationMax = 5;

    /// <summary>
    /// Render queue for the next animation: each new one gets a higher value so it draws above
    /// older ones, and Refresh(merData, ...) resets it.
    /// </summary>
    int lastRenderQ = 5800;

    MercenaryData _merData;

    /// <summary>
    /// Set when the list should be re-sorted: on first show, after the panel is disabled, and when
    /// a different mercenary is shown.
    /// </summary>
    bool _shouldOrderItem = true;

    IEnumerator _itemTableCoroutine;
    MerExpItem _lastChooseMerExpItem;
    List<ItemObj> itemList;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void OnDisable()
    {
        this.itemList = null;
        this._shouldOrderItem = true;
    }

    public override void Refresh(MercenaryData merData, IUIMercenaryController uiController)
    {
        lastRenderQ = 5800;

        // Only switching to another mercenary base id triggers a re-sort; refreshing the same
        // mercenary keeps the row order.
        if ((this._merData != null) && (this._merData.BaseId != merData.BaseId))
        {
            this._shouldOrderItem = true;
        }

        this._merData = merData;

        Refresh();

        this._itemTable.GetComponent<UIScrollView>().ResetPosition();
    }

    public void ShowGuide()
    {
        if (GameLayer.GuideSystem.IsCurrentGuideStep(24, 3) && GameLayer.GuideSystem.ConditionSatisfied(24, this._merData))
        {
            MerExpItem item = null;
            if (this._itemTable.CellCount > 0)
                item = this._itemTable.GetCell(0).GetComponent<MerExpItem>();

            if(item != null)
                GameLayer.GuideSystem.ShowGuide(24, 3, item._useBtn.gameObject);
        }
    }

    void Refresh()
    {
        itemList = GameLayer.ItemSystem.ExpItemList;

        if (this._shouldOrderItem)
        {
            // Sorts the list in place, larger stacks first and ties by ascending item id.
            this.itemList.Sort(delegate(ItemObj a, ItemObj b)
            {
                int num = b.itemNum - a.itemNum;
                if (num == 0)
                {
                    num = a.itemID - b.itemID;
                }
                return num;
            });
            this._shouldOrderItem = false;
        }

        // Stops a fill still in progress so two coroutines never write cells of the same table.
        if (_itemTableCoroutine != null)
        {
            StopCoroutine(this._itemTableCoroutine);
            this._itemTableCoroutine = null;
        }
        this._itemTableCoroutine = this._itemTable.SetCellCountCoroutine(this.itemList.Count, delegate(Transform cellTran, int cellIndex)
        {
            MerExpItem cell = cellTran.GetComponent<MerExpItem>();
            cell.ResetData(this.itemList[cellIndex]);
            UILongPressEventTrigger triggerRepeat = NGUITools.AddMissingComponent<UILongPressEventTrigger>(cell._useBtn.gameObject);
            triggerRepeat.onContinuousEvent = delegate()
            {
                if (cell._itemCnt == 0)
                {
                    return;
                }
                // With a single item, a long press uses it straight away instead of opening the
                // quantity box.
                if (cell._itemCnt == 1)
                {
                    this.UseItem(1, cell);
                    return;
                }
                cell.Select(true);
                this._lastChooseMerExpItem = cell;
                // trueNum starts at the held count, and CheckMercenaryLevel lowers it to the
                // number the mercenary can still take.
                int trueNum = cell._itemCnt;
                if (this.CheckMercenaryLevel(cell.itemObj, ref trueNum))
                {
                    UIManager.ShowFrontMsgBox<UIExpItemUse>("UIPrefabs/FrontUI/UIExpItemUse", delegate(UIExpItemUse box)
                    {
                        box.ResetExpItem(cell.itemObj.itemID, trueNum);
                    });
                }
            };
            cell.OnClickEvent = delegate(MerExpItem expItem)
            {
                this.UseItem(1, expItem);
            };
        }, 1);
        StartCoroutine(this._itemTableCoroutine);
    }

    public void UseItem(int itemUseCnt, MerExpItem expItem = null)
    {
        if (expItem == null)
        {
            // A caller passing no cell uses the one picked by the last long press.
            expItem = this._lastChooseMerExpItem;
        }
        if (expItem._itemCnt == 0)
        {
            return;
        }

        ItemObj itemObj = expItem.itemObj;
        int number = Mathf.Min(itemUseCnt, itemObj.itemNum);
        if (number > 0 && this.CheckMercenaryLevel(itemObj, ref number))
        {
            bool lvUp = false;
            int leaderShip = GameLayer.RoleSystem.leaderShip;
            RoleLvlExpData roleLvlExpData = GameLayer.MercenarySystem.GetRoleLvlExpData(this._merData.Level);
            // A level-up is predicted only below the leadership level and only when experience
            // data exists for the current level.
            if (roleLvlExpData != null && this._merData.Level < leaderShip)
            {
                ItemExpData itemExpData = GameLayer.ItemSystem.GetItemExpData(itemObj.itemID);
                lvUp = (this._merData.Exp + number * itemExpData.exp >= roleLvlExpData.exp);
            }
            // Saved before the request so the old level is kept for comparison with the new one.
            UIMercenaryInfo.lastMerLevel = this._merData.Level;
            GameLayer.ItemSystem.UseItem(itemObj.itemID, this._merData.BaseId, number, delegate()
            {
                this.ShowExpAnimation(lvUp);
                this._lastUseCnt = number;
                OnUseItem();
            });
        }
    }

    /// <summary>
    /// Sums the experience of every level from the current one up to leadership, subtracts current
    /// experience, and divides by one item's experience, rounding up. Example: levels needing 100
    /// and 200, current experience 50 and an item worth 60 give (300 - 50) / 60, rounded up to 5.
    /// Holding 3 caps that at 3, and number becomes the smaller of 3 and the request. Returns false
    /// when nothing can be used.
    /// </summary>
    private bool CheckMercenaryLevel(ItemObj itemObj, ref int number)
    {
        if (!this._merData.LevelUpgradable())
        {
            UIManager.ShowConfirmBox(Localization.Get("warning_merlevel_limit"), UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All, false, null, null);
            return false;
        }
        int num = 0;
        int leaderShip = GameLayer.RoleSystem.leaderShip;
        for (int i = this._merData.Level; i <= leaderShip; i++)
        {
            RoleLvlExpData roleLvlExpData = GameLayer.MercenarySystem.GetRoleLvlExpData(i);
            if (roleLvlExpData != null)
            {
                num += roleLvlExpData.exp;
            }
        }
        num -= this._merData.Exp;
        ItemExpData itemExpData = GameLayer.ItemSystem.GetItemExpData(itemObj.itemID);
        int num2 = Mathf.CeilToInt((float)num / (float)itemExpData.exp);
        num2 = Mathf.Min(num2, itemObj.itemNum);
        number = Mathf.Min(num2, number);
        return num2 > 0;
    }

    private void OnUseItem()
    {
        // If the used item still has stock, only its row redraws; an emptied stack rebuilds the
        // whole list.
        if (MerExpItem.selectedCell)
        {
            ItemObj itemObj = MerExpItem.selectedCell.itemObj;
            if (itemObj != null && itemObj.itemNum > 0)
            {
                MerExpItem.selectedCell.Refresh();
            }
            else
            {
                this.Refresh();
            }
        }
    }

    void ShowExpAnimation(bool lvUp = false)
    {
        // Removes the oldest animations first so that adding the new one keeps the count within
        // animationMax.
        while (_expAnimationRoot.transform.childCount >= animationMax)
        {
            GameObject child = _expAnimationRoot.transform.GetChild(0).gameObject;
            DestroyImmediate(child);
        }

        MaterialRenderQ animation = NGUITools.AddChild(this._expAnimationRoot, (lvUp ? this._expLvUpAnimation : this._expItemUseAnimation)).GetComponent<MaterialRenderQ>();
        animation.renderQ = ++lastRenderQ;
    }
}
