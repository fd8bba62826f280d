/*
 * Builds the BattleContext snapshot that a battle runs from, in one of two ways. The first reads
 * it live from the GameLayer systems when a battle starts. The second rebuilds it from a stored
 * realtime PvP fight record so the fight can be replayed. The live path reads the battle type
 * first, chooses how to fill in the enemy's identity from it, then copies battle, corps,
 * battlefield and PvP state for every type, and flags the context as recording. The replay path
 * first makes sure the local player is the player side, then rebuilds both teams, loads the
 * recorded actions and result, and flags the context as a replay. PackIntoData and UnpackFromData
 * only wrap the context's own Pack and Unpack.
 */
using Assets.GameLogic.Data;
using System.Collections.Generic;
using Enumerable = System.Linq.Enumerable;
namespace Battle.Data
{
    public static class BattleContextHelper
    {
        /// <summary>
        /// Reads the systems' state at the moment of the call, so the context reflects whatever
        /// battle those systems hold right then.
        /// </summary>
        public static BattleContext AssembleNewContext()
        {
            BattleContext battleContext = new BattleContext();
            IRoleSystem roleSystem = GameLayer.RoleSystem;
            IBattleSystem battleSystem = GameLayer.BattleSystem;
            IAlchemySystem alchemySystem = GameLayer.AlchemySystem;
            ICorpsSystem corpsSystem = GameLayer.CorpsSystem;
            IBattleFieldSystem battleFieldSystem = GameLayer.BattleFieldSystem;
            IRealtimePVPSystem realtimePVPSystem = GameLayer.RealtimePVPSystem;
            IMercenarySystem mercenarySystem = GameLayer.MercenarySystem;

            battleContext.battleType = battleSystem.battleType;
            battleContext.difficulty = battleSystem.difficulty;

            battleContext.playerGuid = roleSystem.guid;
            battleContext.roleBaseID = GameLayer.RoleSystem.baseID;
            battleContext.roleLv = GameLayer.RoleSystem.leaderShip;
            battleContext.roleName = GameLayer.RoleSystem.roleName;

            // Enemy identity is filled in only for these four battle types; for any other type,
            // enemyBaseID, enemyLv and enemyName keep the defaults of a new BattleContext.
            if(battleContext.battleType == BattleType.CorpsBattle)
            {
                // Corps battles have no single opponent, so zeros and a fixed label are used.
                battleContext.enemyBaseID = 0;
                battleContext.enemyLv = 0;
                battleContext.enemyName = "Corps Battle";
            }
            else if (battleContext.battleType == BattleType.LadderBattle)
            {
                // The ladder enemy's fields are cast to int to fit the context's fields.
                battleContext.enemyBaseID = (int)GameLayer.LadderBattleSystem.ladderBattleEnemyData.m_dwBaseID;
                battleContext.enemyLv = (int)GameLayer.LadderBattleSystem.ladderBattleEnemyData.m_dwLevel;
                battleContext.enemyName = Assets.Core.Helper.DRAVEVANHelper.ConvertToString(GameLayer.LadderBattleSystem.ladderBattleEnemyData.m_szName);
            }
            else if (battleContext.battleType == BattleType.Invade)
            {
                battleContext.enemyBaseID = (int)GameLayer.BattleSystem.currentInvasionEnemyInfo.m_nBaseid;
                battleContext.enemyLv = GameLayer.BattleSystem.currentInvasionEnemyInfo.m_nLeadership;
                battleContext.enemyName = Assets.Core.Helper.DRAVEVANHelper.ConvertToString(GameLayer.BattleSystem.currentInvasionEnemyInfo.m_szName);
            }
            else if (battleContext.battleType == BattleType.RealtimePVP)
            {
                // Of the live battle types, only realtime PvP sets enemyGuid.
                battleContext.enemyGuid = realtimePVPSystem.enemyData.m_uGuid;
                battleContext.enemyBaseID = (int)realtimePVPSystem.enemyData.m_uBaseId;
                battleContext.enemyLv = (int)realtimePVPSystem.enemyData.m_uLevel;
                battleContext.enemyName = Assets.Core.Helper.DRAVEVANHelper.ConvertToString(realtimePVPSystem.enemyData.m_szName);
            }

            // This is the default spell list; for realtime PvP it is replaced just below by spells
            // built from the PvP self data.
            battleContext.fightingSpellDataList = alchemySystem.lastFightingSpellDataList;

            if (battleContext.battleType == BattleType.RealtimePVP)
            {
                battleContext.enemyCorpsName = Assets.Core.Helper.DRAVEVANHelper.ConvertToString(realtimePVPSystem.enemyData.m_szGuildName);
                battleContext.enemyCorpsIconId = realtimePVPSystem.enemyData.m_uCorpsIconID;
                battleContext.realtimePvpEnemyScore = realtimePVPSystem.enemyData.m_uScore;

                // Each scroll id is looked up with GetSpellDataById, and ids that give null are
                // dropped, so the list can be shorter than m_uScroll. For example, if there are
                // three scrolls and one id is unknown, the list holds two spells.
                battleContext.fightingSpellDataList = Enumerable.ToList(
                    Enumerable.Where(
                        Enumerable.Select(realtimePVPSystem.selfData.m_uScroll,
                            id => alchemySystem.GetSpellDataById((int)id)),
                        d => d != null));
                battleContext.enemySpellDatas = Enumerable.ToArray(
                    Enumerable.Where(
                        Enumerable.Select(realtimePVPSystem.enemyData.m_uScroll,
                            id => alchemySystem.GetSpellDataById((int)id)),
                        d => d != null));

                // Each bench entry becomes a new MercenaryData built from its sync data, keeping
                // the order of m_curSub.
                battleContext.originalPlayerAlternates = Enumerable.ToList(
                    Enumerable.Select(realtimePVPSystem.selfData.m_curSub,
                        d => new MercenaryData(d.m_stMerSyncData)));
                battleContext.originalEnemyAlternates = Enumerable.ToList(
                    Enumerable.Select(realtimePVPSystem.enemyData.m_curSub,
                        e => new MercenaryData(e.m_stMerSyncData)));

                // The live path takes its seed from the PvP system, while the replay path takes it
                // from the record's m_uRandSeed.
                battleContext.SetBattleRandomSeed(realtimePVPSystem.randomSeed);
                battleContext.realtimePvpBattleStartTime = realtimePVPSystem.timeOfBattleStart;
                battleContext.realtimePvpAiEnemy = realtimePVPSystem.isAiBattle;
            }

            // From here on, the assignments run for every battle type, so fields that do not apply
            // to this type still get whatever the systems currently hold.
            battleContext.invasionEnemyMercenaries = battleSystem.invasionEnemyMercenaries;

            battleContext.fightingOnstageList = battleSystem.fightingOnstageList;
            battleContext.originalEnemyOnstageList = battleSystem.enemyOnstageList;
            battleContext.currentLevelID = battleSystem.currentLevelID;
            battleContext.expectedInvasionGold = battleSystem.expectedInvasionGold;
            battleContext.expectedInvasionMaterial = battleSystem.expectedInvasionMaterial;

            battleContext.currentCorpsBattlePointId = corpsSystem.curBattlePointId;
            // Set to 0 when no battlefield point is current.
            battleContext.currentBattleFieldPointId = battleFieldSystem.currentBattlePointData != null ?
                battleFieldSystem.currentBattlePointData.data.m_nId : 0;

            battleContext.itemMonsterDroped = battleSystem.itemMonsterDroped;

            battleContext.battleFieldBuffInfoList = battleFieldSystem.battleFieldBuffList;
            battleContext.battleFieldStateChangeMerDatas = battleFieldSystem.battleFieldData.stateChanggeMerData.ToArray();
            // Set to null, not to an empty array, when no battlefield point is current; each enemy
            // status entry is wrapped in an AttrChangeMerData.
            battleContext.battleFieldEnemyStateChangeDatas = battleFieldSystem.currentBattlePointData != null ?
                Enumerable.ToArray(Enumerable.Select(battleFieldSystem.currentBattlePointData.data.m_listEnmeyStatus,
                    d => new AttrChangeMerData(d))) : null;

            battleContext.invasionStartTime = battleSystem.invasionStartTime;

            battleContext.corpsPointFightDuration = corpsSystem.pointFightDuration;
            battleContext.CorpsPersonalBattleStartTime = corpsSystem.CorpsPersonalBattleStartTime;
            // Set to 0 when the corps system has no fight data.
            battleContext.corpsBattleFightEndTIme = corpsSystem.battleFightData != null ? corpsSystem.battleFightData.m_nEndTIme : 0;

            // Only the total seconds of the server time span are kept, as a double.
            battleContext.timeSpanServerTotalSeconds = roleSystem.timeSpanServer.TotalSeconds;
            battleContext.realtimePvpTeamCode = realtimePVPSystem.teamCode;

            // Set to null when the corps system has no current battle point.
            battleContext.corpsEnemyDatas = corpsSystem.curBattlePointData != null ? corpsSystem.curBattlePointData.m_szEnemyInfo : null;

            // Live contexts are flagged as recording, while the replay path sets replay instead.
            battleContext.recording = true;
            return battleContext;
        }

