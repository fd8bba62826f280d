/*
 * Shows a spell's stone and rune sprites only when spell data is given and the player holds at
 * least one of its item; in every other case the front stone object is hidden. Both sprites are
 * resized to their native pixel size after their names change.
 */
using Assets.GameLogic.Data;
using UnityEngine;

public class MagicCrystalCell : MonoBehaviour
{
    public UISprite _stoneSprite;
    public UISprite _runeSprite;

    public GameObject _frontStoneGo;

    public void SetItem(SpellData spellData)
    {
        if (spellData != null)
        {
            if (GameLayer.ItemSystem.GetItemObjNum(spellData.itemId) > 0)
            {
                var item = GameLayer.ItemSystem.GetItemData(spellData.itemId);
                _frontStoneGo.SetActive(true);
                _stoneSprite.spriteName = item.runeDiamond;
                _runeSprite.spriteName = item.runeIcon;

                _runeSprite.MakePixelPerfect();
                _stoneSprite.MakePixelPerfect();
            }
            else
            {
                _frontStoneGo.SetActive(false);
            }
        }
        else
        {
            _frontStoneGo.SetActive(false);
        }
    }
}
