/*
 * Keeps the client-side state of the local player's role: the attribute array from the server's
 * role info, VIP consumption data, daily purchase counters, two function-unlock flags and
 * third-party account bindings. The constructor loads four config tables and subscribes to server
 * pushes. RequestRoleInfo leads to OnRoleInfo, which sets roleData; most attribute getters read it
 * through GetRoleAttr and return 0 until then. InitSystem then fills the purchase counters,
 * consumption data, time zone and function states from sync data. Daily-change pushes OR bits into
 * a flag set that OnDailyFlagChange dispatches to other systems and to registered callbacks.
 * Purchase costs and gains come from tiered table rows, extended past the last tier by repeated
 * multiply-and-add.
 */
namespace _Role {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using Object = System.Object;

	using Assets.Core.DataManager;
	using Assets.GameLogic.Data;
	using Assets.Core.Helper;

	/// <summary>
	/// Implements the error dispatcher interface so the constructor can register this instance with
	/// the error display system.
	/// </summary>
	public class RoleSystem : IDisposable, _ErrorDispatcher.IErrorDispatcher, IRoleSystem {
		/// <summary>
		/// These values are compared with an item's data type in CostEnough to pick which balance
		/// to check.
		/// </summary>
		public enum COINTYPE {
			COIN = 101,
			CRYSTAL = 104,
		}
		/// <summary>
		/// Keyed by leadership level id and read by GetPlayerLvExpData.
		/// </summary>
		private DataManager<PlayerLvlExpData> _playerLvExpData = new DataManager<PlayerLvlExpData>();
		private DataManager<LoadingMentionData> _loadingMentionData = new DataManager<LoadingMentionData>();
		/// <summary>
		/// Looked up by key in GetVipDataById and GetConsumeTimesByVipLevel, but scanned by the
		/// vipLV field in GetVipDataByLevel, GetVipMaxLevel and VipPrivilegeLimit.
		/// </summary>
		private DataManager<VipWealData> _vipWealData = new DataManager<VipWealData>();
		/// <summary>
		/// Keyed by the integer value of ConsumeType.
		/// </summary>
		private DataManager<BuyingCostInfoData> _buyingCostDataMgr = new DataManager<BuyingCostInfoData>();

		int _timeZone;
		/// <summary>
		/// Bitmask of pending daily changes. Pushes OR new bits in, and a bit stays set until
		/// ReleaseDailyChangeFlag clears it, so an unreleased bit is handled again on every later
		/// push.
		/// </summary>
		int _dailyChangeFlag;
		/// <summary>
		/// Makes the first-login scene or intro battle start only once, even though OnRoleInfo runs
		/// on every role info response.
		/// </summary>
		bool _firstSynced;
		/// <summary>
		/// Replaced as a whole by InitSystem and by consumption-change pushes; vipLevel and vipExp
		/// read from it.
		/// </summary>
		CProto.ConsumeData _consumeData;
		// 功能开启情况
		byte[] _functionStates = new byte[2];
		/// <summary>
		/// Callbacks per daily-change bit, added by RegisterDailyChange and run at the end of
		/// OnDailyFlagChange; the dispatcher never releases their bits.
		/// </summary>
		IDictionary<int, Action> _dailyChangeActionDict = new Dictionary<int, Action>();

		public CProto.ThirdAccount[] roleAccount { get; set; }
		public Boolean sign { get; set; }
		/// <summary>
		/// Fired on every role info response, after listeners that belong to destroyed
		/// MonoBehaviours are removed.
		/// </summary>
		public Action roleInfoSyncEvent { get; set; }
		/// <summary>
		/// Fired through FireRoleChangedEvent, and skipped while notifyDelay is true.
		/// </summary>
		public Action roleInfoChangeEvent { get; set; }

		/// <summary>
		/// Fired by SetRoleAttr after it has stored a higher leadership value, so handlers see the
		/// new level.
		/// </summary>
		public Action leadershipUpgradeEvent { get; set; }

		/// <summary>
		/// Until roleData arrives leaderShip reads 0, so this is false unless the configured
		/// threshold is 0 or less.
		/// </summary>
		public Boolean skillUpOpen {
			get {
				return leaderShip >= GlobalConf.GetValue(CProto.CONSTANT.GLOBAL_CONFIG_MercenarySkillLevelUp_LEADERSHIPLEVEL);
			}
		}
		public Boolean expUseOpen {
			get {
				return leaderShip >= GlobalConf.GetValue(CProto.CONSTANT.GLOBAL_CONFIG_MercenaryExpUse_LEADERSHIPLEVEL);
			}
		}

		public Boolean vipOpen { get; set; }

		/// <summary>
		/// While true, role change notifications are dropped rather than queued; FireRoleInfoChange
		/// clears it and fires once.
		/// </summary>
		public Boolean notifyDelay { get; set; }

		//UI更新时使用角色ID更新
		public UInt32 guid {
			// Reads slot 0 directly with no null check, so roleData must already be set.
			// OnAttrChange overwrites this slot with the pushed object id.
			get { return roleData.m_awRoleAttr[0]; }
		}

		// 角色基础ID
		public Int32 baseID {
			get { return GetRoleAttr(CProto.CONSTANT.Version); }
		}

		// 角色图标ID
		public Int32 RoleIconID{ get; set;}

		// 领导力经验
		public Int32 leaderShipExp { get { return GetRoleAttr(CProto.CONSTANT.OBJMERCENARY); } }
		/// <summary>
		/// SetRoleAttr treats a rise in this slot as a level-up.
		/// </summary>
		public Int32 leaderShip { get { return GetRoleAttr(CProto.CONSTANT.OBJMONSTER); } }
		// 金币	
		public Int32 coin { get { return GetRoleAttr(CProto.CONSTANT.PLAYERATT_COIN); } }
		/// <summary>
		/// SetRoleAttr plays the crystal sound when this slot changes, and CostEnough checks it for
		/// crystal-type items.
		/// </summary>
		public Int32 tokenCoin { get { return GetRoleAttr(CProto.CONSTANT.PLAYERATT_TOKENCOIN); } }
		// 精力	
		public Int32 actionPoint { get { return GetRoleAttr(CProto.CONSTANT.PLAYERATT_ACTIONPOINT); } }
		// 上一次增加精力的时间
		public UInt32 lastAddApTime { get { return roleData.m_awRoleAttr[7];}}
		// 技能点数
		public Int32 skillPoint { get { return GetRoleAttr(CProto.CONSTANT.PLAYERATT_SKILLPOINTS); } }

