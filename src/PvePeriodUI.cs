/*
 * Runs a carousel of periodic PVE activity cells and the popups they open. On open it gives each
 * grid child an activity index and a click handler, recenters, subscribes RefreshActivity to the
 * system's infoChangedEvent, and 0.1 s later may scroll to an activity that is ready; on close it
 * unsubscribes. While a cell is centered it calls RefreshCurrentActivity each frame to update the
 * top chain and the lock notice. Moves, clicks and info buttons all act on whichever child
 * UICenterOnChild reports as centered.
 */
using System;
using System.Collections.Generic;
using Assets.GameLogic.Data;
using UnityEngine;

public class PVEPeriodUI : UIBoxBase
{
	public enum DIRECTION
	{
		LEFT,
		RIGHT
	}

	public enum PVEMODE
	{
		/// <summary>
		/// Values match _activityIndex (1 and 2), which RefreshCurrentActivity casts straight to
		/// this enum.
		/// </summary>
		HC = 1,
		BQ
	}

	public TopWeekdayChainActivity topChain;

	public GameObject activityRewardUI;

	public CellTable rewardTable;

	public UILabel rewardDescLabel;

	public UICenterOnChild centerOnchild;

	public UIGrid _grid;

	public UIScrollView _scrollView;

	/// <summary>
	/// Copied from the grid in Awake; it is the step for moves and the limit of the scroll clamp.
	/// </summary>
	public float cellWidth;

	/// <summary>
	/// X position of the centered child in this transform's space, set once centering finishes;
	/// each cell measures its scale distance from it.
	/// </summary>
	public float centerCellOffset;

	public Transform backBtn;

	public GameObject lockMention;

	public UILabel _lockMentionLbl;

	private IPVEPeriodSystem pveperiodSystem;

	private PVEPlayData bqPlayData;

	private PVEPlayData hcPlayData;

	private BgScrollViewManager _bgScrollViewManager;

	private List<PveActivityData> _pveDatas = new List<PveActivityData>();

	private void Awake()
	{
		this.lockMention.SetActive(false);
		this.pveperiodSystem = GameLayer.PVEPeriodSystem;
		this.bqPlayData = this.pveperiodSystem.bountyQuestPlayData;
		this.hcPlayData = this.pveperiodSystem.honorChallengePlayData;
		this.cellWidth = this._grid.cellWidth;
		this._bgScrollViewManager = base.transform.GetComponentInChildren<BgScrollViewManager>();
	}

	protected override void OnUIToggle(bool open)
	{
		IPVEPeriodSystem pVEPeriodSystem = this.pveperiodSystem;
		if (open)
		{
			this.InitPveactivityData();
			this.centerOnchild.Recenter();
			// The handler is added on every open, and the matching Remove on close takes it off
			// again, because delegates for the same instance method compare equal.
			pVEPeriodSystem.infoChangedEvent = (Action)Delegate.Combine(pVEPeriodSystem.infoChangedEvent, new Action(this.RefreshActivity));
			this.RefreshActivity();
			base.Invoke("MoveActivity", 0.1f);
		}
		else
		{
			pVEPeriodSystem.infoChangedEvent = (Action)Delegate.Remove(pVEPeriodSystem.infoChangedEvent, new Action(this.RefreshActivity));
		}
	}

	private void InitPveactivityData()
	{
		this._pveDatas.Clear();
		int buildingParam = GameLayer.CampSystem.GetBuildingParam(6, 0);
		for (int i = 0; i < this._grid.transform.childCount; i++)
		{
			PveActivityData component = this._grid.GetChild(i).GetComponent<PveActivityData>();
			// The first child gets index 2 (bounty quest) and the second gets 1 (honor challenge);
			// a third would get 0, which SetActivityData and OnActivityClick both ignore.
			component._activityIndex = 2 - i;
			// Every cell shares one open state: any positive value of building parameter (6, 0)
			// unlocks them all.
			component.isOpen = (buildingParam > 0);
			this.SetActivityData(component);
			UIEventListener.Get(component.gameObject).onClick = delegate(GameObject obj)
			{
				this.OnActivityClick(obj);
			};
			this._pveDatas.Add(component);
		}
		this._grid.Reposition();
		this.centerOnchild.Recenter();
		// Added on each open; CenterOnFinish removes itself after the first centering completes.
		this.centerOnchild.onFinished += new SpringPanel.OnFinished(this.CenterOnFinish);
	}

	private void CenterOnFinish()
	{
		// Enabling this collider is what later lets OnActivityClick accept clicks from buttons
		// that are not cells.
		this.centerOnchild.centeredObject.GetComponent<BoxCollider>().enabled = true;
		this.centerCellOffset = base.transform.InverseTransformPoint(this.centerOnchild.centeredObject.transform.position).x;
		this.centerOnchild.onFinished -= new SpringPanel.OnFinished(this.CenterOnFinish);
	}

