/// <summary>
/// 实现佣兵系统
/// </summary>
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using CProto;
using Assets.Core;
using Assets.Core.Helper;
using System.Text;
using _ErrorDispatcher;

namespace _Mercenary
{

    /// <summary>
    /// Holds the player's owned mercenaries keyed by base id and builds lookup tables from the
    /// static mercenary data. It sends the upgrade, rune, skill, exchange and tactic requests to
    /// the server and turns the replies into local state changes and display events. It also
    /// registers with the error display system so that mercenary-specific error codes reach
    /// ErrorDispatcher.
    /// </summary>
    public class MercenarySystem : IDisposable, IErrorDispatcher, IMercenarySystem
    {
        #region Public

        /// <summary>
        /// Raised after a full sync in InitSystem and OnSyncMercenaries, even when the synced list
        /// is empty; it is null-checked first, so having no subscribers is fine.
        /// </summary>
        public Action infoSyncEvent { get; set; }
        
        /// <summary>
        /// Raised by InitSystem and by OnMerExchange, but only when the exchange actually added a
        /// new mercenary.
        /// </summary>
        public Action merExchangedEvent { get; set; }
        
        /// <summary>
        /// Arguments are the upgrade kind, the display strings, the previous level, honor or
        /// quality, and the mercenary. Most strings have the form "old+new+description", built from
        /// the attribute deltas.
        /// </summary>
        public Action<UpgradeType, List<string> , int, MercenaryData> MerUpgradePerformanceEvent { get; set; }

        public int inspectingMercenary { get; set; }

        /// <summary>
        /// Exposes the live owned dictionary rather than a copy. Entries added through it directly
        /// skip AddMercenaryToDict, so they never get the level-up handler.
        /// </summary>
        public Dictionary<int, MercenaryData> MercenaryDict
        {
            get { return _mercenaryDict; }
        }

		/// <summary>
		/// Holds the first row of FirstBattleConfigData; base ids in its mercenary list are left
		/// out of GetNotOwnerMerList.
		/// </summary>
		private FirstBattleConfigData _firstBattleConfigData;

        /// <summary>
        /// Every table must be loaded before its index loop runs, because each loop reads the
        /// loaded Data; the base table is filled into the field before the medal index is built
        /// from it.
        /// </summary>
        public MercenarySystem()
        {
            // Registers with the error display system so that ErrorDispatcher receives command
            // errors.
            GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);
			//加载相关数据表
			DataManager<MercenaryAttributeData> merAttrDataMgr = new DataManager<MercenaryAttributeData>();
			DataManager<MercenaryHonorData> merHonorDataMgr = new DataManager<MercenaryHonorData>();
			DataManager<MercenaryQualityData> merQualityDataMgr = new DataManager<MercenaryQualityData>();

            _mercenaryBaseData.Load("Data/MercenaryBaseData");
            merAttrDataMgr.Load("Data/MercenaryAttributeData");
            merHonorDataMgr.Load("Data/MercenaryHonorData");
            merQualityDataMgr.Load("Data/MercenaryQualityData");
            _roleLvlExpData.Load("Data/RoleLvlExpData");
            _constraintData.Load("Data/ConstraintData");
            _improveSketchData.Load("Data/MercenaryImproveSketchData");

	        // Indexes base rows by their medal item id; if two rows share a medal, the later one
	        // in enumeration order overwrites the earlier.
	        foreach (var pair in _mercenaryBaseData.Data)
	        {
		        _merBaseDictKeyMedal[pair.Value.medal] = pair.Value;
	        }

			// Groups attribute rows as baseid → level → row. For example, rows (baseid 5, level 1)
			// and (5, 2) give _merAttrDict[5] = {1, 2}. Dictionary.Add throws if two rows repeat
			// the same baseid and level.
			foreach (KeyValuePair<object,MercenaryAttributeData> pair in merAttrDataMgr.Data)
			{
				Dictionary<int, MercenaryAttributeData> lvDict = null;
				if (_merAttrDict.TryGetValue(pair.Value.baseid, out lvDict))
				{
					lvDict.Add(pair.Value.level, pair.Value);
				}
				else
				{
					lvDict = new Dictionary<int, MercenaryAttributeData>();
					lvDict.Add(pair.Value.level, pair.Value);
					_merAttrDict.Add(pair.Value.baseid, lvDict);
				}
			}
			
			// Same grouping for honor rows, keyed by baseid and then honor; a repeated pair throws
			// in Add.
			foreach (KeyValuePair<object ,MercenaryHonorData> pair in merHonorDataMgr.Data)
			{
				Dictionary<int, MercenaryHonorData> lvDict = null;
				if (_merHonorDict.TryGetValue(pair.Value.baseid, out lvDict))
				{
					lvDict.Add(pair.Value.honor, pair.Value);
				}
				else
				{
					lvDict = new Dictionary<int, MercenaryHonorData>();
					lvDict.Add(pair.Value.honor, pair.Value);
					_merHonorDict.Add(pair.Value.baseid, lvDict);
				}
			}

			// Same grouping for quality rows, keyed by baseid and then quality; a repeated pair
			// throws in Add.
			foreach (KeyValuePair<object ,MercenaryQualityData> pair in merQualityDataMgr.Data)
			{
				Dictionary<int, MercenaryQualityData> lvDict = null;
				if (_merQualityDict.TryGetValue(pair.Value.baseid, out lvDict))
				{
					lvDict.Add(pair.Value.quality, pair.Value);
				}
				else
				{
					lvDict = new Dictionary<int, MercenaryQualityData>();
					lvDict.Add(pair.Value.quality, pair.Value);
					_merQualityDict.Add(pair.Value.baseid, lvDict);
				}
			}

			// CMD_ADD_MERCENARY arrives unrequested from the server, so its handler is registered
			// once here instead of being passed per request.
			GameLayer.NetCmdSystem.RegisterOneSideMsg(command.CMD_ADD_MERCENARY, new NetMsgHandler(OnAddMercenary));
            
