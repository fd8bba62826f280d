/*
 * Shows one slot of a random shop: an ItemCell child made in Awake draws the goods, while this
 * cell adds name, price, buy button and sold state, or a locked state that offers to unlock the
 * slot. Reset(randItem, Mask) chooses the locked or open layout; the open path runs the private
 * Reset, which draws the item and wires the buy button to RandShopController. Unlocking shows the
 * cost in a confirm box and, after YES with enough coin, crystal and building resources, requests
 * the slot open and then refreshes shop info.
 */
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using UnityEngine;

public class RandShopItemCell : ItemCell
{
    /// <summary>
    /// Reads the final price of the stored shop item, so a Reset must have run first.
    /// </summary>
    public int price
    {
        get { return itemObj.finPrice; }
    }

    /// <summary>
    /// Hides the inherited itemObj property within this class with the shop-specific item.
    /// </summary>
    private RandShopItemObj itemObj;

    /// <summary>
    /// Set by the owner before a locked Reset: isUnlockingOne decides whether the unlock can be
    /// confirmed, and unlockingBuildingLevelData below supplies the coin, crystal and building
    /// resource costs.
    /// </summary>
    public bool isUnlockingOne { get; set; }

    /// <summary>
    ///解锁当前格子剩余的数据
    /// </summary>
    public CampBuildingLevelData unlockingBuildingLevelData { get; set; }

    public UIWidget _lineWidget;
    public UITexture bgTexture;
    public GameObject ItemState;

    public UISprite lineSprite;
    public UILabel sale_unlock_Label;
    public GameObject itemRoot;
    public UIDisableButton buyBtn;

    public UILabel itemDescLabel;

    public ItemCell itemCell;
    public UILabel NameNum;
    public int ItemNum;

    public GameObject highlightSprite;

    public Texture activeTexture;
    public Texture purpleTexture;
    public Texture inactiveTexture;

    private const float MaskSprite_Saled = 0.7f;

    public UISprite priceSprite;
    public UILabel priceLabel;
    public GameObject buyContainer;

    private bool _locked = false;

    string coinStyle = "NumberWhiteLight";
    string crystalStyle = "NumberCrystalLight";

    void Awake()
    {
        // Replaces the template reference with an instance under itemRoot, then copies that
        // instance's widget references so the inherited Reset draws onto it; its collider is
        // removed so the child takes no clicks.
        itemCell = NGUITools.AddChild(itemRoot, itemCell.gameObject).GetComponent<ItemCell>();
        CopyItemCell(itemCell);
        Destroy(itemCell.GetComponent<BoxCollider>());
        selectable = false;
    }

    /// <summary>
    /// Open layout. Reset(randItem.itemData) resolves to ItemCell.Reset(ItemData), which clears the
    /// base item instance, so the count label is re-enabled here with ItemNum, left blank for 0.
    /// </summary>
    void Reset(RandShopItemObj randItem)
    {
        itemObj = randItem;
        itemCell.BGSprite.enabled = false;

        Reset(randItem.itemData);
        ItemNum = randItem.itemNum;
        NameNum.text = Localization.Get(itemData.name);
        itemCell.CountLabel.enabled = true;
        itemCell.CountLabel.text = ItemNum == 0 ? string.Empty : string.Empty + ItemNum;
        // coinType 1 means a crystal price: purple line, diamond icon, crystal number style,
        // purple background and name colour; any other value gets the coin look.
        lineSprite.spriteName = randItem.coinType == 1 ? "line_purple" : "ui_line";

        bool saled = randItem.isSaled;
        sale_unlock_Label.gameObject.SetActive(saled);
        buyContainer.SetActive(!saled);

        // A sold slot shows the sold label instead of the buy container and leaves the button
        // disabled.
        if (saled)
        {
            sale_unlock_Label.text = Localization.Get("RandShop_Saled");
            buyBtn.Enable(true);
            //表示已卖,隐藏按钮.
            buyBtn.Enable(false);
        }
        else
        {
            buyBtn.Enable(true);
            priceLabel.text = randItem.finPrice.ToString();
            bool isDiamond = randItem.coinType == 1;
            var style = isDiamond ? crystalStyle : coinStyle;
            if (isDiamond)
            {
                priceSprite.spriteName = "icon_diamond";
                NameNum.color = new Color(0.81960785f, 0.4627451f, 0.9529412f);
                bgTexture.mainTexture = purpleTexture;
            }
            else
            {
                priceSprite.spriteName = "icon_coin";
                NameNum.color = new Color(0.8117647f, 1f, 0.23921569f);
                bgTexture.mainTexture = activeTexture;
            }
            priceLabel.GetComponent<UILabelStyle>().style = style;
        }
        ItemState.gameObject.SetActive(false);
        itemCell.BGSprite.enabled = false;
        // Assigning onClick replaces any earlier handler, so repeated resets do not stack; the buy
        // page opens only while the button is enabled.
        UIEventListener.Get(buyBtn.gameObject).onClick = delegate(GameObject obj)
        {
            if (buyBtn.button.enabled)
            {
                GetComponentInParent<RandShopController>().ShowBuyPage(this);
            }
        };
        itemDescLabel.text = Localization.Get(randItem.itemData.desc);
    }

