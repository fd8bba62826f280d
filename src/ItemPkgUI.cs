/*
 * Lists the player's items of one type in a paged grid of cells, with the type chosen by tab
 * buttons. Item types held in _specialItemType are left out. While the box is open, every item
 * change event rebuilds the list; closing the box unsubscribes. Clicking a cell opens an item
 * message box for that cell's item.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemPkgUI : UIBoxBase
{
    public CellPages pages;
    public Transform tabsRoot;

    private int _itemType = -1;

	private List<int> _specialItemType = new List<int> ();

    void Awake()
	{		
        foreach (Transform t in tabsRoot)
        {
            // Each tab passes its id as the item type to list.
            t.GetComponent<TabButton>().onChangeEvent = () => Refresh(TabButton.current.id);
        }

		_specialItemType.Add(106);
		_specialItemType.Add(108);
    }

    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            // -1 means no tab has been picked, so nothing is listed until a tab change sets a
            // type.
            if (_itemType != -1)
            {
                Refresh();
            }

            GameLayer.ItemSystem.ItemChangedEvent += Refresh;
        }
        else
        {
            GameLayer.ItemSystem.ItemChangedEvent -= Refresh;
        }
    }

    void Refresh()
    {
        Refresh(_itemType);
    }

    void Refresh(int itemType)
    {
        // Cell selection is cleared only on a type change, so a refresh from an item change keeps
        // the selected cell.
        if (_itemType != itemType)
        {
            for (int i = 0; i < pages.CellCount; i++)
            {
                Transform t = pages.GetCell(i);
                if (t)
                {
                    t.GetComponent<IconCell>().Select(false);
                }
            }
        }

        _itemType = itemType;
        List<ItemObj> data = GameLayer.ItemSystem.GetItemListOfType(_itemType);
		// The list returned by GetItemListOfType is filtered in place, dropping items whose type
		// is in _specialItemType.
		data.RemoveAll (obj => IsInSpecialType(obj.itemData.type));

        pages.SetCellCount(data.Count);
        for (int i = 0; i < pages.CellCount; i++)
        {
            ItemCell cell = pages.GetCell(i).GetComponent<ItemCell>();
            cell.Reset(data[i]);
            cell.BGSprite.enabled = true;
            // The handler reads cell.itemObj when clicked, so it shows whatever item the cell
            // holds at that time.
            cell.onCellClickEvent = (itemCell) =>
            {
                UIManager.ShowItemMsgBox(cell.itemObj, null, UIItemMsgBox.ItemMsgBoxType.NORMAL);
            };

            // The component is added only when missing, so rebuilt cells do not collect
            // duplicates.
            NGUITools.AddMissingComponent<UIDragScrollView>(cell.gameObject);
        }
        // The scroll position resets after every rebuild.
        pages.GetComponent<UIScrollView>().ResetPosition();
    }

	bool IsInSpecialType(int type)
	{		
		return _specialItemType.Exists (item => {return item == type;});
	}
}