		// 上一次增加技能点的时间
		public UInt32 lastAddSPTime { get { return roleData.m_awRoleAttr[9]; } }

		// 建筑材料
		public Int32 buildingResCnt {
		   get{ return GetRoleAttr(CProto.CONSTANT.PLAYERATT_BUILDING_MATERIAL); }
		}

		// 建筑材料
		public Int32 buildingRes2Cnt {
			// Counted from the item system, not from the role attribute array.
			get{ return GameLayer.ItemSystem.GetItemObjNum(1080002); }
		}

		/// <summary>
		/// Reads the consumption data last set by InitSystem or a consumption-change push.
		/// </summary>
		public Int32 vipLevel {
			get {
				return _consumeData.m_nVipLV;
			}
		}

		public Int32 vipExp {
			get {
				return _consumeData.m_nVipExp;
			}
		}

		/// <summary>
		/// Purchase counts per ConsumeType, where type n lives at index n-1. It is null until
		/// InitSystem creates its 7 entries.
		/// </summary>
		public Int32[] dailyLimitList
		{
			get; private set;
		}

		public string corpsName
		{
			get;set;
        }

		/// <summary>
		/// The setter also mirrors the value into NotificationManager.
		/// </summary>
		public Int32 timeZone {
			get { return _timeZone; }
			private set {
				_timeZone = value;
				NotificationManager.timeZone = value;
			}
		}

		/// <summary>
		/// Offset added to the local clock to approximate the server clock.
		/// </summary>
		public TimeSpan timeSpanServer { get; set; }

		// 获取服务器时间戳
		public UInt64 serverTime {
			get {
				// Local now plus the offset minus the Unix epoch, truncated to whole seconds. With
				// a zero offset and a local clock at 00:01:40 on 1 January 1970, the result is
				// 100.
				return (UInt64) (DateTime.Now + timeSpanServer - new DateTime (1970, 1, 1)).TotalSeconds;
			}
		}

		// 角色名称
		public String roleName {
			get; private set;
		}
		// 角色基础数据
		public CProto.RoleBase roleData {
			get; private set;
		}
		public DataManager<VipWealData> vipWealData{
			get { return _vipWealData; }
		}
		/// <summary>
		/// Handlers registered here can run before roleData exists, so OnAttrChange and GetRoleAttr
		/// guard against null.
		/// </summary>
		public RoleSystem() {
			
			GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);
			vipOpen = true;

			_playerLvExpData.Load("Data/PlayerLvlExpData");
			_loadingMentionData.Load("Data/LoadingMentionData");
			_vipWealData.Load("Data/VipWealData");
			_buyingCostDataMgr.Load("Data/BuyingCostInfoData");

			GameLayer.NetCmdSystem.RegisterOneSideMsg(CProto.command.CMD_ATT_CHANGE, OnAttrChange);
			GameLayer.NetCmdSystem.RegisterOneSideMsg(CProto.command.CMD_DAILY_CHANGE_INFO, OnDailyFlagChange);
			GameLayer.NetCmdSystem.RegisterOneSideMsg(CProto.command.CMD_GAMECONSUME_CONSUME_CHANGE,OnVipLevelChange);
			GameLayer.NetCmdSystem.RegisterOneSideMsg(CProto.command.CMD_CRYSTAL_CHANGE, OnCrystalChange);
			GameLayer.NetCmdSystem.RegisterOneSideMsg(CProto.command.CMD_KICK_OFF_BY_ANOTHER, OnKickOut);
			_dailyChangeFlag = 0;
		}

		private void OnInvasionBeAttack(CProto.PackSC pack) {
		}
		
		// 把角色踢下线
		private void OnKickOut(CProto.PackSC pack) {
			// The dialog offers only a yes button, and its callback quits the application whatever
			// the result.
			CProto.CMD_KICK_OFF_BY_ANOTHERSC tmpMsg = pack.scCMD_KICK_OFF_BY_ANOTHER;
			UIManager.ShowConfirmBox (Localization.Get("warning_relogin_kickout"), UIConfirmBox.ButtonType.YES, (UIConfirmBox.ResultID result) => {
				Application.Quit();
			});
		}
		//角色 VIP等级的信息同步
		private void OnVipLevelChange(CProto.PackSC pack){
			// Only stores the new data and fires no role change event; vipLevel reflects it at
			// once.
			CProto.CMD_GAMECONSUME_CONSUME_CHANGESC packMsg = pack.scCMD_GAMECONSUME_CONSUME_CHANGE;
			_consumeData = packMsg.m_stConsumeInfo;
			
		}

