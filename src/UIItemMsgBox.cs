/*
 * Item message box with three modes: an owned item with sell and detail buttons, or a random-shop
 * or common-shop entry with a buy button. Show picks the mode from whether an item is passed.
 * Every mode fills the shared cell and labels through NormalShow, which builds the description in
 * ShowContent and lays it out in Resize. The buy/sell and produce buttons route on the stored
 * mode, and both shop modes check affordability again before buying.
 */
using System;
using System.Text;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using UnityEngine;

public class UIItemMsgBox : UIBoxBase
{
    public enum ItemMsgBoxType
    {
        NORMAL,
        RANDSHOP,
        COMMONSHOP
    }

    public UILabel _itemDescLabel;
    public UILabel _itemDescLabel1;
    public UILabel _headLabel;
    public UILabel _coinLabel;
    public UIWidget _buttonRootWidget;
    public GameObject _btnProduce;
    public UIDisableButton _btnBuySale;
    public UILabel numLabel;
    public UISprite coinType;

    public ItemCell itemCell;
    public GameObject itemRoot;

    private RandShopItemCell cell;
    private int _buyID;

    public GameObject _scrollAttribute;
    public PropAttribute _propItem;

    public Transform bottomTransform;

    private ItemObj _item;

    private ItemMsgBoxType _type;
    public Transform[] btns;
    
    /// <summary>
    /// Button local positions captured in Awake, so non-shop mode can restore them after shop mode
    /// moves buttons 1 and 2.
    /// </summary>
    public Vector3[] positions = new Vector3[3];
    private CommonShopItemCell _commonShopItemCell;
    /// <summary>
    /// NGUI colour prefix placed before the item's own description text.
    /// </summary>
    private string red = "[FF1800]";

    public UILabel btnBuySaleLabel;



    void Awake()
    {
        // btns must hold at least three entries.
        for(int i = 0; i < 3; i++)
        {
            positions[i] = btns[i].localPosition;
        }
        itemCell = NGUITools.AddChild(itemRoot, itemCell.gameObject).GetComponent<ItemCell>();
        
    }

    void SetPosition(bool  shop)
    {
        if(shop)
        {
            // Shop mode puts buttons 1 and 2 at x = -80 and 80, keeping their heights; button 0 is
            // left where it was.
            btns[1].localPosition = new Vector3(-80, btns[1].localPosition.y, 0);
            btns[2].localPosition = new Vector3(80, btns[2].localPosition.y, 0);
        }
        else
        {
            for(int i = 0; i < 3; i++)
            {
                btns[i].localPosition = positions[i];
            }
        }
    }

    void OnDisable()
    {
        // ShowContent adds attribute rows on each call, so they are cleared when the box is
        // disabled.
        _scrollAttribute.transform.ClearAllChildren(false);
    }

    public void Show(ItemObj item, ItemCell itemcell = null, ItemMsgBoxType type = ItemMsgBoxType.NORMAL)
    {
        _type = type;
        // A non-null item means an owned item to sell. A null item means the entry comes from
        // itemcell, which must be the shop cell type matching type, because the as casts give null
        // for any other type.
        if(item != null)
        {
            btnBuySaleLabel.text = Localization.Get("btn_label_sale");
            itemCell.Reset(item);
            NormalShow(item);
            _btnProduce.SetActive(true);
            SetPosition(false);
        }
        else
        {
            btnBuySaleLabel.text = Localization.Get("RandShop_Buy");
            _btnProduce.SetActive(false);
            SetPosition(true);
            // Any type other than COMMONSHOP, including NORMAL, is treated as the random shop
            // here.
            if(type == ItemMsgBoxType.COMMONSHOP)
            {
                CommonShopShow(itemcell as CommonShopItemCell);
            }
            else
            {
                RandshopShow(itemcell as RandShopItemCell);
            }
        }
    }

    public void NormalShow(ItemObj item)
    {
        _item = item;
        _headLabel.text = Localization.Get(_item.itemData.name);
        _coinLabel.text = _item.itemData.salePrice.ToString();
        // canSell of 0 disables the button; both shop modes overwrite this enable state after
        // NormalShow returns.
        _btnBuySale.Enable(_item.itemData.canSell != 0);
        // The coin icon is the default; the shop modes replace it afterwards.
        coinType.spriteName = "icon_coin";

        ShowContent();
    }

