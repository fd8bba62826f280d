/*
 * Keeps the client's view of the player's corps. The constructor loads static join-condition,
 * battle-area and battle-point tables. The server's corps snapshot is cached in currentCorps, and
 * gating checks and derived battle state are exposed from it. Request methods build CProto command
 * messages and send them through GameLayer.NetCmdSystem.ExcuteCmd, passing along the caller's
 * OnCmdComplete handler; the response callbacks update currentCorps and then raise Action events
 * for listeners. A CMD_CORPS_INFO_CHANGE push is routed by its change flag to the matching
 * refetch, and _lastPost holds the previous position so join-agree, kick-out and reject events
 * fire only on transitions. Most members read currentCorps or battleFightData directly, so they
 * need a completed all-info fetch first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using Battle.Data;
using Assets.Core.Helper;
using CProto;
using Assets.Core.Crc32;


namespace _corps
{
    /// <summary>
    /// Registers itself with the error display system in the constructor, so ErrorDispatcher below
    /// receives error codes for failed commands.
    /// </summary>
    public class CorpsSystem : IDisposable, ICorpsSystem, _ErrorDispatcher.IErrorDispatcher
    {
        private IDictionary<int, CorpsData> _corpsDatas = new Dictionary<int, CorpsData>();
        /// <summary>
        /// Static config tables keyed by id, each filled once by Load in the constructor and
        /// read-only afterwards.
        /// </summary>
        private DataManager<CorpsJoinCondData> _corpsJoinCondDatas = new DataManager<CorpsJoinCondData>();
        private DataManager<CorpsBattleAreaData> _corpsBattleAreaDatas = new DataManager<CorpsBattleAreaData>();
        private DataManager<Assets.GameLogic.Data.CorpsBattlePointData> _corpsBattlePointDatas = new DataManager<Assets.GameLogic.Data.CorpsBattlePointData>();
        /// <summary>
        /// Maps each battle-area id to the point rows whose areaId equals it; built once by
        /// InitAreaData after both tables are loaded.
        /// </summary>
        private Dictionary<int, List<Assets.GameLogic.Data.CorpsBattlePointData>> _areaBattlePointDic = new Dictionary<int, List<Assets.GameLogic.Data.CorpsBattlePointData>>();
        /// <summary>
        /// Position seen after the last handled transition; OnCorpsInfoChange compares it with the
        /// new corpsPost to decide which event to raise.
        /// </summary>
        private int _lastPost = 0;
        /// <summary>
        /// Snapshot of the join-condition table values; GetCorpsJoinCons hands out this same list
        /// instance, so a caller that changes it changes it for every caller.
        /// </summary>
        private List<CorpsJoinCondData> _corpsJoinCondList;

        /// <summary>
        /// UI-facing notifications; each is raised by a matching Fire method that skips it when no
        /// listener is attached.
        /// </summary>
        public Action corpsBelongChangeEvent { get; set; }
        public Action corpsBaseChangeEvent { get; set; }
        public Action corpsMemberChangeEvent { get; set; }
        public Action corpsBattleChangeEvent { get; set; }
        public Action corpsChatChangeEvent { get; set; }
        public Action corpsJoinAgreeEvent { get; set; }
        public Action corpsKickOutEvent { get; set; }
        public Action corpsJoinRejectEvent { get; set; }
        public Action corpsBattleOpenEvent { get; set; }
        public Action corpsAllChangeEvent { get; set; }
        /// <summary>
        /// True when the role's leaderShip is at least the GlobalConf value read with
        /// ITEM_TYPE_CRYSTAL as key; when false it also pops a confirm box, so reading this
        /// property has a visible side effect.
        /// </summary>
        public bool CorpsEnterLevelLimit
        {
			get { 
				int ct = GlobalConf.GetValue (CONSTANT.ITEM_TYPE_CRYSTAL);
				bool result = GameLayer.RoleSystem.leaderShip >= ct;

				if (!result) {
					UIManager.ShowConfirmBox(Localization.Format("warning_corps_enter_level_limit", ct));
				}
				return result;
			}
        }
        /// <summary>
        /// Same gate as CorpsEnterLevelLimit but keyed by ITEM_TYPE_ACTIONPOINT; the return repeats
        /// the comparison and yields the same value as result.
        /// </summary>
        public bool CorpsBattleOpenLevelLimit
        {
            get
            {
				int ap = GlobalConf.GetValue (CONSTANT.ITEM_TYPE_ACTIONPOINT);

				bool result = GameLayer.RoleSystem.leaderShip >= ap;

				if (!result) {
					UIManager.ShowConfirmBox (Localization.Format ("warning_corps_battleopen_level_limit", ap));
				}

				return GameLayer.RoleSystem.leaderShip >= ap;
            }
        }
        /// <summary>
        /// Plain leaderShip comparison against the MAX_RESOURCE_LEVEL_NUM config value, with no
        /// dialog on failure.
        /// </summary>
        public bool CorpsIconLevelLimit
        { 
            get 
            {
				return GameLayer.RoleSystem.leaderShip >= GlobalConf.GetValue (CONSTANT.MAX_RESOURCE_LEVEL_NUM);
            }
        }
        /// <summary>
        /// Yields 0 when there is no snapshot, which is also the value currentCorps = null produces
        /// for the comparisons in OnCorpsInfoChange.
        /// </summary>
        public int corpsPost { get { return currentCorps == null ? 0 : currentCorps.corpsPost; } }

        /// <summary>
        /// True only while a position-change request with the OBJMERCENARY affair is waiting for
        /// its response; it keeps a leave caused by the player's own request from raising the
        /// join-reject event.
        /// </summary>
        private bool cancelBySelf = false;

        public List<CProto.CorpsSortlistData> corpsRankList { get;  private set; }
        public List<CProto.CorpsSearchData> corpsSearchList { get; private set; }
        public CorpsData currentCorps { get; private set; }
        /// <summary>
        /// The role may challenge only while the battle is running, its last fight and its join
        /// time both precede the battle's begin time, and no history row names it as challenger.
        /// Example: begin 1000, last fight 900, joined 800, no history row gives true; a last fight
        /// at 1200 gives false.
        /// </summary>
        public bool challengeAvailable
        {
            get
            {   
                bool showOpenArea = false;
                if (corpsBattleStart)
                {
                    // The member row is used without a null check, so the current role must be in
                    // currentCorps' member list whenever the battle is running.
                    CorpsMembersData curMemInfo = currentCorps.GetMeminfoById(GameLayer.RoleSystem.guid);
                    showOpenArea = (curMemInfo.m_nLastFightTime < currentCorps.corpsBattleAreaData.m_nBeginTIme)
                        && (curMemInfo.m_nJoinTime < currentCorps.corpsBattleAreaData.m_nBeginTIme);
                }


                bool personResult = false;
                //有没有挑战过
                if (showOpenArea)
                {
                    
                    // Find yields null when no history row names this role's guid as challenger,
                    // and that null is what counts as not having challenged.
                    personResult = currentCorps.corpsBattleHisDataList.Find(his => his.m_szChallenger.m_nGUID == GameLayer.RoleSystem.guid) == null;
                }

                return (corpsBattleStart && showOpenArea && personResult);
                             
            }
        }

        /// <summary>
        /// Reads the cd column of the static row for curBattlePointId, giving 0 when that id has no
        /// row.
        /// </summary>
        public int pointFightDuration
        {
            get
            {
                var curData = GetCorpsBattlePointDataById(curBattlePointId);
                return curData != null ? curData.cd : 0;
            }
        }


        /// <summary>
        /// Server-side fight info for the open battle; null without a snapshot, in which case
        /// openAreaId and corpsBattleStart cannot be read.
        /// </summary>
        public CorpsBattleFightData battleFightData { get { return currentCorps != null ?  currentCorps.corpsBattleAreaData : null; } }
        /// <summary>
        /// Static area row for the area the server reports as open; null when that id is missing
        /// from the table.
        /// </summary>
        public CorpsBattleAreaData curBattleAreaData 
        { 
            get
            {
                return GetBattleAreaDataById(openAreaId);
            }
        }
        /// <summary>
        /// Selected point id, set by OnCorpsBattleStart and CheckBadBattle and read by
        /// OnCorpsFightChange, OnCorpsBattlePrepare and pointFightDuration, so it must be set
        /// before those run.
        /// </summary>
        public int curBattlePointId { get; set; }
        /// <summary>
        /// Live server state of the selected point, found by id in the snapshot's point list; null
        /// with no snapshot or no matching point.
        /// </summary>
        public CProto.CorpsBattlePointData curBattlePointData
        {
            get
            {
                return currentCorps != null ? currentCorps.corpsBattlePointList.Find(point => point.m_nPointId == curBattlePointId) : null;
            }
        }
        /// <summary>
        /// Decodes the name bytes from the base data; needs a snapshot with base data present.
        /// </summary>
        public string corpsName
        {
            get
            {
                return DRAVEVANHelper.ConvertToString(currentCorps.corpsBaseData.m_szCorpsName);
            }
        }
        /// <summary>
        /// belongCorps and obtainCorps split positions at REQMEMBER: values up to it count as
        /// belonging, values above it as obtained. The two are never true together, and both are
        /// false with no snapshot.
        /// </summary>
        public bool belongCorps
        {
            get
            {
                return currentCorps != null && corpsPost <= (int)CORPS_POS.REQMEMBER;
            }
        }
        public bool obtainCorps
        {
            get
            {
                return currentCorps != null && corpsPost > (int)CORPS_POS.REQMEMBER;
            }
        }
        /// <summary>
        /// Remaining battle time is the server end time converted by GetTimeByTimeZone minus local
        /// now shifted by the role's server time offset. Example: end 20:00:00 and shifted now
        /// 19:59:30 leaves 30 seconds, so this is true; one second past the end it turns false.
        /// </summary>
        public bool corpsBattleStart
        {
            get
            {
                return (Assets.Core.Helper.DRAVEVANHelper.GetTimeByTimeZone(battleFightData.m_nEndTIme) - DateTime.Now.AddSeconds(GameLayer.RoleSystem.timeSpanServer.TotalSeconds)).TotalSeconds > 0;
            }

        }
        /// <summary>
        /// Needs battleFightData, so it needs a snapshot.
        /// </summary>
        public int openAreaId  {  get { return battleFightData.m_nAreaId; } }
        public Dictionary<int, List<Assets.GameLogic.Data.CorpsBattlePointData>> AreaBattlePointDic
        {
            get
            {
                return _areaBattlePointDic;
            }
        }

        /// <summary>
        /// Registers for errors and the info-change push first, then loads the three tables. The
        /// join list and the area index are built only after the loads, because both read the
        /// loaded data.
        /// </summary>
        public CorpsSystem()
        {
            GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);
            GameLayer.NetCmdSystem.RegisterOneSideMsg(command.CMD_CORPS_INFO_CHANGE, OnCorpsInfoChange);

            _corpsJoinCondDatas.Load("Data/CorpsJoinCondData");
            _corpsBattleAreaDatas.Load("Data/CorpsBattleAreaData");
            _corpsBattlePointDatas.Load("Data/CorpsBattlePointData");

            corpsRankList = new List<CorpsSortlistData>();

			_corpsJoinCondList = new List<CorpsJoinCondData>(_corpsJoinCondDatas.Data.Values);
            InitAreaData();
        }

        /// <summary>
        /// For each area, scans every point row and keeps those with a matching areaId. Points
        /// whose areaId matches no area are left out, and an area with no points still gets an
        /// empty list.
        /// </summary>
        void InitAreaData()
        {
            foreach (int areaId in _corpsBattleAreaDatas.Data.Keys)
            {
                List<Assets.GameLogic.Data.CorpsBattlePointData> areaPointList = new List<Assets.GameLogic.Data.CorpsBattlePointData>();
                foreach (var pointData in _corpsBattlePointDatas.Data.Values)
                {
                    if (pointData.areaId == areaId)
                    {
                        areaPointList.Add(pointData);
                    }
                }

                // Area ids come from a dictionary's keys, so they are unique and Add never meets a
                // duplicate here.
                _areaBattlePointDic.Add(areaId, areaPointList);
            }
        }

        /// <summary>
        /// Returns null for an unknown area id rather than throwing.
        /// </summary>
        public CorpsBattleAreaData GetBattleAreaDataById(int areaId)
        {
            if (_corpsBattleAreaDatas.Data.ContainsKey(areaId))
            {
                return _corpsBattleAreaDatas.Data[areaId] as CorpsBattleAreaData;
            }

            return null;
        }
            
        /// <summary>
        /// For an unknown area this logs an error and returns null; a known area with no points
        /// returns an empty list, so callers must handle both.
        /// </summary>
        public List<Assets.GameLogic.Data.CorpsBattlePointData> GetCorpsBattlePointDatasByAreaId(int areaId)
        {
            if (_areaBattlePointDic.ContainsKey(areaId))
            {
                return _areaBattlePointDic[areaId];
            }
            else
            {
                Debug.LogError("the battle area has not contains the key:" + areaId);
                return null;
            }
        }

        public List<CorpsJoinCondData> GetCorpsJoinCons()
        {
            return _corpsJoinCondList;
        }

        /// <summary>
        /// Server push that names which part of the corps changed. Each flag triggers a refetch of
        /// that part, and the belong and member branches also compare positions to raise transition
        /// events.
        /// </summary>
        void OnCorpsInfoChange(PackSC pack)
        {
            CMD_CORPS_INFO_CHANGESC data = pack.scCMD_CORPS_INFO_CHANGE;
            if (data.m_nChangeFlag == (int)CORPS_CHANGE_FLAG.BELONGTO)
            {
                Debug.LogWarning("CORPS_INFO_CHANGE_BELONG");
                // An empty corps name means the role no longer belongs to any corps.
                if (data.m_szCorpsName_arraylen == 0)
                {//离开兵团
                    GameLayer.RoleSystem.corpsName = string.Empty;
                    // With currentCorps cleared, corpsPost reads 0, so the checks below see a
                    // change whenever the previous position was nonzero.
                    currentCorps = null;

                    FireCorpsBelongEvent();
                    // A member or higher who is removed gets the kick-out event. Someone at
                    // request level or lower who did not cancel on their own gets the reject
                    // event. Example: _lastPost at REQMEMBER with cancelBySelf false raises the
                    // reject event.
                    if (_lastPost != corpsPost && _lastPost >= (int)CORPS_POS.MEMBER)
                    {
                        FireCorpsKickOutEvent();
                    }
                    if (_lastPost != corpsPost && _lastPost <= (int)CORPS_POS.REQMEMBER && !cancelBySelf)
                    {
                        FireJoinRejectEvent();
                    }
                    _lastPost = corpsPost;
                }
                else
                {
                    // The role's corps name must be set before GetCorpsAllInfo, which returns
                    // without sending when that name is empty.
                    GameLayer.RoleSystem.corpsName = DRAVEVANHelper.ConvertToString(data.m_szCorpsName);
                    GetCorpsAllInfo(delegate()
                        {
                            if (_lastPost != corpsPost)
                            {
                                // Both branches raise join-agree exactly when the new position is
                                // MEMBER, so any change into MEMBER fires it. Other changes, such
                                // as MEMBER to a higher post, only update _lastPost.
                                if (_lastPost == (int)CORPS_POS.NONE)
                                {
                                    if (corpsPost == (int)CORPS_POS.MEMBER)
                                    {
                                        FireCorpsJoinAgreeEvent();
                                    }
                                }
                                else if (corpsPost == (int)CORPS_POS.MEMBER)
                                {
                                    FireCorpsJoinAgreeEvent();
                                }
                                _lastPost = corpsPost;
                            }
                        });
                }
            }
            else if (data.m_nChangeFlag == (int)CORPS_CHANGE_FLAG.BASE)
            {
                Debug.LogWarning("CORPS_INFO_CHANGE_BASE");
                GetCorpsBaseInfo();
            }
            else if (data.m_nChangeFlag == (int)CORPS_CHANGE_FLAG.MEMBER)
            {
                Debug.LogWarning("CORPS_INFO_CHANGE_MEMBER");
                // Here join-agree fires only for a move from REQMEMBER or NONE to MEMBER, and
                // _lastPost is updated only in that case.
                GetCorpsMemberInfo(delegate()
                    {
                        if ((_lastPost == (int)CORPS_POS.REQMEMBER || _lastPost == (int)CORPS_POS.NONE) 
                            && corpsPost == (int)CORPS_POS.MEMBER)
                        {
                            FireCorpsJoinAgreeEvent();
                            _lastPost = corpsPost;
                        }
                    });

            }
            else if (data.m_nChangeFlag == (int)CORPS_CHANGE_FLAG.BATTLE)
            {
                Debug.LogWarning("CORPS_INFO_CHANGE_BATTLE");
                GetCorpsBattleInfo();
            }
            else if (data.m_nChangeFlag == (int)CORPS_CHANGE_FLAG.ALLINFO)
            {
                Debug.LogWarning("CORPS_INFO_CHANGE_ALL");
                GetCorpsAllInfo();
            }
            else if (data.m_nChangeFlag == (int)CORPS_CHANGE_FLAG.CHAT)
            {
                Debug.LogWarning("CORPS_INFO_CHANGE_CHAT");
                // A chat change refreshes the whole snapshot, and the chat event is raised from
                // the completion handler rather than from the response callback.
                GetCorpsAllInfo(delegate()
                    {
                        if (corpsChatChangeEvent != null)
                        {
                            corpsChatChangeEvent();
                        }
                    });
            }
            else if (data.m_nChangeFlag == (int)CORPS_CHANGE_FLAG.OPENNOW_ALLINFO)
            {
                // Battle opening is handled as a full refresh, like ALLINFO.
                Debug.LogWarning("CORPS_INFO_BATTLE_OPEN");
                GetCorpsAllInfo();
            }

        }

        #region INTERFACE

        public void Dispose()
        {
        }


        /// <summary>
        /// Chat messages are reinitialised before any listener runs; then the all, base, member and
        /// battle events fire in that order.
        /// </summary>
        private void FireAllCorpsEvent()
        {
            GameLayer.ChatSystem.InitChatMsg();
            FireAllInfoChangeEvent();
            FireCorpsBaseChangeEvent();
            FireCorpsMemberChangeEvent();
            FireCorpsBattleChangeEvent();
        }

        private void FireAllInfoChangeEvent()
        {
            if (corpsAllChangeEvent != null)
            {
                corpsAllChangeEvent();
            }
        }

        /// <summary>
        /// The sync data argument is not read. A fetch happens only when the role already has a
        /// corps name; afterwards a leftover battle is resolved and _lastPost is seeded, so later
        /// pushes compare against the login-time position.
        /// </summary>
        public void InitSystem(CProto.RoleSyncData data)
        {
            if (!string.IsNullOrEmpty(GameLayer.RoleSystem.corpsName))
            {
                GetCorpsAllInfo(delegate()
                    {
                        CheckBadBattle();
                        _lastPost = corpsPost;
                    }); 
            }
        }

        //如果自己有战斗显示异常，说明退出了游戏，则默认战斗失败
        private void CheckBadBattle()
        {
            // Looks for a point where this role is the challenger; the loss is reported only if
            // that point is still OCCUPYING and a battle context remains in BattleSystem.
            var point = currentCorps.corpsBattlePointList.Find(p => p.m_szChallenger.m_nGUID == GameLayer.RoleSystem.guid);
            if (point != null && point.m_nPointStat == (int)CORPS_POINT.OCCUPYING && GameLayer.BattleSystem.battleContext!= null)
            {
                // Builds a losing verify request: win 0, level 0, battle type 9 and a zero-filled
                // battle data block of 2048 bytes.
                VerifyBattleRequest request = new VerifyBattleRequest();
                request.m_bWin = 0;
                request.m_nLevel = 0;
                request.m_bBattleType = 9;
				request.m_szBattleData_arraylen = 2048;
                request.m_szBattleData = new byte[request.m_szBattleData_arraylen];

                var battleResult = GameLayer.BattleSystem.battleContext;
                var fightingList = battleResult.fightingOnstageList;
				// Mercenaries are the sync data of the units still on stage in the leftover battle
				// context, in list order.
				request.m_mercenaries_arraylen = (short)fightingList.Count;
				request.m_mercenaries = new MercenarySyncData[request.m_mercenaries_arraylen];
				for (int i = 0; i < fightingList.Count; i ++) {
					request.m_mercenaries [i] = fightingList [i].data.SyncData;
				}

                // Record layout: byte 0 is the win flag, bytes 1 to 4 the level, then 4 bytes for
                // each role attribute of each mercenary, then the battle data bytes. Example: 2
                // mercenaries with 10 attributes each end at offset 85, and the 2048 data bytes
                // take it to 2133.
                byte[] battleRecordClient = new byte[60252];

                uint tmpOffset = 0;
                battleRecordClient[0] = request.m_bWin;

                tmpOffset = 1;

                Byte[] buffer = System.BitConverter.GetBytes(request.m_nLevel);
                buffer.CopyTo(battleRecordClient, tmpOffset);
                tmpOffset += 4; 

				for (uint i = 0; i < request.m_mercenaries_arraylen; i++) {

					for (uint j = 0; j < request.m_mercenaries [i].m_awRoleAttr_arraylen; j++) {
						byte[] values = System.BitConverter.GetBytes(request.m_mercenaries [i].m_awRoleAttr [j]);
						values.CopyTo (battleRecordClient, tmpOffset);
						tmpOffset += 4;
					}
				}

	            for (uint i = 0; i < request.m_szBattleData_arraylen; i++)
	            {
	                battleRecordClient[tmpOffset++] = request.m_szBattleData[i];
	            }

                // CRC-32 seeded with 0 over only the first tmpOffset bytes, so the unused tail of
                // the buffer does not affect the checksum.
                request.m_Crc32Chk = CRC.crc32(0, battleRecordClient, tmpOffset);

                // curBattlePointId must be set first, because OnCorpsFightChange reads it. Passing
                // isOver 1 makes that call pack and retain the battle context, and the null
                // handler means no caller callback runs.
                curBattlePointId = point.m_nPointId;
                OnCorpsFightChange(request, point.m_szEnemyInfo, null, 1);
            }
        }

        #endregion

        #region NET MSG

        /// <summary>
        /// After the create response, the caller's handler runs directly if the role is not in a
        /// corps. If it is in one, base info is fetched first so the handler sees fresh base data.
        /// hander is invoked without a null check.
        /// </summary>
        public void CreateCorps(int corpsIconId, CONSTANT joinCon, int joinLimit,
                                string corpsName, string corpsDesc, OnCmdComplete hander)
        {
            CMD_CORPS_CREATECS msg = new CMD_CORPS_CREATECS();
            msg.Cmd = command.CMD_CORPS_CREATE;
            msg.m_uCorpsIconID = (uint)corpsIconId;
            msg.m_nJoinCond = (int)joinCon;
            msg.m_nJoinLimit = joinLimit;
            msg.m_szCorpsName = DRAVEVANHelper.ConvertToBytes(corpsName);
            msg.m_szCorpsName_arraylen = (short)msg.m_szCorpsName.Length;
            msg.m_szCorpsDes = DRAVEVANHelper.ConvertToBytes(corpsDesc);
            msg.m_szCorpsDes_arraylen = (short)msg.m_szCorpsDes.Length;

            GameLayer.NetCmdSystem.ExcuteCmd(msg, OnCreateCorps, 
                delegate(){
                    if (belongCorps || obtainCorps)
                    {
                        GetCorpsBaseInfo(delegate()
                                   {
                                        hander();
                                   });
                    }
                    else
                    {
                        hander();
                    }
                });
        }

        /// <summary>
        /// On OK, this creates the snapshot if needed and seeds it with the returned base info and
        /// the creator's member row. INVALIDNAME shows one message; every other failure shows the
        /// repeat-name message.
        /// </summary>
        private void OnCreateCorps(PackSC packSc)
        {
            CMD_CORPS_CREATESC msgSc = packSc.scCMD_CORPS_CREATE;
            if (msgSc.m_bResult == (int)CORPS_CREATERESULT.OK)
            {
                if (currentCorps == null)
                    currentCorps = new CorpsData();
                currentCorps.corpsBaseData = msgSc.m_bsCorpsBaseInfo;
                currentCorps.AddCorpsMember(new CorpsMembersData[] { msgSc.m_meCorpsMem }, true);
            }
            else if (msgSc.m_bResult == (int)CORPS_CREATERESULT.INVALIDNAME)
            {
                UIManager.ShowConfirmBox(Localization.Get("corps_corpsname_invalied_desc"));
            }
            else
            {
                UIManager.ShowConfirmBox(Localization.Get("corps_corpsname_repeat_desc"));
            }
        }

        public void GetCorpsBaseInfo(OnCmdComplete handler = null)
        {
            CMD_CORPS_BASE_INFO_GETCS msg = new CMD_CORPS_BASE_INFO_GETCS();
            msg.Cmd = command.CMD_CORPS_BASE_INFO_GET;

            GameLayer.NetCmdSystem.ExcuteCmd(msg, OnGetCorpsBaseInfo, handler);

        }

        /// <summary>
        /// Needs an existing snapshot, since the returned data is written into currentCorps without
        /// a null check.
        /// </summary>
        private void OnGetCorpsBaseInfo(PackSC packSc)
        {
            CMD_CORPS_BASE_INFO_GETSC msgSc = packSc.scCMD_CORPS_BASE_INFO_GET;

            currentCorps.corpsBaseData = msgSc.m_bsCorpsBaseInfo;
            currentCorps.corpsAssetsData = msgSc.m_bsAssetsInfo;

            FireCorpsBaseChangeEvent();
        }

        /// <summary>
        /// With no corps name this returns before sending, so the handler passed in is never called
        /// in that case.
        /// </summary>
        public void GetCorpsAllInfo(OnCmdComplete handler = null)
        {
            Debug.LogWarning("get all corpsinfo");
            if (string.IsNullOrEmpty(GameLayer.RoleSystem.corpsName))
            {
                return ;
            }

            CMD_CORPS_ALL_INFO_GETCS msg = new CMD_CORPS_ALL_INFO_GETCS();
            msg.Cmd = command.CMD_CORPS_ALL_INFO_GET;

            GameLayer.NetCmdSystem.ExcuteCmd(msg, OnGetCorpsAllInfo, handler);

        }

        private void OnGetCorpsAllInfo(PackSC packSc)
        {
            CMD_CORPS_ALL_INFO_GETSC msgSc = packSc.scCMD_CORPS_ALL_INFO_GET;

            // A reply lacking base or member data is treated as no corps: currentCorps keeps its
            // previous value and no events fire.
            if (msgSc.m_bsCorpsBaseInfo == null || msgSc.m_meCorpsMem == null)
            {
                Debug.LogWarning("role has no corps");
                return;
            }
            if (currentCorps == null)
                currentCorps = new CorpsData();
            currentCorps.corpsBaseData = msgSc.m_bsCorpsBaseInfo;
            currentCorps.corpsAssetsData = msgSc.m_bsAssetsInfo;
            currentCorps.AddCorpsMember(msgSc.m_meCorpsMem, true);
            // Sorting right after the member list is replaced keeps the list ordered by position
            // for the listeners fired below.
            SortCorpsMembers();
            currentCorps.corpsBattleAreaData = msgSc.m_foFightInfo;
            currentCorps.AddCorpsBattlePointData(msgSc.m_szPointsInfo, true);
            currentCorps.AddCorpsBattleHisData(msgSc.m_szFightHis, true);
            currentCorps.mapAreaData = msgSc.m_szAreaHis;

            FireAllCorpsEvent();
        }

        /// <summary>
        /// Orders members by m_nRolePos from highest to lowest. List.Sort is not stable, so members
        /// with equal positions may change order between refreshes.
        /// </summary>
        void SortCorpsMembers()
        {
            currentCorps.corpsMemberList.Sort((a, b) => 
                {
                    if (a.m_nRolePos > b.m_nRolePos)
                    {
                        return -1;
                    }
                    else if (a.m_nRolePos < b.m_nRolePos)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                });
        }

        /// <summary>
        /// The cached base data is changed before sending, and the message carries that same
        /// object. OnUpdateCorpsBaseInfo only logs a non-OK result and does not restore the old
        /// values.
        /// </summary>
        public void UpdateCorpsBaseInfo(int corpsIconId, CONSTANT joinCon, CONSTANT joinLimit, string corpsDesc, OnCmdComplete handler)
        {
            CMD_CORPS_BASE_CHANGECS msg = new CMD_CORPS_BASE_CHANGECS();
            msg.Cmd = command.CMD_CORPS_BASE_CHANGE;

            currentCorps.corpsBaseData.m_uCorpsIconID = (uint)corpsIconId;
            currentCorps.corpsBaseData.m_nJoinCond = (int)joinCon;
			currentCorps.corpsBaseData.m_nJoinLimit = (int)joinLimit;
            currentCorps.corpsBaseData.m_szCorpsDes = DRAVEVANHelper.ConvertToBytes(corpsDesc);
            currentCorps.corpsBaseData.m_szCorpsDes_arraylen = (short)currentCorps.corpsBaseData.m_szCorpsDes.Length;

            msg.m_bsCorpsBaseInfo = currentCorps.corpsBaseData;

            GameLayer.NetCmdSystem.ExcuteCmd(msg, OnUpdateCorpsBaseInfo, handler);
        }

        private void OnUpdateCorpsBaseInfo(PackSC packSc)
        {
            CMD_CORPS_BASE_CHANGESC msgSc = packSc.scCMD_CORPS_BASE_CHANGE;
            if (msgSc.m_bResult != (int)CORPS_RESULT.OK)
            {
                Debug.LogError("update baseinfo error");
            }
        }

        public void UpdateCorpsPos(int guid, CONSTANT affairType, CONSTANT affairSub, OnCmdComplete handler = null)
        {
            CMD_CORPS_POS_CHANGECS msg = new CMD_CORPS_POS_CHANGECS();
            msg.Cmd = command.CMD_CORPS_POS_CHANGE;
            msg.m_uGUID = (uint)guid;
            msg.m_nAffairsType = (int)affairType;
            msg.m_nAffairsSub = (int)affairSub;

            // Set before sending so a leave push that comes before the response is recognised as
            // self-caused; the response callback resets it.
            cancelBySelf = affairType == CONSTANT.OBJMERCENARY;
            GameLayer.NetCmdSystem.ExcuteCmd(msg, delegate(PackSC packSc)
                                             {
                cancelBySelf = false;
                                                          CMD_CORPS_POS_CHANGESC msgSc = packSc.scCMD_CORPS_POS_CHANGE;
                                                            if (msgSc.m_bResult == (int)CORPS_RESULT.OK)
                                                            {
                                                              // On success, OBJMERCENARY clears the snapshot and
                                                              // the role's corps name locally without raising any
                                                              // event; the belong event comes only from the server
                                                              // push.
                                                              if (affairType == CONSTANT.OBJMERCENARY) //if kicked out
                                                              {
                                                                   currentCorps = null;
                                                                   GameLayer.RoleSystem.corpsName = string.Empty;

                                                              }

                                                          }
                                                         else
                                                         {
                                                                    UIManager.ShowConfirmBox(Localization.Get("corps_agreeexception_desc"));
                                                          }
                                                     }, handler);
        }

        public void SearchCorps(string key, OnCmdComplete hander, byte searchFlag)
        {
            CMD_CORPS_SEARCHCS msg = new CMD_CORPS_SEARCHCS();
            msg.Cmd = command.CMD_CORPS_SEARCH;
            msg.m_bFlag = searchFlag;
            msg.m_szSearchStr = DRAVEVANHelper.ConvertToBytes(key);
            // When the key converts to null, a 1-byte buffer is sent with a declared length of 0,
            // so the search string is still empty.
            if (msg.m_szSearchStr == null)
            {
                msg.m_szSearchStr = new byte[1];
                msg.m_szSearchStr_arraylen = 0;
            }
            else
            {
                msg.m_szSearchStr_arraylen = (short)msg.m_szSearchStr.Length;
            }
            GameLayer.NetCmdSystem.ExcuteCmd(msg, delegate(PackSC packSc)
                                             {
                CMD_CORPS_SEARCHSC msgSc = packSc.scCMD_CORPS_SEARCH;
				// Replaced with a new list on every response; CorpsMember reads this list, so it
				// stays null until the first search completes.
				corpsSearchList = new List<CorpsSearchData>(packSc.scCMD_CORPS_SEARCH.m_meCorps);
            }, hander);
        }

        public void JoinCorps(string corpsName, OnCmdComplete handler, CONSTANT joinCon)
        {
            CMD_CORPS_JOINCS msg = new CMD_CORPS_JOINCS();
            msg.Cmd = command.CMD_CORPS_JOIN;
            msg.m_szCorpsName = DRAVEVANHelper.ConvertToBytes(corpsName);
            msg.m_szCorpsName_arraylen = (short)msg.m_szCorpsName.Length;

            GameLayer.NetCmdSystem.ExcuteCmd(msg, delegate(PackSC packSc)
                                             {
                CMD_CORPS_JOINSC msgSc = packSc.scCMD_CORPS_JOIN;
                // A non-OK join is only logged; the membership change itself arrives later through
                // the info-change push.
                if (msgSc.m_bResult != (int)CORPS_JOINRESULT.OK)
                {
                    Debug.LogError("join corps error");
                }
            }, handler);
        }


        public void GetCorpsRankList(OnCmdComplete handler)
        {
            CMD_CORPS_SORT_LISTCS msg = new CMD_CORPS_SORT_LISTCS();
            msg.Cmd = command.CMD_CORPS_SORT_LIST;
            GameLayer.NetCmdSystem.ExcuteCmd(msg, delegate(PackSC packSC)
                 {
                CMD_CORPS_SORT_LISTSC msgSc = packSC.scCMD_CORPS_SORT_LIST;

                // Cleared and refilled in place, so a caller holding corpsRankList sees the new
                // contents.
                corpsRankList.Clear();
                foreach (CorpsSortlistData data in msgSc.m_meCorps)
                {
                    corpsRankList.Add(data);
                }
            }, handler);
        }

        /// <summary>
        /// Finds the corps by decoded name in the last search results and returns the role's
        /// m_nRolePos in it. Returns CORPS_POS.NONE, with an error log, when the corps is not
        /// listed, and NONE as well when the role is not among its members.
        /// </summary>
        public int CorpsMember(int roleId, string corpsName)
        {
            int result = (int)CORPS_POS.NONE;
            CorpsSearchData corpsData = corpsSearchList.Find(corps => DRAVEVANHelper.ConvertToString(corps.m_bsCorpsBaseInfo.m_szCorpsName) == corpsName);
            CorpsMembersData memberData = null;
            if (corpsData == null)
            {
                Debug.LogError("has not found corps in searchList");
                return result;
            }
            else
            {
                memberData = new List<CorpsMembersData>((corpsData.m_cmMembers)).Find(mem => mem.m_dwGUID == roleId);
                if (memberData == null)
                {
                    //no member found, that means you haven't join anywhere
                    return result;

                }
                else
                {
                    return memberData.m_nRolePos;
                }
            }
        }
            
        /// <summary>
        /// Matches the member by the role's baseID, not by guid, and returns that member's guid;
        /// returns 0 with an error log when no row matches.
        /// </summary>
        public int GetRoleGuid()
        {
            List<CorpsMembersData> members = currentCorps.corpsMemberList;
            CorpsMembersData role = members.Find(data => data.m_nRoleBaseId == GameLayer.RoleSystem.baseID);
            if (role == null)
            {
                Debug.LogError("has not found you in Corps");
                return 0;
            }

            return (int)role.m_dwGUID;
        }

        public void CorpsBattleOpen(int areaId, OnCmdComplete handler)
        {
            CMD_CORPS_BATTLE_OPENCS msg = new CMD_CORPS_BATTLE_OPENCS();
            msg.m_nAreaId = areaId;
            msg.Cmd = command.CMD_CORPS_BATTLE_OPEN;
            GameLayer.NetCmdSystem.ExcuteCmd(msg, delegate(PackSC packSc)
                {
                CMD_CORPS_BATTLE_OPENSC msgSc = packSc.scCMD_CORPS_BATTLE_OPEN;
                    // Only the area history is updated from this reply; the rest of the battle
                    // state is refreshed through the push that follows an opening.
                    if (msgSc.m_bResult == (int)CORPS_BATTLE_OPEN.OK)
                    {
                        currentCorps.mapAreaData = msgSc.m_szAreaHis;
                        FireCorpsBattleOpenEvent();
                    }
                    else
                    {
                        UIManager.ShowConfirmBox(Localization.Get("corpsbattleopenfailed_desc"));
                    }
                }, handler);
        }

        /// <summary>
        /// The reply overwrites base, assets, fight info, points and history in the existing
        /// snapshot, so currentCorps must be non-null when it arrives.
        /// </summary>
        public void GetCorpsBattleInfo(OnCmdComplete handler = null)
        {
            
            Debug.LogWarning("GetBattleInfo");
            CMD_CORPS_BATTLE_INFO_GETCS msg = new CMD_CORPS_BATTLE_INFO_GETCS();
            msg.Cmd = command.CMD_CORPS_BATTLE_INFO_GET;
            GameLayer.NetCmdSystem.ExcuteCmd(msg, delegate(PackSC packSc)
                {
                CMD_CORPS_BATTLE_INFO_GETSC msgSc = packSc.scCMD_CORPS_BATTLE_INFO_GET;
                currentCorps.corpsBaseData = msgSc.m_bsCorpsBaseInfo;
                currentCorps.corpsAssetsData = msgSc.m_bsAssetsInfo;
                currentCorps.corpsBattleAreaData = msgSc.m_foFightInfo;
                currentCorps.AddCorpsBattlePointData(msgSc.m_szPointsInfo, true);
                currentCorps.AddCorpsBattleHisData(msgSc.m_szFightHis, true);
                FireCorpsBattleChangeEvent();
            }, handler);
        }

        /// <summary>
        /// Member refresh; it also replaces base and asset data from the same reply before raising
        /// the member event.
        /// </summary>
        void GetCorpsMemberInfo(OnCmdComplete handler)
        {
            
            CMD_CORPS_MEMBERS_GETCS msg = new CMD_CORPS_MEMBERS_GETCS();
            msg.Cmd = command.CMD_CORPS_MEMBERS_GET;
            GameLayer.NetCmdSystem.ExcuteCmd(msg, delegate(PackSC packSc)
                                             {
                CMD_CORPS_MEMBERS_GETSC msgSc = packSc.scCMD_CORPS_MEMBERS_GET;
                currentCorps.corpsBaseData = msgSc.m_bsCorpsBaseInfo;
                currentCorps.corpsAssetsData = msgSc.m_bsAssetsInfo;
                currentCorps.AddCorpsMember(msgSc.m_meCorpsMem, true);
                FireCorpsMemberChangeEvent();
            }, handler);
        }

        /// <summary>
        /// Local clock time at which the start response arrived; it is not shifted by the server
        /// time offset.
        /// </summary>
        public DateTime CorpsPersonalBattleStartTime { get;private set; }
        //开始战斗
        public void OnCorpsBattleStart(int pointId, OnCmdComplete handler)
        {
            CMD_CORPS_BATTLE_FIGHT_STARTCS msg = new CMD_CORPS_BATTLE_FIGHT_STARTCS();
            msg.Cmd = command.CMD_CORPS_BATTLE_FIGHT_START;
            msg.m_nAreaId = openAreaId;            
            // The point is stored before sending, so later fight-change and prepare calls use it
            // whether or not the start succeeds.
            curBattlePointId = pointId;
            msg.m_nPonitId = curBattlePointId;

            GameLayer.NetCmdSystem.ExcuteCmd(msg, 
            delegate(PackSC packSc)
            {
                CorpsPersonalBattleStartTime = System.DateTime.Now;
            }
            , handler);
        }

        //战斗回合改变
        public void OnCorpsFightChange(VerifyBattleRequest verifyBattleRequest, CorpsBattleEnemyData[] enemyDatas, OnCmdComplete handler, int isOver = (int)BOOL.NO)
        {
            CMD_CORPS_BATTLE_FIGHT_CHANGECS msg = new CMD_CORPS_BATTLE_FIGHT_CHANGECS();
            msg.Cmd = command.CMD_CORPS_BATTLE_FIGHT_CHANGE;
            msg.m_nAreaId = openAreaId;
            msg.m_nPonitId = curBattlePointId;
            msg.m_nIsOver = isOver;

            msg.m_stVerifyData = verifyBattleRequest;
            msg.m_szEnemyInfo_arraylen = (short)enemyDatas.Length;
            msg.m_szEnemyInfo = enemyDatas;

            var battleContext = GameLayer.BattleSystem.battleContext;
            // A battle context is attached only when isOver is positive and BattleSystem still
            // holds a context; otherwise the count is 0 and the array is empty. enemyDatas must be
            // non-null because its Length is read.
            msg.m_rgBattleContext_arraylen = (short)(isOver > 0 && battleContext != null? 1 : 0);
            msg.m_rgBattleContext = new Pack_BattleContext[msg.m_rgBattleContext_arraylen];
            Pack_BattleContext battleContextPack = null;
            if (msg.m_rgBattleContext_arraylen > 0)
            {
                battleContextPack = BattleContextHelper.PackIntoData(battleContext);
                msg.m_rgBattleContext[0] = battleContextPack;
            }

            GameLayer.NetCmdSystem.ExcuteCmd(msg, 
            delegate(PackSC packSc)
            {
                // Only a finished fight that sent a context retains it locally, tagged with the
                // replay id the server returned.
                if (battleContextPack != null)
                {
                    CMD_CORPS_BATTLE_FIGHT_CHANGESC msgSc = packSc.scCMD_CORPS_BATTLE_FIGHT_CHANGE;
                    battleContextPack.m_uId = msgSc.m_uReplayContextId;
                    GameLayer.BattleSystem.RetainBattleContextData(0, BattleType.CorpsBattle, battleContextPack,false);
                }

            }
            , handler);
        }
            
        public Assets.GameLogic.Data.CorpsBattlePointData GetCorpsBattlePointDataById(int id)
        {
            // Returns null when the id is missing from the table or its row is of another type.
            return _corpsBattlePointDatas.GetData(id) as Assets.GameLogic.Data.CorpsBattlePointData;
        }

        public void OnCorpsBattlePrepare(OnCmdComplete handler)
        {
            // Needs the selected point in the snapshot. Enemy ids are copied in array order and
            // handed to BattleSystem, then the handler runs at once without any network request.
            CProto.CorpsBattlePointData point = currentCorps.corpsBattlePointList.Find(p => p.m_nPointId == curBattlePointId);
            int[] monIds = new int[point.m_szEnemyInfo_arraylen];
            int index = 0;
            Array.ForEach(point.m_szEnemyInfo, enemyData =>
                {
                    monIds[index] = enemyData.m_nEnemyId;
                    ++index;
                });

            GameLayer.BattleSystem.SetFightEnemyMonster(monIds);
            handler();
        }

        public void SetCorpsMemberLastFightTime()
        {
            var tmpInfo = currentCorps.GetMeminfoById(GameLayer.RoleSystem.guid);
            var timeStamp = System.DateTime.Now;
            // Stores Unix-epoch seconds of the server-adjusted local time. Example: an adjusted
            // time 100 seconds past 1970-01-01 00:00 stores 100.
            tmpInfo.m_nLastFightTime = (uint)timeStamp.AddSeconds(GameLayer.RoleSystem.timeSpanServer.TotalSeconds)
                                       .Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
        }


        public CorpsBattleChallengerData GetPointChallengerDataById(uint challengeId, int pointId)
        {
            // Returns the challenger of the first history row at pointId whose challenger guid
            // equals challengeId.
            CorpsBattleChallengerData result = null;
            // Throws if pointId has no history list or no matching entry.
            result = currentCorps.corpsBattleHisDataDic[pointId].Find(data => data.m_nPointId == pointId && data.m_szChallenger.m_nGUID == challengeId).m_szChallenger;

            return result;
        }


        #endregion

        #region FireEvent

        private void FireCorpsMemberChangeEvent()
        {
            if (corpsMemberChangeEvent != null)
            {
                corpsMemberChangeEvent();
            }
        }

        private void FireCorpsBelongEvent()
        {
            // The chat message list is emptied before listeners learn of the membership change.
            GameLayer.ChatSystem.chatMsgList.Clear();
            if (corpsBelongChangeEvent != null)
            {
                corpsBelongChangeEvent();
            }
        }

        private void FireCorpsJoinAgreeEvent()
        {
            if (corpsJoinAgreeEvent != null)
            {
                corpsJoinAgreeEvent();
            }
        }

        private void FireJoinRejectEvent()
        {
            if (corpsJoinRejectEvent != null)
            {
                corpsJoinRejectEvent();
            }
        }

        private void FireCorpsKickOutEvent()
        {
            // The role's stored chatLastTime value is cleared before kick-out listeners run.
            LocalConfig.SetStringForRole("chatLastTime", string.Empty);
            if (corpsKickOutEvent != null)
            {
                corpsKickOutEvent();
            }
        }

        private void FireCorpsBattleChangeEvent()
        {
            if (corpsBattleChangeEvent != null)
            {
                corpsBattleChangeEvent();
            }
        }

        private void FireCorpsBattleOpenEvent()
        {
            if (corpsBattleOpenEvent != null)
            {
                corpsBattleOpenEvent();
            }
        }

        private void FireCorpsBaseChangeEvent()
        {
            if (corpsBaseChangeEvent != null)
            {
                corpsBaseChangeEvent();
            }
        }

        #endregion

        #region IERRORDISPATCHER

        /// <summary>
        /// Maps corps error codes to a tip and a refetch of the affected data. A reconnect
        /// refreshes everything without a tip; codes not listed here do nothing.
        /// </summary>
        public void ErrorDispatcher(command cmd, ErrorCodeDef.CONSTANT errorCode)
        {
			if (errorCode == ErrorCodeDef.CONSTANT.GAME_NETCONNECT) {
				GetCorpsAllInfo (null);
				return;
			}
            bool isNeedTips = false;
            if (errorCode == ErrorCodeDef.CONSTANT.ERROR_CORPS_FIND
                || errorCode == ErrorCodeDef.CONSTANT.ERROR_CORPS_TICKET_NOT_ENOUGH
                || errorCode == ErrorCodeDef.CONSTANT.ERROR_CORPS_TIME_OUT)
            {
                isNeedTips = true;
                GetCorpsAllInfo();
            }
            else if (errorCode == ErrorCodeDef.CONSTANT.ERROR_CORPS_PARM 
                || errorCode == ErrorCodeDef.CONSTANT.ERROR_CORPS_CREATE)
            {
                isNeedTips = true;
            }
            else if (errorCode == ErrorCodeDef.CONSTANT.ERROR_CORPS_MEMMBER_JOINED)
            { 
                isNeedTips = true;
                GetCorpsAllInfo();
            }
            else if (errorCode == ErrorCodeDef.CONSTANT.ERROR_CORPS_MEMBER_FIND
                || errorCode == ErrorCodeDef.CONSTANT.ERROR_CORPS_MEMBER_POS)
            {
                isNeedTips = true;
                GetCorpsMemberInfo(null);
            }
            else if (errorCode == ErrorCodeDef.CONSTANT.ERROR_CORPS_JOIN
                || errorCode == ErrorCodeDef.CONSTANT.ERROR_CORPS_MEMMBER_MAX
                || errorCode == ErrorCodeDef.CONSTANT.ERROR_CORPS_COND_LIMIT)
            {
                isNeedTips = true;
            }
            else if (errorCode == ErrorCodeDef.CONSTANT.ERROR_CORPS_ON_BATTLE
                || errorCode == ErrorCodeDef.CONSTANT.ERROR_CORPS_BATTLE_AREA)
            {
                isNeedTips = true;
                GetCorpsBattleInfo();
            }
            else if (errorCode == ErrorCodeDef.CONSTANT.ERROR_NOT_IN_CORPS)
            {
                isNeedTips = true;
            }
            else if (errorCode == ErrorCodeDef.CONSTANT.ERROR_CORPS_BATTLE_ON
                || errorCode == ErrorCodeDef.CONSTANT.ERROR_CORPS_FIGHT_NUM)
            {
                GetCorpsBattleInfo();
            }
            else if (errorCode == ErrorCodeDef.CONSTANT.ERROR_CORPS_POINT_OVER)
            {
                // The tip is suppressed when the failing command was a fight change, but battle
                // info is refreshed in every case.
                isNeedTips = (cmd != command.CMD_CORPS_BATTLE_FIGHT_CHANGE);
                GetCorpsBattleInfo();
            }

            if (isNeedTips)
            {
                UIManager.ShowCmdError(cmd, errorCode);
            }
        }
        #endregion

        #region Replay


        public void BattleReplay(CorpsBattleHisData hisData, bool couldBeShare)
        {
            GameLayer.BattleSystem.CouldBeShare = couldBeShare;
            Debug.LogWarning("pointID:" + hisData.m_nPointId + "  contextId:" + hisData.m_nFightTime);
            // The history row's m_nFightTime is passed as the context id, with 0 as the first
            // argument; the share flag is set on BattleSystem before the replay starts.
            GameLayer.BattleSystem.ReplayBattleWithContextId(0u, hisData.m_nPointId, hisData.m_nFightTime);

        }
        #endregion

    }
}
