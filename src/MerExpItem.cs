/*
 * A list row for one experience item: it shows the item icon, count, name and experience value,
 * and keeps one selection shared by all rows through the static selectedCell. Clicking the row
 * selects it, while the use button selects it and then hands the row to OnClickEvent. ResetData
 * must run before Refresh, since Refresh reads the item and its experience data.
 */
using System;
using Assets.GameLogic.Data;
using UnityEngine;

public class MerExpItem : MonoBehaviour
{
    public static MerExpItem selectedCell { get; private set; }

    public ItemCell _expItem;
    public GameObject itemRoot;

    public UILabel _itemName;
    public UILabel _itemDesc;    
    public GameObject _highlightSprite;

    public int _itemCnt
    {
        get
        {
            return itemObj.itemNum;
        }
    }

    public ItemObj itemObj { get; private set; }
    public System.Action<MerExpItem> OnClickEvent;

    public UIButton _useBtn;
    public UIDisableButton _disBtn;

    ItemExpData _expData = null;

    void Awake()
    {
        // Replaces the prefab reference with a copy placed under itemRoot and strips that copy's
        // collider, so the icon does not take clicks meant for this row.
        _expItem = NGUITools.AddChild(itemRoot, _expItem.gameObject).GetComponent<ItemCell>();
        Destroy(_expItem.GetComponent<BoxCollider>());
    }

    public void ResetData(ItemObj itemObj)
    {
        this.itemObj = itemObj;
        this._expData = GameLayer.ItemSystem.GetItemExpData(itemObj.itemID);
        Refresh();
        Select(false);

        // The use button is enabled only while at least one item is held.
        this._disBtn.Enable(itemObj.itemNum > 0);
    }

    public void Refresh()
    {
        _expItem.Reset(itemObj.itemData);
        _expItem.CountLabel.text = "[c6ff00]" + itemObj.itemNum;
        _expItem.CountLabel.enabled = true;

        _itemName.text = "[fffca1]" + Localization.Get(itemObj.itemData.name);
        _itemDesc.text = Localization.Format("dialog_exp_desc", _expData.exp);
    }

    void OnClick()
    {
        Select(true);
    }

    public void Select(bool select)
    {
        if (select)
        {
            // The previous row's Select(false) clears selectedCell itself, since it matches,
            // before this row takes over.
            if (selectedCell)
            {
                selectedCell.Select(false);
            }
            selectedCell = this;
        }
        else if (selectedCell == this)
        {
            selectedCell = null;
        }

        _highlightSprite.SetActive(select);

        if (select)
        {
            // After the highlight changes, the scroll view bounds are recomputed and the list is
            // pulled back inside them.
            UIDragScrollView dragScrollView = GetComponent<UIDragScrollView>();
            dragScrollView.scrollView.InvalidateBounds();
            dragScrollView.scrollView.RestrictWithinBounds(false);
        }
    }

    public void OnUseItem()
    {
        Select(true);
        if (OnClickEvent != null)
        {
            OnClickEvent(this);
        }
    }
}