    /// <summary>
    /// Mask true draws the locked slot and needs unlockingBuildingLevelData to be set; the button
    /// stays enabled only for the slot that can be unlocked now, and a click opens Unlock.
    /// </summary>
    public void Reset(RandShopItemObj randItem, bool Mask = false)
    {
        itemObj = randItem;
        _locked = Mask;
        buyContainer.SetActive(false);
        if (Mask)
        {
            itemRoot.SetActive(false);
            bgTexture.mainTexture = inactiveTexture;
            lineSprite.spriteName = "ui_line";
            ItemState.gameObject.SetActive(true);
            {
                NameNum.text = Localization.Get("RandShop_NotOpen");
                sale_unlock_Label.text = Localization.Get("RandShop_unlock");
                ItemState.SetActive(true);
                int leadershipNum = unlockingBuildingLevelData.leadership;
                int coinNum = unlockingBuildingLevelData.coin;
                int tokenCoinNum = unlockingBuildingLevelData.crystal;
                if (isUnlockingOne)
                {
                    NameNum.text = Localization.Get("RandShop_NotOpen");
                    buyBtn.Enable(true);

                }
                else
                {
                    NameNum.text = Localization.Get("RandShop_NotOpen");
                    buyBtn.Enable(true);

                    buyBtn.Enable(false);
                }

            }
            UIEventListener.Get(buyBtn.gameObject).onClick = (obj) => Unlock(this);
            itemDescLabel.text = string.Empty;
        }
        else
        {
            // Activating all children would also switch on the highlight, so its earlier state is
            // saved and restored.
            var lightActive = highlightSprite.activeInHierarchy;
            DRAVEVANHelper.SetAllChildrenActive(gameObject, true);
            if(lightActive != highlightSprite.activeInHierarchy)
            {
                highlightSprite.SetActive(lightActive);
            }
            // With one argument this binds to the private overload, since C# prefers the candidate
            // that needs no default argument, so it does not recurse.
            Reset(randItem);
            itemRoot.SetActive(true);
            itemDescLabel.text = Localization.Get(randItem.itemData.desc);
        }
        itemCell.BGSprite.enabled = false;
        // Locked slots draw their line in grey.
        if (_locked)
        {
            _lineWidget.color = new Color(0.7372549f, 0.7372549f, 0.7372549f);
        }
        else
        {
            _lineWidget.color = Color.white;
        }
        itemCell._blackSprite.enabled = true;
    }

    public void Unlock(IconCell iconcell)
    {
        // Builds NGUI colour markup so each cost line is red when the player has less than
        // required and white otherwise; zero costs are left out.
        string red_s = "[" + DRAVEVANHelper.ColorConvertCSS(Color.red) + "]";
        string white_s = "[" + DRAVEVANHelper.ColorConvertCSS(Color.white) + "]";
        IRoleSystem roleSystem = GameLayer.RoleSystem;
        string message = string.Empty;
        if (this.unlockingBuildingLevelData.coin != 0)
        {
            message += (roleSystem.coin < this.unlockingBuildingLevelData.coin ? red_s : white_s) + Localization.Format("uiBuildingBuild_cond_coin", this.unlockingBuildingLevelData.coin) + "\n";
        }
        if (this.unlockingBuildingLevelData.crystal != 0)
        {
            message += (roleSystem.tokenCoin < this.unlockingBuildingLevelData.crystal ? red_s : white_s) + Localization.Format("uiBuildingBuild_cond_crystal", this.unlockingBuildingLevelData.crystal);
        }
        if (this.unlockingBuildingLevelData.buildingRes != 0)
        {
            message += (roleSystem.buildingResCnt < this.unlockingBuildingLevelData.buildingRes ? red_s : white_s) + Localization.Format("uiBuildingBuild_cond_buildingRes", this.unlockingBuildingLevelData.buildingRes);
        }
        // Only the unlockable slot gets a YES/NO box wired to OnConfirmBoxResult; others get an
        // informational box with no buttons or callback.
        if (isUnlockingOne)
        {
            sale_unlock_Label.text = Localization.Get("RandShop_unlock");
            ItemState.SetActive(true);
            UIManager.ShowConfirmBox(message, UIConfirmBox.ButtonType.YESNO, OnConfirmBoxResult, UIConfirmBox.ResultID.All, false, Localization.Get("RandShop_unlock"), null);
        }
        else
        {
            sale_unlock_Label.text = Localization.Get("RandShop_unlock");
            ItemState.SetActive(true);
            UIManager.ShowConfirmBox(message, UIConfirmBox.ButtonType.NONE, null, UIConfirmBox.ResultID.All, false);
        }
        itemCell._blackSprite.enabled = true;
    }

    public void OnConfirmBoxResult(UIConfirmBox.ResultID result)
    {
        // Costs are checked again at confirm time in the order coin, crystal, building resources,
        // and only the first shortfall's box is shown.
        if (result == UIConfirmBox.ResultID.YES)
        {
            IRoleSystem roleSystem = GameLayer.RoleSystem;
            if (roleSystem.coin < unlockingBuildingLevelData.coin)
            {
                UIManager.ShowLackCoinBox();
            }
            else if (roleSystem.tokenCoin < unlockingBuildingLevelData.crystal)
            {
                UIManager.ShowLackDiamondBox();
            }
            else if (roleSystem.buildingResCnt < unlockingBuildingLevelData.buildingRes)
            {
                UIManager.ShowLackBuildingResBox();
            }
            else
            {
                // On completion the request runs RefreshRandShop, which reloads the shop info.
                GameLayer.RandShopSystem.RequestOpenRandShopCell(new OnCmdComplete(RefreshRandShop));
            }

        }
    }

    public void RefreshRandShop()
    {
        GameLayer.RandShopSystem.RefreshShopInfo();
    }

    private bool CanCellBeUnlocked()
    {
        if (!isUnlockingOne)
        {
            return false;
        }

        if (GameLayer.RoleSystem.coin < unlockingBuildingLevelData.coin)
        {
            return false;
        }

        if (GameLayer.RoleSystem.tokenCoin < unlockingBuildingLevelData.crystal)
        {
            return false;
        }

        if (GameLayer.RoleSystem.buildingResCnt < unlockingBuildingLevelData.buildingRes)
        {
            return false;
        }

        return true;
    }
}
