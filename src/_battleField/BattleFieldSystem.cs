/*
 * Drives the client side of the battlefield mode: it loads the match and buff-group tables, builds
 * the fight-point tree from the role sync, and sends battlefield commands whose responses update
 * the shared BattleFieldData. OnBattleStart and OnBattleEndVertify both read
 * currentBattlePointData, so it must be set before either runs. The buff list and the
 * per-mercenary state list are overwritten by each reward, fight-over and sync response, and point
 * changes reach listeners through BattleFieldPointUpdateEvent. Point layouts are either taken from
 * the server or computed by the mapper and uploaded.
 */
namespace _battleField
{
    using _ErrorDispatcher;
    using Assets.Core.DataManager;
    using Assets.GameLogic.Data;
    using BattleFieldMapper;
    using CProto;
    using SimpleTree;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class BattleFieldSystem : IDisposable, IBattleFieldSystem, IErrorDispatcher
    {
        /// <summary>
        /// Created on the first InitSystem call and replaced wholesale by OnResetBattleField; most
        /// members dereference it, so they assume InitSystem has already run.
        /// </summary>
        private BattleFieldData _battleFieldData;
        private DataManager<BattleFieldBuffGroupData> _battlefieldBuffGroupData;
        private DataManager<BattlefieldMatchData> _battlefieldMatchData;
        /// <summary>
        /// Copy of the match table keyed by id, filled once in the constructor.
        /// </summary>
        private Dictionary<int, BattlefieldMatchData> _matchData;
        private Dictionary<int, BattleFieldBuffGroupData> _buffGroupData;
        private BattleFieldMapper _pointMapper;
        /// <summary>
        /// Completion callback kept while a fight-over verification is in flight; InitSystem calls
        /// it if a sync arrives before the response.
        /// </summary>
        private OnCmdComplete _handler;
        /// <summary>
        /// False between sending the fight-over request and handling its response; it starts as
        /// true.
        /// </summary>
        private bool battlezoneEndVertify;

        public BattleFieldSystem()
        {
            this._battlefieldBuffGroupData = new DataManager<BattleFieldBuffGroupData>();
            this._battlefieldMatchData = new DataManager<BattlefieldMatchData>();
            this._matchData = new Dictionary<int, BattlefieldMatchData>();
            this._buffGroupData = new Dictionary<int, BattleFieldBuffGroupData>();
            this._pointMapper = new BattleFieldMapper();
            this.battlezoneEndVertify = true;
            GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);
            this._battlefieldBuffGroupData.Load("Data/BattleFieldBuffGroupData");
            this._battlefieldMatchData.Load("Data/BattlefieldMatchData");
            // Both tables are loaded before their keys are copied below, and Dictionary.Add throws
            // if a key repeats.
            List<object> keys = null;
            this._battlefieldMatchData.GetKeyList(ref keys);
            foreach (object obj2 in keys)
            {
                this._matchData.Add((int) obj2, this._battlefieldMatchData.GetData((int) obj2) as BattlefieldMatchData);
            }
            this._battlefieldBuffGroupData.GetKeyList(ref keys);
            foreach (object obj3 in keys)
            {
                this._buffGroupData.Add((int) obj3, this._battlefieldBuffGroupData.GetData((int) obj3) as BattleFieldBuffGroupData);
            }
            // When daily change 16 fires, the changed points are fetched from the server.
            GameLayer.RoleSystem.RegisterDailyChange(16, new Action(this.RequestChangedPoints));
        }

