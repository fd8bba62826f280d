/*
 * Displays one goods promotion and buys it. ResetPromotionData fills the rewards, prices and
 * layout from the promotion record, and Update recomputes the buy button's state each frame from
 * the promotion's end time. While the box is open, PaySystem.goodsPromotionEvent closes it. During
 * a purchase GoodsPromotion.Instance.forbiddenAutoCircle is set, and the purchase callbacks, a NO
 * answer and OnClose clear it.
 */
using System;
using UnityEngine;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using CProto;
using System.Linq;

public class PromotionDetailUI: UIBoxBase {
	public UITable _table;
	public GameObject _rewardItem;
	public ItemCell _mainRewardItem;
	public UILabel _mainRewardLabel;
	public UIDisableButton _disBtn;
	public UILabel _orignalCostLabel;
	public UILabel _realCostLabel;
	public GameObject[] _costSprites;
	public UIWidget _bgWidget;

	public Transform[] centerTrans;
	public UIWidget _readLine;
	public UICenterWidgets _centerWidget;

	CProto.GoodsPromotionCliData _promotionClipData;

	bool _stateInit = false;

	private string _realPrice { get {return _promotionClipData.m_szRealPrice.ConvertToString();} }
	private string _originPrice { get {return _promotionClipData.m_szOriginPrice.ConvertToString();} }

	private int rechargeInfoId {get {return _promotionClipData.m_nRechargeID;}}

	private int costType {get {return _promotionClipData.m_nCostType;}}

	public UIGrayer _uiGrayer;

	protected override void OnUIToggle (bool open)
	{
		// Subscribing on open and unsubscribing on close keeps later promotion events from closing
		// a box that is already closed.
		if(open) {
			var paySystem = GameLayer.PaySystem;
			paySystem.goodsPromotionEvent += OnClose;
		}
		else {
			var paySystem = GameLayer.PaySystem;
			paySystem.goodsPromotionEvent -= OnClose;
		}
	}

	public void ResetPromotionData(CProto.GoodsPromotionCliData promotionClipData) {
		_stateInit = false;

		_promotionClipData = promotionClipData;
		CProto.RewardItem[] rewardItems = _promotionClipData.m_szGives;
		// Only non-zero item IDs are counted. Entry 0 fills the main cell and entries 1 to
		// itemCount-1 fill the table rows, so three non-zero gives produce one main cell and two
		// rows.
		int itemCount = rewardItems.Count(item => item.m_nItemId != 0);

		_table.transform.ResetListCount(_rewardItem, 0, itemCount-1, DRAVEVANHelper.ListDirection.DOWN, true);

		ItemData mainData = GameLayer.ItemSystem.GetItemData(rewardItems[0].m_nItemId);
		_mainRewardItem.Reset(mainData);
		_mainRewardItem.showTips = true;
		_mainRewardLabel.text = "x"+rewardItems[0].m_nNum.ToString();

		for(int i=1; i<itemCount; ++i) {
			var itemTrans = _table.transform.GetChild(i-1);
			var itemObj = itemTrans.gameObject;

			var item = itemObj.GetComponentInChildren<ItemCell>();
			// Each row's second child holds the count label.
			var itemNum = itemTrans.GetChild(1).GetComponent<UILabel>();

			ItemData itemData = GameLayer.ItemSystem.GetItemData(rewardItems[i].m_nItemId);
			item.Reset(itemData);
			item.showTips = true;
			itemNum.text = "x"+rewardItems[i].m_nNum.ToString();
		}

		_table.Reposition();

		// Cost type 1 is priced in money: the cost sprites are hidden and both prices use the
		// money-unit format. Other types show the raw prices next to the sprites.
		foreach(var go in _costSprites) {
			go.SetActive(costType != 1);
		}

		if(costType == 1) {
			_realCostLabel.text = Localization.Format("RechargeInfo_moneyunit_desc", _realPrice);
			_orignalCostLabel.text = Localization.Format("RechargeInfo_moneyunit_desc", _originPrice);
		}
		else {
			_realCostLabel.text = _realPrice;
			_orignalCostLabel.text = _originPrice;
		}

		// Background height is 130 plus the table height and its padding on both sides. For a
		// 200-high table with padding 5 that is 340, and the box moves up by 210/2 + 20 = 125.
		var boundsTable = NGUIMath.CalculateRelativeWidgetBounds(_table.transform);
		_bgWidget.height = 130 + (int)boundsTable.size.y + (int)_table.padding.y*2;
		transform.localPosition = Vector3.up * (((int)boundsTable.size.y + (int)_table.padding.y*2)/2 + 20);

		_readLine.width = (int)NGUIMath.CalculateRelativeWidgetBounds(centerTrans[0]).size.x+10;
		_readLine.rightAnchor.absolute = 2;
		_readLine.ResetAndUpdateAnchors();

		_centerWidget.Center();
	}
	

	void Update() {
		// The end time is goodsPromotionStartTime plus m_uEndTime seconds, compared with local
		// time. The button is enabled only for show type 2 while time remains, and the grayer
		// follows the button's state.
		var endTime = GameLayer.PaySystem.goodsPromotionStartTime.AddSeconds(_promotionClipData.m_uEndTime);
		var leftTime = endTime - System.DateTime.Now;
		_disBtn.Enable(_promotionClipData.m_nShowType == 2 && leftTime.TotalSeconds > 0);
		if(_disBtn.isEnabled)
			_uiGrayer.Recover();
		else
			_uiGrayer.Gray();
	}

	public void OnBuyPromotion() {
		if(GoodsPromotion.Instance) GoodsPromotion.Instance.forbiddenAutoCircle = true;
		// Money purchases go straight to PaySystem. Other cost types ask for confirmation and
		// check tokenCoin against the real price, parsed as an integer, before buying with
		// crystal.
		if(costType == 1) {
			GameLayer.PaySystem.BuyPromotionByMoney(_promotionClipData, ()=>{
				if(GoodsPromotion.Instance) GoodsPromotion.Instance.forbiddenAutoCircle = false;
				OnClose();
			});
		} else {
			var formatStr = costType == 1? "goods_promotion_moneyBuy" : "goods_promotion_diamondBuy";
			UIManager.ShowConfirmBox(Localization.Format(formatStr, _realPrice, Localization.Get(_promotionClipData.m_szDesc.ConvertToString())), UIConfirmBox.ButtonType.YESNO, (result)=>{
				if(result == UIConfirmBox.ResultID.YES) {
					if(GameLayer.RoleSystem.tokenCoin < _realPrice.ParseToInt()) {
						UIManager.ShowConfirmBox(Localization.Get("warning_crystal_notenough"), UIConfirmBox.ButtonType.YES);
						return;
					}

					GameLayer.PaySystem.BuyPromotionByCrystal(_promotionClipData, ()=>{
						if(GoodsPromotion.Instance) GoodsPromotion.Instance.forbiddenAutoCircle = false;
						OnClose();
					});
				} else {
					if(GoodsPromotion.Instance) GoodsPromotion.Instance.forbiddenAutoCircle = false;
				}
			}, btnLabel: Localization.Get("btn_label_buy"));
		}
	}

	public override void OnClose ()
	{
		if(GoodsPromotion.Instance) GoodsPromotion.Instance.forbiddenAutoCircle = false;
		base.OnClose ();
	}
}