    public void CommonShopShow(CommonShopItemCell item)
    {
        _commonShopItemCell = item;
        ItemObj itemObj = new ItemObj();
        // The stack count comes from the shop entry, and 0 is passed as the third argument.
        itemObj.Reset(item.itemData, item.buyItem.itemNum, 0);
        NormalShow(itemObj);
        itemCell.Reset(itemObj);
        _buyID = item.buyItem.ID;
        int price = item.buyItem.price;
        coinType.spriteName = item.CoinType.spriteName;
        ResetCommonShopButtonEnable();
        // The price is written last, so it replaces the sale price NormalShow put there.
        _coinLabel.text = price.ToString();
    }


    private bool ResetCommonShopButtonEnable()
    {
        int price = _commonShopItemCell.buyItem.price;
        // The entry is affordable when the owned count of its money item is at least the price;
        // for example, price 30 with 30 owned enables the button.
        bool enable = GameLayer.ItemSystem.GetItemObjNum(_commonShopItemCell.buyItem.moneyId) >= price;
        if (enable)
        {
            _coinLabel.color = Color.white;
        }
        else
        {
            _coinLabel.color = Color.red;
        }
        _btnBuySale.Enable(enable);
        return enable;
    }

    private bool ResetRandomShopButtonEnable()
    {
        int price = cell.price;
        coinType.spriteName = cell.priceSprite.spriteName;
        bool enable;
        // Only the coin sprite is checked against coin; every other price sprite is checked
        // against tokenCoin.
        if (coinType.spriteName == "icon_coin")
            enable = GameLayer.RoleSystem.coin >= price;
        else
            enable = GameLayer.RoleSystem.tokenCoin >= price;
        _btnBuySale.Enable(enable);
        return enable;
    }

    public void RandshopShow(RandShopItemCell item)
    {
        cell = item;
        ItemObj itemObj = new ItemObj();
        itemObj.Reset(item.itemData, item.ItemNum,  0);
        itemCell.Reset(itemObj);
        NormalShow(itemObj);
        
        ResetRandomShopButtonEnable();
        // Copies the shop cell's own price text over the sale price.
        _coinLabel.text = item.priceLabel.text;
        
    }

    private void ShowContent()
    {
        StringBuilder buf = new StringBuilder();
        StringBuilder descAttribute = new StringBuilder();

        bool showAttribute = false;
        // Branch order matters: subtypes 11 and 10 are tested before the type checks, and only
        // runes switch to the attribute layout.
        if (_item.itemData.subtype == 11)
        {
            buf.Append(Localization.Get("dialog_bullion_desc"));
        }
        else if (_item.itemData.subtype == 10)
        {
            ItemExpData itemExpData = GameLayer.ItemSystem.GetItemExpData(_item.itemID);
            buf.Append(Localization.Format("dialog_exp_desc", itemExpData.exp));
        }
        else if (_item.itemData.type == (int)ItemType.Medal)
        {
            MercenaryBaseData mercenaryBaseData = GameLayer.MercenarySystem.GetBaseDataByMedal(_item.itemID);
            // '#' in the mercenary name becomes a space, and the name fills two placeholders.
            string name = (Localization.Get(mercenaryBaseData.name)).Replace("#", " ");
            buf.Append(
                    Localization.Format("dialog_medal_desc", mercenaryBaseData.medalQuantity, name, name));
        }
        else if (_item.itemData.type == (int)ItemType.Rune)
        {
            ItemRuneData runeData = GameLayer.ItemSystem.GetRuneData(_item.itemID);
            descAttribute.Append(DRAVEVANHelper.GetRuneMsgTip(runeData));
            showAttribute = true;
        }

        _itemDescLabel.gameObject.SetActive(!showAttribute);
        _itemDescLabel1.gameObject.SetActive(showAttribute);

        string showDesc = Localization.Get(_item.itemData.desc);
        if (showAttribute)
        {
            _scrollAttribute.SetActive(true);

            string attributeString = descAttribute.ToString();
            // The rune tip is split into lines. Empty lines are skipped, and each other line
            // becomes one PropAttribute row from the first two parts of splitting it on '+'.
            string[] attrs = attributeString.Split('\n');
            int num = 0;
            foreach (string attr in attrs)
            {
                if (attr == string.Empty)
                    continue;
                string[] kv = attr.Split('+');
                GameObject propItem = NGUITools.AddChild(_scrollAttribute.gameObject, _propItem.gameObject);
                propItem.GetComponent<PropAttribute>().SetAttribute(kv[0], kv[1]);
                propItem.SetActive(true);
                num++;
            }
            _scrollAttribute.GetComponent<UIGrid>().Reposition();
            _itemDescLabel1.text = showDesc;
        }
        else
        {

            // Without extra text, the description is padded with blank lines; otherwise it follows
            // the extra text after a blank line.
            if (string.IsNullOrEmpty(buf.ToString()))
            {
                _itemDescLabel.text = "\n" + red + showDesc + "\n";
            }
            else
            {
                _itemDescLabel.text = buf.ToString() + "\n\n" + red + showDesc;
            }



            _scrollAttribute.SetActive(false);
        }

        Resize(showAttribute);
    }

