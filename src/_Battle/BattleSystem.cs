/*
 * Keeps the client's battle state: the chosen battle type, level, difficulty, a saved line-up per
 * battle type, the enemy line-up, item drops and cached replay contexts. BattleStart sends a
 * pre-battle request for some types and then calls RealBattleStart, which builds a fresh
 * BattleContext and loads the scene. SendBattleResult saves the line-up, may report used spells,
 * then builds a checksummed verify request and sends it through the command that matches
 * battleType. Replays read a Pack_BattleContext from one of three in-memory histories and fetch it
 * from the server only when it is missing. Set battleType before the line-up accessors,
 * BattleStart or SendBattleResult, because each of them picks its formation or branch by that
 * value.
 */
using _ErrorDispatcher;
using Assets.Core.Crc32;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using Battle.Data;
using CProto;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace _Battle
{
	/// <summary>
	/// Implements IErrorDispatcher so that the constructor can register it with the error display
	/// system; the error codes then arrive in ErrorDispatcher.
	/// </summary>
	public class BattleSystem : IDisposable, IBattleSystem, IErrorDispatcher
	{
		/// <summary>
		/// Backing field for accelerateSpeed. InitSystem writes it directly so that restoring the
		/// stored value does not write it back to LocalConfig.
		/// </summary>
		private BattleTime.Scale _accelerateSpeed;

		private List<BattleSelectionData> _arenaOnstageList = new List<BattleSelectionData>();

		[Obsolete("这个老协助功能现在已经没用了")]
		private List<BattleSelectionData> _assistMercenaryList = new List<BattleSelectionData>();

		private List<BattleSelectionData> _enemyOnstageList = new List<BattleSelectionData>();

		private List<BattleSelectionData> _enemyAssistList = new List<BattleSelectionData>();

		/// <summary>
		/// Line-ups keyed by the battleType byte. The constructor fills keys 0 through 11, and keys
		/// 0, 1 and 6 share one instance, so a line-up saved for any of them shows up in the other
		/// two.
		/// </summary>
		private Dictionary<byte, BattleFormation> _battleFormations = new Dictionary<byte, BattleFormation>();

		private DataManager<BattleSceneData> _battleSceneData = new DataManager<BattleSceneData>();

		private DataManager<MonsterData> _monsterData = new DataManager<MonsterData>();

		private DynamicMapLevelData _curLevelPoint;

		private List<CProto.BattleRecData> _battleRecList = new List<CProto.BattleRecData>();

		/// <summary>
		/// Filled by BattleSystemHelper.SplitItemDrops from the server's pre-battle reply and
		/// cleared at the start of every BattleStart, so it only ever holds drops for the current
		/// battle.
		/// </summary>
		private Dictionary<int, Dictionary<int, DropItems>> _itemMonsterDroped = new Dictionary<int, Dictionary<int, DropItems>>();

		private List<PatrolDrop> _patrolRewardDataList = new List<PatrolDrop>();

		/// <summary>
		/// The last pack given to ReplayBattleWithData. It is kept so that ReplayBattle can unpack
		/// it again and rerun the same replay.
		/// </summary>
		private CProto.Pack_BattleContext _replayingBattleContextPack;

		/// <summary>
		/// Personal replay history: battle type, then context id, then the packed context. The
		/// SortedList keeps each type's contexts in context-id order.
		/// </summary>
		private Dictionary<int, SortedList<uint, CProto.Pack_BattleContext>> _battleContextHistory = new Dictionary<int, SortedList<uint, CProto.Pack_BattleContext>>();

		/// <summary>
		/// Same shape as the personal history. RequestBattleContextData sends the battleType
		/// argument as the point id in this case, so the outer key holds whatever value the caller
		/// passed there.
		/// </summary>
		private Dictionary<int, SortedList<uint, CProto.Pack_BattleContext>> _corpsBattleContextHistory = new Dictionary<int, SortedList<uint, CProto.Pack_BattleContext>>();

		/// <summary>
		/// Shared replay history keyed first by the role guid. RetainBattleContextData creates each
		/// inner dictionary on first store.
		/// </summary>
		private Dictionary<uint, Dictionary<int, SortedList<uint, CProto.Pack_BattleContext>>> _shareBattleContextHistory = new Dictionary<uint, Dictionary<int, SortedList<uint, CProto.Pack_BattleContext>>>();

		/// <summary>
		/// Raised only from the default branch of SendBattleResult, after a won level battle has
		/// been verified and the map levels have been updated.
		/// </summary>
		public event Action onLevelBattleFinished;

		public bool CouldBeShare
		{
			get;
			set;
		}

		public Battle.Data.BattleContext battleContext
		{
			get;
			set;
		}

		public string BackScene
		{
			get;
			set;
		}

		public CampFocusType campFocus
		{
			get;
			set;
		}

		public MapFocusType mapFocus
		{
			get;
			set;
		}

		public bool isFirstBattleShowFinished
		{
			get;
			private set;
		}

		public DateTime invasionStartTime
		{
			get;
			private set;
		}

		public byte battleType
		{
			get;
			set;
		}

		public byte difficulty
		{
			get;
			set;
		}

		/// <summary>
		/// The setter also stores the enum name with ToString under "accelerate". InitSystem parses
		/// that name back with Enum.Parse.
		/// </summary>
		public BattleTime.Scale accelerateSpeed
		{
			get
			{
				return this._accelerateSpeed;
			}
			set
			{
				this._accelerateSpeed = value;
				LocalConfig.SetStringForRole("accelerate", this._accelerateSpeed.ToString());
			}
		}

		public CProto.EnemyData enemyData
		{
			get;
			private set;
		}

		public CProto.InvasionEnemyInfo currentInvasionEnemyInfo
		{
			get;
			private set;
		}

		public int expectedInvasionGold
		{
			get;
			private set;
		}

		public int expectedInvasionMaterial
		{
			get;
			private set;
		}

		public int battleCountWon
		{
			get;
			private set;
		}

		/// <summary>
		/// Looked up from MapSystem by currentLevelID on every read, so it follows any change to
		/// currentLevelID or to currentLevelPoint.
		/// </summary>
		public MapLevelData currentLevelData
		{
			get
            {
                return GameLayer.MapSystem.GetLevelDataByID(this.currentLevelID);
			}
		}

		public int currentLevelID
		{
			get;
			set;
		}

		/// <summary>
		/// Setting a non-null point also sets currentLevelID from its m_nLevelID. Setting null
		/// keeps the previous id, so currentLevelData still resolves to the old level.
		/// </summary>
		public DynamicMapLevelData currentLevelPoint
		{
			get
			{
				return this._curLevelPoint;
			}
			set
			{
				this._curLevelPoint = value;
				if (this._curLevelPoint != null)
				{
					this.currentLevelID = this._curLevelPoint.m_nLevelID;
				}
			}
		}

		/// <summary>
		/// Returns the list that lives inside the formation for the current battleType. Callers
		/// that change it change the formation itself, and a battleType outside the keys added by
		/// the constructor throws KeyNotFoundException.
		/// </summary>
		public List<BattleSelectionData> fightingOnstageList
		{
            get
            {
                return this._battleFormations[this.battleType].onstageList;
			}
		}

		[Obsolete("这个老协助功能现在已经没用了")]
		public List<BattleSelectionData> fightingAssistList
		{
            get
            {
                return this._assistMercenaryList;
			}
		}

		public List<BattleSelectionData> enemyOnstageList
		{
            get
            {
                return this._enemyOnstageList;
			}
		}

		[Obsolete("这个老协助功能现在已经没用了")]
		public List<BattleSelectionData> enemyAssistList
		{
            get
            {
                return this._enemyAssistList;
			}
		}

		public Dictionary<int, Dictionary<int, DropItems>> itemMonsterDroped
		{
            get
            {
                return this._itemMonsterDroped;
			}
		}

		public List<PatrolDrop> patrolRewardDataList
		{
            get
            {
                return this._patrolRewardDataList;
			}
		}

		public MercenarySyncData[] invasionEnemyMercenaries
		{
			get;
			private set;
		}

        /// <summary>
        /// Loads the scene and monster tables and subscribes LoadBattleFormation to the mercenary
        /// sync event. It then builds the formations: key 3 gets an ArenaBattleFormation, key 4
        /// gets its own saved key, and keys 0, 1 and 6 share one instance saved under a common key.
        /// </summary>
        public BattleSystem()
        {
            GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);
            this._battleSceneData.Load("Data/BattleSceneData");
            this._monsterData.Load("Data/MonsterData");
            //兵团信息发生更新的时候通知布阵系统从缓存中重新加载上阵武将列表
            GameLayer.MercenarySystem.infoSyncEvent += LoadBattleFormation;
            _battleFormations.Add(3, new ArenaBattleFormation());
            _battleFormations.Add(4, new BattleFormation(true, "pveperiodMerOnstage"));
            BattleFormation battlePvEFormation = new BattleFormation(true, "battleMerOnstage");
            _battleFormations.Add(0, battlePvEFormation);
            _battleFormations.Add(1, battlePvEFormation);
            _battleFormations.Add(6, battlePvEFormation);
            // Fills every key from 0 to 11 that is still free (2, 5 and 7 to 11) with a formation
            // built with false and an empty key, so that an indexer lookup by any battleType in
            // that range finds an entry.
            for (byte i = 0; i < 12; i++)
            {
                if (!_battleFormations.ContainsKey(i))
                {
                    _battleFormations.Add(i, new BattleFormation(false, string.Empty));
                }
            }
        }
		/// <summary>
		/// Restores the acceleration scale saved by the accelerateSpeed setter. An empty or unknown
		/// name makes Enum.Parse throw, and the catch falls back to Scale1.
		/// </summary>
		public void InitSystem(CProto.RoleSyncData syncData)
		{
			this.isFirstBattleShowFinished = (syncData.m_bFirstBattleShowed != 0);
			string stringForRole = LocalConfig.GetStringForRole("accelerate", string.Empty);
			try
			{
				BattleTime.Scale scale = (BattleTime.Scale)Enum.Parse(typeof(BattleTime.Scale), stringForRole);
				// Enum.Parse also accepts numeric strings, so "99" parses to the value 99. This
				// check sends such undefined values to Scale1 as well.
				if (Enum.IsDefined(typeof(BattleTime.Scale), scale))
				{
					this._accelerateSpeed = scale;
				}
				else
				{
					this._accelerateSpeed = BattleTime.Scale.Scale1;
				}
			}
			catch
			{
				this._accelerateSpeed = BattleTime.Scale.Scale1;
			}
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// The as cast yields null when the stored object is not a BattleSceneData.
		/// </summary>
		public BattleSceneData GetBattleDataByID(int id)
		{
            return this._battleSceneData.GetData(id) as BattleSceneData;
		}

		public MonsterData GetMonsterDataByID(int id)
		{
            return this._monsterData.GetData(id) as MonsterData;
		}

		/// <summary>
		/// OnEnemyData handles the reply and fills enemyData and the enemy line-up. The caller's
		/// handler is passed to ExcuteCmd alongside it.
		/// </summary>
		public void RequestEnemyData(uint roleGuid, CONSTANT battleType, OnCmdComplete handler)
		{
			CProto.CMD_GET_OTHER_MER_INFOCS cMD_GET_OTHER_MER_INFOCS = new CProto.CMD_GET_OTHER_MER_INFOCS();
			cMD_GET_OTHER_MER_INFOCS.Cmd = command.CMD_GET_OTHER_MER_INFO;
			cMD_GET_OTHER_MER_INFOCS.m_uGuid = roleGuid;
			cMD_GET_OTHER_MER_INFOCS.m_bBattleType = (byte)battleType;
            GameLayer.NetCmdSystem.ExcuteCmd(cMD_GET_OTHER_MER_INFOCS, new NetMsgHandler(this.OnEnemyData), handler, 1f);
		}

		/// <summary>
		/// Clears the previous enemy first, so a result other than 1 leaves enemyData null and the
		/// enemy lists empty rather than stale.
		/// </summary>
		private void OnEnemyData(CProto.PackSC pack)
		{
			this.enemyData = null;
			this._enemyAssistList.Clear();
			this._enemyOnstageList.Clear();
			CProto.CMD_GET_OTHER_MER_INFOSC scCMD_GET_OTHER_MER_INFO = pack.scCMD_GET_OTHER_MER_INFO;
			if (scCMD_GET_OTHER_MER_INFO.m_nResult == 1)
			{
				this.enemyData = scCMD_GET_OTHER_MER_INFO.m_nEnemy;
				if (this.enemyData != null)
				{
					List<MercenaryData> onstageDataList = new List<MercenaryData>();
					List<MercenaryData> assisDataList = new List<MercenaryData>();
					// Converts every synced mercenary into MercenaryData so that SetFightEnemyMer
					// can build the on-stage selection list from them.
					Array.ForEach<CProto.MercenarySyncData>(this.enemyData.m_listMers, delegate(CProto.MercenarySyncData syncData)
					{
						onstageDataList.Add(new MercenaryData(syncData));
					});
					Array.ForEach<CProto.MercenarySyncData>(this.enemyData.m_listAssistMers, delegate(CProto.MercenarySyncData assistData)
					{
						assisDataList.Add(new MercenaryData(assistData));
					});
					this.SetFightEnemyMer(onstageDataList, assisDataList);
				}
			}
		}

		/// <summary>
		/// Clears the rewards even when no request goes out. The request is sent only when the
		/// current level's subtype is 5 and the first byte of its m_szStar equals 3; because
		/// &amp;&amp; short-circuits, the cast to DynamicMainMapLevelData only happens for subtype
		/// 5.
		/// </summary>
		public void PatrolStart(uint frequency)
		{
			this._patrolRewardDataList.Clear();
            if (this.currentLevelData.subtype == 5 && (this._curLevelPoint as DynamicMainMapLevelData).m_szStar[0] == 3)
			{
				CProto.CMD_FIGHT_PATROLCS cMD_FIGHT_PATROLCS = new CProto.CMD_FIGHT_PATROLCS();
				cMD_FIGHT_PATROLCS.Cmd = command.CMD_FIGHT_PATROL;
                cMD_FIGHT_PATROLCS.m_nLevel = this.currentLevelID;
				// A frequency of exactly 10 sets m_bContinuous to 1. Any other value, 1 included,
				// sends 0.
				if (frequency == 10u)
				{
					cMD_FIGHT_PATROLCS.m_bContinuous = 1;
				}
				else
				{
					cMD_FIGHT_PATROLCS.m_bContinuous = 0;
				}
                GameLayer.NetCmdSystem.ExcuteCmd(cMD_FIGHT_PATROLCS, new NetMsgHandler(this.OnPatrolAward), null, 1f);
			}
		}

		/// <summary>
		/// Appends m_szReward_arraylen entries, which is the count the reply declares and not the
		/// array's Length. Because PatrolStart cleared the list, it holds only this reply's rewards
		/// when the UI receives it.
		/// </summary>
		private void OnPatrolAward(CProto.PackSC pack)
		{
			CProto.CMD_FIGHT_PATROLSC scCMD_FIGHT_PATROL = pack.scCMD_FIGHT_PATROL;
			int num = 0;
			int sZ_arraylen = scCMD_FIGHT_PATROL.m_szReward_arraylen;
			while (num < sZ_arraylen)
			{
                this._patrolRewardDataList.Add(scCMD_FIGHT_PATROL.m_szReward[num]);
				num++;
			}
            PatrolUI.Instance.ShowPatrolReward(this._patrolRewardDataList);
		}

        /// <summary>
        /// Sets battleType to 6 before the popup opens. Key 6 shares the PvE formation with 0 and
        /// 1, so the test battle uses and saves that line-up.
        /// </summary>
        public void StartTestBattle(int levelID)
        {
            GameLayer.BattleSystem.battleType = 6;
            UIManager.ShowPopupUI<LevelInfoUI>("UIPrefabs/LevelInfoUI", delegate(LevelInfoUI levelInfoUI)
            {
                levelInfoUI.Show(levelID, 6, CONSTANT.OBJNONE);
            });
        }

		/// <summary>
		/// Drops and battle records from the previous battle are cleared first. The flag records
		/// whether RealBattleStart should run right away: type 0, PVEPERIOD, CorpsBattle and Invade
		/// set it to false and start from a reply callback, while every other type starts
		/// synchronously.
		/// </summary>
		public void BattleStart()
		{
            this._itemMonsterDroped.Clear();
			this._battleRecList.Clear();
			bool flag = true;
			if (this.battleType == 0)
			{
				CProto.CMD_BATTLE_ITEM_AWARDCS cMD_BATTLE_ITEM_AWARDCS = new CProto.CMD_BATTLE_ITEM_AWARDCS();
				cMD_BATTLE_ITEM_AWARDCS.Cmd = command.CMD_BATTLE_ITEM_AWARD;
				cMD_BATTLE_ITEM_AWARDCS.m_nLevel = this.currentLevelID;
				cMD_BATTLE_ITEM_AWARDCS.m_bDifficulty = this.difficulty;
				cMD_BATTLE_ITEM_AWARDCS.m_bBattleType = this.battleType;
                // The scene is loaded only after the drop reply arrives, because SplitItemDrops
                // has to fill _itemMonsterDroped before the battle reads it.
                GameLayer.NetCmdSystem.ExcuteCmd(cMD_BATTLE_ITEM_AWARDCS, delegate(CProto.PackSC pack)
				{
					BattleSystemHelper.SplitItemDrops(pack.scCMD_BATTLE_ITEM_AWARD.m_stItemDropPkg, this._itemMonsterDroped);
					this.RealBattleStart();
				}, null, 1f);
				flag = false;
			}
			else if (this.battleType == (byte)BattleType.PVEPERIOD)
			{
                // Captured by the reply closure. playingBountyQuest is read again when the reply
                // arrives, to choose between BQNextTime and HCNextTime.
                IPVEPeriodSystem pvePeriodSystem = GameLayer.PVEPeriodSystem;
				CProto.CMD_PVEPERIOD_ITEM_AWARDCS cMD_PVEPERIOD_ITEM_AWARDCS = new CProto.CMD_PVEPERIOD_ITEM_AWARDCS();
				cMD_PVEPERIOD_ITEM_AWARDCS.Cmd = command.CMD_PVEPERIOD_ITEM_AWARD;
				cMD_PVEPERIOD_ITEM_AWARDCS.m_bBattleType = this.battleType;
				cMD_PVEPERIOD_ITEM_AWARDCS.m_nPVEPlayID = (pvePeriodSystem.playingBountyQuest ? pvePeriodSystem.bountyQuestPlayData.ID : pvePeriodSystem.honorChallengePlayData.ID);
                cMD_PVEPERIOD_ITEM_AWARDCS.m_nPVELevel = pvePeriodSystem.levelChosen;
                GameLayer.NetCmdSystem.ExcuteCmd(cMD_PVEPERIOD_ITEM_AWARDCS, delegate(CProto.PackSC pack)
				{
					CProto.CMD_PVEPERIOD_ITEM_AWARDSC scCMD_PVEPERIOD_ITEM_AWARD = pack.scCMD_PVEPERIOD_ITEM_AWARD;
					if (pvePeriodSystem.playingBountyQuest)
					{
						pvePeriodSystem.BQNextTime = scCMD_PVEPERIOD_ITEM_AWARD.m_uNextTime;
					}
					else
					{
						pvePeriodSystem.HCNextTime = scCMD_PVEPERIOD_ITEM_AWARD.m_uNextTime;
					}
					pvePeriodSystem.UpdateRemainTimes(scCMD_PVEPERIOD_ITEM_AWARD.m_nRemainTimes);
                    BattleSystemHelper.SplitItemDrops(scCMD_PVEPERIOD_ITEM_AWARD.m_stItemDropPkg, this._itemMonsterDroped);
					this.RealBattleStart();
				}, null, 1f);
				flag = false;
			}
			else if (this.battleType == (byte)BattleType.ArenaAttack)
			{
				flag = true;
			}
            else if (this.battleType == (byte)BattleType.LadderBattle)
            {
                flag = true;
            }
            else if (this.battleType == (byte)BattleType.BattleField)
            {
                flag = true;
            }
            else if (this.battleType == (byte)BattleType.CorpsBattle)
            {
                // CorpsSystem gets RealBattleStart as its completion callback and decides when the
                // battle actually begins.
                GameLayer.CorpsSystem.OnCorpsBattlePrepare(new OnCmdComplete(this.RealBattleStart));
                flag = false;
            }
            else if (this.battleType == (byte)BattleType.Invade)
            {
                flag = false;
                this.RequestInvasionBattleStart(delegate
                {
                    // Set only after the begin reply arrives, to 15 seconds after that moment, and
                    // before RealBattleStart so the battle sees the new value.
                    this.invasionStartTime = DateTime.Now.AddSeconds(15.0);
                    this.RealBattleStart();
                    GameLayer.GuideSystem.FinishGuiding(35, true, null);
                });
            }
			if (flag)
			{
				this.RealBattleStart();
			}
		}

		/// <summary>
		/// Order matters. LoadBattleScene reads battleContext.battleType and the level or point id,
		/// so the context has to be assembled first.
		/// </summary>
		private void RealBattleStart()
		{
            this.battleContext = BattleContextHelper.AssembleNewContext();
			this.LoadBattleScene();
			this.SetMissionData();
		}

		/// <summary>
		/// The key, for example "battle_1203" for level 1203, is the same one SendBattleResult
		/// later passes to OnCompleted or OnFailed.
		/// </summary>
		private void SetMissionData()
		{
			PlatformMonitorTool.OnBegin("battle_" + this.currentLevelID.ToString());
		}

		/// <summary>
		/// The reply fills invasionEnemyMercenaries and the expected gold and material, cast from
		/// uint to int, before ExcuteCmd runs the handler. The caller relies on this to start the
		/// battle with those values set.
		/// </summary>
		private void RequestInvasionBattleStart(OnCmdComplete handler)
		{
			CProto.CMD_INVASION_FIGHT_BEGINCS cMD_INVASION_FIGHT_BEGINCS = new CProto.CMD_INVASION_FIGHT_BEGINCS();
			cMD_INVASION_FIGHT_BEGINCS.Cmd = command.CMD_INVASION_FIGHT_BEGIN;
			cMD_INVASION_FIGHT_BEGINCS.m_uLevelId = (uint)this.currentLevelID;
            GameLayer.NetCmdSystem.ExcuteCmd(cMD_INVASION_FIGHT_BEGINCS, delegate(CProto.PackSC pack)
			{
				CProto.CMD_INVASION_FIGHT_BEGINSC scCMD_INVASION_FIGHT_BEGIN = pack.scCMD_INVASION_FIGHT_BEGIN;
				this.invasionEnemyMercenaries = scCMD_INVASION_FIGHT_BEGIN.m_stMers;
				this.expectedInvasionGold = (int)scCMD_INVASION_FIGHT_BEGIN.m_uGold;
				this.expectedInvasionMaterial = (int)scCMD_INVASION_FIGHT_BEGIN.m_uMaterial;
			}, handler, 1f);
		}

        /// <summary>
        /// With no spells used, the handler runs synchronously and nothing is sent. Otherwise the
        /// item id of every used spell is sent, and guide step 34 is finished only when the result
        /// is 1.
        /// </summary>
        private void SendSpellUse(OnCmdComplete handler)
		{
            int num = GameLayer.AlchemySystem.usedSpellList.Count;
			if (num == 0)
			{
				handler();
			}
			else
			{
				CProto.CMD_BATTLE_SCROLL_USECS cMD_BATTLE_SCROLL_USECS = new CProto.CMD_BATTLE_SCROLL_USECS();
				cMD_BATTLE_SCROLL_USECS.Cmd = command.CMD_BATTLE_SCROLL_USE;
				cMD_BATTLE_SCROLL_USECS.m_nScrollUse_arraylen = (short)num;
				int[] array = new int[num];
				int num2 = 0;
                foreach (SpellData current in GameLayer.AlchemySystem.usedSpellList)
				{
					array[num2++] = current.itemId;
				}
				cMD_BATTLE_SCROLL_USECS.m_nScrollUse = array;
                GameLayer.NetCmdSystem.ExcuteCmd(cMD_BATTLE_SCROLL_USECS, delegate(CProto.PackSC result)
				{
					CProto.CMD_BATTLE_SCROLL_USESC scCMD_BATTLE_SCROLL_USE = result.scCMD_BATTLE_SCROLL_USE;
					if (scCMD_BATTLE_SCROLL_USE.m_nResult == 1)
					{
                        GameLayer.GuideSystem.FinishGuiding(34, true, null);
					}
				}, handler, 1f);
			}
		}

		/// <summary>
		/// Records are cleared at each BattleStart. SendBattleResult clones at most the first 10
		/// into the verify request.
		/// </summary>
		public void AddBattleRecord(CProto.BattleRecData rec)
		{
			this._battleRecList.Add(rec);
		}

		/// <summary>
		/// Builds the verify step as a closure, saves the line-up, and then either reports used
		/// spells first (when the context allows spells) or verifies at once. In both cases the
		/// verify runs exactly once.
		/// </summary>
		public void SendBattleResult(bool win, byte livingCharCnt)
		{
			Action battleVertify = delegate
			{
				// Counts the rounds won: a win counts the current round, a loss does not. For
				// example, with currentBattleIndex at 2, a win gives 3 and a loss gives 2.
				this.battleCountWon = (win ? (this.battleContext.currentBattleIndex + 1) : this.battleContext.currentBattleIndex);
				// Written only inside getCurrentVertifyData. Branches that never call it
				// (TestLevel, CorpsBattle, a lost level battle) report 0 as maxmerlvl in the
				// defeat event.
				int maxMerLevel = 0;
				// Builds a new verify request on each call. Every branch calls it at most once, so
				// the spell-and-verify path never runs the mercenary sync step twice.
				Func<VerifyBattleRequest> getCurrentVertifyData = delegate
				{
					CProto.VerifyBattleRequest verifyBattleRequest = new CProto.VerifyBattleRequest();
					verifyBattleRequest.m_bWin = (win ? ((byte)1) : ((byte)0));
					if (this.battleType == (byte)BattleType.BattleField)
					{
                        verifyBattleRequest.m_nLevel = GameLayer.BattleFieldSystem.currentBattlePointData.data.m_nIdx;
					}
					else
					{
						verifyBattleRequest.m_nLevel = this.currentLevelID;
					}
					verifyBattleRequest.m_bBattleType = this.battleType;
					// A fixed 2048-byte battle-data block: byte 0 holds the difficulty, byte 1 the
					// count of living characters, and the rest stays zero.
					verifyBattleRequest.m_szBattleData_arraylen = 2048;
					verifyBattleRequest.m_szBattleData = new byte[(int)verifyBattleRequest.m_szBattleData_arraylen];
					verifyBattleRequest.m_szBattleData[0] = this.difficulty;
					verifyBattleRequest.m_szBattleData[1] = livingCharCnt;
					List<BattleSelectionData> assistFightOnStageList = this.battleContext.assistFightOnStageList;
					verifyBattleRequest.m_mercenaries_arraylen = (short)assistFightOnStageList.Count;
					verifyBattleRequest.m_mercenaries = new CProto.MercenarySyncData[(int)verifyBattleRequest.m_mercenaries_arraylen];
					List<int> list = new List<int>();
					// CreateSyncDataForBattleVerify runs for every entry before its SyncData is
					// read. Assist entries are remembered by index so the checksum skips their
					// attributes, and only non-assist entries count toward maxMerLevel.
					for (int i = 0; i < assistFightOnStageList.Count; i++)
					{
						assistFightOnStageList[i].data.CreateSyncDataForBattleVerify();
						if (assistFightOnStageList[i].isAssist)
						{
							list.Add(i);
						}
						else if (assistFightOnStageList[i].data.Level > maxMerLevel)
						{
							maxMerLevel = assistFightOnStageList[i].data.Level;
						}
						verifyBattleRequest.m_mercenaries[i] = assistFightOnStageList[i].data.SyncData;
					}
					List<BattleSelectionData> fightingAssistList = this.fightingAssistList;
					verifyBattleRequest.m_assist_arraylen = (short)fightingAssistList.Count;
					verifyBattleRequest.m_assist = new int[(int)verifyBattleRequest.m_assist_arraylen];
					for (int j = 0; j < fightingAssistList.Count; j++)
					{
						verifyBattleRequest.m_assist[j] = fightingAssistList[j].actorID;
					}
					// The checksum buffer holds the win byte, the 4-byte level from BitConverter,
					// 4 bytes per attribute of each non-assist mercenary, and the 2048 battle-data
					// bytes. With two mercenaries of 10 attributes each, num ends at 1 + 4 + 80 +
					// 2048 = 2133, and the array leaves room for 14549 attribute values.
					byte[] array = new byte[60252];
					array[0] = verifyBattleRequest.m_bWin;
					uint num = 1u;
					byte[] bytes = BitConverter.GetBytes(verifyBattleRequest.m_nLevel);
					bytes.CopyTo(array, (long)num);
					num += 4u;
					for (int k = 0; k < verifyBattleRequest.m_mercenaries_arraylen; k++)
					{
						if (!list.Contains(k))
						{
							for (uint num2 = 0u; num2 < verifyBattleRequest.m_mercenaries[k].m_awRoleAttr_arraylen; num2 += 1u)
							{
								byte[] bytes2 = BitConverter.GetBytes(verifyBattleRequest.m_mercenaries[k].m_awRoleAttr[(int)num2]);
								bytes2.CopyTo(array, (long)num);
								num += 4u;
							}
						}
					}
					for (uint num3 = 0u; num3 < (uint)verifyBattleRequest.m_szBattleData_arraylen; num3 += 1u)
					{
						array[(int)num++] = verifyBattleRequest.m_szBattleData[(int)num3];
					}
					// The CRC covers only the first num bytes written, not the whole 60252-byte
					// array.
					verifyBattleRequest.m_Crc32Chk = CRC.crc32(0u, array, num);
					verifyBattleRequest.m_battleRec_arraylen = (short)this._battleRecList.Count;
					// Caps the record count at 10. With 14 stored records, only records 0 to 9 are
					// cloned and sent.
					if (verifyBattleRequest.m_battleRec_arraylen > 10)
					{
						verifyBattleRequest.m_battleRec_arraylen = 10;
					}
					verifyBattleRequest.m_battleRec = new CProto.BattleRecData[(int)verifyBattleRequest.m_battleRec_arraylen];
					for (int l = 0; l < (int)verifyBattleRequest.m_battleRec_arraylen; l++)
					{
						verifyBattleRequest.m_battleRec[l] = this.cloneBattleRec(this._battleRecList[l]);
					}
					return verifyBattleRequest;
				};
                // Arena result: the server's arena outcome and the local win flag both go to
                // ArenaSystem before the finish panel is shown.
                if (this.battleType == (byte)BattleType.ArenaAttack)
				{
					CProto.CMD_ARENA_BATTLE_VERIFYCS cMD_ARENA_BATTLE_VERIFYCS = new CProto.CMD_ARENA_BATTLE_VERIFYCS();
					cMD_ARENA_BATTLE_VERIFYCS.Cmd = command.CMD_ARENA_BATTLE_VERIFY;
					cMD_ARENA_BATTLE_VERIFYCS.Crypted = 1;
					cMD_ARENA_BATTLE_VERIFYCS.m_stVerifyData = getCurrentVertifyData();
                    GameLayer.NetCmdSystem.ExcuteCmd(cMD_ARENA_BATTLE_VERIFYCS, delegate(CProto.PackSC pack)
					{
						CProto.CMD_ARENA_BATTLE_VERIFYSC scCMD_ARENA_BATTLE_VERIFY = pack.scCMD_ARENA_BATTLE_VERIFY;
                        GameLayer.ArenaSystem.ArenaOver(scCMD_ARENA_BATTLE_VERIFY.m_ArenaResult);
                        GameLayer.ArenaSystem.arenaResult = win;
						BattleUI.Instance.controlWidget.ShowArenaFinish(win);
					}, null, 1f);
				}
                else if (this.battleType == (byte)BattleType.LadderBattle)
				{
                    // The context is packed before sending. Once the reply supplies its replay id,
                    // it is stored in the personal history under guid 0, so replaying this ladder
                    // battle locally needs no fetch.
                    CProto.Pack_BattleContext _context = BattleContextHelper.PackIntoData(this.battleContext);

					CProto.CMD_LADDER_BATTLE_FIGHT_VERIFYCS cMD_LADDER_BATTLE_FIGHT_VERIFYCS = new CProto.CMD_LADDER_BATTLE_FIGHT_VERIFYCS();
                    cMD_LADDER_BATTLE_FIGHT_VERIFYCS.Cmd = command.CMD_LADDER_BATTLE_FIGHT_VERIFY;
                    cMD_LADDER_BATTLE_FIGHT_VERIFYCS.m_stVerifyData = getCurrentVertifyData();
                    cMD_LADDER_BATTLE_FIGHT_VERIFYCS.m_stBattleContext = _context;

                    GameLayer.NetCmdSystem.ExcuteCmd(cMD_LADDER_BATTLE_FIGHT_VERIFYCS, delegate(CProto.PackSC pack)
					{
						CProto.CMD_LADDER_BATTLE_FIGHT_VERIFYSC scCMD_LADDER_BATTLE_FIGHT_VERIFY = pack.scCMD_LADDER_BATTLE_FIGHT_VERIFY;
                        _context.m_uId = scCMD_LADDER_BATTLE_FIGHT_VERIFY.m_FightRecord.m_uReplayContextId;
                        this.RetainBattleContextData(0, this.battleType, _context);

                        BattleUI.Instance.controlWidget.ShowLadderBattleFinish(scCMD_LADDER_BATTLE_FIGHT_VERIFY);
                        GameLayer.LadderBattleSystem.LadderBattleOver(scCMD_LADDER_BATTLE_FIGHT_VERIFY);
					}, null, 1f);
				}
                else if (this.battleType == (byte)BattleType.PVEPERIOD)
				{
					CProto.CMD_PVEPERIOD_BATTLE_VERIFYCS cMD_PVEPERIOD_BATTLE_VERIFYCS = new CProto.CMD_PVEPERIOD_BATTLE_VERIFYCS();
					cMD_PVEPERIOD_BATTLE_VERIFYCS.Cmd = command.CMD_PVEPERIOD_BATTLE_VERIFY;
					cMD_PVEPERIOD_BATTLE_VERIFYCS.Crypted = 1;
					cMD_PVEPERIOD_BATTLE_VERIFYCS.m_stVerifyData = getCurrentVertifyData();
					// Uses battleCountWon, which was set at the top of this same closure, so it
					// matches the round count the verify request describes.
					cMD_PVEPERIOD_BATTLE_VERIFYCS.m_nBattleCnt = this.battleCountWon;
                    IPVEPeriodSystem pvePeriodSystem = GameLayer.PVEPeriodSystem;
					cMD_PVEPERIOD_BATTLE_VERIFYCS.m_nLevel = pvePeriodSystem.levelChosen;
					cMD_PVEPERIOD_BATTLE_VERIFYCS.m_nPlayID = (pvePeriodSystem.playingBountyQuest ? pvePeriodSystem.bountyQuestPlayData.ID : pvePeriodSystem.honorChallengePlayData.ID);
                    GameLayer.NetCmdSystem.ExcuteCmd(cMD_PVEPERIOD_BATTLE_VERIFYCS, delegate(CProto.PackSC pack)
					{
						CProto.CMD_PVEPERIOD_BATTLE_VERIFYSC scCMD_PVEPERIOD_BATTLE_VERIFY = pack.scCMD_PVEPERIOD_BATTLE_VERIFY;
						pvePeriodSystem.UpdateRecord(scCMD_PVEPERIOD_BATTLE_VERIFY.m_bRecordFlag);
						PVEPlayData playData = pvePeriodSystem.GetPlayData(cMD_PVEPERIOD_BATTLE_VERIFYCS.m_nPlayID);
						// The finish button shows success on a win, or on a loss when the play
						// allows more than once and at least one round was won.
						if (win || (playData.moreThanOnce != 0 && this.battleCountWon > 0))
						{
							BattleUI.Instance.controlWidget.ShowLevelFinishButton(true, scCMD_PVEPERIOD_BATTLE_VERIFY);
						}
						else
						{
						    BattleUI.Instance.controlWidget.ShowLevelFinishButton(false, null);
						}
                        GameLayer.CampSystem.focus = CampFocusType.PVE;
					}, null, 1f);
				}
                else if (this.battleType == (byte)BattleType.BattleField)
				{
					// Battlefield verification goes through BattleFieldSystem, which shows the
					// result through the callback given here.
					CProto.VerifyBattleRequest data = getCurrentVertifyData();
                    GameLayer.BattleFieldSystem.OnBattleEndVertify(data, delegate(CProto.CMD_BATTLE_FIELD_FIGHT_OVERSC result)
					{
                        BattleUI.Instance.controlWidget.ShowBattleFieldResult(win, result);
					}, null);
				}
                else if (this.battleType == (byte)BattleType.TestLevel)
				{
					BattleUI.Instance.controlWidget.ShowLevelFinishButton(win, null);
                    GameLayer.AlchemySystem.SaveSpellData();
				}
                else if (this.battleType == (byte)BattleType.CorpsBattle)
				{
					BattleUI.Instance.controlWidget.ShowCorpsBattleResult(win);
				}
                else if (this.battleType == (byte)BattleType.Invade)
				{
					// Invasion rounds are reported with the verify data and the round count in
					// RequestInvasionBattleResult.
					this.RequestInvasionBattleResult(getCurrentVertifyData(), this.battleCountWon);
				}
				else
				{
                    // Every battle type without its own branch ends here, types 0, 1 and 6 among
                    // them. Spells are saved in all cases, but only a win sends the verify
                    // request.
                    GameLayer.AlchemySystem.SaveSpellData();
					if (win)
					{
						CProto.CMD_LEVEL_BATTLE_VERIFYCS cMD_LEVEL_BATTLE_VERIFYCS = new CProto.CMD_LEVEL_BATTLE_VERIFYCS();
						cMD_LEVEL_BATTLE_VERIFYCS.Cmd = command.CMD_LEVEL_BATTLE_VERIFY;
						cMD_LEVEL_BATTLE_VERIFYCS.Crypted = 1;
						cMD_LEVEL_BATTLE_VERIFYCS.m_stVerifyData = getCurrentVertifyData();
                        GameLayer.NetCmdSystem.ExcuteCmd(cMD_LEVEL_BATTLE_VERIFYCS, delegate(CProto.PackSC pack)
						{
							CProto.CMD_LEVEL_BATTLE_VERIFYSC scCMD_LEVEL_BATTLE_VERIFY = pack.scCMD_LEVEL_BATTLE_VERIFY;
							// A base id above zero in m_newMer means the reply carries a new
							// mercenary to add.
							if (scCMD_LEVEL_BATTLE_VERIFY.m_newMer.m_nBaseID > 0)
							{
								MercenaryData data = new MercenaryData(scCMD_LEVEL_BATTLE_VERIFY.m_newMer);
                                GameLayer.MercenarySystem.AddMercenaryDirectly(data);
							}
                            var mapSystem = GameLayer.MapSystem;
                            // UpdateCurrentLevelPoint is subscribed only for the length of this
                            // one UpdateMapLevels call. That lets it compare the old and new state
                            // of the current level and set MapSystem's star, difficulty and
                            // availability flags before the finish panel opens.
                            mapSystem.onLevelInfoChaned += this.UpdateCurrentLevelPoint;
                            mapSystem.UpdateMapLevels(scCMD_LEVEL_BATTLE_VERIFY.m_updateLevelPoint);
                            mapSystem.onLevelInfoChaned -= this.UpdateCurrentLevelPoint;
                            BattleUI.Instance.controlWidget.ShowLevelFinishButton(true, scCMD_LEVEL_BATTLE_VERIFY);
							if (this.onLevelBattleFinished != null)
							{
								this.onLevelBattleFinished();
							}
						}, null, 1f);
					}
					else
					{
						BattleUI.Instance.controlWidget.ShowLevelFinishButton(false, null);
					}
				}
				// Reports completion or failure under the same "battle_" key that SetMissionData
				// began. A loss also sends a defeat event with the level, the leadership and the
				// highest non-assist mercenary level.
				if (win)
				{
					PlatformMonitorTool.OnCompleted("battle_" + this.currentLevelID.ToString());
				}
				else
				{
					PlatformMonitorTool.OnFailed("battle_" + this.currentLevelID.ToString(), string.Empty);
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					dictionary.Add("levelid", this.currentLevelID.ToString());
                    dictionary.Add("leadership", GameLayer.RoleSystem.leaderShip.ToString());
					dictionary.Add("maxmerlvl", maxMerLevel.ToString());
					dictionary.Add("reason", string.Empty);
					PlatformMonitorTool.OnEvent("defeat", dictionary);
				}
			};
			// Runs before any request, so the line-up is saved whatever the server later answers.
			this.SaveOnstageList();
			if (this.battleContext.CouldUseSpell)
			{
				this.SendSpellUse(new OnCmdComplete(delegate
				{
					battleVertify();
				}));
			}
			else
			{
				battleVertify();
			}
		}

		/// <summary>
		/// The context is stored in the personal history with the server's replay id and guid 0
		/// whatever the result. The invasion level is reset only when m_bResult equals 1.
		/// </summary>
		private void RequestInvasionBattleResult(CProto.VerifyBattleRequest verifyData, int battleCount)
		{
			CProto.CMD_INVASION_FIGHT_ENDCS cMD_INVASION_FIGHT_ENDCS = new CProto.CMD_INVASION_FIGHT_ENDCS();
			cMD_INVASION_FIGHT_ENDCS.Cmd = command.CMD_INVASION_FIGHT_END;
			cMD_INVASION_FIGHT_ENDCS.Crypted = 1;
			cMD_INVASION_FIGHT_ENDCS.m_stVerifyData = verifyData;
			cMD_INVASION_FIGHT_ENDCS.m_nRoundWin = battleCount;
			CProto.Pack_BattleContext context = BattleContextHelper.PackIntoData(this.battleContext);
			cMD_INVASION_FIGHT_ENDCS.m_stBattleContext = context;
            GameLayer.NetCmdSystem.ExcuteCmd(cMD_INVASION_FIGHT_ENDCS, delegate(CProto.PackSC pack)
			{
				CProto.CMD_INVASION_FIGHT_ENDSC scCMD_INVASION_FIGHT_END = pack.scCMD_INVASION_FIGHT_END;
				if (scCMD_INVASION_FIGHT_END.m_stVerifyData.m_bResult == 1)
				{
                    GameLayer.MapSystem.ResetInvasionMapLevel(this.currentLevelID, scCMD_INVASION_FIGHT_END.m_uRefreshTime);
				}
				context.m_uId = scCMD_INVASION_FIGHT_END.m_fightRec.m_uReplayContextId;
				this.RetainBattleContextData(0u, (int)BattleType.Invade, context, false, false);
                GameLayer.CampSystem.InsertInvasionRecord(scCMD_INVASION_FIGHT_END.m_fightRec);
				BattleUI.Instance.StopInvasionBattleTimer();
				BattleUI.Instance.controlWidget.ShowInvasionBattleResult(scCMD_INVASION_FIGHT_END);
			}, null, 1f);
		}

		/// <summary>
		/// Only the formation under the current battleType gets the context's line-up. Keys 0, 1
		/// and 6 share an instance, so saving for one updates all three, and a battleType with no
		/// key saves nothing.
		/// </summary>
		private void SaveOnstageList()
		{
			foreach (KeyValuePair<byte, BattleFormation> keyValuePair in this._battleFormations)
			{
				if (keyValuePair.Key == this.battleType)
				{
					keyValuePair.Value.SetOnstageList(this.battleContext.fightingOnstageList);
				}
			}
		}

		/// <summary>
		/// Clears the formation stored under key 7.
		/// </summary>
		public void ClearBattleFieldMercenaryList()
		{
			this._battleFormations[7].ClearOnstageList();
		}

		/// <summary>
		/// The line-up goes into the formation of the current battleType, so set that first; save
		/// stores it as that formation's saved line-up.
		/// </summary>
		public void SetFightingMercenaryList(List<MercenaryData> onStage, List<MercenaryData> assist, bool save = false)
		{
			// fightingOnstageList resolves to the current formation's own list, so this replaces
			// that formation's line-up in memory. save additionally persists it through
			// SetOnstageList.
			BattleFormation.SetMercenarySelectionList(this.fightingOnstageList, onStage);
			BattleFormation.SetMercenarySelectionList(this._assistMercenaryList, assist);
			if (save)
			{
				this._battleFormations[this.battleType].SetOnstageList(this.fightingOnstageList);
			}
		}

		/// <summary>
		/// Two passes are needed: the first collects the full enemy team, so that each member's
		/// soulmate check in the second sees every teammate, including those listed after it.
		/// </summary>
		public void SetFightEnemyMer(IEnumerable<MercenaryData> onStage, IEnumerable<MercenaryData> assist = null)
		{
			BattleFormation.SetMercenarySelectionList(this._enemyOnstageList, onStage);
			List<MercenaryData> enemyList = new List<MercenaryData>();
			this._enemyOnstageList.ForEach(delegate(BattleSelectionData enemySel)
			{
				enemyList.Add(enemySel.data);
			});
			this._enemyOnstageList.ForEach(delegate(BattleSelectionData enemySel)
			{
				MercenaryData.CheckSoulmate(enemySel.data, enemyList);
			});
		}

		/// <summary>
		/// Builds entries that carry only an actorID and no MercenaryData. An empty array leaves
		/// the enemy list empty.
		/// </summary>
		public void SetFightEnemyMonster(int[] monID)
		{
			this._enemyOnstageList.Clear();
			int[] array = monID;
			for (int i = 0; i < array.Length; i++)
			{
				int actorID = array[i];
				BattleSelectionData battleSelectionData = new BattleSelectionData();
				battleSelectionData.actorID = actorID;
				this._enemyOnstageList.Add(battleSelectionData);
			}
		}

		/// <summary>
		/// Acts only when levelID is the current level. It compares the stored point (old state)
		/// with MapSystem's point (new state), so every read of currentLevelPoint has to happen
		/// before the overwrite at the end.
		/// </summary>
		private void UpdateCurrentLevelPoint(int levelID)
		{
			if (this._curLevelPoint != null && this._curLevelPoint.m_nLevelID == levelID)
			{
                IMapSystem mapSystem = GameLayer.MapSystem;
                DynamicMapLevelData dynamicMapLevel = mapSystem.GetDynamicMapLevel(levelID);
				// Availability going from 1 to 2 raises the doodad-dismiss flag for levels with a
				// doodad and the avail-changed flag for levels of type 0.
				if (this.currentLevelPoint.m_bAvail == 1 && dynamicMapLevel.m_bAvail == 2)
				{
					if (this.currentLevelData.doodad != 0)
					{
						mapSystem.doodadShouldDissmis = true;
					}
					if (this.currentLevelData.type == 0)
					{
						mapSystem.availLevelChanged = true;
					}
				}
				if (this.currentLevelData.subtype == 5)
				{
					DynamicMainMapLevelData dynamicMainMapLevelData = this.currentLevelPoint as DynamicMainMapLevelData;
                    DynamicMainMapLevelData dynamicMainMapLevelData2 = dynamicMapLevel as DynamicMainMapLevelData;
					// Old and new values of both star bytes and the difficulty are compared. A
					// change in whether m_bDifficulty is 1, or in whether star byte 1 is 3, raises
					// the matching first-time flag.
					byte b = dynamicMainMapLevelData.m_szStar[0];
					byte b2 = dynamicMainMapLevelData.m_szStar[1];
					bool flag = dynamicMainMapLevelData.m_bDifficulty == 1;
					bool flag2 = dynamicMainMapLevelData.m_szStar[1] == 3;
					bool flag3 = dynamicMainMapLevelData2.m_bDifficulty == 1;
					bool flag4 = dynamicMainMapLevelData2.m_szStar[1] == 3;
					if (flag != flag3)
					{
						mapSystem.shouldShowFirstHard = true;
					}
					if (flag2 != flag4)
					{
						mapSystem.shouldShowFirstPatrol = true;
					}
					byte b3 = dynamicMainMapLevelData2.m_szStar[0];
					byte b4 = dynamicMainMapLevelData2.m_szStar[1];
					// preStar keeps the old value of the star that rose. If both rise, the second
					// check wins; for example, old [1,2] and new [2,3] leave preStar at 2.
					if (b3 > b)
					{
						mapSystem.preStar = b;
						mapSystem.levelStarChanged = true;
					}
					if (b4 > b2)
					{
						mapSystem.preStar = b2;
						mapSystem.levelStarChanged = true;
					}
				}
				// Also updates currentLevelID through the property setter, to the same id.
				this.currentLevelPoint = dynamicMapLevel;
			}
		}

		/// <summary>
		/// Unsubscribes itself first, so only the first mercenary sync reloads the line-ups. The
		/// shared instance under keys 0, 1 and 6 is loaded once for each key.
		/// </summary>
		private void LoadBattleFormation()
		{
            GameLayer.MercenarySystem.infoSyncEvent -= this.LoadBattleFormation;
			foreach (KeyValuePair<byte, BattleFormation> keyValuePair in this._battleFormations)
			{
				keyValuePair.Value.LoadOnstageList();
			}
		}

		/// <summary>
		/// Copies m_nTargets_arraylen target bytes into a new array sized by that count, so
		/// source.m_nTargets needs at least that many elements.
		/// </summary>
		public SkillActionData cloneSkillActionInfo(SkillActionData source)
		{
			SkillActionData skillActionData = new SkillActionData
			{
                m_nType = source.m_nType,
                m_nPhase = source.m_nPhase,
                m_nTeamID = source.m_nTeamID,
                m_nActorID = source.m_nActorID,
                m_nHp = source.m_nHp,
                m_nNum = source.m_nNum,
                m_nTargets_arraylen = source.m_nTargets_arraylen
			};
			skillActionData.m_nTargets = new byte[(int)skillActionData.m_nTargets_arraylen];
			for (int i = 0; i < (int)skillActionData.m_nTargets_arraylen; i++)
			{
				skillActionData.m_nTargets[i] = source.m_nTargets[i];
			}
			return skillActionData;
		}

		/// <summary>
		/// Deep-copies a record so the sent request does not share arrays with _battleRecList. The
		/// Hp arrays are copied in the team loops, by team length, so each Hp array needs at least
		/// as many elements as its team array.
		/// </summary>
		private CProto.BattleRecData cloneBattleRec(CProto.BattleRecData source)
		{
			CProto.BattleRecData battleRecData = new CProto.BattleRecData
			{
                m_ownTeam_arraylen = source.m_ownTeam_arraylen,
                m_ownTeamHp_arraylen = source.m_ownTeamHp_arraylen,
                m_enemyTeam_arraylen = source.m_enemyTeam_arraylen,
                m_enemyTeamHp_arraylen = source.m_enemyTeamHp_arraylen,
                m_skillActions_arraylen = source.m_skillActions_arraylen,
                m_ownTeamEngry_arraylen = source.m_ownTeamEngry_arraylen
			};
			battleRecData.m_ownTeam = new int[(int)battleRecData.m_ownTeam_arraylen];
			battleRecData.m_ownTeamHp = new int[(int)battleRecData.m_ownTeamHp_arraylen];
			for (int i = 0; i < (int)battleRecData.m_ownTeam_arraylen; i++)
			{
				battleRecData.m_ownTeam[i] = source.m_ownTeam[i];
				battleRecData.m_ownTeamHp[i] = source.m_ownTeamHp[i];
			}
			battleRecData.m_ownTeamEngry = new int[(int)battleRecData.m_ownTeamEngry_arraylen];
			for (int j = 0; j < (int)battleRecData.m_ownTeamEngry_arraylen; j++)
			{
				battleRecData.m_ownTeamEngry[j] = source.m_ownTeamEngry[j];
			}
			battleRecData.m_enemyTeam = new int[(int)battleRecData.m_enemyTeam_arraylen];
			battleRecData.m_enemyTeamHp = new int[(int)battleRecData.m_enemyTeamHp_arraylen];
			for (int k = 0; k < (int)battleRecData.m_enemyTeam_arraylen; k++)
			{
				battleRecData.m_enemyTeam[k] = source.m_enemyTeam[k];
				battleRecData.m_enemyTeamHp[k] = source.m_enemyTeamHp[k];
			}
			battleRecData.m_skillActions = new CProto.SkillActionData[(int)battleRecData.m_skillActions_arraylen];
			for (int l = 0; l < (int)battleRecData.m_skillActions_arraylen; l++)
			{
				battleRecData.m_skillActions[l] = this.cloneSkillActionInfo(source.m_skillActions[l]);
			}
			return battleRecData;
		}

		/// <summary>
		/// Reloads the arena formation (key 3) from its saved line-up.
		/// </summary>
		public void SetLastArenaBattleList()
		{
			this._battleFormations[3].LoadOnstageList();
		}

		public void ClearArenaFormation()
		{
			this._battleFormations[3].ClearOnstageList();
		}

		public void FinishFirstBattleShow()
		{
			CProto.CMD_FINISH_FIRST_BATTLECS cMD_FINISH_FIRST_BATTLECS = new CProto.CMD_FINISH_FIRST_BATTLECS();
			cMD_FINISH_FIRST_BATTLECS.Cmd = command.CMD_FINISH_FIRST_BATTLE;
            GameLayer.NetCmdSystem.ExcuteCmd(cMD_FINISH_FIRST_BATTLECS, delegate(CProto.PackSC pack)
			{
                Application.LoadLevel("DramaScene");
			}, null, 1f);
		}

        /// <summary>
        /// Three general battle codes show the standard command error. The two invasion codes show
        /// a localized one-button box, and any other code is ignored here.
        /// </summary>
        public void ErrorDispatcher(command cmd, ErrorCodeDef.CONSTANT errorCode)
		{
            if (errorCode == ErrorCodeDef.CONSTANT.ERROR_LEVEL_BATTLE
                || errorCode == ErrorCodeDef.CONSTANT.ERROR_BATTLE_VERIFY
                || errorCode == ErrorCodeDef.CONSTANT.ERROR_BATTLE_TYPE)
			{
                UIManager.ShowCmdError(cmd, errorCode, null);
			}
			else if (errorCode == ErrorCodeDef.CONSTANT.ERROR_INVASION_ENEMY_ONLINE)
			{
				UIManager.ShowConfirmBox(Localization.Get("invasion_enemy_online"), UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All, false, null, null);
			}
            else if (errorCode == ErrorCodeDef.CONSTANT.ERROR_INVASION_ENEMY_BEING_ATKED)
			{
				UIManager.ShowConfirmBox(Localization.Get("invasion_enemy_being_atked"), UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All, false, null, null);
			}
		}

		/// <summary>
		/// The reply sets currentInvasionEnemyInfo and pushes it to MapSystem for this level before
		/// the handler runs.
		/// </summary>
		public void RequestInvasionEnemyInfo(int levelID, OnCmdComplete handler)
		{
			CProto.CMD_INVASION_ENEMY_INFOCS cMD_INVASION_ENEMY_INFOCS = new CProto.CMD_INVASION_ENEMY_INFOCS();
			cMD_INVASION_ENEMY_INFOCS.Cmd = command.CMD_INVASION_ENEMY_INFO;
			cMD_INVASION_ENEMY_INFOCS.m_uLevelId = (uint)levelID;
            GameLayer.NetCmdSystem.ExcuteCmd(cMD_INVASION_ENEMY_INFOCS, delegate(CProto.PackSC pack)
			{
				this.currentInvasionEnemyInfo = pack.scCMD_INVASION_ENEMY_INFO.m_stEnemy;
				GameLayer.MapSystem.UpdateInvasionEnemyInfo(levelID, this.currentInvasionEnemyInfo);
			}, handler, 1f);
        }

		/// <summary>
		/// Replays when the context is found locally or fetched; otherwise it shows a warning box.
		/// </summary>
		public void ReplayBattleWithContextId(uint guid, int battleType, uint contextId, bool isCorps = false, bool isShareBattle = false)
		{
			this.GetBattleContextData(guid, battleType, contextId, delegate(bool suc, CProto.Pack_BattleContext pack)
			{
				if (suc)
				{
					this.ReplayBattleWithData(pack);
				}
				else
				{
					UIManager.ShowConfirmBox(Localization.Get("warning_battle_replay_data_not_exist"), UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All, false, null, null);
				}
			}, isCorps, isShareBattle);
		}

		public void ReplayBattleWithData(CProto.Pack_BattleContext contextPack)
		{
			this._replayingBattleContextPack = contextPack;
			this.ReplayBattle();
		}

		/// <summary>
		/// Unpacks a new context on every call and marks it as a replay. No drops, records or
		/// mission tracking are set up, unlike RealBattleStart.
		/// </summary>
		public void ReplayBattle()
		{
			if (this._replayingBattleContextPack != null)
			{
				this.battleContext = BattleContextHelper.UnpackFromData(this._replayingBattleContextPack);
				this.battleContext.replay = true;
				this.LoadBattleScene();
			}
		}

		/// <summary>
		/// Battlefield and corps battles take their scene from the point data named in the context.
		/// Every other type uses the context's level data.
		/// </summary>
		private void LoadBattleScene()
		{
			string sceneName;
			if (this.battleContext.battleType == (byte)BattleType.BattleField)
			{
                sceneName = GameLayer.BattleFieldSystem.GetFieldMathData(this.battleContext.currentBattleFieldPointId).sceneName;
			}
			else if (this.battleContext.battleType == (byte)BattleType.CorpsBattle)
			{
                sceneName = GameLayer.CorpsSystem.GetCorpsBattlePointDataById(this.battleContext.currentCorpsBattlePointId).sceneName;
			}
			else
			{
				sceneName = this.battleContext.currentLevelData.sceneName;
			}
            SceneLoading.inst.LoadScene(sceneName, true);
		}

		/// <summary>
		/// Checks the history first. On a miss it fetches, and the second history lookup finds the
		/// pack only if RequestBattleContextData stored it after validating the reply; otherwise
		/// the callback gets false and null.
		/// </summary>
		private void GetBattleContextData(uint guid, int battleType, uint contextId, Action<bool, CProto.Pack_BattleContext> onGetContextCallBack, bool isCorps = false, bool isShareBattle = false)
		{
			CProto.Pack_BattleContext pack = null;
			pack = this.GetBattleContextDataInHistory(guid, battleType, contextId, isCorps, isShareBattle);
			if (pack != null)
			{
				onGetContextCallBack(true, pack);
			}
			else
			{
				this.RequestBattleContextData(guid, battleType, contextId, delegate
				{
					pack = this.GetBattleContextDataInHistory(guid, battleType, contextId, isCorps, isShareBattle);
					if (pack != null)
					{
						onGetContextCallBack(true, pack);
					}
					else
					{
						onGetContextCallBack(false, null);
					}
				}, isCorps, isShareBattle);
			}
		}

		private CProto.Pack_BattleContext GetBattleContextDataInHistory(uint guid, int battleType, uint contextId, bool isCorps = false, bool isShareBattle = false)
		{
			Dictionary<int, SortedList<uint, CProto.Pack_BattleContext>> dictionary = null;
			// isCorps takes priority: a corps lookup uses the corps history even when
			// isShareBattle is set. An unknown share guid returns null without creating an entry,
			// and guid plays no part in the other two histories.
			if (isShareBattle && !isCorps)
			{
				if (this._shareBattleContextHistory.ContainsKey(guid))
				{
					dictionary = this._shareBattleContextHistory[guid];
				}
				else
				{
					dictionary = null;
				}
			}
			else if (isCorps)
			{
				dictionary = this._corpsBattleContextHistory;
			}
			else
			{
				dictionary = this._battleContextHistory;
			}
			if (dictionary == null)
			{
				return null;
			}
			CProto.Pack_BattleContext result;
			if (dictionary.ContainsKey(battleType) && dictionary[battleType].TryGetValue(contextId, out result))
			{
				return result;
			}
			return null;
		}

		/// <summary>
		/// For corps replays, battleType is sent as the point id. A pack is stored only when the
		/// result is 1 and the first context is non-null with the requested id, so a mismatched
		/// reply leaves the history unchanged.
		/// </summary>
		private void RequestBattleContextData(uint guid, int battleType, uint contextId, OnCmdComplete handler, bool isCorps = false, bool isShareBattle = false)
		{
			if (isCorps)
			{
				CProto.CMD_CORPS_BATTLE_REPLAY_GETCS cMD_CORPS_BATTLE_REPLAY_GETCS = new CProto.CMD_CORPS_BATTLE_REPLAY_GETCS();
				cMD_CORPS_BATTLE_REPLAY_GETCS.Cmd = command.CMD_CORPS_BATTLE_REPLAY_GET;
				cMD_CORPS_BATTLE_REPLAY_GETCS.m_uReplayContextId = contextId;
				cMD_CORPS_BATTLE_REPLAY_GETCS.m_nPonitId = battleType;
                GameLayer.NetCmdSystem.ExcuteCmd(cMD_CORPS_BATTLE_REPLAY_GETCS, delegate(CProto.PackSC pack)
				{
					CProto.CMD_CORPS_BATTLE_REPLAY_GETSC scCMD_CORPS_BATTLE_REPLAY_GET = pack.scCMD_CORPS_BATTLE_REPLAY_GET;
					bool flag = scCMD_CORPS_BATTLE_REPLAY_GET.m_bResult == 1;
					if (flag && scCMD_CORPS_BATTLE_REPLAY_GET.m_rgBattleContext.Length > 0)
					{
						CProto.Pack_BattleContext pack_BattleContext = scCMD_CORPS_BATTLE_REPLAY_GET.m_rgBattleContext[0];
						if (pack_BattleContext == null)
						{
							flag = false;
						}
						else if (pack_BattleContext.m_uId != contextId)
						{
							flag = false;
						}
						if (flag)
						{
							this.RetainBattleContextData(guid, battleType, pack_BattleContext, isCorps, isShareBattle);
						}
					}
				}, handler, 1f);
			}
			else
			{
				CProto.CMD_BATTLE_CONTEXT_GETCS cMD_BATTLE_CONTEXT_GETCS = new CProto.CMD_BATTLE_CONTEXT_GETCS();
				cMD_BATTLE_CONTEXT_GETCS.Cmd = command.CMD_BATTLE_CONTEXT_GET;
				cMD_BATTLE_CONTEXT_GETCS.m_dwGUID = guid;
				cMD_BATTLE_CONTEXT_GETCS.m_uReplayContextId = contextId;
				cMD_BATTLE_CONTEXT_GETCS.m_nBattleType = battleType;
                GameLayer.NetCmdSystem.ExcuteCmd(cMD_BATTLE_CONTEXT_GETCS, delegate(CProto.PackSC pack)
				{
					CProto.CMD_BATTLE_CONTEXT_GETSC scCMD_BATTLE_CONTEXT_GET = pack.scCMD_BATTLE_CONTEXT_GET;
					bool flag = scCMD_BATTLE_CONTEXT_GET.m_nResult == 1;
					if (flag && scCMD_BATTLE_CONTEXT_GET.m_stBattleContext.Length > 0)
					{
						CProto.Pack_BattleContext pack_BattleContext = scCMD_BATTLE_CONTEXT_GET.m_stBattleContext[0];
						if (pack_BattleContext == null)
						{
							flag = false;
						}
						else if (pack_BattleContext.m_uId != contextId)
						{
							flag = false;
						}
						if (flag)
						{
							this.RetainBattleContextData(guid, battleType, pack_BattleContext, isCorps, isShareBattle);
						}
					}
				}, handler, 1f);
			}
		}

		/// <summary>
		/// Picks the history with the same priority as the lookup, so stored packs are found again.
		/// A share guid gets its dictionary even when contextPack is null, and a repeated context
		/// id overwrites the earlier pack.
		/// </summary>
		public void RetainBattleContextData(uint guid, int battleType, CProto.Pack_BattleContext contextPack, bool isCorps = false, bool isShareBattle = false)
		{
			Dictionary<int, SortedList<uint, CProto.Pack_BattleContext>> dictionary = null;
			if (isShareBattle && !isCorps)
			{
				if (!this._shareBattleContextHistory.ContainsKey(guid))
				{
					this._shareBattleContextHistory.Add(guid, new Dictionary<int, SortedList<uint, CProto.Pack_BattleContext>>());
				}
				dictionary = this._shareBattleContextHistory[guid];
			}
			else if (isCorps)
			{
				dictionary = this._corpsBattleContextHistory;
			}
			else
			{
				dictionary = this._battleContextHistory;
			}
			if (contextPack != null)
			{
				if (dictionary.ContainsKey(battleType))
				{
					dictionary[battleType][contextPack.m_uId] = contextPack;
				}
				else
				{
					Dictionary<int, SortedList<uint, CProto.Pack_BattleContext>> dictionary2 = dictionary;
					int key = battleType;
					SortedList<uint, CProto.Pack_BattleContext> sortedList = new SortedList<uint, CProto.Pack_BattleContext>();
					sortedList.Add(contextPack.m_uId, contextPack);
					dictionary2.Add(key, sortedList);
				}
			}
		}

		/// <summary>
		/// The cast of RealtimePVP must be one of the keys the constructor added, or the indexer
		/// throws.
		/// </summary>
		public void SetRealtimePvpOnstageList(IEnumerable<BattleSelectionData> onstageList)
		{
			this._battleFormations[(byte)BattleType.RealtimePVP].SetOnstageList(onstageList);
		}
	}
}