            DataManager<FirstBattleConfigData> dmr = new DataManager<FirstBattleConfigData>();
            dmr.Load("Data/FirstBattleConfigData");
            // Keeps only the first value the Values enumeration yields; any further config rows
            // are ignored.
            var configEnumerator = dmr.Data.Values.GetEnumerator();
            configEnumerator.MoveNext();
            _firstBattleConfigData = configEnumerator.Current;



	        // Unlike the other indexes, assist rows may share an assistId; every row is appended
	        // to that id's list, in table order.
	        _mercenaryAssistMgr.Load("Data/MercenaryAssistData");
            foreach (var v in _mercenaryAssistMgr.Data.Values)
                if (!_mercenaryAssistDic.ContainsKey(v.assistId))
                {
                    _mercenaryAssistDic.Add(v.assistId, new List<MercenaryAssistData>());
                    _mercenaryAssistDic[v.assistId].Add(v);
                }
                else
                {
                    _mercenaryAssistDic[v.assistId].Add(v);
                }

            // Both lists are created here so that the network callbacks can Clear and Add without
            // null checks.
            likeList = new List<uint>();
            heroGuideDataList = new List<HeroGuideData>();
        }

	    public void Dispose()
        {
            
        }

        /// <summary>
        /// Each entry's key is attribute slot 0, cast to int. Unknown ids get a new MercenaryData
        /// registered through AddMercenaryToDict, while known ones are refreshed in place, so
        /// references other code holds stay valid. Unlike OnAddMercenary, this path never calls
        /// FillInvasionTeam.
        /// </summary>
        public void InitSystem(RoleSyncData data)
        {
            for(short i = 0; i<data.m_listMers_arraylen; i++)
            {
                MercenaryData mer = null;
                bool has = _mercenaryDict.TryGetValue((int)data.m_listMers[i].m_awRoleAttr[0], out mer);
                if (!has)
                {
                    mer = new MercenaryData(data.m_listMers[i]);
                    AddMercenaryToDict(mer);
                }
                else mer.InitData(data.m_listMers[i]);
            }
            if (infoSyncEvent != null) infoSyncEvent();
            if (merExchangedEvent != null) merExchangedEvent();
        }

        /// <summary>
        /// The as cast yields null whenever the stored object is not a MercenaryImproveSketchData.
        /// </summary>
        public MercenaryImproveSketchData GetMercenaryImproveSketchData(int id)
        {
            return _improveSketchData.GetData(id) as MercenaryImproveSketchData;
        }

        /// <summary>
        /// Returns null when either the mercenary id or the level has no row. OnMerLevelUp and
        /// RequestUpgradeQuality dereference the result directly, so every reachable level needs a
        /// row.
        /// </summary>
        public MercenaryAttributeData GetAttrData(int merID, int merLevel)
		{
			Dictionary<int, MercenaryAttributeData> lvDict = null;
			if(_merAttrDict.TryGetValue(merID, out lvDict))
			{
				MercenaryAttributeData attrData = null;
				if(lvDict.TryGetValue(merLevel, out attrData))
					return attrData;
			}
			return null;
		}

		/// <summary>
		/// Two-level lookup like GetAttrData; null when the id or the honor level is absent. The
		/// honor upgrade callback needs rows for both the new and the previous honor.
		/// </summary>
		public MercenaryHonorData GetHonorData(int merID, int honorLv)
		{
			Dictionary<int, MercenaryHonorData> lvDict = null;
			if(_merHonorDict.TryGetValue(merID, out lvDict))
			{
				MercenaryHonorData honorData = null;
				if(lvDict.TryGetValue(honorLv, out honorData))
					return honorData;
			}
			return null;
		}

		/// <summary>
		/// Null when the id or the quality level is absent. HasQualityUp and the quality upgrade
		/// callback dereference the result without checks.
		/// </summary>
		public MercenaryQualityData GetQualityData(int merID, int qualityLv)
		{
			Dictionary<int, MercenaryQualityData> lvDict = null;
			if(_merQualityDict.TryGetValue(merID, out lvDict))
			{
				MercenaryQualityData qualityData = null;
				if(lvDict.TryGetValue(qualityLv, out qualityData))
                    return qualityData; 
            }
            return null;
        }

		public RoleLvlExpData GetRoleLvlExpData( int level )
		{
			return _roleLvlExpData.GetData( level ) as RoleLvlExpData;
		}

        public ConstraintData GetConstraintData(int id)
        {
            return _constraintData.GetData(id) as ConstraintData;
        }

        /// <summary>
        /// Orders by Level descending, then Honor descending, then Quality descending, then base id
        /// ascending. For example, ids 3 and 1 with equal level, honor and quality come out as 1,
        /// 3, because 1 - 3 is negative.
        /// </summary>
        public List<int> GetMercenaryKeyList()
        {
 			List<int> keyList = new List<int>(_mercenaryDict.Keys);
            keyList.Sort((a, b) =>
            {
                // Both keys come from _mercenaryDict itself, so GetMercenary never returns null
                // here.
                MercenaryData ma = GetMercenary(a), mb = GetMercenary(b);
                if(ma.Level == mb.Level)
                {
                    if(ma.Honor == mb.Honor)
                    {
                        if (ma.Quality == mb.Quality) return a - b;
                        else return mb.Quality - ma.Quality;
                    }
                    else return mb.Honor - ma.Honor;
                }
                else return  mb.Level - ma.Level;
            });
            return keyList;
        }

        /// <summary>
        /// Returns null for any base id the player does not own.
        /// </summary>
        public MercenaryData GetMercenary(int baseId)
        {
            MercenaryData mer = null;
            _mercenaryDict.TryGetValue(baseId, out mer);
            return mer;
		}

	    /// <summary>
	    /// Reverse lookup from a medal item id to its mercenary's base row, using the index built
	    /// in the constructor; null when no row uses that medal.
	    /// </summary>
	    public MercenaryBaseData GetBaseDataByMedal(int itemID)
	    {
			MercenaryBaseData data = null;
			_merBaseDictKeyMedal.TryGetValue(itemID, out data);
			return data;
        }