        /// <summary>
        /// Builds the point tree from the server points, then places them. pos holds flat triples
        /// of point index, x and y, so two points need six ints: [5,10,20,7,30,40] puts point 5 at
        /// (10,20) and point 7 at (30,40). A null or wrongly sized array, or an index that is not
        /// in the tree, falls back to the mapper, which also uploads the layout it computes. If
        /// Build returns false, nothing is placed.
        /// </summary>
        private void ConstructPointTree(BattleFieldFightPointData[] fightPointDatas, int[] pos)
        {
            // The query is lazy, so each BattleFieldPointData is created while Build enumerates
            // it.
            IEnumerable<BattleFieldPointData> datas = from d in fightPointDatas select new BattleFieldPointData(d);
            if (this._battleFieldData.pointTree.Build(datas))
            {
                if ((pos != null) && (pos.Length == (fightPointDatas.Length * 3)))
                {
                    for (int i = 0; i < pos.Length; i += 3)
                    {
                        int pointIdx = pos[i];
                        BattleFieldPointData battleFieldPointData = this.GetBattleFieldPointData(pointIdx);
                        // Positions set by earlier triples stay in place, but the mapper then lays
                        // out the whole tree again.
                        if (battleFieldPointData == null)
                        {
                            this.MapNodePointsPos();
                            return;
                        }
                        battleFieldPointData.point = new Point(pos[i + 1], pos[i + 2]);
                    }
                }
                else
                {
                    // Only a non-empty array of the wrong size logs an error; a null or empty
                    // array goes to the mapper without logging.
                    if ((pos != null) && ((pos.Length != (fightPointDatas.Length * 3)) && (pos.Length != 0)))
                    {
                        Debugger.LogError("服务器数据和客户端数据不吻合");
                    }
                    this.MapNodePointsPos();
                }
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Shows a UI error only for the battlefield codes listed here; this method leaves every
        /// other code alone.
        /// </summary>
        public void ErrorDispatcher(command cmd, ErrorCodeDef.CONSTANT errorCode)
        {
            if ((((errorCode == ErrorCodeDef.CONSTANT.ERROR_BATTLEFIELD_POINT_FIND) || (errorCode == ErrorCodeDef.CONSTANT.ERROR_BATTLEFIELD_POINT_PACK)) || ((errorCode == ErrorCodeDef.CONSTANT.ERROR_BATTLEFIELD_TABLE) || (errorCode == ErrorCodeDef.CONSTANT.ERROR_BATTLEFIELD_NEW_POINT))) || (((errorCode == ErrorCodeDef.CONSTANT.ERROR_BATTLEFIELD_HAVE_REWARD) || (errorCode == ErrorCodeDef.CONSTANT.ERROR_BATTLEFIELD_REWARD_TYPE)) || (errorCode == ErrorCodeDef.CONSTANT.ERROR_BATTLEFIELD_BUFF)))
            {
                UIManager.ShowCmdError(cmd, errorCode, null);
            }
        }

        /// <summary>
        /// Requests the reward for point levelID. On response, the buff list and mercenary state
        /// list are replaced from the reply and the point's reward flag is stored. Then point
        /// listeners, rewardEvent (given levelID) and handler (given the reward items) run in that
        /// order. handler is called with no null check, so it must be set.
        /// </summary>
        public void GainReward(int levelID, Action<TrBarRewardItem[]> handler)
        {
            CMD_BATTLE_FIELD_REWARDCS data = new CMD_BATTLE_FIELD_REWARDCS {
                Cmd = command.CMD_BATTLE_FIELD_REWARD,
                m_nPointIdx = levelID
            };
            GameLayer.NetCmdSystem.ExcuteCmd(data, delegate (PackSC pack) {
                CMD_BATTLE_FIELD_REWARDSC scCMD_BATTLE_FIELD_REWARD = pack.scCMD_BATTLE_FIELD_REWARD;
                this._battleFieldData.buffInfoList.Clear();
                this._battleFieldData.buffInfoList.AddRange(scCMD_BATTLE_FIELD_REWARD.m_szBuffInfo);
                this._battleFieldData.stateChanggeMerData.Clear();
                int num2 = scCMD_BATTLE_FIELD_REWARD.m_listMersCast_arraylen;
                for (int i = 0; i < num2; i++)
                {
                    AttrChangeMerData item = new AttrChangeMerData {
                        m_nMerId = scCMD_BATTLE_FIELD_REWARD.m_listMersCast[i].m_nMerId,
                        m_nMerHp = scCMD_BATTLE_FIELD_REWARD.m_listMersCast[i].m_nMerHp,
                        m_nMerStat = scCMD_BATTLE_FIELD_REWARD.m_listMersCast[i].m_nMerStat,
                        m_nMerAnger = scCMD_BATTLE_FIELD_REWARD.m_listMersCast[i].m_nMerAnger
                    };
                    this._battleFieldData.stateChanggeMerData.Add(item);
                }
                // The reply's point index must exist in the tree, because the result is
                // dereferenced without a check.
                BattleFieldPointData battleFieldPointData = this.GetBattleFieldPointData(scCMD_BATTLE_FIELD_REWARD.m_nPointIdx);
                battleFieldPointData.data.m_nRewardFlag = scCMD_BATTLE_FIELD_REWARD.m_nRewardFlag;
                // Any non-zero reward flag sets the point's flag to 2; a zero flag leaves m_nFlag
                // unchanged.
                if (battleFieldPointData.data.m_nRewardFlag != 0)
                {
                    battleFieldPointData.data.m_nFlag = 2;
                }
                this.RaisePointUpdateEvent(scCMD_BATTLE_FIELD_REWARD.m_nPointIdx);
                if (this.rewardEvent != null)
                {
                    this.rewardEvent(levelID);
                }
                handler(scCMD_BATTLE_FIELD_REWARD.m_itReward);
            }, null, 1f);
        }

        /// <summary>
        /// Reads through the DataManager rather than _matchData, and the as-cast yields null when
        /// the stored value is not a BattlefieldMatchData.
        /// </summary>
        public BattlefieldMatchData GetFieldMathData(int id)
        {
            return (this._battlefieldMatchData.GetData(id) as BattlefieldMatchData);
        }

        public BattleFieldBuffGroupData GetBuffGroupDataById(int id)
        {
            return (this._battlefieldBuffGroupData.GetData(id) as BattleFieldBuffGroupData);
        }

        /// <summary>
        /// Searches the current point tree by index and returns the node's data, or null when no
        /// node matches.
        /// </summary>
        public BattleFieldPointData GetBattleFieldPointData(int idx)
        {
            BattleFieldPointData data;
            TreeNode<BattleFieldPointData> node = this._battleFieldData.pointTree.Search(idx);
            if (node != null)
            {
                data = node.data;
            }
            else
            {
                data = null;
            }
            return data;
        }

        public BattlefieldMatchData GetRandomBuffFieldMathData()
        {
            BattlefieldMatchData matchData = null;
            foreach (BattlefieldMatchData data2 in this.battlefieldMatchData)
            {
            }
            return matchData;
        }

        /// <summary>
        /// Total allowed resets are the free crystal resets plus the VIP-based count; for example,
        /// 2 + 3 = 5.
        /// </summary>
        public int GetBattleFieldResetNumMax()
        {
            int crystalFreeResetTimes = this.GetBattleFieldCrystalFreeResetTimes();
            return (crystalFreeResetTimes + GameLayer.RoleSystem.GetConsumeTimesByVipLevel(ConsumeType.BattleZone, -1));
        }

        public int GetBattleFieldCrystalFreeResetTimes()
        {
            int buildingType = 7;
            int buildingParam = GameLayer.CampSystem.GetBuildingParam(buildingType, 3);
            return buildingParam;
        }

        /// <summary>
        /// Lets the mapper compute positions for every node. On success they are sent to the
        /// server; otherwise an error is logged and nothing is sent.
        /// </summary>
        private void MapNodePointsPos()
        {
            if (this._pointMapper.Map(this._battleFieldData.pointTree))
            {
                this.RequestSetPointPos();
            }
            else
            {
                Debugger.LogError("布局错位");
            }
        }

        /// <summary>
        /// Applies a role sync. It keeps the existing BattleFieldData object if there is one,
        /// copies the reset count and buffs, rebuilds the point tree with the server positions, and
        /// replaces the mercenary state list. resetEvent fires last.
        /// </summary>
        public void InitSystem(RoleSyncData data)
        {
            if (this._battleFieldData == null)
            {
                this._battleFieldData = new BattleFieldData();
            }
            BattleFieldSyncData battleFieldSyncData = data.m_stBattleFieldData;
            this._battleFieldData.resetNum = battleFieldSyncData.m_nResetNum;
            this._battleFieldData.buffLen = battleFieldSyncData.m_szBuffInfo_arraylen;
            this._battleFieldData.buffInfoList.Clear();
            this._battleFieldData.buffInfoList.AddRange(battleFieldSyncData.m_szBuffInfo);
            this.ConstructPointTree(battleFieldSyncData.m_szFightPointInfo, battleFieldSyncData.m_szFightPointPos);
            this._battleFieldData.stateChanggeMerData.Clear();
            int num = battleFieldSyncData.m_listMersCast_arraylen;
            for (int i = 0; i < num; i++)
            {
                AttrChangeMerData item = new AttrChangeMerData();
                item.m_nMerId = battleFieldSyncData.m_listMersCast[i].m_nMerId;
                item.m_nMerHp = battleFieldSyncData.m_listMersCast[i].m_nMerHp;
                item.m_nMerStat = battleFieldSyncData.m_listMersCast[i].m_nMerStat;
                item.m_nMerAnger = battleFieldSyncData.m_listMersCast[i].m_nMerAnger;
                this._battleFieldData.stateChanggeMerData.Add(item);
            }
            // If a fight-over verification is still pending, the stored handler is called and an
            // error is logged. The flag and _handler are not cleared here, so another sync that
            // arrives before the response calls the handler again.
            if (!this.battlezoneEndVertify)
            {
                if (this._handler != null)
                {
                    this._handler();
                }
                Debugger.LogError(string.Format("此时显示结算界面可能不正确 battlezoneEndVertify:{0}", this.battlezoneEndVertify));
            }
            if (this.resetEvent != null)
            {
                this.resetEvent();
            }
        }

        /// <summary>
        /// Sends the fight result for currentBattlePointData. Enemy status is taken from the first
        /// enemy team: id, HP truncated to int and rage, with state left at its default. This is
        /// then merged into the point's stored enemy list, where entries from this battle win and
        /// stored enemies absent from it are kept. For example, stored {A,B} and battle {A'} give
        /// {A',B}. The merge is written to the point before the server replies.
        /// </summary>
        public void OnBattleEndVertify(VerifyBattleRequest vertifyData, Action<CMD_BATTLE_FIELD_FIGHT_OVERSC> handle, OnCmdComplete handler)
        {
            CMD_BATTLE_FIELD_FIGHT_OVERCS data = new CMD_BATTLE_FIELD_FIGHT_OVERCS {
                Cmd = command.CMD_BATTLE_FIELD_FIGHT_OVER
            };
            vertifyData.m_nLevel = this.currentBattlePointData.data.m_nIdx;
            data.m_stVerifyData = vertifyData;
            data.m_listEnmeyStatus = (from e in GameLayer.BattleSystem.battleContext.enemyTeams[0] select new BattleFieldMerData { m_nMerId = e.actorID, m_nMerHp = (int) e.battleAtt.HP, m_nMerAnger = e.rageManager.Rage }).ToArray<BattleFieldMerData>();
            data.m_listEnmeyStatus_arraylen = (short) data.m_listEnmeyStatus.Length;
            BattleFieldPointData battleFieldPointData = this.GetBattleFieldPointData(this.currentBattlePointData.data.m_nIdx);
            List<BattleFieldMerData> list = new List<BattleFieldMerData>(data.m_listEnmeyStatus);
            foreach (BattleFieldMerData data2 in battleFieldPointData.data.m_listEnmeyStatus)
            {
                BattleFieldMerData origin = data2;
                if (!list.Any<BattleFieldMerData>(delegate (BattleFieldMerData e) {
                    return e.m_nMerId == origin.m_nMerId;
                }))
                {
                    list.Add(origin);
                }
            }
            battleFieldPointData.data.m_listEnmeyStatus = list.ToArray();
            battleFieldPointData.data.m_listEnmeyStatus_arraylen = (short) list.Count;
            // Marks the verification as pending; OnBattleVertifyResult clears it, and InitSystem
            // checks it.
            this.battlezoneEndVertify = false;
            this._handler = handler;
            // The system's own update runs before the caller's handle, so handle sees the
            // refreshed point and buffs.
            GameLayer.NetCmdSystem.ExcuteCmd(data, delegate (PackSC packSc) {
                this.OnBattleVertifyResult(packSc);
                handle(packSc.scCMD_BATTLE_FIELD_FIGHT_OVER);
            }, handler, 1f);
        }

        /// <summary>
        /// Clears the pending state, replaces the buffs and mercenary state list from the reply,
        /// and stores the server's flag on the point before notifying listeners. The reply's point
        /// index must exist in the tree.
        /// </summary>
        private void OnBattleVertifyResult(PackSC pack)
        {
            this.battlezoneEndVertify = true;
            this._handler = null;
            CMD_BATTLE_FIELD_FIGHT_OVERSC scCMD_BATTLE_FIELD_FIGHT_OVER = pack.scCMD_BATTLE_FIELD_FIGHT_OVER;
            this._battleFieldData.buffLen = scCMD_BATTLE_FIELD_FIGHT_OVER.m_szBuffInfo_arraylen;
            this._battleFieldData.buffInfoList.Clear();
            this._battleFieldData.buffInfoList.AddRange(scCMD_BATTLE_FIELD_FIGHT_OVER.m_szBuffInfo);
            this._battleFieldData.stateChanggeMerData.Clear();
            foreach (BattleFieldMerData data in scCMD_BATTLE_FIELD_FIGHT_OVER.m_listMersCast)
            {
                AttrChangeMerData item = new AttrChangeMerData {
                    m_nMerHp = data.m_nMerHp,
                    m_nMerId = data.m_nMerId,
                    m_nMerAnger = data.m_nMerAnger,
                    m_nMerStat = data.m_nMerStat
                };
                this._battleFieldData.stateChanggeMerData.Add(item);
            }
            BattleFieldPointData battleFieldPointData = this.GetBattleFieldPointData(scCMD_BATTLE_FIELD_FIGHT_OVER.m_nPointIdx);
            battleFieldPointData.data.m_nFlag = scCMD_BATTLE_FIELD_FIGHT_OVER.m_nFlag;
            this.RaisePointUpdateEvent(scCMD_BATTLE_FIELD_FIGHT_OVER.m_nPointIdx);
        }

        /// <summary>
        /// Tells the server which mercenaries start the fight. merIds must not be null, its length
        /// is sent as a short, and the reply body is ignored.
        /// </summary>
        public void ReportBattleBegin(int[] merIds, OnCmdComplete handler)
        {
            CMD_BATTLE_FIELD_FIGHT_BEGINCS data = new CMD_BATTLE_FIELD_FIGHT_BEGINCS {
                Cmd = command.CMD_BATTLE_FIELD_FIGHT_BEGIN,
                m_cast = merIds,
                m_cast_arraylen = (short) merIds.Length
            };
            GameLayer.NetCmdSystem.ExcuteCmd(data, delegate (PackSC pack) {
            }, handler, 1f);
        }

        /// <summary>
        /// Sends the prepare request. Each mercenary in the reply that is not yet in the state list
        /// is added, while tracked mercenaries keep their recorded HP, state and anger. For
        /// example, a list {1,2} and a reply {2,3} give {1,2,3}, with 2 unchanged.
        /// </summary>
        private void PrepareBattle(OnCmdComplete handler)
        {
            CMD_BATTLE_FIELD_FIGHT_PREPARECS request = new CMD_BATTLE_FIELD_FIGHT_PREPARECS();
            request.Cmd = command.CMD_BATTLE_FIELD_FIGHT_PREPARE;
            GameLayer.NetCmdSystem.ExcuteCmd(request, delegate (PackSC pack) {
                CMD_BATTLE_FIELD_FIGHT_PREPARESC scCMD_BATTLE_FIELD_FIGHT_PREPARE = pack.scCMD_BATTLE_FIELD_FIGHT_PREPARE;
                List<AttrChangeMerData> stateChanggeMerData = this._battleFieldData.stateChanggeMerData;
                foreach (BattleFieldMerData data in scCMD_BATTLE_FIELD_FIGHT_PREPARE.m_listMersCast)
                {
                    AttrChangeMerData item = stateChanggeMerData.Find(delegate (AttrChangeMerData d) {
                        return d.m_nMerId == data.m_nMerId;
                    });
                    if (item == null)
                    {
                        item = new AttrChangeMerData();
                        item.Unpack(data);
                        stateChanggeMerData.Add(item);
                    }
                }
            }, handler, 1f);
        }

        /// <summary>
        /// Point changes from reward, fight-over and changed-point responses all go through here,
        /// so listeners receive the point index through EventManager.
        /// </summary>
        private void RaisePointUpdateEvent(int pointIdx)
        {
            EventManager.Instance.TriggerEvent(new BattleFieldPointUpdateEvent(pointIdx));
        }

        /// <summary>
        /// Requests a battlefield reset; OnResetBattleField handles the reply.
        /// </summary>
        public void ResetBattleField(OnCmdComplete handler)
        {
            CMD_BATTLE_FIELD_RESETCS data = new CMD_BATTLE_FIELD_RESETCS {
                Cmd = command.CMD_BATTLE_FIELD_RESET
            };
            GameLayer.NetCmdSystem.ExcuteCmd(data, new NetMsgHandler(this.OnResetBattleField), handler, 1f);
        }

        /// <summary>
        /// Replaces BattleFieldData with a fresh instance, so the state list, buffs and positions
        /// start empty. Callers holding lists taken earlier from battleFieldBuffList or
        /// stateChanggeMerData keep the old objects. Points are rebuilt without positions, so the
        /// mapper lays them out and uploads them. The VIP reset count updates the daily limit
        /// before resetEvent fires.
        /// </summary>
        private void OnResetBattleField(PackSC pack)
        {
            CMD_BATTLE_FIELD_RESETSC scCMD_BATTLE_FIELD_RESET = pack.scCMD_BATTLE_FIELD_RESET;
            this._battleFieldData = new BattleFieldData();
            this._battleFieldData.resetNum = scCMD_BATTLE_FIELD_RESET.m_nResetNum;
            this.ConstructPointTree(scCMD_BATTLE_FIELD_RESET.m_szFightPointInfo, null);
            this._battleFieldData.buffInfoList.Clear();
            this._battleFieldData.buffLen = 0;
            GameLayer.RoleSystem.UpdateDailyLimit(ConsumeType.BattleZone, scCMD_BATTLE_FIELD_RESET.m_nVipResetNum);
            if (this.resetEvent != null)
            {
                this.resetEvent();
            }
        }

        /// <summary>
        /// Sets up the enemy for currentBattlePointData, which must be set: enemy type 2 uses the
        /// point's mercenary copies, and any other type uses its monster ids. It then clears the
        /// battle's mercenary list and sends the prepare request.
        /// </summary>
        public void OnBattleStart(OnCmdComplete handler)
        {
            if (this.currentBattlePointData.data.m_nEnemyType == 2)
            {
                GameLayer.BattleSystem.SetFightEnemyMer(new List<MercenaryData>(this.currentBattlePointData.m_listMersCast), null);
            }
            else
            {
                GameLayer.BattleSystem.SetFightEnemyMonster(this.currentBattlePointData.data.m_szEnemyMonId);
            }
            GameLayer.BattleSystem.ClearBattleFieldMercenaryList();
            this.PrepareBattle(handler);
        }

        /// <summary>
        /// Runs on daily change 16; once the changed points are applied, flag 16 is released.
        /// </summary>
        private void RequestChangedPoints()
        {
            CMD_BATTLE_FIELD_GET_POINT_CHGCS data = new CMD_BATTLE_FIELD_GET_POINT_CHGCS {
                Cmd = command.CMD_BATTLE_FIELD_GET_POINT_CHG
            };
            GameLayer.NetCmdSystem.ExcuteCmd(data, delegate (PackSC pack) {
                CMD_BATTLE_FIELD_GET_POINT_CHGSC scCMD_BATTLE_FIELD_GET_POINT_CHG = pack.scCMD_BATTLE_FIELD_GET_POINT_CHG;
                this.UpdatePoints(scCMD_BATTLE_FIELD_GET_POINT_CHG.m_szFightPointInfo);
                GameLayer.RoleSystem.ReleaseDailyChangeFlag(16);
            }, null, 1f);
        }

        /// <summary>
        /// Replaces the data of existing points in place. SetData does not touch point, so layout
        /// positions survive. Each index must already be in the tree, since the lookup result is
        /// used without a null check.
        /// </summary>
        private void UpdatePoints(IEnumerable<BattleFieldFightPointData> fightPointDatas)
        {
            foreach (BattleFieldFightPointData data in fightPointDatas)
            {
                BattleFieldPointData battleFieldPointData = this.GetBattleFieldPointData(data.m_nIdx);
                battleFieldPointData.SetData(data);
                this.RaisePointUpdateEvent(data.m_nIdx);
            }
        }

        /// <summary>
        /// Flattens the tree into index, x and y triples, the same layout ConstructPointTree reads
        /// back on sync, and sends them; the array length goes out as a short and the reply is
        /// ignored.
        /// </summary>
        private void RequestSetPointPos()
        {
            BattleFieldPointTree pointTree = this._battleFieldData.pointTree;
            List<int> list = new List<int>();
            foreach (TreeNode<BattleFieldPointData> node in pointTree)
            {
                list.Add(node.data.data.m_nIdx);
                list.Add(node.data.point.x);
                list.Add(node.data.point.y);
            }
            CMD_BATTLE_FIELD_POINT_POS_SETCS data = new CMD_BATTLE_FIELD_POINT_POS_SETCS {
                Cmd = command.CMD_BATTLE_FIELD_POINT_POS_SET,
                m_szFightPointPos = list.ToArray()
            };
            data.m_szFightPointPos_arraylen = (short) data.m_szFightPointPos.Length;
            GameLayer.NetCmdSystem.ExcuteCmd(data, delegate (PackSC pack) {
            }, null, 1f);
        }

        public BattleFieldData battleFieldData
        {
            get
            {
                return this._battleFieldData;
            }
            private set
            {
                this._battleFieldData = value;
            }
        }

        /// <summary>
        /// Invoked after a reward response, with the requested point index.
        /// </summary>
        public Action<int> rewardEvent { get; set; }

        /// <summary>
        /// Invoked at the end of InitSystem and after a reset response.
        /// </summary>
        public Action resetEvent { get; set; }

        public bool availLevelChanged { get; set; }

        public BattleFieldPointData currentBattlePointData { get; set; }

        /// <summary>
        /// True only when the state list tracks as many mercenaries as the player owns and none of
        /// them has HP above 0 with a state other than 1. For example, three owned and three
        /// tracked, all at 0 HP, gives true; one tracked at 50 HP with state 0 gives false; two
        /// tracked out of three owned gives false.
        /// </summary>
        public bool hasBattleMer
        {
            get
            {
                return (((this._battleFieldData.stateChanggeMerData != null) && (this._battleFieldData.stateChanggeMerData.Count == GameLayer.MercenarySystem.MercenaryDict.Count)) && (this._battleFieldData.stateChanggeMerData.Count((AttrChangeMerData data) => (data.m_nMerHp > 0) && (data.m_nMerStat != 1)) == 0));
            }
        }

        /// <summary>
        /// Tests the 4 bit of parameter 0 of building type 7; for example, 5 (binary 101) gives
        /// true and 3 gives false.
        /// </summary>
        public bool isOpen
        {
            get
            {
                int buildingParam = GameLayer.CampSystem.GetBuildingParam(7, 0);
                return ((buildingParam & 4) != 0);
            }
        }

        /// <summary>
        /// Remaining resets are the maximum minus the used count, for example 5 − 1 = 4; the value
        /// goes negative if the used count exceeds the maximum.
        /// </summary>
        public int resetLeftNum
        {
            get
            {
                return (this.GetBattleFieldResetNumMax() - this._battleFieldData.resetNum);
            }
        }

        /// <summary>
        /// True when the VIP consume count is not negative and the free crystal resets are used up,
        /// for example 2 free resets with resetNum at 2.
        /// </summary>
        public bool CrystalReset
        {
            get
            {
                return ((GameLayer.RoleSystem.GetConsumeTimesByConsumeType(ConsumeType.BattleZone) >= 0) && (this._battleFieldData.resetNum >= this.GetBattleFieldCrystalFreeResetTimes()));
            }
        }

        /// <summary>
        /// Builds a new list from the loaded table on each access.
        /// </summary>
        public List<BattlefieldMatchData> battlefieldMatchData
        {
            get
            {
                return this._battlefieldMatchData.Data.Values.ToList<BattlefieldMatchData>();
            }
        }

        /// <summary>
        /// Also builds a new list on each access, so edits to it do not reach the table.
        /// </summary>
        public List<BattleFieldBuffGroupData> battleFieldBuffGroupData
        {
            get
            {
                return this._battlefieldBuffGroupData.Data.Values.ToList<BattleFieldBuffGroupData>();
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, and that list is replaced along with BattleFieldData
        /// on reset.
        /// </summary>
        public List<BattleFieldBuffData> battleFieldBuffList
        {
            get
            {
                return this._battleFieldData.buffInfoList;
            }
        }
    }
}
