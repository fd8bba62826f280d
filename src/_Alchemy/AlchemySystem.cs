/*
 * Runs the client side of an alchemy feature and the casting of battle spells. The constructor
 * loads four config tables, and InitSystem must then bind the role's synced alchemy data before
 * any member that reads it. The request methods send a command and wait for the reply. On success
 * they copy the level, grid count and formula arrays from the reply into that shared data, then
 * call the caller's handler and raise the matching event. For battle, CanUseSpell and
 * CanSelectTarget gate a cast, and UseSpellAction then runs it through UseSpell, UseSpellDirectly
 * and UseSingleSpell, which fill a SkillPlayer channel with commands and play it. The player's
 * spell loadout is saved to per-role local config as a comma-separated ID string and loaded back
 * from it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CProto;
using System.Linq;
using Battle.Data;
using Assets.GameLogic.Data;
using Assets.Core.DataManager;
using SkillData = Assets.GameLogic.Data.SkillData;

namespace _Alchemy
{
    public class AlchemySystem : IAlchemySystem
    {
        /// <summary>
        /// Stays null until InitSystem assigns it, so gridNum, alchemyLv, formula, tmpFormula and
        /// every network reply handler throw if used before then. The reply handlers change this
        /// object in place rather than replacing it.
        /// </summary>
        private AlchemyData _alchemyData;
        /// <summary>
        /// Each table manager is loaded once in the constructor from its resource path and then
        /// looked up by ID through GetData.
        /// </summary>
        private DataManager<AlchemyFormulaData> _formulaDataMgr = new DataManager<AlchemyFormulaData>();
        private DataManager<AlchemyGridAddData> _gridDataMgr = new DataManager<AlchemyGridAddData>();
        private DataManager<AlchemyLevelData> _lvDataMgr = new DataManager<AlchemyLevelData>();
        private DataManager<SpellData> _spellDataMgr = new DataManager<SpellData>();
        /// <summary>
        /// Holds every SpellData row, copied once in the constructor in the order the table's
        /// dictionary returns them.
        /// </summary>
        private List<SpellData> _spellDataList = new List<SpellData>();
        /// <summary>
        /// Holds the remembered battle loadout. LoadBattleSpellData fills it from local config, and
        /// SaveSpellData fills it from the battle context's fighting list.
        /// </summary>
        private List<SpellData> _lastFightingSpellDataList = new List<SpellData>();
        /// <summary>
        /// Holds the player-side spells already cast in the current battle. A spell in here fails
        /// CanUseSpell until BattleStart clears the list.
        /// </summary>
        private List<SpellData> _usedSpellList = new List<SpellData>();
        /// <summary>
        /// Holds the results of the last successful formula investigation. Each success replaces
        /// the whole list.
        /// </summary>
        private List<FormulaDevelopData> _curFormulaDevelopList = new List<FormulaDevelopData>();
        /// <summary>
        /// Points at the cache list of the UseSpellDirectly call in progress. It is reset to null
        /// once that call has found at least one target.
        /// </summary>
        private List<SpellCache> _curSpellCacheList = null;
        /// <summary>
        /// A single actor object that every SkillContext uses as its User. CanUseSpell copies the
        /// real caster into it while its init flag is false, and SaveSpellData clears that flag so
        /// the next battle copies the caster again.
        /// </summary>
        private ActorController _caster = new ActorController();

        public AlchemySystem()
        {
            _spellDataMgr.Load("Data/SpellData");
            _formulaDataMgr.Load("Data/AlchemyFormulaData");
            _gridDataMgr.Load("Data/AlchemyGridAddData");
            _lvDataMgr.Load("Data/AlchemyLevelData");
            // Gives one more than the number of grid table rows. For example, a table with 4 rows
            // gives a maximum of 5.
            gridNumMax = _gridDataMgr.Data.Values.Count + 1;
            foreach (SpellData spell in _spellDataMgr.Data.Values)
            {
                // Adds through the public property, which returns the same list object as
                // _spellDataList.
                spellDataList.Add(spell);
            }
        }

        #region Public Properties

        /// <summary>
        /// Raised one frame after a successful formula investigation, and never on failure.
        /// </summary>
        public Action OnFormulaInvestigateResult { get; set; }
        /// <summary>
        /// The bool argument is the showOneGrid flag passed to FireAlchemyGridChangeEvent.
        /// </summary>
        public Action<bool> OnFormulaGridChangeEvent { get; set; }
        public Action OnAlchemyUpdradeEvent { get; set; }

        public int gridNum
        {
            get { return _alchemyData.m_nGridNum; }
        }

        public int gridNumMax { get; set; }

        public int alchemyLv
        {
            get { return _alchemyData.m_nLV; }
        }

        public int[] formula
        {
            get { return _alchemyData.m_nFormula; }
        }

        /// <summary>
        /// Gives the extra formula slot. ObtainAllFormulaByCurrentLevel treats 0 as an empty slot.
        /// </summary>
        public int tmpFormula
        {
            get { return _alchemyData.m_nFormulaAdded; }
        }

        public List<FormulaDevelopData> curFormulaDevelopList
        {
            get { return _curFormulaDevelopList; }
        }

        /// <summary>
        /// Builds a new list on every read, so changes to the returned list do not reach the table.
        /// </summary>
        public List<AlchemyLevelData> alchemyLevelList
        {
            get { return _lvDataMgr.Data.Values.ToList(); }
        }

        /// <summary>
        /// Holds the spell that UseSpellAction casts and that CanSelectTarget checks targets
        /// against.
        /// </summary>
        public SpellData currentUseSpell { get; set; }

        /// <summary>
        /// Set by UseSpellAction and read by UseSpell as the primary target of the cast.
        /// </summary>
        public ActorController target { get; set; }

        public List<SpellData> spellDataList
        {
            get { return _spellDataList; }
        }

        public List<SpellData> lastFightingSpellDataList
        {
            get { return _lastFightingSpellDataList; }
        }

        public List<SpellData> usedSpellList
        {
            get { return _usedSpellList; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Binds the synced data first and then loads the saved loadout from local config for this
        /// role.
        /// </summary>
        public void InitSystem(RoleSyncData data)
        {
            _alchemyData = data.m_stAlchemyInfo;
            LoadBattleSpellData();
        }

        #region Alchemy

        /// <summary>
        /// Raises the local level by exactly one only when m_bResult is 1. The handler and the
        /// upgrade event both run after every reply, whether it succeeded or not.
        /// </summary>
        public void UpgradeAlchemy(Action<bool> handler)
        {
            CMD_ALCHEMY_LEVEL_UPCS cs = new CMD_ALCHEMY_LEVEL_UPCS();
            cs.Cmd = command.CMD_ALCHEMY_LEVEL_UP;
            GameLayer.NetCmdSystem.ExcuteCmd(cs, (PackSC packSc) =>
            {
                CMD_ALCHEMY_LEVEL_UPSC sc = packSc.scCMD_ALCHEMY_LEVEL_UP;
                bool suc = sc.m_bResult == 1;
                if (suc)
                {
                    _alchemyData.m_nLV++;
                }
                handler(suc);
                FireAlchemyUpgradeEvent();
            });
        }

        private void FireAlchemyUpgradeEvent()
        {
            if (OnAlchemyUpdradeEvent != null)
            {
                OnAlchemyUpdradeEvent();
            }
        }

        #endregion

        #region Formula

        /// <summary>
        /// On success, replaces the develop results and all three formula fields with the server's
        /// values and finishes guide step 30. The handler runs immediately with the result.
        /// </summary>
        public void InvestigateAlchemyFormula(int investigateNum, Action<bool> handler)
        {
            CMD_ALCHEMY_FORMULA_DEVELOPCS cs = new CMD_ALCHEMY_FORMULA_DEVELOPCS();
            cs.Cmd = command.CMD_ALCHEMY_FORMULA_DEVELOP;
            cs.m_nDevelopNum = investigateNum;
            GameLayer.NetCmdSystem.ExcuteCmd(cs, (PackSC packSc) =>
            {
                CMD_ALCHEMY_FORMULA_DEVELOPSC sc = packSc.scCMD_ALCHEMY_FORMULA_DEVELOP;
                bool suc = sc.m_bResult == 1;
                if (suc)
                {
                    _curFormulaDevelopList.Clear();
                    _curFormulaDevelopList.AddRange(sc.m_stDevelopResult);
                    _alchemyData.m_nFormula_arraylen = sc.m_nFormula_arraylen;
                    _alchemyData.m_nFormula = sc.m_nFormula;
                    _alchemyData.m_nFormulaAdded = sc.m_nFormulaAdded;

                    GameLayer.GuideSystem.FinishGuiding(30, true);
                }
                handler(suc);
                // Listeners of OnFormulaInvestigateResult run one frame after the handler, and
                // only when the investigation succeeded.
                BootScript.Instance.DelayActionForFrames(() =>
                {
                    if (suc && OnFormulaInvestigateResult != null)
                    {
                        OnFormulaInvestigateResult();
                    }
                }, 1);
            });
        }

        /// <summary>
        /// The reward item and count from the reply reach the handler even on failure. When
        /// fireEvent is true, the grid change event fires after every reply, always with
        /// showOneGrid false. Passing false leaves it out.
        /// </summary>
        public void DecomposeAlchemyFormula(int formulaId, Action<bool, int, int> handler, bool fireEvent = true)
        {
            CMD_ALCHEMY_FORMULA_DECOMPOSECS cs = new CMD_ALCHEMY_FORMULA_DECOMPOSECS();
            cs.Cmd = command.CMD_ALCHEMY_FORMULA_DECOMPOSE;
            cs.m_nFormulaID = formulaId;
            GameLayer.NetCmdSystem.ExcuteCmd(cs, (PackSC packSc) =>
            {
                CMD_ALCHEMY_FORMULA_DECOMPOSESC sc = packSc.scCMD_ALCHEMY_FORMULA_DECOMPOSE;
                bool suc = sc.m_bResult == 1;
                if (suc)
                {
                    _alchemyData.m_nFormula_arraylen = sc.m_nFormula_arraylen;
                    _alchemyData.m_nFormula = sc.m_nFormula;
                    _alchemyData.m_nFormulaAdded = sc.m_nFormulaAdded;
                }
                handler(suc, sc.m_bRewardItem, sc.m_bRewardNum);
                if (fireEvent)
                {
                    FireAlchemyGridChangeEvent();
                }
            });
        }

        #endregion

        #region Spell

        /// <summary>
        /// Passes the raw reply to the handler without changing any local state. Guide step 31 is
        /// finished after the handler returns, whatever the result was.
        /// </summary>
        public void InvestigateAlchemySpell(int formulaId, int investigateNum, Action<CMD_ALCHEMY_SCROLL_DEVELOPSC> handler)
        {
            CMD_ALCHEMY_SCROLL_DEVELOPCS cs = new CMD_ALCHEMY_SCROLL_DEVELOPCS();
            cs.Cmd = command.CMD_ALCHEMY_SCROLL_DEVELOP;
            cs.m_nFormulaID = formulaId;
            cs.m_nFormulaNum = investigateNum;
            GameLayer.NetCmdSystem.ExcuteCmd(cs, (PackSC packSc) =>
            {
                CMD_ALCHEMY_SCROLL_DEVELOPSC sc = packSc.scCMD_ALCHEMY_SCROLL_DEVELOP;
                handler(sc);

                GameLayer.GuideSystem.FinishGuiding(31, true);
            });
        }

        #endregion

        #region Grid

        /// <summary>
        /// On success, copies the new grid count and all three formula fields from the reply. No
        /// event is raised here.
        /// </summary>
        public void UpgradeAlchemyGrid(Action<bool> handler)
        {
            CMD_ALCHEMY_GRID_ADDCS cs = new CMD_ALCHEMY_GRID_ADDCS();
            cs.Cmd = command.CMD_ALCHEMY_GRID_ADD;
            GameLayer.NetCmdSystem.ExcuteCmd(cs, (PackSC packSc) =>
            {
                CMD_ALCHEMY_GRID_ADDSC sc = packSc.scCMD_ALCHEMY_GRID_ADD;
                bool suc = sc.m_bResult == 1;
                if (suc)
                {
                    _alchemyData.m_nGridNum = sc.m_nGridNum;
                    _alchemyData.m_nFormula_arraylen = sc.m_nFormula_arraylen;
                    _alchemyData.m_nFormula = sc.m_nFormula;
                    _alchemyData.m_nFormulaAdded = sc.m_nFormulaAdded;
                }
                handler(suc);
            });
        }

        #endregion

        #region Data

        public AlchemyFormulaData GetAlchemyFormulaDataById(int id)
        {
            // The as cast gives null when the object GetData returns is not of this type. The two
            // lookups below behave the same way.
            return _formulaDataMgr.GetData(id) as AlchemyFormulaData;
        }

        public AlchemyGridAddData GetAlchemyGridDataById(int id)
        {
            return _gridDataMgr.GetData(id) as AlchemyGridAddData;
        }

        public AlchemyLevelData GetAlchemyLevelDataByLv(int level)
        {
            return _lvDataMgr.GetData(level) as AlchemyLevelData;
        }

        private void FireAlchemyGridChangeEvent(bool showOneGrid = false)
        {
            if (OnFormulaGridChangeEvent != null)
            {
                OnFormulaGridChangeEvent(showOneGrid);
            }
        }

        /// <summary>
        /// Public entry point that lets other code raise the grid change event.
        /// </summary>
        public void FireFormulaGridChangeEvent(bool showOneGrid = false)
        {
            FireAlchemyGridChangeEvent(showOneGrid);
        }

        /// <summary>
        /// Returns true only when every formula with a quality at or below the current level's
        /// highQuailty is held, either in formula or in the tmpFormula slot, and the current level
        /// is not the highest level ID.
        /// </summary>
        public bool ObtainAllFormulaByCurrentLevel()
        {
            // Expects a level row to exist for alchemyLv.
            int quality = GetAlchemyLevelDataByLv(alchemyLv).highQuailty;
            List<AlchemyFormulaData> formulaList = _formulaDataMgr.Data.Values.ToList().FindAll(data =>
            { return data.quality <= quality; });
            int allNum = formula.Length;
            // A non-zero tmpFormula counts as one more held formula. For example, 4 entries in
            // formula plus a temp formula gives 5.
            if (tmpFormula != 0)
            {
                allNum++;
            }
            // Quick rejection by count. Passing this check is not enough, because the loop below
            // still requires every eligible ID to be present.
            if (allNum < formulaList.Count)
            {
                return false;
            }
            foreach (AlchemyFormulaData data in formulaList)
            {
                int id = data.ID;
                if (formula.Contains(id))
                {
                    continue;
                }
                else if (tmpFormula == id)
                {
                    continue;
                }
                else
                {
                    return false;
                }
            }
            // At the highest level ID in the level table, the method returns false even when every
            // eligible formula is held.
            if (alchemyLv == _lvDataMgr.Data.Values.Max(data => data.ID))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Matches quality exactly, unlike ObtainAllFormulaByCurrentLevel, which matches quality at
        /// or below a bound.
        /// </summary>
        public List<AlchemyFormulaData> GetAllFormulaDataByQuality(int quality)
        {
            List<AlchemyFormulaData> list = new List<AlchemyFormulaData>();
            foreach (AlchemyFormulaData data in _formulaDataMgr.Data.Values)
            {
                if (data.quality == quality)
                {
                    list.Add(data);
                }
            }
            return list;
        }

        public SpellData GetSpellDataById(int id)
        {
            return _spellDataMgr.GetData(id) as SpellData;
        }

        /// <summary>
        /// Clears _caster.init, copies the battle's fighting spell list into the remembered
        /// loadout, and stores the IDs under the role key "battleSpell". For example, spells 4, 7
        /// and 9 are stored as "4,7,9".
        /// </summary>
        public void SaveSpellData()
        {
            _caster.init = false;
            string str = string.Empty;
            List<SpellData> tmpList = GameLayer.BattleSystem.battleContext.fightingSpellDataList;
            // Skips the copy when both names refer to the same list object, because Clear would
            // empty the source before AddRange could read it.
            if (_lastFightingSpellDataList != tmpList)
            {
                _lastFightingSpellDataList.Clear();
                _lastFightingSpellDataList.AddRange(tmpList);
            }
            _lastFightingSpellDataList.ForEach(data =>
            {
                // Adds a comma before every ID except the first, so the string has no leading or
                // trailing separator.
                str += (str.Length == 0 ? string.Empty : ",") + data.ID;
            });
            LocalConfig.SetStringForRole("battleSpell", str);
        }

        /// <summary>
        /// Yields the spell rows for IDs 4, 6, 7, 8 and 9 lazily, one lookup per item as it is
        /// enumerated.
        /// </summary>
        private IEnumerable<SpellData> testSpellFormationData
        {
            get
            {
                yield return GetSpellDataById(4);
                yield return GetSpellDataById(6);
                yield return GetSpellDataById(7);
                yield return GetSpellDataById(8);
                yield return GetSpellDataById(9);
            }
        }

        /// <summary>
        /// Rebuilds the loadout from the saved string. Parts that fail int.TryParse or have no
        /// matching spell row are dropped silently. For example, "4,x,4" gives spell 4 twice and
        /// nothing for "x".
        /// </summary>
        private void LoadBattleSpellData()
        {
            _lastFightingSpellDataList.Clear();
            string str = LocalConfig.GetStringForRole("battleSpell", string.Empty);
            if (!string.IsNullOrEmpty(str))
            {
                string[] strs = str.Split(',');
                foreach (string strSpellId in strs)
                {
                    int spellId = 0;
                    if (int.TryParse(strSpellId, out spellId))
                    {
                        SpellData data = GetSpellDataById(spellId);
                        if (data != null)
                        {
                            _lastFightingSpellDataList.Add(data);
                        }
                    }
                }
            }
        }

        #endregion

        #region Spell

        /// <summary>
        /// A player-side caster, or a null caster, needs the spell in the fighting list and not yet
        /// used in this battle. An enemy caster needs it in enemySpellDatas. Then any living member
        /// of the caster's own team that passes the buff check in conParam makes the spell usable.
        /// If none passes, the spell is usable only when condition is 0.
        /// </summary>
        public bool CanUseSpell(ActorController caster, int spellId, List<ActorController> listTarget = null)
        {
            if (!_caster.init)
            {
                _caster.ResetForSpell(caster);
            }
            // Resets the team on every call, because one shared _caster serves both sides.
            _caster.SetTeam(caster.actorTeam);
            SpellData spell = null;
            if (caster == null || caster.IsPlayerTeam)
            {
                spell = GameLayer.BattleSystem.battleContext.fightingSpellDataList.Find(data => { return data.ID == spellId; });
                if (spell == null || usedSpellList.Contains(spell))
                {
                    return false;
                }
            }
            else
            {
                SpellData[] spells = GameLayer.BattleSystem.battleContext.enemySpellDatas;
                if (spells != null)
                {
                    spell = spells.FirstOrDefault(data => data.ID == spellId);
                }
                if (spell == null)
                {
                    return false;
                }
            }
            SkillData skillData = GameLayer.SkillSystem.GetSkillDataByID(spell.skillId);
            // Scans the caster's own team, not the opposing one. The first item of conParam
            // chooses whether the buff must be present or absent.
            List<ActorController> list = caster.IsPlayerTeam ? BattleController.Instance.PlayerTeam : BattleController.Instance.EnemyTeam;
            bool exist = false;
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].IsDead)
                {
                    continue;
                }
                if (CheckSpellTargetCondition(list[i], 1, skillData.conParam))
                {
                    exist = true;
                    // With a listTarget, every match is collected. Without one, the scan stops at
                    // the first match.
                    if (listTarget != null)
                    {
                        listTarget.Add(list[i]);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (exist)
            {
                return true;
            }
            if (skillData.condition == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// targetCon codes: 0 passes a living target, 1 checks a buff, 2 checks the HP ratio, 3
        /// passes a dead target, and 4 always passes. Any other code fails. For 1 and 2, param[0]
        /// == 0 selects the first form: buff param[1] present, or HP at or below param[1].
        /// </summary>
        private bool CheckSpellTargetCondition(ActorController target, int targetCon, int[] param)
        {
            if (targetCon == 0)
            {
                if (!target.IsDead)
                {
                    return true;
                }
            }
            else if (targetCon == 1)
            {
                bool isAllow = 0 == param[0];
                if ((isAllow && target.battleAtt.CheckBuffStatus(param[1]))
                    || (!isAllow && !target.battleAtt.CheckBuffStatus(param[1])))
                {
                    return true;
                }
            }
            else if (targetCon == 2)
            {
                bool isAllow = 0 == param[0];
                // Expresses the HP ratio in hundredths of a percent. For example, HP 300 out of
                // MaxHP 1200 gives 2500, which passes the parameters {0, 3000} and fails {1,
                // 3000}.
                int tmpParam = (int)(target.battleAtt.HP / target.battleAtt.MaxHP * 10000.0f);
                if ((isAllow && tmpParam <= param[1])
                    || (!isAllow && tmpParam >= param[1]))
                {
                    return true;
                }
            }
            else if (targetCon == 3)
            {
                if (target.IsDead)
                {
                    return true;
                }
            }
            else if (targetCon == 4)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Requires a current spell that CanUseSpell accepts. Target types 1 and 3 need a target on
        /// another team, and types 0, 2 and 6 need a target on the caster's team. Other types skip
        /// the team check. Last, the target must pass the skill's selectCon.
        /// </summary>
        public bool CanSelectTarget(ActorController caster, ActorController target)
        {
            SpellData spell = currentUseSpell;
            if (spell == null)
            {
                return false;
            }
            if (!CanUseSpell(caster, spell.ID))
            {
                return false;
            }           
            SkillData skillData = GameLayer.SkillSystem.GetSkillDataByID(spell.skillId);
            ActorController.Team casterTeam = caster.actorTeam;
            if (skillData.targetType == 1 || skillData.targetType == 3)
            {
                if (casterTeam == target.actorTeam)
                {
                    return false;
                }
            }
            else if (skillData.targetType == 2 || skillData.targetType == 0)
            {
                if (casterTeam != target.actorTeam)
                {
                    return false;
                }
            }
			else if(skillData.targetType == 6)
            {
                if (casterTeam != target.actorTeam)
                {
                    return false;
                }
            }
            if (!CheckSpellTargetCondition(target, skillData.selectCon, skillData.selectConParam))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Casts the current spell on the target property through UseSpellDirectly with triggers
        /// enabled.
        /// </summary>
        private bool UseSpell(ActorController caster, SpellData spellData, SkillPlayer.Channel playChannel)
        {
            if (spellData == null)
            {
                return false;
            }
            bool result = UseSpellDirectly(caster, target, spellData, playChannel, true);
            return result;
        }

        /// <summary>
        /// Target types 0, 1, 4 and 6 hit only the given target, and only if it passes tarCon. Type
        /// 7 selects no one, so it returns false. Every other type collects matching actors from a
        /// whole team. When no actor qualifies, nothing is played and the result is false.
        /// Otherwise the cached casts are run, one Spell command is added to the channel, and the
        /// result is true.
        /// </summary>
        private bool UseSpellDirectly(ActorController caster, ActorController target, SpellData spellData, SkillPlayer.Channel playChannel, bool checkTrigger)
        {
            List<SpellCache> caches = new List<SpellCache>();
            _curSpellCacheList = caches;
            SpellTriggerInfo info = new SpellTriggerInfo();
            List<ActorController> acts = new List<ActorController>();
            float dmg = 0.0f;
            SkillData skillData = GameLayer.SkillSystem.GetSkillDataByID(spellData.skillId);

            if (skillData.targetType == 0 || skillData.targetType == 1 || skillData.targetType == 4 || skillData.targetType == 6)
            {
                if (CheckSpellTargetCondition(target, skillData.tarCon, skillData.tarConParam))
                {
                    acts.Add(target);
                    dmg += UseSingleSpell(caster, target, spellData, info, playChannel, checkTrigger);
                }
            }
            else if (skillData.targetType == 7)
            {
                //Nothing to do...
            }
            else
            {
                List<ActorController> tmpList = caster.IsPlayerTeam ? BattleController.Instance.PlayerTeam : BattleController.Instance.EnemyTeam;
                // Types 3 and 8 use the team opposing the caster. The other group types use the
                // caster's own side.
                if (skillData.targetType == 3 || skillData.targetType == 8)
                {
                    tmpList = caster.IsPlayerTeam ? BattleController.Instance.EnemyTeam : BattleController.Instance.PlayerTeam;
                }
                for (int i = 0; i < tmpList.Count; ++i)
                {
                    if (CheckSpellTargetCondition(tmpList[i], skillData.tarCon, skillData.tarConParam))
                    {
                        acts.Add(tmpList[i]);
                    }
                }

                // Type 8 keeps only one of its matches, chosen at random.
                if (skillData.targetType == 8 && acts.Count > 1)
                {
                    int index = BattleRandom.Range(0, acts.Count);
                    ActorController selectTarget = acts[index];
                    acts.Clear();
                    acts.Add(selectTarget);
                }
                // Extra effects are allowed only on the last target, so ExcuteEffectEx runs them
                // once per group cast. The single-target branch keeps the constructor's default of
                // true.
                info.excuteEffectEx = false;
                for (int i = 0; i < acts.Count; ++i)
                {
                    if (i == acts.Count - 1)
                    {
                        info.excuteEffectEx = true;
                    }
                    dmg += UseSingleSpell(caster, acts[i], spellData, info, playChannel, checkTrigger);
                }
            }
            if (acts.Count == 0)
            {
                return false;
            }
            _curSpellCacheList = null;
            // Runs each cached cast on a new channel of its own. When that cast succeeds and a
            // parent channel exists, the new channel is bound to the parent's End phase.
            for (int i = 0; i < caches.Count; ++i)
            {
                SkillPlayer tmpPlayer = GameLayer.SkillSystem.CurBattle.skillPlayer;
                SkillPlayer.Channel channel = tmpPlayer.CreateChannel();
                SpellCache cache = caches[i];
				if (UseSpellDirectly(caster, cache.Target, cache.Spell, channel, cache.CheckTrigger) && playChannel != null)
				{
					playChannel.BindChannel(channel, SkillPlayer.Phase.End);
				}
            }

            // The command's targets are slot indices, with player actors at 0 plus index and
            // enemies at 3 plus index. For example, the enemy at index 1 becomes 4. The primary
            // target is inserted first.
            if (playChannel != null)
            {
                SkillPlayer.Command cmd = new SkillPlayer.Command();
                cmd.type = SkillPlayer.CommandType.Spell;
                cmd.actorID = 0;
                cmd.teamID = (byte)caster.actorTeam;
                cmd.number = spellData.ID;
                foreach (ActorController act in acts)
                {
                    int index = (int)(act.actorTeam == ActorController.Team.Player ? 0 : 3);
                    index += act.index;
                    if (act == target)
                    {
                        cmd.targets.Insert(0, index);
                    }
                    else
                    {
                        cmd.targets.Add(index);
                    }
                }
                playChannel.AddCommand(cmd);
            }
            return true;
        }

        /// <summary>
        /// Uses _caster as User at skill level 1. Runs the pre-effect when its condition holds. A
        /// target on another team can dodge. A dodge adds a Miss command and returns 0. A hit runs
        /// the effect list, the extra effects, the damage and buff bookkeeping, the death handling
        /// and the triggers, then returns the context's total damage.
        /// </summary>
        private float UseSingleSpell(ActorController caster, ActorController target, SpellData spell, SpellTriggerInfo triggerInfo, SkillPlayer.Channel playChannel, bool checkTrigger)
        {
            SkillContext context = new SkillContext();
            context.SkillID = spell.ID;
            context.SkillLvl = 1;
            context.User = _caster;
            context.Target = target;
            context.PlayChannel = playChannel;
            List<ActorController> extarget = new List<ActorController>();
            List<ActorController> atkList = new List<ActorController>();
            // Records whether the target was already dead, so that only a death caused by this
            // spell sets FightCt.Dead.
            bool isDead = target.IsDead;
            SkillData skillData = GameLayer.SkillSystem.GetSkillDataByID(spell.skillId);
            if (skillData.preEffect != 0 && CheckSpellTargetCondition(target, skillData.preCon, skillData.preParam))
            {
                ExcEffect(context, skillData.preEffect, target, extarget);
            }

            if (target.actorTeam != caster.actorTeam && CheckDodge(context, target))
            {
                target.battleAtt.FightCt.Dodge = true;
                context.Miss = true;
                SkillPlayer.Command miss = _Skill.SkillSystem.CreateSkillPlayerDmgCommand(context, SkillPlayer.CommandType.Miss, 0, target);
                context.PlayChannel.AddCommand(miss);
                // hitted is set only by an earlier target of the same cast that was hit. A dodge
                // therefore still applies the extra effects once some other target was hit.
                if (triggerInfo.hitted)
                {
                    // ExcuteEffectEx adds the chosen extra targets to its first list, so atkList
                    // ends up holding them. The loop below then triggers the death skills of any
                    // that died.
                    ExcuteEffectEx(context, spell, atkList, extarget, triggerInfo);
                    for (int i = 0; i < atkList.Count; ++i)
                    {
                        if (atkList[i].IsDead)
                        {
                            GameLayer.SkillSystem.TriggerDeadSkill(atkList[i], false);
                        }
                    }
                }
                if (checkTrigger)
                {
                    CheckSpellTrigger(spell, context, triggerInfo);
                }
                // triggerInfo is shared by every target of one cast, so the after-effect fires at
                // most once per cast.
                if (!triggerInfo.afterTriggered)
                {
                    CheckAfterEffect(context, spell, extarget, triggerInfo);
                }
                return 0;
            }
            else
            {
                triggerInfo.hitted = true;
                // The effect array ends at its first zero entry.
                for (int i = 0; i < skillData.effect.Length; ++i)
                {
                    if (skillData.effect[i] == 0)
                    {
                        break;
                    }
                    ExcEffect(context, skillData.effect[i], target, extarget);
                }
                ExcuteEffectEx(context, spell, atkList, extarget, triggerInfo);
                target.AIData.AddDmg((int)context.TotalDmg);
                target.TriggerBuffManager((int)_BuffTrigger.TRIGGER_ON_RECEIVE);
                if (target.IsDead && !isDead)
                {
                    target.battleAtt.FightCt.Dead = true;
                }
				for (int i = 0; i < atkList.Count; ++i)
                {
                    if (atkList[i].IsDead)
                    {
                        GameLayer.SkillSystem.TriggerDeadSkill(atkList[i], false);
                    }
                }
                if (checkTrigger)
                {
                    CheckSpellTrigger(spell, context, triggerInfo);
                }
                if (!triggerInfo.afterTriggered)
                {
                    CheckAfterEffect(context, spell, extarget, triggerInfo);
                }
            }
            return context.TotalDmg;
        }

        /// <summary>
        /// Always returns false when the skill type is 1 or 2 and the target has anti-damage of
        /// that type. Otherwise it crits when the roll is below the caster's CriHit plus temporary
        /// attribute 8. For example, 0.15 plus 0.05 makes a roll of 0.18 crit.
        /// </summary>
        protected bool CheckCritical(SkillContext context, ActorController caster)
        {
            SpellData data = GetSpellDataById(context.SkillID);
            SkillData skillData = GameLayer.SkillSystem.GetSkillDataByID(data.skillId);
            if (skillData.skillType == 1 && context.Target.battleAtt.CheckAntiDmg(1)
                || skillData.skillType == 2 && context.Target.battleAtt.CheckAntiDmg(2))
            {
                return false;
            }
            float CriHit = 0f;
            if (context != null)
            {
                CriHit = context.getTmpAttr(8);
            }
            float val = BattleRandom.value;
            return val < (caster.battleAtt.CriHit + CriHit);
        }

        /// <summary>
        /// Applies only to use type 0 with a non-zero afterEffect. afterCon chooses the check: 1
        /// tests the target's buff and 3 its HP, 2 and 7 test the user's buff, and 4 and 6 test the
        /// user's HP. 5 reads an event code from afterConParam[0]. Any other afterCon value leaves
        /// the after-effect off.
        /// </summary>
        private void CheckAfterEffect(SkillContext context, SpellData spell, List<ActorController> atkList, SpellTriggerInfo triggerInfo)
        {
            SkillData skillData = GameLayer.SkillSystem.GetSkillDataByID(spell.skillId);
            if (skillData.useType != 0)
            {
                return;
            }
            if (skillData.afterEffect == 0)
            {
                return;
            }
            bool isExc = false;
            if (skillData.afterCon == 1)
            {
                isExc = this.CheckSpellTargetCondition(context.Target, 1, skillData.afterConParam);
            }
            else if (skillData.afterCon == 2 || skillData.afterCon == 7)
            {
                isExc = this.CheckSpellTargetCondition(context.User, 1, skillData.afterConParam);
            }
            else if (skillData.afterCon == 3)
            {
                isExc = this.CheckSpellTargetCondition(context.Target, 2, skillData.afterConParam);
            }
            else if (skillData.afterCon == 4 || skillData.afterCon == 6)
            {
                isExc = this.CheckSpellTargetCondition(context.User, 2, skillData.afterConParam);
            }
            else if (skillData.afterCon == 5)
            {
                // Event codes: 1 means the target died, 3 means a critical hit and 5 means a miss.
                // Other codes leave the after-effect off.
                if (skillData.afterConParam[0] == 1 && context.Target.IsDead)
                {
                    isExc = true;
                }
                else if (skillData.afterConParam[0] == 3 && context.CriticalHit)
                {
                    isExc = true;
                }
                else if (skillData.afterConParam[0] == 5 && context.Miss)
                {
                    isExc = true;
                }
            }
            if (!isExc)
            {
                return;
            }

            SkillEffectData effData = GameLayer.SkillSystem.skillEffDataMgr.GetData(skillData.afterEffect) as SkillEffectData;
            if (effData == null)
            {
                return;
            }
            List<ActorController> tmpList = new List<ActorController>();
            // afterTar codes: 1 selects the user's target team, 2 the user's own team, 4 the own
            // team without the user, 3 the user alone and 0 the context target. Any other code
            // selects no one, yet afterTriggered is still set below.
            if (skillData.afterTar == 1 || skillData.afterTar == 2 || skillData.afterTar == 4)
            {
                List<ActorController> tar = context.User.GetTargetTeam();
                if (skillData.afterTar == 2 || skillData.afterTar == 4)
                {
                    tar = context.User.GetOwnTeam();
                }
                bool flag = true;
                if (skillData.afterTar == 4)
                {
                    flag = false;
                }
                for (int i = 0; i < tar.Count; ++i)
                {
                    if (!flag && tar[i] == context.User)
                    {
                        continue;
                    }
                    tmpList.Add(tar[i]);
                }

            }
            else if (skillData.afterTar == 3)
            {
                tmpList.Add(context.User);
            }
            else if (skillData.afterTar == 0)
            {
                tmpList.Add(context.Target);
            }
            for (int i = 0; i < tmpList.Count; ++i)
            {
                ExcEffect(context, skillData.afterEffect, tmpList[i], atkList);
            }
            triggerInfo.afterTriggered = true;
        }

        /// <summary>
        /// Skips use type 2. When the user and the target differ, every skill in the target's skill
        /// list is offered to TriggerSkill with this context.
        /// </summary>
        private void CheckSpellTrigger(SpellData spellData, SkillContext context, SpellTriggerInfo triggerInfo)
        {
            SkillData skillData = GameLayer.SkillSystem.GetSkillDataByID(spellData.skillId);
            if (skillData.useType == 2)
            {
                return;
            }
            for (int i = 0; i < context.User.SkillList.Count; ++i)
            {
                if (triggerInfo.ListTriggered.Contains(i))
                {
                    continue;
                }
            }
            if (context.User != context.Target)
            {
                for (int i = 0; i < context.Target.SkillList.Count; ++i)
                {
                    GameLayer.SkillSystem.TriggerSkill(context.Target, i, context, null);
                }
            }
        }

        /// <summary>
        /// Runs only while triggerInfo.excuteEffectEx is set and the first effectEx entry is
        /// non-zero. Targets are chosen by targetEx using the same codes as afterTar and filtered
        /// by tarConEx. Every effectEx entry is applied to each target. KillExActor is set if any
        /// of them ends up dead, and the flag is cleared so the extra effects do not repeat in this
        /// cast.
        /// </summary>
        private void ExcuteEffectEx(SkillContext context, SpellData spell, List<ActorController> exTargets, List<ActorController> atkList, SpellTriggerInfo triggerInfo)
        {
            ActorController caster = context.User;
            SkillData skillData = GameLayer.SkillSystem.GetSkillDataByID(spell.skillId);
            if (triggerInfo.excuteEffectEx && skillData.effectEx[0] != 0)
            {
                if (skillData.targetEx == 1 || skillData.targetEx == 2 || skillData.targetEx == 4)
                {
                    List<ActorController> tmpList = caster.GetTargetTeam();
                    if (skillData.targetEx == 2 || skillData.targetEx == 4)
                    {
                        tmpList = caster.GetOwnTeam();
                    }
                    bool flag = true;
                    if (skillData.targetEx == 4)
                    {
                        flag = false;
                    }
                    for (int i = 0; i < tmpList.Count; i++)
                    {
                        if (!flag && tmpList[i] == caster)
                        {
                            continue;
                        }
                        if (this.CheckSpellTargetCondition(tmpList[i], skillData.tarConEx, skillData.tarConParamEx))
                        {
                            exTargets.Add(tmpList[i]);
                        }
                    }
                }
                else if (skillData.targetEx == 3)
                {
                    if (this.CheckSpellTargetCondition(caster, skillData.tarConEx, skillData.tarConParamEx))
                    {
                        exTargets.Add(caster);
                    }
                }
                else if (skillData.targetEx == 0 && this.CheckSpellTargetCondition(context.Target, skillData.tarConEx, skillData.tarConParamEx))
                {
                    exTargets.Add(context.Target);
                }
                for (int i = 0; i < exTargets.Count; ++i)
                {
                    for (int j = 0; j < skillData.effectEx.Length; ++j)
                    {
                        ExcEffect(context, skillData.effectEx[j], exTargets[i], atkList);
                    }
                    if (exTargets[i].IsDead)
                    {
                        context.KillExActor = true;
                    }
                }
                triggerInfo.excuteEffectEx = false;
            }
        }

        /// <summary>
        /// Returns without effect when the effect row is missing, when an onlyMonster effect meets
        /// a mercenary, or when no handler is registered for the effect type. A target is added to
        /// atkList once, the first time it takes positive damage.
        /// </summary>
        private void ExcEffect(SkillContext context, int effectId, ActorController target, List<ActorController> atkList)
        {
            SkillEffectData effectData = GameLayer.SkillSystem.skillEffDataMgr.GetData(effectId) as SkillEffectData;
            if (effectData == null)
            {
                return;
            }
            if (effectData.onlyMonster == 1 && target.isMercenary)
            {
                return;
            }
            ISkillEffect skillHandler = null;
            GameLayer.SkillSystem.dicSkillEffects.TryGetValue(effectData.effectType, out skillHandler);
            if (skillHandler == null)
            {
                return;
            }
            float dmg = skillHandler.Process(context, effectData, target);
            if (dmg > 0 && !atkList.Contains(target))
            {
                atkList.Add(target);
            }
            // Adds the handler's return value to the total whatever its sign.
            context.TotalDmg += dmg;
        }

        /// <summary>
        /// Dodges when the roll is below the target's Dodge plus temporary attribute 7. For
        /// example, 0.10 plus 0.05 makes a roll of 0.12 a dodge.
        /// </summary>
        protected bool CheckDodge(SkillContext context, ActorController target)
        {
            float Dodge = 0f;
            if (context != null)
            {
                Dodge = context.getTmpAttr(7);
            }
            float val = BattleRandom.value;
            return val < (target.battleAtt.Dodge + Dodge);
        }

        /// <summary>
        /// Casts the current spell on the given target using a new channel. The channel is played
        /// only when the cast succeeds and any realtime-PVP check passes. Player-side casts are
        /// then recorded once in usedSpellList.
        /// </summary>
        public void UseSpellAction(ActorController caster, ActorController target)
        {
            this.target = target;
            SkillPlayer tmpPlayer = GameLayer.SkillSystem.CurBattle.skillPlayer;
            SkillPlayer.Channel channel = tmpPlayer.CreateChannel();
            if (UseSpell(caster, currentUseSpell, channel))
            {
                Battle.Data.BattleContext battleContext = GameLayer.BattleSystem.battleContext;
                if (battleContext.battleType == BattleType.RealtimePVP)
                {
                    // Records the status for casts from the local side or from an AI-controlled
                    // enemy. For other casts, the action is verified, and the channel is never
                    // played when verification fails.
                    if (battleContext.realtimePvpAiEnemy || (caster == null || caster.IsPlayerTeam))
                    {
                        battleContext.RecordRealtimePvpStatus((int)CProto.command.BATTLE_SPELL_START, caster == null || caster.IsPlayerTeam);
                    }
                    else if (!battleContext.VerifyRealtimePvpActionStatus())
                    {
                        return;
                    }
                }
                channel.Play();
				if (caster == null || caster.IsPlayerTeam)
				{
					if (!usedSpellList.Contains(currentUseSpell))
					{
						usedSpellList.Add(currentUseSpell);
					}
				}
            }
        }

        /// <summary>
        /// Call at the start of each battle, so every player spell becomes usable again.
        /// </summary>
        public void BattleStart()
        {
            usedSpellList.Clear();
        }

        #endregion

        #endregion

        /// <summary>
        /// Holds a deferred cast: the target, the spell and whether triggers are checked.
        /// UseSpellDirectly replays it on its own channel.
        /// </summary>
        private class SpellCache
        {
            public ActorController Target
            {
                get;
                set;
            }

            public SpellData Spell
            {
                get;
                set;
            }

            public bool CheckTrigger
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Holds per-cast state shared by the UseSingleSpell calls for all targets of one cast.
        /// Extra effects start enabled, and the after-effect and hit flags start unset.
        /// </summary>
        private class SpellTriggerInfo
        {
            public SpellTriggerInfo()
            {
                this.excuteEffectEx = true;
                this.afterTriggered = false;
                this.hitted = false;
                this._listTriggered = new List<int>();
            }
            public bool excuteEffectEx
            {
                get;
                set;
            }
            public bool afterTriggered
            {
                get;
                set;
            }
            public bool hitted
            {
                get;
                set;
            }
            public List<int> ListTriggered
            {
                get
                {
                    return _listTriggered;
                }
            }
            private List<int> _listTriggered;
        }
    }
}
