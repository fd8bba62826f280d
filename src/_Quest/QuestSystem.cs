/*
 * Keeps the client's copy of the player's quests and sign-in counters in step with the server, and
 * notifies listeners through two events. Full snapshots from InitSystem or OnSyncQuests clear and
 * rebuild _questAllDict. Incremental CMD_QUEST_CHANGE pushes only merge into it. After every
 * rebuild or merge, Update() filters _questAllDict by each quest's run-time window into
 * _questCurDict. It then calls CheckQuestOver, which counts finished quests inside their reward
 * window and fires QuestOverChangedEvent only when a count changes. Reward claims, sign-in replies
 * and network-error recovery all feed back through the same Update-and-fire path.
 */
using CProto;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.GameLogic.Data;


namespace _Quest
{
	/// <summary>
	/// 任务系统
	/// </summary>
	public class QuestSystem : IDisposable,_ErrorDispatcher.IErrorDispatcher,IQuestSystem
	{
		private SignInInfo _signIn;

		/// <summary>
		/// Static config tables, loaded once in the constructor and looked up by id in GetQuestData
		/// and GetSignInData.
		/// </summary>
		private Assets.Core.DataManager.DataManager<Assets.GameLogic.Data.QuestData> _QuestData        = new Assets.Core.DataManager.DataManager<Assets.GameLogic.Data.QuestData>()     ;
        private Assets.Core.DataManager.DataManager<Assets.GameLogic.Data.SignInData> _SignInData      = new Assets.Core.DataManager.DataManager<Assets.GameLogic.Data.SignInData>()     ;

		/// <summary>
		/// Every accepted quest known to the client, keyed by quest id; only entries whose config
		/// row resolved are stored here.
		/// </summary>
		private Dictionary<int, RoleQuest>      _questAllDict                                   = new Dictionary<int,RoleQuest>();
		/// <summary>
		/// The subset of _questAllDict whose run window contains the local time of the last
		/// Update(); it is rebuilt from scratch on each Update().
		/// </summary>
		private Dictionary<int, RoleQuest>      _questCurDict                                   = new Dictionary<int,RoleQuest>();
        /// <summary>
        /// Ids of quests the server reports as over; GetQuestStat uses it for ids no longer in
        /// _questAllDict, and each sync replaces it wholesale.
        /// </summary>
        private HashSet<int>                    _questOverSet                                   = new HashSet<int>();
        /// <summary>
        /// Number of Common quests in state Over whose reward window contains server time; it is
        /// written only by CheckQuestOver.
        /// </summary>
        private int							    _commonQuestOver                                = 0;
        private int							    _dailyQuestOver                                 = 0;
		/// <summary>
		/// Quest id from the last reward request, used to name the monitor entry when the reply
		/// arrives.
		/// </summary>
		private int 							_questIdForTD                                   = 0;

		public Action QuestChangedEvent	                                                        { get; set; }
        public Action QuestOverChangedEvent	                                                    { get; set; }
        public Dictionary<int, RoleQuest> QuestCurDict                                          { get { return this._questCurDict; } }
        /// <summary>
        /// Sum of both reward-ready counts, so the value changes only after CheckQuestOver
        /// recomputes them.
        /// </summary>
        public int questOverNum                                                                 { get { return _commonQuestOver + _dailyQuestOver; } }
        public SignInInfo singIn                                                                { get { return _signIn; } }
        public int CommonQuestOver                                                              { get { return _commonQuestOver; }}
        public int DailyQuestOver                                                               { get { return _dailyQuestOver; } }

		public QuestSystem()
		{
			// Registering here means network and quest error codes reach ErrorDispatcher for the
			// whole life of the object.
			GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);			
			this._QuestData.Load("Data/QuestData");
            this._SignInData.Load("Data/SignInData");
            this._signIn    = new SignInInfo();
			GameLayer.NetCmdSystem.RegisterOneSideMsg(command.CMD_QUEST_CHANGE	, this.OnQuestsChange);		//监听任务改变			
		}
		public void Dispose()
		{
		}

