/*
 * Item detail box: it shows the item's cell and name, hides the count, and replaces the default
 * description with the drop-source list when any mapLevel entry is positive.
 */
using UnityEngine;
using Assets.GameLogic.Data;

public class UIItemDetailBox : UIBoxBase
{
    public ItemCell item;
    public UILabel _defaultDescLabel;
    public LevelListItemDrop _levelListItemDropFrom;
	public GameObject itemRoot;

	public UILabel headLabel;

    void Awake()
    {
        // Swaps the prefab reference for a live copy under itemRoot, so later Reset calls act on
        // that copy.
        item = NGUITools.AddChild(itemRoot, item.gameObject).GetComponent<ItemCell>();
    }

	public void Show(ItemData itemData)
	{
        Show();
		item.Reset(itemData);

        headLabel.text = Localization.Get(itemData.name);
        item.CountLabel.enabled = false;
        bool levelListItem = false;
        // Only a positive entry counts. If none of the listed levels has subtype 5, the list's
        // Reset hides it again after it was activated here.
        foreach (int mapLevel in itemData.mapLevel)
        {
            if (mapLevel > 0)
            {
                levelListItem = true;
                break;
            }
        }
        if (levelListItem)
        {
            _defaultDescLabel.enabled = false;
            _levelListItemDropFrom.gameObject.SetActive(true);
            _levelListItemDropFrom.Reset(itemData);
        }
        else
        {
            _defaultDescLabel.enabled = true;
            _levelListItemDropFrom.gameObject.SetActive(false);
        }
	}
}