		private void OnCrystalChange(CProto.PackSC pack){
			// m_bAdd of 0 is reported to the monitoring tool as a purchase, with the source as a
			// string, a count of 1 and the amount; any other value is reported as a reward. Role
			// attributes are not touched.
			CProto.CMD_CRYSTAL_CHANGESC packmsg = pack.scCMD_CRYSTAL_CHANGE;
			if(packmsg.m_bAdd == 0) {
				PlatformMonitorTool.OnPurchase(Convert.ToString(packmsg.m_nSource), 1, packmsg.m_nNum);
			}else {
				PlatformMonitorTool.OnReward(packmsg.m_nNum, Convert.ToString(packmsg.m_nSource));
			}
		}
		/// <summary>
		/// roleData is not set here; it comes from OnRoleInfo. The change event is fired last, so
		/// listeners see the new limits, VIP data and function states.
		/// </summary>
		public void InitSystem(CProto.RoleSyncData data) {

			// 每日限购次数
			dailyLimitList = new int[7];
			// The array always has 7 entries, so the server list must not be longer; shorter lists
			// leave the remaining counts at 0.
			for (int i = 0, imax = data.m_dailyLimitList.Length; i < imax; ++i) {
				dailyLimitList[i] = data.m_dailyLimitList[i];
			}
			_consumeData = data.m_stConsumeInfo;
			timeZone = data.m_stBaseData.m_nTimeZone;

			// Copies at most 2 entries. Extra server entries are ignored, and any entries not sent
			// keep their previous values.
			for (int i = 0, icnt = Mathf.Min(_functionStates.Length, data.m_rgFunctionState.Length); i < icnt; ++i) {
				_functionStates[i] = data.m_rgFunctionState[i];
			}

			FireRoleChangedEvent();

			// Removing before adding keeps a single subscription when InitSystem runs more than
			// once.
			GameLayer.BattleSystem.onLevelBattleFinished -= OnLevelBattleFinished;
			GameLayer.BattleSystem.onLevelBattleFinished += OnLevelBattleFinished;
		}

		/// <summary>
		/// Picks the loading tip for the move from the current scene to the scene being loaded. The
		/// first matching row in key order wins, and the first key is the fallback.
		/// </summary>
		public LoadingMentionData GetLoadingMentionByLevel() {
			List<object> keys = null;
			var preLevel = Application.loadedLevelName;
			var laterLevel = SceneLoading.inst.loadingName;
			_loadingMentionData.GetKeyList(ref keys);
			Func<string, LoadingMentionData> find = (string levelName) => {
				LoadingMentionData target = null;
				LoadingMentionData data = null;
				for (int i = 0, imax = keys.Count; i < imax; ++i) {
					data = _loadingMentionData.GetData((int)keys[i]) as LoadingMentionData;
					// Rows with From "AllScene" and To "Battle_" match targets starting with
					// "Battle_" or "longcao". Other "AllScene" rows need an exact target. Rows
					// with To "Battle_" and a named From match on the current scene alone. All
					// other rows need both names to match. For CampScene to Battle_3, both
					// (AllScene, Battle_) and (CampScene, Battle_) match, and the earlier key is
					// chosen.
					if (data.loadingSceneFrom == "AllScene" || data.loadingSceneTo == "Battle_") {
						/// "Battle_"的意思是, 从随意场景进入任意战斗都可以显示按此处理
						if (data.loadingSceneFrom == "AllScene" && data.loadingSceneTo == "Battle_") {
							if (laterLevel.StartsWith("Battle_") || laterLevel.StartsWith("longcao")) {
								target = data;
								break;
							}
						} else if (data.loadingSceneFrom == "AllScene") {
							if (data.loadingSceneTo == laterLevel) {
								target = data;
								break;
							}
						} else if (data.loadingSceneFrom == preLevel) {
							target = data;
							break;
						}
					} else if (data.loadingSceneFrom == preLevel && data.loadingSceneTo == laterLevel) {
						target = data;
						break;
					}
				}
				return target;
			};
			var targetData = find(laterLevel);
			if (targetData == null) {
				// The fallback needs the table to hold at least one row.
				targetData = _loadingMentionData.GetData((int)keys[0]) as LoadingMentionData;
			}
			return targetData;
		}

		public void Dispose() {
		}

		/// <summary>
		/// Returns 0 before role info arrives. The cast is unchecked by default, so stored values
		/// above 2147483647 come out negative.
		/// </summary>
		public Int32 GetRoleAttr(CProto.CONSTANT lifeAttr) {

			if (roleData == null) {
				return 0;
			} 
			return (Int32)roleData.m_awRoleAttr[(Int32)lifeAttr];
		}

		// 仅限于设置生命属性
		void SetRoleAttr(CProto.CONSTANT lifeAttr, Int32 val) {
			

			// The sound is picked only when the value actually changes, compared with the old
			// value before the store below. The order of these steps matters.
			AudioClip sound = null;
			if (lifeAttr == CProto.CONSTANT.PLAYERATT_COIN) {
				if (coin != val) {
					sound = AudioGame.Instance.effectGold;
				}
			} else if (lifeAttr == CProto.CONSTANT.PLAYERATT_TOKENCOIN) {
				if (tokenCoin != val) {
					sound = AudioGame.Instance.effectCrystal;
				}
			} 
			if (sound) {
				AudioManager.Instance.PlayEffect(sound);
			}
			bool isLevelUp = false;
			// Level-up is detected by comparing with the stored value, so it must run before the
			// write. An equal or lower value shows nothing and fires no event.
			if (lifeAttr == CProto.CONSTANT.OBJMONSTER) {
				if (GetRoleAttr(lifeAttr) < val) {
					isLevelUp = true;
					UIManager.ShowFrontMsgBox<RoleLevelUPUI>("UIPrefabs/FrontUI/RoleUPUI", (RoleLevelUPUI roleUp) => {
						roleUp.SetLevelInfo(GetRoleAttr(lifeAttr), val, actionPoint);
					});
					AudioManager.Instance.PlayEffect(AudioGame.Instance.effectUpgradeLeadership);
					PlatformMonitorTool.SetAccount(val, Convert.ToString(guid), -1, null);
				}
			}
			// No null check here; the only caller, OnAttrChange, returns early when roleData is
			// null.
			roleData.m_awRoleAttr[(Int32)lifeAttr] = (UInt32)val;
			if (isLevelUp && leadershipUpgradeEvent != null) {
				leadershipUpgradeEvent();
			}
		}

		public PlayerLvlExpData GetPlayerLvExpData(Int32 lvID) {
			// The as cast yields null when the id is missing or the row has another type.
			return _playerLvExpData.GetData(lvID) as PlayerLvlExpData;
		}

