using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using CProto;
using UnityEngine;

namespace Battle.Data {
    public class BattleContext : IPackable<BattleContext, Pack_BattleContext> {
        /// <summary>
        /// Seed handed to BattleRandom.Start. It is packed with the replay so a replayed battle
        /// draws the same random sequence. It comes from SetBattleRandomSeed, from Unpack, or from
        /// the clock in Start when neither supplied one.
        /// </summary>
        private int _randomSeed;
        /// <summary>
        /// Assist mercenaries for PVE level battles. Start fills it from the level (or hard level)
        /// id in a live battle, and Unpack rebuilds it from base ids alone. It stays null until one
        /// of those runs, and assistCnt and CalculateOnStage read it, so they need one of them to
        /// have run first.
        /// </summary>
        private List<MercenaryData> _assistMercenaryDataList;

        // Replay
        private int _playerInstructionIndex;
        /// <summary>
        /// Last opponent action pack popped in ExecuteRealtimePvpEnemyAction.
        /// VerifyRealtimePvpActionStatus checks local state against its action list and status
        /// snapshots; while it is null, verification fails and an Error status is sent.
        /// </summary>
        private CMD_PVP_FIGHT_SYNCSC _realtimePvpActionPack;

        // Realtime PVP
        private BattleInstruction _lastInstruction;
        /// <summary>
        /// Raised when the server reports the fight is ending. SendRealtimePvpVerificationInfo
        /// clears it when it sends, so the verification request goes out at most once per raise,
        /// and only after the local battle has also ended.
        /// </summary>
        private bool _realtimePvpVerificationWaiting;

        /// <summary>
        /// Set by SetBattleRandomSeed so that Start keeps the supplied seed instead of deriving one
        /// from the clock.
        /// </summary>
        private bool _randomSeedSet;
        /// <summary>
        /// Every instruction from both sides, in the order it happened. Pack writes it in this
        /// order and replay consumes it in the same order.
        /// </summary>
        private List<BattleInstruction> _instructions = new List<BattleInstruction>();
        /// <summary>
        /// While true, realtimePvpRoundRemainingTime counts down to _realtimePvpRoundDueTime;
        /// StartRealtimePvpRoundWaiting and StopRealtimePvpRoundWaiting toggle it.
        /// </summary>
        private bool _realtimePvpRoundWaiting;
        private DateTime _realtimePvpRoundDueTime;
        /// <summary>
        /// Outcome used by verification and result screens. It is set by the fight-ending event or
        /// SetRealtimePvpReplayResult; a winner guid matching neither player, enemy nor 0 leaves
        /// the previous value.
        /// </summary>
        private BattleResult _realtimePvpBattleResult;

        /// <summary>
        /// Season score captured in Start, so the change shown at the end is the current season
        /// score minus this value.
        /// </summary>
        private int _realtimePvpOriginSeasonScore;
        private int _realtimePvpOriginKillScore;
        /// <summary>
        /// Handle of the Ping coroutine running on battleController, kept so StopPing can stop it
        /// and StartPing never leaves two running.
        /// </summary>
        private IEnumerator _pingCoroutine;

        /// <summary>
        /// Chat item sent with the next status message; SelectChatItem sets it just before
        /// recording a Chat status.
        /// </summary>
        private int _realtimePvpChatItemIndex;
        /// <summary>
        /// Value of Time.realtimeSinceStartup at the last accepted chat, used by SelectChatItem to
        /// throttle sends.
        /// </summary>
        private float _realtimePvpLastChatSendTime;

        private List<string> insStrs = new List<string>();

        /// <summary>
        /// Raised at the start of QuitReplay, before the return scene is loaded.
        /// </summary>
        public event Action onQuitReplay;

#region IPackable

        /// <summary>
        /// Writes every replay-relevant field into the pack. Each array gets a matching _arraylen
        /// taken from the element count and cast to short. Null arrays and lists in the optional
        /// sections are written as empty, but fightingSpellDataList, originalEnemyOnstageList,
        /// fightingOnstageList and _instructions are read without a null check and must exist.
        /// replayContextId is not written here even though Unpack reads m_uId.
        /// </summary>
        void IPackable<BattleContext, Pack_BattleContext>.Pack(Pack_BattleContext pack) {
            pack.m_enemy_baseid = enemyBaseID;
            pack.m_enemy_lv = enemyLv;
            // Names travel as bytes from DRAVEVANHelper, and the length field is the byte array's
            // length, which need not equal the string's character count.
            pack.m_enemy_roleName = DRAVEVANHelper.ConvertToBytes(enemyName);
            pack.m_enemy_roleName_arraylen = (short) pack.m_enemy_roleName.Length;
            pack.m_szBaseid = roleBaseID;
            pack.m_szLv = roleLv;
            pack.m_szRoleName = DRAVEVANHelper.ConvertToBytes(roleName);
            pack.m_szRoleName_arraylen = (short) pack.m_szRoleName.Length;

            pack.m_bBattleType = battleType;
            pack.m_bDifficulty = difficulty;

            pack.m_rgFightingSpellIds_arraylen = (short) fightingSpellDataList.Count;
            // Only spell ids are stored; Unpack resolves each id back to SpellData through the
            // AlchemySystem.
            pack.m_rgFightingSpellIds = (from d in fightingSpellDataList select d.ID).ToArray();

            pack.m_rgOriginalEnemyOnstageList_arraylen = (short) originalEnemyOnstageList.Count;
            // Each selection is packed into its own newly created Pack_BattleSelectionData, in
            // list order, so wave order survives the round trip.
            pack.m_rgOriginalEnemyOnstageList = new Pack_BattleSelectionData[pack.m_rgOriginalEnemyOnstageList_arraylen];
            for (int i = 0; i < pack.m_rgOriginalEnemyOnstageList_arraylen; i++) {
                Pack_BattleSelectionData part = new Pack_BattleSelectionData();
                originalEnemyOnstageList[i].Pack(part);
                pack.m_rgOriginalEnemyOnstageList[i] = part;
            }

            pack.m_rgFightingOnstageList_arraylen = (short) fightingOnstageList.Count;
            pack.m_rgFightingOnstageList = new Pack_BattleSelectionData[pack.m_rgFightingOnstageList_arraylen];
            for (int i = 0; i < pack.m_rgFightingOnstageList_arraylen; i++) {
                Pack_BattleSelectionData part = new Pack_BattleSelectionData();
                fightingOnstageList[i].Pack(part);
                pack.m_rgFightingOnstageList[i] = part;
            }

            pack.m_nCurrentLevelID = currentLevelID;
            // A null invasion array is written as length 0 with an empty array, so Unpack can read
            // Length without a null check.
            pack.m_rgInvasionEnemyMercenaries_arraylen = (short) ((invasionEnemyMercenaries != null)
                ? invasionEnemyMercenaries.Length
                : 0);
            pack.m_rgInvasionEnemyMercenaries = new MercenarySyncData[pack.m_rgInvasionEnemyMercenaries_arraylen];
            for (int i = 0; i < pack.m_rgInvasionEnemyMercenaries_arraylen; i++) {
                MercenarySyncData sdata = new MercenarySyncData();
                // Each entry goes into a newly created MercenarySyncData, filled by
                // CProtoDataCopier from the source entry's Encode into the new object's Decode.
                CProtoDataCopier.Copy(invasionEnemyMercenaries[i].Encode, sdata.Decode);
                pack.m_rgInvasionEnemyMercenaries[i] = sdata;
            }

            pack.m_nExpectedInvasionGold = expectedInvasionGold;
            pack.m_nExpectedInvasionMaterial = expectedInvasionMaterial;

            pack.m_nCurrentCorpsBattlePointId = currentCorpsBattlePointId;
            pack.m_nCurrentBattleFieldPointId = currentBattleFieldPointId;
            pack.m_stItemDropPkg = new ItemDropPkg();

            // The context keeps drops as a two-level dictionary, while the pack holds one
            // ItemDropPkg; MergeItemDrops folds the dictionary into it and Unpack's SplitItemDrops
            // rebuilds the dictionary.
            BattleSystemHelper.MergeItemDrops(itemMonsterDroped, pack.m_stItemDropPkg);

            pack.m_rgBattleFieldBuffInfoList_arraylen = (short) ((battleFieldBuffInfoList != null)
                ? battleFieldBuffInfoList.Count
                : 0);
            pack.m_rgBattleFieldBuffInfoList = new BattleFieldBuffData[pack.m_rgBattleFieldBuffInfoList_arraylen];
            for (int i = 0; i < pack.m_rgBattleFieldBuffInfoList_arraylen; i++) {
                BattleFieldBuffData sdata = new BattleFieldBuffData();
                CProtoDataCopier.Copy(battleFieldBuffInfoList[i].Encode, sdata.Decode);
                pack.m_rgBattleFieldBuffInfoList[i] = sdata;
            }

            pack.m_rgBattleFieldStateChangeMerDatas_arraylen =
                (short) ((battleFieldStateChangeMerDatas != null) ? battleFieldStateChangeMerDatas.Length : 0);
            pack.m_rgBattleFieldStateChangeMerDatas = new BattleFieldMerData[pack.m_rgBattleFieldStateChangeMerDatas_arraylen];
            for (int i = 0; i < pack.m_rgBattleFieldStateChangeMerDatas_arraylen; i++) {
                BattleFieldMerData sdata = new BattleFieldMerData();
                // State-change entries pack themselves into BattleFieldMerData; Unpack turns each
                // back into an AttrChangeMerData.
                battleFieldStateChangeMerDatas[i].Pack(sdata);
                pack.m_rgBattleFieldStateChangeMerDatas[i] = sdata;
            }

            pack.m_rgAssistMercenaryIds_arraylen =
                (short) ((_assistMercenaryDataList != null) ? _assistMercenaryDataList.Count : 0);
            // A null assist list becomes an empty array so the array agrees with the zero length
            // above. Only BaseId is stored per assist mercenary.
            pack.m_rgAssistMercenaryIds = (_assistMercenaryDataList == null
                ? new int[0]
                : _assistMercenaryDataList.Select(a => a.BaseId).ToArray());

            // Instructions keep their recorded order, which is the order TakeInstruction plays
            // them in a replay.
            pack.m_rgPlayerInstructions_arraylen = (short) _instructions.Count;
            pack.m_rgPlayerInstructions = new Pack_BattleInstruction[pack.m_rgPlayerInstructions_arraylen];
            for (int i = 0; i < pack.m_rgPlayerInstructions_arraylen; i++) {
                Pack_BattleInstruction part = new Pack_BattleInstruction();
                _instructions[i].Pack(part);
                pack.m_rgPlayerInstructions[i] = part;
            }

            // The seed is packed so the replay's BattleRandom.Start reproduces the same random
            // draws as the recorded battle.
            pack.m_nRandomSeed = _randomSeed;

            pack.m_rgCorpsEnemyDatas_arraylen = (short) ((corpsEnemyDatas != null) ? corpsEnemyDatas.Length : 0);
            pack.m_rgCorpsEnemyDatas = new CorpsBattleEnemyData[pack.m_rgCorpsEnemyDatas_arraylen];
            for (int i = 0; i < pack.m_rgCorpsEnemyDatas_arraylen; i++) {
                CorpsBattleEnemyData sdata = new CorpsBattleEnemyData();
                CProtoDataCopier.Copy(corpsEnemyDatas[i].Encode, sdata.Decode);
                pack.m_rgCorpsEnemyDatas[i] = sdata;
            }
        }

