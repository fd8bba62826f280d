/*
 * Lets the player pick how many of an item to sell for coins or feed to a mercenary as experience.
 * Show sets the mode, limits the slider steps and hooks OnValueChange. OnValueChange updates the
 * chosen count and the total coin or experience, and enables the button only for a count above
 * zero. OnBtnClick sends the sale or use request, and the box closes from the request's callback.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Helper;

public class UISaleUseMsgBox : UIBoxBase
{
    public enum ButtonType
    {
        Use,
        Sell
    }
    public UISprite valueSprite;
    public UILabel headLabel;
    public UILabel numDescLabel;
    public UILabel numLabel;
    public UILabel harvestLabel;
    public UISliderWithButton slider;
    public UIDisableButton btn;

    private ButtonType _currentBtnType = ButtonType.Use;

    private ItemObj _item;
    private int _mercenaryID;

    public void Show(ItemObj item, ButtonType btnType, int targetID)
    {
        _item = item;
        _currentBtnType = btnType;
        _mercenaryID = targetID;
        // The mercenary is looked up in both modes, but only use mode reads it.
        MercenaryData merData = GameLayer.MercenarySystem.GetMercenary(_mercenaryID);
        if (_currentBtnType == ButtonType.Sell)
        {
            headLabel.text = Localization.Get("dialog_choose_number_sell_desc");
            valueSprite.spriteName = "icon_coin";
        }
        else if (_currentBtnType == ButtonType.Use)
        {
            valueSprite.spriteName = "icon_exp";
            headLabel.text = Localization.Get("dialog_choose_number_use_desc");
        }
        // calculate steps
        if (btnType == ButtonType.Use)
        {
            // begin count the exp the mercenary need
            int needExp = 0;
            int fleetLevel = GameLayer.RoleSystem.leaderShip;
            // Experience is summed for each level from the mercenary's level up to the leadership
            // level minus one; a level with no data adds nothing. Level 3 with leadership 5 sums
            // levels 3 and 4.
            for (int i = merData.Level; i < fleetLevel; i ++)
            {
                RoleLvlExpData lvlExpData = GameLayer.MercenarySystem.GetRoleLvlExpData(i);
                if (lvlExpData != null)
                    needExp += lvlExpData.exp;
            }
            if (needExp > merData.Exp)
            {
                // Experience already earned is subtracted. If needExp is not above Exp, it is left
                // as the raw sum.
                needExp -= merData.Exp;
            }

            ItemExpData itemExpData = GameLayer.ItemSystem.GetItemExpData(item.itemID);
            // This is the item count needed, rounded up and capped at the count held. Needing 250
            // with 100 exp per item gives 3, or 2 when only 2 are held; a mercenary already at
            // leadership gives 0.
            int maxNum = Mathf.Min(Mathf.CeilToInt((float)needExp / (float)itemExpData.exp), item.itemNum);          
            slider.steps = maxNum;
        }
        else
        {
            slider.steps = item.itemNum;
        }
        // 1/(numberOfSteps-1) is one step on a 0 to 1 slider, so 5 steps give 0.25.
        slider.slider.value = 1f / (slider.slider.numberOfSteps - 1);

        slider.onValueChange = OnValueChange;
        
        // Called once so the labels match the starting value before any user change.
        OnValueChange();
    }

    public void OnValueChange()
    {
        int value = slider.value;

        numDescLabel.text = Localization.Get("dialog_number_chosen_desc");
        // The count is shown against all items held, not against the slider maximum.
        numLabel.text = value + "/" + _item.itemNum;

        if (_currentBtnType == ButtonType.Sell)
        {
            harvestLabel.text = (_item.itemData.salePrice * value).ToString();
        }
        else if (_currentBtnType == ButtonType.Use)
        {
            ItemExpData itemExpData = GameLayer.ItemSystem.GetItemExpData(_item.itemID);
            harvestLabel.text = (itemExpData.exp * value).ToString();
        }

        btn.Enable(value > 0);
    }

    public void OnBtnClick()
    {
        int value = slider.value;
        GameObject clickObj = UIButton.current.gameObject;
        if (_currentBtnType == ButtonType.Sell)
        {
            // notifyDelay is set before the sale request and is not reset here.
            GameLayer.RoleSystem.notifyDelay = true;
            GameLayer.ItemSystem.SellItem(_item.pos, value, () =>
                {
                    UIManager.ShowBubbleWidget(Localization.Get("warning_sale_success"), Color.white, 35);
                    // The coin fly amount is count times sale price, so 3 items at 50 show 150.
                    DRAVEVANHelper.AddFly(clickObj, PlayerInfo.Inst.coinFlyTrans.gameObject, "icon_coin", value * _item.itemData.salePrice, null);
                    CloseAfterDeal();
                });
        }
        else if (_currentBtnType == ButtonType.Use)
        {
            // The use request is sent only while the mercenary's level is below leadership;
            // otherwise the click does nothing and the box stays open.
            if (GameLayer.MercenarySystem.GetMercenary(_mercenaryID).Level < GameLayer.RoleSystem.leaderShip)
                GameLayer.ItemSystem.UseItem(_item.itemID, _mercenaryID, value, CloseAfterDeal);
        }
    }

    void CloseAfterDeal()
    {
        // The front entry of the UI stack is popped, then this box closes.
        UIManager.PopFrontUIInStack();
        OnClose();
    }
}