		// 请求角色信息
		public void RequestRoleInfo() {
			var cmd = new CProto.CMD_ROLE_INFOCS {
				Cmd = CProto.command.CMD_ROLE_INFO,
				Crypted = 1,
			};

			GameLayer.NetCmdSystem.ExcuteCmd(cmd, OnRoleInfo, null, 1f);
		}
		// 响应角色信息
		private void OnRoleInfo(CProto.PackSC pack) {
			CProto.CMD_ROLE_INFOSC cmd = pack.scCMD_ROLE_INFO;

			roleData = cmd.m_stMasterData.m_stBaseData;
			roleName = DRAVEVANHelper.ConvertToString(roleData.m_szName);
			corpsName = DRAVEVANHelper.ConvertToString(roleData.m_szCorpsName);

			GameLayer.InitSystems(cmd.m_stMasterData);

			// 这里因为RoleInfo是重复请求。
			// 当主动调用了请求来更新角色信息之后，由于调用请求比响应返回要快。
			// 所以这里可能会出现2次的登陆的情况。
			// 为了避免这个情况，这里不使用mRoleInfoSync的标识来判断，而是使除去Unity对象
			// 之外，所有的event的回调。
			if(roleInfoSyncEvent!=null && roleInfoSyncEvent.GetInvocationList() != null) {
				// Unity's overloaded == makes a destroyed MonoBehaviour compare equal to null
				// while the delegate still holds it, which is how dead listeners are found. Each
				// is removed with Delegate.Remove.
				var delegateList = roleInfoSyncEvent.GetInvocationList().ToList();
				var removeList = delegateList.FindAll(invoke=> {
					return invoke.Target is MonoBehaviour && (invoke.Target as MonoBehaviour)==null;
				});
				foreach(var removeItem in removeList) {
					roleInfoSyncEvent = (Action)Delegate.Remove(roleInfoSyncEvent,(Action)removeItem);
				}			
			}

			// Checked again because pruning can remove every listener and leave the event null.
			if(roleInfoSyncEvent!=null) {
				roleInfoSyncEvent();
			}

			if (!_firstSynced) {
				_firstSynced = true;
				SceneLoading.inst.loginLoading = true;
				// When the intro battle starts, loading CampScene is skipped; the battle flow
				// takes over.
				if (!StartFirstBattleShow()) {
					PlatformMonitorTool.ActiveApp();
					SceneLoading.inst.LoadScene("CampScene", true);
				}
			}

			PlatformMonitorTool.SetAccount(leaderShip, Convert.ToString(guid), 0, roleName);
		}

		bool StartFirstBattleShow() {
			// FirstActiveApp is called when the intro battle is disabled or when it starts now. If
			// the intro is enabled but already finished, neither is called and the method returns
			// false.
			if (!UIManager.showFirstBattle) {
				PlatformMonitorTool.FirstActiveApp();
			}
			if (UIManager.showFirstBattle && !GameLayer.BattleSystem.isFirstBattleShowFinished) {
				PlatformMonitorTool.FirstActiveApp();
				var levelID = GlobalConf.GetValue(CProto.CONSTANT.PLAYERATT_LAST_ADD_SP_TIME);

                var battleSys = GameLayer.BattleSystem;
                battleSys.battleType = 8;
                battleSys.difficulty = 0;
                battleSys.currentLevelID = levelID;
                GameLayer.BattleSystem.BattleStart();
                return true;
            }
			return false;
		}

		/// <summary>
		/// Returns the masked bit value, not 0 or 1. With bit 3 set it returns 8, so callers test
		/// for &gt; 0. Types outside 0..23 always read as 0.
		/// </summary>
		public int GetDailyChangeFlag(int type) {
			if (type >= 0 && type < 24) {
				return _dailyChangeFlag & (1 << type);
			} else {
				return 0;
			}
		}

		public void ReleaseDailyChangeFlag(int type) {
			// Types outside 0..23 are ignored.
			if (type >= 0 && type < 24) {
				var mask = 1 << type;
				_dailyChangeFlag &= ~mask;
			}
		}

		/// <summary>
		/// Pushes that arrive before roleData exists are dropped, not buffered. Object type 1 is
		/// the role; any other type is passed to the mercenary system together with its object id.
		/// </summary>
		private void OnAttrChange(CProto.PackSC pack) {
			if (roleData == null){
				return;
			}
			CProto.CMD_ATT_CHANGESC packmessage = pack.scCMD_ATT_CHANGE;
			if(packmessage.m_byObjectType == 1) {
				// The loop runs to the count field sent in the message, not to the array's length.
				for(int i = 0;i < packmessage.m_stAttr_arraylen;++i) {
					// Goes through SetRoleAttr so that sounds and level-up handling run for each
					// attribute.
					SetRoleAttr((CProto.CONSTANT)packmessage.m_stAttr[i].m_bPropType, (int)packmessage.m_stAttr[i].m_dwPropValue);
				}
				// Written after the loop, so slot 0 ends up holding the object id even if an
				// attribute in the batch targeted slot 0.
				roleData.m_awRoleAttr[0] = packmessage.m_dwObjectID;
				FireRoleChangedEvent();
			} else {
				GameLayer.MercenarySystem.ChangeMercenaryAttr((int)packmessage.m_dwObjectID, packmessage.m_stAttr);
			}
		}

		public void FireRoleInfoChange() {
			// Clears the delay flag for good, not only for this call, so later changes notify
			// again.
			notifyDelay = false;
			FireRoleChangedEvent();
		}

		private void FireRoleChangedEvent() {
			if (!notifyDelay && roleInfoChangeEvent != null) {
				roleInfoChangeEvent();
			}
		}

