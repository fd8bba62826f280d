/*
 * Shop entry cell that is an ItemCell itself and also holds a child ItemCell created under
 * itemRoot. Awake replaces the itemCell reference with the new child, makes the buy button open
 * the parent CommonShopUI's buy page for this cell, and turns selection off. Reset fills the item
 * visuals through the base Reset, then sets the name, currency icon, price, count and description.
 */
using UnityEngine;
using Assets.GameLogic.Data;

public class CommonShopItemCell : ItemCell
{
    public Assets.GameLogic.Data.CommonShopData buyItem { get; private set; }
    public UISprite CoinType;
    public UILabel Price;
    public UILabel itemNameLabel;
    public ItemCell itemCell;
    public UnityEngine.GameObject itemRoot;
    public UnityEngine.GameObject buyBtn;
    public UILabel itemDescLabel;
    public UnityEngine.GameObject highlightSprite;

    void Awake()
    {
        // From here on itemCell refers to the created child, not to the prefab it was copied from.
        itemCell = NGUITools.AddChild(itemRoot, itemCell.gameObject).GetComponent<ItemCell>();
        CopyItemCell(itemCell);
        UIEventListener.Get(buyBtn).onClick = (obj) => {
            // The nearest CommonShopUI ancestor is looked up each time the button is clicked.
            GetComponentInParent<CommonShopUI>().ShowBuyPage(this);
        };
        itemCell.BGSprite.enabled = false;
        this.selectable = false;
    }

    public void Reset(Assets.GameLogic.Data.CommonShopData data)
    {
        //reset item
        itemCell.BGSprite.enabled = false;
        int itemCount = data.itemNum;
        var itemData = GameLayer.ItemSystem.GetItemData(data.itemId);
        buyItem = data;
        Reset(itemData);
        
        itemNameLabel.text = Localization.Get(itemData.name);
        //reset coin cost
        var coinItem = GameLayer.ItemSystem.GetItemData(data.moneyId);
        CoinType.spriteName = coinItem.icon;
        Price.text = data.price.ToString();
        CountLabel.enabled = true;
        // A count of zero shows an empty label rather than "0".
        CountLabel.text = (itemCount == 0) ? string.Empty : (string.Empty + itemCount);
        //desc
        itemDescLabel.text = Localization.Get(itemData.desc);
        
        this.itemCell._blackSprite.enabled = true;

        
    }
}
