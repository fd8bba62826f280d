/*
 * Keeps the client's view of activities in two dictionaries keyed by activity id: ActivityInfo
 * holds the definition and reward levels, and ActivityData holds progress values and a reward
 * flag. Server responses to the list, data and reward commands refill or patch these dictionaries.
 * After each full refill, UpdateActivityStatus derives a status for every reward level and
 * CalculateFinishActivityCount tallies the levels at status 1; then the matching change event
 * fires. Every info id needs a data entry before statuses are computed, so the list response loads
 * both dictionaries together while the data response replaces only progress.
 */
using System;
using System.Collections.Generic;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using CProto;
using System.Collections;
using UnityEngine;
using Assets.Core.Helper;
using _ErrorDispatcher;
using ActivityData = CProto.ActivityData;

namespace _Activity
{
    public class ActivitySystem : IActivitySystem, IErrorDispatcher
    {
        private DataManager<Assets.GameLogic.Data.ActivityData>       _activityDataMgr = new DataManager<Assets.GameLogic.Data.ActivityData>();//活動配表
        private DataManager<ActivityRewardGroupData> _rewardDataMgr   = new DataManager<ActivityRewardGroupData>();//獎勵配表

        /// <summary>
        /// Activity definitions from the server, keyed by m_uId. The order of reward levels in each
        /// entry's m_stRewardLevels matches the bit positions in the paired data's m_uRewardFlag.
        /// </summary>
        private IDictionary<uint, ActivityInfo> _activityInfoDict        = new Dictionary<uint, ActivityInfo>();
        /// <summary>
        /// Per-activity progress keyed by the same ids. UpdateActivityStatus expects an entry for
        /// every info id.
        /// </summary>
        private IDictionary<uint, ActivityData> _activityDataDict        = new Dictionary<uint, ActivityData>();

        /// <summary>
        /// Number of reward levels at status 1 across all activities, rebuilt by
        /// CalculateFinishActivityCount.
        /// </summary>
        private int finishActivityCount;
        /// <summary>
        /// The same tally split per activity id, read by RequestActivityExistFinish.
        /// </summary>
        private IDictionary<int, int> _activity2FinishDict = new Dictionary<int, int>();


        /// <summary>
        /// Raised after a list refresh. OnActivityDataChangeEvent is raised after data refreshes
        /// and reward grants.
        /// </summary>
        public Action OnActivityChangeEvent { get; set; }
        public Action OnActivityDataChangeEvent { get; set; }

        public IDictionary<uint, ActivityInfo> ActivityInfoDict
        {
            get { return _activityInfoDict; }
        }

        public int FinishActivityCount
        {
            get { return finishActivityCount; }
        }

        public bool GamePostShown
        {
            get
            {
                // With no post activity there is nothing to show, so it reports shown.
                if (PostActivityID == 0)
                {
                    return true;
                }

                string str = LocalConfig.GetStringForRole("post", string.Empty);
                if (string.IsNullOrEmpty(str))
                {
                    return false;
                }
                // Counts as shown when the stored day-of-year equals today's. Setting true writes
                // today's value; setting false leaves the stored value untouched. Example: stored
                // "45" returns true on day 45 and false on day 46.
                int dayOfYear = DateTime.Now.DayOfYear;
                return dayOfYear == DRAVEVANHelper.ParseToInt(str);
            }
            set
            {
                if (value)
                {
                    LocalConfig.SetStringForRole("post", DateTime.Now.DayOfYear.ToString());
                }
            }
        }

        public int PostActivityID
        {
            get
            {
                int value = 0;
                // Takes the first info with m_uInFront above 0 in dictionary enumeration order;
                // returns 0 when none qualifies or the dictionary is empty.
                foreach (ActivityInfo info in ActivityInfoDict.Values)
                {
                    if (info.m_uInFront > 0)
                    {
                        value = (int)info.m_uId;
                        break;
                    }
                }
                return value;
            }
        }

        public ActivitySystem()
        {
            GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);
        }