		/// <summary>
		/// New bits are ORed in, and every set bit is then handled again. This method itself
		/// releases only bits 6 and 7, and the corps bit once a corps is held; BUY_NUM is released
		/// inside BuyNumDailyChange. For example, after a push with bit 6, the PVE period system is
		/// notified and the bit is cleared, so the next push skips it.
		/// </summary>
		private void OnDailyFlagChange(CProto.PackSC pack) {
			CProto.CMD_DAILY_CHANGE_INFOSC packmessage = pack.scCMD_DAILY_CHANGE_INFO;

			_dailyChangeFlag |= packmessage.m_bChangeFlag;

			if (GetDailyChangeFlag((int)CProto.CHANGE_TYPE.CHANGE_BUY_NUM) > 0) {
				BuyNumDailyChange();
            }

            if (GetDailyChangeFlag((int)CProto.CHANGE_TYPE.CHANGE_TRAVELLER) > 0) {
				GameLayer.TravellerSystem.TrabarDailyChange();
			}

			if (GetDailyChangeFlag((int)CProto.CHANGE_TYPE.CHANGE_QUEST) > 0) {
				GameLayer.QuestSystem.QuestDailyChange();
				GameLayer.DramaSystem.RequestSync();
			}
			if (GetDailyChangeFlag((int)CProto.CHANGE_TYPE.CHANGE_MAIL) > 0) {
				GameLayer.MailSystem.HasNewMail = true;
			}
			if (GetDailyChangeFlag((int)CProto.CHANGE_TYPE.CHANGE_SHOP) > 0) {
			  GameLayer.RandShopSystem.RefreshShopInfo(0, null);
			}

			if (GetDailyChangeFlag(6) > 0) {
				GameLayer.PVEPeriodSystem.SetDailyChange();
				ReleaseDailyChangeFlag(6);
			}

			if(GetDailyChangeFlag(7) > 0) {
				if(GameLayer.BattleFieldSystem.battleFieldData != null) {
					GameLayer.BattleFieldSystem.battleFieldData.resetNum = 0;
				}
				if (dailyLimitList != null) {
					dailyLimitList[4] = 0;
				}
				ReleaseDailyChangeFlag(7);
			}
			
			// With no corps held, the bit stays set and is tried again on the next push.
			if(GetDailyChangeFlag((int)CProto.CHANGE_TYPE.CHANGE_CORPS) > 0 && GameLayer.CorpsSystem.obtainCorps) {
				GameLayer.ChatSystem.GetChatList(null);
				ReleaseDailyChangeFlag((int)CProto.CHANGE_TYPE.CHANGE_CORPS);
			}

			if (GetDailyChangeFlag(9) > 0) {
				GameLayer.PaySystem.BuyPromotionByCrystal(null, null);
			}

			if (GetDailyChangeFlag((int)CProto.CHANGE_TYPE.CHANGE_INVASION) > 0) {
				GameLayer.MapSystem.RequestInvasionGetRSPoint();
            }

			if (GetDailyChangeFlag((int)CProto.CHANGE_TYPE.CHANGE_ACTIVITY) > 0) {
				GameLayer.ActivitySystem.RequestActivityList(null);
			}

            if(GetDailyChangeFlag((int)CProto.CHANGE_TYPE.CHANGE_ACTIVITY_INFO) > 0) {
                GameLayer.ActivitySystem.RequestActivityData();
            }

            // Registered callbacks run after the built-in handlers. They must not register or
            // unregister during this loop, because changing a Dictionary while enumerating it
            // throws.
            foreach(var pair in _dailyChangeActionDict) {
				if (GetDailyChangeFlag(pair.Key) > 0) {
					pair.Value();
				}
			}
		}

		// 设置名称
		public void SetName(String name) {
			// Updates only local state and listeners; SubmitName is what tells the server.
			roleName = name;
			FireRoleChangedEvent();
			PlatformMonitorTool.SetAccount(-1, Convert.ToString(guid), 0, roleName);
		}