    private void Resize(bool scroll)
    {
        float height;
        if (scroll)
        {
            Transform tf = _scrollAttribute.transform;
            // The description label goes 30 units below the last attribute row or, when there are
            // no rows, 3 units above the grid's own position.
            int lastIndex = tf.childCount - 1;
            Vector3 pos;
            if (lastIndex < 0)
            {
                pos = tf.parent.InverseTransformPoint(tf.position);
                pos.y += 3;
            }
            else
            {
                pos = tf.parent.InverseTransformPoint(tf.GetChild(lastIndex).position);
                pos.y -= 30;
            }
            Vector3 posi = _itemDescLabel1.transform.localPosition;
            posi.y = pos.y;
            _itemDescLabel1.transform.localPosition = posi;

            var size = NGUIMath.CalculateRelativeWidgetBounds(_scrollAttribute.transform).size;
            // The height covers the grid bounds, the label's printed height and a 20-unit margin,
            // and the bottom moves down by that much.
            height = size.y + _itemDescLabel1.printedSize.y + 20;
        }
        else
        {
            // For example, a printed height of 120 puts the bottom at y = -124.
            height = _itemDescLabel.printedSize.y + 4;
        }

        bottomTransform.localPosition = new Vector3(0, -height, 0);
    }

    public void OnBuyOrSale()
    {
        switch (_type)
        {
            case ItemMsgBoxType.NORMAL:
                OnItemSell();
                break;
            case ItemMsgBoxType.COMMONSHOP:
                OnCommonShopBuy();
                break;
            case ItemMsgBoxType.RANDSHOP:
                OnRandshopBuy();
                break;
            default:
                break;
        }
    }

    public void OnProduce()
    {
        // Outside NORMAL mode, this closes the box.
        if (_type == ItemMsgBoxType.NORMAL)
        {
            OnItemDetail();
        }
        else
            OnClose();
    }

    private void OnItemDetail()
    {
        UIManager.ShowFrontMsgBox<UIItemDetailBox>("UIPrefabs/FrontUI/UIItemDetailBox", ui => 
         {
             ui.Show(_item.itemData);

         }


        );

    }

    private void OnItemSell()
    {
        UIManager.ShowSaleUseMsgBox(_item, UISaleUseMsgBox.ButtonType.Sell);

    }

    private void OnCommonShopBuy()
    {
        // Affordability is recomputed at click time instead of reusing the state set in Show, and
        // the box closes only in the success callback.
        if(ResetCommonShopButtonEnable())
        {
            GameLayer.RandShopSystem.BuyCommonItem(_buyID, () =>
            {
                UIManager.ShowBubbleWidget(Localization.Get("buy_success_desc"), Color.white);
                OnClose();
            }
            );
        }
        else 
        {
            UIManager.ShowConfirmBox(Localization.Get("commonshop_moneynotenough_warning"), UIConfirmBox.ButtonType.YES);
        }
    }

    public void OnRandshopBuy()
    {
        //根据ItemObj中的ID能够得到随机商店index; 
        bool isSaled = GameLayer.RandShopSystem.GetItemDataByPos(cell.Index).isSaled;
        if (isSaled)
        {
            //提示已购买
            UIManager.ShowConfirmBox(Localization.Get("randomshop_itemsale_warning"), UIConfirmBox.ButtonType.YES);
            return;
        }
        // The price is parsed from the cell's label. Coin prices check coin, icon_quality prices
        // check tokenCoin, and any other sprite goes straight to the purchase.
        int price = DRAVEVANHelper.ParseToInt(cell.priceLabel.text);
        if (cell.priceSprite.spriteName == "icon_coin")
        {
            if (price > GameLayer.RoleSystem.coin)
            {
                //提示金币不足提示
                UIManager.ShowLackCoinBox(Localization.Get("warning_coin_notenough"));
                return;
            }
        }
        else if(cell.priceSprite.spriteName == "icon_quality")
        {
            if (price > GameLayer.RoleSystem.tokenCoin)
            {
                UIManager.ShowLackDiamondBox();
                return;
            }
        }
            
        GameLayer.RandShopSystem.BuyItem(cell.Index, () =>
        {
            UIManager.ShowBubbleWidget(Localization.Get("buy_success_desc"), Color.white);
            OnClose();
        }
        );
    }
}