        public MercenaryBaseData GetBaseData(int id)
        {
            return _mercenaryBaseData.GetData(id) as MercenaryBaseData;
        }
        
        /// <summary>
        /// A constraint id of 0 means no constraint and always passes. A missing base row or
        /// constraint row fails, and otherwise both job and race must pass.
        /// </summary>
        public bool ConstraintSatisfied(int merBaseID, int constraintID)
        {
            if (constraintID == 0) return true;
            MercenaryBaseData merBaseData = GetBaseData(merBaseID);
            ConstraintData invateConstraintData = GetConstraintData(constraintID);
            if (merBaseData == null || invateConstraintData == null) return false;

            // Each condition reads "sign:values", with values separated by ';'. For example,
            // "+:1;3" passes only 1 or 3, "-:2" passes anything except 2, an empty condition
            // passes, and any other sign fails. The values are compared as strings, so "01" does
            // not match 1. A non-empty condition without ':' throws at arrCond[1].
            Func<int, string, bool> ConditionQualify = (int val, string cond) =>
            {
                if (string.IsNullOrEmpty(cond)) return true;
                string sVal = val.ToString();
                string[] arrCond = cond.Split(':');
                string[] arrSet = arrCond[1].Split(';');
                if (arrCond[0] == "+")
                {
                    for (int i = 0; i < arrSet.Length; i++)
                    {
                        if (sVal == arrSet[i]) return true;
                    }
                }
                else if (arrCond[0] == "-")
                {
                    for (int i = 0; i < arrSet.Length; i++)
                    {
                        if (sVal == arrSet[i]) return false;

                    }
                    return true;
                }
                return false;
            };

            if (!ConditionQualify(merBaseData.job, invateConstraintData.job)) return false;
            if (!ConditionQualify(merBaseData.race, invateConstraintData.race)) return false;
            return true;
        }

        /// <summary>
        /// An id that is not owned is ignored silently; no request is sent and no event is raised.
        /// </summary>
        public void ChangeMercenaryAttr(int baseId, PROPERTY[] attrs)
        {
            MercenaryData mer = null;
            if (!_mercenaryDict.TryGetValue(baseId, out mer)) return;
            mer.UpdateAttr(attrs);
        }

		/// <summary>
		/// Reads a camp building parameter and caps it at 3, so the property never returns more
		/// than 3.
		/// </summary>
		public int unlockedAssistCount
		{
			get
			{
			    int assistCount = GameLayer.CampSystem.GetBuildingParam(1, 0);
                if (assistCount > 3)
                    assistCount = 3;
                return assistCount;
			}
		}

        #endregion

        #region Private
        
        /// <summary>
        /// Static tables queried by id through GetData plus an as cast.
        /// </summary>
        private DataManager<MercenaryBaseData> _mercenaryBaseData = new DataManager<MercenaryBaseData>();
        private DataManager<RoleLvlExpData> _roleLvlExpData = new DataManager<RoleLvlExpData>();
        private DataManager<ConstraintData> _constraintData = new DataManager<ConstraintData>();
        private DataManager<MercenaryImproveSketchData> _improveSketchData = new DataManager<MercenaryImproveSketchData>();
		
        /// <summary>
        /// Filled once in the constructor and read-only afterwards; the outer key is baseid, the
        /// inner key is level.
        /// </summary>
        private Dictionary<int, Dictionary<int, MercenaryAttributeData>> _merAttrDict = new Dictionary<int, Dictionary<int, MercenaryAttributeData>>();

        private Dictionary<int, Dictionary<int, MercenaryHonorData>> _merHonorDict = new Dictionary<int, Dictionary<int, MercenaryHonorData>>();

        private Dictionary<int, Dictionary<int, MercenaryQualityData>> _merQualityDict = new Dictionary<int, Dictionary<int, MercenaryQualityData>>();

	    /// <summary>
	    /// Medal item id → base row; see the constructor loop for the overwrite rule.
	    /// </summary>
	    private Dictionary<int, MercenaryBaseData> _merBaseDictKeyMedal = new Dictionary<int, MercenaryBaseData>();  

        /// <summary>
        /// Owned mercenaries keyed by BaseId; entries are added only through AddMercenaryToDict.
        /// </summary>
        private Dictionary<int, MercenaryData> _mercenaryDict = new Dictionary<int, MercenaryData>();

        /// <summary>
        /// Checked after _mercenaryDict in GetOrCreateLocalMercenary; an entry is removed as soon
        /// as the same base id becomes owned.
        /// </summary>
        private Dictionary<int, MercenaryData> _localMercenaryDict = new Dictionary<int, MercenaryData>();

		/// <summary>
		/// 佣兵支援表
		/// key是 assistId
		/// value是一组 MercenaryAssistData
		/// </summary>
		private DataManager<MercenaryAssistData> _mercenaryAssistMgr = new DataManager<MercenaryAssistData>();
		/// <summary>
		/// assistId → every assist row with that id, in table order; read by
		/// GetAssistMercenaryDataById.
		/// </summary>
		private Dictionary<int, List<MercenaryAssistData>> _mercenaryAssistDic = new Dictionary<int, List<MercenaryAssistData>>();
		
        /// <summary>
        /// The local entry is removed first, even when the id is already owned. A duplicate keeps
        /// the existing object and returns before subscribing, so OnMerLevelUp is attached exactly
        /// once per owned mercenary.
        /// </summary>
        private void AddMercenaryToDict(MercenaryData mercenary)
        {
            _localMercenaryDict.Remove(mercenary.BaseId);
            if (_mercenaryDict.ContainsKey(mercenary.BaseId)) return;
            _mercenaryDict.Add(mercenary.BaseId, mercenary);
            mercenary.onLevelUpEvent += OnMerLevelUp;
        }
        
        public void AddMercenaryDirectly(MercenaryData mercenary)
        {
            AddMercenaryToDict(mercenary);
            // Since duplicates are never added, this fires when the count goes from 1 to 2, and
            // again on any later return to exactly 2.
            if (_mercenaryDict.Count == 2) GameLayer.CampSystem.FillInvasionTeam(2);
        }

