/*
 * Displays one quest as a list cell and lets the player act on it. ResetQuestData fills the cell.
 * It first calls UpdateQuestReward, which stores the quest, lays out up to two reward items and
 * maps the quest type. It then calls UpdateQuestStatus with a status worked out from questStat and
 * a server-adjusted clock, and that sets the button's sprite, label and enabled state. Pressing
 * the button runs OnTaskClick. In the GOING state, OnTaskGoing sends the player to the scene or UI
 * that progresses the quest. Otherwise it requests the reward and flies the reward icons from the
 * button. UpdateQuestStatus, OnTaskClick and OnDisable all read the stored quest, so
 * UpdateQuestReward must have run first.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using Assets.Core.Helper;
using Assets.GameLogic.Data;

using CProto;

public class QuestCell : UIWidgetContainer {
	public UISprite btnBackgroundSprite;
	public UILabel btnFinishLabel;
	public UILabel btnGoingLabel;
	public GameObject rewardDis;
	public int quest_id;
	
	public UILabel taskName;
	public UILabel taskProgress;
	
	public UISprite awardSprite;
	public GameObject[] awardPropSprites;
	public UILabel[] awardCountLabel;
	
	public UIDisableButton rewardButton;
	public GameObject finishWidget;
	/// <summary>
	/// Set only by UpdateQuestReward. UpdateQuestStatus, OnTaskClick, CheckSpecialConsume and
	/// OnTaskGoing all read it.
	/// </summary>
	private RoleQuest _roleQuest;
	
	public UISprite taskSprite;
	public GameObject itemCellPrefab; 
	public UILabel descLabel;
	
	public UIButtonColor tweenColor;
	
	/// <summary>
	/// Derived from questData.type in SetQuestType and used by OnTaskGoing to choose a navigation
	/// branch. A type with no case leaves the previous quest's value.
	/// </summary>
	QuestType _questType;


	
	/// <summary>
	/// 0x20 is 32/255, about 0.125 per channel. SetLabel uses it for the text of a disabled button.
	/// </summary>
	Color grey = new Color(0x20/255.0f,0x20/255.0f,0x20/255.0f);
	/// <summary>
	/// 0xC1 is 193/255 (about 0.76) per channel, with alpha 0x4B, 75/255 (about 0.29). It is the
	/// outline colour SetLabel applies.
	/// </summary>
	Color light = new Color(0xC1/255.0f,0xC1/255.0f,0xC1/255.0f,0x4B/255.0f);
	
	/// <summary>
	/// Filled once in Awake from rewardDis. UpdateQuestReward toggles these widgets.
	/// </summary>
	List<UIWidget> widgets;

	/// <summary>
	/// The status last passed to UpdateQuestStatus. OnTaskClick branches on it.
	/// </summary>
	private QuestStatus _state;
	/// <summary>
	/// Anchor object placed over the pressed button for the reward fly-out. It stays non-null from
	/// the claim click until the reward callback, so repeated clicks in that window reuse one
	/// anchor.
	/// </summary>
	GameObject from = null;
	
	void UpdateQuestStatus(QuestStatus status) {
		_state = status;
		
		// Quest type 7 (SHOPBAR in SetQuestType) with target 5 is treated as a buy action, so the
		// button keeps the finish styling whatever the status.
		bool vipShopBuyCoin = (_roleQuest.questData.type == 7 && _roleQuest.questData.target == 5);
		
		// Only NOTAVAILABLE disables the button. The colour tween follows, so a disabled button
		// does not tint on hover.
		rewardButton.Enable(status != QuestStatus.NOTAVAILABLE);
		
		tweenColor.enabled = rewardButton.isEnabled;
		
		// The first and last branches both give "mer_rune_btn", so only a GOING status on a
		// non-buy quest gets "rune_btn_blue".
		if (vipShopBuyCoin || status == QuestStatus.FINISH) {
			btnBackgroundSprite.spriteName = "mer_rune_btn";
		} else if(status == QuestStatus.GOING) {
			btnBackgroundSprite.spriteName = "rune_btn_blue";
		} else {
			btnBackgroundSprite.spriteName = "mer_rune_btn";
		}
		
		// The finish label shows for NOTAVAILABLE, FINISH or the buy quest. Only a GOING status on
		// other quests shows the going label.
		bool bfinish = (status == QuestStatus.NOTAVAILABLE || status == QuestStatus.FINISH || vipShopBuyCoin);
		
		btnFinishLabel.gameObject.SetActive(bfinish);
		btnGoingLabel.gameObject.SetActive(!bfinish);
		
		// Copies the chosen sprite to the button's normal sprite so the button's normal state
		// matches the background.
		rewardButton.button.normalSprite = btnBackgroundSprite.spriteName;
		
		UILocalize btnfinishlocalize = btnFinishLabel.GetComponent<UILocalize>();
		// "RandShop_Buy" is used only when the buy quest is given GOING. Every other case gets the
		// finish text.
		if (vipShopBuyCoin && status == QuestStatus.GOING) {
			btnfinishlocalize.key = "RandShop_Buy";
		} else {
			btnfinishlocalize.key = "Quest_btnfinish_desc";
		}
		btnfinishlocalize.value = Localization.Get(btnfinishlocalize.key);
		
		UILocalize btnGoingLocalize = btnGoingLabel.GetComponent<UILocalize>();
		// This checks the stored questStat, not the status passed in. A ResetCell call with FINISH
		// therefore still shows the buy text while the quest itself is GOING.
		bool isVipShopBuyCoin = _roleQuest.questData.type == 7 && _roleQuest.questData.target == 5 && _roleQuest.questStat==(int)QuestStatus.GOING;
		
		if(isVipShopBuyCoin) {
			btnGoingLocalize.key = "RandShop_Buy";
		} else {
			btnGoingLocalize.key = "Quest_btngoing_desc";
		}
		btnGoingLocalize.value = Localization.Get(btnGoingLocalize.key);
		
		// A disabled button gets the grey outlined label from SetLabel and skips the style
		// reapplication below.
		if(!rewardButton.isEnabled){
			SetLabel();
			return;
		}
		
		
		UILabelStyle style = btnGoingLabel.GetComponent<UILabelStyle>();
		style.ApplyStyle();
	}
	
	void SetLabel(){
		btnGoingLabel.color = grey;
		btnGoingLabel.effectStyle = UILabel.Effect.Outline8;
		btnGoingLabel.effectColor = light;
	}

	/// <summary>
	/// Swaps tweenColor for the UIButtonColor on the same object whose tween target is named
	/// "FinishLabel". If none matches, the inspector value stays.
	/// </summary>
	void Awake(){
		UIButtonColor[] colors = tweenColor.transform.GetComponents<UIButtonColor>();
		foreach(UIButtonColor color in colors){
			if(color.tweenTarget.name.Equals("FinishLabel")){
				tweenColor = color;	
			}
		}
		
		// GetComponentsInChildren without arguments skips inactive objects, so only widgets active
		// at Awake time are collected.
		widgets = new List<UIWidget>();
		Array.ForEach<UIWidget>(rewardDis.GetComponentsInChildren<UIWidget>(),widget=>{
			widgets.Add(widget);
		});

	}

	/// <summary>
	/// Shows finishWidget for true and then sets the reward button to the opposite of
	/// finishWidget's activeInHierarchy.
	/// </summary>
	void ResetQuestFinishStatus(bool finish) {
		if (finish != finishWidget.activeInHierarchy) {
			finishWidget.SetActive(finish);
		}
		
		rewardButton.gameObject.SetActive(!finishWidget.activeInHierarchy);
	}

	/// <summary>
	/// enableButton is passed to ResetQuestFinishStatus as its finish flag, so true shows
	/// finishWidget and hides the reward button.
	/// </summary>
	public void ResetQuestData(RoleQuest roleQuest, bool enableButton) {
		quest_id = roleQuest.questID;
		
		Enabled(true);
		taskName.text = Localization.Get(roleQuest.questData.nameDesc);
		descLabel.text = Localization.Get(roleQuest.questData.desc);
		
		// Must run before UpdateQuestStatus because it sets _roleQuest, which the status code
		// reads.
		UpdateQuestReward(roleQuest);

		// Any questStat below FINISH's value is shown as GOING.
		if(roleQuest.questStat<(int)QuestStatus.FINISH){
			UpdateQuestStatus(QuestStatus.GOING);
		}else{
			// A finished quest is claimable only inside rewardBegTime..rewardEndTime. The local
			// clock shifted by the server offset is formatted "HH-mm-ss" and compared as text,
			// which orders correctly for zero-padded 24-hour times. For example, 09-30-00 against
			// a window of 12-00-00..13-00-00 sorts before the start, which gives NOTAVAILABLE.
			DateTime now = DateTime.Now;
			DateTime dt = now.AddSeconds(GameLayer.RoleSystem.timeSpanServer.TotalSeconds);
			//状态为完成:领取奖励
			if(dt.ToString("HH-mm-ss").CompareTo(roleQuest.questData.rewardBegTime)<0 
				|| dt.ToString("HH-mm-ss").CompareTo(roleQuest.questData.rewardEndTime)>0) {
				UpdateQuestStatus(QuestStatus.NOTAVAILABLE);
			} else {
				UpdateQuestStatus(QuestStatus.FINISH);
			}
		}
		
		// For example, a record of 3 with complete 5 reads "3/5". The text is hidden when both are
		// 0.
		taskProgress.text = roleQuest.questRecord + "/" + roleQuest.questData.complete;
		taskProgress.enabled = !(roleQuest.questRecord==0 && roleQuest.questData.complete == 0);
		
		// The buy quest (type 7, target 5) never shows progress, even when the counts are
		// non-zero.
		if(taskProgress.enabled) {
			bool showCompleteProgress = (roleQuest.questData.type == 7 && roleQuest.questData.target == 5);
			taskProgress.enabled = !showCompleteProgress;
		}
		
		string sprite;
		
		// The icon depends on the quest list's ItemType: 1 and 0 each have their own sprite, and
		// every other value falls to "task_archive".
		int type = QuestUI.Instance.ItemType;
		
		if(type == 1){
			sprite = "task_daily";
		}else if(type == 0){
			sprite = "task_chenghao";
		}else sprite = "task_archive";
		
		taskSprite.spriteName = sprite;
		ResetQuestFinishStatus(enableButton);
	}
	
	/// <summary>
	/// Public entry point to the private click handler.
	/// </summary>
	public void TriggerClick(){
		OnClick();			
	}
	
	/// <summary>
	/// Passes this cell's transform to QuestUI.FollowTransform and plays the click sound.
	/// </summary>
	void OnClick(){
		QuestUI.FollowTransform(transform);
		
		AudioManager.Instance.PlayEffect(AudioGame.Instance.effectClickQuest);
	}
	
	/// <summary>
	/// GOING navigates. Any other status except NOTAVAILABLE claims the reward, but only with a
	/// positive quest_id. NOTAVAILABLE does nothing.
	/// </summary>
	public void OnTaskClick(){
		if (_state == QuestStatus.GOING){
			OnTaskGoing();
		} else if (_state != QuestStatus.NOTAVAILABLE && quest_id > 0){
			// The flag is true when a reward is gold, silver or mounts gold.
			GameLayer.RoleSystem.notifyDelay = CheckSpecialConsume();
			
			// UIButton.current is the button whose event is running, so the anchor is created
			// under QuestUI at that button's screen position.
			if (from == null)
			{
				from = NGUITools.AddChild(QuestUI.Instance.gameObject);
				from.name = "From";
				NGUIMath.OverlayPosition(from.transform, UIButton.current.transform);
			}
			
			// The arrays are captured now, so the callback flies this quest's rewards even if the
			// cell is refilled before the reply.
			int[] items = _roleQuest.questData.rewardSub;
			int[] nums = _roleQuest.questData.rewardNum;
			GameLayer.QuestSystem.RequestQuestReward(quest_id, ()=>{
				// i advances for every id, including skipped zeros, so nums[i] stays paired with
				// its id. For example, rewardSub {0, 12} flies only id 12, with nums[1].
				int i = 0;
				foreach(int id in items) {
					if(id != 0){
						ItemData itemData = GameLayer.ItemSystem.GetItemData(id);
						DRAVEVANHelper.AddFly(from, itemData, nums[i],null);
					}
					i++;
				}
				// The anchor gets a DestroyOnTime with time 1, and the field is cleared so the
				// next claim builds a new anchor.
				from.AddComponent<DestroyOnTime>().time = 1f;
				from = null;
				AudioManager.Instance.PlayEffect(AudioGame.Instance.effectClickQuestFinished);
			});
		}
	}
	
	/// <summary>
	/// Returns true at the first reward id whose item data has a gold, silver or mounts-gold type.
	/// Ids with no item data are skipped, and an empty list gives false.
	/// </summary>
	bool CheckSpecialConsume(){
		int[] items = _roleQuest.questData.rewardSub;
		for (int i = 0; i < items.Length; i++){
			ItemData itemData = GameLayer.ItemSystem.GetItemData(items[i]);
			if (itemData == null) {
				continue;
			}
			
			if (itemData.type == (int)eItemType.PROP_ITEM_GOLD
				||itemData.type ==(int) eItemType.PROP_ITEM_SILVER
				||itemData.type ==(int) eItemType.PROP_ITEM_MOUNTS_GOLD) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Each branch either shows a warning and returns, or acts on a controller that is already
	/// present. Without one, it sets a focus value and loads the scene that holds it. For NONE,
	/// only OnClick runs.
	/// </summary>
	public void OnTaskGoing()
	{
		OnClick();
		
		IMapSystem mapSystem = GameLayer.MapSystem;
		ICampSystem campSystem = GameLayer.CampSystem;
		
		QuestData questData = _roleQuest.questData;
		int targetType = questData.target ;
		
		switch(_questType)
		{
		case QuestType.DEFINITE :
			
			// targetType is passed by ref and may be replaced. The value after the call becomes
			// LinkToPointID.
			bool isLevelOpen = mapSystem.LevelApproach(ref targetType);
			if(!isLevelOpen){
				UIManager.ShowConfirmBox( Localization.Get("warning_level_not_open"), UIConfirmBox.ButtonType.YES );
				return;
			}
			gameObject.GetComponentInParent<QuestUI>().OnClose();
			mapSystem.LinkToPointID = targetType;
			if(!MapRootController.Instance){
				GameLayer.BattleSystem.battleType = 0;
				mapSystem.focus = MapFocusType.Linkfight;
				mapSystem.currentMainlandID = 1;
				SceneLoading.inst.LoadScene(SceneName.MAP_SCENE);
			}else{
				MapRootController.Instance.mainlandController.TravalToFight();
			}
			break;
		case QuestType.OPTIONAL :
			// Targets 1 to 3 check that a level is available before setting pointType. Target 0
			// clears it, and any other target leaves the previous pointType.
			if(targetType == 1){
				DynamicMapLevelData data = mapSystem.GetDynamicMapLevel(mapSystem.GetFirstRepeatLevel().ID);
				
				if(data==null || data.m_bAvail==0){
					UIManager.ShowConfirmBox( Localization.Get("warning_level_not_open"), UIConfirmBox.ButtonType.YES );
					return;
				}
				MainlandController.pointType = PointType.COMMON;
			} else if (targetType == 2) {
				DynamicMapLevelData data = mapSystem.GetDynamicMapLevel(mapSystem.GetFirstRepeatLevel().ID);
				
				// The difficult target passes only when m_bAvail equals DIFFICULT exactly. Any
				// other non-zero value is still refused.
				if(data==null || data.m_bAvail!= (int)DynamicMapLevelData.AvailStatus.DIFFICULT){
					UIManager.ShowConfirmBox( Localization.Get("warning_level_not_open"), UIConfirmBox.ButtonType.YES );
					return;
				}
				
				MainlandController.pointType = PointType.DIFFICULT;
			} else if(targetType == 3){
				DynamicMapLevelData data = mapSystem.GetDynamicMapLevel(mapSystem.GetAvailableResLevel().ID);
				
				if(data==null || data.m_bAvail==0){
					UIManager.ShowConfirmBox( Localization.Get("warning_reslevel_notexist"),UIConfirmBox.ButtonType.YES);
					return;
				}
				
				MainlandController.pointType = PointType.RESOURCE;
			} else if(targetType == 0) {
				MainlandController.pointType = PointType.NONE;
			}
			gameObject.GetComponentInParent<QuestUI>().OnClose();
			
			if(!MapRootController.Instance){
				mapSystem.focus = MapFocusType.LinkToLevel;
				mapSystem.currentMainlandID = 1;
				SceneLoading.inst.LoadScene(SceneName.MAP_SCENE);
			}else{
				MapRootController.Instance.mainlandController.TravelToTarget(null);
			}
			break;
		// Only the invasion branch with MapUI present and target 5 close the quest UI. The other
		// daily targets open their UI over it.
		case QuestType.DAILY :
			if(targetType == 1){
				if(campSystem.GetBuildingLevel((int)eBuildingType.BUILDING_ALTAR) < 1){
					UIManager.ShowConfirmBox( Localization.Get("warning_building_notcreate"),UIConfirmBox.ButtonType.YES);
					return;
				}
				if(!CampController.Instance){
					campSystem.focus = CampFocusType.PVE;
					SceneLoading.inst.LoadScene(SceneName.CAMP_SCENE);
				}else{
					// In the camp, the period info is requested first, and the popup opens only in
					// the completion callback.
					AsyncExtensions.Start(GameLayer.PVEPeriodSystem.RequestInfoSync(()=>{
						UIManager.TogglePopupUI("UIPrefabs/PVEPeriodUI");
					}));
				}
			}else if(targetType == 2){
				DynamicMapLevelData data;
				bool isInvasionLevelOpen= GameLayer.MapSystem.IsInvasionLevelOpen(out data);
				if(!isInvasionLevelOpen){
					UIManager.ShowConfirmBox( Localization.Get("warning_level_not_open"),UIConfirmBox.ButtonType.YES);
					return;
				}
				
				if( MapUI.Instance != null ){//在MapUI界面
					GetComponentInParent<QuestUI>().OnClose();
					MapRootController.Instance.mainlandController.TravelToInvasionLevel();
				}else{
					mapSystem.currentMainlandID = 1;
					mapSystem.focus = MapFocusType.Invasion;
					SceneLoading.inst.LoadScene(SceneName.MAP_SCENE);
				}				
												
			}else if(targetType == 4){
				if(!CampController.Instance){
					campSystem.focus = CampFocusType.Alchemy;
					SceneLoading.inst.LoadScene(SceneName.CAMP_SCENE);
				}else{
					UIManager.TogglePopupUI("UIPrefabs/UIAlchemy");
				}
				
			}else if(targetType == 5){//档次三主线任务
				MainlandController.pointType = PointType.NONE;
				
				GetComponentInParent<QuestUI>().OnClose();
				
				if(!MapRootController.Instance){
					mapSystem.focus = MapFocusType.LinkToLevel;
					mapSystem.currentMainlandID = 1;
					SceneLoading.inst.LoadScene(SceneName.MAP_SCENE);
				}else{
					MapRootController.Instance.mainlandController.TravelToTarget(null);
				}
			}else if(targetType == 6){
				if (GameLayer.RealtimePVPSystem.IsRealtimePvpOpen)
				{
					UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/UIRealtimePvpPortalNew");
				}else{
					// The configured leadership level is inserted into the warning text.
					int level = GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_PVP_OPEN_LEADERSHIP_LEVEL);
					UIManager.ShowConfirmBox(Localization.Format("warning_realtimePvp_not_open",level),UIConfirmBox.ButtonType.YES);
				}
			}else if(targetType == 3){
				if(campSystem.GetBuildingLevel((int)eBuildingType.BUILDING_ARENA) < 1){
					UIManager.ShowConfirmBox( Localization.Get("warning_building_notcreate"), UIConfirmBox.ButtonType.YES );
					return;
				}
				int buildingType = (int)eBuildingType.BUILDING_ARENA;
				int buildingParam = GameLayer.CampSystem.GetBuildingParam( buildingType );
				// Bit value 2 of the arena building parameter must be set. For example, 3 passes
				// and 1 is refused.
				if( (buildingParam & 2)==0 ){// 击败都成阿琛顿守卫
					UIManager.ShowConfirmBox( Localization.Get("warning_building_arenalevel_notenough"), UIConfirmBox.ButtonType.YES );
					return;
				}
				
				if(!CampController.Instance){
					campSystem.focus = CampFocusType.Arena;
					SceneLoading.inst.LoadScene(SceneName.CAMP_SCENE);
				}else{
					GameLayer.ArenaSystem.ShowArenaUi();
				}
			}
			break;
		case QuestType.SHOPBAR :
			if(targetType == 1){
				if(!CampController.Instance){
					campSystem.focus = CampFocusType.Shop;
					SceneLoading.inst.LoadScene(SceneName.CAMP_SCENE);
				}else{
					UIManager.TogglePopupUI("UIPrefabs/RandomShop");
				}
			}else if(targetType == 2){
				if(campSystem.GetBuildingLevel((int)eBuildingType.BUILDING_EXPRESS) < 1){
					UIManager.ShowConfirmBox( Localization.Get("warning_building_notcreate"), UIConfirmBox.ButtonType.YES);
					return;
				}
				
				if(!CampController.Instance){
					campSystem.focus = CampFocusType.TravelBar;
					SceneLoading.inst.LoadScene(SceneName.CAMP_SCENE);
				}else{
					// Loads the scene additively, so the camp scene stays loaded underneath.
					Application.LoadLevelAdditive(SceneName.ALTAR_SCENE);
				}
			}else if(targetType == 3){//购买金币
				// Targets 3 and 5 both open the recharge box and differ only in the preset
				// recharge type.
				RMBShopController.chargeType = RMBShopController.RechargeType.Coin;
				UIManager.ShowRechargeShopBox();
			}else if(targetType == 4){
				if(!CampController.Instance){
					campSystem.focus = CampFocusType.MerHall;
					SceneLoading.inst.LoadScene(SceneName.CAMP_SCENE);
				}else{
					Application.LoadLevelAdditive(SceneName.MERCENARY_SCENE);
				}
			}else if(targetType == 5){//购买水晶
				RMBShopController.chargeType = RMBShopController.RechargeType.Crystal;
				UIManager.ShowRechargeShopBox();
			}
			break;
		case QuestType.BUILDING :
			// Here the quest target is used as the building to select.
			campSystem.selectedUnit = targetType;
			GetComponentInParent<QuestUI>().OnClose();
			if(!CampController.Instance){
				campSystem.focus = CampFocusType.Building;
				SceneLoading.inst.LoadScene(SceneName.CAMP_SCENE);
			}else{
				CampController.Instance.ShowBuilding();
			}
			break;
		}	
	}
	
	/// <summary>
	/// Resets the visuals to FINISH whenever the cell is disabled. This reads _roleQuest, so
	/// UpdateQuestReward must have run before.
	/// </summary>
	void OnDisable () {
		ResetCell();
	}
	
	public void Enabled(bool enable) {
		gameObject.SetActive(enable);
	}

	void ResetCell() {
		UpdateQuestStatus(QuestStatus.FINISH);
	}
	
	
	static OnCmdComplete cmdQuestReward;

	public void UpdateQuestReward(RoleQuest quest) {
		_roleQuest = quest;

		int[] items = _roleQuest.questData.rewardSub;
		int[] nums = _roleQuest.questData.rewardNum;
		// Exactly two reward slots. This reads indexes 0 and 1 of rewardSub and rewardNum, so both
		// arrays need at least two entries.
		for (int i=0; i<2; ++i) {
			ItemData itemData = GameLayer.ItemSystem.GetItemData(items[i]);
			awardPropSprites[i].SetActive(true);

			// A slot shows only when the id resolves to item data and the count is positive.
			// Otherwise the slot and its count label are hidden.
			if (itemData != null && nums[i] > 0) {
				ItemCell itemCell;
				// Reuses the ItemCell already under the slot, so refreshing a cell does not stack
				// new children.
				if (awardPropSprites[i].transform.childCount > 0) {
					itemCell = awardPropSprites[i].GetComponentInChildren<ItemCell>();
				} else {
					itemCell = NGUITools.AddChild(awardPropSprites[i].gameObject, itemCellPrefab).GetComponent<ItemCell>();
				}
				itemCell.Reset(itemData);
				// The icon is display-only, with no collider, click or selection, and is scaled to
				// 60%.
				itemCell.collider.enabled = false;
				itemCell.clickable = false;
				itemCell.selectable = false;
				itemCell.transform.localScale = Vector3.one * 0.6f;
				awardCountLabel[i].text = nums[i].ToString();
				DRAVEVANHelper.ResetItemLabelStyle(itemData, awardCountLabel[i]);
				awardPropSprites[i].SetActive(true);
				awardCountLabel[i].enabled = true;
				// The count sits 34 up, with x set by slot and quality frame. Slot 0 gets 2 with
				// the frame and -2 without it, and slot 1 gets 26 or 22.
				awardCountLabel[i].transform.localPosition = Vector3.up * 34f + Vector3.right * (itemCell.QualitySprite.enabled ? (i==0 ? 2f : 26f) : (i==0 ? -2f : 22f));
			} else {
				awardPropSprites[i].SetActive(false);
				awardCountLabel[i].enabled = false;
			}
		}
		
		// Sets _questType here, so it always matches the quest just stored.
		SetQuestType();
		
		// 只是文字提示
		if (_roleQuest.questAttr == (int)QuestAttr.ACCESSORY) {
			// ACCESSORY quests show the reward widgets only when questStat equals FINISH. All
			// other quests always show them.
			foreach(UIWidget widget in widgets){
				widget.enabled = _roleQuest.questStat == (int)QuestStatus.FINISH;
			}
		} else {
			foreach(UIWidget widget in widgets){
				widget.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Maps type 0 and 5 to NONE, 1 to 3 and 9 to DEFINITE, 4 to OPTIONAL, 6 to DAILY, 7 to SHOPBAR
	/// and 8 to BUILDING.
	/// </summary>
	void SetQuestType(){
		int type = _roleQuest.questData.type;
		
		switch(type)
		{
		case 0 :
			_questType = QuestType.NONE;
			break;
		case 1 :
		case 2 :
		case 3 :
			_questType = QuestType.DEFINITE;
			break;
		case 4 :
			_questType = QuestType.OPTIONAL;
			break;
		case 5 : 
			_questType = QuestType.NONE;
			break;
		case 6 :
			_questType = QuestType.DAILY;
			break;
		case 7 :
			_questType = QuestType.SHOPBAR;
			break;
		case 8 :
			_questType = QuestType.BUILDING;
			break;
		case 9:
			_questType = QuestType.DEFINITE;
			break;
		}
	}
}