		/// <summary>
		/// Applies the login snapshot and replaces all quest state. QuestChangedEvent fires here
		/// only when the daily-change flag is set, while QuestOverChangedEvent always fires at the
		/// end.
		/// </summary>
		public void InitSystem(RoleSyncData data) //初始化所有任务
		{			
			this._questAllDict.Clear();
            // Extra quests are relabelled Common before the packages are read, so they are stored
            // and counted as main-line quests.
            this.UpdateArchiveQuestToMainQuest(data);			
			for (short i = 0; i < data.m_stQuest.m_stQuestData_arraylen; i++) {
                this.UpdateQuestPkg(data.m_stQuest.m_stQuestData[i]);
            }
			this._questOverSet.Clear();			
			for (short i = 0; i < data.m_stQuest.m_stQuestOverList_arraylen; i++) {
                this._questOverSet.Add(data.m_stQuest.m_stQuestOverList[i]);
            }			
			// Filters the new quests by time and recomputes the over counts; CheckQuestOver may
			// fire QuestOverChangedEvent here as well as at the end.
			this.Update();
            if (GameLayer.RoleSystem.GetDailyChangeFlag(ECommonFlag.QUEST_DAILYCHANGE) > 0) {
                this.FireQuestChangedEvent();
            }
			_signIn.allSignNum                              = data.m_stSignIn.m_nSignAllNum                                                     ;
            _signIn.daySignNum                              = data.m_stSignIn.m_nSignDayNum                                                     ;
            _signIn.monthSignNum                            = data.m_stSignIn.m_nSignMonthNum                                                   ;
            _signIn.curSignMonth                            = data.m_stSignIn.m_nCurSignMonth                                                   ;
            _signIn.nextSignTime                            = data.m_stSignIn.m_nNextSignTime                                                   ;
            // The sign-in window is redrawn only if it exists and is active in the hierarchy;
            // OnSyncSignIn redraws whenever an instance exists.
            if (SignInUI.Instance != null && SignInUI.Instance.gameObject.activeInHierarchy) {
                  SignInUI.Instance.reShow();
            }
            this.FireQuestOverChangedEvent();
		}

		public Assets.GameLogic.Data.SignInData GetSignInData(int id) {
            return this._SignInData.GetData(id) as Assets.GameLogic.Data.SignInData;
        }

		public Assets.GameLogic.Data.QuestData GetQuestData(int questID)
		{
            return this._QuestData.GetData(questID) as Assets.GameLogic.Data.QuestData;          
		}

        /// <summary>
        /// Builds a new dictionary from the currently visible quests only, so quests outside their
        /// run window are never returned even if they are accepted.
        /// </summary>
        public Dictionary<int, RoleQuest> GetQuestByAttr(int attrId)
        {
            Dictionary<int, RoleQuest> temp = new Dictionary<int,RoleQuest>();
            foreach (var data in _questCurDict.Values) {
                if (data.questAttr == attrId) {
                    temp.Add(data.questID, data);
                }
            }
			return temp;
        }

		/// <summary>
		/// Requests a full quest snapshot; the reply goes to OnSyncQuests, and the optional handler
		/// is handed to the command system alongside it.
		/// </summary>
		public void RequestQuests(OnCmdComplete handler = null)
        {
			CMD_SYNC_QUESTCS cs = new CMD_SYNC_QUESTCS();
            cs.Cmd = command.CMD_SYNC_QUEST;
            GameLayer.NetCmdSystem.ExcuteCmd(cs, this.OnSyncQuests, handler, 1.0f);
        }

        public void RequestQuestReward(int questId, OnCmdComplete handler)
        {
            CMD_QUEST_AWARDCS cs = new CMD_QUEST_AWARDCS();
            cs.Cmd = command.CMD_QUEST_AWARD;
            cs.m_questID = questId;
			// Wraps the normal reply handling so that guide 20 is finished when its configured
			// quest is the one being rewarded.
			GameLayer.NetCmdSystem.ExcuteCmd(cs, (CProto.PackSC pack)=>{
				GuideBaseData data = GameLayer.GuideSystem.GetGuideBaseData(20);
				if(data.questId == questId){
					GameLayer.GuideSystem.FinishGuiding(20,true);
				}
				onRequestQuestReward(pack);
			}, handler, 1.0f);
			_questIdForTD = questId;
        }

