/*
 * Tracks two daily PVE modes, bounty quest and honor challenge, and keeps them in step with the
 * server. The constructor loads three data tables and indexes the item display rows by day of week
 * and then level. RequestInfoSync fills in the day, the remaining attempt counts, the per-day
 * record bytes and the current play data from the server reply. playingBountyQuest chooses which
 * mode the shared update, record and one-key methods act on, and changes raise infoChangedEvent
 * for listeners. Server errors for these modes reach ErrorDispatcher, which shows them and resyncs
 * after a cooldown error.
 */
using System.Linq;
namespace _PVEPeriod
{
    using Assets.Core.DataManager;
    using Assets.GameLogic.Data;
    using CProto;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using _ErrorDispatcher;

    public class PVEPeriodSystem : IDisposable, IErrorDispatcher, IPVEPeriodSystem
    {
        private DataManager<PVEPeriodData> _periodData = new DataManager<PVEPeriodData>();
        private DataManager<PVEPlayData> _playData = new DataManager<PVEPlayData>();
        private DataManager<PVEPeriodItemDisplayData> _periodItemDisplayData = new DataManager<PVEPeriodItemDisplayData>();
        /// <summary>
        /// Two-level index from day of week to level to display row, filled once in the
        /// constructor.
        /// </summary>
        private Dictionary<int, Dictionary<int, PVEPeriodItemDisplayData>> _periodItemDisplayDict = new Dictionary<int, Dictionary<int, PVEPeriodItemDisplayData>>();
        /// <summary>
        /// Seven record bytes, one per day, read at dayOfWeek - 1, so dayOfWeek is expected to be
        /// in 1..7.
        /// </summary>
        private byte[] _bountyQuestRecord = new byte[7];
        private int _bountyQuestRemainTimes;
        private byte[] _honorChallengeRecord = new byte[7];
        public int _honorChallengeRemainTimes;
		private bool pveSync = false;
        public Action infoChangedEvent { get; set; }

        public PVEPeriodSystem()
        {
            GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);
            _periodData.Load("Data/PVEPeriodData");
            _playData.Load("Data/PVEPlayData");
            _periodItemDisplayData.Load("Data/PVEPeriodItemDisplayData");
            // A repeated (dayOfWeek, level) pair makes Dictionary.Add throw, so the table may hold
            // each pair at most once.
            foreach (PVEPeriodItemDisplayData data in _periodItemDisplayData.Data.Values)
            {
                Dictionary<int, PVEPeriodItemDisplayData> dictionary;
                if (_periodItemDisplayDict.TryGetValue(data.dayOfWeek, out dictionary))
                {
                    dictionary.Add(data.level, data);
                }
                else
                {
                    dictionary = new Dictionary<int, PVEPeriodItemDisplayData>();
                    dictionary.Add(data.level, data);
                    _periodItemDisplayDict.Add(data.dayOfWeek, dictionary);
                }
            }
        }

        /// <summary>
        /// The mode counts as open when the courage building's parameter at index 0 is positive.
        /// </summary>
        public bool isOpen
        {
            get{
			    int levelInCamp = GameLayer.CampSystem.GetBuildingParam((int)CampBuildingType.CBTV_Courage, 0);
			    return (levelInCamp > 0);
        	}
        }

        public int dayOfWeek { get; private set; }

        public int bountyQuestRemainTimes
        {
            get
            {
                return _bountyQuestRemainTimes;
            }
            private set
            {
                _bountyQuestRemainTimes = value;
            }
        }

        public int honorChallengeRemainTimes
        {
            get
            {
                return _honorChallengeRemainTimes;
            }
            private set
            {
                _honorChallengeRemainTimes = value;
            }
        }

        public uint BQNextTime { get; set; }
        public uint HCNextTime { get; set; }

        /// <summary>
        /// Needs a completed sync: while dayOfWeek is still 0 the index is -1 and the array read
        /// throws.
        /// </summary>
        public int curPlayChallengeTime
        {
            get
            {
                if (playingBountyQuest)
                {
                    return bountyQuestRecord[dayOfWeek - 1];
                }
                return honorChallengeRecord[dayOfWeek - 1];
            }
        }

