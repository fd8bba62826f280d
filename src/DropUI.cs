/*
 * Shows one item with the count of a chosen rune held against the count needed, and the item's
 * drop source. Awake clones the message box's item cell under runeRoot. ShowDropUI may overwrite
 * msgBox._numNeeded and then reads it, so this panel and the message box share that count.
 */
using UnityEngine;
using Assets.GameLogic.Data;

public class DropUI : MonoBehaviour
{
    //共用
    public ItemCell showingRuneCell;
    public UILabel showingRuneNumLabel;
    public LevelListItemDrop _levelListItemDrop;
    public UILabel itemName;

    public UIRuneMsgBox msgBox;

    public GameObject runeRoot;

    public UIWidget _defaultLabel;

    //UIMethods
    void Awake()
    {
        showingRuneCell = NGUITools.AddChild(runeRoot, msgBox.itemCell.gameObject).GetComponent<ItemCell>();
    }
    
    //展示显示界面
	/// <summary>
	/// Shows the drop UI.
	/// </summary>
	/// <param name="itemData">Item data.</param>
	/// <param name="_showingRune">Currently selected rune data to forge to.</param>
    public void ShowDropUI(ItemData itemData, ItemRuneData lastRune, ItemRuneData _showingRune)
    {
        //合成的为本身
        showingRuneCell.Reset(itemData);
        showingRuneCell.selectable = false;

		// For a different previous rune, finds the showing rune's ID in lastRune.item and copies
		// the matching itemCnt entry into msgBox._numNeeded. If no entry matches, the earlier
		// needed count stays.
		if (lastRune != null && lastRune != _showingRune) {
			for (int i = 0, icnt = lastRune.item.Length; i < icnt; ++i) {
				if(lastRune.item[i] == _showingRune.ID) {
					msgBox._numNeeded = lastRune.itemCnt[i];
					break;
				}
			}
		}
        int runeNum = GameLayer.ItemSystem.GetItemObjNum(_showingRune.ID);
        // With 2 held and 3 needed this shows "(2/3)" in red. The count is hidden when one or
        // fewer is needed.
        showingRuneNumLabel.color = runeNum < msgBox._numNeeded ? Color.red : Color.white;
        showingRuneNumLabel.text = "(" + runeNum + "/" + msgBox._numNeeded + ")";
        showingRuneNumLabel.enabled = msgBox._numNeeded > 1;
        //原始材料的显示
        _levelListItemDrop.Reset(itemData);
        itemName.text = Localization.Get(itemData.name);
        // The default label appears only when the drop list object is inactive after its Reset.
        _defaultLabel.enabled = !_levelListItemDrop.gameObject.activeInHierarchy;
    }


	public void Show(bool show) {
		if(this.gameObject.activeInHierarchy != show) {
			this.gameObject.SetActive(show);
		}
	}

	public void Back()
	{
		msgBox.mergeUI.OnBack ();
	}
}