        /// <summary>
        /// The server returns the finished quest id in m_result, and 0 signals failure. On success
        /// only Common quests are dropped from _questAllDict, so a rewarded Daily quest stays
        /// stored with whatever state the server sends next.
        /// </summary>
        private void onRequestQuestReward(CProto.PackSC pack)
        {
            CMD_QUEST_AWARDSC sc = pack.scCMD_QUEST_AWARD;
            int finshQuestID = sc.m_result;
            if (finshQuestID == 0) {//奖励任务失败
            }
            else{
                if (this.GetQuestData(finshQuestID).attr == (int)EQuestAttr.Common) {//主线任务
                    _questAllDict.Remove(finshQuestID);
                }
            }
            // Update and the change event run even on failure, so views refresh either way.
            this.Update();
            this.FireQuestChangedEvent();
            
            // Begin and complete are reported back to back under the key "quest_" plus the
            // requested id, e.g. "quest_1203".
            PlatformMonitorTool.OnBegin("quest_" + _questIdForTD.ToString());
			PlatformMonitorTool.OnCompleted("quest_" + _questIdForTD.ToString());
        }

		/// <summary>
		/// Handles a full snapshot: it clears both stores, reloads them and fires QuestChangedEvent
		/// unconditionally, unlike InitSystem.
		/// </summary>
		private void OnSyncQuests(CProto.PackSC pack)
        {
            CProto.CMD_SYNC_QUESTSC sc = pack.scCMD_SYNC_QUEST;
            _questAllDict.Clear();
            UpdateArchiveQuestToMainQuest(sc);
            for (short i = 0; i < sc.m_stQuestData_arraylen; i++)
            {
                this.UpdateQuestPkg(sc.m_stQuestData[i]);
            }
            _questOverSet.Clear();
            for (short i = 0; i < sc.m_stQuestOverList_arraylen; i++)
            {
                this._questOverSet.Add(sc.m_stQuestOverList[i]);
            }
            this.Update();
            this.FireQuestChangedEvent();
        }

		/// <summary>
		/// Handles a server push: changed packages are merged into _questAllDict without clearing
		/// it, so quests absent from the push keep their previous state, while the over list is
		/// replaced entirely.
		/// </summary>
		private void OnQuestsChange(CProto.PackSC pack)
		{
			CProto.CMD_QUEST_CHANGESC sc = pack.scCMD_QUEST_CHANGE;
			for (short i = 0; i < sc.m_stQuestData_arraylen; i++)
			{
				this.UpdateQuestPkg(sc.m_stQuestData[i]);
			}
			this._questOverSet.Clear();
			for (short i = 0; i < sc.m_stQuestOverList_arraylen; i++)
			{
				this._questOverSet.Add(sc.m_stQuestOverList[i]);
			}
			
			// Rebuilds _questCurDict and recomputes the over counts so newly added quests appear at once.
			this.Update();
        
			this.FireQuestChangedEvent();
		}

        /// <summary>
        /// Both sign-in requests use the same command and reply handler and differ only in
        /// m_signType: 1 here, 0 in SyncSignIn.
        /// </summary>
        public void RequestSignIn(OnCmdComplete handler)
        {
            CProto.CMD_SIGN_INCS cs = new CProto.CMD_SIGN_INCS();
            cs.Cmd = command.CMD_SIGN_IN;
            cs.m_signType = 1;
            GameLayer.NetCmdSystem.ExcuteCmd(cs, this.OnSyncSignIn, handler, 1.0f);
        }

        public void SyncSignIn()
        {
            CProto.CMD_SIGN_INCS cs = new CProto.CMD_SIGN_INCS();
            cs.Cmd = command.CMD_SIGN_IN;
            cs.m_signType = 0;
            GameLayer.NetCmdSystem.ExcuteCmd(cs, this.OnSyncSignIn, null, 1.0f);
        }