        /// <summary>
        /// Rebuilds the context from a pack. Existing lists are cleared and refilled rather than
        /// replaced, and arrays are reallocated only when their length differs, with every slot
        /// overwritten either way. Loops use each pack array's Length rather than its _arraylen
        /// field, so every array in the pack must be non-null. Fields that Pack does not write
        /// (guids, alternates, battleFieldEnemyStateChangeDatas and others) keep their previous
        /// values.
        /// </summary>
        void IPackable<BattleContext, Pack_BattleContext>.Unpack(Pack_BattleContext pack) {
            replayContextId = pack.m_uId;
            battleType = pack.m_bBattleType;
            difficulty = pack.m_bDifficulty;

            enemyBaseID = pack.m_enemy_baseid;
            enemyLv = pack.m_enemy_lv;
            enemyName = DRAVEVANHelper.ConvertToString(pack.m_enemy_roleName);
            roleBaseID = pack.m_szBaseid;
            roleLv = pack.m_szLv;
            roleName = DRAVEVANHelper.ConvertToString(pack.m_szRoleName);
            // Spell ids are resolved in order through the AlchemySystem, giving a new list each
            // time.
            fightingSpellDataList = pack.m_rgFightingSpellIds.Select(id => GameLayer.AlchemySystem.GetSpellDataById(id))
                .ToList();

            // Clearing keeps the same list instance, so anyone already holding a reference to it
            // sees the restored contents.
            if (originalEnemyOnstageList == null) {
                originalEnemyOnstageList = new List<BattleSelectionData>();
            } else {
                originalEnemyOnstageList.Clear();
            }

            for (int i = 0; i < pack.m_rgOriginalEnemyOnstageList.Length; i++) {
                BattleSelectionData partData = new BattleSelectionData();
                partData.Unpack(pack.m_rgOriginalEnemyOnstageList[i]);
                originalEnemyOnstageList.Add(partData);
            }

            if (fightingOnstageList == null) {
                fightingOnstageList = new List<BattleSelectionData>();
            } else {
                fightingOnstageList.Clear();
            }

            for (int i = 0; i < pack.m_rgFightingOnstageList.Length; i++) {
                BattleSelectionData partData = new BattleSelectionData();
                partData.Unpack(pack.m_rgFightingOnstageList[i]);
                fightingOnstageList.Add(partData);
            }

            currentLevelID = pack.m_nCurrentLevelID;

            // The array is reused when the length already matches; every slot is then replaced
            // with a fresh copy in the loop below.
            if (invasionEnemyMercenaries == null || invasionEnemyMercenaries.Length !=
                pack.m_rgInvasionEnemyMercenaries.Length) {
                invasionEnemyMercenaries = new MercenarySyncData[pack.m_rgInvasionEnemyMercenaries.Length];
            }

            for (int i = 0; i < invasionEnemyMercenaries.Length; i++) {
                MercenarySyncData sdata = new MercenarySyncData();
                CProtoDataCopier.Copy(pack.m_rgInvasionEnemyMercenaries[i].Encode, sdata.Decode);
                invasionEnemyMercenaries[i] = sdata;
            }

            expectedInvasionGold = pack.m_nExpectedInvasionGold;
            expectedInvasionMaterial = pack.m_nExpectedInvasionMaterial;

            currentCorpsBattlePointId = pack.m_nCurrentCorpsBattlePointId;
            currentBattleFieldPointId = pack.m_nCurrentBattleFieldPointId;

            if (itemMonsterDroped == null) {
                itemMonsterDroped =
                    new Dictionary<int, Dictionary<int, DropItems>>();
            } else {
                itemMonsterDroped.Clear();
            }

            // Splits the single ItemDropPkg back into the nested dictionary that Pack merged it
            // from.
            BattleSystemHelper.SplitItemDrops(pack.m_stItemDropPkg, itemMonsterDroped);

            if (battleFieldBuffInfoList == null) {
                battleFieldBuffInfoList = new List<BattleFieldBuffData>();
            } else {
                battleFieldBuffInfoList.Clear();
            }

            for (int i = 0; i < pack.m_rgBattleFieldBuffInfoList.Length; i++) {
                BattleFieldBuffData sdata = new BattleFieldBuffData();
                CProtoDataCopier.Copy(pack.m_rgBattleFieldBuffInfoList[i].Encode, sdata.Decode);
                battleFieldBuffInfoList.Add(sdata);
            }

            if (battleFieldStateChangeMerDatas == null || battleFieldStateChangeMerDatas.Length !=
                pack.m_rgBattleFieldStateChangeMerDatas.Length) {
                battleFieldStateChangeMerDatas = new AttrChangeMerData[pack.m_rgBattleFieldStateChangeMerDatas.Length];
            }

            for (int i = 0; i < battleFieldStateChangeMerDatas.Length; i++) {
                AttrChangeMerData sdata = new AttrChangeMerData();
                sdata.Unpack(pack.m_rgBattleFieldStateChangeMerDatas[i]);
                battleFieldStateChangeMerDatas[i] = sdata;
            }

            if (_assistMercenaryDataList == null) {
                _assistMercenaryDataList = new List<MercenaryData>();
            } else {
                _assistMercenaryDataList.Clear();
            }

            for (int i = 0; i < pack.m_rgAssistMercenaryIds.Length; i++) {
                // Assist mercenaries are rebuilt from BaseId alone through the MercenaryData(int,
                // bool) constructor, since the pack carries nothing else about them.
                MercenaryData data = new MercenaryData(pack.m_rgAssistMercenaryIds[i], true);
                _assistMercenaryDataList.Add(data);
            }

            if (_instructions == null) {
                _instructions = new List<BattleInstruction>();
            } else {
                _instructions.Clear();
            }

            for (int i = 0; i < pack.m_rgPlayerInstructions.Length; i++) {
                var part = new BattleInstruction();
                part.Unpack(pack.m_rgPlayerInstructions[i]);
                _instructions.Add(part);
            }

            // Restoring the seed here lets Start, which skips the clock seed when replay is true,
            // start BattleRandom exactly as the recorded battle did.
            _randomSeed = pack.m_nRandomSeed;

            if (corpsEnemyDatas == null || corpsEnemyDatas.Length != pack.m_rgCorpsEnemyDatas.Length) {
                corpsEnemyDatas = new CorpsBattleEnemyData[pack.m_rgCorpsEnemyDatas.Length];
            }

            for (int i = 0; i < corpsEnemyDatas.Length; i++) {
                CorpsBattleEnemyData sdata = new CorpsBattleEnemyData();
                CProtoDataCopier.Copy(pack.m_rgCorpsEnemyDatas[i].Encode, sdata.Decode);
                corpsEnemyDatas[i] = sdata;
            }
        }

#endregion

        public bool recording { get; set; }

        /// <summary>
        /// When true, many methods switch to playback behaviour: instructions are not collected,
        /// nothing is reported to the server, and callbacks meant to follow a server reply are
        /// invoked at once.
        /// </summary>
        public bool replay { get; set; }

        /// <summary>
        /// One snapshot of the enemy team per call to RecordTeamActors, so each wave adds an entry.
        /// </summary>
        private List<List<ActorController>> _enemyTeams = new List<List<ActorController>>();

        public List<List<ActorController>> enemyTeams {
            get { return _enemyTeams; }
        }

        /// <summary>
        /// Filled by RecordTeamActors only while it is empty, so it holds the player team as first
        /// recorded.
        /// </summary>
        private List<ActorController> _playerTeam = new List<ActorController>();

        public List<ActorController> playerTeam {
            get { return _playerTeam; }
        }

        /// <summary>
        /// Set from the pack's m_uId in Unpack; Pack does not write it back.
        /// </summary>
        public uint replayContextId { get; set; }

        public int enemyBaseID { get; set; }

        public int enemyLv { get; set; }

        public string enemyName { get; set; }

        public int roleBaseID { get; set; }

        public int roleLv { get; set; }

        public string roleName { get; set; }

        public uint playerGuid { get; set; }

        public uint enemyGuid { get; set; }

        public string enemyCorpsName { get; set; }

        public uint enemyCorpsIconId { get; set; }

        public uint realtimePvpPlayerScore { get; set; }

        public uint realtimePvpEnemyScore { get; set; }

        public byte battleType { get; set; }

        public byte difficulty { get; set; }

        public List<SpellData> fightingSpellDataList { get; set; }

        public List<BattleSelectionData> originalEnemyOnstageList { get; set; }

        public List<BattleSelectionData> fightingOnstageList { get; set; }

        public List<MercenaryData> originalPlayerAlternates { get; set; }

        public List<MercenaryData> originalEnemyAlternates { get; set; }

        public SpellData[] enemySpellDatas { get; set; }

        public int currentLevelID { get; set; }

        public MercenarySyncData[] invasionEnemyMercenaries { get; set; }

        public int expectedInvasionGold { get; set; }

