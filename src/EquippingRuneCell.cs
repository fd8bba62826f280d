using UnityEngine;
using UI = Assets.GameLogic.Data;
using System;

/// <summary>
/// Renders one rune slot. Null data hides the cell. Otherwise the cell sets the rune icon, greys it
/// unless the rune is equipped, and shows an add sign when the rune is owned or forgeable. A click
/// opens the rune message box for the slot's data.
/// </summary>
public class EquippingRuneCell : IconCell {
	private RuneItem _rune;
    public EquippingRune data { get; private set; }

    public UIWidget _fillWidget;

    void Awake()
    {
        _rune = GetComponent<RuneItem>();
    }

    /// <summary>
    /// Grey tints every sprite under the rune root with RuneItem.greyColor and hides the fill
    /// widget. Not grey restores white and shows the fill.
    /// </summary>
    private void MakeGrey(bool grey)
    {
        Array.ForEach(_rune._runeRoot.GetComponentsInChildren<UISprite>(), (sprite) =>
        {
            sprite.color = grey ? RuneItem.greyColor : Color.white;
        });
        
        if(_fillWidget != null)
        {
            _fillWidget.enabled = !grey;
        }
    }

	public void Reset(EquippingRune runeData) {
		data = runeData;
        if (data == null)
        {
            // no data means can not show
            if (shown)
            {
                if (_fillWidget != null) 
                    _fillWidget.enabled = false;
                Show(false);
            }
        }
		else {
            if (!shown)
            {
				Show (true);
            }
            var itmSys = GameLayer.ItemSystem;
			var itm = itmSys.GetItemData( data.data.ID);
            _rune.SetRuneData(itm);
            // Equipped runes stay in normal colour. Unequipped runes are greyed, and the add sign
            // marks the ones with an owned copy or a possible forge.
            if (data.equiped)
            {
                MakeGrey(false); //正常
                _rune._addSign.enabled = false;
            }
            else if (itmSys.GetFirstItemObjByID(data.data.ID) != null
                || itmSys.CanBeForgedTo(data.data))
            {
                _rune._addSign.enabled = true;
                MakeGrey(true); //灰色
            }
            else
            {
                _rune._addSign.enabled = false;
                MakeGrey(true); //灰色
            }
            // The handler is replaced on every Reset and reads the data property when clicked, so
            // it always opens the latest data.
            onCellClickEvent = (cell) =>
            {
                UIManager.ShowRuneMsgBox(data);
            };
		}
	}
}