        private void InitTestData()
        {
            _activityInfoDict.Clear();
            _activityDataDict.Clear();
            foreach (var activityData in _activityDataMgr.Data.Values)
            {
                ActivityInfo info     = new ActivityInfo();
                info.m_uId            = (uint)activityData.ID;
                info.m_uSort          = (uint)activityData.order;
                info.m_szTitle        = DRAVEVANHelper.ConvertToBytes(activityData.activitiTitle);
                info.m_szSimpleInfo   = DRAVEVANHelper.ConvertToBytes(activityData.activityDescription);
                info.m_szDetailInfo   = DRAVEVANHelper.ConvertToBytes(activityData.detailDescription);
                info.m_uPreCon        = (uint)activityData.joinCon;
                info.m_uPreConTarget  = (uint)activityData.joinConParam;
                info.m_uRewardCon     = (uint)activityData.completeCon;

                int temp = 0;
                for (int j = 0; j < activityData.reward.Length; j++)
                {
                    int tmp = activityData.reward[j];
                    if (tmp > 0)
                        temp++;
                }
                ActivityReward[] ARs = new ActivityReward[temp];
                int i = 0;
                for (int j = 0; j < activityData.reward.Length; j++)
                {
                    int rewardIndex = activityData.reward[j];
                    if (rewardIndex == 0)
                        continue;
                    ActivityRewardGroupData ard = GetActivityRewardDataById(rewardIndex);
                    ActivityReward ARAdd = new ActivityReward();
                    ARAdd.m_szTitle = DRAVEVANHelper.ConvertToBytes(activityData.description[i]);
                    ARAdd.m_uTarget = (uint)activityData.target[i];

                    RewardItem[] RIs = new RewardItem[5];
                    for (int k = 0; k < ard.item.Length; k++)
                        RIs[k] = new RewardItem() { m_nItemId = ard.item[k], m_nNum = ard.num[k] };

                    ARAdd.m_stItems = RIs;
                    ARs[i] = ARAdd;
                    i++;
                }
                info.m_stRewardLevels = ARs;
                _activityInfoDict.Add(info.m_uId, info);
            }

            foreach (ActivityInfo info in _activityInfoDict.Values)
            {
                ActivityData data = new ActivityData();
                data.m_uId = info.m_uId;
                data.m_uPreConParams = new uint[1];
                data.m_uConParam = new uint[1];
                data.m_uPreConParams[0] = (uint)UnityEngine.Random.Range(10,20);
                data.m_uConParam[0] = (uint)UnityEngine.Random.Range(1, 1);

                _activityDataDict.Add(data.m_uId, data);
            }
            CalculateFinishActivityCount();
            UpdateActivityStatus();
        }

        private Assets.GameLogic.Data.ActivityData GetActivityDataById(int id)
        {
            return _activityDataMgr.GetData(id) as Assets.GameLogic.Data.ActivityData;
        }

        private ActivityRewardGroupData GetActivityRewardDataById(int id)
        {
            return _rewardDataMgr.GetData(id) as ActivityRewardGroupData;
        }


        public CProto.ActivityData GetActivityData(uint id)
        {
            // Resolves to the uint overload, so it reads the server progress dictionary and
            // returns null for an unknown id.
            return GetActivityDataById(id);
        }


        /// <summary>
        /// The optional handler is passed to ExcuteCmd together with the internal callback that
        /// rebuilds the dictionaries.
        /// </summary>
        public void RequestActivityList(OnCmdComplete handler = null)
        {
            CMD_ACTIVITY_GET_LISTCS cs = new CMD_ACTIVITY_GET_LISTCS();
            cs.Cmd = command.CMD_ACTIVITY_GET_LIST;

            // The callback replaces both dictionaries entirely; Dictionary.Add throws if the
            // response repeats an id.
            GameLayer.NetCmdSystem.ExcuteCmd(cs, delegate(PackSC result)
            {
                CMD_ACTIVITY_GET_LISTSC scCMD_ACTIVITY_GET_LIST = result.scCMD_ACTIVITY_GET_LIST;
                _activityInfoDict.Clear();

                _activityDataDict.Clear();
                GameLayer.RoleSystem.ReleaseDailyChangeFlag(13);

                ActivityInfo[] activityList = scCMD_ACTIVITY_GET_LIST.m_activityList;
                foreach (ActivityInfo list in activityList)
                {
                    uint infoUid = list.m_uId;

                    _activityInfoDict.Add(infoUid, list);
                    ActivityData data2 = list.m_stData;
                    // Each info carries its own progress in m_stData, so info and data stay paired
                    // after a list refresh.
                    AddActivityData(data2);
                }
                UpdateActivityStatus();
                if (OnActivityChangeEvent != null)
                {
                    OnActivityChangeEvent();
                }
            }, handler, 1f);
        }

        private void AddActivityData(ActivityData activityData)
        {
            uint id = activityData.m_uId;
            _activityDataDict.Add(id, activityData);
        }

        private ActivityInfo GetActivityInfoById(uint id)
        {
            ActivityInfo info;
            _activityInfoDict.TryGetValue(id, out info);
            return info;
        }

        private ActivityData GetActivityDataById(uint id)
        {
            ActivityData data;
            _activityDataDict.TryGetValue(id, out data);
            return data;
        }

        /// <summary>
        /// 不需要週期刷新，和activity list一樣
        /// </summary>
        public void RequestActivityData()
        {
            CMD_ACTIVITY_GET_DATACS cs = new CMD_ACTIVITY_GET_DATACS();
            cs.Cmd = command.CMD_ACTIVITY_GET_DATA;

            GameLayer.NetCmdSystem.ExcuteCmd(cs, delegate(PackSC result)
            {
                GameLayer.RoleSystem.ReleaseDailyChangeFlag(14);
                CMD_ACTIVITY_GET_DATASC scCMD_ACTIVITY_GET_DATA = result.scCMD_ACTIVITY_GET_DATA;
                ActivityData[] list = scCMD_ACTIVITY_GET_DATA.m_activityDataList;
                // Only progress is replaced; infos stay as the last list request loaded them. Any
                // info id missing from this response leaves UpdateActivityStatus with no data for
                // it.
                _activityDataDict.Clear();
                foreach (ActivityData data in list)
                {
                    AddActivityData(data);
                }
                UpdateActivityStatus();
                if (OnActivityDataChangeEvent != null)
                {
                    OnActivityDataChangeEvent();
                }
            }, null, 1f);
        }

