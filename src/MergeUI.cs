/*
 * Shows a rune's crafting formula. Slot 0 holds the target rune and later slots hold its
 * ingredients with owned and needed counts; a rune that cannot be crafted switches the message box
 * to its drop view. The message box's rune stack records the formulas the player has walked
 * through: clicking an ingredient opens its formula, and after a craft OnBack returns to the
 * previous one. Crafting asks for confirmation, checks coins, and then starts the request with
 * OnBack as its callback.
 */
using UnityEngine;
using CProto;
using Assets.Core.Helper;
using System.Linq;
using System;
using GLEnum;
using Assets.GameLogic.Data;

public class MergeUI : MonoBehaviour
{

    public ItemCell[] runeCells;
    public UILabel[] runeNumLabels;
    public UIDisableButton craftButton;
    public UISprite mergeTip;

    public UILabel mergeCost;
    public Transform mergeCostRoot;
    EquippingRune _rune;
    public UIRuneMsgBox msgBox;

    ItemRuneData _runeData;
    public UILabel topItemName;

    public GameObject[] runeRoot;
    public UIWidget[] runeAnchors;
    public UIWidget costAnchor;
    void Awake()
    {
        int cnt = runeRoot.Length;
        for (int i = 0;i<cnt;i++)
        {
			// runeCells must be at least as long as runeRoot, and each slot gets a copy of the
			// message box's item cell.
			runeCells[i] = NGUITools.AddChild(runeRoot[i], msgBox.itemCell.gameObject).GetComponent<ItemCell>();
        }

        msgBox.runeStack.cellCallBack = (IconCell iconCell) =>
        {
            int runeId = (iconCell as ItemCell).itemData.ID;
            ItemRuneData runeData = GameLayer.ItemSystem.GetRuneData(runeId);
            msgBox.ShowFormula(runeData);
        };


        runeCells[0].selectable = false;
        for (int i = 1, cnt1 = runeCells.Length; i < cnt1; i++)
        {
            ItemCell cell = runeCells[i];
            cell.selectable = false;
            // cell is declared inside the loop body, so each click handler captures its own slot
            // and opens the formula of whatever item that slot holds.
            cell.onCellClickEvent = (IconCell iconCell) =>
            {
                msgBox.ShowFormula(GameLayer.ItemSystem.GetRuneData(cell.itemData.ID));
            };
        }
    }

    public void Show(bool show)
    {
        if (gameObject.activeInHierarchy != show)
        {
            gameObject.SetActive(show);
        }
    }

    public void ShowFormula(ItemRuneData runeData)
    {
        _runeData = runeData;

        mergeCost.text = "[ffde00]" + runeData.coin;

        // Revisiting a rune already on the stack pops back to it; a new rune is pushed.
        if (msgBox.runeStack.Contains(runeData))
        {
            msgBox.runeStack.PopTo(runeData);
        }
        else
        {
            msgBox.runeStack.Push(runeData);
        }




        IItemSystem itemSystem = GameLayer.ItemSystem;
        ItemData item = itemSystem.GetItemData(runeData.ID);
        if (runeData.craftable != 0)
        {
            runeCells[0].Reset(item);
            topItemName.text = Localization.Get(item.name);
            // The button starts enabled, and any ingredient short in number disables it.
            craftButton.Enable(true);
            int mergeCnt = 0;
            for (int i = 0, cnt = runeData.item.Length; i < cnt; i++)
            {
                // Ingredient i goes to cell i + 1 and label i; ingredients beyond the available
                // cells are skipped.
                if (i + 1 < runeCells.Length)
                {
                    ItemCell cell = runeCells[i + 1];
                    UILabel label = runeNumLabels[i];
                    int itemId = runeData.item[i];
                    int needNum = runeData.itemCnt[i];
                    // An id of 0 or less marks an empty slot, which is cleared with its background
                    // and count hidden.
                    if (itemId > 0)
                    {
                        mergeCnt++;
                        cell.Reset(itemSystem.GetItemData(itemId));
                        label.enabled = true;
                        int currentNum = 0;
                        // Only the first item object found for the id is counted.
                        ItemObj itemObj = itemSystem.GetFirstItemObjByID(itemId);
                        if (itemObj != null)
                        {
                            currentNum = itemObj.itemNum;
                        }
                        string color;
                        if (currentNum < needNum)
                        {
                            color = "[" + DRAVEVANHelper.ColorConvertCSS(Color.red) + "]";
                            craftButton.Enable(false);
                        }
                        else
                        {
                            color = "[c6ff00]";
                        }

                        label.text = color + currentNum + "/" + needNum;
                    }
                    else
                    {
                        cell.Reset((ItemObj)null);
                        cell.BGSprite.enabled = false;
                        label.enabled = false;
                    }
                }
            }

            // The tip sprite is chosen by ingredient count, e.g. three ingredients give merge_3.
            mergeTip.spriteName = "merge_" + mergeCnt;
            mergeTip.MakePixelPerfect();
            foreach (var r in runeAnchors)
            {
                r.ResetAndUpdateAnchors();
            }
        }
        else
        {
            msgBox.ShowUI(UIRuneMsgBox.UIType.DROP);
            msgBox.dropUI.ShowDropUI(item, msgBox.lastRune,runeData);
        }
        costAnchor.ResetAndUpdateAnchors();
        mergeCostRoot.RecenterWidget(true);
    }

    public void OnRuneCraftingBtn()
    {
        UIManager.ShowConfirmBox(Localization.Format("dialog_runecraft_cost", _runeData.coin),UIConfirmBox.ButtonType.YESNO, (UIConfirmBox.ResultID result) =>
        {
            if (result == UIConfirmBox.ResultID.YES)
            {
                // The coin check runs only after the player confirms, so the cost dialog appears
                // even when coins are short.
                if (GameLayer.RoleSystem.coin < _runeData.coin)
                    UIManager.ShowLackCoinBox(Localization.Get("warning_coin_notenough"));
                else
                    AsyncExtensions.Start(GameLayer.ItemSystem.RequestRuneCrafting(_runeData.ID, OnBack));
            }
        }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_rune_merge"), null);
    }


    public void OnBack()
    {
        // With nothing on the stack, the box falls back to the base rune.
        if (msgBox.runeStack.Count < 1)
        {
            msgBox.Show(msgBox._rune);
            return;
        }
        if (msgBox.showing)
        {
            // Drops the crafted rune's formula and shows the one below it, or the base rune when
            // none is left.
            msgBox.runeStack.Pop();
            if (msgBox.runeStack.Count > 0)
            {
                msgBox.ShowFormula(msgBox.runeStack.Peek());
            }
            else
            {
                msgBox.Show(msgBox._rune);
            }
        }
    }
}
