/*
 * Loads the preview and prompt tables when constructed and copies the prompt rows into a
 * dictionary keyed by ID, which acts as the set of prompts still pending. IDs the server reports
 * as finished are removed from it, both from role sync data in InitSystem and from each
 * finish-command reply. TriggerPromptScene filters the pending prompts by scene and per-function
 * open checks, then queues them. ShowFuncPrompt shows the queued prompts one at a time and sends a
 * finish command for each. The stored finish callback runs once nothing qualifies or the queue
 * empties. GetCurAvailablePrompt separately picks preview rows for the leader's level.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using CProto;

namespace _GameFuncPreview
{
	public class GameFuncPreviewSystem : IDisposable, IGamePreviewSystem
	{
		private DataManager<FuncPreviewData> _funcPreviewDataMgr = new DataManager<FuncPreviewData>();
		private DataManager<FuncPromptData> _funcPromptDataMgr = new DataManager<FuncPromptData>();

		/// <summary>
		/// Prompt IDs are removed but never added back, so a finished prompt is not offered again
		/// by this instance.
		/// </summary>
		private Dictionary<int, FuncPromptData> _funcPromptDataDic = new Dictionary<int, FuncPromptData>();

		/// <summary>
		/// Belongs to the latest TriggerPromptScene call, and a new call overwrites it, so only the
		/// most recent caller is notified.
		/// </summary>
		private Action triggerFinish;

		public GameFuncPreviewSystem()
		{
			_funcPreviewDataMgr.Load("Data/FuncPreviewData");
			_funcPromptDataMgr.Load("Data/FuncPromptData");
			foreach (var item in _funcPromptDataMgr.Data)
			{
				_funcPromptDataDic.Add((int)item.Key, item.Value);
			}
		}

		//on leader first time enter game
		public void InitSystem(RoleSyncData data)
		{
			// Drops prompts the server already lists as finished; IDs not in the table are
			// ignored.
			foreach (var item in data.m_bPromptFinish)
			{
				if (_funcPromptDataDic.ContainsKey(item))
					_funcPromptDataDic.Remove(item);
			}
		}

		//genarate leveling up prompt id according to cur level
		public List<FuncPreviewData> GetCurAvailablePrompt(int leaderLevel)
		{
			var resultList = new List<FuncPreviewData>();
			var tempList = new List<FuncPreviewData>();
			foreach (var item in _funcPreviewDataMgr.Data.Values)
			{
				// levelEnd is exclusive. With levelBegin 10 and levelEnd 20, level 20 skips the
				// entry, while level 15 with openLevel 18 lands in the locked list.
				if (leaderLevel >= item.levelBegin &&
				    leaderLevel < item.levelEnd)
				{
					if (leaderLevel >= item.openLevel)
					{
						resultList.Add(item);

					}
					else
					{
						tempList.Add(item);
					}
				}
			}

			// The sort is not stable, so equal openLevel order is not kept; already-open
			// entries come first, then the locked ones after them.
			resultList.Sort((FuncPreviewData a, FuncPreviewData b) =>
			{
				return a.openLevel.CompareTo(b.openLevel);
			});

			tempList.Sort((FuncPreviewData a, FuncPreviewData b) =>
			{
				return a.openLevel.CompareTo(b.openLevel);
			});

			foreach (var item in tempList)
			{
				resultList.Add(item);
			}

			return resultList;
		}

		public void OnFinishPrompt(int promptId, OnCmdComplete handler = null)
		{
			var reqMsg = new CMD_PROMPT_FINISHCS();
			reqMsg.Cmd = command.CMD_PROMPT_FINISH;
			reqMsg.m_nPromptID = promptId;

			// The reply's finished IDs are removed from the pending set so later triggers skip
			// them; handler lets the caller continue after the reply.
			GameLayer.NetCmdSystem.ExcuteCmd(reqMsg, (CProto.PackSC packSC) =>
			{
				var resMsg = packSC.scCMD_PROMPT_FINISH;
				foreach (var item in resMsg.m_bPromptFinish)
				{
					if (_funcPromptDataDic.ContainsKey(item))
					{
						_funcPromptDataDic.Remove(item);
					}
				}
			}
			, handler, 1f);
			
		}

		public void TriggerPromptScene(PreviewTriggerScene triggerScene, Action finishTrigger = null)
		{
			triggerFinish = finishTrigger;
			// While a guide is showing or about to show, no prompt appears and the callback fires
			// at once.
			if (GameLayer.GuideSystem.isGuideUIShowing || GameLayer.GuideSystem.willShowGuide)
			{
				if (triggerFinish != null)
					triggerFinish();
				return;
			}

			var tempQueue = new Queue<FuncPromptData>();
			// Queue order follows dictionary enumeration, not prompt ID or table order.
			foreach (var item in _funcPromptDataDic)
			{
				if (item.Value.triggerScene == (int)triggerScene
				    && CheckTriggerCon(triggerScene, item.Value))
				{
					tempQueue.Enqueue(item.Value);
				}
			}

			if (tempQueue.Count > 0)
			{
				ShowFuncPrompt(tempQueue);
			}
			else
			{
				if (triggerFinish != null)
					triggerFinish();
			}
	
		}

		private void ShowFuncPrompt(Queue<FuncPromptData> funcQueue)
		{
			if (funcQueue.Count > 0)
			{
				var funcData = funcQueue.Dequeue();
				// The next prompt is shown only after this UI's close callback and the resulting
				// finish reply, so prompts appear one after another.
				UIManager.ShowFuncPromptUI(funcData, () =>
				{
					OnFinishPrompt(funcData.ID, () =>
					{
						ShowFuncPrompt(funcQueue);
					});
				});
				//发服务端协议
				OnFinishPrompt(funcData.ID);
			}
			else
			{
				// Reached when the queue drains, so the callback runs after the last prompt
				// completes.
				if (triggerFinish != null)
					triggerFinish();
			}
		}

		//检查是否符合触发条件
		private bool CheckTriggerCon(PreviewTriggerScene triggerScene, FuncPromptData funcData)
		{
			var result = false;
			if (funcData.triggerScene != (int)triggerScene) {return result;}
			// Only the function types checked below can trigger; any other funcID leaves the
			// result false.
			if (funcData.funcID == (int)PreviewFuncType.Arena)
			{
				result = GameLayer.ArenaSystem.arenaOpen;
			}
			else if (funcData.funcID == (int)PreviewFuncType.CampExp)
			{
				result = GameLayer.CampSystem.isFuncExpOpen;
			}
			else if (funcData.funcID == (int)PreviewFuncType.CampSkill)
			{
				result = GameLayer.CampSystem.isFuncSkillUpOpen;
			}
			else if (funcData.funcID == (int)PreviewFuncType.BattleField)
			{
				result = GameLayer.BattleFieldSystem.isOpen;
			}
			else if (funcData.funcID == (int)PreviewFuncType.ExchangeCrystal)
			{
				result = GameLayer.RoleSystem.leaderShip >= GlobalConf.GetValue(CONSTANT.ITEM_TYPE_CRYSTAL);
			}
			else if (funcData.funcID == (int)PreviewFuncType.RealtimePVP)
			{
				result = GameLayer.RealtimePVPSystem.IsRealtimePvpOpen;
			}
			else if (funcData.funcID == (int)PreviewFuncType.PVEPeriod)
			{
				result = GameLayer.PVEPeriodSystem.isOpen;
			}
			return result;
		}

		public void Dispose()
		{

		}
	}
}
