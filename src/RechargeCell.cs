/*
 * One shop row for a RechargeInfoData, laid out according to RMBShopController.chargeType at the
 * time SetRechargeData runs. The Crystal type is bought through PaySystem.BuyCrystal. Other types
 * ask for confirmation, check tokenCoin and start RoleSystem.DiamondBuyRes as a coroutine.
 * SetRechargeData must run before OnBuy, which reads the stored data and message key.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using CProto;
using Assets.Core.Helper;

public class RechargeCell: MonoBehaviour {
	public UILabel _priceLabel;
	public UILabel _chargeLabel;
	public GameObject _discountContainer;
	public UILabel _discountLabel;
	public GameObject _crystalSprite;
	public UILabel _commonPriceLabel;

	public UISprite _commoditySprite;
	public UILabel _commodityNameLabel;

	private RechargeInfoData _chargeData;

	private string _mentionStr;

	public RechargeInfoData chargeData { get { return _chargeData; } }

	int _commodityMax = 6;

	/// <summary>
	/// Uses RealPrice when Discount is above 0 and CommodityPrice otherwise.
	/// </summary>
	private double _realPrice {get {return _discountValied ? double.Parse(chargeData.RealPrice) : double.Parse(chargeData.CommodityPrice);}}
	private RMBShopController.RechargeType _chargeType {get {return RMBShopController.chargeType;}}

	private bool _discountValied {get{return chargeData.Discount>0;}}

	public void SetRechargeData(int idx, RechargeInfoData rechargeData) {
		_chargeData = rechargeData;
		// Shows 100 minus Discount; a Discount of 20 gives the percent format applied to 80.
		_discountLabel.text = Localization.Format("percent_subfix_desc", 100-chargeData.Discount)+"\noff";

		bool isActivated = false;
		SetCellState();

		_commodityNameLabel.text = Localization.Get(chargeData.commodityName);
		if(_chargeType == RMBShopController.RechargeType.Coin) {
			_mentionStr = "res_coin_buy";
			_priceLabel.text = chargeData.RealPrice.ToString();
			_chargeLabel.text = Localization.Format("RechargeInfo_coinunit_desc", chargeData.CommodityAmount);
		} else if(_chargeType == RMBShopController.RechargeType.Crystal) {
			_mentionStr = "info_buy_crystal_desc";
			_commonPriceLabel.text = Localization.Format("RechargeInfo_moneyunit_desc", chargeData.RealPrice);
			// Recharge type 3 in the Crystal tab is the month card. It gets a description instead
			// of an amount, and its icon moves 172 units left at 0.85 scale.
			var isMonthCard = _chargeData.RechargeType == 3; 
			if(isMonthCard) {
				_chargeLabel.text = Localization.Get("monthcard_description");
				isActivated = true;
			}
			else
				_chargeLabel.text = Localization.Format("RechargeInfo_diamondunit_desc", chargeData.CommodityAmount);
		} else if(_chargeType == RMBShopController.RechargeType.BuildingRes) {
			_mentionStr = "res_res_buy";
			_priceLabel.text = chargeData.RealPrice.ToString();
			_chargeLabel.text = Localization.Format("RechargeInfo_resunit_desc", chargeData.CommodityAmount);
		} 
		// Set after the branches, so every type ends with the real price in this label.
		_priceLabel.text = chargeData.RealPrice.ToString();

		_commoditySprite.spriteName = rechargeData.icon;
		_commoditySprite.MakePixelPerfect();
		if(isActivated) {
			_commoditySprite.transform.localPosition = Vector3.left*172;
			_commoditySprite.transform.localScale = Vector3.one*0.85f;
		}
	}

	public void OnBuy() {
		if(_chargeType == RMBShopController.RechargeType.Crystal) {
			GameLayer.PaySystem.BuyCrystal(_chargeData, (handler) => {
				if(handler) {
					string format = "buy_success_desc";
					if(chargeData.RechargeType == 3)
						format = "buy_monthcard_success_desc";
					// The success text adds the VIP experience gained, and type 3 uses the
					// month-card message.
					string result = Localization.Get(format) + "\n"+Localization.Format("vip_exp_gain_key", chargeData.vipExp);
					UIManager.ShowBubbleWidget(result);
				} else {
					UIManager.ShowBubbleWidget(Localization.Get("buy_crystal_failed"));
				}
			});
		} 
		else {
			
			UIManager.ShowConfirmBox(Localization.Format(_mentionStr, _realPrice, _chargeData.CommodityAmount), UIConfirmBox.ButtonType.YESNO, result => {
				if(result == UIConfirmBox.ResultID.YES) {
					// The confirmed price is compared with tokenCoin before anything is spent. The
					// row's RechargeType is passed on as a ConsumeType.
					if(_realPrice > GameLayer.RoleSystem.tokenCoin) {
						UIManager.ShowConfirmBox(Localization.Get("warning_crystal_notenough"), UIConfirmBox.ButtonType.YES);
						return;
					}

					AsyncExtensions.Start(GameLayer.RoleSystem.DiamondBuyRes((ConsumeType)_chargeData.RechargeType, () => {
						UIManager.ShowBubbleWidget(Localization.Get("buy_success_desc"));
					}, _chargeData.ID));
				}
			}, btnLabel: Localization.Get("btn_label_buy"));
		}
	}

	private void SetCellState() {
		// Crystal rows show the money price label; other rows show the price label with the
		// crystal sprite.
		_discountContainer.SetActive(_discountValied);
		_commonPriceLabel.enabled = _chargeType == RMBShopController.RechargeType.Crystal;
		_crystalSprite.SetActive(_chargeType != RMBShopController.RechargeType.Crystal);

		_priceLabel.enabled = _chargeType != RMBShopController.RechargeType.Crystal;
	}
}