        /// <summary>
        /// Copies the five sign-in counters from the reply and fires QuestOverChangedEvent, the
        /// same event InitSystem fires after setting sign-in data.
        /// </summary>
        private void OnSyncSignIn(PackSC pack)
        {
            CProto.CMD_SIGN_INSC sc = pack.scCMD_SIGN_IN;
            _signIn.allSignNum                      = sc.m_nSignAllNum;
            _signIn.daySignNum                      = sc.m_nSignDayNum;
            _signIn.monthSignNum                    = sc.m_nSignMonthNum;
            _signIn.curSignMonth                    = sc.m_nCurSignMonth;
            _signIn.nextSignTime                    = sc.m_nNextSignTime;
            if (SignInUI.Instance != null) {
                SignInUI.Instance.reShow();
            }
            FireQuestOverChangedEvent();
        }

		// 把限时任务转到主线任务里
		private void UpdateArchiveQuestToMainQuest(RoleSyncData data)
		{			
			QuestSyncData questData = data.m_stQuest;
			foreach (QuestCliInfo cliInfo in questData.m_stQuestData)
			{
				if (cliInfo.m_questAttr == (short)EQuestAttr.Extra)
				{
					cliInfo.m_questAttr = (short)EQuestAttr.Common;
				}
			}
		}        
		// 把限时任务转到主线任务里
		private void UpdateArchiveQuestToMainQuest(CProto.CMD_SYNC_QUESTSC sc)
		{			
			foreach (QuestCliInfo cliInfo in sc.m_stQuestData)
			{
				if (cliInfo.m_questAttr == (short)EQuestAttr.Extra)
				{
					cliInfo.m_questAttr = (short)EQuestAttr.Common;
				}
			}
		}
		/// <summary>
		/// Merges one server package into _questAllDict. Packages with m_questEnabled equal to 1
		/// are skipped entirely. An existing entry is updated in place, and a new one is stored
		/// only if Reset() leaves it with non-null questData.
		/// </summary>
		private void UpdateQuestPkg(QuestCliInfo quest)
		{
			int id = quest.m_nId;
			RoleQuest roleQuest = null;			
			if (quest.m_questEnabled == 1)
			{
				return;
			}			
			//转化限时任务到主线
			if (quest.m_questAttr == (short)EQuestAttr.Extra) {
				quest.m_questAttr = (short)EQuestAttr.Common;
			}
			// Stored entries are updated in place, so RoleQuest references already held elsewhere,
			// such as in _questCurDict, see the new values.
			bool bRet = this._questAllDict.TryGetValue(id, out roleQuest);
			if (!bRet)//未收到此任务消息（未接此任务）
			{
				roleQuest = new RoleQuest();//新增
				roleQuest.questID = id;
				roleQuest.questAttr = quest.m_questAttr;
				roleQuest.questRecord = quest.m_nRecord;
				roleQuest.questStat = quest.m_nStat;            
				roleQuest.Reset();
				if (roleQuest.questData != null)
				{
					this._questAllDict.Add(id, roleQuest);
				}
			}
			else
			{
				roleQuest.questID = id;
				roleQuest.questAttr = quest.m_questAttr;
				roleQuest.questRecord = quest.m_nRecord;
				roleQuest.questStat = quest.m_nStat;
				roleQuest.Reset();
			}
		}

		/// <summary>
		/// Counts Over quests whose reward window contains server time, split into Common and
		/// Daily; quests with any other attr are ignored. The event fires only when either count
		/// differs from the stored one, e.g. going from 2/0 to 2/1 fires and 2/0 to 2/0 does not.
		/// </summary>
		private void CheckQuestOver()
        {
            int commonOver = 0, dailyOver = 0;
            DateTime now = DateTime.Now;
            // Server time is approximated as the local clock plus the offset kept by RoleSystem.
            DateTime serverTime = now.AddSeconds(GameLayer.RoleSystem.timeSpanServer.TotalSeconds);
			foreach (var iter in _questCurDict.Values)
            {
                if (iter.questStat == (int)EQuestStat.Over) {
                    if (iter.questAttr == (int)EQuestAttr.Common) {
                        // Times are compared as "HH-mm-ss" strings. Zero-padded 24-hour text sorts
                        // in clock order, so "09-30-00" falls inside "09-00-00".."10-00-00", with
                        // both ends inclusive. Config times must therefore use the same format.
                        if (serverTime.ToString("HH-mm-ss").CompareTo(iter.questData.rewardBegTime) >= 0 && serverTime.ToString("HH-mm-ss").CompareTo(iter.questData.rewardEndTime) <= 0) {
                            commonOver++;
                        }
                    }
                    else if(iter.questAttr == (int)EQuestAttr.Daily)
                    {
                        if (serverTime.ToString("HH-mm-ss").CompareTo(iter.questData.rewardBegTime) >= 0 && serverTime.ToString("HH-mm-ss").CompareTo(iter.questData.rewardEndTime) <= 0)
                        {
                            dailyOver++;
                        }
                    }
                }
            }
			if (commonOver != _commonQuestOver || dailyOver != _dailyQuestOver)
            {
                _commonQuestOver = commonOver;
                _dailyQuestOver = dailyOver;
                this.FireQuestOverChangedEvent();
            }
        }