	private void SetActivityData(PveActivityData data)
	{
		int buildingParam = GameLayer.CampSystem.GetBuildingParam(6, 1);
		if (data._activityIndex == 1)
		{
			data.ShowData(Localization.Get("Pve_Activity_HCTitle_Desc"), this.pveperiodSystem.honorChallengeRemainTimes + "/" + buildingParam, GlobalConf.GetValue(CProto.CONSTANT.PLAYERATT_COUNT));
		}
		else if (data._activityIndex == 2)
		{
			data.ShowData(Localization.Get("Pve_Activity_BQTitle_Desc"), this.pveperiodSystem.bountyQuestRemainTimes + "/" + buildingParam, GlobalConf.GetValue(CProto.CONSTANT.PLAYERATT_MONEY_COST_TOTAL));
		}
	}

	/// <summary>
	/// True checks whether the centered cell has index 2, false whether it has index 1; LeftMove
	/// and RightMove stop at those ends.
	/// </summary>
	private bool CheckBound(bool right)
	{
		if (right)
		{
			return this.centerOnchild.centeredObject.GetComponent<PveActivityData>()._activityIndex == 2;
		}
		return this.centerOnchild.centeredObject.GetComponent<PveActivityData>()._activityIndex == 1;
	}

	public void LeftMove()
	{
		if (this.CheckBound(true))
		{
			return;
		}
		this.SpringViewPanel(this._scrollView.transform.localPosition + this.cellWidth * Vector3.right);
	}

	public void RightMove()
	{
		if (this.CheckBound(false))
		{
			return;
		}
		this.SpringViewPanel(this._scrollView.transform.localPosition + -this.cellWidth * Vector3.right);
	}

	private void RefreshActivity()
	{
		this.RefreshCurrentActivity(null);
	}

	/// <summary>
	/// With null, the centered cell is used, which is what RefreshActivity passes on info changes;
	/// cells pass themselves each frame while centered.
	/// </summary>
	public void RefreshCurrentActivity(PveActivityData pveData = null)
	{
		if (pveData == null)
		{
			pveData = this.centerOnchild.centeredObject.GetComponent<PveActivityData>();
		}
		this.topChain.ShowActivity((PVEPeriodUI.PVEMODE)pveData._activityIndex);
		this.lockMention.SetActive(!pveData.isOpen);
		if (this.lockMention.activeInHierarchy)
		{
			List<CampBuildingLevelData> buildingLevelDatasOrderedByLeadership = GameLayer.CampSystem.GetBuildingLevelDatasOrderedByLeadership(6);
			CampBuildingLevelData campBuildingLevelData = buildingLevelDatasOrderedByLeadership.Find((CampBuildingLevelData d) => d.level == 1);
			this._lockMentionLbl.text = Localization.Format("pvp_unlock_level_desc", new object[]
			{
				campBuildingLevelData.leadership
			});
		}
	}

	public void OnActivityClick(GameObject btn)
	{
		PveActivityData pveActivityData = btn.GetComponent<PveActivityData>();
		if (pveActivityData == null)
		{
			// Non-cell buttons act on the centered cell, but only after CenterOnFinish has enabled
			// its collider.
			if (!this.centerOnchild.centeredObject.GetComponent<BoxCollider>().enabled)
			{
				return;
			}
			pveActivityData = this.centerOnchild.centeredObject.GetComponent<PveActivityData>();
		}
		else
		{
			// Cell clicks are ignored unless the panel x, truncated to int, is a whole multiple of
			// cellWidth. For example, with width 300, x = -300 passes but -150 is ignored, so
			// clicks during a scroll do nothing.
			if ((int)this._scrollView.transform.localPosition.x % (int)this.cellWidth != 0)
			{
				return;
			}
		}
		if (pveActivityData == null || !pveActivityData.isOpen)
		{
			return;
		}
		if (pveActivityData._activityIndex == 1)
		{
			this.OnHonorChallenge();
		}
		else if (pveActivityData._activityIndex == 2)
		{
			this.OnBountyQuest();
		}
	}

	private void SpringViewPanel(Vector3 pos)
	{
		// The drag-start callback fires now and the drag-finish callback fires in the spring's
		// onFinished. The target x is clamped to between -cellWidth and 0, the two positions
		// MoveActivity uses for honor challenge and bounty quest.
		this._scrollView.onDragStarted();
		if (pos.x > 0f)
		{
			pos = Vector3.zero;
		}
		if (pos.x < -this.cellWidth)
		{
			pos = this.cellWidth * Vector3.left;
		}
		SpringPanel springPanel = SpringPanel.Begin(this._scrollView.gameObject, pos, 8f);
		springPanel.onFinished = delegate
		{
			this._scrollView.onDragFinished();
		};
	}