        public int expectedInvasionMaterial { get; set; }

        public int currentCorpsBattlePointId { get; set; }

        public int currentBattleFieldPointId { get; set; }

        public Dictionary<int, Dictionary<int, DropItems>> itemMonsterDroped {
            get; set;
        }

        public List<BattleFieldBuffData> battleFieldBuffInfoList { get; set; }

        public AttrChangeMerData[] battleFieldStateChangeMerDatas { get; set; }

        /// <summary>
        /// Read in Start for BattleField battles to drop defeated enemies from the working list. It
        /// is not packed, and Start enumerates it without a null check for that battle type.
        /// </summary>
        public AttrChangeMerData[] battleFieldEnemyStateChangeDatas { get; set; }

        public CorpsBattleEnemyData[] corpsEnemyDatas { get; set; }

        public DateTime invasionStartTime { get; set; }

        public int corpsPointFightDuration { get; set; }

        public DateTime CorpsPersonalBattleStartTime { get; set; }

        public uint corpsBattleFightEndTIme { get; set; }

        public double timeSpanServerTotalSeconds { get; set; }

        public uint realtimePvpTeamCode { get; set; }

        /// <summary>
        /// Looked up through the MapSystem on every access rather than cached, and several
        /// properties below call it more than once.
        /// </summary>
        public MapLevelData currentLevelData {
            get { return GameLayer.MapSystem.GetLevelDataByID(currentLevelID); }
        }

        /// <summary>
        /// Positive battle scene ids of the current level (or hard level), filled in Start;
        /// InitNextBattle walks it by currentBattleIndex.
        /// </summary>
        private List<int> _curLevelBattleSceneList = new List<int>();

        public List<int> currentLevelBattleSceneList {
            get { return _curLevelBattleSceneList; }
        }

        /// <summary>
        /// Enemies of the current wave. Start resets it from originalEnemyOnstageList, and
        /// InitNextBattle replaces it for each new wave.
        /// </summary>
        private List<BattleSelectionData> _enemyOnStageList = new List<BattleSelectionData>();

        public List<BattleSelectionData> enemyOnstageList {
            get { return _enemyOnStageList; }
        }

        private List<BattleSelectionData> _assistFightOnStageList = new List<BattleSelectionData>();

        /// <summary>
        /// Rebuilt on every get into one shared backing list, so a list returned earlier changes on
        /// the next get. For PVE battle types the assists are put in front and the result is
        /// trimmed to BattleController.TeamMemberMax by CalculateOnStage.
        /// </summary>
        public List<BattleSelectionData> assistFightOnStageList {
            get {
                _assistFightOnStageList.Clear();
                _assistFightOnStageList.AddRange(fightingOnstageList);
                if (battleType == BattleType.PVEPERIOD ||
                    battleType == BattleType.PVE_BATTLE) {
                    CalculateOnStage(_assistFightOnStageList);
                }

                return _assistFightOnStageList;
            }
        }