        private void UpdateActivityStatus()
        {
            foreach (KeyValuePair<uint, ActivityInfo> pair in _activityInfoDict)
            {
                ActivityInfo info = pair.Value;
                int myCon = (int)info.m_uPreCon;
                int myConTarget = (int)info.m_uPreConTarget;
                ActivityData data = GetActivityDataById(info.m_uId);
                // Reads element 0 of both progress arrays, so each array must hold at least one
                // value.
                int myConProcess = (int)data.m_uPreConParams[0];
                int myConNow = (int)data.m_uConParam[0];
                // When the precondition fails, every level is reset to 0, whatever its flag bit
                // says.
                bool flag = CheckActivityPreCondition(myCon, myConProcess, myConTarget);
                if (!flag)
                {
                    foreach (ActivityReward reward in info.m_stRewardLevels)
                    {
                        reward.m_status = 0;
                    }
                }
                else
                {
                    int idx = 0;
                    foreach (ActivityReward reward in info.m_stRewardLevels)
                    {
                        // A level gets status 2 when bit idx of m_uRewardFlag is set. Example:
                        // flag 5 (binary 101) gives levels 0 and 2 status 2, and level 1 gets 1 if
                        // myConNow reaches its m_uTarget, otherwise 0.
                        bool flag2 = (data.m_uRewardFlag & (uint)Mathf.Pow(2f, (float) idx)) != 0;
                        if (flag2)
                        {
                            reward.m_status = 2;
                        }
                        else
                        {
                            bool flag3 = myConNow >= reward.m_uTarget;
                            //已完成
                            reward.m_status = !flag3 ? 0 : 1;
                        }
                        idx++;
                    }
                }
            }
            CalculateFinishActivityCount();
        }

        private bool CheckActivityPreCondition(int con, int ConProcess, int ConTarget)
        {
            // Condition type 0 has no precondition. Types 3 and 4 only need progress above 0, and
            // any other type needs progress at or above the target. Example: type 1 with progress
            // 12 and target 15 fails.
            if (con == 0)
            {
                return true;
            }
            if (con == 3 || con == 4)
            {
                return ConProcess > 0;
            }
            return ConProcess >= ConTarget;
        }

        public void ActivityReward(int activityId, int level, OnCmdComplete handler)
        {
            CMD_ACTIVITY_GET_REWARDCS cs = new CMD_ACTIVITY_GET_REWARDCS();
            cs.Cmd = command.CMD_ACTIVITY_GET_REWARD;
            cs.m_uId = (uint)activityId;
            cs.m_uLevel = (uint)level;

            // The level reported back by the server, not the one requested, is the level that gets
            // marked.
            GameLayer.NetCmdSystem.ExcuteCmd(cs, delegate(PackSC result)
            {
                CMD_ACTIVITY_GET_REWARDSC scCMD_ACTIVITY_GET_REWARD = result.scCMD_ACTIVITY_GET_REWARD;
                UpdateActivityFinshStatus(scCMD_ACTIVITY_GET_REWARD.m_uId, scCMD_ACTIVITY_GET_REWARD.m_uLevel, 2);
                if (OnActivityDataChangeEvent != null)
                {
                    OnActivityDataChangeEvent();
                }
            }, handler, 1f);
        }

        private void UpdateActivityFinshStatus(uint id, uint level, int status)
        {
            ActivityData data = GetActivityDataById(id);
            // Adds 2^level to the flag (level 2 adds 4), which is the bit UpdateActivityStatus
            // tests for that level.
            data.m_uRewardFlag += (uint)Mathf.Pow(2f, level);
            ActivityInfo info = GetActivityInfoById(id);
            int idx = (int)level;
            // Only this level's status and the tallies are refreshed; UpdateActivityStatus is not
            // rerun. level must be a valid index into m_stRewardLevels.
            info.m_stRewardLevels[idx].m_status = status;
            CalculateFinishActivityCount();
        }

        private void CalculateFinishActivityCount()
        {
            int count = 0;
            // Rebuilt from scratch each time, so activities dropped from the info dictionary also
            // leave the per-activity tally.
            _activity2FinishDict.Clear();
            foreach (ActivityInfo info in _activityInfoDict.Values)
            {
                int activityId = (int)info.m_uId;
                _activity2FinishDict.Add(activityId, 0);
                foreach (ActivityReward reward in info.m_stRewardLevels)
                {
                    if (reward.m_status == 1)
                    {
                        count++;
                        _activity2FinishDict[activityId]++;
                    }
                }
            }
            finishActivityCount = count;
        }

        public bool RequestActivityExistFinish(int activityId)
        {
            // Uses the indexer, so an id missing from the last tally throws KeyNotFoundException
            // instead of returning false.
            return _activity2FinishDict[activityId] > 0;
        }

        public void ErrorDispatcher(command cmd, ErrorCodeDef.CONSTANT errorCode)
        {
            
        }
    }
}