        public PVEPlayData bountyQuestPlayData { get; private set; }

        public PVEPlayData honorChallengePlayData { get; private set; }

        public PVEPlayData postBountyQuestPlayData { get; private set; }

        public PVEPlayData postHonorChallengePlayData { get; private set; }

        public PVEPeriodData PVEPeriodDataOfToday
        {
            get
            {
                return GetPeriodData(dayOfWeek);
            }
        }

        public byte[] bountyQuestRecord
        {
            get
            {
                return _bountyQuestRecord;
            }
        }

        public byte[] honorChallengeRecord
        {
            get
            {
                return _honorChallengeRecord;
            }
        }

        public int levelChosen { get; set; }

        public bool playingBountyQuest { get; set; }

        /// <summary>
        /// A sync starts only when the courage building has a level; the data argument is not read.
        /// </summary>
        public void InitSystem(RoleSyncData data)
        {
			if(GameLayer.CampSystem.GetBuildingLevel((int)CampBuildingType.CBTV_Courage) > 0)
				AsyncExtensions.Start(this.RequestInfoSync(null));
        }

        public void Dispose()
        {
        }

        public PVEPeriodData GetPeriodData(int id)
        {
            // The as cast yields null when the stored row is not a PVEPeriodData.
            return _periodData.GetData(id) as PVEPeriodData;
        }

        public PVEPlayData GetPlayData(int id)
        {
            return _playData.GetData(id) as PVEPlayData;
        }

