/*
 * Rune dialog with three panels: EQUIP for a mercenary's rune, MERGE for a crafting formula and
 * DROP for drop sources. ShowUI shows the chosen panel, hides the other two, and shows the rune
 * stack only outside EQUIP. ShowFormula sends craftable runes to MERGE and all others to DROP, and
 * DROP browsing keeps a stack of the runes visited.
 */
using Assets.Core.Helper;
using Assets.GameLogic;
using Assets.GameLogic.Data;
using UnityEngine;

public class UIRuneMsgBox : UIBoxBase
{
    public enum UIType
    {
        EQUIP,
        MERGE,
        DROP
    }

    public ItemCell itemCell;
    public UILabel titleLabel;
    public EquipUI equipUI;
    public UIDisableButton equipButton;
    public EquippingRune _rune;
    public MergeUI mergeUI;
    public DropUI dropUI;
    public ItemRuneData lastRune;
    private ItemRuneData _runeData;
	public UIRuneStack runeStack;

    public int _numNeeded = 1;
    protected override void OnRoleInfoSynced()
    {
        if (equipUI.gameObject.activeInHierarchy)
        {
        }
    }

    public void Show(EquippingRune rune)
    {
        _rune = rune;
        ItemData data = GameLayer.ItemSystem.GetItemData(_rune.data.ID);

        equipUI.itemCell.Reset(data);

        titleLabel.text = "[" + DRAVEVANHelper.ColorConvertCSS(Color.white) + "]" + Localization.Get(data.name);

        ///其他正常 装备属性面板显示
        ShowUI(UIType.EQUIP);
        equipUI.ShowAttribute(DRAVEVANHelper.GetRuneMsgTip(_rune.data));
        equipUI.SetbtnState(_rune);

        _runeData = _rune.data;
		// Opening in EQUIP mode clears any rune history left over from earlier DROP browsing.
		runeStack.Clear();
    }

    public void ShowFormula(ItemRuneData runeData)
    {
        //这个数据会在这里使用
        lastRune = runeData;
        // OnMerge and OnDropBtn read _runeData, so it is set before either runs.
        _runeData = runeData;
        if (runeData.craftable != 0)
        {
            OnMerge();
        }
        else
        {
            OnDropBtn();
        }
    }

    public void ShowUI(UIType type)
    {
		runeStack.gameObject.SetActive(type != UIType.EQUIP);

        switch (type)
        {
            case UIType.EQUIP:
                dropUI.Show(false);
                mergeUI.Show(false);
                equipUI.Show(true);
                break;
            case UIType.MERGE:
                dropUI.Show(false);
                equipUI.Show(false);
                mergeUI.Show(true);
                break;
            case UIType.DROP:
                equipUI.Show(false);
                mergeUI.Show(false);
                dropUI.Show(true);
                break;
            default:
                break;
        }
    }



    public void OnMerge()
    {
        ShowUI(UIType.MERGE);
        mergeUI.ShowFormula(_runeData);
    }

    public void OnDropBtn()
    {
        ShowUI(UIType.DROP);
		// Revisiting a rune already on the stack pops back to it, while a new rune is pushed, so
		// the stack holds the browse path.
		if (runeStack.Contains(_runeData))
			runeStack.PopTo(_runeData);
		else 
			runeStack.Push(_runeData);
        // lastRune stays the rune passed to ShowFormula, while _runeData is the rune now shown.
        dropUI.ShowDropUI(GameLayer.ItemSystem.GetItemData(_runeData.ID), lastRune, _runeData);
    }

    public void OnEquipBtn()
    {
            // Equipping goes ahead only if the player owns an item with this rune's ID; the box
            // closes in the equip callback.
            ItemObj first = GameLayer.ItemSystem.GetFirstItemObjByID(_rune.data.ID);
            if (first == null)
                return;
            GameLayer.MercenarySystem.EquipRune(_rune.mercenaryID, _rune.data.ID, () =>
            {
			    OnClose();
            });
    }
}