	private void MoveActivity()
	{
		// An activity is ready when it has remaining times and its next time, counted in seconds
		// from 1970, is at or before DateTime.Now plus the server time span. If both are ready,
		// bounty quest wins; if neither is, the panel stays put.
		bool flag = this.pveperiodSystem.bountyQuestRemainTimes > 0 && (new DateTime(1970, 1, 1).AddSeconds((double)this.pveperiodSystem.BQNextTime) - DateTime.Now.AddSeconds(GameLayer.RoleSystem.timeSpanServer.TotalSeconds)).TotalSeconds <= 0.0;
		bool flag2 = this.pveperiodSystem.honorChallengeRemainTimes > 0 && (new DateTime(1970, 1, 1).AddSeconds((double)this.pveperiodSystem.HCNextTime) - DateTime.Now.AddSeconds(GameLayer.RoleSystem.timeSpanServer.TotalSeconds)).TotalSeconds <= 0.0;
		if (flag)
		{
			this.SpringViewPanel(Vector3.zero);
		}
		else if (flag2)
		{
			this.SpringViewPanel(Vector3.left * this.cellWidth);
		}
	}

	private void OnBountyQuest()
	{
		IRoleSystem roleSystem = GameLayer.RoleSystem;
		IPVEPeriodSystem bqp = this.pveperiodSystem;
		// The play data is read from the system when the popup callback runs, not when the button
		// is pressed.
		UIManager.ShowPopupUI<PVEPeriodLevelChoosingBox>("UIPrefabs/PveLevelChoosingUI", delegate(PVEPeriodLevelChoosingBox ui)
		{
			ui.Show(bqp.bountyQuestPlayData);
		});
	}

	private void OnHonorChallenge()
	{
		IRoleSystem roleSystem = GameLayer.RoleSystem;
		IPVEPeriodSystem hcp = this.pveperiodSystem;
		UIManager.ShowPopupUI<PVEPeriodLevelChoosingBox>("UIPrefabs/PveLevelChoosingUI", delegate(PVEPeriodLevelChoosingBox ui)
		{
			ui.Show(hcp.honorChallengePlayData);
		});
	}

	public void OnSpecificationBtn()
	{
	}

	public void OnCloseRewardUI()
	{
		this.activityRewardUI.SetActive(false);
	}

	public void OnUpgradeBtn()
	{
		// Starts the async upgrade of building 6, the same building whose parameters unlock and
		// limit these activities.
		AsyncExtensions.Start(GameLayer.CampSystem.BuildingUpgrade(6, null));
	}

	public void OnPVEshop()
	{
		UIManager.ShowPopupUI<CommonShopUI>("UIPrefabs/CommonShop", delegate(CommonShopUI commonShopUI)
		{
			commonShopUI.Show(1);
		});
	}

	public void ShowActivityInfo()
	{
		this.centerOnchild.Recenter();
		this.activityRewardUI.SetActive(true);
		PveActivityData component = this.centerOnchild.centeredObject.GetComponent<PveActivityData>();
		PVEPeriodData pVEPeriodDataOfToday = this.pveperiodSystem.PVEPeriodDataOfToday;
		// Reward ids come from today's period data and only positive ids are kept. The cell table
		// is then resized to that count, and each cell is reset with its item.
		List<int> ItemIDList = new List<int>();
		if (component._activityIndex == 1)
		{
			Array.ForEach<int>(pVEPeriodDataOfToday.hcItem, delegate(int itemID)
			{
				if (itemID > 0)
				{
					ItemIDList.Add(itemID);
				}
			});
			this.rewardDescLabel.text = Localization.Get("pve_reward_rune_desc");
		}
		else if (component._activityIndex == 2)
		{
			Array.ForEach<int>(pVEPeriodDataOfToday.bqItem, delegate(int itemID)
			{
				if (itemID > 0)
				{
					ItemIDList.Add(itemID);
				}
			});
			this.rewardDescLabel.text = Localization.Get("pve_reward_exp_desc");
		}
		this.rewardTable.SetCellCount(ItemIDList.Count);
		for (int i = 0; i < this.rewardTable.CellCount; i++)
		{
			ItemCell component2 = this.rewardTable.GetCell(i).GetComponent<ItemCell>();
			component2.Reset(GameLayer.ItemSystem.GetItemData(ItemIDList[i]));
			component2.selectable = false;
			component2.transform.localScale = Vector3.one;
			component2.showTips = true;
			// Adds the drag forwarder only if it is absent, so reopening does not stack duplicates
			// on reused cells.
			component2.gameObject.AddMissingComponent<UIDragScrollView>();
		}
	}

	public void ShowProphesy()
	{
		this.centerOnchild.Recenter();
		// Stays null if the centered cell has neither index, and ProphesyBox.Show then receives
		// null.
		PVEPlayData pvePlayData = null;
		PveActivityData component = this.centerOnchild.centeredObject.GetComponent<PveActivityData>();
		if (component._activityIndex == 1)
		{
			pvePlayData = this.pveperiodSystem.postHonorChallengePlayData;
		}
		else if (component._activityIndex == 2)
		{
			pvePlayData = this.pveperiodSystem.postBountyQuestPlayData;
		}
		UIManager.ShowPopupUI<ProphesyBox>("UIPrefabs/PveProphesyUI", delegate(ProphesyBox ui)
		{
			ui.Show(pvePlayData);
		});
	}
}
