/*
 * Keeps the client-side state for realtime PvP and handles its network traffic. The state covers
 * three saved formations, the season and kill scores, the battle history and a replay cache, and
 * the matching and fight flow. The constructor registers server push handlers and loads the season
 * tables, and InitSystem must then fill formations and scores from role sync data. Fight-status
 * pushes drive the flow: a status-2 sync sends the begin confirmation, fight-init data starts the
 * local battle, and status-6 actions are queued for the battle code to pop. Outgoing actions go
 * out one at a time, and every score update recomputes the reward level and raises a UI event.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Battle.Data;
using CProto;
using UnityEngine;

namespace _RealtimePVP
{
	

	public class RealtimePVPSystem : IRealtimePVPSystem
	{
		/// <summary>
		/// Season reward rows, loaded once in the constructor and scanned by CalculateRewardLevel
		/// and GetRealtimePvpSeasonRewardByLevel.
		/// </summary>
		private Assets.Core.DataManager.DataManager<Assets.GameLogic.Data.PvpSeasonReward> _pvpSeasonRewardMgr = new Assets.Core.DataManager.DataManager<Assets.GameLogic.Data.PvpSeasonReward>();
		/// <summary>
		/// Little-level rows; the constructor also copies them into
		/// _pvpSeasonLittleLevelDataSortedList ordered by ID.
		/// </summary>
		private Assets.Core.DataManager.DataManager<Assets.GameLogic.Data.PvpSeasonLittleLevelData> _pvpSeasonLittleLevelData = new Assets.Core.DataManager.DataManager<Assets.GameLogic.Data.PvpSeasonLittleLevelData>();
		
		/// <summary>
		/// The formation arrays are allocated here, before InitSystem or SetFormation write into
		/// them; the verify handler is registered with RegisterPersistentMsg while the other pushes
		/// use RegisterOneSideMsg.
		/// </summary>
		public RealtimePVPSystem()
		{
			this.seasonRewardFirstCheck = true;
			lastSeasonRankList = new List<PvPLastSortRoleData>();
			curSeasonRankList = new List<PvPSortRoleData>();

			for (int i = 0; i < _formations.Length; ++i)
				_formations[i] = new int[6];

			for (int i = 0; i < this._scrollFormations.Length; ++i)
				this._scrollFormations[i] = new int[2];
			
			GameLayer.NetCmdSystem.RegisterOneSideMsg(command.CMD_PVP_FIGHT_SYNC, OnStatusSync);
			GameLayer.NetCmdSystem.RegisterOneSideMsg(command.CMD_PVP_FIGHT_INIT, OnReceivePlayerData);
			GameLayer.NetCmdSystem.RegisterOneSideMsg(command.CMD_PVP_NEW_SEASON, OnNewSeason);
			GameLayer.NetCmdSystem.RegisterOneSideMsg(command.CMD_PVP_GET_TIME_SECTION, OnTimePeriodChange);
			GameLayer.NetCmdSystem.RegisterPersistentMsg(command.CMD_PVP_FIGHT_VERIFY, OnBattleVerify);
			
			_pvpSeasonRewardMgr.Load("Data/PvpSeasonReward");
			_pvpSeasonLittleLevelData.Load("Data/PvpSeasonLittleLevelData");
			// Sorting ascending by ID means seasonLittleLevel's FirstOrDefault returns the
			// lowest-ID row that matches.
			_pvpSeasonLittleLevelDataSortedList = _pvpSeasonLittleLevelData.Data.Values.ToList();
			_pvpSeasonLittleLevelDataSortedList.Sort((Assets.GameLogic.Data.PvpSeasonLittleLevelData d1, Assets.GameLogic.Data.PvpSeasonLittleLevelData d2) => d1.ID - d2.ID);
		}

		private DateTime seasonEndTime;

		/// <summary>
		/// Set by RequestMatching and read later by RequestBeginConfirm, when the server's status-2
		/// sync arrives.
		/// </summary>
		private int _choosenFormationIndex;


		/// <summary>
		/// Server-time value at which the next daily reward becomes available;
		/// dailyRewardTimeRemaining compares it with RoleSystem.serverTime.
		/// </summary>
		private uint _dailyRewardDueTime = 0;

		private PvpFightRecord _lastReplayedRecord;
		/// <summary>
		/// Keyed by record id, so battleHistory always lists records in ascending id order whatever
		/// order they were added in.
		/// </summary>
		private SortedList<uint, PvpFightSimpleRecord> _battleHistory = new SortedList<uint, PvpFightSimpleRecord>();
		/// <summary>
		/// Latest fight-status push; RequestBeginConfirm reads its enemy statuses, and status 11
		/// clears it.
		/// </summary>
		private CMD_PVP_FIGHT_SYNCSC _statusSyncPack;

		/// <summary>
		/// Replay cache keyed first by player guid, then by record id, so repeat replays skip the
		/// network request.
		/// </summary>
		private IDictionary<uint, IDictionary<uint, PvpFightRecord>> _battleReplays =
			new Dictionary<uint, IDictionary<uint, PvpFightRecord>>();
		
		/// <summary>
		/// Becomes true once fight-init data has started a battle and false on status 11; it gates
		/// the status-7 retry and that status's event.
		/// </summary>
		private bool _fighting;

		/// <summary>
		/// Incoming fight actions, filled by OnStatusSync and drained by PopActionSyncPack.
		/// </summary>
		Queue<CMD_PVP_FIGHT_SYNCSC> _actionQueue = new Queue<CMD_PVP_FIGHT_SYNCSC>();
		/// <summary>
		/// Outgoing actions waiting for the previous send to be answered.
		/// </summary>
		private Queue<CMD_PVP_FIGHT_ACTIONCS> _actionQueueToSend = new Queue<CMD_PVP_FIGHT_ACTIONCS>();

		public event Action OnNewSeasonEvent;

		public bool seasonRewardFirstCheck { get; set; }
		
		/// <summary>
		/// True only when the per-role stored level parses to a number above 1; a missing or
		/// unparsable string yields false.
		/// </summary>
		public bool seasonRewardRemained
		{
			get
			{
				string levelStr = LocalConfig.GetStringForRole("realtimePvpSeasonRewardLevel", string.Empty);
				if (string.IsNullOrEmpty(levelStr))
					return false;
				
				int level = 0;
				int.TryParse(levelStr, out level);
				return level > 1;
			}
			// Assigning any value deletes the stored key, so the getter returns false afterwards.
			set
			{
				LocalConfig.DeleteKeyForRole("realtimePvpSeasonRewardLevel");
			}
		}

		public string seasonEndText
		{
			get
			{
				// Seconds are ignored; only days, hours and minutes of the gap feed the text.
				TimeSpan gap = seasonEndTime - DateTime.Now;
				int days = gap.Days;
				int hours = gap.Hours;
				int minutes = gap.Minutes;
				// Any leftover minutes round the hours up. For example, 2d 5h 30m shows as 2 days
				// 6 hours, and 1d 23h 10m makes hours 24, so days becomes 2 and hours wraps to 0,
				// giving the day-only text.
				if (minutes > 0)
				{
					// 剩余小时数向上取整
					hours++;
					if (hours == 24)
						days++;
					
					hours = hours % 24;
				}

				// TotalMinutes is fractional, so a gap of 40 seconds still counts as not ended and
				// shows 0 days.
				if (gap.TotalMinutes <= 0.0)
					return Localization.Get("pvp_season_end");
				else
				{
					if (hours == 0)
						return Localization.Format("pvp_season_end_day_text", days);
					else
						return Localization.Format("pvp_season_end_text", days, hours);
				}
			}
		}

		public int seasonRewardLevel { get; private set; }
		public int seasonLittleLevel
		{
			get
			{
				// Takes the first row in ID order whose score threshold is at least seasonScore;
				// the result is 0 when the list is empty or the score exceeds every threshold.
				var iter = _pvpSeasonLittleLevelDataSortedList.FirstOrDefault(d => seasonScore <= d.score);
				return iter != null ? iter.ID : 0;
			}
		}
		public int seasonScore { get; private set; }
		
		public int killScore { get; private set; }
		
		public int killScoreMax { get { return GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_PVP_KILL_REWARD_SCORE); } }

		public int timesOfDailyRewardGot { get; private set; }
		public bool allDailyRewardGot { get { return timesOfDailyRewardGot >= GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_PVP_KILL_REWARD_TIMES); } }

		public int dailyRewardTimeRemaining
		{
			get
			{
				ulong remainTime = this._dailyRewardDueTime - GameLayer.RoleSystem.serverTime;
				return remainTime > 0UL ? (int)remainTime : 0;
			}
		}
		
		public bool dailyRewardWaiting { get { return this.dailyRewardTimeRemaining > 0; } }
		
		public ReadOnlyCollection<PvpFightSimpleRecord> battleHistory
		{
			// A new read-only wrapper over the sorted values is built on each access.
			get { return new ReadOnlyCollection<PvpFightSimpleRecord>(this._battleHistory.Values); }
		}

		public bool battleHistoryRequested { get; private set; }

		public PvpPlayerData selfData { get; private set; }

		public PvpPlayerData enemyData { get; private set; }

		public List<PvPLastSortRoleData> lastSeasonRankList { get; private set; }

		public List<PvPSortRoleData> curSeasonRankList { get; private set; }
		
		#region Action queue

		public bool newActionArrived { get { return this._actionQueue.Count > 0; } }
		public bool IsRealtimePvpOpen
		{
			get
			{
				return GameLayer.RoleSystem.leaderShip >= GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_PVP_OPEN_LEADERSHIP_LEVEL);
			}
		}

		#endregion


		public uint teamCode { get; private set; }

		public int randomSeed { get; private set; }

		public bool isAiBattle { get; private set; }

		public DateTime timeOfBattleStart { get; private set; }

		public int lastBattleKillScoreChange { get; private set; }

		public bool lastBattleFromCamp { get; private set; }

		public int lastBattleEndedStatus { get; private set; }
		
		public bool isInOpeningTime { get; private set; }

		public int timeOfNextOpen { get; private set; }

		/// <summary>
		/// Copies up to three server formations, truncating each to 6 mercenary ids and 2 scroll
		/// ids and zero-filling the rest. Slots the server did not send are zeroed, and an update
		/// event fires for each of the three slots. Example: if two formations arrive and the first
		/// has 4 ids, slot 0 becomes [a,b,c,d,0,0] and slot 2 is all zeros.
		/// </summary>
		public void InitSystem(RoleSyncData syncData)
		{
			// Clears the in-flight flag so SendActionInQueue can start sending again; the outgoing
			// queue itself is not cleared.
			_sendingAction = false;

			PvpFormation[] playerFormations = syncData.m_stPvpData.m_stFormation;
			int count = Mathf.Min(3, playerFormations.Length);
			for (int i = 0; i < count; ++i)
			{
				uint[] formationData = playerFormations[i].m_formation;
				
				uint[] scrollFormationData = playerFormations[i].m_uScroll;

				int localMaxCount = Mathf.Min(formationData.Length, 6);
				for (int j = 0; j < localMaxCount; ++j)
					this._formations[i][j] = (int)formationData[j];
				for (int j = localMaxCount; j < 6; ++j)
					this._formations[i][j] = 0;
				
				int scrollFormationLocalMaxCount = Mathf.Min(scrollFormationData.Length, 2);
				for (int j = 0; j < scrollFormationLocalMaxCount; ++j)
					this._scrollFormations[i][j] = (int)scrollFormationData[j];
				for (int j = scrollFormationLocalMaxCount; j < 2; ++j)
					this._scrollFormations[i][j] = 0;
				EventManager.Instance.TriggerEvent(new RealtimePvpFormationUpdateEvent(i));
			}
			for (int i = count; i < 3; ++i)
			{
				for (int j = 0; j < 6; ++j)
					this._formations[i][j] = 0;
				for (int j = 0; j < 2; ++j)
					this._scrollFormations[i][j] = 0;
				EventManager.Instance.TriggerEvent(new RealtimePvpFormationUpdateEvent(i));
			}

			// Stage value 1 is treated as the open period.
			this.isInOpeningTime = syncData.m_stPvpData.m_uCurStage == 1;
			this.timeOfNextOpen = (int)syncData.m_stPvpData.m_uChgTime;

			this.lastBattleEndedStatus = syncData.m_stPvpData.m_nEndedImproperly;

			PvpFightData scoreData = syncData.m_stPvpData.m_stFightData;
			ResetScoreData(scoreData);

			battleHistoryRequested = false;
			
			// Delivers any new-season notice that OnNewSeason deferred because role info was not
			// yet initialised.
			FireNewSeasonAction();
		}

		/// <summary>
		/// Runs the deferred action at most once, then clears both the flag and the action.
		/// </summary>
		private void FireNewSeasonAction()
		{
			if (newSeasonEvent && newSeasonEventAction != null)
			{
				newSeasonEventAction();
				newSeasonEvent = false;
				newSeasonEventAction = null;
			}
		}

		/// <summary>
		/// Indices 0 to 2 of a formation slot hold the first stage; the output list is cleared
		/// first and left untouched on a bad index.
		/// </summary>
		public void GetFirstStageFormation(int formationIndex, IList<int> formation)
		{
			if (!AssertFormationIndex(formationIndex, "GetFirstStageFormation"))
				return;
			
			formation.Clear();
			int[] data = _formations[formationIndex];

			for (int i = 0; i < 3; ++i)
				formation.Add(data[i]);
		}

		public void GetSecondStageFormation(int formationIndex, IList<int> formation)
		{
			if (!AssertFormationIndex(formationIndex, "GetSecondStageFormation"))
				return;
			
			formation.Clear();
			int[] data = _formations[formationIndex];

			// Indices 3 to 5 hold the second stage.
			for (int i = 3; i < data.Length; ++i)
				formation.Add(data[i]);
		}

		public void GetChoosenScrolls(int formationIndex, IList<int> scrolls)
		{
			if (!AssertFormationIndex(formationIndex, "GetChoosenScrolls"))
				return;
			
			scrolls.Clear();
			int[] data = _scrollFormations[formationIndex];

			for (int i = 0; i < 2; ++i)
				scrolls.Add(data[i]);
		}

		/// <summary>
		/// Returns silently unless the stage sizes are 3 and 3 and there are 2 scrolls. Local
		/// arrays change only in the success callback, so a rejected request keeps the old
		/// formation.
		/// </summary>
		public void SetFormation(int formationIndex, IList<int> firstStage, IList<int> secondStage, IList<int> scrolls)
		{
			if (!AssertFormationIndex(formationIndex, "SetFormation"))
				return;
			
			if (firstStage == null)
				return;
			if (firstStage.Count != 3)
				return;

			if (secondStage == null)
				return;
			if (secondStage.Count != 3)
				return;

			if (scrolls == null)
				return;
			if(scrolls.Count != 2)
				return;
			
			// Snapshots are taken now, so later edits to the caller's lists do not change what
			// gets stored on success.
			int[] lastFormationSet = firstStage.Concat(secondStage).ToArray();
			int[] lastScrollsSet = scrolls.ToArray();
			
			CMD_PVP_SET_FORMATIONCS cmd = new CMD_PVP_SET_FORMATIONCS();
			cmd.Cmd = command.CMD_PVP_SET_FORMATION;
			cmd.m_nFormationIndex = formationIndex;
			// The length is always 6 after the size checks above.
			cmd.m_uFormation_arraylen = (short)(firstStage.Count + secondStage.Count);
			cmd.m_uFormation = new uint[cmd.m_uFormation_arraylen];

			int i = 0;
			for (int j = 0; j < firstStage.Count; ++j)
				cmd.m_uFormation[i++] = (uint)firstStage[j];
			for (int j = 0; j < secondStage.Count; ++j)
				cmd.m_uFormation[i++] = (uint)secondStage[j];
			
			cmd.m_uScroll_arraylen = (short)scrolls.Count;
			cmd.m_uScroll = new uint[scrolls.Count];
			for (int j = 0; j < scrolls.Count; ++j)
				cmd.m_uScroll[j] = (uint)scrolls[j];

			GameLayer.NetCmdSystem.ExcuteCmd(cmd, (PackSC pack) =>
			{
				// local update on success
				Array.Copy(lastScrollsSet, this._scrollFormations[formationIndex], lastScrollsSet.Length);
				Array.Copy(lastFormationSet, _formations[formationIndex], lastFormationSet.Length);

				EventManager.Instance.TriggerEvent(new RealtimePvpFormationUpdateEvent(formationIndex));
			});
		}
		
		/// <summary>
		/// The reply carries full fight data, so every score field is reset from it before the
		/// reward event fires.
		/// </summary>
		public void GetDailyReward()
		{
			CMD_PVP_GET_KILL_REWARDCS cmd = new CMD_PVP_GET_KILL_REWARDCS();
			cmd.Cmd = command.CMD_PVP_GET_KILL_REWARD;
			GameLayer.NetCmdSystem.ExcuteCmd(cmd, (PackSC pack) =>
			{
				CMD_PVP_GET_KILL_REWARDSC packSc = pack.scCMD_PVP_GET_KILL_REWARD;
				ResetScoreData(packSc.m_stFightData);
				EventManager.Instance.TriggerEvent(new RealtimePvpDailyRewardGotEvent(packSc.m_reward));
			});
		}

		public void RequestBattleHistory()
		{
			CMD_PVP_GET_FIGHTREC_LISTCS cmd = new CMD_PVP_GET_FIGHTREC_LISTCS();
			cmd.Cmd = command.CMD_PVP_GET_FIGHTREC_LIST;
			GameLayer.NetCmdSystem.ExcuteCmd(cmd, (PackSC pack) =>
			{
				CMD_PVP_GET_FIGHTREC_LISTSC packSc = pack.scCMD_PVP_GET_FIGHTREC_LIST;
				// The history is rebuilt from scratch; because _battleHistory sorts by id, the
				// reverse walk does not affect the final order.
				_battleHistory.Clear();
				for (int i = packSc.m_recordList.Length - 1; i >= 0; --i)
				{
					PvpFightSimpleRecord record = packSc.m_recordList[i];
					_battleHistory.Add(record.m_uId, record);
				}
				RaiseBattleHistoryUpdateEvent();
				battleHistoryRequested = true;
			});
		}

		public void ReplayBattleWithRecordId(uint recordId, uint guid)
		{
			// A guid of 0 means the current role's own records.
			if (guid == 0)
				guid = GameLayer.RoleSystem.guid;
			
			if (_battleReplays.ContainsKey(guid) && _battleReplays[guid].ContainsKey(recordId))
			{
				_lastReplayedRecord = _battleReplays[guid][recordId];
				InternalReplayBattle(_lastReplayedRecord);
			}
			else
			{
				CMD_PVP_GET_FIGHTREC_DATACS cmd = new CMD_PVP_GET_FIGHTREC_DATACS();
				cmd.Cmd = command.CMD_PVP_GET_FIGHTREC_DATA;
				cmd.m_uId = recordId;
				cmd.m_uGUID = guid;
				GameLayer.NetCmdSystem.ExcuteCmd(cmd, (PackSC pack) =>
				{
					CMD_PVP_GET_FIGHTREC_DATASC packSc = pack.scCMD_PVP_GET_FIGHTREC_DATA;
					// The reply is cached under the guid it carries, m_uSelfGuid, rather than the
					// guid that was requested.
					if (!_battleReplays.ContainsKey(packSc.m_data.m_uSelfGuid))
						_battleReplays.Add(packSc.m_data.m_uSelfGuid, new Dictionary<uint, PvpFightRecord>());
					_battleReplays[packSc.m_data.m_uSelfGuid].Add(packSc.m_data.m_uId, packSc.m_data);
					_lastReplayedRecord = packSc.m_data;
					InternalReplayBattle(_lastReplayedRecord);
				});
				
			}
		}

		public void ReplayBattle()
		{
			if (_lastReplayedRecord != null)
				InternalReplayBattle(_lastReplayedRecord);
		}

		/// <summary>
		/// Builds the battle context from the record, installs it on the battle system, and then
		/// loads that context's scene.
		/// </summary>
		private void InternalReplayBattle(PvpFightRecord record)
		{
			BattleContext bc = BattleContextHelper.UnpackFromRealtimePvpData(record);
			GameLayer.BattleSystem.battleContext = bc;
			string sceneName = bc.currentLevelData.sceneName;
			SceneLoading.inst.LoadScene(sceneName, true);
		}

		public void RequestMatching(int formationIndex)
		{
			if (!AssertFormationIndex(formationIndex, "RequestMatching"))
				return;
			
			int[] formation = _formations[formationIndex];
			// Matching is refused with a confirm box if any of the six ids gets no result from
			// GetMercenary.
			if (formation.Any((int id) => GameLayer.MercenarySystem.GetMercenary(id) == null))
			{
				UIManager.ShowConfirmBox(Localization.Get("warning_realtime_pvp_matching_member_count"),
				                         UIConfirmBox.ButtonType.YES,
				                         null, UIConfirmBox.ResultID.All, false, null);
				return;
			}
			
			// Stored so that the later status-2 sync confirms with this same formation.
			_choosenFormationIndex = formationIndex;
			var cmd = new CMD_PVP_MATCH_REQCS();
			cmd.Cmd = command.CMD_PVP_MATCH_REQ;
			cmd.m_nFormationIndex = _choosenFormationIndex;
			GameLayer.NetCmdSystem.ExcuteCmd(cmd, (PackSC pack) => { });
		}

		public void CancelMatching()
		{
			var cmd = new CMD_PVP_MATCH_CANCELCS();
			cmd.Cmd = command.CMD_PVP_MATCH_CANCEL;
			GameLayer.NetCmdSystem.ExcuteCmd(cmd, (PackSC pack) =>
			{
				RaiseMatchingFinishEvent();
			});
		}

		public void ReportReady()
		{
			var cmd = new CMD_PVP_FIGHT_PREPAREDCS();
			cmd.Cmd = command.CMD_PVP_FIGHT_PREPARED;
			GameLayer.NetCmdSystem.ExcuteCmd(cmd, (PackSC pack) => { });
		}

		/// <summary>
		/// Builds the action order from the first three own ids against the enemy statuses of the
		/// last sync. It fills a list of 7 entries, marked by whether teamCode is non-zero, and
		/// encodes it with teamCode. An invalid stored index ends matching instead.
		/// </summary>
		private void RequestBeginConfirm()
		{
			if (!AssertFormationIndex(_choosenFormationIndex, "RequestBeginConfirm"))
			{
				RaiseMatchingFinishEvent();
				return;
			}
			
			int[] formation = _formations[_choosenFormationIndex];
			
			IEnumerable<ActorBase> formationCue =
				formation.Take(3).Select(id => new ActorBase(id, true));
			IEnumerable<ActorBase> enemyCue = _statusSyncPack.m_enemyStatus.Select((PvpMerStatus status) => new ActorBase(status.m_nBaseID, false));

			List<ActionBarActor> actions = new List<ActionBarActor>();
			BattleSystemHelper.FillActionList2(formationCue, enemyCue, actions, 7, teamCode != 0);
			uint[] actionData = BattleSystemHelper.EncodeActionList(actions, teamCode);
			
			CMD_PVP_FIGHT_BEGIN_CONFIRMCS cmd = new CMD_PVP_FIGHT_BEGIN_CONFIRMCS();
			cmd.Cmd = command.CMD_PVP_FIGHT_BEGIN_CONFIRM;
			cmd.m_uSortList = actionData;
			cmd.m_uSortList_arraylen = (short)actionData.Length;

			int[] scrollFormation = this._scrollFormations[this._choosenFormationIndex];
			cmd.m_uScroll_arraylen = (short)scrollFormation.Length;
			cmd.m_uScroll = new uint[cmd.m_uScroll_arraylen];
			
			// A scroll id is sent only if its spell data exists and the player holds at least one
			// of its item; otherwise that slot keeps the array default of 0.
			for (int i = 0; i < cmd.m_uScroll_arraylen; ++i)
			{
				int id = scrollFormation[i];
				Assets.GameLogic.Data.SpellData data = GameLayer.AlchemySystem.GetSpellDataById(id);
				if (data != null)
				{
					if (GameLayer.ItemSystem.GetItemObjNum(data.itemId) > 0)
						cmd.m_uScroll[i] = (uint)id;
				}
			}
			
			GameLayer.NetCmdSystem.ExcuteCmd(cmd, (PackSC pack) => { });
		}


		/// <summary>
		/// Stamps the command id, queues the action and tries to send at once.
		/// </summary>
		public void SendAction(CMD_PVP_FIGHT_ACTIONCS actionPack)
		{
			actionPack.Cmd = command.CMD_PVP_FIGHT_ACTION;
			_actionQueueToSend.Enqueue(actionPack);
			
			SendActionInQueue();
		}

		private bool _sendingAction = false;
		/// <summary>
		/// Only one action is in flight at a time. The flag is set before sending and cleared in
		/// the reply callback, which then sends the next queued action, so actions reach the server
		/// in call order.
		/// </summary>
		private void SendActionInQueue()
		{
			if (!_sendingAction && _actionQueueToSend.Count > 0)
			{
				_sendingAction = true;
				var cmd = _actionQueueToSend.Dequeue();
				GameLayer.NetCmdSystem.ExcuteCmd(cmd, (PackSC pack) =>
					{
						_sendingAction = false;
						SendActionInQueue();
					});
			}
		}

		/// <summary>
		/// The callback, when given, receives the season score change and the kill score change
		/// from the reply.
		/// </summary>
		public void RequestBattleVerify(bool suc, Action<int, int> onVerifyResult)
		{
			CMD_PVP_FIGHT_VERIFYCS cmd = new CMD_PVP_FIGHT_VERIFYCS();
			cmd.Cmd = command.CMD_PVP_FIGHT_VERIFY;
			cmd.m_uSuc = suc ? 1 : 0;
			GameLayer.NetCmdSystem.ExcuteCmd(cmd, (PackSC pack) =>
			{
				CMD_PVP_FIGHT_VERIFYSC packSc = pack.scCMD_PVP_FIGHT_VERIFY;

				if (onVerifyResult != null)
					onVerifyResult(packSc.m_nScoreChg, (int) packSc.m_uKillScoreChg);
			});
		}

		/// <summary>
		/// Runs for every verify push: it appends the simple record to the history, then applies
		/// the score deltas.
		/// </summary>
		private void OnBattleVerify(PackSC pack)
		{
			CMD_PVP_FIGHT_VERIFYSC packSc = pack.scCMD_PVP_FIGHT_VERIFY;
			// save on battle verify
			AddBattleRecord(packSc.m_stSimpleFightRec);
			int keyScoreBeforeChange = killScore;
			seasonScore += packSc.m_nScoreChg;
			killScore += (int)packSc.m_uKillScoreChg;
			if (seasonScore < 0 || killScore > killScoreMax)
				killScore = killScoreMax;
			// The stored change is measured after any clamping; for instance, kill score 90 with a
			// max of 100 and a +20 delta ends at 100 and records 10.
			lastBattleKillScoreChange = killScore - keyScoreBeforeChange;
			RaiseScoreDataChangeEvent();
		}

		private void RequestBattleStatusRestore()
		{
			CMD_PVP_FIGHT_STATUS_REQCS cmd = new CMD_PVP_FIGHT_STATUS_REQCS();
			cmd.Cmd = command.CMD_PVP_FIGHT_STATUS_REQ;
			GameLayer.NetCmdSystem.ExcuteCmd(cmd, (PackSC pack) => { });
		}

		public CMD_PVP_FIGHT_SYNCSC PopActionSyncPack()
		{
			return _actionQueue.Count > 0 ? _actionQueue.Dequeue() : null;
		}
		
		#region Events

		/// <summary>
		/// The notice is wrapped in an action, run now if role info is ready or deferred to
		/// InitSystem otherwise. Only reward levels above 1 are stored per role and raise
		/// OnNewSeasonEvent. The score and reward level update right away in both cases.
		/// </summary>
		private void OnNewSeason(PackSC pack)
		{
			CMD_PVP_NEW_SEASONSC packSc = pack.scCMD_PVP_NEW_SEASON;
			newSeasonEventAction = () =>
			{
				if (packSc.m_rewardLv > 1)
				{
					LocalConfig.SetStringForRole("realtimePvpSeasonRewardLevel", packSc.m_rewardLv.ToString());
					if (OnNewSeasonEvent != null)
						OnNewSeasonEvent();
				}
			};
			if (GameLayer.roleInfoInited)
			{
				newSeasonEventAction();
				newSeasonEventAction = null;
			}
			else
			{
				newSeasonEvent = true;
			}
			seasonScore = (int) packSc.m_uCurScore;
			CalculateRewardLevel();
		}

		private void OnStatusSync(PackSC pack)
		{
			_statusSyncPack = pack.scCMD_PVP_FIGHT_SYNC;
			
			switch (_statusSyncPack.m_uStatus)
			{
				case 0:
					// 请求匹配中
					break;
				case 1:
					// 匹配成功
					break;
				case 2:
					// Action type 1 on status 2 forces a reconnect instead of confirming.
					if (_statusSyncPack.m_uActType == 1)
					{
						// 在匹配界面重连会收到锁定信息，所以要特殊处理一下
						GameLayer.NetCmdSystem.Reconnect();
					}
					else
					{
						// The flag becomes teamCode, which RequestBeginConfirm uses to build and
						// encode the action list.
						teamCode = _statusSyncPack.m_uFlag;
					RequestBeginConfirm();
					}
					break;
				case 3:
					// 锁定玩家信息
					break;
				case 4:
					// 载入自己数据
					break;
				case 5:
					// 战斗开始
					break;
				case 6:
					// action arrived
					if (RealtimePvpHelper.IsFightActionType(_statusSyncPack.m_uActType))
						_actionQueue.Enqueue(_statusSyncPack);
					break;
				case 9:
					// 请求断线重连成功
					break;
				case 10:
					// 战斗结果
					break;
				// Status 11 drops all fight state, so RequestBeginConfirm cannot run again until a
				// new status sync arrives.
				case 11:
					// 重置战斗信息
					_fighting = false;
					_statusSyncPack = null;
					enemyData = null;
					selfData = null;
					break;
				case 7:
					// 请求状态信息失败，重试请求
					if (!_fighting)
						RequestBattleStatusRestore();
					break;
				default:
					break;
			}

			// The sync event fires for every status except status 7 during a fight.
			if (pack.scCMD_PVP_FIGHT_SYNC.m_uStatus != 7 || !_fighting)
			{
				EventManager.Instance.TriggerEvent(new RealtimePvpFightSyncEvent(pack.scCMD_PVP_FIGHT_SYNC));
			}
		}

		/// <summary>
		/// Ends matching, then stores the seed, the robot flag and both players' data. Each side
		/// must have exactly 3 cast and 3 sub members; otherwise a bubble is shown and no battle
		/// starts.
		/// </summary>
		private void OnReceivePlayerData(PackSC pack)
		{
			RaiseMatchingFinishEvent();
			
			CMD_PVP_FIGHT_INITSC packSc = pack.scCMD_PVP_FIGHT_INIT;
			
			this.randomSeed = (int) packSc.m_uRandSeed;
			this.isAiBattle = packSc.m_uIsEnemyRobot == 1;
			this.selfData = packSc.m_self;
			this.enemyData = packSc.m_enemy;
			if (selfData.m_curCast.Length != 3 || selfData.m_curSub.Length != 3 ||
				enemyData.m_curCast.Length != 3 || enemyData.m_curSub.Length != 3)
			{
				UIManager.ShowBubbleWidget("战斗成员数量不对", Color.red, 20);
				return;
			}
			
			IMercenarySystem mercenarySystem = GameLayer.MercenarySystem;
			// Only the current cast of each side is passed to the battle; the sub lists are
			// checked but not used here.
			IEnumerable<BattleSelectionData> onstageList =
				selfData.m_curCast.Select((PvpMerData d) => new BattleSelectionData()
																{
																	isMercenary = true,
																	actorID = d.m_stMerSyncData.m_nBaseID,
																	data = new MercenaryData(d.m_stMerSyncData)
																});
			IEnumerable<MercenaryData> enemyList = enemyData.m_curCast.Select((PvpMerData e) => new MercenaryData(e.m_stMerSyncData));
			
			BattleStart(onstageList, enemyList);
			
			_fighting = true;
		}

		private void OnTimePeriodChange(PackSC pack)
		{
			CMD_PVP_GET_TIME_SECTIONSC packSc = pack.scCMD_PVP_GET_TIME_SECTION;
			this.isInOpeningTime = packSc.m_uCurStage == 1;
			this.timeOfNextOpen = (int) packSc.m_uChgTime;
		}

		#endregion
		
		private int idx;
		/// <summary>
		/// Clears leftover queued actions and records the start time and whether a camp controller
		/// exists before handing the lists to the battle system.
		/// </summary>
		private void BattleStart(IEnumerable<BattleSelectionData> onstageList, IEnumerable<MercenaryData> enemyList)
		{
            idx = 0;
			
			_actionQueue.Clear();

			timeOfBattleStart = DateTime.Now;
			lastBattleFromCamp = CampController.Instance != null;
			
			IBattleSystem battleSystem = GameLayer.BattleSystem;
			battleSystem.battleType = (int)(BattleType.RealtimePVP);
			battleSystem.currentLevelID = GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_PVP_LEVEL_ID);
			battleSystem.SetRealtimePvpOnstageList(onstageList);
			battleSystem.SetFightEnemyMer(enemyList);
			battleSystem.BattleStart();
		}

		/// <summary>
		/// Valid formation indices are 0 to 2.
		/// </summary>
		private bool AssertFormationIndex(int formationIndex, string msg)
		{
			if (formationIndex < 0 || formationIndex >= 3)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// m_uEndTime is read as minutes from now, so seasonEndTime is only as exact as the moment
		/// this runs.
		/// </summary>
		private void ResetScoreData(PvpFightData scoreData)
		{
			seasonScore = (int) scoreData.m_uScore;
			killScore = (int) scoreData.m_uKillScore;
			timesOfDailyRewardGot = (int) scoreData.m_uRewardGetTimes;
			_dailyRewardDueTime = scoreData.m_uRewardCanGetTime;
			seasonEndTime = DateTime.Now.AddMinutes(scoreData.m_uEndTime);
			RaiseScoreDataChangeEvent();
		}

		#region Helpers

		private void RaiseMatchingFinishEvent()
		{
			EventManager.Instance.TriggerEvent(new RealtimePvpMatchingFinishEvent());
		}

		private void RaiseScoreDataChangeEvent()
		{
			CalculateRewardLevel();
			EventManager.Instance.TriggerEvent(new RealtimePvpScoreDataChangeEvent());
		}

		private void RaiseBattleHistoryUpdateEvent()
		{
			EventManager.Instance.TriggerEvent(new RealtimePvpBattleHistoryUpdateEvent());
		}

		/// <summary>
		/// Gives the ID of the last row, in the table's iteration order, whose threshold the score
		/// reaches, or 0 if none does. Example: with rows ID 1, 2 and 3 at thresholds 0, 100 and
		/// 300, a score of 150 gives 2.
		/// </summary>
		private void CalculateRewardLevel()
		{
			int lv = 0;
			foreach (Assets.GameLogic.Data.PvpSeasonReward reward in _pvpSeasonRewardMgr.Data.Values)
			{
				if (seasonScore >= reward.score)
					lv = reward.ID;
			}
			seasonRewardLevel = lv;
		}

		public Assets.GameLogic.Data.PvpSeasonReward GetRealtimePvpSeasonRewardByLevel(int level)
		{
			return _pvpSeasonRewardMgr.GetData(level) as Assets.GameLogic.Data.PvpSeasonReward;
		}
		public Assets.GameLogic.Data.PvpSeasonLittleLevelData GetSeasonLittleLevelData(int level)
		{
			return _pvpSeasonLittleLevelData.GetData(level) as Assets.GameLogic.Data.PvpSeasonLittleLevelData;
		}

		/// <summary>
		/// Sends no request: it clears the stored reward level and calls the handler at once.
		/// </summary>
		public void RequestSeasonReward(OnCmdComplete handler)
		{
			seasonRewardRemained = false;
			handler();
		}

		/// <summary>
		/// Both rank lists are replaced from the reply; the handler goes to ExcuteCmd as its third
		/// argument.
		/// </summary>
		public void RequestSeasonRank(OnCmdComplete handler)
		{
			CMD_PVP_GET_SORTLISTCS cmd = new CMD_PVP_GET_SORTLISTCS();
			cmd.Cmd = command.CMD_PVP_GET_SORTLIST;
			GameLayer.NetCmdSystem.ExcuteCmd(cmd, (PackSC packSc) =>
			{
				var scData = packSc.scCMD_PVP_GET_SORTLIST;
				lastSeasonRankList.Clear();
				curSeasonRankList.Clear();
				lastSeasonRankList.AddRange(scData.m_szLastList);
				curSeasonRankList.AddRange(scData.m_szCurList);
			}, handler);
		}

		/// <summary>
		/// Three formation slots, each holding six mercenary ids.
		/// </summary>
		private readonly int[][] _formations = new int[3][];
		/// <summary>
		/// Two scroll ids per formation slot.
		/// </summary>
		private readonly int[][] _scrollFormations = new int[3][];

		public void ResetImproperEnding()
		{
			this.lastBattleEndedStatus = 0;
		}

		public void ResetLastBattleKillScoreChange()
		{
			this.lastBattleKillScoreChange = 0;
		}

		#endregion

		/// <summary>
		/// SortedList.Add throws if a record with the same id is already in the history.
		/// </summary>
		private void AddBattleRecord(PvpFightSimpleRecord record)
		{
			this._battleHistory.Add(record.m_uId, record);
			RaiseBattleHistoryUpdateEvent();
		}
		
		// season new

		private bool newSeasonEvent = false;
		/// <summary>
		/// Holds a new-season notice that arrived before role info was ready; the preceding
		/// newSeasonEvent flag marks it as pending until FireNewSeasonAction runs it.
		/// </summary>
		private Action newSeasonEventAction;

		/// <summary>
		/// Filled and sorted by ID in the constructor, then read by seasonLittleLevel.
		/// </summary>
		private List<Assets.GameLogic.Data.PvpSeasonLittleLevelData> _pvpSeasonLittleLevelDataSortedList;
	}
}
