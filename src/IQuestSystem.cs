/*
 * Disposable contract for quests and sign-in: InitSystem seeds it from RoleSyncData, lookups
 * return quest and sign-in rows and status, requests go to the server with OnCmdComplete
 * callbacks, and two events signal quest and completion-count changes.
 */
using System;
using CProto;
using Assets.GameLogic.Data;
using Assets.Core.DataManager;
using System.Collections.Generic;

public interface IQuestSystem : IDisposable {
    
    Action QuestChangedEvent { set; get; }
    int questOverNum { get; }
   
    SignInInfo singIn { get; }
    int CommonQuestOver { get; }
    int DailyQuestOver { get; }
    Action QuestOverChangedEvent { set; get; }

    void InitSystem(RoleSyncData data);


    Dictionary<int, RoleQuest> GetQuestByAttr(int attrId);

   
    QuestData GetQuestData(int questID);


    SignInData GetSignInData(int id);

    int GetQuestStat(int questID);

    void RequestQuests(OnCmdComplete handler = null);

    void SyncSignIn();

    void RequestQuestReward(int questId, OnCmdComplete handler);

    void RequestSignIn(OnCmdComplete handler);

    void QuestDailyChange();
}