        /// <summary>
        /// Lists every base row that is not in the first-battle config, has a nonzero aneraStat and
        /// is not owned, each paired with the player's medal count. isFull is true when medalNum
        /// &gt;= medalQuantity; for example, 10 medals against a quantity of 10 makes it full.
        /// </summary>
        public List<NotOwnerMerData> GetNotOwnerMerList()
        {
            List<NotOwnerMerData> merList = new List<NotOwnerMerData>();
            List<object> keyList = null;
            _mercenaryBaseData.GetKeyList(ref keyList);
            // Keys are boxed objects; the (int) unbox throws if a key is not boxed as an int.
            keyList.ForEach(key => {

				if ( !_firstBattleConfigData.mercenary.Contains( (int)key ) )
                {
		 			MercenaryBaseData data = _mercenaryBaseData.GetData( (int)key ) as MercenaryBaseData;

                    if (data.aneraStat != 0 && GetMercenary(data.ID) == null)
					{//可访佣兵
						NotOwnerMerData notOwnedMer = new NotOwnerMerData();
						notOwnedMer.merInfo = data;
						notOwnedMer.isFull = false;
						notOwnedMer.medalNum = GameLayer.ItemSystem.GetItemObjNum(data.medal);
						if(notOwnedMer.medalNum >= data.medalQuantity)
						{//满足佣兵数量要求
							notOwnedMer.isFull = true;
						}

						if (notOwnedMer.isFull)
						{
							// This insertion order is overwritten by the Sort below; the final
							// order is decided by the comparer alone.
							merList.Insert(0, notOwnedMer);
						}
						else
						{
							merList.Add(notOwnedMer);
						}
					}
				}
			});

            // Full entries come first, ordered by id ascending; the rest are ordered by medal
            // count descending, then id ascending. For example, full ids 7 and 4, plus non-full
            // (id 2, 5 medals), (id 1, 5 medals) and (id 9, 9 medals), sort as 4, 7, 9, 1, 2.
            merList.Sort((a,b) =>
            {
                if (a.isFull && b.isFull)
                {
                    return a.merInfo.ID.CompareTo(b.merInfo.ID);
                }
                else if (a.isFull || b.isFull)
                {
                    return a.isFull ? -1 : 1;
                }
                else
                {
                    if(a.medalNum == b.medalNum)
                    {
                        return a.merInfo.ID.CompareTo(b.merInfo.ID);
                    }
                    else
                    {
                        return a.medalNum > b.medalNum ? -1:1;
                    }
                }
            });
            
            return merList;
        }
        #endregion

        #region Cmd

        /// <summary>
        /// A push for an id already owned is dropped. A new one goes through AddMercenaryDirectly
        /// so that the invasion-team check runs, but merExchangedEvent is not raised here.
        /// </summary>
        private void OnAddMercenary(PackSC pack)
        {
            CMD_ADD_MERCENARYSC sc = pack.scCMD_ADD_MERCENARY;
            MercenaryData mer = null;
            if (_mercenaryDict.TryGetValue((int) sc.m_mercenary.m_awRoleAttr[0], out mer)) return;
            mer = new MercenaryData(sc.m_mercenary);
            AddMercenaryDirectly(mer);
        }

        /// <summary>
        /// Same merge rule as InitSystem, but it raises only infoSyncEvent.
        /// </summary>
        private void OnSyncMercenaries(PackSC pack)
        {
            CMD_SYNC_MERCENARIESSC sc = pack.scCMD_SYNC_MERCENARIES;
            for (short i = 0; i < sc.m_listMers_arraylen; i++)
            {
                MercenaryData mer = null;
                bool has = _mercenaryDict.TryGetValue((int) sc.m_listMers[i].m_awRoleAttr[0], out mer);
                if (!has)
                {
                    mer = new MercenaryData(sc.m_listMers[i]);
                    AddMercenaryToDict(mer);
                }
                else
                    mer.InitData(sc.m_listMers[i]);
            }
            if (infoSyncEvent != null) infoSyncEvent();
        }

