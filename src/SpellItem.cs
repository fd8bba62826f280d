/*
 * Clickable UI entry for one alchemy item's spell: ResetSpellItem fills the sprites and spot
 * label, Select toggles the highlight, and a click hands the item to OnClickEvent.
 */
using System;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using UnityEngine;

public class SpellItem : MonoBehaviour
{
    public Action<SpellItem> OnClickEvent;
    public UISprite             _bcakgroundSprite;
    public UISprite             _spellRuneSprite;
    public UISprite             _spellIconSprite;
    public UIWidget             _selectedWidget;
    public UISprite             _qualitySprite;
    public UILabel              _spotLabel;

    /// <summary>
    /// Selection state lives only in the highlight widget's enabled flag, so it always matches the
    /// last Select call.
    /// </summary>
    public bool hasBeenSelect { get { return _selectedWidget.enabled; } }

    public SpellData SpellData { get; private set; }

    public ItemData itemData { get; private set; }

    public void ResetSpellItem(ItemData itemData)
    {
        this.itemData = itemData;

        // This must run before the spot label is set, which reads SpellData.spot.
        SpellData = GameLayer.AlchemySystem.GetSpellDataById(this.itemData.spellId);
        _bcakgroundSprite.spriteName = this.itemData.runeBackground;
        _spellIconSprite.spriteName = this.itemData.runeIcon;
        _spellRuneSprite.spriteName = this.itemData.runeDiamond;
        _qualitySprite.spriteName = DRAVEVANHelper.GetQualityIconName(this.itemData.quality);

        // Only the icon and rune sprites are resized to their new sprite's native size; the
        // background and quality sprites keep their set size.
        _spellIconSprite.MakePixelPerfect();
        _spellRuneSprite.MakePixelPerfect();

        _spotLabel.text = Localization.Format("alchemy_spell_spot_unit", SpellData.spot);
    }

    public void Select(bool select)
    {
        this._selectedWidget.enabled = select;
    }

    void OnClick()
    {
        // A click with no subscriber does nothing.
        if (OnClickEvent != null)
        {
            OnClickEvent(this);
        }
    }
}
