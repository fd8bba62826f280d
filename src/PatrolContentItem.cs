/*
 * Fills one row of patrol results. The title is the row's number, and the row shows coin and exp
 * amounts plus a grid of item cells sized to the drop's items, with one extra cell for a ticket.
 * Each cell gets an ItemObj, is set to non-selectable with tips, is scaled to 0.8, and is linked
 * to the enclosing scroll view so that dragging it scrolls the list. The background doubles its
 * height when the cells spill past one grid line, and then the collider and grid layout are
 * refreshed.
 */
using UnityEngine;
using CProto;

public class PatrolContentItem : MonoBehaviour {
    public UILabel _titleLaebl;
    public UILabel _coinLabel;
    public UILabel _expLabel;
    public UIGrid _grid;
    public GameObject _itemPrefab;
    public UIDragScrollView parentDrag;
    public UIWidget _bgWidget;
    public GameObject _coinContainer;
    public GameObject _expContainer;

    void Awake()
    {
        parentDrag = transform.GetComponent<UIDragScrollView>();
    }
    public void ShowDropItem(CProto.PatrolDrop drop)
    {
        // PatrolUI adds the row as the last child before calling this, so the sibling count equals
        // the row's 1-based number.
        _titleLaebl.text = transform.parent.childCount.ToString();
        _coinLabel.text = drop.m_nCoin.ToString();
        _expLabel.text = drop.m_nExp.ToString();
        // The coin container is hidden when the drop has no coin.
        _coinContainer.SetActive(drop.m_nCoin > 0);
        CProto.RewardItem[] items = drop.m_szItems;
        int realItemCount = items.Length;
        bool ticket = drop.m_nTicket != 0;
        // When a ticket is present, the list is sized to one cell more than the items, and the
        // last cell is kept for the ticket.
        if (ticket)
        {
            Assets.Core.Helper.DRAVEVANHelper.ResetListCount(_grid.transform, _itemPrefab, 0, realItemCount + 1, Assets.Core.Helper.DRAVEVANHelper.ListDirection.DOWN, true);
        }
        else
        {
            Assets.Core.Helper.DRAVEVANHelper.ResetListCount(_grid.transform, _itemPrefab, 0, realItemCount, Assets.Core.Helper.DRAVEVANHelper.ListDirection.DOWN, true);
        }
        for (int i = 0; i < realItemCount; i++)
        {
            int _addCount = items[i].m_nNum;
            ItemObj _itemObj = GameLayer.ItemSystem.GetFirstItemObjByID(items[i].m_nItemId);
            Assets.GameLogic.Data.ItemData _itemdata = GameLayer.ItemSystem.GetItemData(items[i].m_nItemId);
            // GetFirstItemObjByID gives null when the player owns none of the item. Only for this
            // one fixed id is a temporary ItemObj built from the item data and count; for other
            // unowned items, null goes to cell.Reset.
            if (_itemObj == null && items[i].m_nItemId == 1080001)
            {
                _itemObj = new ItemObj();
                _itemObj.Reset(_itemdata, _addCount);
            }
            ItemCell cell = _grid.GetChild(i).GetComponent<ItemCell>();
            cell.Reset(_itemObj);


            NGUITools.AddMissingComponent<UIDragScrollView>(cell.gameObject).scrollView = GetComponentInParent<UIScrollView>();
            cell.CountLabel.text = _addCount.ToString();
            // The count label is hidden when the amount is 1 or less.
            cell.CountLabel.enabled = _addCount > 1;
            cell.selectable = false;
            cell.showTips = true;

            cell.transform.localScale = 0.8f * Vector3.one;
        }

        // The ticket cell sits at index realItemCount, after every item, and is built from fixed
        // item data with the ticket amount as its count.
        if (ticket)
        {
            ItemObj _itemObj = new ItemObj();
            int _addCount = drop.m_nTicket;
            Assets.GameLogic.Data.ItemData _itemdata = GameLayer.ItemSystem.GetItemData(1100000);
            _itemObj.Reset(_itemdata, _addCount);

            ItemCell cell = _grid.GetChild(realItemCount).GetComponent<ItemCell>();
            cell.Reset(_itemObj);


            NGUITools.AddMissingComponent<UIDragScrollView>(cell.gameObject).scrollView = GetComponentInParent<UIScrollView>();
            cell.CountLabel.text = _addCount.ToString();
            cell.CountLabel.enabled = _addCount > 1;
            cell.selectable = false;
            cell.showTips = true;

            cell.transform.localScale = 0.8f * Vector3.one;
        }


        // 94 units per line, with only two heights. With maxPerLine 5, 5 cells give 94, and 6 or
        // more cells give 188.
        int _widgetY = 94;
        int _cellCount = ticket ? realItemCount + 1 : realItemCount;
        if (_cellCount > _grid.maxPerLine)
        {
            _widgetY *= 2;
        }
        _bgWidget.height = _widgetY;

        NGUITools.UpdateWidgetCollider(gameObject);
        _grid.repositionNow = true;
        _grid.Reposition();
    }
}