        /// <summary>
        /// Returns null when the record's m_uSelfGuid matches neither player's guid, since no side
        /// can then be taken as the local player.
        /// </summary>
        public static BattleContext UnpackFromRealtimePvpData(CProto.PvpFightRecord record)
        {
            uint playerGuid = record.m_uSelfGuid;

            var playerData = record.m_stPlayer1;
            var enemyData = record.m_stPlayer2;

            // Player1 is the player side by default. If m_uSelfGuid equals player2's guid, the two
            // are swapped, so player2 becomes the player side and player1 the enemy.
            if (playerGuid != record.m_stPlayer1.m_uGuid)
            {
                if (playerGuid != record.m_stPlayer2.m_uGuid)
                    return null;
                playerData = record.m_stPlayer2;
                enemyData = record.m_stPlayer1;
            }

            BattleContext battleContext = new BattleContext();

            battleContext.battleType = BattleType.RealtimePVP;

            battleContext.playerGuid = playerData.m_uGuid;
            battleContext.roleBaseID = (int)playerData.m_uBaseId;
            battleContext.roleLv = (int)playerData.m_uLevel;
            battleContext.roleName = Assets.Core.Helper.DRAVEVANHelper.ConvertToString(playerData.m_szName);
            battleContext.realtimePvpPlayerScore = playerData.m_uScore;

            battleContext.enemyGuid = enemyData.m_uGuid;
            battleContext.enemyBaseID = (int)enemyData.m_uBaseId;
            battleContext.enemyLv = (int)enemyData.m_uLevel;
            battleContext.enemyName = Assets.Core.Helper.DRAVEVANHelper.ConvertToString(enemyData.m_szName);
            battleContext.enemyCorpsName = Assets.Core.Helper.DRAVEVANHelper.ConvertToString(enemyData.m_szGuildName);
            battleContext.enemyCorpsIconId = enemyData.m_uCorpsIconID;
            battleContext.realtimePvpEnemyScore = enemyData.m_uScore;

            // The same null-dropping spell lookup as the live path, but it calls
            // GameLayer.AlchemySystem directly.
            battleContext.fightingSpellDataList = Enumerable.ToList(
                Enumerable.Where(
                    Enumerable.Select(playerData.m_uScroll,
                        id => GameLayer.AlchemySystem.GetSpellDataById((int)id)),
                    d => d != null));
            battleContext.enemySpellDatas= Enumerable.ToArray(
                Enumerable.Where(
                    Enumerable.Select(enemyData.m_uScroll,
                        id => GameLayer.AlchemySystem.GetSpellDataById((int)id)),
                    d => d != null));

            battleContext.originalPlayerAlternates = Enumerable.ToList(
                Enumerable.Select(playerData.m_curSub,
                    d => new MercenaryData(d.m_stMerSyncData)));
            battleContext.originalEnemyAlternates = Enumerable.ToList(
                Enumerable.Select(enemyData.m_curSub,
                    e => new MercenaryData(e.m_stMerSyncData)));

            // The onstage lists are built from m_curCast. Every entry is marked as a mercenary,
            // with actorID taken from the sync data's base id.
            battleContext.fightingOnstageList = Enumerable.ToList(
                Enumerable.Select(playerData.m_curCast, d => new BattleSelectionData
                {
                    isMercenary = true,
                    actorID = d.m_stMerSyncData.m_nBaseID,
                    data = new MercenaryData(d.m_stMerSyncData)
                }));
            battleContext.originalEnemyOnstageList = Enumerable.ToList(
                Enumerable.Select(enemyData.m_curCast, d => new BattleSelectionData
                {
                    isMercenary = true,
                    actorID = d.m_stMerSyncData.m_nBaseID,
                    data = new MercenaryData(d.m_stMerSyncData)
                }));

            // A replay starts with an empty drop table instead of null.
            battleContext.itemMonsterDroped = new Dictionary<int, Dictionary<int, DropItems>>();

            // The team code is 0 when m_uPlayerFlag0 equals the local player's guid and 1
            // otherwise. For example, if flag0 holds the enemy's guid, the code is 1.
            battleContext.realtimePvpTeamCode = (uint)(record.m_uPlayerFlag0 == playerData.m_uGuid ? 0 : 1);

            battleContext.SetBattleRandomSeed((int)record.m_uRandSeed);

            // The level id comes from global configuration, not from the record.
            battleContext.currentLevelID = GlobalConf.GetValue(CProto.CONSTANT.GLOBAL_CONFIG_PVP_LEVEL_ID);

            // The recorded action stream and the final result (winner, end reason, score change)
            // are loaded into the context.
            battleContext.ResetRealtimePvpReplayActions(record.m_stActions);
            battleContext.SetRealtimePvpReplayResult(record.m_uWiner, record.m_uEndReason, record.m_nScoreChg);

            // True only when m_uAiFight is exactly 1.
            battleContext.realtimePvpAiEnemy = record.m_uAiFight == 1;

            // Keeps the record's id so the replay context can be linked back to its record.
            battleContext.replayContextId = record.m_uId;

            battleContext.replay = true;

            return battleContext;
        }

        /// <summary>
        /// Creates a fresh context and lets its own Unpack fill it from the packed data;
        /// PackIntoData does the reverse.
        /// </summary>
        public static BattleContext UnpackFromData(CProto.Pack_BattleContext pack)
        {
            BattleContext context = new BattleContext();
            context.Unpack(pack);
            return context;
        }

        public static CProto.Pack_BattleContext PackIntoData(BattleContext context)
        {
            CProto.Pack_BattleContext pack = new CProto.Pack_BattleContext();
            context.Pack(pack);
            return pack;
        }
    }
}
