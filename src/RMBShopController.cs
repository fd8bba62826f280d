/*
 * Shop box with one tab per RechargeType. The static chargeType keeps the chosen tab between
 * openings and is read by each RechargeCell. Opening selects the matching tab, subscribes Refresh
 * to resource changes and forwards the toggle to goodsPromotion; closing reverses both.
 */
using UnityEngine;
using Assets.Core.Helper;
using Assets.GameLogic.Data;

public class RMBShopController: UIBoxBase {
	public UIScrollView _scrollview;
	public Transform tabRoot;
	public CellTable _table;
	public GoodsPromotion goodsPromotion;

	/// <summary>
	/// Values are compared with TabButton.id and passed to GetRechargeDatasByType.
	/// </summary>
	public enum RechargeType {
		Crystal = 0,
		Coin = 1,
		BuildingRes = 6,
	}

	public static RechargeType chargeType = RechargeType.Coin;

	protected override void OnUIToggle (bool open)
	{
		if(open) {
			foreach (Transform tabBtn in tabRoot) {
				var tab = tabBtn.GetComponent<TabButton>();
				tab.Set(tab.id == (int)chargeType);
			}

			var resSystem = GameLayer.ResourceSystem;
			resSystem.resourceInfoChanged += Refresh;

			goodsPromotion.OnUIToggle(true);
		}
		else {
			var resSystem = GameLayer.ResourceSystem;
			resSystem.resourceInfoChanged -= Refresh;

			goodsPromotion.OnUIToggle(false);
		}
	}

	void Awake() {
		foreach (Transform tabBtn in tabRoot) {
			// Each tab change refreshes the list with the id of the tab that changed.
			tabBtn.GetComponent<TabButton>().onChangeEvent = () => { Refresh(TabButton.current.id); };
		}
	}

	void InitTabButton() {
		foreach(Transform tabButton in tabRoot) {
			var btn = tabButton.GetComponent<TabButton>();
			if(btn.id == (int)chargeType)
				btn.value = true;
		}
	}
	public void Refresh(int resType) {
		// Stored first because RechargeCell.SetRechargeData reads chargeType as each cell is
		// filled.
		chargeType = (RechargeType)resType;
		var datas = GameLayer.PaySystem.GetRechargeDatasByType(resType);
		var count = datas.Count;
		_table.SetCellCount(count);
		for(int i=0; i<count;++i) {
			var cell = _table.GetCell(i);
			cell.GetComponent<RechargeCell>().SetRechargeData(i, datas[i]);
		}
		_scrollview.ResetPosition();
		_scrollview.verticalScrollBar.value = 0;
	}
	public void Refresh() {
		Refresh((int)chargeType);
	}
}