        /// <summary>
        /// On a result of 1, the callback treats data.Honor as the new honor and Honor - 1 as the
        /// previous one. It reports only the stat gains that are not already covered by the runes
        /// equipped at the previous honor. The handler passed in goes to ExcuteCmd alongside the
        /// callback.
        /// </summary>
        public void RequestUpgradeHonor(int baseID, OnCmdComplete handler)
        {
            CMD_UPGRADE_HONORCS cs = new CMD_UPGRADE_HONORCS();
            cs.Cmd = command.CMD_UPGRADE_HONOR;
            cs.m_nBaseID = baseID;

            GameLayer.NetCmdSystem.ExcuteCmd(cs, (pack) => {
                CMD_UPGRADE_HONORSC sc = pack.scCMD_UPGRADE_HONOR;
                if (sc.m_bResult == 1)
                {
                    MercenaryData data = GetMercenary(baseID);
                    MercenaryHonorData currentHonorData = GetHonorData(baseID, data.Honor);
                    MercenaryHonorData preHonorData = GetHonorData(baseID, data.Honor - 1);

                    Dictionary<AttrType, int> equipDict = new Dictionary<AttrType, int>();
                    // Seeds keys 0 through 9, so that the += below and the read in checkAdd find
                    // an entry for every attribute used.
                    for (int i = 0; i < 10; ++i) equipDict[(AttrType) i] = 0;
                    

                    // Rune ids of 0 or less are treated as empty slots and skipped; the query runs
                    // lazily in the foreach.
                    var equipingRunes = from id in preHonorData.rune where id > 0 select GameLayer.ItemSystem.GetRuneData(id);
                    foreach (var rune in equipingRunes)
                    {
                        equipDict[AttrType.HP]        += rune.hp;
                        equipDict[AttrType.AtkSpd]    += rune.atkspd;
                        equipDict[AttrType.PhyDef]    += rune.pdefence;
                        equipDict[AttrType.MagicDef]  += rune.mdefence;
                        equipDict[AttrType.PhyAtk]    += rune.pattack;
                        equipDict[AttrType.MagicAtk]  += rune.mattack;
                        equipDict[AttrType.Dodge]     += rune.dodge;
                        equipDict[AttrType.Cure]      += rune.cure;
                        equipDict[AttrType.CriHit]    += rune.critical;
                        equipDict[AttrType.CriDmg]    += rune.cridmg;
                    }
                    List<string> textList = new List<string>();
                    List<string> textList1 = new List<string>();
                    Action<int, int, int, AttrType> checkAdd = (baseV, value, preValue, attrType) =>
                    {
                        // The honor delta minus the rune contribution. For example, previous hp
                        // 100, new hp 160 and runes giving 40 yields 20, so an entry
                        // "100+160+desc" is added; with runes giving 60 the change is 0 and
                        // nothing is listed.
                        int change = ((value - preValue) - equipDict[attrType]);
                        if (change > 0)
                        {
                            textList.Add(preValue + "+" + value + "+" + BattleAtt.GetAttrDesc(attrType));
                        }
                    };

                    checkAdd(data.HP, currentHonorData.hp, preHonorData.hp, AttrType.HP);
                    checkAdd(data.AtkSPD, currentHonorData.atkspd, preHonorData.atkspd, AttrType.AtkSpd);
                    checkAdd(data.PhyDef, currentHonorData.pdefence, preHonorData.pdefence, AttrType.PhyDef);
                    checkAdd(data.MagicDef, currentHonorData.mdefence, preHonorData.mdefence, AttrType.MagicDef);
                    checkAdd(data.PhyAtk, currentHonorData.pattack, preHonorData.pattack, AttrType.PhyAtk);
                    checkAdd(data.MagicAtk, currentHonorData.mattack, preHonorData.mattack, AttrType.MagicAtk);
                    checkAdd(data.Dodge, currentHonorData.dodge, preHonorData.dodge, AttrType.Dodge);
                    checkAdd(data.Cure, currentHonorData.cure, preHonorData.cure, AttrType.Cure);
                    checkAdd(data.CriHit, currentHonorData.critical, preHonorData.critical, AttrType.CriHit);
                    checkAdd(data.CriDmg, currentHonorData.cridmg, preHonorData.cridmg, AttrType.CriDmg);
                    
                    // Fires only when at least one attribute had a positive net change, passing
                    // the previous honor.
                    if (textList.Count > 0 && MerUpgradePerformanceEvent != null)
                        MerUpgradePerformanceEvent(UpgradeType.RuneUp, textList, data.Honor -1, data);

                    GameLayer.GuideSystem.FinishGuiding(19, true);
                }
            }
            , handler );
        }

        /// <summary>
        /// On a result of 1, compares the quality rows at data.Quality and at Quality - 1, and
        /// lists each attribute the new row raises. attrData must also exist, because its fields
        /// are read to build the first argument.
        /// </summary>
        public void RequestUpgradeQuality(int baseID, OnCmdComplete handler)
        {
            CMD_UPGRADE_QUALITYCS cs = new CMD_UPGRADE_QUALITYCS();
            cs.Cmd = command.CMD_UPGRADE_QUALITY;
            cs.m_nBaseID = baseID;

            GameLayer.NetCmdSystem.ExcuteCmd(cs, (pack) => 
            {
                CMD_UPGRADE_QUALITYSC sc = pack.scCMD_UPGRADE_QUALITY;
                if (sc.m_bResult == 1)
                {
                    MercenaryData data = GetMercenary(baseID);
                    List<string> textList = new List<string>();

                    // upValue comes from the new quality row and value from the previous one. For
                    // example, previous pattack 30 and new 45 produces "30+45+desc", while an
                    // equal or lower new value adds nothing.
                    Action<int, int, int, AttrType> checkAdd = (baseV,upValue, value, attrType) =>
                    {
                        if (upValue > value)
                        {
                            textList.Add(value + "+" + upValue + "+" + BattleAtt.GetAttrDesc(attrType));
                        }
                    };

                    MercenaryAttributeData attrData = GetAttrData(baseID, data.Level);
				    MercenaryQualityData qualityData = GetQualityData(baseID, data.Quality);
				    MercenaryQualityData preData = GetQualityData(baseID, data.Quality - 1);

                    checkAdd(attrData.hp, qualityData.hp, preData.hp, AttrType.HP);
				    checkAdd(attrData.atkspd, qualityData.atkspd, preData.atkspd, AttrType.AtkSpd);
				    checkAdd(attrData.pdefence,qualityData.pdefence, preData.pdefence, AttrType.PhyDef);
				    checkAdd(attrData.mdefence,qualityData.mdefence, preData.mdefence, AttrType.MagicDef);
				    checkAdd(attrData.pattack, qualityData.pattack, preData.pattack, AttrType.PhyAtk);
				    checkAdd(attrData.mattack, qualityData.mattack, preData.mattack, AttrType.MagicAtk);
				    checkAdd(attrData.dodge,qualityData.dodge, preData.dodge, AttrType.Dodge);
				    checkAdd(attrData.cure, qualityData.cure, preData.cure, AttrType.Cure);
				    checkAdd(attrData.critical, qualityData.critical, preData.critical, AttrType.CriHit);
				    checkAdd(attrData.cridmg, qualityData.cridmg, preData.cridmg, AttrType.CriDmg);

                    if (textList.Count > 0 && MerUpgradePerformanceEvent != null) 
                        MerUpgradePerformanceEvent(UpgradeType.QualityUp, textList, data.Quality - 1, data);
                    GameLayer.GuideSystem.FinishGuiding(29, true);
                }
            }
            , handler);
        }

        public void EquipRune(int merID, int itemID, OnCmdComplete handler)
        {
            // Uses the first inventory object with this item id. If there is none, it returns
            // without sending, so the handler is never invoked.
            ItemObj itemObj = GameLayer.ItemSystem.GetFirstItemObjByID(itemID);
            if (itemObj == null)
                return ;

            CMD_EQUIP_RUNECS cs = new CMD_EQUIP_RUNECS();
            cs.Cmd = command.CMD_EQUIP_RUNE;
            cs.m_nBaseID = merID;
			// The request names the rune by its inventory position, not by its item id.
			cs.m_nItemPos =itemObj.pos;

            GameLayer.NetCmdSystem.ExcuteCmd(cs, OnEquipRune, handler);
        }