		/// <summary>
		/// A null name, as before role info arrives, is not equal to String.Empty and so does not
		/// open the name dialog.
		/// </summary>
		public Boolean TriggerSetName() {
			if (GameLayer.RoleSystem.roleName == String.Empty) {
				GameLayer.DramaSystem.canTriggerDrama = false;
				UIManager.TogglePopupUI("UIPrefabs/SetNameUI", null);
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// 通知服务器更改角色名
		/// </summary>
		public IEnumerator<IAsync> SubmitName(String name, Action successDo, Action<String> failDo) {
			CProto.CMD_SET_ROLE_NAMECS cmd = new CProto.CMD_SET_ROLE_NAMECS();
			cmd.Cmd = CProto.command.CMD_SET_ROLE_NAME;
			cmd.m_szName = DRAVEVANHelper.ConvertToBytes(name);
			// The length field is the encoded byte count, not the character count.
			cmd.m_szName_arraylen = (Int16)cmd.m_szName.Length;
			var excute = GameLayer.NetCmdSystem.ExecuteAsync(cmd, 1f);
			
			yield return excute;
			
			CProto.CMD_SET_ROLE_NAMESC result = excute.Result.scCMD_SET_ROLE_NAME;
			var resultNum = result.m_result;
			switch(resultNum)
			{
				//成功
				case 0:
					GameLayer.RoleSystem.SetName(name);
					successDo();
				break;
				//名称包含非法字符
				case 1:
					failDo(Localization.Get("setname_fail01"));
				break;
				//名称已被使用
				case 2:
					failDo(Localization.Get("setname_fail02"));
				break;
			}
		}

		public IEnumerator<IAsync> GetRandName(Action<string> getEvent) 
		{
			// Only SystemLanguage.Chinese itself selects 0; every other language sends 1.
			CProto.CMD_RAND_ROLE_NAMECS cmd = new CProto.CMD_RAND_ROLE_NAMECS();
			cmd.Cmd = CProto.command.CMD_RAND_ROLE_NAME;
			//中文
			if (Application.systemLanguage == SystemLanguage.Chinese)
			{
				cmd.m_nLanguage = 0;
			}
			else
			{
				cmd.m_nLanguage = 1;
			}
			var excute = GameLayer.NetCmdSystem.ExecuteAsync(cmd, 1f);
			
			yield return excute;
		
			CProto.CMD_RAND_ROLE_NAMESC result = excute.Result.scCMD_RAND_ROLE_NAME;
			string name = DRAVEVANHelper.ConvertToString(result.m_szName);
			getEvent(name);
		}

		/// <summary>
		/// Success here means result 1. RoleIconID is not updated locally.
		/// </summary>
		public IEnumerator<IAsync> SetIconID(int ID, System.Action<bool> resultEvent) {
			CProto.CMD_SET_BASE_IDCS cmd = new CProto.CMD_SET_BASE_IDCS();
			cmd.Cmd = CProto.command.CMD_SET_BASE_ID;
			cmd.m_szBaseId = ID;
			var excute = GameLayer.NetCmdSystem.ExecuteAsync(cmd, 1f);
			
			yield return excute;
			
			CProto.CMD_SET_BASE_IDSC result = excute.Result.scCMD_SET_BASE_ID;
			var suc = result.m_result == 1 ? true : false;
			resultEvent(suc);
		}
		
		/// <summary>
		/// 消费是否足够，不足弹出购买提示
		/// </summary>
		public bool CostEnough(int coinID, int cost, bool showWorning = false) {
			// Item types other than the two coin types return false with no prompt. Otherwise the
			// lack-of-funds box appears whenever the balance is short; for example, a cost of 500
			// with 300 coins returns false and shows it.
			var result = false;
			var coinInfo = GameLayer.ItemSystem.GetItemData(coinID);
			if (coinInfo.type == (int)COINTYPE.COIN) {
				result = cost <= coin;
				if(!result) {
					UIManager.ShowLackCoinBox(null);
				} 
			} else if(coinInfo.type == (int)COINTYPE.CRYSTAL) {
				result = cost <= tokenCoin;
				if (!result) {
					UIManager.ShowLackDiamondBox(null);
				} 
			} 
			return result;
		}
		
		// 消耗元宝兑换
		public IEnumerator<IAsync> DiamondBuyRes(ConsumeType ConsumeType, OnCmdComplete handler, int typeId = 0) {
			
			// On success the local counter for this type is incremented before the optional
			// handler runs. On failure only a confirm box is shown.
			CProto.CMD_GAMECONSUME_BUYCS cmd = new CProto.CMD_GAMECONSUME_BUYCS();
			cmd.Cmd = CProto.command.CMD_GAMECONSUME_BUY;
			
			// 购买类型的编号
			cmd.m_nType = (int)ConsumeType;
			cmd.m_nTypeId = typeId;
			
			var excute = GameLayer.NetCmdSystem.ExecuteAsync(cmd,1f);
			
			yield return excute;
			
			CProto.CMD_GAMECONSUME_BUYSC result = excute.Result.scCMD_GAMECONSUME_BUY;
			
			if(result.m_bSuc == 1) {

				// ConsumeType value n maps to index n-1, so values from 1 to 7 are the only valid
				// ones.
				dailyLimitList[(int)ConsumeType-1]++;
				if(handler != null) {
					handler();
				}

			} else {
				
				UIManager.ShowConfirmBox (Localization.Get("warning_buy_failed"), UIConfirmBox.ButtonType.YES);
				
			}
		}
		
		//按当前已经购买次数获得花费
		public int GetConsumeCost(ConsumeType ConsumeType) {
			// Cost of the next purchase, given how many were bought today.
			var vipData = _buyingCostDataMgr.GetData((int)ConsumeType) as BuyingCostInfoData;
			var calculateCost = CalculateConsumeCost(vipData, dailyLimitList[(int)ConsumeType-1]);
			return calculateCost;
		}
		//获得已购买多少次数
		public int GetConsumeGain(ConsumeType ConsumeType) {
			// Gain of the next purchase, given how many were bought today.
			var vipData = _buyingCostDataMgr.GetData((int)ConsumeType) as BuyingCostInfoData;
			return CalculateConsumeGain(vipData, dailyLimitList[(int)ConsumeType-1]);
		}

		/// <summary>
		/// 服务器后台编辑器中，处理奖励
		/// </summary>
		int CalculateConsumeGain(BuyingCostInfoData data, int buyCount) {
			// optNum tiers are read directly while buyCount is below optNum; past that, the last
			// tier is extended. With optNum 3, rewards [10,20,30], multiplier 2, add 5 and
			// buyCount 4, the call is AddNumber(30,2,5,2): 30 gives 65, which gives 135.
			int optNum = data.optNum;
			// 超过时按倍率增长
			if (optNum < buyCount + 1) {
				return AddNumber(data.optReward[optNum-1], data.rewardMulFlag, data.rewardAddFlag, buyCount-optNum+1);
			}
			return data.optReward[buyCount];
		}
		/// <summary>
		/// 服务器后台编辑器中，处理花费
		/// </summary>
		int CalculateConsumeCost(BuyingCostInfoData data, int buyCount) {
			// Same scheme as CalculateConsumeGain, using the cost columns; buyCount 0 reads
			// optCost[0].
			int optNum = data.optNum;
			// 超过时按倍率增长
			if (optNum < buyCount + 1) {
				return AddNumber(data.optCost[optNum-1], data.costMulFlag, data.costAddFlag, buyCount-optNum+1);
			}
			return data.optCost[buyCount];
		}
		/// <summary>
		/// 服务器后台编辑器中，处理购买次数
		/// </summary>
		int AddNumber(int foundation,int param,int addParam,int count) {
			//初始值 * 倍率 + 增加的数值
			// 递归的方式，解决一次性计算溢出的问题
			if (count > 0) {
				// Applies foundation*param+addParam count times, one recursion level per step.
				// Each step is ordinary unchecked int arithmetic. With multiplier 1 and add 10, 30
				// becomes 40, then 50.
				return AddNumber((foundation * param + addParam), param, addParam, count -= 1);
			}
			return foundation;
		}
		
		/// <summary>
		/// 为了开放一些根据VIP等级开放的秘密VIP购买次数而存在。
		/// vipLevel这个参数是为了兼容原来的用意而存在。
		/// 如果vipLevel不传，那么就使用RoleSystem模块中的值。是为了不修改之前的值。
		/// 因为现在购买次数是增加的VIP限制，这里传了参数，所以需要把当前VIP等级加1
		/// </summary>
		public int GetConsumeTimesByVipLevel(ConsumeType ConsumeType, int _vipLevel = -1) {
			// Both branches add 1, because the table key is the VIP level plus one: VIP 0 reads
			// key 1. A missing row makes the cast null, so the row must exist.
			if (_vipLevel == -1) {
				_vipLevel = vipLevel + 1;
			} else {
				_vipLevel += 1;
			}

			if (ConsumeType == global::ConsumeType.COIN) { // 金币
				return (_vipWealData.GetData(_vipLevel) as VipWealData).coinBuyMax;
			} else if (ConsumeType == global::ConsumeType.ACTIONPOINT) { // 精力
				return (_vipWealData.GetData(_vipLevel) as VipWealData).apBuyMax;
			} else if (ConsumeType == global::ConsumeType.SKILLPOINT) { // 技能点
				return (_vipWealData.GetData(_vipLevel) as VipWealData).skillpointBuyMax;
			} else if (ConsumeType == global::ConsumeType.Ladder) { // 天梯竞技场挑战次数
				return (_vipWealData.GetData(_vipLevel) as VipWealData).ladderBuyMax;
			} else {
				// Every other ConsumeType, including ones not listed, falls through to
				// battlezoneResetNum.
				return (_vipWealData.GetData(_vipLevel) as VipWealData).battlezoneResetNum;
			}

		}

		
		public int GetConsumeTimesByConsumeType(ConsumeType ConsumeType) {
			// Same index rule as dailyLimitList: value n reads index n-1.
			return dailyLimitList[(int)ConsumeType-1];
		}

		/// <summary>
		/// Zeros every counter and releases the BUY_NUM bit; the release happens even when the list
		/// is still null.
		/// </summary>
		public void BuyNumDailyChange() {
			if (dailyLimitList != null) {
				for (int i = 0, imax = dailyLimitList.Length; i < imax; ++i) {
					dailyLimitList[i] = 0;
				}
			}
			GameLayer.RoleSystem.ReleaseDailyChangeFlag ((int)CProto.CHANGE_TYPE.CHANGE_BUY_NUM);
		}

		/// <summary>
		/// Linear scan by the vipLV field, not by key. It returns the first match, or null when
		/// none matches.
		/// </summary>
		public VipWealData GetVipDataByLevel(Int32 level) {
			VipWealData data = null;
			foreach (VipWealData tmp in _vipWealData.Data.Values) {
				if (tmp.vipLV == level) {
					data = tmp;
					break;
				}
			}
			return data;
		}

		public VipWealData GetVipDataById(Int32 id) {
			VipWealData data = _vipWealData.GetData(id) as VipWealData;
			return data;
		}

		/// <summary>
		/// Returns 0 for an empty table or when no vipLV is above 0.
		/// </summary>
		public Int32 GetVipMaxLevel() {
			Int32 maxLevel = 0;
			foreach (VipWealData tmp in _vipWealData.Data.Values) {
				if (tmp.vipLV > maxLevel) {
					maxLevel = tmp.vipLV;
				}
			}
			return maxLevel;
		}
		
		public void UpdateDailyLimit(ConsumeType type, int newValue = -1) {
			// -1 means increment, so -1 itself can never be stored through this method.
			if (newValue == -1) {
				dailyLimitList[(int)type-1]++;
			} else {
				dailyLimitList[(int)type-1] = newValue;
			}
		}
		
		// 特权是否开启
		public bool VipPrivilegeLimit(int funParam, bool showWorning = true) {
			// The first row in key order whose functionUnlock shares a bit with funParam sets the
			// required level. For example, with funParam 4 and vipLevel 2, a matching row at level
			// 3 shows the warning and returns false. With no matching row it returns false and the
			// warning shows -1.
			var vipLeast = -1;
			List<object> keys = null;
			_vipWealData.GetKeyList (ref keys);
			for (int i = 0, imax = keys.Count; i < imax; ++i) {
				var vipLevelData = _vipWealData.GetData((int)keys[i]) as VipWealData;
				if ((vipLevelData.functionUnlock & funParam) != 0) {
					vipLeast = vipLevelData.vipLV;
					if (showWorning && vipLeast > vipLevel) {
						UIManager.ShowConfirmBox(Localization.Format ("vip_privilegelimit_desc", new object[]{vipLeast}));
					}
					return vipLeast <= vipLevel; 
				}
			}
			if (showWorning) {
				UIManager.ShowConfirmBox(Localization.Format ("vip_privilegelimit_desc", new object[]{vipLeast}));
			} 
			return false;
		}

		public void ErrorDispatcher(CProto.command cmd, ErrorCodeDef.CONSTANT errorCode) {
			// Only the three buying errors are shown; all other codes are ignored here.
			if (errorCode ==  ErrorCodeDef.CONSTANT.ERROR_CONSUME_BUYING_MAX || 
				errorCode == ErrorCodeDef.CONSTANT.ERROR_CONSUME_BUYING_INFO ||
				errorCode == ErrorCodeDef.CONSTANT.ERROR_CONSUME_BUYING_NUM) {
				UIManager.ShowCmdError(cmd, errorCode);
			}
		}

		/// <summary>
		/// Only indices 0 and 1 exist, and a byte value of 1 means open. Out-of-range indices read
		/// as closed.
		/// </summary>
		public bool IsFunctionOpen(int function) {
			if (function >= 0 && function < _functionStates.Length) {
				return _functionStates[function] == 1;
			}
			return false;
		}

		public void SetFunctionState(int function, bool open) {
			// Out-of-range indices are ignored.
			if (function >= 0 && function < _functionStates.Length) {
				_functionStates[function] = (byte)(open ? 1 : 0);
			}
		}

		/// <summary>
		/// After each level battle, the finished level is compared with each function's configured
		/// unlock level. Once opened locally, a function is not closed again here.
		/// </summary>
		void OnLevelBattleFinished() {
			if (!IsFunctionOpen(0)) {
				var level = GlobalConf.GetValue(CProto.CONSTANT.GLOBAL_CONFIG_FUNCTION_ACCELERATE_LEVEL);
				if (level == GameLayer.BattleSystem.currentLevelID) {
					SetFunctionState(0, true);
				}
			}

			if (!IsFunctionOpen(1)) {
				var level = GlobalConf.GetValue(CProto.CONSTANT.GLOBAL_CONFIG_FUNCTION_AUTOBATTLE_LEVEL);
				if (level == GameLayer.BattleSystem.currentLevelID) {
					SetFunctionState(1, true);
				}
			}
		}
		
		//第三方账号绑定以及解绑
		public void ResetRoleAccountData (CProto.ThirdAccount[] account) {
			// Replaces the array reference; ResetAccount later indexes it by account type.
			roleAccount = account;
		}
		
		public void OnBindAccount(int accountType, string uuid, string accountName, OnCmdComplete handler)
		{
			var cmd = new CProto.CMD_BIND_THIRD_ACCOUNTCS();
			cmd.Cmd = CProto.command.CMD_BIND_THIRD_ACCOUNT;
			cmd.m_nAccontType = accountType;
			var uuidData = DRAVEVANHelper.ConvertToBytes(uuid);
			var uuidLen = (short)uuidData.Length;
			cmd.m_szUUID_arraylen = uuidLen;
			cmd.m_szUUID = uuidData;
			cmd.m_szAccountID = DRAVEVANHelper.ConvertToBytes(accountName);
			cmd.m_szAccountID_arraylen = (short)cmd.m_szAccountID.Length;
			
			// The local entry changes only if the reply echoes the requested account type.
			GameLayer.NetCmdSystem.ExcuteCmd(cmd, result => {
				var bindResult = result.scCMD_BIND_THIRD_ACCOUNT;
				if (bindResult.m_nAccontType != accountType){
					return ;
				}
				ResetAccount (accountType, uuid, accountName);
			}, handler);
		}
		
		private void ResetAccount(int accountType, string uuid, string accountName) {			
			// Account type is used as an array index, so roleAccount must be set and long enough.
			// Each length field is 0 when the conversion yields null.
			roleAccount[accountType].m_szUID = DRAVEVANHelper.ConvertToBytes(uuid);
			roleAccount[accountType].m_szUID_arraylen = roleAccount[accountType].m_szUID == null ? (Int16)0 : (Int16)roleAccount[accountType].m_szUID.Length;
			roleAccount[accountType].m_szAccountID = DRAVEVANHelper.ConvertToBytes(accountName);
			roleAccount[accountType].m_szAccountID_arraylen = roleAccount[accountType].m_szAccountID == null ? (Int16)0 : (Int16)roleAccount[accountType].m_szAccountID.Length;
		}
		
		public void OnReleaseAccount(int accountType, OnCmdComplete handler)
		{
			var cmd = new CProto.CMD_UNBIND_THIRD_ACCOUNTCS();
			cmd.m_nAccontType = accountType;
			cmd.Cmd = CProto.command.CMD_UNBIND_THIRD_ACCOUNT;
			
			GameLayer.NetCmdSystem.ExcuteCmd(cmd, result => {
				var releaseResult = result.scCMD_UNBIND_THIRD_ACCOUNT;
				// Uses the type returned by the server, not the one requested, and clears that
				// entry with empty strings.
				ResetAccount (releaseResult.m_nAccontType,string.Empty,string.Empty);
			}, handler);
		}
		
		public void OnRoleVerifyValied(int accountType, string uuid, Action<int> result)
		{
			var cmd = new CProto.CMD_THIRD_ACCOUNT_VERIFYCS();
			cmd.Cmd = CProto.command.CMD_THIRD_ACCOUNT_VERIFY;
			cmd.m_nAccontType = accountType;
			cmd.m_szUUID = DRAVEVANHelper.ConvertToBytes(uuid);
			cmd.m_szUUID_arraylen = cmd.m_szUUID == null ? (Int16)0 : (Int16)cmd.m_szUUID.Length;
			// Passes the server's result code to the callback and changes no local state.
			GameLayer.NetCmdSystem.ExcuteCmd(cmd, packSc => {
				var vpnResult = packSc.scCMD_THIRD_ACCOUNT_VERIFY;
				result(vpnResult.m_nResult);
			}, null);
		}
		
		# region RegisterDailyChange
		
		/// <summary>
		/// Several callbacks may share one bit; adding the same callback twice makes it run twice.
		/// </summary>
		public void RegisterDailyChange(int type, Action callback)
		{
			if (_dailyChangeActionDict.ContainsKey(type)) {
				_dailyChangeActionDict[type] = (Action)Delegate.Combine(_dailyChangeActionDict[type], callback);
			}
			else {
				_dailyChangeActionDict[type] = callback;
			}
		}
		
		public void UnregisterDailyChange(int type, Action callback) 
		{
			if (_dailyChangeActionDict.ContainsKey(type)) {
				// Delegate.Remove drops the last matching occurrence, and the key is removed once
				// no callbacks remain.
				_dailyChangeActionDict[type] = (Action)Delegate.Remove(_dailyChangeActionDict[type],callback);
				if(_dailyChangeActionDict[type]==null)
					_dailyChangeActionDict.Remove(type);	
			}
		}
		# endregion
	}
}
