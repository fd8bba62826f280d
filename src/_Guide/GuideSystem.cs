/*
 * Tracks tutorial guide progress: each guide ID in the base table gets a finished flag and a step
 * counter, and step rows are indexed by guide and step. The constructor loads both tables and
 * subscribes to leadership and battle events, which Dispose removes; InitSystem then marks guides
 * the server reports finished and picks the guide in progress by following each base row's next
 * link from ID 1. A step is shown only when it is that guide's current step and ConditionSatisfied
 * passes. UpdateGuideFlag advances steps, and finishing marks flags locally and sends
 * CMD_GUIDE_UPDATE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.GameLogic.Data;
using UnityEngine;
using Assets.Core.DataManager;
using CProto;

namespace _Guide
{
    public class GuideSystem : IDisposable, IGuideSystem
    {
        /// <summary>
        /// Per-guide progress: step starts at 0 and names the step the player is on; isFinished is
        /// cleared only by Reset.
        /// </summary>
        private class GuideFlagStruct
        {
            public bool isFinished;
            public int step;

            public GuideFlagStruct()
            {
                Reset();
            }

            public void Reset()
            {
                isFinished = false;
                step = 0;
            }
        }

        /// <summary>
        /// One entry per base-table ID, built in ResetFlagDict; callers must pass base-table IDs,
        /// since several methods index this dictionary directly.
        /// </summary>
        private readonly Dictionary<int, GuideFlagStruct> _guideFlagDict = new Dictionary<int, GuideFlagStruct>();
        private readonly DataManager<GuideBaseData> _guideBaseData = new DataManager<GuideBaseData>();
        /// <summary>
        /// Guide ID to (step number to step row); only guides that have base data are indexed.
        /// </summary>
        private readonly Dictionary<int, Dictionary<int, GuideData>> _guideDataDict = new Dictionary<int, Dictionary<int, GuideData>>();
        /// <summary>
        /// Show flags written by SetChainingGuide and read only by ShouldShowGuideForChaining.
        /// </summary>
        private readonly Dictionary<int, bool> _chainingGuideDict = new Dictionary<int, bool>();

        /// <summary>
        /// Single pending request: AddGuideParam replaces it, ShowGuideInParams consumes it.
        /// </summary>
        private GuideParamInfo _finalParam;
        /// <summary>
        /// First enabled, unfinished guide on the next chain from ID 1, or 0 when none; set by
        /// ResetGuidingGuideId.
        /// </summary>
        private int _guidingGuideID;

        public GuideSystem()
        {
            _guideBaseData.Load("Data/GuideBaseData");
            DataManager<GuideData> guideData = new DataManager<GuideData>();
            guideData.Load("Data/GuideData");

            foreach (GuideData guide in guideData.Data.Values)
            {
                GuideBaseData baseData = GetGuideBaseData(guide.guideID);
                if (baseData != null)
                {
                    int id = guide.guideID;
                    if (!_guideDataDict.ContainsKey(id))
                    {
                        _guideDataDict[id] = new Dictionary<int, GuideData>();
                    }

                    // Add throws ArgumentException if two rows share both guide ID and step.
                    _guideDataDict[id].Add(guide.guideStep, guide);
                }
            }

            // Gives every base ID a fresh flag, so lookups by valid IDs always find an entry.
            ResetFlagDict();

            GameLayer.RoleSystem.leadershipUpgradeEvent += OnLeadershipLevelUp;
            GameLayer.BattleSystem.onLevelBattleFinished += OnLevelBattleFinished;
        }

        void IDisposable.Dispose()
        {
            // Flags are reset in place rather than removed, so lookups by valid IDs still work
            // afterwards.
            ResetFlagDict();

            GameLayer.RoleSystem.leadershipUpgradeEvent -= OnLeadershipLevelUp;
            GameLayer.BattleSystem.onLevelBattleFinished -= OnLevelBattleFinished;
        }
		
        public bool isGuideUIShowing
        {
            get { return UIManager.currentGuideUI && UIManager.currentGuideUI.isShowing; }
        }
		
        public bool willShowGuide
        {
            get { return _finalParam != null; }
        }

        public void InitSystem(RoleSyncData roleSyncData)
        {
            foreach (int finishedId in roleSyncData.m_stGuideData.m_rgFinishedGuides)
            {
                // Finished IDs without base data are skipped, since only base IDs have flag
                // entries.
                if (GetGuideBaseData(finishedId) != null)
                {
                    _guideFlagDict[finishedId].isFinished = true;
                }
            }

            // Recomputed after marking, so the guide in progress skips every finished one.
            ResetGuidingGuideId();
        }

        public bool IsGuideFinishedCompletely(int guideID)
        {
            GuideFlagStruct data;
            _guideFlagDict.TryGetValue(guideID, out data);
            // Unknown IDs count as not finished.
            return data != null && data.isFinished;
        }

        public bool IsCurrentGuideStep(int guideID, int step)
        {
            // ConditionSatisfied runs last, only for the guide in progress at exactly the given
            // step.
            return (!IsGuideFinishedCompletely(guideID)
                    && guideID == _guidingGuideID
                    && _guideFlagDict[guideID].step == step
                    && ConditionSatisfied(guideID));
        }

        public void DismissGuideStep(int guideID, int step)
        {
            if (isGuideUIShowing)
            {
                GuideData gData = UIManager.currentGuideUI.guidingData;
                // Only the exact guide and step on screen is dismissed; any other guide UI stays
                // up.
                if (gData.guideID == guideID && gData.guideStep == step)
                {
                    UIManager.currentGuideUI.Dismiss();
                }
            }
        }
        
        public void CancelGuideUI(int guideId = 0)
        {
            if (isGuideUIShowing)
            {
                // Zero is a wildcard that cancels any shown guide UI; otherwise only the guide in
                // progress is cancelled.
                if (guideId == 0 || guideId == _guidingGuideID)
                {
                    UIManager.currentGuideUI.Cancel();
                }
            }
        }
        
        public void ShowGuide(GuideParamInfo param)
        {
            ShowGuide(param.guideID, param.step, param.targetGo, param.onShowFinished, param.directingGo);
        }

        public void ShowGuide(int guideID, int step, GameObject targetGo, Action onShowFinished = null, GameObject directingGo = null)
        {
            // Null unless this is the current step and its conditions hold, so early or stale
            // requests show nothing.
            GuideData guideData = CheckAndGetGuideData(guideID, step);
            if (guideData != null)
            {
                ShowGuideUI(guideData, targetGo, onShowFinished, directingGo);
            }
        }

        public void AddGuideParam(GuideParamInfo param)
        {
            // A request failing the check now is dropped and leaves any earlier pending one in
            // place; a passing one replaces it.
            GuideData guideData = CheckAndGetGuideData(param.guideID, param.step);
            if (guideData != null)
            {
                _finalParam = param;
            }
        }

        public void AddGuideParam(int guideID, int step, GameObject targetGo, Action onShowFinished = null, GameObject directingGo = null)
        {
            AddGuideParam(new GuideParamInfo(guideID, step, targetGo, onShowFinished, directingGo));
        }

        public GuideParamInfo GetGuideParamShouldShow()
        {
            return _finalParam;
        }

        public void ShowGuideInParams()
        {
            if (_finalParam != null)
            {
                // ShowGuide checks the step again, as progress may have moved since AddGuideParam;
                // the slot is cleared even when nothing is shown.
                ShowGuide(_finalParam);
                _finalParam = null;
            }
        }

        public void UpdateGuideFlag(int guideID)
        {
            // Null when the guide is unknown or its current step has no row, and then nothing
            // changes.
            GuideData currentData = GetGuideDataForItsCurrentStep(guideID);

            if (currentData != null)
            {
                // Steps must be numbered consecutively from 0: a guide with rows 0, 1 and 2 at
                // step 2 moves to 3, finds no row and ends; with a gap at 1 it would end after
                // step 0.
                _guideFlagDict[guideID].step += 1;
                GuideData nextData = GetGuideDataForItsCurrentStep(guideID);

                if (nextData == null)
                {
                    GuideBaseData guideBaseData = GetGuideBaseData(guideID);
                    // autoFinish 1 also notifies the server, without finishing related guides;
                    // otherwise the guide is finished on this client only.
                    if (guideBaseData.autoFinish == 1)
                    {
                        FinishGuiding(guideID, false);
                    }
                    else
                    {
                        MarkLocalFinished(guideID);
                    }
                }
            }
        }

        public void ResetGuideStepsForCurrentBattleLevel()
        {
            var currentLevelId = GameLayer.BattleSystem.currentLevelID;
            foreach (GuideBaseData guideBaseData in guideBaseDataCollection)
            {
                // Rewinds only guides flagged to restart and tied to the level being fought;
                // ResetGuideStep leaves finished guides alone.
                if (guideBaseData.restartIfInterrupted == 1 && guideBaseData.levelID == currentLevelId)
                {
                    ResetGuideStep(guideBaseData.ID);
                }
            }
        }

        public void ResetGuideStep(int guideId)
        {
            if (_guideFlagDict.ContainsKey(guideId) && !IsGuideFinishedCompletely(guideId))
            {
                _guideFlagDict[guideId].step = 0;
            }
        }

        public bool ShouldShowGuideForChaining(int guideId)
        {
            // A missing entry reads as false.
            return _chainingGuideDict.ContainsKey(guideId) && _chainingGuideDict[guideId];
        }

        public void SetChainingGuide(int guideId, bool shouldShow)
        {
            _chainingGuideDict[guideId] = shouldShow;
        }

        public GuideBaseData GetGuideBaseData(int guideID)
        {
            return _guideBaseData.GetData(guideID) as GuideBaseData;
        }

        public IEnumerable<GuideBaseData> guideBaseDataCollection
        {
            get { return _guideBaseData.Data.Values; }
        }

        public IEnumerable<GuideData> guideDataCollection
        {
            // Flattens every step row of every guide; order follows dictionary enumeration, not
            // guide or step number.
            get { return _guideDataDict.Values.SelectMany(stepDict => stepDict.Values, (stepDict, data) => data); }
        }

        /// <summary>
        /// Null for an unknown guide or a step without a row.
        /// </summary>
        public GuideData GetGuideData(int guideId, int guideStep)
        {
            if (_guideDataDict.ContainsKey(guideId))
            {
                GuideData data;
                _guideDataDict[guideId].TryGetValue(guideStep, out data);
                return data;
            }

            return null;
        }

        public void FinishGuiding(int guideID, bool finishRelated = true, OnCmdComplete handler = null)
        {
            FinishGuiding(new[] {guideID}, finishRelated, handler);
        }

        public void FinishGuiding(IEnumerable<int> guideIds, bool finishRelated = true, OnCmdComplete handler = null)
        {
            // Created lazily, so nothing is sent when every ID is already finished.
            List<int> guidesToFinish = null;

            // Deferred: the filter runs during the loop, after earlier passes marked guides
            // finished. With IDs {3, 5}, guide 3 related to 5 and finishRelated true, 5 is marked
            // while handling 3 and then filtered out, so the command carries only 3. Every ID must
            // have a flag entry, as the indexer is used directly.
            IEnumerable<int> unFinishedGuideIds = guideIds.Where(guideId => !_guideFlagDict[guideId].isFinished);
            foreach (int guideId in unFinishedGuideIds)
            {
                if (guidesToFinish == null)
                {
                    guidesToFinish = new List<int>();
                }

                guidesToFinish.Add(guideId);
                MarkLocalFinished(guideId);
                
                if (finishRelated)
                {
                    GuideBaseData guideData = GetGuideBaseData(guideId);
                    // Related guides are marked only locally and are not put in the command; the
                    // server learns through m_bFinishRelated. Related IDs without a flag entry or
                    // already finished are skipped.
                    IEnumerable<int> relatedGuides = guideData.relatedGuide.Where(id => _guideFlagDict.ContainsKey(id) && !_guideFlagDict[id].isFinished);

                    foreach(var relatedGuideId in relatedGuides)
                    {
                        MarkLocalFinished(relatedGuideId);
                    }
                }
            }

            if (guidesToFinish != null && guidesToFinish.Count > 0)
            {
                var cmd = new CMD_GUIDE_UPDATECS
                {
                    Cmd = command.CMD_GUIDE_UPDATE,
                    m_bFinishRelated = (byte) (finishRelated ? 1 : 0),
                    m_rgGuideIDs_arraylen = (short) guidesToFinish.Count,
                    m_rgGuideIDs = guidesToFinish.ToArray()
                };

                // The response callback is empty; handler is passed on only when a command is
                // sent, so it is not called when nothing was newly finished.
                GameLayer.NetCmdSystem.ExcuteCmd(cmd, pack => { }, handler, 1f);
            }
        }

        /// <summary>
        /// Every enabled check must pass; each cond field equal to 1 switches one on. With merData
        /// given, mercenary checks test that mercenary; with null, any owned mercenary (for
        /// recruiting, any not owned) may satisfy them.
        /// </summary>
        public bool ConditionSatisfied(int guideID, MercenaryData merData = null)
        {
            // Replays never show guides.
            if (GameLayer.BattleSystem.battleContext != null && GameLayer.BattleSystem.battleContext.replay)
            {
                return false;
            }

            GuideBaseData baseData = GetGuideBaseData(guideID);

            // The ID must have base data, as baseData is read without a null check.
            if (baseData.isOn == 0)
            {
                return false;
            }

            if (baseData.condLevelClear == 1)
            {
                // Requires clearLevelID won; levelID, used by later checks, is a separate field.
                var clearLevel = GameLayer.MapSystem.GetDynamicMapLevel(baseData.clearLevelID);
                if (clearLevel == null || clearLevel.m_bAvail != (int) MapLevelStatus.MLS_WIN)
                {
                    return false;
                }
            }

            if (baseData.condLevelNotClear == 1)
            {
                DynamicMapLevelData level = GameLayer.MapSystem.GetDynamicMapLevel(baseData.levelID);
                // Requires levelID available but not yet won.
                if (level == null || level.m_bAvail != (int) MapLevelStatus.MLS_AVAIL)
                {
                    return false;
                }
            }

            // Fails only when no BattleController exists and the current level differs, so any
            // live BattleController passes.
            if (baseData.condInLevel == 1 && !BattleController.Instance &&
                GameLayer.BattleSystem.currentLevelID != baseData.levelID)
            {
                return false;
            }

            if (baseData.condLevelAtk == 1)
            {
                DynamicMapLevelData level = GameLayer.MapSystem.GetDynamicMapLevel(baseData.levelID);
                if (level != null)
                {
                    MapLevelData levelData = level.data;

                    // Elite subtype 5 fails only while unavailable, subtype 6 needs exactly
                    // available; mainline always passes; invasion needs a nonzero enemy GUID;
                    // other types pass.
                    switch (levelData.type)
                    {
                        case (int) MapLevelType.kEliteType:
                            if (levelData.subtype == 5)
                            {
                                if (level.m_bAvail == (int) MapLevelStatus.MLS_UNAVAIL)
                                {
                                    return false;
                                }
                            }
                            else if (levelData.subtype == 6)
                            {
                                if (level.m_bAvail != (int) MapLevelStatus.MLS_AVAIL)
                                {
                                    return false;
                                }
                            }

                            break;
                        case (int) MapLevelType.kMainlineType:
                            break;
                        case (int) MapLevelType.kInvasionType:
                            DynamicInvasionMapLevelData invadeLevelData = level as DynamicInvasionMapLevelData;
                            if (invadeLevelData.m_uEnemyGUID == 0)
                            {
                                return false;
                            }

                            break;
                    }
                }
                else
                {
                    return false;
                }
            }

            if (baseData.condQuest == 1)
            {
                // Needs questOverNum above 0 and, when questId is nonzero, that quest in state Ok.
                if (GameLayer.QuestSystem.questOverNum <= 0 ||
                    (baseData.questId != 0 && GameLayer.QuestSystem.GetQuestStat(baseData.questId) != (int) eQuest.Ok))
                {
                    return false;
                }
            }

            if (baseData.condBuild == 1)
            {
                // The building must still be at level 0 and upgradable.
                if (GameLayer.CampSystem.GetBuildingLevel(baseData.condBuildingID) != 0 ||
                    !GameLayer.CampSystem.BuildingUpgradable(baseData.condBuildingID))
                {
                    return false;
                }
            }

            if (baseData.condHardLevel == 1)
            {
                // Judged by the difficulty recorded on the first repeat level.
                var mainMapData = GameLayer.MapSystem.GetDynamicMapLevel(GameLayer.MapSystem.GetFirstRepeatLevel().ID)
                                    as DynamicMainMapLevelData;
                if (mainMapData == null || mainMapData.m_bDifficulty != (int) BattleDifficulty.BDFF_HARD)
                {
                    return false;
                }
            }

            if (baseData.condLeadership == 1)
            {
                var curLos = GameLayer.RoleSystem.leaderShip;
                // Bounds are exclusive: with limits 10 and 20, leadership 11 to 19 passes.
                if (curLos <= baseData.leadershipLowerLimit || curLos >= baseData.leadershipUpperLimit)
                {
                    return false;
                }
            }

            if (baseData.condEquip == 1 && !CheckMercenaryCondition(baseData, merData, CheckMercenaryEquip))
            {
                return false;
            }

            if (baseData.condRecruit == 1)
            {
                if (merData != null)
                {
                    if (!CheckMercenaryRecruit(baseData, merData.BaseData))
                    {
                        return false;
                    }
                }
                else
                {
                    // Recruit cost is tested against each mercenary not yet owned.
                    if (!GameLayer.MercenarySystem.GetNotOwnerMerList().Any(mer => CheckMercenaryRecruit(baseData, mer.merInfo)))
                    {
                        return false;
                    }
                }
            }

            if (baseData.condQuality == 1 && !CheckMercenaryCondition(baseData, merData, CheckMercenaryQuality))
            {
                return false;
            }

            if (baseData.condSkill == 1)
            {
                if (!GameLayer.RoleSystem.skillUpOpen || GameLayer.RoleSystem.skillPoint <= 0
                    || !CheckMercenaryCondition(baseData, merData, CheckMercenarySkill))
                {
                    return false;
                }
            }

            if (baseData.condMerUpgrade == 1)
            {
                if (!GameLayer.RoleSystem.expUseOpen || !CheckMercenaryCondition(baseData, merData, CheckMercenaryExpitem))
                {
                    return false;
                }
            }

            if (baseData.condItemType == 1)
            {
                var items = GameLayer.ItemSystem.GetItemListOfType(baseData.itemType, baseData.itemSubType);
                if (items.Count <= 0)
                {
                    return false;
                }
            }

            if (baseData.condHonor == 1 && !CheckMercenaryCondition(baseData, merData, CheckMercenaryHonor))
            {
                return false;
            }

            // Passes when buildingResCnt is at least alchemycost.
            if (baseData.condAlchemyFormula == 1 && GameLayer.RoleSystem.buildingResCnt < baseData.alchemycost)
            {
                return false;
            }

            // Passes when any known formula has three times its cost items in stock.
            if (baseData.condAlchemyCrystal == 1 &&
                !GameLayer.AlchemySystem.formula.Any(id => CheckAlchemyFormulaCondition(id)))
            {
                return false;
            }

            return true;
        }

        public bool CheckRuneEquipCondition(EquippingRune rune, GuideBaseData guideBaseData)
        {
            // Needs an unequipped slot, a rune ID matching condEquipID (0 matches any) and at
            // least one such rune in inventory.
            return !rune.equiped && (guideBaseData.condEquipID == 0 || guideBaseData.condEquipID == rune.data.ID) &&
                   GameLayer.ItemSystem.GetFirstItemObjByID(rune.data.ID) != null;
        }

        public bool CheckSkillCondition(SimpleSkillData skillData, MercenaryData mer)
        {
            return mer.SkillUpgradable(skillData);
        }

        public bool CheckAlchemyFormulaCondition(int alchemyFormulaId)
        {
            if (!GameLayer.AlchemySystem.formula.Contains(alchemyFormulaId))
            {
                return false;
            }

            AlchemyFormulaData formulaData = GameLayer.AlchemySystem.GetAlchemyFormulaDataById(alchemyFormulaId);
            // costItem and costNum are parallel arrays; each cost must be held three times over,
            // so a cost of 2 needs 6 in stock.
            for (int i = 0; i < formulaData.costItem.Length; i++)
            {
                int hasItemNum = GameLayer.ItemSystem.GetItemObjNum(formulaData.costItem[i]);
                if (hasItemNum < formulaData.costNum[i] * 3)
                {
                    return false;
                }
            }

            return true;
        }

        private void ShowGuideUI(GuideData guideData, GameObject targetGo, Action onShowFinished, GameObject directingGo)
        {
            UIManager.ShowGuideUI(guideData, targetGo, onShowFinished, directingGo);
        }

        private void MarkLocalFinished(int guideId)
        {
            // Local only, no command is sent; a guide UI showing this guide is cancelled first.
            if (isGuideUIShowing && UIManager.currentGuideUI.guidingData.guideID == guideId)
            {
                UIManager.currentGuideUI.Cancel();
            }

            _guideFlagDict[guideId].isFinished = true;
            ResetGuidingGuideId();
        }

        private void ResetGuidingGuideId()
        {
            // Follows next links from ID 1, skipping guides switched off or finished. Example: 1
            // finished, its next 2 switched off, 2's next 3 unfinished gives 3.
            int guideId = 1;
            GuideBaseData guideData = GetGuideBaseData(guideId);
            while (_guideFlagDict.ContainsKey(guideId) && guideData != null
                   && (guideData.isOn == 0 || _guideFlagDict[guideId].isFinished))
            {
                guideId = guideData.next;
                guideData = GetGuideBaseData(guideId);
            }

            // The walk ends outside the flag table, such as at ID 0, when no guide is left in
            // progress.
            _guidingGuideID = _guideFlagDict.ContainsKey(guideId) ? guideId : 0;
        }

        private GuideData GetGuideDataForItsCurrentStep(int guideID)
        {
            if (!_guideFlagDict.ContainsKey(guideID))
            {
                return null;
            }

            var currentStep = _guideFlagDict[guideID].step;
            return GetGuideData(guideID, currentStep);
        }

        private GuideData CheckAndGetGuideData(int guideID, int step)
        {
            return IsCurrentGuideStep(guideID, step) ? GetGuideDataForItsCurrentStep(guideID) : null;
        }

        private void ResetFlagDict()
        {
            // Existing entries are reset in place; only IDs new to the table get new objects.
            foreach (var id in _guideBaseData.Data.Values)
            {
                if (!_guideFlagDict.ContainsKey(id.ID))
                {
                    _guideFlagDict[id.ID] = new GuideFlagStruct();
                }
                else
                {
                    _guideFlagDict[id.ID].Reset();
                }
            }
        }

        private bool CheckMercenaryCondition(GuideBaseData baseData, MercenaryData merData, Func<GuideBaseData, MercenaryData, bool> checkFunc)
        {
            if (merData != null)
            {
                if (!checkFunc(baseData, merData))
                {
                    return false;
                }
            }
            else
            {
                // With no mercenary given, passes when any owned mercenary passes.
                if (!GameLayer.MercenarySystem.MercenaryDict.Values.Any(mer => checkFunc(baseData, mer)))
                {
                    return false;
                }
            }

            return true;
        }

        private bool CheckMercenaryEquip(GuideBaseData baseData, MercenaryData mer)
        {
            return CheckMercenaryLevel(baseData, mer) &&
                   mer.RuneList.Any(runeData => CheckRuneEquipCondition(runeData, baseData));
        }

        private bool CheckMercenaryQuality(GuideBaseData baseData, MercenaryData mer)
        {
            if (!CheckMercenaryLevel(baseData, mer))
            {
                return false;
            }

            // Quality data for the base ID and current quality gives the medal and coin amounts
            // required.
            var nextQuality = GameLayer.MercenarySystem.GetQualityData(mer.BaseId, mer.Quality);
            var itemNum = GameLayer.ItemSystem.GetItemObjNum(mer.BaseData.medal);
            return itemNum >= nextQuality.medalAmount && GameLayer.RoleSystem.coin >= nextQuality.coin;
        }

        private bool CheckMercenaryRecruit(GuideBaseData baseData, MercenaryBaseData merBaseData)
        {
            // baseData is not used: only medal count against medalQuantity and coin against
            // exchangeCoin are checked.
            var itemNum = GameLayer.ItemSystem.GetItemObjNum(merBaseData.medal);
            return itemNum >= merBaseData.medalQuantity &&
                   GameLayer.RoleSystem.coin >= merBaseData.exchangeCoin;
        }

        private bool CheckMercenarySkill(GuideBaseData baseData, MercenaryData mer)
        {
            return CheckMercenaryLevel(baseData, mer) &&
                   mer.SkillList.Any(skill => CheckSkillCondition(skill, mer));
        }

        private bool CheckMercenaryExpitem(GuideBaseData baseData, MercenaryData mer)
        {
            return CheckMercenaryLevel(baseData, mer) && mer.LevelUpgradable();
        }

        private bool CheckMercenaryHonor(GuideBaseData baseData, MercenaryData mer)
        {
            return CheckMercenaryLevel(baseData, mer) && mer.RunesFilled;
        }

        private bool CheckMercenaryLevel(GuideBaseData guideBaseData, MercenaryData mer)
        {
            // condMerLevel 0 accepts any level; otherwise bounds are exclusive, so limits 5 and 10
            // accept 6 to 9.
            return guideBaseData.condMerLevel == 0 ||
                   (mer.Level > guideBaseData.merLevelLowerLimit && mer.Level < guideBaseData.merLevelUpperLimit);
        }

        private void OnLeadershipLevelUp()
        {
            foreach (GuideBaseData baseData in guideBaseDataCollection)
            {
                // Once leadership reaches the upper limit the leadership check can never pass
                // again, so these guides and their related ones are finished and the server is
                // told.
                if (baseData.condLeadership == 1 && GameLayer.RoleSystem.leaderShip >= baseData.leadershipUpperLimit)
                {
                    FinishGuiding(baseData.ID);
                }
            }
        }

        private void OnLevelBattleFinished()
        {
            List<int> guidesToFinish = null;

            // Walks the next chain from the guide in progress, collecting enabled guides set to
            // finish on clearing the current level whose flagGuide is unfinished and that are
            // either their own flagGuide or have a flagGuide other than the guide in progress.
            int guideId = _guidingGuideID;
            GuideBaseData guideData = GetGuideBaseData(_guidingGuideID);
            while (_guideFlagDict.ContainsKey(guideId) && guideData != null)
            {
                if (guideData.isOn != 0 && guideData.finishWhenClearingLevel == 1
                    && guideData.levelID == GameLayer.BattleSystem.currentLevelID
                    && !IsGuideFinishedCompletely(guideData.flagGuide) && (guideId == guideData.flagGuide ||
                    guideData.flagGuide != _guidingGuideID))
                {
                    if (guidesToFinish == null)
                    {
                        guidesToFinish = new List<int>();
                    }

                    guidesToFinish.Add(guideId);
                }

                guideId = guideData.next;
                guideData = GetGuideBaseData(guideId);
            }

            // On hard difficulty guide 26 is added too when unfinished; FinishGuiding skips IDs
            // already finished.
            if (GameLayer.BattleSystem.difficulty == (int) BattleDifficulty.BDFF_HARD
                && !IsGuideFinishedCompletely(26))
            {
                if (guidesToFinish == null)
                {
                    guidesToFinish = new List<int>();
                }

                guidesToFinish.Add(26);
            }
            
            if (guidesToFinish != null && guidesToFinish.Count > 0)
            {
                FinishGuiding(guidesToFinish);
            }
        }
    }
}