        private void FireQuestOverChangedEvent()
        {
            if (QuestOverChangedEvent != null) {
                QuestOverChangedEvent();
            }
        }

        private void FireQuestChangedEvent()
        {
            if (QuestChangedEvent != null) {
                QuestChangedEvent();
            }
        }

        /// <summary>
        /// Rebuilds the visible set from _questAllDict using the local clock against each quest's
        /// run window, with the same inclusive string comparison as CheckQuestOver, and then
        /// recomputes the over counts.
        /// </summary>
        private void Update()
        {
            DateTime now = DateTime.Now;
            _questCurDict.Clear();
            foreach (RoleQuest data in _questAllDict.Values)
            {
                if (data != null && now.ToString("HH-mm-ss").CompareTo(data.questData.runBegTime) >= 0 && now.ToString("HH-mm-ss").CompareTo(data.questData.runEndTime) <= 0)
                {
                    this._questCurDict.Add(data.questID, data);
                }
            }
			CheckQuestOver();
        }

        /// <summary>
        /// Resolution order: a stored quest returns its own questStat, an id only in the over set
        /// returns Complate, and anything else returns None.
        /// </summary>
        public int GetQuestStat(int questID)
        {
            RoleQuest questData = null;
            bool bRet = _questAllDict.TryGetValue(questID, out questData);
            if (bRet)
            {
                return questData.questStat;
            }
            else
            {
                bool bContain = _questOverSet.Contains(questID);
                if (bContain)
                {
                    return (int)EQuestStat.Complate;
                }
                else
                {
                    return (int)EQuestStat.None;
                }
            }
        }

		/// <summary>
		/// Used when the day rolls over: it does a full quest resync and passes a completion
		/// handler that releases the daily flag and re-syncs sign-in.
		/// </summary>
		public void QuestDailyChange()
		{
			RequestQuests(()=>{
				GameLayer.RoleSystem.ReleaseDailyChangeFlag(ECommonFlag.QUEST_DAILYCHANGE);
				SyncSignIn();
				});
		}

        private void FireQuestEvent()
        {
           this.FireQuestChangedEvent();
            this.FireQuestOverChangedEvent();
        }

		/// <summary>
		/// On connect or reconnect the quest state is refetched and both events are fired. Quest
		/// lookup and reward errors are first shown to the user and then trigger the same resync;
		/// the two checks are independent ifs.
		/// </summary>
		public void ErrorDispatcher( command cmd , ErrorCodeDef.CONSTANT errorCode )
		{
			if (errorCode == ErrorCodeDef.CONSTANT.GAME_NETCONNECT || errorCode == ErrorCodeDef.CONSTANT.GAME_RECONNECT)
			{
				this.RequestQuests(()=>{
					this.FireQuestEvent();
				});
			}
			if (errorCode == ErrorCodeDef.CONSTANT.ERROR_QUEST_FIND_ERR || errorCode == ErrorCodeDef.CONSTANT.ERROR_QUEST_REWARD_ERR)
			{
				UIManager.ShowCmdError(cmd,errorCode);
				this.RequestQuests(()=>{
					this.FireQuestEvent();
				});
			}
		}
	}
}
