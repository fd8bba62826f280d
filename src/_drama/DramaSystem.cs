/*
 * Decides which story plots play in which scene and keeps the local view of available and finished
 * plots in step with the server. Each server reply or push (InitSystem data, info change, carry-on
 * reply, sync) rebuilds _timeTriggerPlotDic, _availTriggerPlotDic and _finishedPlotCollection from
 * scratch. TriggerDramaSystem picks plots for a scene through GetPlotIDBySceneID and
 * CheckPlotAvailable, TriggerDramaPlotID plays one named plot, and both hand plots to UIManager
 * and record the last main scene for the from-scene check.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Assets.GameLogic.Data;
using Assets.Core.DataManager;
using _ErrorDispatcher;

namespace _drama
{
	public class DramaSystem : IDisposable, IDramaSystem, IErrorDispatcher
	{
		/// <summary>
		/// Plot ID to the realtimeSinceStartup second from which that plot may trigger.
		/// </summary>
		Dictionary<int, int> _timeTriggerPlotDic = new Dictionary<int, int>();
		DataManager<PlotData> _plotDataManager = new DataManager<PlotData>();
		/// <summary>
		/// Scene ID (placeb) to that scene's available plots, kept in ascending level order by
		/// s_levelSortHandler so lower levels are checked first.
		/// </summary>
		private Dictionary<int, List<PlotData>> _availTriggerPlotDic = new Dictionary<int, List<PlotData>>();
		static Comparison<PlotData> s_levelSortHandler = delegate(PlotData x, PlotData y)
		{
			return x.level - y.level;
		};
		private HashSet<int> _finishedPlotCollection = new HashSet<int>();
		/// <summary>
		/// When false, exactly one TriggerDramaSystem call skips plot selection and the flag resets
		/// to true.
		/// </summary>
		bool _canTriggerDrama = true;

		/// <summary>
		/// Only ever holds one of the four main scenes; placef and the level-ID condition compare
		/// against it.
		/// </summary>
		PlotSceneID _lastTriggerScene = PlotSceneID.CAMP_MAP;
		public bool canTriggerDrama { set { _canTriggerDrama = value; } }

		public Action<int, int> rewardItemEvent { get; set; }


		public DramaSystem()
		{
			GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);
			_plotDataManager.Load("Data/PlotData");
			GameLayer.NetCmdSystem.RegisterOneSideMsg(CProto.command.CMD_PLOT_INFO_CHANGE, OnDramaChange);
		}


		public bool IsDramaFinished(int plotID)
		{
			return _finishedPlotCollection.Contains(plotID);
		}

		/*在某场景触发指定剧情*/
		public void TriggerDramaPlotID(PlotSceneID sceneID, int plotID, Action onTriggerFinished = null)
		{
			// During a battle replay nothing plays, but the callback still runs so the caller can
			// continue.
			if (GameLayer.BattleSystem.battleContext != null && GameLayer.BattleSystem.battleContext.replay)
			{
				if (onTriggerFinished != null)
				{
					onTriggerFinished();
				}

				return;
			}

			bool triggered = false;
			PlotData plotData = null;

			// The plot only has to be in the scene's available list; the time, random and limit
			// checks of CheckPlotAvailable are not applied.
			if (_availTriggerPlotDic.ContainsKey((int)sceneID))
			{
				plotData = _availTriggerPlotDic[(int)sceneID].FirstOrDefault(
					(data) =>
					{
						return data.ID == plotID;
					});
			}

			if (plotData != null)
			{
				StartDrama(plotID, onTriggerFinished);
				triggered = true;
			}

			// When nothing plays the callback runs here; otherwise it is handed to the drama UI.
			if (!triggered && onTriggerFinished != null)
			{
				onTriggerFinished();
			}

			// Other scene IDs leave _lastTriggerScene unchanged, so placef is matched against the
			// last main scene visited.
			switch (sceneID)
			{
				case PlotSceneID.CAMP_MAP:
				case PlotSceneID.MAINLAND_MAP:
				case PlotSceneID.WORLD_MAP:
				case PlotSceneID.BATTLE_SCENE:
					_lastTriggerScene = sceneID;
					break;
			}
		}

		public void TriggerDramaSystem(int sceneID, Action onTriggerFinished = null)
		{
			if (GameLayer.BattleSystem.battleContext != null && GameLayer.BattleSystem.battleContext.replay)
			{
				if (onTriggerFinished != null)
				{
					onTriggerFinished();
				}

				return;
			}

			bool triggered = false;
			Queue<int> plotQueue = new Queue<int>();

			// Entering battle from another scene clears the repeat cache so monster-HP plots can
			// fire again; repeated battle triggers keep it.
			if ((PlotSceneID)sceneID == PlotSceneID.BATTLE_SCENE && sceneID != (int)_lastTriggerScene)
			{
				_cacheTriggeredRepeatPlotList.Clear();
			}

			if (!_canTriggerDrama)
			{
				_canTriggerDrama = true;
			}
			else
			{
				GetPlotIDBySceneID(sceneID, ref plotQueue);
				if (plotQueue.Count > 0)
				{
					StartDrama(plotQueue, onTriggerFinished);
					triggered = true;
				}
			}
			
			if (!triggered && onTriggerFinished != null)
			{
				onTriggerFinished();
			}

			switch (sceneID)
			{
				case (int)PlotSceneID.CAMP_MAP:
				case (int)PlotSceneID.MAINLAND_MAP:
				case (int)PlotSceneID.WORLD_MAP:
				case (int)PlotSceneID.BATTLE_SCENE:
					_lastTriggerScene = (PlotSceneID)sceneID;
					break;
			}
		}


		public PlotData GetPlotDataById(int plotID)
		{
			return _plotDataManager.GetData(plotID) as PlotData;
		}

		/*发送剧情结束标记
		 */
		public void SendOverFlag(int plotID)
		{
			SendChoose(plotID, 0, 0, 0, null);
			_finishedPlotCollection.Add(plotID);//可能会没有服务器协议响应，就先这样本地添加记录
		}

		/*发送剧情选择*/
		public void SendChoose(int plotID, int plotOpt, int itemID, int count, OnCmdComplete handler = null)
		{
			CProto.CMD_PLOT_CARRY_ONCS msg = new CProto.CMD_PLOT_CARRY_ONCS();
			msg.Cmd = CProto.command.CMD_PLOT_CARRY_ON;
			msg.m_plotId = plotID;
			msg.m_plotOpt = plotOpt;
			msg.m_plotOptCostID = itemID;
			msg.m_plotOptCostNum = count;
			// The reply goes to OnGetRewardItem, which refreshes plot state and raises
			// rewardItemEvent; handler is passed to the net layer alongside it.
			GameLayer.NetCmdSystem.ExcuteCmd(msg, OnGetRewardItem, handler, 1f);
		}

		public void RequestSync()
		{
			CProto.CMD_PLOT_INFO_SYNCCS msg = new CProto.CMD_PLOT_INFO_SYNCCS();
			msg.Cmd = CProto.command.CMD_PLOT_INFO_SYNC;
			GameLayer.NetCmdSystem.ExcuteCmd(msg, OnRequestSync, null, 1f);
		}

		public void Dispose()
		{

		}

		public void InitSystem(CProto.RoleSyncData data)
		{
			FreshPlotTimeDic(data.m_nplotAvailList);
			UpdateFinishedPlots(data.m_nPlotFinished);
		}


		public void GetOptionPayItemId(int optID, out int itemID, out int itemCount)
		{
			GameLayer.ItemSystem.GetItemByGroupID(optID, out itemID, out itemCount);
		}

		bool ContainsMonsterIdLimitCon(PlotData plotData)
		{
			int limitCount = plotData.limit_type.Length;
			for (int condIndex = 0; condIndex < limitCount; condIndex++)
			{
				// True when any limit is a monster-HP condition; such plots are cached per battle
				// so they trigger once.
				if (plotData.limit_type[condIndex] == (int)PlotCondType.WAVE_ROUND_MONSTER_HP && plotData.limit_target[condIndex] == (int)DramaHelper.WaveRoundMonsterType.MonsterHP)
				{
					return true;
				}
			}

			return false;
		}

		#region PRIVATE

		void OnDramaChange(CProto.PackSC pack)
		{
			var res = pack.scCMD_PLOT_INFO_CHANGE;
			FreshPlotTimeDic(res.m_nplotAvailList);
			UpdateFinishedPlots(res.m_nPlotFinished);
		}

		void FreshPlotTimeDic(CProto.plotToCliData[] plotTimeArr)
		{
			// Both maps are rebuilt, so a plot absent from the new list stops being available at
			// once.
			_timeTriggerPlotDic.Clear();
			_availTriggerPlotDic.Clear();

			for (int i = 0; i < plotTimeArr.Length; i++)
			{
				var time = plotTimeArr[i];
				// The stored value is compared with realtimeSinceStartup, so m_bTime acts as a
				// delay: 30 received at 100.7 s stores 130 after the int cast. A duplicate plot ID
				// in the array makes Add throw.
				_timeTriggerPlotDic.Add(time.m_bPlotId, (int)(time.m_bTime + Time.realtimeSinceStartup));

				PlotData plotData = GetPlotDataById(time.m_bPlotId);
				if (!_availTriggerPlotDic.ContainsKey(plotData.placeb))
				{
					_availTriggerPlotDic[plotData.placeb] = new List<PlotData>();
				}

				_availTriggerPlotDic[plotData.placeb].Add(plotData);
			}

			foreach (var subList in _availTriggerPlotDic.Values)
			{
				subList.Sort(s_levelSortHandler);
			}
		}

		private void UpdateFinishedPlots(int[] plots)
		{
			_finishedPlotCollection.Clear();
			foreach (var plotID in plots)
			{
				_finishedPlotCollection.Add(plotID);
			}
		}

		List<PlotData> _cacheTriggeredRepeatPlotList = new List<PlotData>();
		void GetPlotIDBySceneID(int sceneID, ref Queue<int> _plotQueue)
		{
			// The caller's queue is replaced, not appended to.
			_plotQueue = new Queue<int>();

			if (!_availTriggerPlotDic.ContainsKey(sceneID))
			{
				return;
			}

			var subDic = _availTriggerPlotDic[sceneID];
			//获得该场景下所有的剧情
			int triggerGroup = -1;
			foreach (PlotData plotData in subDic)
			{
				if (CheckPlotAvailable(sceneID, plotData))
				{
					// Monster-HP plots already queued in this battle are skipped until the cache
					// is cleared.
					if ((PlotSceneID)sceneID == PlotSceneID.BATTLE_SCENE && ContainsMonsterIdLimitCon(plotData)
						&& _cacheTriggeredRepeatPlotList.Contains(plotData))
					{
						continue;
					}

					if (0 != plotData.triggerGroup)
					{
						if (-1 == triggerGroup)
						{
							triggerGroup = plotData.triggerGroup;

							_plotQueue.Enqueue(plotData.ID);
							if ((PlotSceneID)sceneID == PlotSceneID.BATTLE_SCENE && ContainsMonsterIdLimitCon(plotData))
							{
								_cacheTriggeredRepeatPlotList.Add(plotData);
							}
						}
						else if (plotData.triggerGroup == triggerGroup)
						{
							_plotQueue.Enqueue(plotData.ID);
							if ((PlotSceneID)sceneID == PlotSceneID.BATTLE_SCENE && ContainsMonsterIdLimitCon(plotData))
							{
								_cacheTriggeredRepeatPlotList.Add(plotData);
							}
						}
					}
					else if (-1 == triggerGroup && 0 == _plotQueue.Count)
					{
						_plotQueue.Enqueue(plotData.ID);
						if ((PlotSceneID)sceneID == PlotSceneID.BATTLE_SCENE && ContainsMonsterIdLimitCon(plotData))
						{
							_cacheTriggeredRepeatPlotList.Add(plotData);
						}
						return;
					}
				}
			}
		}



		/*检查剧情是否可以触发
        *参数：场景ID，剧情数据
        *返回值：是否可以触发
        */
		bool CheckPlotAvailable(int sceneID, PlotData plotData)
		{
			// Every plot in the available lists has a time entry, since FreshPlotTimeDic fills
			// both maps together.
			if (plotData.placeb == sceneID && _timeTriggerPlotDic[plotData.ID] <= Time.realtimeSinceStartup)
			{
				//from scene
				if (0 != plotData.placef && plotData.placef != (int)_lastTriggerScene)
				{
					return false;
				}

				//rand condition
				bool available = CheckRandPass(plotData.prop);

				//limit condition
				int limitCount = plotData.limit_type.Length;
				// Conditions are ANDed and stop at the first failure; the limit arrays are read in
				// parallel and must have equal lengths.
				for (int condIndex = 0; condIndex < limitCount && available; condIndex++)
				{
					available = CheckFactor(plotData.limit_type[condIndex],
									plotData.limit_target[condIndex],
									plotData.limit_compare_type[condIndex],
									plotData.limit_value[condIndex],
									plotData.limit_valueEX[condIndex]);
				}

				/* select剧情，需要对分支剧情递归探测，如果分支都完成，说明该剧情已完成过
				 * 1. 该剧情尚未完成 2. 分支剧情在剧情列表中有可触发的（从A跳转到B时）
				*/
				//select type, check post plot status
				if (available && (int)PlotType.PLOT_SELECT == plotData.type && plotData.postPlot > 0 && 0 == plotData.finish)
				{
					//find effect branch
					PlotData branchData = null;
					// Follows postPlot links to the last plot in the chain; the select plot stays
					// available only while that final branch is in some scene's available list,
					// searched across every scene.
					while (true)
					{
						if (branchData == null)
						{
							branchData = GetPlotDataById(plotData.postPlot);
						}
						else
						{
							if (branchData.postPlot > 0)
							{
								branchData = GetPlotDataById(branchData.postPlot);
								continue;
							}
							break;
						}
					}
					available = _availTriggerPlotDic.ContainsKey(sceneID) && CheckPlotInTriggerList(branchData.ID);
				}

				if (available)
				{
					return true;
				}
			}
			return false;
		}

		bool CheckPlotInTriggerList(int id)
		{
			var dictEnum = _availTriggerPlotDic.Values.GetEnumerator();
			bool result = false;
			while (dictEnum.MoveNext())
			{
				if (dictEnum.Current.Find((l) => { return l.ID == id; }) != null)
				{
					result = true;
					break;
				}
			}
			dictEnum.Dispose();
			return result;
		}

		/*检查触发剧情的因素
		 * 参数：条件类型（触发因素对应的数字），目标，等量，目标值（大于、等于、小于、大于等于、小于等于，客户端这里SDK刚好吻合）
		 * 返回值：是否符合条件
		 */
		bool CheckFactor(int plotTriggerType, int triggerTarget, int conCompareType, int triggerValue, int triggerValEx)
		{
			// Unknown condition types, and unknown targets of the two battle types, fall through
			// to false.
			if (plotTriggerType == (int)PlotCondType.CONST)
			{
				return true;
			}

			if (plotTriggerType == (int)PlotCondType.PLAYER_ACCOUNT_LV)
			{
				return CheckValue(GameLayer.RoleSystem.leaderShip, triggerValue, conCompareType);
			}

			if (plotTriggerType == (int)PlotCondType.BUILDING_LV)
			{
				return CheckValue(GameLayer.CampSystem.GetBuildingLevel(triggerTarget), triggerValue, conCompareType);
			}

			if (plotTriggerType == (int)PlotCondType.ITEM_NUM)
			{
				return CheckValue(GameLayer.ItemSystem.GetItemObjNum(triggerTarget), triggerValue, conCompareType);
			}

			if (plotTriggerType == (int)PlotCondType.QUEST_STATUS)
			{
				return CheckValue(GameLayer.QuestSystem.GetQuestStat(triggerTarget), triggerValue, conCompareType);
			}

			if (plotTriggerType == (int)PlotCondType.SIGNIN)
			{
				int signState = 0;
				// Sign-in state is 1 when daySignNum is 0, else 2.
				if (GameLayer.QuestSystem.singIn.daySignNum == 0)
					signState = 1;
				else
					signState = 2;
				return CheckValue(signState, triggerValue, conCompareType);
			}

			if (plotTriggerType == (int)PlotCondType.TRAVELLER_FREE_CHANCE)
			{
				return CheckValue(GameLayer.TravellerSystem.GetHasFreeChance(), triggerValue, conCompareType);
			}

			if (plotTriggerType == (int)PlotCondType.WAVE_ROUND_MONSTER_HP)
			{
				if (triggerTarget == (int)DramaHelper.WaveRoundMonsterType.WaveID)
				{
					int currentLevelID = GameLayer.BattleSystem.currentLevelID;
					if (GameLayer.BattleSystem.difficulty == (int)EnumLevelType.HARD)
					{
						currentLevelID = GameLayer.MapSystem.GetLevelDataByID(currentLevelID).hardLevel;
					}
					return CheckValue(currentLevelID, triggerValue, conCompareType);
				}
				else if (triggerTarget == (int)DramaHelper.WaveRoundMonsterType.Wave)
				{
					// Waves are compared one-based because currentBattleIndex counts from 0.
					bool result = CheckValue(BattleController.Instance.context.currentBattleIndex + 1, triggerValue, conCompareType);
					if (conCompareType == (int)CompareType.LESS)
					{
						// For LESS beyond maxBattleCount the last battle must also be decided:
						// valEx 0 either team wiped out, 1 enemies wiped out, other values enemies
						// still alive. Otherwise every enemy must be dead.
						if (triggerValue > BattleController.Instance.context.maxBattleCount)
						{
							if (triggerValEx == 0)
							{
								result = result && (BattleController.Instance.context.isLastBattle && (BattleController.Instance.EnemyTeam.Count(actor => !actor.IsDead) == 0 || BattleController.Instance.PlayerTeam.Count(actor => !actor.IsDead) == 0));
							}
							else if (triggerValEx == 1)
							{
								result = result && (BattleController.Instance.context.isLastBattle && (BattleController.Instance.EnemyTeam.Count(actor => !actor.IsDead) == 0));
							}
							else
							{
								result = result && (BattleController.Instance.context.isLastBattle && (BattleController.Instance.EnemyTeam.Count(actor => !actor.IsDead) != 0));
							}
						}
						else
						{
							result = result && (BattleController.Instance.EnemyTeam.Count(actor => !actor.IsDead) == 0);
						}
					}
					return result;
				}
				else if (triggerTarget == (int)DramaHelper.WaveRoundMonsterType.Round)
				{
					if (BattleController.Instance)
						return CheckValue(BattleController.Instance.roundIndex, triggerValue, conCompareType);

					return false;
				}
				else if (triggerTarget == (int)DramaHelper.WaveRoundMonsterType.MonsterHP)
				{
					// triggerValue holds the enemy actorID here; a missing actor fails.
					ActorController _target = BattleController.Instance.EnemyTeam.Find((_actor) => { return _actor.actorID == triggerValue; });
					if (_target == null)
					{
						return false;
					}

					if (triggerValEx <= 0)
					{
						return true;
					}

					// triggerValEx is in ten-thousandths of HP: 10000 needs the target dead,
					// otherwise the bar must have dropped by more than that share, e.g. 3000
					// passes below 0.7.
					if (triggerValEx == 10000)
					{
						return _target.IsDead;
					}
					else
					{
						if (_target.IsDead)
						{
							return false;
						}
						return _target.characterBar.HPBar.value + (float)triggerValEx / 10000f < 1f;
					}
				}
			}
			else if (plotTriggerType == (int)PlotCondType.SCENE_TRIGGER_OR_BATTLE_BEGIN)
			{
				if (triggerTarget == (int)DramaHelper.SceneTriggerOrBattleBeginType.LevelID)
				{
					// Passes only when the last main scene was a battle.
					return _lastTriggerScene == PlotSceneID.BATTLE_SCENE && CheckValue(GameLayer.BattleSystem.currentLevelID, triggerValue, conCompareType);
				}
			}

			return false;
		}

		/*检查参数
		* 参数:目标值，参考值（例如等级为Lv2，LurerData的等级：2）
		*      type： 等于、大于、小于、大于等于、小于等于
		*/
		bool CheckValue(int value, int argument, int type, bool includeEquals = false)
		{
			// Types other than EQUALS, GREATER and LESS give false; includeEquals turns GREATER
			// and LESS into >= and <=.
			bool ret = false;
			if (type == (int)CompareType.EQUALS)
			{
				ret = (value == argument);
			}
			if (type == (int)CompareType.GREATER)
			{
				ret = includeEquals ? (value >= argument) : (value > argument);
			}
			if (type == (int)CompareType.LESS)
			{
				ret = includeEquals ? (value <= argument) : (value < argument);
			}
			return ret;
		}

		bool CheckRandPass(int randNum)
		{
			int randValue = UnityEngine.Random.Range(0, 10000);
			return randNum > randValue;
		}

		void OnRequestSync(CProto.PackSC pack)
		{
			var data = pack.scCMD_PLOT_INFO_SYNC;
			FreshPlotTimeDic(data.m_nplotAvailList);
			UpdateFinishedPlots(data.m_nPlotFinished);
		}

		void StartDrama(Queue<int> plotQueue, Action onTriggerFinished = null)
		{
			// Any listener set before the drama starts is dropped.
			rewardItemEvent = null;
			if (plotQueue.Count > 0)
			{
				// The next plot is dequeued only from the callback given to ShowDramaUI, and
				// onTriggerFinished runs after the last one.
				UIManager.ShowDramaUI(plotQueue.Dequeue(), () =>
				{
					if (plotQueue.Count > 0)
					{
						StartDrama(plotQueue, onTriggerFinished);
					}
					else if (onTriggerFinished != null)
					{
						onTriggerFinished();
					}
				});
			}
		}

		void StartDrama(int plotId, Action onTriggerFinished = null)//增加一个指定ID的方法 策划加的 用于指定条件触发
		{
			rewardItemEvent = null;
			UIManager.ShowDramaUI(plotId, onTriggerFinished);
		}

		void OnGetRewardItem(CProto.PackSC pack)
		{
			var data = pack.scCMD_PLOT_CARRY_ON;

			int itemId = data.m_plotOptCostID;
			int optnum = data.m_plotOptCostNum;

			// The full server state replaces the local one, including entries SendOverFlag added
			// locally, before the reward is reported.
			FreshPlotTimeDic(data.m_nplotAvailList);
			UpdateFinishedPlots(data.m_nPlotFinished);

			if (rewardItemEvent != null)
			{
				rewardItemEvent(itemId, optnum);
			}
		}

		#endregion

		public void ErrorDispatcher(CProto.command cmd, ErrorCodeDef.CONSTANT errorCode)
		{
			var errData = GameLayer.ErrorDisplaySystem.GetErrorData((ushort)errorCode);
			// Only the five plot error codes are shown here; other dispatched codes are ignored by
			// this listener.
			if (errorCode == ErrorCodeDef.CONSTANT.ERROR_PLOT_AVAIL_ERR || errorCode == ErrorCodeDef.CONSTANT.ERROR_PLOT_FIND_ERR
				|| errorCode == ErrorCodeDef.CONSTANT.ERROR_PLOT_TIME_ERR || errorCode == ErrorCodeDef.CONSTANT.ERROR_PLOT_OPT_ERR
				|| errorCode == ErrorCodeDef.CONSTANT.ERROR_PLOT_REWARD_ERR)
			{
				UIManager.ShowCmdError(cmd, errorCode, null);
			}
		}
	}
}