        /// <summary>
        /// Returns null, never throws, when either the day or the level is missing from the index.
        /// </summary>
        public PVEPeriodItemDisplayData GetPeriodItemDisplayData(int dayOfWeek, int level)
        {
            Dictionary<int, PVEPeriodItemDisplayData> dictionary;
            if (_periodItemDisplayDict.TryGetValue(dayOfWeek, out dictionary))
            {
                PVEPeriodItemDisplayData data;
                if (dictionary.TryGetValue(level, out data))
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// Picks the bounty or honor id array from today's row. Ids of 0 or less and ids with no
        /// item data are skipped, so the list can be empty but is never null.
        /// </summary>
        public List<ItemData> GetTodayItemListToDisplay(int level, bool isBountyQuest)
        {
            List<ItemData> list = new List<ItemData>();
            PVEPeriodItemDisplayData periodItemDisplayData = GetPeriodItemDisplayData(dayOfWeek, level);
            if (periodItemDisplayData != null)
            {
                IItemSystem itemSystem = GameLayer.ItemSystem;
                Array.ForEach(isBountyQuest ? periodItemDisplayData.bqItemLevel : periodItemDisplayData.hcItemLevel, delegate (int id)
                {
                    if (id > 0)
                    {
                        ItemData itemData = itemSystem.GetItemData(id);
                        if (itemData != null)
                        {
                            list.Add(itemData);
                        }
                    }
                });
            }
            return list;
        }

        /// <summary>
        /// Writes to whichever mode playingBountyQuest selects, so that flag must be set before
        /// calling.
        /// </summary>
        public void UpdateRemainTimes(int remainTimes)
        {
            if (playingBountyQuest)
            {
                bountyQuestRemainTimes = remainTimes;
            }
            else
            {
                honorChallengeRemainTimes = remainTimes;
            }
            FireInfoChangedEvent();
        }

        public void UpdateRecord(byte record)
        {
            if (playingBountyQuest)
            {
                _bountyQuestRecord[dayOfWeek - 1] = record;
            }
            else
            {
                _honorChallengeRecord[dayOfWeek - 1] = record;
            }
            FireInfoChangedEvent();
        }

        /// <summary>
        /// Copies the reply into local state and fires the change event before calling handler, so
        /// listeners see the new values first. CopyTo writes from index 0 and throws if a reply
        /// array holds more than seven bytes.
        /// </summary>
        public IEnumerator<IAsync> RequestInfoSync(OnCmdComplete handler = null)
        {
            CMD_PVEPERIOD_SYNCCS request = new CMD_PVEPERIOD_SYNCCS();
            request.Cmd = command.CMD_PVEPERIOD_SYNC;
            Async<PackSC> execute = GameLayer.NetCmdSystem.ExecuteAsync(request, 1f);
            yield return execute;
            CMD_PVEPERIOD_SYNCSC response = execute.Result.scCMD_PVEPERIOD_SYNC;

            BQNextTime = response.m_nBQNextTime;
            HCNextTime = response.m_nHCNextTime;
            dayOfWeek = response.m_nDayOfWeek;
            bountyQuestRemainTimes = response.m_nBQCostTimes;
            honorChallengeRemainTimes = response.m_nHCCostTimes;
            response.m_szBountyQuestRecord.CopyTo(_bountyQuestRecord, 0);
            response.m_szHonorChallengeRecord.CopyTo(_honorChallengeRecord, 0);
            bountyQuestPlayData = GetPlayData(response.m_nBountyQuestPlayID);
            honorChallengePlayData = GetPlayData(response.m_nHonorChallengePlayID);
            postBountyQuestPlayData = GetPlayData(response.m_nPostBountyQuestPlayID);
            postHonorChallengePlayData = GetPlayData(response.m_nPostHonorChallengePlayID);

            FireInfoChangedEvent();

            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Only the current bounty and honor play data are replaced; post play data, counts and
        /// records keep the values from the last sync.
        /// </summary>
        public IEnumerator<IAsync> RefreshPlay()
        {
            CMD_PVEPERIOD_REFRESH_PLAYCS cmd = new CMD_PVEPERIOD_REFRESH_PLAYCS();
            cmd.Cmd = command.CMD_PVEPERIOD_REFRESH_PLAY;
            Async<PackSC> execute = GameLayer.NetCmdSystem.ExecuteAsync(cmd, 1f);
            yield return execute;
            CMD_PVEPERIOD_REFRESH_PLAYSC result = execute.Result.scCMD_PVEPERIOD_REFRESH_PLAY;

            bountyQuestPlayData = GetPlayData(result.m_nBQPlayID);
            honorChallengePlayData = GetPlayData(result.m_nHCPlayID);
            FireInfoChangedEvent();
        }

        /// <summary>
        /// Uses the callback form of the command. handler runs only when m_result is 1; any other
        /// result shows a confirm box and plays the failure sound.
        /// </summary>
        public void PVEResetCD(int id, OnCmdComplete handler)
        {
            var cmd = new CMD_PVEPERIOD_BATTLE_RESET_CDCS();
            cmd.Cmd = CProto.command.CMD_PVEPERIOD_BATTLE_RESET_CD;
            cmd.m_nPlayID = id;

            GameLayer.NetCmdSystem.ExcuteCmd(cmd, (response) =>
            {
                var pve_result = response.scCMD_PVEPERIOD_BATTLE_RESET_CD;
                if (pve_result.m_result == 1)
                {
                    handler();

                    AudioManager.Instance.PlayEffect(AudioGame.Instance.effectCommonSucceeded);
                }
                else
                {
                    UIManager.ShowConfirmBox(Localization.Get("warning_pve_cd_failed"), UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All, false, null);

                    AudioManager.Instance.PlayEffect(AudioGame.Instance.effectCommonFailed);
                }
            }, null);
        }

        /// <summary>
        /// Needs play data for the selected mode from an earlier sync, and sends the id of that
        /// mode's play. The change event fires three times: once from each update call and once
        /// more at the end.
        /// </summary>
        public IEnumerator<IAsync> RequestOneKey()
        {
            CMD_PVEPERIOD_ONEKEYCS cmd = new CMD_PVEPERIOD_ONEKEYCS();
            cmd.Cmd = command.CMD_PVEPERIOD_ONEKEY;
            cmd.m_nLevel = levelChosen;
            cmd.m_nPlayID = playingBountyQuest ? bountyQuestPlayData.ID : honorChallengePlayData.ID;
            Async<PackSC> execute = GameLayer.NetCmdSystem.ExecuteAsync(cmd, 1f);
            yield return execute;
            CMD_PVEPERIOD_ONEKEYSC result = execute.Result.scCMD_PVEPERIOD_ONEKEY;
            UpdateRemainTimes(result.m_nRemainTimes);
            UpdateRecord(result.m_bRecordFlag);
            FireInfoChangedEvent();
        }

        /// <summary>
        /// Compares parameter index 1 of the building row for exactly the new leadership with the
        /// last row at or below the previous leadership. Any non-negative difference is added to
        /// both counts; for example, parameters 3 then 5 add 2 attempts to each mode. No change
        /// event is fired.
        /// </summary>
        private void OnLeadershipUpgrade()
        {
            List<CampBuildingLevelData> list = GameLayer.CampSystem.GetBuildingLevelDatasOrderedByLeadership(6);
            int leaderShip = GameLayer.RoleSystem.leaderShip;
            CampBuildingLevelData current = list.FindLast(d => d.leadership == leaderShip);
            if (current != null)
            {
                CampBuildingLevelData origin = list.FindLast(d => d.leadership <= leaderShip - 1);
                int deltaNum = current.funcParam[1] - origin.funcParam[1];
                if (deltaNum >= 0)
                {
                    bountyQuestRemainTimes += deltaNum;
                    honorChallengeRemainTimes += deltaNum;
                }
            }
        }

        private void FireInfoChangedEvent()
        {
            if (infoChangedEvent != null)
            {
                infoChangedEvent();
            }
        }

        /// <summary>
        /// Walks every positive map level id in the play data and every positive monster id in
        /// those levels, and the last boss found wins. If none is a boss, the final lookup is made
        /// with id 0.
        /// </summary>
        public MonsterData GetBossMonsterData(int id)
        {
            PVEPlayData data = GetPlayData(id);
            int bossMonsterID = 0;
            Array.ForEach(data.level, delegate (int monsterLevel)
            {
                if (monsterLevel > 0)
                {
                    MapLevelData levelDataByID = GameLayer.MapSystem.GetLevelDataByID(monsterLevel);
                    Array.ForEach(levelDataByID.monster, delegate (int monsterId)
                    {
                        if (monsterId > 0 && GameLayer.BattleSystem.GetMonsterDataByID(monsterId).isBoss != 0)
                        {
                            bossMonsterID = monsterId;
                        }
                    });
                }
            });
            return GameLayer.BattleSystem.GetMonsterDataByID(bossMonsterID);
        }

        /// <summary>
        /// Resets both counts to the courage building parameter at index 1, the same value whose
        /// growth OnLeadershipUpgrade adds; no change event is fired.
        /// </summary>
        public void SetDailyChange()
        {
            bountyQuestRemainTimes = GameLayer.CampSystem.GetBuildingParam((int)CampBuildingType.CBTV_Courage, 1);
            honorChallengeRemainTimes = bountyQuestRemainTimes;
        }


        /// <summary>
        /// Only the five PVE period error codes are handled here and others are ignored. A cooldown
        /// error also starts a fresh sync so the next times match the server.
        /// </summary>
        public void ErrorDispatcher(command cmd, ErrorCodeDef.CONSTANT errorCode)
        {
            if(errorCode == ErrorCodeDef.CONSTANT.ERROR_PVEPERIOD_PLAYID ||
               errorCode == ErrorCodeDef.CONSTANT.ERROR_PVEPERIOD_REMAINTIMES ||
               errorCode == ErrorCodeDef.CONSTANT.ERROR_PVEPERIOD_LEVEL ||
               errorCode == ErrorCodeDef.CONSTANT.ERROR_PVEPERIOD_DAYOFWEEK||
               errorCode == ErrorCodeDef.CONSTANT.ERROR_PVEPERIOD_ON_CD)
			{
				UIManager.ShowCmdError(cmd,errorCode);
				if(errorCode == ErrorCodeDef.CONSTANT.ERROR_PVEPERIOD_ON_CD)
				{
					AsyncExtensions.Start(this.RequestInfoSync(null));
				}
			}
        }
    }
}
