/*
 * Fills the label with the item's localized name and the sprite with its icon, then opens the box.
 */
using UnityEngine;

public class NotOwnerDetailBox : UIBoxBase
{
    public UILabel nameLabel;
    public UISprite iconSpr;

    public void Show(int itemID, int itemNum)
    {
        nameLabel.text = Localization.Get(GameLayer.ItemSystem.GetItemData(itemID).name);
        iconSpr.spriteName = GameLayer.ItemSystem.GetItemData(itemID).icon;
        Show(true, null, null);
    }
}