        private void OnEquipRune(PackSC pack)
        {
            CMD_EQUIP_RUNESC sc = pack.scCMD_EQUIP_RUNE;
            // Uses the base id and rune id echoed by the server, not the arguments of the request.
            // This assumes the mercenary is owned, because mer is not null-checked.
            if (sc.m_bResult == 1)
            {
                MercenaryData mer = GetMercenary(sc.m_nBaseID);
                mer.EquipRune(sc.m_RuneID, true);
                GameLayer.GuideSystem.FinishGuiding(18, true);
            }
        }

        public void RequestUpgradeSkill(int merID, int nSkillId, OnCmdComplete handler)
        {
            CMD_UPGRADE_SKILLCS cs = new CMD_UPGRADE_SKILLCS();
            cs.Cmd = command.CMD_UPGRADE_SKILL;
            cs.m_nBaseID = merID;
            cs.m_nSkillID = nSkillId;

            GameLayer.NetCmdSystem.ExcuteCmd(cs, OnUpgradeSkill, handler);
        }

        /// <summary>
        /// No result flag is checked. The skill is upgraded whenever the mercenary is found, and
        /// the guide step is finished in every case, even when the mercenary is not owned.
        /// </summary>
        private void OnUpgradeSkill(PackSC pack)
        {
            CMD_UPGRADE_SKILLSC sc = pack.scCMD_UPGRADE_SKILL;

            MercenaryData mer = GetMercenary(sc.m_nBaseID);
            if (mer != null) 
                mer.UpgradeSkill(sc.m_nSkillID);

            GameLayer.GuideSystem.FinishGuiding(25, true);
        }

        public void ReqMerExchange(int merID, OnCmdComplete handler)
        {
            CMD_MER_EXCHANGECS cs = new CMD_MER_EXCHANGECS();
            cs.Cmd = command.CMD_MER_EXCHANGE;
            cs.m_nBaseID = merID;
            GameLayer.NetCmdSystem.ExcuteCmd(cs, OnMerExchange, handler);
        }

        private void OnMerExchange(PackSC pack)
        {
            CMD_MER_EXCHANGESC sc = pack.scCMD_MER_EXCHANGE;
            MercenaryData dummy;
            // If the mercenary is already owned, the callback returns early, without the event or
            // the guide step.
            if (_mercenaryDict.TryGetValue((int)sc.m_mercenary.m_awRoleAttr[0], out dummy))
                return;
            MercenaryData mer = new MercenaryData(sc.m_mercenary);
            AddMercenaryDirectly(mer);
            if (merExchangedEvent != null) merExchangedEvent();
            GameLayer.GuideSystem.FinishGuiding(22, true);
        }

        /// <summary>
        /// Subscribed per owned mercenary in AddMercenaryToDict. It diffs the attribute rows at
        /// preLevel and at the current Level, and builds two lists: textList holds "old+new+desc",
        /// and textList1 holds "desc +add".
        /// </summary>
        private void OnMerLevelUp(int baseID, int preLevel)
        {
            MercenaryData mer = GetMercenary(baseID);
            MercenaryAttributeData attrData = GetAttrData(baseID, mer.Level);
            MercenaryAttributeData preData = GetAttrData(baseID, preLevel);
            List<string> textList = new List<string>();
            List<string> textList1 = new List<string>();

            Action<int, int, int, AttrType> checkAdd = (mValue, value, preValue, attrType) =>
            {
                int add = value - preValue;
                if (add > 0)
                {
                    // The old value is derived by subtracting the table delta from the mercenary's
                    // current stat. For example, HP 250 with rows going from 200 to 250 gives add
                    // 50, producing "200+250+desc" and "desc +50".
                    textList.Add(mValue - add + "+" + mValue + "+" + BattleAtt.GetAttrDesc(attrType));
                    textList1.Add(BattleAtt.GetAttrDesc(attrType) + " +" + add);
                }
            };
            
            checkAdd(mer.HP, attrData.hp, preData.hp, AttrType.HP);
            checkAdd(mer.AtkSPD, attrData.atkspd, preData.atkspd, AttrType.AtkSpd);
            checkAdd(mer.PhyDef, attrData.pdefence, preData.pdefence, AttrType.PhyDef);
            checkAdd(mer.MagicDef, attrData.mdefence, preData.mdefence, AttrType.MagicDef);
            checkAdd(mer.PhyAtk, attrData.pattack, preData.pattack, AttrType.PhyAtk);
            checkAdd(mer.MagicAtk, attrData.mattack, preData.mattack, AttrType.MagicAtk);
            checkAdd(mer.Dodge, attrData.dodge, preData.dodge, AttrType.Dodge);
            checkAdd(mer.Cure, attrData.cure, preData.cure, AttrType.Cure);
            checkAdd(mer.CriHit, attrData.critical, preData.critical, AttrType.CriHit);
            checkAdd(mer.CriDmg, attrData.cridmg, preData.cridmg, AttrType.CriDmg);

            // Joins the short entries two per line: after index i, an odd i adds a newline and an
            // even i adds a space. For example, four entries A, B, C, D become "A B\nC D".
            StringBuilder sb = new StringBuilder();
            for(int i = 0; i<textList1.Count;++i)
            {
                sb.Append(textList1[i]);
                if (i != textList1.Count - 1) sb.Append( (i & 1) == 1 ? '\n':' ');
            }

            List<string> test1 = new List<string>();
            test1.Add(sb.ToString());

            // When a MercenaryHall instance exists, the single combined summary string is sent.
            // Otherwise the per-attribute list is sent. Each branch requires its own list to be
            // non-empty.
            if (sb.Length > 0 && MercenaryHall.Instance != null && MerUpgradePerformanceEvent != null) 
                MerUpgradePerformanceEvent(UpgradeType.LevelUp, test1, preLevel, mer);
            if(textList.Count > 0 && MercenaryHall.Instance == null && MerUpgradePerformanceEvent != null)
                MerUpgradePerformanceEvent(UpgradeType.LevelUp, textList, preLevel, mer);            
        }