        /// <summary>
        /// Only PVE battle types count assists; it reads _assistMercenaryDataList, which Start or
        /// Unpack must have set.
        /// </summary>
        public int assistCnt {
            get {
                if (battleType == BattleType.PVE_BATTLE ||
                    battleType == BattleType.PVEPERIOD) {
                    return _assistMercenaryDataList.Count;
                } else {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Round limit by battle type: corps point data, battlefield point data, or level data. For
        /// a PVE battle with nonzero difficulty it uses the hard level's limit, falling back to the
        /// normal level when the hard level id finds no data.
        /// </summary>
        public int BattleRoundLimit {
            get {
                if (battleType == BattleType.CorpsBattle) {
                    return GameLayer.CorpsSystem.GetCorpsBattlePointDataById(currentCorpsBattlePointId).roundLimit;
                } else if (battleType == BattleType.BattleField) {
                    return GameLayer.BattleFieldSystem.GetFieldMathData(currentBattleFieldPointId).roundLimit;
                } else if (battleType == BattleType.PVE_BATTLE) {
                    if (difficulty == 0) {
                        return currentLevelData.roundLimit;
                    } else {
                        MapLevelData hardLevelData = GameLayer.MapSystem.GetLevelDataByID(currentLevelData.hardLevel);
                        if (hardLevelData != null) {
                            return hardLevelData.roundLimit;
                        } else {
                            return currentLevelData.roundLimit;
                        }
                    }
                } else if (battleType == BattleType.RealtimePVP) {
                    return 100000;
                } else {
                    return currentLevelData.roundLimit;
                }
            }
        }

        /// <summary>
        /// Number of waves. The listed types return 0. Invade rounds the mercenary count up to
        /// whole teams: 7 mercenaries with a team count of 3 give (7 + 3 - 1) / 3 = 3 waves. Other
        /// types count the positive scene ids collected in Start.
        /// </summary>
        public int maxBattleCount {
            get {
                if (battleType == 3 ||
                    battleType == BattleType.LadderBattle ||
                    battleType == 1 ||
                    battleType == BattleType.BattleField ||
                    battleType == BattleType.CorpsBattle) {
                    return 0;
                } else if (battleType == BattleType.Invade) {
                    if (invasionEnemyMercenaries != null && invasionEnemyMercenaries.Length > 0) {
                        int moreWave = ((invasionEnemyMercenaries.Length) + BattleConst.BATTLE_SCENE_TEAM_COUNT - 1) /
                                       BattleConst.BATTLE_SCENE_TEAM_COUNT;
                        return moreWave;
                    } else {
                        return 0;
                    }
                } else {
                    return _curLevelBattleSceneList.Count;
                }
            }
        }

        /// <summary>
        /// Start sets it to -1 and InitNextBattle advances it before loading a wave, so the first
        /// wave is index 0.
        /// </summary>
        public int currentBattleIndex { get; private set; }

        /// <summary>
        /// With 3 waves it becomes true at index 2. When maxBattleCount is 0 it is already true at
        /// -1 (since -1 &gt;= -1), so InitNextBattle loads nothing.
        /// </summary>
        public bool isLastBattle {
            get { return currentBattleIndex >= maxBattleCount - 1; }
        }

        /// <summary>
        /// Returns the configured maximum spot count when the level or point allows spells (useSpot
        /// != 0), otherwise 0. Corps and battlefield battles ask their point data, realtime PVP
        /// reads a separate config value directly, and a PVE battle with nonzero difficulty uses
        /// the hard level when it exists.
        /// </summary>
        public int SpellSpot {
            get {
                int maxSpots = GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_ALCHEMY_SPELL_SPOT_MAX);

                if (battleType == BattleType.CorpsBattle ||
                    battleType == BattleType.BattleField ||
                    battleType == BattleType.RealtimePVP) {
                    if (battleType == BattleType.CorpsBattle) {
                        bool couldSpell = GameLayer.CorpsSystem.GetCorpsBattlePointDataById(currentCorpsBattlePointId)
                                              .useSpot != 0;

                        if (couldSpell) {
                            return maxSpots;
                        }

                        return 0;
                    } else if (battleType == BattleType.BattleField) {
                        bool couldSpell =
                            GameLayer.BattleFieldSystem.GetFieldMathData(currentBattleFieldPointId).useSpot != 0;

                        if (couldSpell) {
                            return maxSpots;
                        }

                        return 0;
                    } else {
                        return GlobalConf.GetValue(CONSTANT.ITEM_TYPE_CORPSTICKET);
                    }
                } else {
                    bool couldSpell = false;

                    if (battleType == BattleType.PVE_BATTLE) {
                        if (difficulty == 0) {
                            couldSpell = currentLevelData.useSpot != 0;
                        } else {
                            MapLevelData hardLevelData =
                                GameLayer.MapSystem.GetLevelDataByID(currentLevelData.hardLevel);
                            couldSpell = (hardLevelData != null)
                                ? (hardLevelData.useSpot != 0)
                                : currentLevelData.useSpot != 0;
                        }
                    } else {
                        couldSpell = currentLevelData.useSpot != 0;
                    }

                    if (couldSpell) {
                        return maxSpots;
                    }

                    return 0;
                }
            }
        }

        public bool CouldUseSpell {
            get { return SpellSpot > 0; }
        }

        /// <summary>
        /// Seconds left in the current realtime PVP round while waiting, else 0. With a due time 12
        /// s after the start, calling 4.5 s later returns 7.5; the value is not clamped, so it
        /// turns negative once the due time has passed.
        /// </summary>
        public float realtimePvpRoundRemainingTime {
            get {
                if (_realtimePvpRoundWaiting) {
                    return (float) ((_realtimePvpRoundDueTime - DateTime.Now).TotalMilliseconds / 1000.0);
                }

                return 0;
            }
        }

        public BattleController battleController { get; private set; }

        public List<MercenaryData> playerAlternates { get; private set; }

        public List<MercenaryData> enemyAlternates { get; private set; }

        public bool quickFight { get; private set; }

        /// <summary>
        /// Budget in seconds is allTime - waitTime after quick fight starts, waitTime before, minus
        /// whole seconds since realtimePvpBattleStartTime, floored at 0. With allTime 300, waitTime
        /// 60 and quick fight on, 100 s elapsed leaves 140; 250 s elapsed gives 0.
        /// </summary>
        public int realtimePvpBattleRemainingTime {
            get {
                int allTime = GlobalConf.GetValue(CONSTANT.ITEM_TYPE_LEADEREXP);
                int waitTime = GlobalConf.GetValue(CONSTANT.ITEM_TYPE_BUIDLINGRES);
                int time = quickFight ? allTime - waitTime : waitTime;
                int passedTime = (int) (DateTime.Now - realtimePvpBattleStartTime).TotalSeconds;
                int remainingTime = time - passedTime;

                return remainingTime > 0 ? remainingTime : 0;
            }
        }

        public DateTime realtimePvpBattleStartTime { get; set; }

        public bool realtimePvpAiEnemy { get; set; }

        public bool substitutionFuncOpen {
            get { return battleType == BattleType.RealtimePVP; }
        }

#region Battle Lifetime

        public void Start() {
            // Assist mercenaries are resolved only in a live PVE battle; a replay keeps the list
            // rebuilt by Unpack.
            if (replay == false) {
                if (battleType == BattleType.PVE_BATTLE ||
                    battleType == BattleType.PVEPERIOD) {
                    if (difficulty == 0) {
                        _assistMercenaryDataList = GameLayer.MercenarySystem.GetAssistMercenaryDataById(currentLevelID);
                    } else {
                        _assistMercenaryDataList =
                            GameLayer.MercenarySystem.GetAssistMercenaryDataById(
                                GameLayer.MapSystem.GetLevelDataByID(currentLevelID).hardLevel);
                    }
                }
            }

            // The working enemy list is refilled from the original list, so the removals below and
            // later waves never alter originalEnemyOnstageList.
            enemyOnstageList.Clear();
            enemyOnstageList.AddRange(originalEnemyOnstageList);

            // Only a PVE battle with difficulty 1 switches to the hard level, and only if that
            // level exists.
            MapLevelData levelDat = currentLevelData;
            if (battleType == BattleType.PVE_BATTLE &&
                difficulty == 1) {
                int hardLevelID = currentLevelData.hardLevel;
                MapLevelData hardLevelData = GameLayer.MapSystem.GetLevelDataByID(hardLevelID);
                if (hardLevelData != null) {
                    levelDat = hardLevelData;
                }
            }

            if (levelDat != null) {
                _curLevelBattleSceneList.Clear();
                // Non-positive scene ids are skipped, so empty slots in the level data do not
                // count as waves in maxBattleCount.
                foreach (int battleID in levelDat.battle) {
                    if (battleID > 0) {
                        _curLevelBattleSceneList.Add(battleID);
                    }
                }
            }

            // Both cursors rewind so a restarted context replays from its first wave and first
            // instruction.
            currentBattleIndex = -1;
            _playerInstructionIndex = 0;
            // A live battle without a supplied seed takes the whole seconds between DateTime.Now
            // (local time) and 1 January 1970 as its seed; a replay always keeps the unpacked
            // seed.
            if (replay == false &&
                _randomSeedSet == false) {
                TimeSpan span = DateTime.Now - new DateTime(1970, 1, 1);
                _randomSeed = (int) span.TotalSeconds;
            }

            // Seeded only after the seed is settled, so a live battle and its replay draw
            // identical numbers.
            BattleRandom.Start(_randomSeed);

            // Enemies whose recorded HP is at most 0 or whose m_nMerStat is 1 are removed from the
            // working list; FindIndex removes only the first entry with that actor id.
            if (battleType == BattleType.BattleField) {
                foreach (var merDat in battleFieldEnemyStateChangeDatas) {
                    if (merDat.m_nMerHp <= 0 || merDat.m_nMerStat == 1) {
                        int findIdx = enemyOnstageList.FindIndex(e => e.actorID == merDat.m_nMerId);
                        if (findIdx >= 0) {
                            enemyOnstageList.RemoveAt(findIdx);
                        }
                    }
                }
            }

            // Realtime PVP listens for server fight events and works on copies of the alternate
            // lists, so substitutions change playerAlternates and enemyAlternates and leave the
            // originals intact.
            if (battleType == BattleType.RealtimePVP) {
                EventManager.Instance.AddListener<RealtimePvpFightSyncEvent>(OnRealtimePvpFightSync);

                playerAlternates = new List<MercenaryData>(originalPlayerAlternates);
                enemyAlternates = new List<MercenaryData>(originalEnemyAlternates);

                _realtimePvpOriginSeasonScore = GameLayer.RealtimePVPSystem.seasonScore;
                _realtimePvpOriginKillScore = GameLayer.RealtimePVPSystem.killScore;
            }

            // Paired with the unsubscribe in OnStop; OnRoleInfoSync can end a live realtime PVP
            // battle.
            GameLayer.RoleSystem.roleInfoSyncEvent += OnRoleInfoSync;
        }

        /// <summary>
        /// Every method that touches battleController depends on this having been called first.
        /// </summary>
        public void RegisterBattleController(BattleController battleController) {
            this.battleController = battleController;
        }

        /// <summary>
        /// Records an action as a Skill instruction when the controller is using a skill, otherwise
        /// as a Spell carrying the current spell's id (0 for skills). During replay nothing is
        /// recorded, so playback does not grow the list it reads.
        /// </summary>
        public void CollectActionInstruction(ActorController actor, ActorController target) {
            if (replay == true) {
                return;
            }

            BattleInstruction instruction = new BattleInstruction() {
                type = battleController.IsSkillUse
                    ? BattleInstructionType.Skill
                    : BattleInstructionType.Spell,
                casterIndex = actor.index,
                targetTeam = target.actorTeam,
                targetIndex = target.index,
                skillIndex = actor.CurrentSkillIdx,
                spellId = (battleController.IsSkillUse) ? 0 : GameLayer.AlchemySystem.currentUseSpell.ID,
            };

            CollectInstruction(instruction, actor.IsPlayerTeam);
        }

        /// <summary>
        /// Records a substitution of a team member at actorIndex with the alternate at targeIndex;
        /// targetTeam and spellId keep their defaults.
        /// </summary>
        public void CollectSubstitutionInstruction(ActorController.Team team, int actorIndex, int targeIndex) {
            if (replay) {
                return;
            }

            var instruction = new BattleInstruction() {
                type = BattleInstructionType.Substitution,
                casterIndex = actorIndex,
                targetIndex = targeIndex,
            };

            CollectInstruction(instruction, team == ActorController.Team.Player);
        }

        /// <summary>
        /// Instructions of both teams go into the one ordered list and also become
        /// _lastInstruction, which RecordRealtimePvpStatus packs next.
        /// </summary>
        void CollectInstruction(BattleInstruction instruction, bool playerTeam) {
            _lastInstruction = instruction;
            _instructions.Add(instruction);
        }

        /// <summary>
        /// Plays exactly one recorded instruction per call and advances the cursor only when
        /// playAction is non-null. Once the list is exhausted it shows the replay result popup with
        /// playerWin false.
        /// </summary>
        public void TakeInstruction(Action<InstructionData> playAction) {
            if (_playerInstructionIndex < _instructions.Count) {
                if (playAction != null) {
                    BattleInstruction instruction = _instructions[_playerInstructionIndex];
                    InstructionData data = InstructionData.FromInstruction(instruction, this);
                    playAction(data);
                    _playerInstructionIndex += 1;
                }
            } else {
                ShowReplayResultUI(false);
            }
        }

        /// <summary>
        /// Walks the recorded realtime PVP actions from the cursor. Entries with m_uActType 0
        /// switch quickFight on and are consumed; the first fight action is played and consumed,
        /// and the next fight action ends the call. Any other type ends the call without being
        /// consumed. For actions [0, fight, fight], the first call consumes two entries, the second
        /// plays the last, and the third plays none and shows the result.
        /// </summary>
        public void TakeRealtimePvpInstruction(Action<InstructionData> playAction, bool player) {
            bool doFightingInstruction = false;
            while (_playerInstructionIndex < _realtimePvpReplayActions.Length) {
                if (playAction != null) {
                    CProto.PvpFightAction record = _realtimePvpReplayActions[_playerInstructionIndex];
                    if (record.m_uActType == 0) {
                        if (quickFight) {
                        } else {
                            quickFight = true;
                        }
                        _playerInstructionIndex += 1;
                    } else if (RealtimePvpHelper.IsFightActionType(record.m_uActType)) {
                        if (doFightingInstruction) {
                            break;
                        }

                        BattleInstruction instruction = new BattleInstruction();
                        instruction.Unpack(record.m_uAction);
                        InstructionData data = InstructionData.FromInstruction(instruction, this, player);
                        playAction(data);
                        _playerInstructionIndex += 1;
                        doFightingInstruction = true;
                    } else {
                        break;
                    }
                } else {
                    break;
                }
            }

            if (doFightingInstruction == false) {
                ShowRealtimePvpReplayResult();
            }
        }

        /// <summary>
        /// Only takes effect if called before Start, which checks _randomSeedSet.
        /// </summary>
        public void SetBattleRandomSeed(int seed) {
            _randomSeed = seed;
            _randomSeedSet = true;
        }

        /// <summary>
        /// Loads the next wave into enemyOnstageList. Invade slices invasionEnemyMercenaries into
        /// teams of BATTLE_SCENE_TEAM_COUNT; other types read the monsters of the next scene id.
        /// When the last wave is already loaded it returns without clearing the current enemies.
        /// </summary>
        public void InitNextBattle() {
            if (isLastBattle)
                return;
            enemyOnstageList.Clear();

            if (battleType == BattleType.Invade) {
                // This is the last valid wave index, not a count: 7 mercenaries with a team count
                // of 3 give 2, and wave 2 takes min(7 - 6, 3) = 1 mercenary starting at index 6. A
                // null or empty array makes maxBattleCount 0, so isLastBattle returns above before
                // Length is read here.
                int battleCnt = (invasionEnemyMercenaries.Length - 1) / BattleConst.BATTLE_SCENE_TEAM_COUNT;
                if (++currentBattleIndex <= battleCnt) {
                    var idx = currentBattleIndex * BattleConst.BATTLE_SCENE_TEAM_COUNT;
                    for (int i = 0,
                            n = Mathf.Min(invasionEnemyMercenaries.Length - idx,
                                BattleConst.BATTLE_SCENE_TEAM_COUNT); i < n; ++i) {
                        var data = new MercenaryData(invasionEnemyMercenaries[idx + i]);
                        enemyOnstageList.Add(new BattleSelectionData() {
                            actorID = data.BaseId,
                            isMercenary = true,
                            data = data,
                        });
                    }
                }
            } else {
                // An index past the scene list, or an id with no scene data, leaves the wave with
                // no enemies.
                if (++currentBattleIndex < _curLevelBattleSceneList.Count) {
                    BattleSceneData battleData =
                        GameLayer.BattleSystem.GetBattleDataByID(_curLevelBattleSceneList[currentBattleIndex]);
                    if (battleData != null) {
                        foreach (int monster in battleData.monster) {
                            // Non-positive monster ids mark empty slots and are skipped.
                            if (monster > 0) {
                                enemyOnstageList.Add(new BattleSelectionData() {
                                    actorID = monster
                                });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Live realtime PVP does not report a result itself: unless the server has already ended
        /// the match, it tries to send verification (sent only once the server reported fight
        /// ending) and keeps the connection pinged. Other live battles send the result with the
        /// living actor count cast to byte; a replay shows its result popup.
        /// </summary>
        public void OnFinished(bool playerWin, int livingActorCount) {
            if (replay == false) {
                if (battleController.isRealtimePvp) {
                    if (_realtimePvpTotallyEnded == false) {
                        SendRealtimePvpVerificationInfo();
                        StartPing();
                    }
                } else {
                    GameLayer.BattleSystem.SendBattleResult(playerWin, (byte) livingActorCount);
                }
            } else {
                if (battleController.isRealtimePvp) {
                    ShowRealtimePvpReplayResult();
                } else {
                    ShowReplayResultUI(playerWin);
                }
            }
        }

        /// <summary>
        /// Quitting a live battle depends on the type. Invade, battlefield and realtime PVP first
        /// ask for confirmation, ladder and battlefield report a loss if the fight had started,
        /// corps sends its progress before leaving, and the remaining types reload a camp or map
        /// scene. Quitting a replay goes through QuitReplay.
        /// </summary>
        public void OnQuitClick() {
            if (replay == false) {
                if (battleType == BattleType.Invade) {
                    UIManager.ShowConfirmBox(
                        Localization.Get("invasion_battle_quit"),
                        UIConfirmBox.ButtonType.YESNO,
                        result => {
                            if (result == UIConfirmBox.ResultID.YES) {
                                battleController._uiBattleController.EndInvasionBattle();
                            }
                        },
                        UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_surrender"));
                } else {
                    battleController._uiBattleController.ResetAccelerate();
                    GameLayer.GuideSystem.ResetGuideStepsForCurrentBattleLevel();

                    if (battleType == 3) {
                        GameLayer.ArenaSystem.arenaResult = false;
                        GameLayer.ArenaSystem.RequestArenaSync(null);
                        GameLayer.ArenaSystem.ShowArenaUi();
                    } else if (battleType == BattleType.LadderBattle) {
                        if (battleController.gameStarted) {
                            // Reports a loss with the number of player actors still alive before
                            // leaving for the camp.
                            OnFinished(false, battleController.PlayerTeam.Count(a => !a.IsDead));
                        }

                        GameLayer.LadderBattleSystem.RequestLadderBattleSync(null);
                        GameLayer.CampSystem.focus = CampFocusType.Ladder;
                        SceneLoading.inst.LoadScene("CampScene", true);
                    } else if (battleType == BattleType.PVEPERIOD) {
                        GameLayer.CampSystem.focus = CampFocusType.PVE;
                        SceneLoading.inst.LoadScene("CampScene", true);
                    } else if (battleType == 6) {
                        SceneLoading.inst.LoadScene("CampScene", true);
                    } else if (battleType == BattleType.BattleField) {
                        UIManager.ShowConfirmBox(
                            Localization.Get("warning_battlefield_quit"),
                            UIConfirmBox.ButtonType.YESNO,
                            result => {
                                if (result == UIConfirmBox.ResultID.YES) {
                                    // A started battlefield fight is reported as a loss with no
                                    // survivors; an unstarted one just returns to the battlefield
                                    // scene.
                                    if (battleController.gameStarted) {
                                        GameLayer.BattleSystem.SendBattleResult(false, 0);
                                    } else {
                                        SceneLoading.inst.LoadScene("BattleFieldScene", true);
                                    }
                                }
                            },
                            UIConfirmBox.ResultID.All, false, Localization.Get("label_btn_battlefield_giveup"));
                    } else if (battleType == BattleType.CorpsBattle) {
                        // Sends progress as not won with battleOver 1, and loads the corps scene
                        // only from the completion callback.
                        SendCorpsBattleProgressToServer(() => {
                            SceneLoading.inst.LoadScene("CorpsBattleScene", true);
                        }, false, 1);
                    } else if (battleType == BattleType.RealtimePVP) {
                        UIManager.ShowConfirmBox(
                            Localization.Get("warning_realtimepvp_giveup"),
                            UIConfirmBox.ButtonType.YESNO,
                            result => {
                                if (result == UIConfirmBox.ResultID.YES) {
                                    // Giving up sends a status of type 6 from the player side.
                                    RecordRealtimePvpStatus(6, true);
                                }
                            },
                            UIConfirmBox.ResultID.All, false, Localization.Get("label_btn_realtimepvp_giveup"));
                    } else {
                        GameLayer.MapSystem.focus = MapFocusType.LinkNextLevel;
                        SceneLoading.inst.LoadScene("MapScene", true);
                    }
                }
            } else {
                QuitReplay();
            }
        }

        /// <summary>
        /// Returns to the camp or to the map depending on where the last realtime PVP battle was
        /// entered from, setting that scene's focus first.
        /// </summary>
        public void QuitRealtimePvp() {
            if (GameLayer.RealtimePVPSystem.lastBattleFromCamp) {
                GameLayer.CampSystem.focus = CampFocusType.RealtimePvp;
                SceneLoading.inst.LoadScene("CampScene", true);
            } else {
                GameLayer.MapSystem.focus = MapFocusType.RealtimePvp;
                SceneLoading.inst.LoadScene("MapScene", true);
            }
        }

        public void OnQuitBattleScene() {
            OnStop();
        }

        void OnStop() {
            if (replay == false && GameLayer.BattleSystem.battleContext == this) {
                // Only a live battle clears the system's current context, and only while it is that
                // context: a refight's new context has already replaced it. A replay context is left
                // alone.
                GameLayer.BattleSystem.battleContext = null;
            }

            // Undoes the realtime PVP listener added in Start and stops the ping coroutine.
            if (battleType == BattleType.RealtimePVP) {
                EventManager.Instance.RemoveListener<RealtimePvpFightSyncEvent>(OnRealtimePvpFightSync);
                StopPing();
            }

            GameLayer.RoleSystem.roleInfoSyncEvent -= OnRoleInfoSync;
        }

        /// <summary>
        /// Realtime PVP replays set the focus of whichever scene BackScene names; other replays set
        /// only the camp focus before loading BackScene.
        /// </summary>
        public void QuitReplay() {
            if (onQuitReplay != null) {
                onQuitReplay();
            }

            if (battleController.isRealtimePvp) {
                if (GameLayer.BattleSystem.BackScene == "CampScene") {
                    GameLayer.CampSystem.focus = GameLayer.BattleSystem.campFocus;
                } else {
                    GameLayer.MapSystem.focus = GameLayer.BattleSystem.mapFocus;
                }

                SceneLoading.inst.LoadScene(GameLayer.BattleSystem.BackScene, true);
            } else {
                GameLayer.CampSystem.focus = GameLayer.BattleSystem.campFocus;
                SceneLoading.inst.LoadScene(GameLayer.BattleSystem.BackScene, true);
            }
        }

        /// <summary>
        /// Call once per wave: each call adds the current enemy team as a new list built by ToList,
        /// while the player team is copied only on the first call.
        /// </summary>
        public void RecordTeamActors() {
            _enemyTeams.Add(battleController.EnemyTeam.ToList());
            if (_playerTeam.Count == 0) {
                _playerTeam.AddRange(battleController.PlayerTeam);
            }
        }

        /// <summary>
        /// In a replay the server is not told; the callback runs at once so the battle flow
        /// continues as if the server had answered.
        /// </summary>
        public void ReportBattleFieldBattleStart(OnCmdComplete action) {
            if (replay == false) {
                int[] actorIds = fightingOnstageList.Select(s => s.actorID).ToArray();
                GameLayer.BattleFieldSystem.ReportBattleBegin(actorIds, action);
            } else if (action != null) {
                action();
            }
        }

        /// <summary>
        /// As with the battlefield report, a replay skips the server and invokes the callback
        /// immediately.
        /// </summary>
        public void LadderBattleStart(OnCmdComplete action) {
            if (replay == false) {
                GameLayer.LadderBattleSystem.LadderBattleFightStart(action);
            } else if (action != null) {
                action();
            }
        }

        /// <summary>
        /// Builds a checksummed VerifyBattleRequest, writes each enemy's current HP and rage into
        /// the corps system's point data by position, then reports through OnCorpsFightChange. A
        /// nonzero battleOver is sent only once: after isCorpsBattleFinish is set, later final
        /// calls just invoke the action. In a replay only the action runs.
        /// </summary>
        public void SendCorpsBattleProgressToServer(Action action, bool win = false,
            int battleOver = 0) {
            if (replay == false) {
                ICorpsSystem corpsSystem = GameLayer.CorpsSystem;

                // The checksum covers a byte layout: the win flag at index 0, the level id's four
                // BitConverter bytes at 1 to 4, then 4 bytes per role attribute of each fighting
                // mercenary, then the 2048 battle data bytes. With 5 mercenaries of 10 attributes
                // each, offset reaches 1 + 4 + 200 + 2048 = 2253.
                Func<VerifyBattleRequest> produce = () => {
                    VerifyBattleRequest request = new VerifyBattleRequest();
                    request.m_bWin = (byte) ((win) ? (1) : (0));
                    request.m_nLevel = currentCorpsBattlePointId;
                    request.m_bBattleType = BattleType.CorpsBattle;
                    request.m_szBattleData_arraylen = 2048;
                    request.m_szBattleData = new byte[request.m_szBattleData_arraylen];

                    List<BattleSelectionData> fightingMercenaryList = fightingOnstageList;
                    request.m_mercenaries_arraylen = (short) fightingMercenaryList.Count;
                    request.m_mercenaries = new MercenarySyncData[request.m_mercenaries_arraylen];
                    for (int i = 0; i < fightingMercenaryList.Count; ++i) {
                        // Needs every fighting selection to carry mercenary data, since
                        // data.SyncData is read without a null check.
                        request.m_mercenaries[i] = fightingMercenaryList[i].data.SyncData;
                    }

                    byte[] bytes = new byte[60252];
                    bytes[0] = request.m_bWin;
                    uint offset = 1;
                    byte[] bytes2 = BitConverter.GetBytes(request.m_nLevel);
                    bytes2.CopyTo(bytes, offset);
                    offset += 4;
                    for (uint i = 0; i < request.m_mercenaries_arraylen; ++i) {
                        for (uint j = 0; j < request.m_mercenaries[i].m_awRoleAttr_arraylen; ++j) {
                            byte[] bytes3 = BitConverter.GetBytes(request.m_mercenaries[i].m_awRoleAttr[j]);
                            bytes3.CopyTo(bytes, offset);
                            offset += 4;
                        }
                    }

                    for (uint i = 0; i < request.m_szBattleData_arraylen; ++i) {
                        bytes[offset++] = request.m_szBattleData[i];
                    }

                    // Only the written prefix, the first offset bytes, enters the CRC, not the
                    // whole buffer.
                    request.m_Crc32Chk = Assets.Core.Crc32.CRC.crc32(0, bytes, offset);
                    return request;
                };

                VerifyBattleRequest verifyRequest = produce();
                var cli_pointData = corpsSystem.curBattlePointData;
                var cli_enemyDatas = cli_pointData.m_szEnemyInfo;
                int enemyIndex = 0;

                // Enemy info is matched to BattleController.Instance.EnemyTeam by position;
                // entries past the team's size are written as 0 HP and 0 rage.
                foreach (var enemyData in cli_enemyDatas) {
                    var enemyTeam = BattleController.Instance.EnemyTeam;
                    var controlr = enemyIndex < enemyTeam.Count ? enemyTeam[enemyIndex] : null;

                    ++enemyIndex;

                    int leftHp = controlr == null ? 0 : (int) controlr.battleAtt.HP;
                    int anger = controlr == null ? 0 : controlr.rageManager.Rage;

                    enemyData.m_nEnemyHP = leftHp;
                    enemyData.m_nEnemyAnger = anger;
                }

                // Marking the battle finished before the call makes a second final report return
                // early through the branch above.
                if (battleOver != 0) {
                    if (BattleController.Instance.isCorpsBattleFinish) {
                        if (action != null) {
                            action();
                        }

                        return;
                    }

                    BattleController.Instance.isCorpsBattleFinish = true;
                }

                corpsSystem.OnCorpsFightChange(verifyRequest, cli_enemyDatas,
                    (action != null) ? new OnCmdComplete(action.Invoke) : null,
                    battleOver);
            } else {
                if (action != null) {
                    action();
                }
            }
        }

        public void SetCorpsMemberLastFightTime() {
            if (replay == false) {
                GameLayer.CorpsSystem.SetCorpsMemberLastFightTime();
            }
        }

        /// <summary>
        /// Looks up by position only; the enemy id does not take part. With 3 entries, index 2
        /// returns the last one and index 3 returns null, since 3 + 1 &lt;= 3 fails.
        /// corpsEnemyDatas must be non-null.
        /// </summary>
        public CorpsBattleEnemyData GetCorpsEnemyDataById(int enemyId, int index) {
            CorpsBattleEnemyData enemyData = null;

            if (index + 1 <= corpsEnemyDatas.Length) {
                enemyData = corpsEnemyDatas[index];
            }

            return enemyData;
        }

        /// <summary>
        /// A server timeout for the opponent's move ends the round, but only while the controller
        /// is still targeting.
        /// </summary>
        void OnRealtimePvpEnemyActionTimeout() {
            if (battleController.IsTargeting) {
                battleController.RoundEnd();
            }
        }

        /// <summary>
        /// Runs an opponent action only when the controller is waiting for the enemy and the PVP
        /// system has a new pack. The pack is kept for later verification, and the instruction is
        /// executed as the enemy side. Returns true only when an action ran.
        /// </summary>
        public bool ExecuteRealtimePvpEnemyAction() {
            if (battleController.waitingEnemy) {
                if (GameLayer.RealtimePVPSystem.newActionArrived) {
                    _realtimePvpActionPack = GameLayer.RealtimePVPSystem.PopActionSyncPack();
                    BattleInstruction instruction = new BattleInstruction();
                    instruction.Unpack(_realtimePvpActionPack.m_uAction);
                    InstructionData data = InstructionData.FromInstruction(instruction, this, false);
                    battleController.ExecuteInstruction(data);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends a snapshot of both sides after an action. It returns without sending in a replay,
        /// for type -1, or when either team is not at full strength. Fight action types also carry
        /// _lastInstruction, and nothing is sent if none was collected.
        /// </summary>
        public void RecordRealtimePvpStatus(int type, bool sentFromPlayer) {
            if (replay) {
                return;
            }

            int actionType = type;

            if (actionType == -1) {
                return;
            }

            if (battleController.PlayerTeam.Count != BattleConst.TEAM_MER_COUNT ||
                battleController.EnemyTeam.Count != BattleConst.TEAM_MER_COUNT) {
                return;
            }

            CMD_PVP_FIGHT_ACTIONCS cs = new CMD_PVP_FIGHT_ACTIONCS();
            // 0 marks a message sent from the player side, 1 from the enemy side.
            cs.m_uActionFromPlayer = (uint) (sentFromPlayer ? 0 : 1);
            cs.m_uAction = new Pack_BattleInstruction();
            if (RealtimePvpHelper.IsFightActionType((uint) actionType)) {
                // Action type && Action buffer
                if (_lastInstruction == null) {
                    return;
                }

                _lastInstruction.Pack(cs.m_uAction);
            }

            PvpMerStatus[] selfStatus = new PvpMerStatus[BattleConst.TEAM_MER_COUNT];
            PvpMerStatus[] enemyStatus = new PvpMerStatus[BattleConst.TEAM_MER_COUNT];

            // For Assist the acting team's on-stage actors go in selfStatus, and the enemyStatus
            // array carries that team's alternates instead of the opposing team, matched by
            // alternate list position.
            if (actionType == BattleConst.RealtimePvpFightActionType.Assist) {
                // In this situation, the HP & Rage & Buffs are all different, 
                // the instruction didn't contain these info.
                var playTeam = battleController.PlayerTeam;
                var playAltTeam = battleController.playerAlternateTeam;
                var playAlternates = playerAlternates;
                if (sentFromPlayer == false) {
                    playTeam = battleController.EnemyTeam;
                    playAltTeam = battleController.enemyAlternateTeam;
                    playAlternates = enemyAlternates;
                }

                for (int i = 0; i < BattleConst.TEAM_MER_COUNT; ++i) {
                    selfStatus[i] = CreatePvpMerStatus(playTeam[i]);
                    var altMerData = playAlternates[i];
                    // An alternate with a controller reports its live state; one without a
                    // controller is reported from its MercenaryData with no rage and an empty buff
                    // list, which VerifyRealtimePvpActionStatus expects for that case.
                    var merCtrl = playAltTeam.Find(a => a.actorID == altMerData.BaseId);
                    if (merCtrl != null) {
                        enemyStatus[i] = CreatePvpMerStatus(merCtrl);
                    } else {
                        enemyStatus[i] = new PvpMerStatus() {
                            m_nBaseID = altMerData.BaseId,
                            m_nHp = altMerData.HP,
                            m_listBuffs = new uint[0],
                        };
                    }
                }
            } else {
                var playTeam = battleController.PlayerTeam;
                var enemyTeam = battleController.EnemyTeam;
                // From the enemy side the roles swap, so selfStatus always describes the team that
                // acted.
                if (sentFromPlayer == false) {
                    playTeam = battleController.EnemyTeam;
                    enemyTeam = battleController.PlayerTeam;
                }

                for (int i = 0; i < BattleConst.TEAM_MER_COUNT; ++i) {
                    selfStatus[i] = CreatePvpMerStatus(playTeam[i]);
                    enemyStatus[i] = CreatePvpMerStatus(enemyTeam[i]);
                }
            }

            cs.m_selfStatus = selfStatus;
            cs.m_enemyStatus = enemyStatus;
            cs.m_selfStatus_arraylen = (short) selfStatus.Length;
            cs.m_enemyStatus_arraylen = (short) enemyStatus.Length;

            List<ActionBarActor> actionBarActors = battleController.actionBarList;
            // The action bar order is encoded with realtimePvpTeamCode so the receiver can check
            // it with CheckActionListActor.
            uint[] encodedSortedActors = BattleSystemHelper.EncodeActionList(actionBarActors, realtimePvpTeamCode);
            cs.m_uSortList = encodedSortedActors;
            cs.m_uSortList_arraylen = (short) encodedSortedActors.Length;
            cs.m_uActType = (uint) actionType;

            cs.m_nChatItemIndex = _realtimePvpChatItemIndex;

            GameLayer.RealtimePVPSystem.SendAction(cs);

            actionType = -1;
        }

        /// <summary>
        /// Formats a status as text, for example "id-12 hp-300 rg-50 bf-3-7" for buffs 3 and 7.
        /// </summary>
        string PvpStatusToStr(PvpMerStatus st) {
            return "id-" + st.m_nBaseID + " hp-" + st.m_nHp + " rg-" + st.m_hRage
                   + " bf-" + string.Join("-", st.m_listBuffs.Select(b => b.ToString()).ToArray());
        }

        /// <summary>
        /// Checks the last opponent pack against local state: action bar order position by
        /// position, then the sizes of both status arrays, then actor status. A replay passes
        /// without checking. Any failure, including no pack at all, sends an Error status and
        /// returns false.
        /// </summary>
        public bool VerifyRealtimePvpActionStatus() {
            if (replay) {
                return true;
            }

            bool passed = _realtimePvpActionPack != null;
            if (passed == false) {
                RecordRealtimePvpStatus(BattleConst.RealtimePvpFightActionType.Error, true);
                return passed;
            }

            // Actors sequence check...
            List<ActionBarActor> actionBarActors = battleController.actionBarList;
            for (int i = 0; i < actionBarActors.Count; ++i) {
                ActionBarActor actorComp = actionBarActors[i];
                // A remote sort list shorter than the local action bar fails the check at the
                // first missing position.
                if (_realtimePvpActionPack.m_uSortList.Length <= i ||
                    BattleSystemHelper.CheckActionListActor(actorComp.actorBase, _realtimePvpActionPack.m_uSortList[i],
                        realtimePvpTeamCode) == false) {
                    passed = false;
                    break;
                }
            }

            if (passed) {
                // Inspect actor status
                if (_realtimePvpActionPack.m_enemyStatus.Length != BattleConst.TEAM_MER_COUNT ||
                    _realtimePvpActionPack.m_selfStatus.Length != BattleConst.TEAM_MER_COUNT) {
                    passed = false;
                } else {
                    // The Assist layout applies only while the pack's status is fighting. The
                    // sender's self status describes our enemy team, and its enemy status
                    // describes that team's alternates in alternate list order.
                    if (_realtimePvpActionPack.m_uStatus == (uint)CProto.CONSTANT.PVP_STATUS_FIGHTING &&
                        _realtimePvpActionPack.m_uActType == BattleConst.RealtimePvpFightActionType.Assist) {
                        for (int i = 0; i < BattleConst.TEAM_MER_COUNT; ++i) {
                            PvpMerStatus selfMer = _realtimePvpActionPack.m_selfStatus[i];
                            var enemyMer = battleController.EnemyTeam[i];
                            if (CheckPvpMerStatus(enemyMer, selfMer) == false) {
                                passed = false;
                                break;
                            }

                            // Also the alternates
                            PvpMerStatus enemyAltStatus = _realtimePvpActionPack.m_enemyStatus[i];
                            MercenaryData enemyAltMerData = enemyAlternates[i];
                            if (enemyAltStatus.m_nBaseID != enemyAltMerData.BaseId) {
                                passed = false;
                                break;
                            }

                            var enemyAltCtrl =
                                battleController.enemyAlternateTeam.Find(e => e.actorID == enemyAltStatus.m_nBaseID);
                            if (enemyAltCtrl == null) {
                                // Forget about the altControl
                                if (enemyAltStatus.m_nBaseID != enemyAltMerData.BaseId ||
                                    enemyAltStatus.m_nHp != enemyAltMerData.HP || enemyAltStatus.m_hRage != 0 ||
                                    enemyAltStatus.m_listBuffs_arraylen != 0) {
                                    passed = false;
                                    break;
                                }
                            } else if (CheckPvpMerStatus(enemyAltCtrl, enemyAltStatus) == false) {
                                passed = false;
                                break;
                            }
                        }
                    } else {
                        // Common
                        for (int i = 0; i < BattleConst.TEAM_MER_COUNT; ++i) {
                            PvpMerStatus meStatus = _realtimePvpActionPack.m_selfStatus[i];
                            PvpMerStatus enemyStatus = _realtimePvpActionPack.m_enemyStatus[i];
                            var meController = battleController.PlayerTeam[i];
                            var enemyController = battleController.EnemyTeam[i];
                            if (CheckPvpMerStatus(meController, meStatus) == false ||
                                CheckPvpMerStatus(enemyController, enemyStatus) == false) {
                                passed = false;
                                break;
                            }
                        }
                    }
                }
            }

            if (passed == false) {
                RecordRealtimePvpStatus(BattleConst.RealtimePvpFightActionType.Error, true);
            }

            return passed;
        }

        /// <summary>
        /// Raises the flag and attempts to send; if the local battle has not ended yet the attempt
        /// returns early, and the call from OnFinished sends it later.
        /// </summary>
        void WaitForRealtimePvpVerification() {
            _realtimePvpVerificationWaiting = true;
            SendRealtimePvpVerificationInfo();
        }

        /// <summary>
        /// Due time is now plus the configured number of seconds; realtimePvpRoundRemainingTime
        /// counts down to it.
        /// </summary>
        public void StartRealtimePvpRoundWaiting() {
            var allTime = GlobalConf.GetValue(CONSTANT.ITEM_TYPE_SPELL);
            _realtimePvpRoundDueTime = DateTime.Now + TimeSpan.FromSeconds(allTime);
            _realtimePvpRoundWaiting = true;
        }

        public void StopRealtimePvpRoundWaiting() {
            _realtimePvpRoundWaiting = false;
        }

        public void OnRealtimePvpGetReady() {
            if (replay) {
                return;
            }

            GameLayer.RealtimePVPSystem.ReportReady();
        }

        /// <summary>
        /// Stores the merData of the actor now at actorIndex into the alternate slot of that team,
        /// so the alternate list follows a substitution.
        /// </summary>
        public void UpdateAlternateTeam(ActorController.Team team, int actorIndex, int alternateIndex) {
            List<MercenaryData> datas;
            List<ActorController> teams;
            if (team == ActorController.Team.Player) {
                datas = playerAlternates;
                teams = battleController.PlayerTeam;
            } else {
                datas = enemyAlternates;
                teams = battleController.EnemyTeam;
            }

            datas[alternateIndex] = teams[actorIndex].merData;
        }

        /// <summary>
        /// Restarts pinging: any running coroutine is stopped first, and the new one runs on
        /// battleController. Does nothing in a replay.
        /// </summary>
        public void StartPing() {
            if (replay) {
                return;
            }

            if (_pingCoroutine != null) {
                StopPing();
            }

            _pingCoroutine = Ping();
            battleController.StartCoroutine(_pingCoroutine);
        }

        public void StopPing() {
            if (replay) {
                return;
            }

            if (_pingCoroutine != null) {
                battleController.StopCoroutine(_pingCoroutine);
                _pingCoroutine = null;
            }
        }

        /// <summary>
        /// Throttles chat by the configured interval: with an interval of 5 and a last send at
        /// 10.0, a pick at 13.2 shows a warning and is dropped, while one at 15.0 goes through. The
        /// index is stored before recording so the status message carries it, and the send time is
        /// updated only when the pick is accepted.
        /// </summary>
        public void SelectChatItem(int chatItemIndex) {
            float time = Time.realtimeSinceStartup;
            int interval = GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_PVP_CHAT_INTERVAL);
            if (time < _realtimePvpLastChatSendTime + interval) {
                UIManager.ShowBubbleWidget(Localization.Get("warning_realtimepvp_chat_interval"),
                    Color.white, 40);
                return;
            }

            _realtimePvpChatItemIndex = chatItemIndex;
            RecordRealtimePvpStatus(BattleConst.RealtimePvpFightActionType.Chat, true);
            EventManager.Instance.TriggerEvent(new RealtimePvpChatEvent(chatItemIndex, true));
            _realtimePvpLastChatSendTime = time;
        }

        /// <summary>
        /// Replaces the actions read by TakeRealtimePvpInstruction; the cursor is not reset here,
        /// only in Start.
        /// </summary>
        public void ResetRealtimePvpReplayActions(CProto.PvpFightAction[] actions) {
            _realtimePvpReplayActions = actions;
        }

        /// <summary>
        /// Maps the winner guid to a result from the player's view: own guid wins, the enemy's guid
        /// loses, 0 is a draw, and any other guid keeps the previous result.
        /// </summary>
        public void SetRealtimePvpReplayResult(uint winnerGuid, uint endReason, int scoreChange) {
            if (winnerGuid == playerGuid) {
                _realtimePvpBattleResult = BattleResult.Win;
            } else if (winnerGuid == enemyGuid) {
                _realtimePvpBattleResult = BattleResult.Lose;
            } else if (winnerGuid == 0) {
                _realtimePvpBattleResult = BattleResult.Draw;
            }

            _realtimePvpReplayEndReason = endReason;
            _realtimePvpReplayScoreChange = scoreChange;
        }

#endregion

#region Private Functions

        /// <summary>
        /// Passes only when actor id, HP truncated to int, rage and buff ids all match. Local buff
        /// ids are sorted before comparing, while the remote list is compared in its given order,
        /// so it must already be sorted as CreatePvpMerStatus produces it: local buffs [7, 3] match
        /// remote [3, 7] but not [7, 3]. Duplicate ids must appear equally often on both sides.
        /// </summary>
        bool CheckPvpMerStatus(ActorController actor, PvpMerStatus pvpMerStatus) {
            if (actor.actorID != pvpMerStatus.m_nBaseID) {
                return false;
            }

            if ((int) actor.battleAtt.HP != pvpMerStatus.m_nHp) {
                return false;
            }

            if (actor.rageManager.Rage != pvpMerStatus.m_hRage) {
                return false;
            }

            IEnumerable<Buff> buffs = actor.BuffManager.buffs;
            uint[] actorBuffs = buffs.Select(b => (uint) b.data.ID).ToArray();
            Array.Sort(actorBuffs);

            bool buffsEqual = actorBuffs.SequenceEqual(pvpMerStatus.m_listBuffs);
            if (buffsEqual == false) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Snapshot of one actor: HP truncated to int and buff ids sorted, so two snapshots compare
        /// independently of the order in which buffs were applied.
        /// </summary>
        PvpMerStatus CreatePvpMerStatus(ActorController actor) {
            PvpMerStatus status = new PvpMerStatus();
            status.m_nBaseID = actor.actorID;
            status.m_nHp = (int) actor.battleAtt.HP;
            status.m_hRage = actor.rageManager.Rage;
            // Array.Sort below sorts this same array in place, so the stored list ends up sorted.
            status.m_listBuffs = actor.BuffManager.buffs.Select(b => ((uint) b.data.ID)).ToArray();
            status.m_listBuffs_arraylen = (short) status.m_listBuffs.Length;
            Array.Sort(status.m_listBuffs);
            return status;
        }

        /// <summary>
        /// Sends verification once both the server's fight-ending report and the local battle end
        /// have happened and the match is not fully over. The check counts the dead on each side,
        /// alternates included: Win needs more enemy deaths, Lose fewer, and any other result an
        /// equal number. For example, 3 enemy deaths against 1 own death pass for Win.
        /// </summary>
        void SendRealtimePvpVerificationInfo() {
            if (battleController.battleEnd == false ||
                _realtimePvpVerificationWaiting == false ||
                _realtimePvpTotallyEnded) {
                return;
            }

            _realtimePvpVerificationWaiting = false;
            var enempy = battleController.EnemyTeam.Concat(battleController.enemyAlternateTeam);
            var me = battleController.PlayerTeam.Concat(battleController.playerAlternateTeam);
            int enemyDeads = enempy.Count(a => a.IsDead);
            int meDeads = me.Count(a => a.IsDead);
            bool checkSuccessful = false;
            if (_realtimePvpBattleResult == BattleResult.Win) {
                if (enemyDeads > meDeads) {
                    checkSuccessful = true;
                }
            } else if (_realtimePvpBattleResult == BattleResult.Lose) {
                if (enemyDeads < meDeads) {
                    checkSuccessful = true;
                }
            } else {
                if (enemyDeads == meDeads) {
                    checkSuccessful = true;
                }
            }

            battleController.LogDeaths();

            // The score values returned by the verify callback are ignored.
            GameLayer.RealtimePVPSystem.RequestBattleVerify(checkSuccessful,
                (seasonScore, killScore) => { });
        }

        /// <summary>
        /// Inserts each assist at the front, so the last assist in the list ends up first, then
        /// trims from the end until the list fits. Assists [A, B] with fighters [w, x, y, z] and a
        /// TeamMemberMax of 5 give [B, A, w, x, y, z] and then drop z.
        /// </summary>
        void CalculateOnStage(List<BattleSelectionData> selectionDataList) {
            foreach (var assist in _assistMercenaryDataList) {
                BattleSelectionData selectData = new BattleSelectionData() {
                    actorID = assist.BaseId,
                    isMercenary = true,
                    isAssist = true,
                    data = assist
                };
                selectionDataList.Insert(0, selectData);
            }

            for (int i = selectionDataList.Count; i > BattleController.TeamMemberMax;
                i = selectionDataList.Count) {
                selectionDataList.RemoveAt(i - 1);
            }
        }

        void ShowReplayResultUI(bool playerWin) {
            // Time scale returns to Scale1 before the popup, so an accelerated replay does not run
            // fast behind it.
            battleController.battleTime.Switch(BattleTime.Scale.Scale1);
            UIManager.ShowPopupUI<BattleReplayResultUI>("UIPrefabs/BattleReplayResultUI",
                ui => { ui.ShowResult(playerWin); });
        }

        /// <summary>
        /// Draw and Lose both appear as a non-win in the replay result popup.
        /// </summary>
        void ShowRealtimePvpReplayResult() {
            ShowReplayResultUI(_realtimePvpBattleResult == BattleResult.Win);
        }

        /// <summary>
        /// Recorded realtime PVP actions for replay, set by ResetRealtimePvpReplayActions.
        /// </summary>
        CProto.PvpFightAction[] _realtimePvpReplayActions;
        uint _realtimePvpReplayEndReason;
        int _realtimePvpReplayScoreChange;
        /// <summary>
        /// Set when the server reports the match fully ended; afterwards verification is no longer
        /// sent and OnFinished stops starting the ping.
        /// </summary>
        bool _realtimePvpTotallyEnded;

        /// <summary>
        /// Dispatches server fight events by status. While fighting, the action type selects
        /// timeout, opponent move or chat. On fight ending, actType carries the winner guid,
        /// verification is armed, and flag 1 forces the local battle to end. Other statuses start
        /// the battle, finish the match, or enter quick fight.
        /// </summary>
        void OnRealtimePvpFightSync(RealtimePvpFightSyncEvent e) {
            if (replay) {
                return;
            }

            if (e.status == (uint)CONSTANT.PVP_STATUS_FIGHTING) {
                if (e.actType == (uint)CONSTANT.PVP_FIGHT_ACT_TIMEOUT) {
                    OnRealtimePvpEnemyActionTimeout();
                } else if (RealtimePvpHelper.IsFightActionType(e.actType)) {
                    ExecuteRealtimePvpEnemyAction();
                } else if (e.actType == (uint)CONSTANT.PVP_FIGHT_ACT_CHAT) {
                    EventManager.Instance.TriggerEvent(new RealtimePvpChatEvent(e.chatItemIndex, false));
                }
            } else if (e.status == (uint)CONSTANT.PVP_STATUS_FIGHT_ENDING) {
                if (e.actType == playerGuid) {
                    _realtimePvpBattleResult = BattleResult.Win;
                } else if (e.actType == enemyGuid) {
                    _realtimePvpBattleResult = BattleResult.Lose;
                } else if (e.actType == 0) {
                    _realtimePvpBattleResult = BattleResult.Draw;
                }

                WaitForRealtimePvpVerification();
                bool endBattle = e.flag == 1;

                if (endBattle && battleController.battleEnd == false) {
                    battleController.EndBattle(_realtimePvpBattleResult == BattleResult.Win,
                        _realtimePvpBattleResult == BattleResult.Draw);
                }
            } else if (e.status == (uint)CONSTANT.PVP_STATUS_PRE_START) {
                battleController.RealtimePVPReadyToGo();
            } else if (e.status == (uint)CONSTANT.PVP_STATUS_ENDED) {
                _realtimePvpTotallyEnded = true;
                // For the ended status, actType carries the end reason.
                OnRealtimePvpBattleEnd(e.actType);
            } else if (e.status == (uint)CONSTANT.PVP_STATUS_QUICK_FIGHT) {
                // Restarting the clock here makes realtimePvpBattleRemainingTime count the quick
                // fight budget from this moment.
                quickFight = true;
                realtimePvpBattleStartTime = DateTime.Now;
                EventManager.Instance.TriggerEvent(new RealtimePvpQuickFightEnterEvent());
            }
        }

        /// <summary>
        /// Opponent cheat or flight ends the local battle through EndBattle(false, true) and offers
        /// only a button that leaves realtime PVP. Other reasons end it with the stored result,
        /// then show the result screen for self dead, give up and timeout; any other reason shows
        /// nothing here.
        /// </summary>
        void OnRealtimePvpBattleEnd(uint endReason) {
            StopPing();

            if (endReason == (uint)CONSTANT.PVP_ENDREASON_ATTACKER_CHEAT) {
                if (battleController.battleEnd == false) {
                    battleController.EndBattle(false, true);
                }

                UIManager.ShowConfirmBox(
                    Localization.Get("warning_realtimepvp_enemy_cheat"),
                    UIConfirmBox.ButtonType.YES,
                    result => { QuitRealtimePvp(); });
            } else if (endReason == (uint)CONSTANT.PVP_ENDREASON_FLED) {
                if (battleController.battleEnd == false) {
                    battleController.EndBattle(false, true);
                }

                UIManager.ShowConfirmBox(
                    Localization.Get("对方断开连接"),
                    UIConfirmBox.ButtonType.YES,
                    result => { QuitRealtimePvp(); });
            } else {
                if (battleController.battleEnd == false) {
                    battleController.EndBattle(_realtimePvpBattleResult == BattleResult.Win,
                        _realtimePvpBattleResult == BattleResult.Draw);
                }

                // RoleInfoSync Should be called after battle end, or the result UI cannot been showed.
                int seasonScoreChange = GameLayer.RealtimePVPSystem.seasonScore - _realtimePvpOriginSeasonScore;
                int killScoreChange = battleController.realtimePvpPlayerKillScore;

                if (endReason == (uint)CONSTANT.PVP_ENDREASON_SELF_DEAD) {
                    ShowRealtimePvpBattleResult(_realtimePvpBattleResult, seasonScoreChange,
                        killScoreChange);
                } else if (endReason == (uint)CONSTANT.PVP_ENDREASON_GIVE_UP) {
                    if (_realtimePvpBattleResult == BattleResult.Win) {
                        // A win by enemy give-up first shows a notice, and the result screen
                        // follows after the delay of 3 passed to DelayAction.
                        BattleUI.Instance.ShowEnemyGiveUp();
                        BootScript.Instance.DelayAction(
                            () => {
                                ShowRealtimePvpBattleResult(_realtimePvpBattleResult,
                                    seasonScoreChange, killScoreChange, true);
                            }, 3);
                    } else {
                        ShowRealtimePvpBattleResult(_realtimePvpBattleResult, seasonScoreChange,
                            killScoreChange, true);
                    }
                } else if (endReason == (uint)CONSTANT.PVP_ENDREASON_TIMEOUT) {
                    ShowRealtimePvpBattleResult(_realtimePvpBattleResult,
                        seasonScoreChange, killScoreChange);
                }
            }
        }

        /// <summary>
        /// Opens the realtime PVP result popup and passes the result, both score changes and the
        /// give-up flag to it.
        /// </summary>
        void ShowRealtimePvpBattleResult(BattleResult result, int seasonScoreChange, int killScoreChange,
            bool giveup = false) {
            UIManager.ShowPopupUI<UIRealtimePvpBattleResult>("UIPrefabs/UIRealtimePvpBattleResult",
                ui => { ui.ShowResult(result, seasonScoreChange, killScoreChange, giveup); });
        }

        /// <summary>
        /// During a live realtime PVP battle, a role info sync is handled as the match ending:
        /// lastBattleEndedStatus 2 maps to Win, 3 to Lose, anything else to Draw. It stops pinging,
        /// ends the battle if still running, shows the result and resets the PVP system's ending
        /// state.
        /// </summary>
        void OnRoleInfoSync() {
            if (replay) {
                return;
            }

            if (battleController.isRealtimePvp) {
                BattleResult result = BattleResult.Draw;
                var status = GameLayer.RealtimePVPSystem.lastBattleEndedStatus;
                if (status == 2) {
                    result = BattleResult.Win;
                } else if (status == 3) {
                    result = BattleResult.Lose;
                }

                StopPing();
                if (battleController.battleEnd == false) {
                    battleController.EndBattle(result == BattleResult.Win, result == BattleResult.Draw);
                }

                int seasonScoreChange = GameLayer.RealtimePVPSystem.seasonScore - _realtimePvpOriginSeasonScore;
                int killScoreChange = battleController.realtimePvpPlayerKillScore;
                ShowRealtimePvpBattleResult(result, seasonScoreChange, killScoreChange);

                GameLayer.RealtimePVPSystem.ResetImproperEnding();
            }
        }

        /// <summary>
        /// Runs until stopped, pinging every 5 seconds. It sums unscaled frame time, so a changed
        /// battle time scale or a pause of Time.timeScale does not change the interval; at 60
        /// frames per second that is about every 300 frames.
        /// </summary>
        IEnumerator Ping() {
            float time = 0;
            while (true) {
                time += Time.unscaledDeltaTime;
                if (time >= 5f) {
                    GameLayer.NetCmdSystem.Ping();
                    time = 0;
                }

                yield return null;
            }
        }

#endregion
    }
}
