/*
 * Shows one game item in an NGUI icon cell: a Reset overload stores an ItemObj and/or its
 * ItemData, and the shared private Reset then redraws every widget from that data. Rune stones,
 * role runes and summon runes are drawn by a RuneItem prefab placed under runeRoot, while other
 * items use the plain icon sprite, with a fragment overlay for piece items. The selected cell is
 * held in one static property shared by all item cells, and a click can open an item tip. ToString
 * builds a localized text description of the item.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Helper;
using System;

public class ItemCell : IconCell
{
    public UIWidget _blackSprite;

    public UISprite _iconFragment;
    public GameObject runeRoot;

    /// <summary>
    /// Static, so one selected cell is shared by every ItemCell and subclass instance; the
    /// selectedCell override reads and writes it.
    /// </summary>
    public static IconCell SelectedCell { get; private set; }

    public override IconCell selectedCell
    {
        get { return SelectedCell; }
        set { SelectedCell = value; }
    }

    public override bool shown
    {
        get
        {
            // A cell also counts as shown while runeRoot is active, since rune items hide the icon
            // sprite and draw only through runeRoot.
            return base.shown||runeRoot.activeSelf;
        }
    }

    private bool _selectable = true;
    public override bool selectable
    {
        get
        {
            return _selectable;
        }
        set
        {
            _selectable = value;
        }
    }

    /// <summary>
    /// Uniform local scales applied to the rune prefab's root: runeScale for rune stones,
    /// pieceScale for role runes.
    /// </summary>
    public float runeScale = 0.46f;
    public float pieceScale = 0.74f;
    private RuneItem _rune;
    public virtual bool showTips { get; set; }

    public ItemObj itemObj { get; private set; }
    public ItemData itemData { get; private set; }

    /// <summary>
    /// Keeps the owned item instance so its stack count can be shown, and takes itemData from it; a
    /// null item clears both and hides the cell.
    /// </summary>
    public void Reset(ItemObj item)
    {
        itemObj = item;
        itemData = itemObj == null ? null : itemObj.itemData;
        Reset();
    }
    /// <summary>
    /// Copies another cell's widget references and rune scales into this one, so a later Reset on
    /// this cell draws onto the other cell's widgets.
    /// </summary>
    public void CopyItemCell(ItemCell cell)
    {
        IconSprite = cell.IconSprite;
        BGSprite = cell.BGSprite;
        QualitySprite = cell.QualitySprite;
        CountLabel = cell.CountLabel; HLightSprite = cell.HLightSprite;

        runeRoot = cell.runeRoot;
        runeScale = cell.runeScale;
        pieceScale = cell.pieceScale;
        runeRoot = cell.runeRoot;
        _iconFragment = cell._iconFragment;

    }
    /// <summary>
    /// Clears itemObj, so the count label stays hidden for items given only by their data.
    /// </summary>
    public void Reset(ItemData item)
    {
        itemObj = null;
        itemData = item;
        Reset();
    }

    private void Reset()
    {
        // With no data the cell is hidden, but Show(false) is called only while something is still
        // visible.
        if (itemData == null)
        {
            if (shown)
                Show(false);
        }
        else
        {
            Show(true);

            // Rune stones of the rune-stone subtype and role runes share this branch; the subtype
            // check below then picks the scale and whether the fragment overlay shows.
            if ((itemData.type == (int)ITEM_TYPE.RUNE_STONE && (int)ITEM_SUBTYPE.RUNE_STONE == itemData.subtype)
                || itemData.subtype == (int)ITEM_SUBTYPE.ROLE_RUNE)
            {
                runeRoot.SetActive(true);
                IconSprite.enabled = false;

                // The RuneItem prefab is instantiated only on the first rune reset; later resets
                // reuse child 0 of runeRoot.
                if (runeRoot.transform.childCount == 0)
                {
                    _rune = NGUITools.AddChild(runeRoot, ResourceMgr.Load<GameObject>("Prefabs/UI/RuneItem")).GetComponent<RuneItem>();
                }
                else
                {
                    _rune = runeRoot.transform.GetChild(0).GetComponent<RuneItem>();
                }
                // Re-enables every widget under runeRoot, including those of a reused prefab.
                Array.ForEach(runeRoot.GetComponentsInChildren<UIWidget>(), delegate (UIWidget widget) { widget.enabled = true; });
                // Example: with default values a rune stone gets scale 0.46 and no overlay, while
                // a role rune falls to the else and gets 0.74 with the fragment overlay.
                if (itemData.subtype == (int)ITEM_SUBTYPE.RUNE_STONE)
                {
                    _rune._runeRoot.transform.localScale = new Vector3(runeScale, runeScale, runeScale);
                    _iconFragment.enabled = false;
                }
                else
                {
                    _rune._runeRoot.transform.localScale = new Vector3(pieceScale, pieceScale, pieceScale);
                    _iconFragment.enabled = true;
                }


                _rune.SetItemData(itemData); 


            }
            else if ((int)ITEM_SUBTYPE.SUMMON_RUNE == itemData.subtype )
            {
                runeRoot.SetActive(true);
                IconSprite.enabled = false;
                if (runeRoot.transform.childCount == 0)
                {
                    _rune = NGUITools.AddChild(runeRoot, ResourceMgr.Load<GameObject>("Prefabs/UI/RuneItem")).GetComponent<RuneItem>();
                }
                else
                {
                    _rune = runeRoot.transform.GetChild(0).GetComponent<RuneItem>();
                }
                _rune._runeRoot.transform.localScale = Vector3.one;
                Array.ForEach(runeRoot.GetComponentsInChildren<UIWidget>(), delegate (UIWidget widget) { widget.enabled = true; });
                _iconFragment.enabled = false;

                _rune.SetItemData(itemData);
            }
            else
            {
                IconSprite.enabled = true;
                runeRoot.SetActive(false);
                // Plain items draw their icon sprite; the fragment overlay marks equipment pieces
                // and rune stone pieces.
                _iconFragment.enabled = (itemData.type == (int)ITEM_TYPE.EQUIP_PIECE) || ((itemData.type == (int)ITEM_TYPE.RUNE_STONE) && (int)ITEM_SUBTYPE.RUNE_STONE_PIECE == itemData.subtype);

            }
            BGSprite.enabled = false;
            HLightSprite.enabled = false;

            // The count is drawn only for a stored item instance holding more than one; a stack of
            // 1 or a data-only reset shows no number.
            if (itemObj != null && itemObj.itemNum > 1)
            {
                CountLabel.enabled = true;
                CountLabel.text = itemObj.itemNum.ToString();

            }
            else
            {
                CountLabel.enabled = false;
            }
            QualitySprite.enabled = true;

            IconSprite.spriteName = itemData.icon;
            QualitySprite.spriteName = DRAVEVANHelper.GetQualityIconName(itemData.quality);

            // Refits the cell's collider to its widgets after the sprites above changed.
            NGUITools.UpdateWidgetCollider(gameObject);

            bool isMonthCard = itemData.type == (int)ITEM_TYPE.MONTH_CARD;
            // For these item types the quality frame is hidden below.
            bool showSpriteQuality = isMonthCard ||
                                           itemData.type == (int)ITEM_TYPE.GIFT_PACK ||
                                           itemData.type == (int)ITEM_TYPE.ROLE_INFO ||
                                           itemData.type == (int)ITEM_TYPE.CHEST ||
                                           itemData.type == (int)ITEM_TYPE.FOOD||
                                           itemData.type == (int)ITEM_TYPE.HERO_BOOK ||
                                           itemData.type == 109;

            QualitySprite.enabled = !showSpriteQuality;
            bool showBlackBackground = itemData.subtype == 107;

            // The background widget shows whenever the quality frame does, and also for subtype
            // 107 items that hide it; its sprite is the item's runeBackground name.
            if (_blackSprite)
                _blackSprite.enabled=!showSpriteQuality || showBlackBackground;

            if (_blackSprite != null)
            {
                _blackSprite.GetComponent<UISprite>().spriteName = itemData.runeBackground;

            }

            // Development stones draw their icon at 0.84 of its size.
            if(itemData.type == (int)ITEM_TYPE.FUSION_GEM&&itemData.subtype ==(int)ITEM_SUBTYPE.DEVELOPMENT_STONE)
            {
                IconSprite.transform.localScale = Vector3.one * 0.84f;
            }
        }
    }

    protected override void OnCellClick()
    {
        base.OnCellClick();
        // The tip is anchored at the top centre of the cell's widget bounds, computed in local
        // space and turned into a world point.
        Bounds itemBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, true);
        // Tips open only when showTips is set; the ID comes from the item instance when there is
        // one, otherwise from itemData.
        if(showTips)
            UIManager.ShowItemTip(transform.TransformPoint(new Vector3(itemBounds.center.x, itemBounds.max.y, 0)),
                itemObj==null?itemData.ID:itemObj.itemData.ID, UITipItem.TIP.ITEM);
    }

    public override void Show(bool show)
    {
        base.Show(show);
        // Hiding also deactivates runeRoot, otherwise the shown property would still report true
        // for a rune item.
        if (!show)
        {
            runeRoot.SetActive(false);
        }
    }
    /// <summary>
    /// Builds a localized multi-line text: name, sale price and description, then an experience
    /// line for gold bags when it is above zero, or the rune attribute text after a blank line for
    /// rune stones. With no itemData the default object text is returned.
    /// </summary>
    public override string ToString()
    {
        if (itemData != null)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.Action<string> appendLine = (value) => { sb.AppendLine(value); };
            appendLine(Localization.Format("dialog_item_name_desc", Localization.Get(itemData.name)));
            appendLine(Localization.Format("dialog_price_desc", itemData.salePrice.ToString()));
            appendLine(Localization.Format("dialog_introduce_desc", Localization.Get(itemData.desc)));
            if ((int)ITEM_SUBTYPE.GOLD_BAG == itemData.subtype)
            {
                var goldBagData = GameLayer.ItemSystem.GetItemExpData(itemData.ID);
                if (goldBagData.exp > 0)
                {
                    string trueValue = Localization.Format("dialog_exp_desc", goldBagData.exp);
                    appendLine(Localization.Format("dialog_attribute_desc", trueValue));

                }
            }
            else if ((int)ITEM_TYPE.RUNE_STONE == itemData.type)
            {
                var runeData = GameLayer.ItemSystem.GetRuneData(itemData.ID);
                string attribute = DRAVEVANHelper.GetRuneMsgTip(runeData);
                if (attribute != string.Empty)
                {
                    appendLine("\n");
                    appendLine(Localization.Format("dialog_attribute_desc", attribute));
                }
            }
            // Drops the last character appended by the final AppendLine.
            sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }
        return base.ToString();
    }
}