        public bool MercenaryNotification(int id = -1)
        {
            // An id of -1 checks every owned mercenary in GetMercenaryKeyList order and stops at
            // the first one with something pending.
            if(id == -1)
            {
                List<int> idList = GetMercenaryKeyList();
                foreach(var d in idList)
                {
                    if(HasEquipOrMerge(d) || HasHornorUp(d) || HasQualityUp(d)) return true;
                }
            }
            else
            {
                // For an id the player does not own, this returns false without checking anything.
                MercenaryData data = GetMercenary(id);
                if (data != null)
                {
                    if (HasEquipOrMerge(id) || HasHornorUp(id) || HasQualityUp(id)) return true;
                }
                else return false;
            }

            return false;
        }

        /// <summary>
        /// merID must be owned, because GetMercenary's result is dereferenced without a null check.
        /// Returns true when any unequipped rune slot has a matching item in the inventory or can
        /// be forged.
        /// </summary>
        public bool HasEquipOrMerge(int merID)
        {
            IItemSystem itemSystem = GameLayer.ItemSystem;
            List<EquippingRune> runes = GetMercenary(merID).RuneList;
            foreach(var rune in runes)
            {
                if (rune.equiped == false)
                {
                    if (itemSystem.GetFirstItemObjByID(rune.data.ID)!= null || itemSystem.CanBeForgedTo(rune.data))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Requires an owned merID; it returns the mercenary's RunesFilled flag unchanged.
        /// </summary>
        public bool HasHornorUp(int merID)
        {
            return GetMercenary(merID).RunesFilled;
        }

        /// <summary>
        /// Compares the medals held against the medalAmount of the current quality row. For
        /// example, 40 medals against an amount of 40 returns true. Both the base row and the
        /// quality row must exist.
        /// </summary>
        public bool HasQualityUp(int merID)
        {
            MercenaryBaseData data = GetBaseData(merID);
            MercenaryQualityData qualityData = GetQualityData(merID, GetMercenary(merID).Quality);
            int medalNum = GameLayer.ItemSystem.GetItemObjNum(data.medal);
            bool flag = medalNum >= qualityData.medalAmount;
            return flag;
        }

        public MercenaryData GetOrCreateLocalMercenary(int baseID)
        {
            MercenaryData mer;
            // Looks in the owned dictionary first, then in the local one.
            if (!_mercenaryDict.TryGetValue(baseID, out mer) 
                && !_localMercenaryDict.TryGetValue(baseID, out mer))
            {
                // The new object is not stored, so each call for an id absent from both
                // dictionaries returns a fresh instance.
                mer = new MercenaryData(baseID, false);
            }
            return mer;
        }
        
        public void ErrorDispatcher(command cmd, ErrorCodeDef.CONSTANT errorCode)
        {
            // Only these three mercenary error codes are shown; any other code is left alone here.
            if (errorCode == ErrorCodeDef.CONSTANT.ERROR_MERCENARY_NOT_EXIST
                || errorCode == ErrorCodeDef.CONSTANT.ERROR_MERCENARY_EXIST
                || errorCode == ErrorCodeDef.CONSTANT.ERROR_MERCENARY_ID_ERR)
            {
                UIManager.ShowCmdError(cmd, errorCode);
            }
        }
        #endregion

        /// <summary>
        /// Returns new assist MercenaryData objects for the level's assistId group, or an empty
        /// list when the level has no group or none of the conditions below hold. A fresh list is
        /// built on every call.
        /// </summary>
        public List<MercenaryData> GetAssistMercenaryDataById(int levelId)
        {
            List<MercenaryData> list = new List<MercenaryData>();
            var levelData = GameLayer.MapSystem.GetLevelDataByID(levelId);
            if(_mercenaryAssistDic.ContainsKey(levelData.assistId))
            {
                // Any one of these level flags grants the assist group without checking the
                // level's progress.
                if((levelData.repeat!=0)||(levelData.type==0&&levelData.subtype==6)||(levelData.type==11 && GameLayer.PVEPeriodSystem.curPlayChallengeTime==0))
                {
                    foreach(var value in _mercenaryAssistDic[levelData.assistId])
                    {
                        list.Add(new MercenaryData(value.ID, true));
                    }
                }
                else if(GameLayer.BattleSystem.battleType==0)
                {
                    // The state cast to DynamicMainMapLevelData must succeed when difficulty is
                    // not 0, because the as cast would otherwise leave null before m_szStar is
                    // read.
                    DynamicMapLevelData levelState = GameLayer.MapSystem.GetDynamicMapLevel(levelId);
                    if (GameLayer.BattleSystem.difficulty == 0)
                    {
                        // At difficulty 0, the assist group is granted only while the level's
                        // state is not Open.
                        if (levelState.m_bAvail!=(int)MapLevelState.Open)
                        {
                            foreach (var value in _mercenaryAssistDic[levelData.assistId])
                            {
                                list.Add(new MercenaryData(value.ID, true));
                            }
                        }
                    }
                    else
                    {
                        // At other difficulties, the assist group is granted only while star slot
                        // 1 is 0 or below.
                        if ((levelState as DynamicMainMapLevelData).m_szStar[1] <= 0)
                        {
                            foreach (var value in _mercenaryAssistDic[levelData.assistId])
                            {
                                list.Add(new MercenaryData(value.ID, true));
                            }
                        }
                    }
                }

            }
            return list;
        }

        /// <summary>
        /// Linear scan with no break, so if several rows share the ID the last one enumerated wins;
        /// null when no row matches.
        /// </summary>
        public MercenaryAssistData GetAssistDataById(int baseId)
        {
            MercenaryAssistData result = null;

            foreach (var data in (_mercenaryAssistMgr.Data.Values))
            {
                MercenaryAssistData assistData = data as MercenaryAssistData;
                if (assistData.ID == baseId)
                {
                    result = assistData;
                }
            }

            return result;
        }

        #region userisland&heroguide
        /// <summary>
        /// Guide ids the player has liked; replaced on every tactic fetch and appended to on each
        /// successful like.
        /// </summary>
        public List<uint> likeList { get; private set; }

        /// <summary>
        /// Accumulates guide entries across pages; a request for page 0 starts the list over.
        /// </summary>
        public List<HeroGuideData> heroGuideDataList { get; private set; }

        public void RequestMercenaryTactic(int mercenaryId, int sortType, int page, OnCmdComplete handler)
        {
            CMD_HEROGUIDE_GETCS cmd = new CMD_HEROGUIDE_GETCS();
            cmd.Cmd = command.CMD_HEROGUIDE_GET;
            cmd.m_nID = mercenaryId;
            cmd.m_nSortTyp = sortType;
            cmd.m_nPage = page;
            GameLayer.NetCmdSystem.ExcuteCmd(cmd, (packSc) =>
            {
                CMD_HEROGUIDE_GETSC sc = packSc.scCMD_HEROGUIDE_GET;

                // likeList is replaced on every response, whatever page was requested.
                likeList.Clear();
                if (sc.m_likeList_arraylen!=0)
                {
                    likeList.AddRange(sc.m_likeList);
                }
                // Page 0 starts a fresh list; any later page appends. For example, two pages of 10
                // give 20 entries.
                if (page == 0)
                {
                    heroGuideDataList.Clear();
                }
                // An empty later page shows a warning bubble and leaves the list unchanged; an
                // empty page 0 just leaves the list cleared.
                if (sc.m_guideList_arraylen == 0)
                {
                    if (page != 0)
                    {
                        UIManager.ShowBubbleWidget(Localization.Get("warning_tactic_nomore_data"), UnityEngine.Color.white);
                    }
                }
                else if(sc.m_guideList_arraylen != 0)
                {
                    heroGuideDataList.AddRange(sc.m_guideList);
                }
            }, handler);
        }

        private void AddTacticData(int sortType,int page)
        {
            int randomNum = UnityEngine.Random.RandomRange(0, 20);
            for (int i = 0; i < randomNum; i++)
            {
                HeroGuideData testData = new HeroGuideData();
                testData.m_uGuideId = (uint)(i + 1);
                testData.m_guideDesc = DRAVEVANHelper.ConvertToBytes("啊哈哈吊炸天的技能" + testData.m_uGuideId);
                testData.m_nLikeNum = UnityEngine.Random.RandomRange(1, 30);
                testData.m_szName = DRAVEVANHelper.ConvertToBytes("test player"+ testData.m_uGuideId);
                testData.m_uTime = (uint)(DateTime.Now - new DateTime(1970, 1, 1, 12, 0, 0)).TotalSeconds - (uint)UnityEngine.Random.RandomRange(1000, 30000);
                heroGuideDataList.Add(testData);
            }
            if (sortType == 0)
            {
                heroGuideDataList.Sort(CompareHeroGuideDate);
            }
            else
            {
                heroGuideDataList.Sort(CompareHeroGuideLike);
            }
            
        }

        public void AddMercenaryTactic(int mercenaryId,string content, Action<bool> suc)
        {
            CMD_HEROGUIDE_ADDCS cmd = new CMD_HEROGUIDE_ADDCS();
            cmd.Cmd = command.CMD_HEROGUIDE_ADD;
            cmd.m_nID = mercenaryId;
            // The content is converted to a byte array, and its length is sent in a short field.
            cmd.m_nGuideDesc = DRAVEVANHelper.ConvertToBytes(content);
            cmd.m_nGuideDesc_arraylen = (short)cmd.m_nGuideDesc.Length;
            GameLayer.NetCmdSystem.ExcuteCmd(cmd, (packSc) =>
            {
                CMD_HEROGUIDE_ADDSC sc = packSc.scCMD_HEROGUIDE_ADD;
                // suc receives true only for a result of 1; no completion handler is passed to
                // ExcuteCmd here.
                bool result = sc.m_nResult == 1 ? true : false;
                suc(result);
            });
        }

        public void LikeMercenaryTactic(int merceanryId, uint likeId, Action<bool> suc)
        {
            CMD_HEROGUIDE_LIKECS cmd = new CMD_HEROGUIDE_LIKECS();
            cmd.Cmd = command.CMD_HEROGUIDE_LIKE;
            cmd.m_nID = merceanryId;
            cmd.m_uGuideId = likeId;
            GameLayer.NetCmdSystem.ExcuteCmd(cmd, (packSc) =>
            {
                CMD_HEROGUIDE_LIKESC sc = packSc.scCMD_HEROGUIDE_LIKE;
                bool result = sc.m_nResult == 1 ? true : false;
                if (result)
                {
                    // The local entry, if it is loaded, gets its like count raised by one, and the
                    // id is recorded, so the view updates without a refetch.
                    var data = heroGuideDataList.Find(p => p.m_uGuideId == likeId);
                    if (data != null)
                        data.m_nLikeNum += 1;
                    likeList.Add(likeId);
                }
                suc(result);
            });
        }

        int CompareHeroGuideLike(HeroGuideData a, HeroGuideData b)
        {
            // Sorts by likes, most first; on a tie, the newer entry comes first.
            var comResult = b.m_nLikeNum - a.m_nLikeNum;
            if (comResult == 0)
                return CompareHeroGuideDate(a, b);
            else
                return comResult;
        }

        int CompareHeroGuideDate(HeroGuideData a, HeroGuideData b)
        {
            // Sorts by time, newest first; both times are widened to long before the subtraction,
            // and the result is cast to int.
            return (int)((long)b.m_uTime - (long)a.m_uTime);
        }

        public void MercenaryTacticRelease()
        {
            CMD_HEROGUIDE_RELEASECS CMD = new CMD_HEROGUIDE_RELEASECS();
            CMD.Cmd = command.CMD_HEROGUIDE_RELEASE;
            // Sent with a null callback, so no reply is handled here.
            GameLayer.NetCmdSystem.ExcuteCmd(CMD, null);
        }

        #endregion
    }
}
