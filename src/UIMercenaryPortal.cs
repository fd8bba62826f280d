/*
 * Mercenary list screen. It has a row of nine job filter cells, a table of owned mercenaries
 * followed by a table of not-owned ones in one scroll view, gold and skill-point labels, and a tab
 * button that jumps down to the not-owned section. Picking a job calls EnableJob, which restarts
 * RefreshMercenaries. That coroutine stops older table coroutines, fills the owned table, waits
 * for it, and then places and fills the not-owned table. When a tutorial guide step targets a
 * cell, an interaction block stays up until the matching cell is built and focused. Update keeps
 * the skill-point display in step with role data every frame.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Assets.Core.Helper;

public class UIMercenaryPortal : MonoBehaviour
{
	
	public UILabel _goldLabel;
	public UILabel _spLabel;
	public Transform _ownRoot;
	public Transform _notOwnRoot;
	public CellTable _ownTable;
	public CellTable _notOwnTable;
	public CellTable _jobTable;
	public UIScrollView _scrollView;
	public GameObject _tabBtn;
	public GameObject _spAddBtn;
	public GameObject _spContainer;
	int _job = 0;
	IEnumerator _refreshMercenariesCoroutine;
	IEnumerator _ownTableCoroutine;
	IEnumerator _notOwnedTableCoroutine;
	
	int _maxSp;
	
	/// <summary>
	/// Springs the scroll view toward the not-owned section. clipCenterGlobal is the clip region's
	/// bottom edge, found from the view position plus the clip offset minus half the clip height.
	/// The vertical gap from that edge to _notOwnRoot, less 30 units, is added together with the
	/// owned section's height, capped at one clip height.
	/// </summary>
	public void OnTabScroll()
	{
		var ownBound = NGUIMath.CalculateRelativeWidgetBounds(_ownRoot);
		var clipCenterPos = _scrollView.transform.localPosition;
		var panel = _scrollView.panel;
		var clipCenterGlobal = _scrollView.transform.localPosition;
		clipCenterGlobal.x += panel.finalClipRegion.x;
		clipCenterGlobal.y += panel.finalClipRegion.y;
		clipCenterGlobal -= Vector3.up * panel.finalClipRegion.w / 2f;
		var clipCenterInPanelSpace = panel.parent.transform.InverseTransformPoint(_notOwnRoot.transform.position);
		var disToCenter = clipCenterGlobal - clipCenterInPanelSpace;
		disToCenter.x = 0f;
		disToCenter.y -= 30f;
		if (ownBound.size.y > panel.finalClipRegion.w) {
			clipCenterPos += Vector3.up * _scrollView.panel.finalClipRegion.w;
		} else {
			clipCenterPos += Vector3.up * ownBound.size.y;
		}
		clipCenterPos += disToCenter;
		SpringPanel.Begin(_scrollView.gameObject, clipCenterPos, 12);
	}
	
	/// <summary>
	/// The tab button shows only while the not-owned section is active but not yet visible.
	/// SetActive is called only when the state changes.
	/// </summary>
	void UpdateTabButton()
	{
		if (_notOwnRoot.gameObject.activeInHierarchy) {
			var visible = CheckVisible();
			if (visible != !_tabBtn.activeInHierarchy) {
				_tabBtn.SetActive(!visible);
			}
		} else if (_tabBtn.activeInHierarchy) {
			_tabBtn.SetActive(false);
		}
	}
	
	/// <summary>
	/// Counts the section as visible if the panel reports its widget visible, or if its position
	/// already lies above the clip's bottom edge.
	/// </summary>
	bool CheckVisible()
	{
		var visible = _scrollView.panel.IsVisible(_notOwnRoot.GetComponent<UIWidget>());
		var panel = _scrollView.panel;
		var clipCenter = _scrollView.transform.localPosition;
		clipCenter.x += panel.finalClipRegion.x;
		clipCenter.y += panel.finalClipRegion.y;
		clipCenter -= Vector3.up * panel.finalClipRegion.w / 2f;
		var notOwnClipCenter = panel.parent.transform.InverseTransformPoint(_notOwnRoot.transform.position);
		return notOwnClipCenter.y > clipCenter.y || visible;
	}
	
	/// <summary>
	/// Cell 0 is the "all" filter with its label hidden. Cells 1 to 8 get the icon name and a label
	/// localized from "common_" plus that name. OnJobClick reads the sibling index as the job, so
	/// cell order must match job numbers.
	/// </summary>
	void InitJobTable()
	{
		_jobTable.SetCellCount(9);
		var sprites = _jobTable.GetCell(0).GetComponentsInChildren<UISprite>();
		foreach (var sp in sprites) {
			sp.spriteName = "job_all";
			sp.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			sp.MakePixelPerfect();
		}
		_jobTable.GetCell(0).GetComponentInChildren<UILabel>().enabled = false;
		for (var i = 1; i < _jobTable.CellCount; i++) {
			var cell = _jobTable.GetCell(i);
			var sps = cell.GetComponentsInChildren<UISprite>();
			var jobName = DRAVEVANHelper.GetJobIconName(i);
			cell.GetComponentInChildren<UILabel>().text = Localization.Get("common_"+jobName);
			foreach (var sp in sps) {
				sp.spriteName = jobName;
			}
		}
	}
	
	void Start()
	{
		// The skill-point maximum is read once here and used by both labels.
		_maxSp = GameLayer.CampSystem.GetBuildingParam(1, 0);
		InitJobTable();
		EnableJob(0);
		_goldLabel.text = GameLayer.RoleSystem.coin.ToString();
		_spLabel.text = GameLayer.RoleSystem.skillPoint + "/" + _maxSp;
		GameLayer.GamePreviewSystem.TriggerPromptScene(PreviewTriggerScene.BarMerListUI);
		_scrollView.onStoppedMoving += () => {
			UpdateTabButton();
		};
		UpdateTabButton();
	}
	
	void EnableJob(int job)
	{
		_job = job;
		for (var i = 0; i < _jobTable.CellCount; i++) {
			// The first child of each cell acts as the selection marker, shown only on the chosen
			// job.
			_jobTable.GetCell(i).GetChild(0).gameObject.SetActive(_job == i);
		}
		if (_refreshMercenariesCoroutine != null) {
			StopCoroutine(_refreshMercenariesCoroutine);
		}
		_refreshMercenariesCoroutine = RefreshMercenaries();
		StartCoroutine(_refreshMercenariesCoroutine);
	}
	
	IEnumerator RefreshMercenaries()
	{
		// end old coroutine
		if (_ownTableCoroutine != null) {
			StopCoroutine(_ownTableCoroutine);
			_ownTableCoroutine = null;
		}
		if (_notOwnedTableCoroutine!=null) {
			StopCoroutine(_notOwnedTableCoroutine);
			_notOwnedTableCoroutine = null;
		}
		
		var ownedCellGuideStep = GetOwnedCellGuideStep();
		var notOwnedCellGuideStep = GetNotOwnedCellGuideStep();
		// The block is cleared first and raised again only if a guide step is current. Each cell
		// callback clears it once the guided cell appears.
		UIManager.ShowInteractionBlock(false);
		if (ownedCellGuideStep != null || notOwnedCellGuideStep != null) {
			UIManager.ShowInteractionBlock(true);
		}
		
		// construct owned data
		var mercenarySystem = GameLayer.MercenarySystem;
		var keyList = mercenarySystem.GetMercenaryKeyList();
		IEnumerable<MercenaryData> ownedEnum = keyList.Select( key => mercenarySystem.GetMercenary(key));
		// Job 0 means no filter.
		if (_job != 0) {
			ownedEnum = ownedEnum.Where( mer => mer.Job == _job);
		}
		var notOwndList = mercenarySystem.GetNotOwnerMerList();
		IEnumerable<NotOwnerMerData> notOwnFilteredEnum = 
			_job == 0? notOwndList: notOwndList.Where(d => d.merInfo.job == _job);
		
		// ownedEnum is lazy, so Count and ToList each run the lookup again.
		var ownNum = ownedEnum.Count();
		_ownRoot.gameObject.SetActive(ownNum > 0);
		// The not-owned section stays hidden until the owned table finishes, so its placement uses
		// the final owned bounds.
		_notOwnRoot.gameObject.SetActive(false);
		if (ownNum > 0) {
			_scrollView.ResetPosition();
			var list = ownedEnum.ToList();
			_ownTableCoroutine = _ownTable.SetCellCountCoroutine(ownNum, (cellTran, cellIndex) => {
				var cell = cellTran.GetComponent<MercenaryPortalCell>();
				cell.Reset(list[cellIndex].BaseId);
				if (ownedCellGuideStep != null) {
					if (GameLayer.GuideSystem.ConditionSatisfied(ownedCellGuideStep.Value.Key, cell.merData)) {
						UIManager.ShowInteractionBlock(false);
						DRAVEVANHelper.FocusOnTargetInScrollView(_scrollView, cell.transform);
						GameLayer.GuideSystem.ShowGuide(ownedCellGuideStep.Value.Key, ownedCellGuideStep.Value.Value, cell.gameObject);
					}
				}
			}, 2);
			yield return StartCoroutine(_ownTableCoroutine);
		}
		
		var notOwnNum = notOwnFilteredEnum.Count();
		_notOwnRoot.gameObject.SetActive(notOwnNum > 0);
		if (notOwnNum > 0) {
			// adjust pos of whole tab according to whether _ownRoot is visible
			var pos =  _notOwnRoot.localPosition;
			if (_ownRoot.gameObject.activeSelf) {
				var ownB = NGUIMath.CalculateRelativeWidgetBounds(_ownRoot);
				// Places the not-owned section 47 units below the bottom of the owned bounds.
				pos.y = _ownRoot.localPosition.y + ownB.min.y - 47;
			} else {
				pos.y = _ownRoot.localPosition.y;
			}
			_notOwnRoot.localPosition = pos;

			if (ownNum == 0) {
				// Resets the position only when the owned branch did not already do so.
				_scrollView.ResetPosition();
			}
			UpdateTabButton();
			// Reuses the source list when no job filter was applied and it is already a List.
			var list = notOwnFilteredEnum as List<NotOwnerMerData> ?? (notOwnFilteredEnum.ToList());
			_notOwnedTableCoroutine = _notOwnTable.SetCellCountCoroutine(notOwnNum, (cellTran, cellIndex) => {
				var cell = cellTran.GetComponent<MercenaryPortalCell>();
				cell.Reset(list[cellIndex].merInfo.ID);
				if (notOwnedCellGuideStep != null) {
					if (GameLayer.GuideSystem.ConditionSatisfied(notOwnedCellGuideStep.Value.Key, cell.merData)) {
						UIManager.ShowInteractionBlock(false);
						DRAVEVANHelper.FocusOnTargetInScrollView(_scrollView, cell.transform);
						GameLayer.GuideSystem.ShowGuide(notOwnedCellGuideStep.Value.Key, notOwnedCellGuideStep.Value.Value, cell.gameObject);
					}
				}
			}, 2);
			yield return StartCoroutine(_notOwnedTableCoroutine);
		}
	}
	
	/// <summary>
	/// Guide and step pairs are checked in this order, and the first one that is current wins.
	/// </summary>
	IEnumerable<KeyValuePair<int,int>> ownedCellGuides {
		get {
			yield return KeyValuePairFactory.Create(18, 1);
			yield return KeyValuePairFactory.Create(29, 1);
			yield return KeyValuePairFactory.Create(24, 1);
			yield return KeyValuePairFactory.Create(25, 1);
		}
	}
	
	IEnumerable<KeyValuePair<int,int>> notOwnedCellGuides {
		get {
			yield return KeyValuePairFactory.Create(22, 1);
		}
	}
	
	/// <summary>
	/// Returns null when none of the owned-cell guide steps is current.
	/// </summary>
	KeyValuePair<int,int>? GetOwnedCellGuideStep()
	{
		foreach (var pair in ownedCellGuides) {
			if (GameLayer.GuideSystem.IsCurrentGuideStep(pair.Key, pair.Value)) {
				return pair;
			}	
		}
		return null;
	}
	
	KeyValuePair<int,int>? GetNotOwnedCellGuideStep()
	{
		foreach (var pair in notOwnedCellGuides) {
			if (GameLayer.GuideSystem.IsCurrentGuideStep(pair.Key, pair.Value)) {
				return pair;
			}	
		}
		return null;
	}
	
	public void OnJobClick()
	{
		var newJob = UIButton.current.transform.GetSiblingIndex();
		EnableJob(newJob);
	}
	
	public void OnAddCoin()
	{
		RMBShopController.chargeType = RMBShopController.RechargeType.Coin;
		UIManager.ShowRechargeShopBox();
	}
	
	public void OnAddSkillPoint()
	{
		UIManager.ShowBoughtMentionUI(box => box.ShowBoughtUI(ConsumeType.SKILLPOINT));
	}

	/// <summary>
	/// Hides the skill-point container while skill upgrades are closed. The add button shows only
	/// when no skill points are left.
	/// </summary>
	private void Update()
	{
		var roleSys = GameLayer.RoleSystem;
		if (_spContainer.activeInHierarchy != roleSys.skillUpOpen) {
			_spContainer.SetActive(roleSys.skillUpOpen);
		}
		if (!roleSys.skillUpOpen) {
			return;
		}
		var sp = roleSys.skillPoint;
		_spLabel.text = sp + "/" + _maxSp;
		if (_spAddBtn.activeSelf != (sp == 0)) {
			_spAddBtn.SetActive(sp == 0);
		}
	}
	
	public void OnClose()
	{
		MercenaryHall.Instance.Quit();
		gameObject.SetActive(false);
		// Returns to the camp UI or the map UI, depending on where the hall was entered from.
		if (MercenaryHall.scene == MercenaryHall.BackScene.CAMP) {
			UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/UICampPortal");
		} else {
			UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/MapUI");
		}
	}
}
