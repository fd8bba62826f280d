/*
 * Resolves battle skills: the constructor loads the skill, effect, buff and upgrade tables once,
 * and the class then answers lookups and runs casts. An active cast enters through UseSkill, which
 * pays rage and calls UseSkillDirectly; that method picks targets, runs UseSingleSkill for each
 * one, and ExcEffect sends every effect id to the ISkillEffect registered for its row's
 * effectType. Passive reactions go through CheckSkillTrigger and TriggerSkill. While a cast is
 * resolving, _curSkillCacheList is non-null, so triggered skills are queued rather than cast; they
 * are replayed on their own channels once the cast's damage and life steal are settled. Results
 * reach the presentation as SkillPlayer commands added to channels. The remaining methods build
 * localized skill and condition descriptions from the same tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using UnityEngine;
using _ErrorDispatcher;

namespace _Skill
{

    /// <summary>
    /// Apart from the loaded tables and the effect handler maps, it keeps only two pieces of state:
    /// the registered battle and the trigger queue that exists while a cast is resolving.
    /// </summary>
    public class SkillSystem : IErrorDispatcher,ISkillSystem
    {
        /// <summary>
        /// Set only by RegCurrentBattle. The trigger and replay paths read CurBattle.skillPlayer
        /// through GameLayer.SkillSystem to create channels, so a battle must be registered before
        /// any cast that can fire triggered skills.
        /// </summary>
        private BattleController _currentBattle;
        /// <summary>
        /// Non-null only while UseSkillDirectly resolves its targets. TriggerSkill checks it to
        /// choose between queuing through AddSkillCache and casting immediately. Each nested
        /// UseSkillDirectly call installs its own list and sets the field back to null when it
        /// finishes.
        /// </summary>
        private List<SkillCache> _curSkillCacheList;

        /// <summary>
        /// Skill rows keyed by skill id, filled from Data/SkillData by the constructor; every
        /// GetSkillDataByID call reads from here.
        /// </summary>
        private DataManager<SkillData> _skillDataMgr = new DataManager<SkillData>();
        private DataManager<SkillEffectData> _skillEffDataMgr = new DataManager<SkillEffectData>();
        private DataManager<BuffData> _buffDataMgr = new DataManager<BuffData>();
        /// <summary>
        /// Keyed by level, since GetSkillUpgradeData passes a level as the lookup key.
        /// </summary>
        private DataManager<SkillUpgradeData> _skillUpgradeDataMgr = new DataManager<SkillUpgradeData>();

        /// <summary>
        /// Presentation rows re-keyed by their attr field rather than their table key, so a later
        /// row with the same attr overwrites an earlier one.
        /// </summary>
        Dictionary<int, BuffAttrPresentationData> _buffAttrPresentationDict = new Dictionary<int, BuffAttrPresentationData>();
        /// <summary>
        /// Holds an entry only for enum values whose name matches some row's name field; other
        /// values stay absent and GetBuffConcreteTypeData returns null for them.
        /// </summary>
        Dictionary<BuffConcreteType, BuffConcreteTypeData> _buffConcreteTypeDict = new Dictionary<BuffConcreteType, BuffConcreteTypeData>();

        /// <summary>
        /// Skill effect handlers keyed by the effectType column of SkillEffectData rows, not by
        /// effect row id; filled by InitSystem.
        /// </summary>
        private Dictionary<int, ISkillEffect> _dicSkillEffects = new Dictionary<int, ISkillEffect>();
        /// <summary>
        /// Buff effect handlers keyed by buff effect type and read through GetBuffEffect.
        /// </summary>
        private Dictionary<int, IBuffEffect> _dicBuffEffects = new Dictionary<int, IBuffEffect>();

        /// <summary>
        /// Returns the live dictionary itself, so changes made by a caller affect later dispatch in
        /// ExcEffect.
        /// </summary>
        public Dictionary<int, ISkillEffect> dicSkillEffects { get { return _dicSkillEffects; } }

        public DataManager<SkillEffectData> skillEffDataMgr { get { return _skillEffDataMgr; } }


        /// <summary>
        /// Registers this instance as an error listener, loads every table from its resource path
        /// and builds the derived lookups. No lookup or cast is usable until the constructor has
        /// returned.
        /// </summary>
        public SkillSystem()
        {
            GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);
            _skillDataMgr.Load("Data/SkillData");
            _skillEffDataMgr.Load("Data/SkillEffectData");
            _buffDataMgr.Load("Data/BuffData");

            // This manager is kept only long enough to re-key its rows by attr; the manager object
            // itself is not stored.
            Assets.Core.DataManager.DataManager<Assets.GameLogic.Data.BuffAttrPresentationData> listBAPData = new DataManager<BuffAttrPresentationData>();
            listBAPData.Load("Data/BuffAttrPresentationData");

            foreach (BuffAttrPresentationData data in listBAPData.Data.Values)
            {
                _buffAttrPresentationDict[data.attr] = data;
            }

            Assets.Core.DataManager.DataManager<Assets.GameLogic.Data.BuffConcreteTypeData> listBuffConcType = new DataManager<BuffConcreteTypeData>();
            listBuffConcType.Load("Data/BuffConcreteTypeData");


            // GetValues and GetNames both list the members in ascending value order, so index i
            // pairs each enum value with its own name.
            Array concTypes = Enum.GetValues(typeof(BuffConcreteType));
            String[] concTypeNames = Enum.GetNames(typeof(BuffConcreteType));

            for (int i = 0; i < concTypeNames.Length; i++ )
            {
                // A linear search for each enum member; when two rows share a name, FirstOrDefault
                // takes the first one it meets.
                var data4concType = listBuffConcType.Data.Values.FirstOrDefault(d => d.name == concTypeNames[i]);

                if ( data4concType != null )
                {
                    _buffConcreteTypeDict[(BuffConcreteType)concTypes.GetValue(i)] = data4concType;
                }
            }

            // Registers the effect handlers before the upgrade table loads; the handler maps do
            // not depend on that table.
            InitSystem();

            _skillUpgradeDataMgr.Load("Data/SkillUpgradeData");
        }

        /// <summary>
        /// Maps effect type numbers from the data to handler instances. Numbers without an entry,
        /// such as 5 in the skill map or 8 in the buff map, have no handler, and ExcEffect and
        /// GetSkillEffectDesc skip effects of those types without error. Dictionary.Add throws on a
        /// repeated key, so this must run only once per instance.
        /// </summary>
        private void InitSystem()
        {
            _dicSkillEffects.Add(1, new SkillEffect_AddBuff());
            _dicSkillEffects.Add(2, new SkillEffect_PDmg());
            _dicSkillEffects.Add(3, new SkillEffect_MDmg());
            _dicSkillEffects.Add(4, new SkillEffect_Cure());
            _dicSkillEffects.Add(6, new SkillEffect_ModAttrTmp());
            _dicSkillEffects.Add(7, new SkillEffect_RateDmg());
            _dicSkillEffects.Add(8, new SkillEffect_Vjue());
            _dicSkillEffects.Add(9, new SkillEffect_ClearBuff());
            _dicSkillEffects.Add(10, new SkillEffect_UseSkill());
            _dicSkillEffects.Add(11, new SkillEffect_IncRage());

            _dicSkillEffects.Add(12, new SkillEffect_ImmAtk());
            _dicSkillEffects.Add(13, new SkillEffect_Relive());
            _dicSkillEffects.Add(14, new SkillEffect_AddBuffAfter());

            // Buff handlers are kept separately and are reached only through GetBuffEffect, never
            // through ExcEffect.
            _dicBuffEffects.Add(1, new BuffEffect_ModAttr());
            _dicBuffEffects.Add(2, new BuffEffect_PDmg());
            _dicBuffEffects.Add(3, new BuffEffect_MDmg());
            _dicBuffEffects.Add(4, new BuffEffect_Cure());
            _dicBuffEffects.Add(5, new BuffEffect_RateDmg());
            _dicBuffEffects.Add(6, new BuffEffect_Taunt());
            _dicBuffEffects.Add(7, new BuffEffect_Shield());
            _dicBuffEffects.Add(10, new BuffEffect_NonCost());
            _dicBuffEffects.Add(12, new BuffEffect_Infect());
            _dicBuffEffects.Add(13, new BuffEffect_Reflect());
            _dicBuffEffects.Add(14, new BuffEffect_AntiCtrl());
            _dicBuffEffects.Add(15, new BuffEffect_Guard());
            _dicBuffEffects.Add(16, new BuffEffect_SuckBlood());
            _dicBuffEffects.Add(18, new BuffEffect_Status());
            _dicBuffEffects.Add(19, new BuffEffect_ModAttrEx());
            _dicBuffEffects.Add(20, new BuffEffect_AntiDmg());
            _dicBuffEffects.Add(21, new BuffEffect_SetAttr());
        }

        /// <summary>
        /// Null until RegCurrentBattle has been called.
        /// </summary>
        public BattleController CurBattle
        {
            get { return _currentBattle; }
        }

        /// <summary>
        /// Replaces the battle reference with no cleanup; queued or playing channels of an earlier
        /// battle are not touched here.
        /// </summary>
        public void RegCurrentBattle(BattleController battle)
        {
            _currentBattle = battle;
        }

        /// <summary>
        /// Returns the row's spirit field, or an empty string when the id has no row.
        /// </summary>
        public string GetSkillSpriteNameByID(int id)
        {
            var data = _skillDataMgr.GetData(id) as SkillData;
            string spriteName = string.Empty;
            if (null != data)
            {
                spriteName = data.spirit;
            }
            return spriteName;
        }

        /// <summary>
        /// Localizes the row's name key. An unknown id gives an empty string, not null.
        /// </summary>
        public string GetSkillNameByID(int id)
        {
            var data = _skillDataMgr.GetData(id) as SkillData;
            string name = string.Empty;
            if (null != data )
            {
                name = Localization.Get(data.name);
            }
            return name;
        }

        public System.UInt32 GetSkillIDByName(string name)
        {
            System.UInt32 id = 0;
            return id;
        }

        /// <summary>
        /// GetKeyList fills the list through its ref argument, which starts as null; the caller
        /// receives whatever the manager leaves there.
        /// </summary>
        public List<object> GetSkillKeyList()
        {
            List<object> list = null;
            _skillDataMgr.GetKeyList(ref list);
            return list;
        }

        /// <summary>
        /// Returns null when no row exists for the id; the cast and trigger paths check for this
        /// before using the row.
        /// </summary>
        public SkillData GetSkillDataByID(int id)
        {
            return _skillDataMgr.GetData(id) as SkillData;
        }

        public SkillEffectData GetSkillEffectData(int id)
        {
            return _skillEffDataMgr.GetData(id) as SkillEffectData;
        }

        /// <summary>
        /// The upgrade table is keyed by level, so the level goes straight in as the lookup key.
        /// </summary>
        public SkillUpgradeData GetSkillUpgradeData(int level)
        {
            return _skillUpgradeDataMgr.GetData(level) as SkillUpgradeData;
        }

        public BuffData GetBuffData(int id)
        {
            return _buffDataMgr.GetData(id) as BuffData;
        }

        /// <summary>
        /// Looks up by attr value and returns null when no presentation row used that attr.
        /// </summary>
        public BuffAttrPresentationData GetBuffAttrPresentationData(int id)
        {
            BuffAttrPresentationData data = null;
            _buffAttrPresentationDict.TryGetValue(id, out data);
            return data;
        }

        /// <summary>
        /// Returns null for enum values that found no row with a matching name in the constructor.
        /// </summary>
        public BuffConcreteTypeData GetBuffConcreteTypeData(BuffConcreteType type)
        {
            BuffConcreteTypeData data = null;
            _buffConcreteTypeDict.TryGetValue(type, out data );
            return data;
        }

        /// <summary>
        /// Returns null for effect types that InitSystem did not register.
        /// </summary>
        public IBuffEffect GetBuffEffect(Int32 effectType)
        {
            IBuffEffect result = null;

            if (_dicBuffEffects.TryGetValue(effectType, out result))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Decides whether caster.SkillList[skillIdx] may be cast actively. The checks run in
        /// order: index bounds, caster alive and not barred from action, row present and of active
        /// use type, silence, remaining trigger count, affordable rage, and finally the skill's
        /// condition. When listTarget is given, conditions 1 to 4 add every living match to it, and
        /// condition 6 adds the caster.
        /// </summary>
        public bool CanUseSkill(ActorController caster, Int32 skillIdx, List<ActorController> listTarget = null)
        {
            // The index check comes first so the SkillList access further down cannot go out of
            // range.
            if (skillIdx < 0 || skillIdx >= caster.SkillList.Count)
            {
                return false;
            }

            if ( caster.IsDead )
            {
                return false;
            }

            // A caster who may not act cannot cast any skill, whatever that skill's condition.
            if ( caster.battleAtt.ActionFobidden )
            {
                return false;
            }

            var sk = caster.SkillList[skillIdx];
            // The row is read through GameLayer.SkillSystem rather than through this instance.
            SkillData skdata = GameLayer.SkillSystem.GetSkillDataByID(sk.id);
            if (skdata == null)
            {
                return false;
            }

            // Only skills of active use type may be cast here; trigger and birth skills go through
            // TriggerSkill and TriggerBirthSkill.
            if (skdata.useType != (int)SkillUseType.Actived)
            {
                return false;
            }

            // Silence blocks only rows with isSpec set; skills with isSpec 0 stay usable while
            // silenced.
            if (caster.battleAtt.Silent && skdata.isSpec != 0)
            {
                return false;
            }

            // A triggerCount of 0 or less means no limit; for example, triggerCount 2 with
            // triggerTimes 2 rejects the cast.
            if (skdata.triggerCount > 0 && sk.triggerTimes >= skdata.triggerCount)
            {
                return false;
            }

            // Rage is checked only when NonCost is 0 or equals this skill's id; any other NonCost
            // value skips the rage check for this skill. Example: NonCost 0, skill rage 50 and
            // caster rage 40 rejects the cast.
            if ( (caster.battleAtt.NonCost > 0 && caster.battleAtt.NonCost == sk.id) || caster.battleAtt.NonCost == 0 )
            {
                if (sk.rage > caster.rageManager.Rage)
                {
                    return false;
                }
            }

            // Conditions 1 and 2 look for a living member of the enemy team or the own team that
            // passes target condition 1. Without listTarget the loop stops at the first match;
            // with a list it collects every match.
            if (skdata.condition == 1 || skdata.condition == 2)
            {
                List<ActorController> team = caster.GetTargetTeam();

                if (skdata.condition == 2)
                {
                    team = caster.GetOwnTeam();
                }

                bool found = false;

                for ( int i = 0; i < team.Count; ++i )
                {
                    if ( team[i].IsDead )
                    {
                        continue;
                    }

                    if (CheckSkillTargetCondition(team[i], 1, skdata.conParam))
                    {
                        found = true;
                        if (listTarget != null)
                        {
                            listTarget.Add(team[i]);
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                if (found)
                {
                    return true;
                }
            }
            else if (skdata.condition == 3 || skdata.condition == 4)
            {
                // Conditions 3 and 4 mirror 1 and 2 but test target condition 2 against conParam.
                List<ActorController> team = caster.GetTargetTeam();

                if (skdata.condition == 4)
                {
                    team = caster.GetOwnTeam();
                }

                bool found = false;

                for (int i = 0; i < team.Count; ++i)
                {
                    if (team[i].IsDead)
                    {
                        continue;
                    }

                    if (CheckSkillTargetCondition(team[i], 2, skdata.conParam))
                    {
                        found = true;
                        if (listTarget != null)
                        {
                            listTarget.Add(team[i]);
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                if (found)
                {
                    return true;
                }
            }
            else if (skdata.condition == 5)
            {
                // Condition 5 reads the caster's fight flags: conParam[0] 1 needs the Kill flag
                // and 6 the Dodge flag, and any other code fails. UseSkill clears the consumed
                // flag after the cast when conParam[1] is 0.
                if (skdata.conParam[0] == 1 && caster.battleAtt.FightCt.Kill)
                {
                    return true;
                }
                else if (skdata.conParam[0] == 6 && caster.battleAtt.FightCt.Dodge)
                {
                    return true;
                }
            }
            else if ( skdata.condition == 6 )
            {
                // Condition 6 tests only the caster's own HP ratio against conParam. On success
                // the caster becomes the only candidate target.
                if ( CheckSkillTargetCondition(caster, (int)SkillTargetCondition.HpPercentLower, skdata.conParam))
                {
                    if (listTarget != null)
                    {
                        listTarget.Add(caster);
                    }
                    return true;
                }
            }
            else if (skdata.condition == 7)
            {
                // Condition 7 tests whether the caster itself has or lacks the buff status given
                // in conParam.
                if (CheckSkillTargetCondition(caster, (int)SkillTargetCondition.HasBuff, skdata.conParam))
                {
                    return true;
                }
            }
            else if (skdata.condition == 0)
            {
                // Condition 0 has no requirement. Any condition value not handled above falls
                // through to false.
                return true;
            }


            return false;
        }

        /// <summary>
        /// Checks a chosen target for the skill in the given slot. The skill must pass CanUseSkill,
        /// the target's team must suit targetType, and the target must meet selectCon with
        /// selectConParam. Target types not listed below, such as AllySingle or
        /// EnemySingleRandomTeam, add no team rule here.
        /// </summary>
        public bool CanSelectTarget(ActorController caster, Int32 skillIdx, ActorController target)
        {
            if (skillIdx < 0 || skillIdx >= caster.SkillList.Count)
            {
                return false;
            }

            int skillId = caster.SkillList[skillIdx].id;
            SkillData skdata = GameLayer.SkillSystem.GetSkillDataByID(skillId);
            if (skdata == null)
            {
                return false;
            }

            List<ActorController> availTargets = new List<ActorController>();

            // CanUseSkill is passed a list, so candidate-collecting conditions scan the whole team
            // instead of stopping at the first match.
            if ( !this.CanUseSkill(caster, skillIdx, availTargets))
            {
                return false;
            }

            // Enemy-aimed types reject any target on the caster's own team.
            if (skdata.targetType == (int)SkillTarget.EnemySingle || skdata.targetType == (int)SkillTarget.EnemyTeam )
            { 
                if (caster.actorTeam == target.actorTeam)
                {
                    return false;
                }
            }
            else if (skdata.targetType == (int)SkillTarget.SelfSingle ||  skdata.targetType == (int)SkillTarget.SelfTeam )
            {
                // Own-side types reject any target from another team.
                if (caster.actorTeam != target.actorTeam)
                {
                    return false;
                }
            }
            else if (skdata.targetType == (int)SkillTarget.AllyExceptSelfSingle )
            {
                // The target must be on the caster's team but must not be the caster itself.
                if ( caster.actorTeam != target.actorTeam || caster == target )
                {
                    return false;
                }
            }
            else if (skdata.targetType == (int)SkillTarget.SelfOnly)
            {
                // A self-only skill accepts only the caster.
                if (caster != target)
                {
                    return false;
                }
            }

            // selectCon is checked last and on the chosen target, separately from the tarCon used
            // when the skill resolves.
            if (!CheckSkillTargetCondition(target, skdata.selectCon, skdata.selectConParam))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Evaluates one target condition code against param. HasBuff and HpPercentLower read
        /// param[0] as a direction flag and param[1] as the operand, so rows using those codes need
        /// at least two entries. Unknown codes return false.
        /// </summary>
        private bool CheckSkillTargetCondition(ActorController target, int targetCon, int[] param)
        {
            if (targetCon == (int)SkillTargetCondition.HpNoZero)
            {
                if (!target.IsDead)
                {
                    return true;
                }
            }
            else if (targetCon == (int)SkillTargetCondition.HasBuff)
            {
                // param[0] 0 requires buff status param[1] to be present; any other value requires
                // it to be absent.
                bool targetHasBuff = (param[0] == 0);

                if ((targetHasBuff && target.battleAtt.CheckBuffStatus(param[1])) || (!targetHasBuff && !target.battleAtt.CheckBuffStatus(param[1])))
                {
                    return true;
                }
            }
            else if (targetCon == (int)SkillTargetCondition.HpPercentLower)
            {
                bool conLow = (param[0] == 0);
                // The HP ratio is scaled by Define.c_10000_Float and truncated toward zero.
                // Thresholds use the same scale, which GetPercent shows by dividing by 100, so a
                // threshold of 3000 appears as 30%.
                Int32 hpPercent = (Int32)(target.battleAtt.HP / target.battleAtt.MaxHP * Define.c_10000_Float);

                // param[0] 0 passes at or below the threshold and any other value at or above it;
                // both directions include equality.
                if ((conLow && hpPercent <= param[1]) || (!conLow && hpPercent >= param[1]))
                {
                    return true;
                }
            }
            else if (targetCon == (Int32)SkillTargetCondition.Dead)
            {
                if (target.IsDead)
                {
                    return true;
                }
            }
            else if (targetCon == (Int32)SkillTargetCondition.NoLimit)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Help skills never miss. Otherwise the target misses when one BattleRandom.value roll
        /// falls below its Dodge plus the context's temporary Dodge bonus; for example, Dodge 0.2
        /// plus a bonus of 0.05 with a roll of 0.22 is a miss.
        /// </summary>
        protected bool CheckDodge(SkillContext context, ActorController target)
        {
            SkillData skillData = GetSkillDataByID(context.SkillID);
            if (skillData.skillType == (int)SkillType.Help)
            {
                return false;
            }

            float factor = 0f;
            if (context != null)
            {
                factor = context.getTmpAttr(SkillTmpAttType.Dodge);
            }

            float dice = BattleRandom.value;
            return dice < target.battleAtt.Dodge + factor;
        }

        /// <summary>
        /// Help skills never crit, and physical or magic attacks cannot crit when context.Target
        /// has the matching anti-damage type. Otherwise a roll below the caster's CriHit plus the
        /// context's temporary Critical bonus is a critical hit.
        /// </summary>
        protected bool CheckCritical(SkillContext context, ActorController caster)
        {
            SkillData skillData = GetSkillDataByID(context.SkillID);
            if (skillData.skillType == (int)SkillType.Help)
            {
                return false;
            }

            // The target comes from the context, not from a parameter. && binds tighter than ||,
            // so each skill type is paired only with its own anti-damage check.
            if (skillData.skillType == (int)SkillType.PhyAtk && context.Target.battleAtt.CheckAntiDmg((int)AntiDmgType.Critical) ||
                skillData.skillType == (int)SkillType.MagicAtk && context.Target.battleAtt.CheckAntiDmg((int)AntiDmgType.MagicCritical)
               )
            {
                return false;
            }

            float factor = 0f;
            if (context != null)
            {
                factor = context.getTmpAttr(SkillTmpAttType.Critical);
            }

            float dice = BattleRandom.value;
            return dice < caster.battleAtt.CriHit + factor;
        }

		/// <summary>
		/// Entry point for an active cast. It validates the slot and row, pays rage, resolves the
		/// cast through UseSkillDirectly with triggers enabled, then consumes condition-5 flags,
		/// updates counters for the slot actually used and clears end buffs on both teams. It
		/// returns UseSkillDirectly's result, and the bookkeeping runs even when that result is
		/// false.
		/// </summary>
		public bool UseSkill(ActorController caster, ActorController target, int skillIdx, SkillPlayer.Channel playChannel)
		{
			if (skillIdx < 0 || skillIdx >= caster.SkillList.Count)
			{
				return false;
			}

            // Only the row's use type is checked here; conditions and targets are left to
            // CanUseSkill, which the caller is expected to run first.
            SkillData skdata = GetSkillDataByID(caster.SkillList[skillIdx].id);
            if (skdata == null)
            {
				return false;
			}

            if ( skdata.useType != (int)SkillUseType.Actived )
            {
                return false;
            }

            // If rage cannot be paid, the cast falls back to the skill at index 0, and its data,
            // level and trigger count are used.
            if (!caster.TakeRage(skillIdx))
            {
                skillIdx = 0;
                skdata = GetSkillDataByID(caster.SkillList[skillIdx].id);
                if (skdata == null)
                {
                    return false;
                }
            }

            // checkTrigger is true, so hits from this cast can fire passive skills of both caster
            // and target.
            bool success = UseSkillDirectly(caster, target, skdata, caster.SkillList[skillIdx].level, playChannel, true);

            // conParam[1] 0 marks the fight flag as consumed by this cast: codes 1, 6, 2 and 3
            // clear Kill, Dodge, Dead and Critical. A nonzero conParam[1] leaves the flag set for
            // later casts.
            if ( skdata.condition == 5 && skdata.conParam[1] == 0 )
            {
                if (skdata.conParam[0] == 1)
                {
                    caster.battleAtt.FightCt.Kill = false;
                }
                else if ( skdata.conParam[0] == 6 )
                {
                    caster.battleAtt.FightCt.Dodge = false;
                }
                else if (skdata.conParam[0] == 2)
                {
                    caster.battleAtt.FightCt.Dead = false;
                }
                else if (skdata.conParam[0] == 3)
                {
                    caster.battleAtt.FightCt.Critical = false;
                }
            }

            // Counts against the slot actually cast, which is slot 0 after a rage fallback.
            caster.SkillList[skillIdx].triggerTimes++;

            // The AI statistics record the row actually cast, including a fallback skill.
            caster.AIData.AtkCount++;
            caster.AIData.ListSkillUsed.Add(skdata.ID);
            caster.AIData.AddSkillTimes(skdata.ID);
            caster.AIData.AddSkillTypeTimes(skdata.skillType);

            // Runs only after UseSkillDirectly has returned, which includes replaying any queued
            // triggered skills, so those skills still see these buffs.
            caster.GetOwnTeam().ForEach(  actor => actor.ClearEndBuff() );
            caster.GetTargetTeam().ForEach(  actor => actor.ClearEndBuff() );

			return success;
		}

        /// <summary>
        /// Resolves one skill without rage or use-type checks, which lets triggered and death
        /// skills reuse it. It collects targets from targetType and tarCon, applies each through
        /// UseSingleSkill and sums damage for life steal, replays skills queued during resolution,
        /// and finally adds a Skill command listing the targets. It returns false when the caster
        /// is dead and deadCanUse is 0, or when no target passed tarCon.
        /// </summary>
        public bool UseSkillDirectly(ActorController caster, ActorController target, SkillData skillData, int level, SkillPlayer.Channel playChannel, bool checkTrigger)
        {
            if (caster.IsDead && skillData.deadCanUse == 0)
            {
                return false;
            }

            // Installing a fresh list makes TriggerSkill queue skills instead of casting them
            // during this resolution. The local reference survives the reset of the field below,
            // so the queue can still be replayed.
            List<SkillCache> skillCacheList = new List<SkillCache>();
            _curSkillCacheList = skillCacheList;

            SkillTriggerInfo triggerInfo = new SkillTriggerInfo();

            List<ActorController> listAtk = new List<ActorController>();

            // use skill
            Single totalDmg = 0;
            // Single-target types act only on the given target and only if it passes tarCon; a
            // target that fails yields no hit and a false result.
            if (skillData.targetType == (Int32)SkillTarget.EnemySingle || skillData.targetType == (Int32)SkillTarget.AllySingle
                || skillData.targetType == (Int32)SkillTarget.AllyExceptSelfSingle || skillData.targetType == (Int32)SkillTarget.AllInvalueSingle
                )
            {
                if (CheckSkillTargetCondition(target, skillData.tarCon, skillData.tarConParam))
                {
                    listAtk.Add(target);
                    totalDmg += UseSingleSkill(caster, target, skillData, level, triggerInfo, playChannel, checkTrigger);
                }
            }
            else if (skillData.targetType == (Int32)SkillTarget.SelfOnly )
            {
                // Self-only skills ignore the passed target and check tarCon against the caster.
                if (CheckSkillTargetCondition(caster, skillData.tarCon, skillData.tarConParam))
                {
                    listAtk.Add(caster);
                    totalDmg += UseSingleSkill(caster, caster, skillData, level, triggerInfo, playChannel, checkTrigger);
                }
            }
            else
            {
                // All other types pick from the own team unless they are EnemyTeam or
                // EnemySingleRandomTeam. Dead members are included unless tarCon excludes them.
                List<ActorController> team = caster.GetOwnTeam();

                if (skillData.targetType == (Int32)SkillTarget.EnemyTeam || skillData.targetType == (Int32)SkillTarget.EnemySingleRandomTeam)
                {
                    team = caster.GetTargetTeam();
                }

                for (int i = 0; i < team.Count; ++i)
                {
                    if (CheckSkillTargetCondition(team[i], skillData.tarCon, skillData.tarConParam))
                    {
                        listAtk.Add(team[i]);
                    }
                }

                // 目标取随机数
                if (skillData.targetType == (Int32)SkillTarget.EnemySingleRandomTeam && listAtk.Count > 1)
                {
                    // Keeps one candidate chosen at random; when only one candidate exists it is
                    // used without a roll.
                    int index = BattleRandom.Range(0, listAtk.Count);
                    ActorController selectedTarget = listAtk[index];
                    listAtk.Clear();
                    listAtk.Add(selectedTarget);
                }

                // Extra effects are armed only for the last target in the list, so a team cast
                // resolves them once, while handling its final target.
                triggerInfo.excuteEffectEx = false;

                for (int i = 0; i < listAtk.Count; ++i)
                {
                    if (i == listAtk.Count - 1)
                    {
                        triggerInfo.excuteEffectEx = true;
                    }
                    totalDmg += UseSingleSkill(caster, listAtk[i], skillData, level, triggerInfo, playChannel, checkTrigger);
                }
            }

            // Life steal uses damage summed over all targets: 200 total damage with
            // SuckBloodFactor 0.1 heals 20, and amounts of 1 or less are dropped.
            float suckBloodHp = totalDmg * caster.battleAtt.SuckBloodFactor;
            if (!caster.IsDead && suckBloodHp > 1)
            {
                caster.battleAtt.HP += suckBloodHp;

                // The heal command is built from a context that holds only the user, so the caster
                // appears as both source and target.
                SkillContext context = new SkillContext();
                context.User = caster;

                var command = CreateSkillPlayerDmgCommand(context, SkillPlayer.CommandType.Heal, (int)suckBloodHp, caster);
                command.phase = SkillPlayer.Phase.Hit;
                command.hp = caster.battleAtt.HP;
                playChannel.AddCommand(command);
            }

            // Cleared before the replay below; each replayed cast installs its own queue while it
            // runs.
            _curSkillCacheList = null;
            // No target passed tarCon, so UseSingleSkill never ran and nothing could have been
            // queued.
            if (listAtk.Count == 0)
            {
                return false;
            }

            for ( int i = 0; i < skillCacheList.Count; ++i )
            {
                // Each queued skill plays on a new channel, which is bound to the End phase of
                // playChannel only when the replayed cast succeeds and a parent channel exists.
                SkillPlayer skillPlayer = GameLayer.SkillSystem.CurBattle.skillPlayer;
                SkillPlayer.Channel newChannel = skillPlayer.CreateChannel();
                SkillCache cache = skillCacheList[i];

                // Replays use the user, target, level and checkTrigger flag captured at queue
                // time, not the current cast's values.
                if ( UseSkillDirectly(cache.User, cache.Target, cache.Skill, cache.SkillLevel, newChannel, cache.CheckTrigger)
                    && playChannel != null  )
                {
                    playChannel.BindChannel(newChannel, SkillPlayer.Phase.End);
                }
            }

            // add command
            if (playChannel != null)
            {
                // The Skill command is added after the nested channels have been bound, so it
                // names the caster, the skill ID and every target that passed tarCon.
                SkillPlayer.Command command = new SkillPlayer.Command();
                command.type = SkillPlayer.CommandType.Skill;
                command.actorID = (byte)caster.index;
                command.teamID = (byte)caster.actorTeam;
                command.number = skillData.ID;
                foreach (ActorController item in listAtk)
                {
                    // Each target is encoded as one number: Player actors use their index, all
                    // others TeamMemberMax plus their index. If TeamMemberMax is 6, enemy index 2
                    // becomes 8.
                    int value = item.actorTeam == ActorController.Team.Player ? 0 : BattleController.TeamMemberMax;
                    value += item.index;
                    // The explicitly passed target is put first, ahead of the others in collection
                    // order.
                    if (item == target)
                    {
                        command.targets.Insert(0, value);
                    }
                    else
                    {
                        command.targets.Add(value);
                    }
                }
                playChannel.AddCommand(command);
            }
            return true;
        }

        /// <summary>
        /// Queues a skill for replay by the UseSkillDirectly call that is currently resolving;
        /// outside such a call the request is dropped.
        /// </summary>
        public void AddSkillCache(ActorController user, ActorController target, SkillData skill, Int32 skillLvl, bool checkTrigger)
        {
            if (_curSkillCacheList == null)
            {
                return;
            }
            SkillCache skillCache = new SkillCache();

            skillCache.User = user;
            skillCache.Target = target;
            skillCache.Skill = skill;
            skillCache.SkillLevel = skillLvl;
            skillCache.CheckTrigger = checkTrigger;

            _curSkillCacheList.Add(skillCache);
        }

        /// <summary>
        /// Applies one skill to one target and returns the damage dealt. The steps run in order:
        /// pre-effect, a dodge roll between opposing teams, then either the miss path or a crit
        /// roll, main effects, extra effects, reflect, damage statistics, receive-triggered buffs,
        /// kill flags, and last the triggers and after-effect. triggerInfo is shared by every
        /// target of one cast, which is how hitted, excuteEffectEx and afterTriggered carry over
        /// from one target to the next.
        /// </summary>
        private float UseSingleSkill(ActorController caster, ActorController target, SkillData skill, Int32 skillLvl, SkillTriggerInfo triggerInfo, SkillPlayer.Channel playChannel, bool checkTrigger )
        {
            SkillContext context = new SkillContext();
            context.SkillID = skill.ID;
            context.SkillLvl = skillLvl;
            context.User = caster;
            context.Target = target;
            context.PlayChannel = playChannel;

            List<ActorController> atkList = new List<ActorController>();
            // 额外目标结算的角色
            List<ActorController> exTargets = new List<ActorController>();

            // Death state is recorded before any effect runs, so kill flags and death skills fire
            // only for deaths caused by this application.
            bool orgTargetDead = target.IsDead;
            bool orgCasterDead = caster.IsDead;

            // 优先触发的技能效果
            if (skill.preEffect != (int)SkillEffect.None)
            {
                // The pre-effect condition is tested on the target, but the effect itself is
                // applied to the caster.
                if ( CheckSkillTargetCondition(target, skill.preCon, skill.preParam) )
                {
                    ExcEffect(context, skill.preEffect, caster, atkList);
                }
            }
            // 需要判断闪避
            if ( caster.actorTeam != target.actorTeam && CheckDodge(context, target))
            {
                // 闪避
                target.battleAtt.FightCt.Dodge = true;
                // Miss is stored on the context so CheckSkillTrigger and CheckAfterEffect can
                // react to the dodge.
                context.Miss = true;

                var command = CreateSkillPlayerDmgCommand(context, SkillPlayer.CommandType.Miss, 0, target);
                context.PlayChannel.AddCommand(command);

                // hitted is set by an earlier target of the same cast. A miss therefore still
                // resolves armed extra effects, but not while every target so far has dodged.
                if (triggerInfo.hitted )
                {
                    ExcuteEffectEx(context, skill, exTargets, atkList, triggerInfo);
                    for (int i = 0; i < exTargets.Count; ++i)
                    {
                        if (exTargets[i].IsDead)
                        {
                            TriggerDeadSkill(exTargets[i]);
                        }
                    }
                }

                // Triggers and the after-effect still run on a miss, so Miss and Dodge reactions
                // can fire.
                if ( checkTrigger )
                {
                    CheckSkillTrigger(skill, context, triggerInfo);
                }

                if (!triggerInfo.afterTriggered)
                {
                    CheckAfterEffect(context, skill, atkList, triggerInfo);
                }

                // A miss returns 0 and adds nothing to life steal.
                return 0;
            }

            // Set before the effects run, so later targets of this cast that dodge still resolve
            // armed extra effects.
            triggerInfo.hitted = true;

            if ( this.CheckCritical(context, caster))
            {
                context.CriticalHit = true;
            }

            for (int idx = 0; idx < skill.effect.Length; ++idx)
            {
                // The effect list ends at its first 0 entry.
                if (skill.effect[idx] == 0)
                {
                    break;
                }
                // Each main effect adds its result to context.TotalDmg, which reflect and the
                // return value use below.
                ExcEffect(context, skill.effect[idx], target, atkList);
            }

            ExcuteEffectEx(context, skill, exTargets, atkList, triggerInfo);

            // Reflected damage is a share of this application's total: TotalDmg 150 with
            // ReflectFactor 0.2 costs the caster 30 HP. Values of 1 or less are ignored.
            float reflectHp = context.TotalDmg * target.battleAtt.ReflectFactor;
            if (reflectHp > 1)
            {
                caster.battleAtt.HP -= reflectHp;
                // Both sides are checked for death because the reflected damage can kill the
                // caster.
                target.battleAtt.CheckDead(context);
                caster.battleAtt.CheckDead(context);

                // The Reflect command is in End phase, and hp carries the caster's HP after the
                // reflect.
                var command = CreateSkillPlayerDmgCommand(context, SkillPlayer.CommandType.Reflect, (int)reflectHp, caster);
                command.phase = SkillPlayer.Phase.End;
                command.hp = caster.battleAtt.HP;

                playChannel.AddCommand(command);
            }

            // Damage is truncated to an int for the target's AI damage record.
            target.AIData.AddDmg((int)context.TotalDmg);

            // Fires the target's receive-triggered buffs after damage and reflect have been
            // applied.
            target.TriggerBuffManager((int)_BuffTrigger.TRIGGER_ON_RECEIVE);

            // 统计技能是否杀死目标
            if (target.IsDead && !orgTargetDead)
            {
                // Set only for a death this application caused. UseSkill and CanUseSkill read
                // these flags for condition-5 skills.
                caster.battleAtt.FightCt.Kill = true;
                target.battleAtt.FightCt.Dead = true;
            }
            if (context.CriticalHit)
            {
                caster.battleAtt.FightCt.Critical = true;
            }

            // Extra targets killed by extra effects get their death skills here; the caster and
            // primary target are handled in the branch below or through CheckSkillTrigger.
            for (int i = 0; i < exTargets.Count; ++i )
            {
                if (exTargets[i].IsDead)
                {
                    TriggerDeadSkill(exTargets[i]);
                }
            }

            // With checkTrigger, passive skills of the caster and the target may react. Without
            // it, only deaths newly caused here fire death skills.
            if ( checkTrigger )
            {
                CheckSkillTrigger(skill, context, triggerInfo);
            }
            else
            {
                if ( caster.IsDead && !orgCasterDead )
                {
                    this.TriggerDeadSkill(caster);
                }
                if ( target.IsDead && !orgTargetDead)
                {
                    this.TriggerDeadSkill(target);
                }
            }

            // afterTriggered is shared by the cast's targets, so the after-effect fires at most
            // once per cast.
            if (!triggerInfo.afterTriggered)
            {
                CheckAfterEffect(context, skill, atkList, triggerInfo);
            }

            return context.TotalDmg;
        }

        // 继续结算额外技能效果
        private void ExcuteEffectEx(SkillContext context, SkillData skill, List<ActorController> exTargets,
                                    List<ActorController> atkList, SkillTriggerInfo triggerInfo)
        {
            // Runs only while excuteEffectEx is armed and the first effectEx entry is set, and
            // disarms it afterwards. targetEx chooses the candidates: 1, 2 and 4 take a team, 3
            // the caster, 0 the current primary target, and any other value leaves exTargets
            // empty. Effects run over every effectEx entry, and ExcEffect skips ids that have no
            // row.
            ActorController caster = context.User;
            if ( triggerInfo.excuteEffectEx && skill.effectEx[0] != (int)SkillEffect.None )
            {
                // 1: 敌方全体, 2: 己方全体, 4: 己方除自己
                if (skill.targetEx == 1 || skill.targetEx == 2 || skill.targetEx == 4 )
                {
                    List<ActorController> team = caster.GetTargetTeam();

                    if (skill.targetEx == 2 || skill.targetEx == 4 )
                    {
                        team = caster.GetOwnTeam();
                    }

                    // Only targetEx 4 leaves the caster out of its own team.
                    bool hasOut = true;
                    if ( skill.targetEx == 4)
                    {
                        hasOut = false;
                    }

                    // 额外目标条件过滤
                    for (int idx = 0; idx < team.Count; ++idx)
                    {
                        if (!hasOut && team[idx] == caster)
                        {
                            continue;
                        }
                        // Extra targets are filtered by tarConEx and tarConParamEx, not by the
                        // main tarCon.
                        if (CheckSkillTargetCondition(team[idx], skill.tarConEx, skill.tarConParamEx))
                        {
                            exTargets.Add(team[idx]);
                        }
                    }
                }
                else if (skill.targetEx == 3)
                {
                    // 额外目标条件过滤
                    if (CheckSkillTargetCondition(caster, skill.tarConEx, skill.tarConParamEx))
                    {
                        exTargets.Add(caster);
                    }
                }
                else if ( skill.targetEx == 0 )
                {
                    // Takes the target of the current UseSingleSkill call, which for a team cast
                    // is its last target.
                    if ( CheckSkillTargetCondition(context.Target, skill.tarConEx, skill.tarConParamEx) )
                    {
                        exTargets.Add(context.Target);
                    }
                }

                for (int i = 0; i < exTargets.Count; ++i)
                {
                    for (int idx = 0; idx < skill.effectEx.Length; ++idx)
                    {
                        ExcEffect(context, skill.effectEx[idx], exTargets[i], atkList);
                    }

                    // Any extra target left dead sets KillExActor, which lets Kill triggers on the
                    // caster fire even when the primary target survived.
                    if ( exTargets[i].IsDead )
                    {
                        context.KillExActor = true;
                    }
                }

                // Disarming here means a later call with the same triggerInfo does nothing until
                // the cast arms it again.
                triggerInfo.excuteEffectEx = false;
            }
        }

        /// <summary>
        /// Applies afterEffect when afterCon holds for the current context; only active skills have
        /// after-effects. Targets come from afterTar without any condition filter, unlike extra
        /// effects, and setting afterTriggered stops later targets of the same cast from repeating
        /// it.
        /// </summary>
        private void CheckAfterEffect(SkillContext context, SkillData skill, List<ActorController> atkList, SkillTriggerInfo triggerInfo)
        {
            if (skill.useType != (int)SkillUseType.Actived)
            {
                return;
            }

            // With no afterEffect set, afterTriggered stays false, so each target repeats this
            // cheap check.
            if (skill.afterEffect == (int)SkillEffect.None)
            {
                return;
            }

            bool triggerCon = false;

            // Buff conditions read afterConParam as a direction flag and a buff status; HP
            // conditions read it as a direction flag and a scaled threshold; both go through
            // CheckSkillTargetCondition.
            if (skill.afterCon == (int)SkillAfterCondtion.TargetBuffChange)
            {
                triggerCon = CheckSkillTargetCondition(context.Target, (int)SkillTargetCondition.HasBuff, skill.afterConParam);
            }
            else if (skill.afterCon == (int)SkillAfterCondtion.UserBuffChange ||
                     skill.afterCon == (int)SkillAfterCondtion.UserHpIsForceConditionGone)
            {
                triggerCon = CheckSkillTargetCondition(context.User, (int)SkillTargetCondition.HasBuff, skill.afterConParam);
            }
            else if (skill.afterCon == (int)SkillAfterCondtion.TargetHpChange)
            {
                triggerCon = CheckSkillTargetCondition(context.Target, (int)SkillTargetCondition.HpPercentLower, skill.afterConParam);
            }
            else if (skill.afterCon == (int)SkillAfterCondtion.UserHpChange ||
                     skill.afterCon == (int)SkillAfterCondtion.UserHpIncreaseToForceCondition)
            {
                triggerCon = CheckSkillTargetCondition(context.User, (int)SkillTargetCondition.HpPercentLower, skill.afterConParam);
            }
            else if (skill.afterCon == (int)SkillAfterCondtion.SelfAtk)
            {
                // SelfAtk codes: 1 needs the target dead, 3 a critical hit, 5 a miss; any other
                // code never triggers.
                if (skill.afterConParam[0] == 1 && context.Target.IsDead)
                {
                    triggerCon = true;
               }
                else if (skill.afterConParam[0] == 3 && context.CriticalHit)
                {
                    triggerCon = true;
                }
                else if (skill.afterConParam[0] == 5 && context.Miss)
                {
                    triggerCon = true;
                }
            }

            if (!triggerCon)
            {
                return;
            }

            // 特殊技能效果
            SkillEffectData effectData = _skillEffDataMgr.GetData(skill.afterEffect) as SkillEffectData;
            // The row serves only as an existence check here; ExcEffect looks it up again for each
            // target.
            if (effectData == null)
            {
                return;
            }

            List<ActorController> targetList = new List<ActorController>();

            // 1: 敌方全体, 2: 己方全体, 4: 己方除自己
            if (skill.afterTar == 1 || skill.afterTar == 2 || skill.afterTar == 4 )
            {
                List<ActorController> team = context.User.GetTargetTeam();

                if (skill.afterTar == 2 || skill.afterTar == 4)
                {
                    team = context.User.GetOwnTeam();
                }

                bool hasOut = true;
                if ( skill.afterTar == 4)
                {
                    hasOut = false;
                }

                // 额外目标条件过滤
                for (int idx = 0; idx < team.Count; ++idx)
                {
                    if ( !hasOut && team[idx] == context.User )
                    {
                        continue;
                    }
                    targetList.Add(team[idx]);
                }
            }
            else if (skill.afterTar == 3)
            {
                // afterTar 3 applies the after-effect to the user, and 0 to the current target;
                // any other value leaves the list empty.
                targetList.Add(context.User);
            }
            else if (skill.afterTar == 0)
            {
                targetList.Add(context.Target);
            }


            for (int i = 0; i < targetList.Count; ++i)
            {
                ExcEffect(context, skill.afterEffect, targetList[i], atkList);
            }

            // Set even when targetList is empty, which still blocks any retry for later targets of
            // the cast.
            triggerInfo.afterTriggered = true;
        }

        /// <summary>
        /// Looks up the effect row, skips monster-only effects on mercenaries, and calls the
        /// handler registered for the row's effectType. A positive result adds the target to
        /// atkList once. Every result, negative or zero included, is added to context.TotalDmg,
        /// which later drives reflect and life steal.
        /// </summary>
        private void ExcEffect(SkillContext context, Int32 effectId, ActorController target, List<ActorController> atkList)
        {
            SkillEffectData sk = _skillEffDataMgr.GetData(effectId) as SkillEffectData;
            if (sk == null)
            {
                return;
            }

            if (sk.onlyMonster == 1 && target.isMercenary)
            {
                return;
            }

            ISkillEffect effect = null;
            // The handler is chosen by the row's effectType, not by effectId, so many effect rows
            // can share one handler.
            _dicSkillEffects.TryGetValue(sk.effectType, out effect);

            if (effect == null)
            {
                return;
            }

            float result = effect.Process(context, sk, target);

            if (result > 0)
            {
                if (!atkList.Contains(target))
                {
                    atkList.Add(target);
                }
            }

            context.TotalDmg += result;
        }

        /// <summary>
        /// For a dead actor, fires each trigger-type skill whose condition is 5 with conParam[0] 2
        /// and whose trigger count is not used up, through TriggerSkill with a context in which the
        /// actor is both user and target. With handInvoke, the channel that TriggerSkill creates is
        /// enabled for round end and played, and the result reports whether a channel exists;
        /// without it the result stays false.
        /// </summary>
        public bool TriggerDeadSkill(ActorController actor, bool handInvoke = false )
        {
            if (!actor.IsDead)
            {
                return false;
            }
            // One context, and so one lazily created channel, is shared by every death skill of
            // this actor.
            SkillContext context = new SkillContext();
            context.User = actor;
            context.Target = actor;

            bool retValue = false;

            for (int i = 0; i < actor.SkillList.Count; ++i)
            {
                SimpleSkillData sk = actor.SkillList[i];
                SkillData skData = this.GetSkillDataByID(sk.id);
                if (skData == null)
                {
                    continue;
                }

                if (skData.useType != (int)SkillUseType.Trigger)
                {
                    continue;
                }

                // A triggerCount of 0 or less means unlimited, as in CanUseSkill.
                if (skData.triggerCount > 0 && sk.triggerTimes >= skData.triggerCount)
                {
                    continue;
                }

                if (skData.condition == 5 && skData.conParam[0] == 2)
                {
                    // Reassigned for each matching skill, so the last match decides the return
                    // value.
                    retValue = handInvoke;
                    TriggerSkill(context.User, i, context, null);
                    if (handInvoke)
                    {
                        retValue = context.PlayChannel != null;
                        if (retValue)
                        {
                            context.PlayChannel.TriggerRoundEndEnable(true);
                            context.PlayChannel.Play();
                        }
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Skills of Deadborn use type never start triggers. The user's skills are tried first,
        /// skipping indices already triggered in this cast; the target's skills follow with no
        /// triggerInfo, so they are not deduplicated across the cast's targets.
        /// </summary>
        private void CheckSkillTrigger(SkillData skillData, SkillContext context, SkillTriggerInfo triggerInfo )
        {
            if (skillData.useType == (Int32)SkillUseType.Deadborn)
            {
                return;
            }

            for (int i = 0; i < context.User.SkillList.Count; ++i )
            {
                // ListTriggered holds slot indices, so a slot fires at most once per cast from the
                // user's side.
                if (triggerInfo.ListTriggered.Contains(i))
                {
                    continue;
                }

                TriggerSkill(context.User, i, context, triggerInfo);
            }

            // 关于目标的被动技能
            if (context.User != context.Target)
            {
                // Skipped when the skill hits its own caster, so self-targeted skills do not try
                // the caster's skills twice.
                for (int i = 0; i < context.Target.SkillList.Count; ++i)
                {
                    TriggerSkill(context.Target, i, context, null);
                }
            }
        }

        /// <summary>
        /// Fires one passive slot when its row is trigger-type, not blocked by the inline-type
        /// rule, under its trigger count, and its condition holds for this context. It then queues
        /// or casts the skill, counts the use, and records the slot in triggerInfo when one is
        /// given.
        /// </summary>
        public void TriggerSkill(ActorController actor, Int32 skillIdx, SkillContext context, SkillTriggerInfo triggerInfo)
        {
            SimpleSkillData sk = actor.SkillList[skillIdx];
            SkillData skData = this.GetSkillDataByID(sk.id);

            if ( skData == null )
            {
                return;
            }

            // check if it's required skill-trigger
            if ( skData.useType != (int)SkillUseType.Trigger )
            {
                return;
            }

            // An IntOps skill is not fired by a cast whose own skill is IntOps, which stops such
            // skills from setting each other off.
            if ( skData.skillType == (int)SkillType.IntOps )
            {
                var dstSkillData = this.GetSkillDataByID(context.SkillID);

                // 过滤内联类型的技能
                if ( dstSkillData != null && dstSkillData.skillType == (int)SkillType.IntOps )
                {
                    return;
                }
            }

            if ( skData.triggerCount > 0 && sk.triggerTimes >= skData.triggerCount )
            {
                return;
            }

            // From the user's side the other party is the cast target; from the target's side it
            // is the user. Only the user's side sees KillExActor.
            ActorController target = context.User;
            bool extarTargetKill = false;
            if (actor == context.User )
            {
                target = context.Target;
                extarTargetKill = context.KillExActor;
            }

            // While BattleController.Instance.IsSkillUse is false, triggered skills aimed at a
            // single enemy are suppressed.
            if (!BattleController.Instance.IsSkillUse && skData.targetType == (Int32)SkillTarget.EnemySingle)
            {
                return;
            }

            bool triggerCon = false;

            // Buff and HP conditions reuse CheckSkillTargetCondition with conParam as direction
            // flag and operand, applied to either the other party or the actor itself depending on
            // the condition.
            if (skData.condition == (Int32)SkillTriggerCondition.TriTargetBuffChange)
            {
                triggerCon = CheckSkillTargetCondition(target, (int)SkillTargetCondition.HasBuff, skData.conParam);
            }
            else if (skData.condition == (Int32)SkillTriggerCondition.TriSelfBuffChange ||
                        skData.condition == (Int32)SkillTriggerCondition.TriSelfBuffIsForceCondition )
            {
                triggerCon = CheckSkillTargetCondition(actor, (int)SkillTargetCondition.HasBuff, skData.conParam);
            }
            else if (skData.condition == (Int32)SkillTriggerCondition.TriTargetHpChange)
            {
                triggerCon = CheckSkillTargetCondition(target, (Int32)SkillTargetCondition.HpPercentLower, skData.conParam);
            }
            else if ( skData.condition == (Int32)SkillTriggerCondition.TriSelfHpChange ||
                      skData.condition == (Int32)SkillTriggerCondition.TriSelfHpChangedToCondition )
            {
                triggerCon = CheckSkillTargetCondition(actor, (int)SkillTargetCondition.HpPercentLower, skData.conParam);
            }
            else if (skData.condition == (Int32)SkillTriggerCondition.TriSelfAtkAction)
            {
                // Kill fires only on the user's side when the other party died or an extra target
                // was killed; conParam[1] 0 accepts any skill, while any other value must equal
                // the cast's SkillID. Death fires on either side when the actor is dead. Critical
                // and Miss fire on the user side; Being_Critical and Dodge only on the target
                // side, because the user side never reaches those branches.
                if (skData.conParam[0] == (Int32)SkillTriggerType.Kill &&
                    actor == context.User )
                {
                    if (target.IsDead || extarTargetKill )
                    {
                        if ( skData.conParam[1] == 0 || skData.conParam[1] == context.SkillID )
                        {
                            triggerCon = true;
                        }
                    }
                }
                else if (skData.conParam[0] == (Int32)SkillTriggerType.Death && actor.IsDead)
                {
                    triggerCon = true;
                }
                else if (actor == context.User)
                {
                    if (skData.conParam[0] == (Int32)SkillTriggerType.Critical && context.CriticalHit)
                    {
                        triggerCon = true;
                    }
                    else if (skData.conParam[0] == (Int32)SkillTriggerType.Miss && context.Miss)
                    {
                        triggerCon = true;
                    }
                }
                else if (skData.conParam[0] == (Int32)SkillTriggerType.Being_Critical && context.CriticalHit)
                {
                    triggerCon = true;
                }
                else if (skData.conParam[0] == (Int32)SkillTriggerType.Dodge && context.Miss)
                {
                    triggerCon = true;
                }
            }

            if (!triggerCon)
            {
                return;
            }

            // filter targets.
            ActorController target2 = actor;
            // Enemy-aimed types hit the other party; every other type is cast on the triggering
            // actor itself.
            if (skData.targetType == (Int32)SkillTarget.EnemySingle
                || skData.targetType == (Int32)SkillTarget.EnemyTeam
                || skData.targetType == (Int32)SkillTarget.EnemySingleRandomTeam)
            {
                target2 = target;
            }

            // Created once per context and reused by later triggers that share it.
            if (context.PlayChannel == null)
            {
                context.PlayChannel = GameLayer.SkillSystem.CurBattle.skillPlayer.CreateChannel();
            }

            bool retvalue = true;

            // triggerOther 0 casts the triggered skill with checkTrigger false, so its hits fire
            // only death skills, not further passives.
            if ( skData.triggerOther == 0 )
            {
                retvalue = false;
            }

            // During a resolving cast the skill is queued and replayed after it; otherwise it is
            // cast immediately on the context's channel.
            if (_curSkillCacheList != null)
            {
                AddSkillCache(actor, target2, skData, sk.level, retvalue);
            }
            else
            {
                UseSkillDirectly(actor, target2, skData, sk.level, context.PlayChannel, retvalue);
            }

            // Counted when queued, so a queued skill counts toward triggerCount before it actually
            // resolves.
            sk.triggerTimes++;
            actor.AIData.AtkCount++;
            actor.AIData.ListSkillUsed.Add(skData.ID);
            actor.AIData.AddSkillTimes(skData.ID);
            actor.AIData.AddSkillTypeTimes(skData.skillType);

            if (triggerInfo != null)
            {

                // Marks the slot so CheckSkillTrigger does not fire it again for later targets of
                // the same cast.
                triggerInfo.ListTriggered.Add(skillIdx);
            }
        }

        /// <summary>
        /// Applies every Deadborn self-only skill to its owner through UseSingleSkill with no
        /// channel and with triggers off; Deadborn skills with any other target type are skipped.
        /// Each skill gets a fresh triggerInfo.
        /// </summary>
        public void TriggerBirthSkill(ActorController actor)
        {
            for (Int32 i = 0; i < actor.SkillList.Count; ++i)
            {
                SimpleSkillData sk = actor.SkillList[i];
                SkillData skData = this.GetSkillDataByID(sk.id);

                if (skData == null || skData.useType != (int)SkillUseType.Deadborn)
                {
                    continue;
                }

                if (skData.targetType != (Int32)SkillTarget.SelfOnly)
                {
                    continue;
                }
                SkillTriggerInfo triggerInfo = new SkillTriggerInfo();
                // Caster and target are the same actor, so the dodge roll, which needs opposing
                // teams, is never made here.
                UseSingleSkill(actor, actor, skData, sk.level, triggerInfo, null, false);
            }
        }

        /// <summary>
        /// Physical damage from PhyAtk against PhyDef, with a softer curve while attack is at most
        /// nine times defense. Example: attack 100 and defense 20 give 10000/201, about 49.75;
        /// attack 300 is above 180, giving 90000/320 = 281.25. The base is then scaled by factor
        /// plus addend, multiplied on a crit by a random value between 1.8 and 3, clamped at 0 and
        /// rounded up, so 281.25 becomes 282.
        /// </summary>
        public float CalcPhyDmg(ActorController caster, ActorController target, float factor, float addend, bool isCriticalHit)
        {
            float targetDef = target.battleAtt.PhyDef;
            // Negative defense is raised to 1, not 0.
            if (targetDef < 0)
            {
                targetDef = 1;
            }
            float casterAtk = caster.battleAtt.GetAttr(AttrType.PhyAtk);
            float dmg = 0f;
            // Returns 0 when attack and defense together are close to zero, instead of using the
            // curve.
            if ( (casterAtk + targetDef) < float.Epsilon)
            {
                dmg = 0;
            }
            else if ( casterAtk <= targetDef * 9)
            {
                dmg = casterAtk * casterAtk / (targetDef * 10f + 1f);
            }
            else
            {
                dmg = casterAtk * casterAtk / (casterAtk + targetDef);
            }

            dmg = dmg * factor + addend;

            if (isCriticalHit)
            {
                // The crit multiplier is rolled independently for each call.
                float factor2 = BattleRandom.Range(1.8f, 3f);
                dmg = dmg * factor2;
            }

            // 小于 0 的值修正为0
            if (dmg < 0)
            {
                dmg = 0;
            }
            return Mathf.Ceil(dmg);
        }

        /// <summary>
        /// Same curve as CalcPhyDmg, but using MagicAtk read directly from battleAtt and MagicDef.
        /// Example: attack 50 and defense 10 give 2500/101, about 24.75, rounded up to 25 with
        /// factor 1 and addend 0.
        /// </summary>
        public float CalcMagicDmg(ActorController caster, ActorController target, float factor, float addend, bool isCriticalHit)
        {
            float targetDef = target.battleAtt.MagicDef;
            if (targetDef < 0)
            {
                targetDef = 1;
            }
            float casterAtk = caster.battleAtt.MagicAtk;
            float dmg = 0f;
            if ((casterAtk + targetDef) < float.Epsilon)
            {
                dmg = 0;
            }
            else if (casterAtk <= targetDef * 9)
            {
                dmg = casterAtk * casterAtk / (targetDef * 10f + 1f);
            }
            else
            {
                dmg = casterAtk * casterAtk / (casterAtk + targetDef);
            }

            // 加成后的值
            dmg = dmg * factor + addend;

            if (isCriticalHit)
            {
                float factor2 = BattleRandom.Range(1.8f, 3f);
                dmg = dmg * factor2;
            }

            // 小于 0 的值修正为0
            if (dmg < 0)
            {
                dmg = 0;
            }
            return Mathf.Ceil(dmg);
        }

        /// <summary>
        /// Heal amount from the caster's Cure attribute, clamped at 0 before scaling and then
        /// rounded up; for example, Cure 80, factor 1.5 and addend 10 give 130.
        /// </summary>
        public float CalcCure(ActorController caster, float factor, float addend)
        {
            float dmg = caster.battleAtt.GetAttr(AttrType.Cure);
            if (dmg < 0)
            {
                dmg = 0;
            }
            return Mathf.Ceil(dmg * factor + addend);
        }

        public void AcquireSkill(int skillID)
        {
        }

        /// <summary>
        /// Raises an effect value by level; level 1 or below changes nothing. Factor-type effects
        /// add levelAddVal*(level-1) divided by Define.c_10000_Float to factor; any other type adds
        /// levelAddVal*(level-1) to val, so level 4 with 25 adds 75. The product is computed as an
        /// int before conversion.
        /// </summary>
        public void AddEffectLevelVal(int level, int levelAddType, int levelAddVal,
                                        ref float factor, ref float val)
        {
            if (level <= 1)
            {
                return;
            }

            if (levelAddType == (int)EffectValAddType.factor)
            {
                factor = factor + levelAddVal * (level-1) / Define.c_10000_Float;
            }
            else
            {
                val = val + levelAddVal * (level - 1);
            }
        }

        /// <summary>
        /// Id of the last skill passed to GetSkillDescParams, including its own next-level call
        /// with the same id.
        /// </summary>
        public int curSkilldescId
        {
            get;
            private set;
        }

        /// <summary>
        /// Gathers description arguments in effect order: pre-effect, main effects and extra
        /// effects up to their first 0, then the after-effect. Each effect adds whatever strings
        /// its handler's GetDesc produces for this level. Effects without a row or handler add
        /// nothing, so later arguments move to lower indices.
        /// </summary>
        public List<string> GetSkillDescParams(int id, int level, bool showNextLevel = false)
        {
            curSkilldescId = id;
            List<string> strParams = new List<string>();
            SkillData skData = this.GetSkillDataByID(id);

            if (skData == null)
            {
                return strParams;
            }

            if (skData.preEffect != (int)SkillEffect.None)
            {
                List<string> strList = new List<string>();
                if (GetSkillEffectDesc(skData.preEffect, level, out strList))
                {
                    AddExParams(strParams, strList);
                }
            }

            for (Int32 i = 0; i < skData.effect.Length; ++i)
            {
                if (skData.effect[i] == (int)SkillEffect.None)
                {
                    break;
                }
                List<string> strList = new List<string>();
                if (!GetSkillEffectDesc(skData.effect[i], level, out strList))
                {
                    continue;
                }
                AddExParams(strParams, strList);
            }

            // Unlike ExcuteEffectEx, this loop stops at the first 0 entry in effectEx.
            for (Int32 i = 0; i < skData.effectEx.Length; ++i)
            {
                if (skData.effectEx[i] == (int)SkillEffect.None)
                {
                    break;
                }
                List<string> strList = new List<string>();
                if (!GetSkillEffectDesc(skData.effectEx[i], level, out strList))
                {
                    continue;
                }
                AddExParams(strParams, strList);
            }

            if (skData.afterEffect != (int)SkillEffect.None)
            {
                List<string> strList = new List<string>();
                if (GetSkillEffectDesc(skData.afterEffect, level, out strList))
                {
                    AddExParams(strParams, strList);
                }
            }

            // Compares with the strings for level+1 and appends each changed one in color tags:
            // "120" becoming "150" turns into "120[FFC000](150)[FFFFFF]". The inner call passes no
            // showNextLevel, so recursion goes only one level deep, and the next level must yield
            // at least as many strings as this one.
            if (showNextLevel)
            {
                String nextLevelColor = "[FFC000]";   //orange
                String restoreColor = "[FFFFFF]";

                List<string> nextLevelStrParams = GetSkillDescParams(id, level + 1);
                Int32 count = strParams.Count;

                for (int i = 0; i < count; ++i)
                {
                    if (!strParams[i].Equals(nextLevelStrParams[i]))
                    {
                        strParams[i] += nextLevelColor + "(" + nextLevelStrParams[i] + ")" + restoreColor;
                    }
                }
            }

            return strParams;
        }

        /// <summary>
        /// Formats the localized desc with the gathered arguments plus five placeholders that
        /// reproduce their own index text. With three arguments, indices 3 to 7 receive "{3}" to
        /// "{7}", so a template can refer to up to five indices past the real arguments and still
        /// format.
        /// </summary>
        public string GetSkillDesc(int id, int level, bool showNextLevel = false )
        {
            List<string> strParams = GetSkillDescParams(id, level, showNextLevel);

            for (int i = 0; i < 5; ++i)
            {
                strParams.Add("{" + strParams.Count + "}");
            }

            SkillData sd = this.GetSkillDataByID(id);
            string result = Localization.Format(sd.desc, strParams.ToArray());
            return result;
        }

        /// <summary>
        /// Joins the entries after a leading newline, each preceded by a space: ["a","b"] becomes
        /// "\n a b".
        /// </summary>
        private string List2String(List<string> str)
        {
            string r = "\n";
            foreach (var p in str)
            {
                r += " " + p;
            }
            return r;
        }

        /// <summary>
        /// Appends in order, so the argument indices follow the order in which effects were
        /// visited.
        /// </summary>
        private void AddExParams(List<string> orignalParams, List<string> addParams)
        {
            foreach (var param in addParams)
            {
                orignalParams.Add(param);
            }
        }

        /// <summary>
        /// Returns false with an empty list when the effect row or its handler is missing;
        /// otherwise the handler decides both the result and the strings.
        /// </summary>
        private bool GetSkillEffectDesc(Int32 effId, Int32 level, out List<string> effDesc)
        {
            effDesc = new List<string>();
            SkillEffectData sk = _skillEffDataMgr.GetData(effId) as SkillEffectData;

            if (sk == null)
            {
                return false;
            }

            ISkillEffect effect = null;
            _dicSkillEffects.TryGetValue(sk.effectType, out effect);

            if (effect == null)
            {
                return false;
            }

            return effect.GetDesc(sk, level, out effDesc);
        }

        /// <summary>
        /// Falls back to a fixed localization key when the mercenary's soulmate buff id has no buff
        /// row; otherwise localizes the mercenary's own soulmate text key.
        /// </summary>
        public string GetSoulmateDesc(Int32 merBaseID)
        {
            var merData = GameLayer.MercenarySystem.GetBaseData(merBaseID);
            var buffData = GetBuffData(merData.soulmateBuff);

            if (buffData == null)
            {
                return Localization.Get("soulmate_desc_nosoulmate");
            }
            return Localization.Get(merData.soulmateDesc);
        }

        /// <summary>
        /// Same pattern as GetSoulmateDesc, using the mercenary's assist buff and assist text.
        /// </summary>
        public string GetAssistDesc(Int32 merBaseID)
        {
            var merData = GameLayer.MercenarySystem.GetBaseData(merBaseID);
            var buffData = GetBuffData(merData.assistBuff);

            if (buffData == null)
            {
                return Localization.Get("assist_desc_noassist");
            }
            return Localization.Get(merData.assistDesc);
        }

        /// <summary>
        /// Builds a Hit-phase command whose source is context.User and whose single target uses the
        /// team offset, with Enemy actors placed after TeamMemberMax. When the user is acting on
        /// itself while dead, the command gets End phase instead.
        /// </summary>
        public static SkillPlayer.Command CreateSkillPlayerDmgCommand(
                SkillContext context, SkillPlayer.CommandType type, Int32 dmg, ActorController target)
        {
            BattleController battle = GameLayer.SkillSystem.CurBattle;
            var command = new SkillPlayer.Command()
            {
                phase = SkillPlayer.Phase.Hit,
                type = type,
                teamID = (byte)context.User.actorTeam,
                actorID = (byte)context.User.index,
                number = dmg,
            };

            if (context.User == target && context.User.IsDead)
            {
                command.phase = SkillPlayer.Phase.End;
            }

            Int32 teamID = 0;
            if (target.actorTeam == ActorController.Team.Enemy)
            {
                teamID = BattleController.TeamMemberMax;
            }
            // If TeamMemberMax is 6, an enemy at index 1 is encoded as 7 and a non-enemy at index
            // 1 as 1.
            command.targets.Add(teamID + target.index);
            return command;
        }

        /// <summary>
        /// Turns a scaled threshold into percent text: 2550 gives "25.5%" and 3000 gives "30%".
        /// </summary>
        private string GetPercent(int param)
        {
            float result = param / 100f;

            return result + "%";
        }

        #region 处理技能描述新增信息
        /// <summary>
        /// Builds the text for an after-effect condition with the trigger label. Buff conditions
        /// show GetBuffDesc of conParam[1], HP conditions show GetPercent of it, and conParam[0] 0
        /// picks the below or has wording over the over or lost wording. Other condition codes give
        /// an empty string.
        /// </summary>
        private string GetAfterSkillTriggerCon(int conType, int[] conParam, string skillName)
        {
            string trigger_desc = Localization.Get("skillinfo_trigger_desc");
            ISkillSystem m_skillManage = GameLayer.SkillSystem;
            string result = string.Empty;

            switch (conType)
            {
                case (int)SkillAfterCondtion.TargetBuffChange:
                    {
                        string strTemp = conParam[0] == 0 ? "skillinfo_targetbuff_desc" : "skillinfo_targetbufflose_desc";
                        result += Localization.Format(strTemp, GetBuffDesc(conParam[1]), trigger_desc);
                        break;
                    }
                case (int)SkillAfterCondtion.UserBuffChange:
                    {
                        string strTemp = conParam[0] == 0 ? "skillinfo_buff_desc" : "skillinfo_bufflose_desc";
                        result += Localization.Format(strTemp, GetBuffDesc(conParam[1]), trigger_desc);
                        break;
                    }
                case (int)SkillAfterCondtion.TargetHpChange:
                    {
                        string strTemp = conParam[0] == 0 ? "skillinfo_targethpblow_desc" : "skillinfo_targethpover_desc";
                        result += Localization.Format(strTemp, GetPercent(conParam[1]), trigger_desc);
                        break;
                    }
                case (int)SkillAfterCondtion.UserHpChange:
                    {
                        string strTemp = conParam[0] == 0 ? "skillinfo_hpblow_desc" : "skillinfo_hpover_desc";
                        result += Localization.Format(strTemp, GetPercent(conParam[1]), trigger_desc);
                        break;
                    }
                case (int)SkillAfterCondtion.SelfAtk:
                    {
                        // Critical, Miss and Kill each pick their own template with the trigger
                        // label and skill name; any other code adds nothing.
                        int param0 = conParam[0];
                        if (param0 == (int)SkillTriggerType.Critical)
                        {
                            string strTemp = "skillinfo_critical_desc";
                            result += Localization.Format(strTemp,
                                         trigger_desc, skillName);
                        }
                        else if (param0 == (int)SkillTriggerType.Miss)
                        {
                            string strTemp = "skillinfo_miss_desc";
                            result += Localization.Format(strTemp,
                                         trigger_desc, skillName);
                        }
                        if (param0 == (int)SkillTriggerType.Kill)
                        {
                            string strTemp = "skillinfo_kill_desc";
                            result += Localization.Format(strTemp,
                                         trigger_desc, skillName);
                        }
                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// Builds the activation or trigger condition text for a skill. Rows with condition
        /// TriBasicSkill show nothing. Active skills pass the active label and trigger skills the
        /// trigger label as a format argument, and any other use type gives an empty string.
        /// </summary>
        public string GetSkillTriggerrCon(Int32 id)
        {
            ISkillSystem m_skillManage = GameLayer.SkillSystem;
            string result = string.Empty;
            SkillData data = this.GetSkillDataByID(id);
            // 0表示没有触发目标，先不显示
            if (data.condition == (int)SkillTriggerCondition.TriBasicSkill && data.useType == (int)SkillUseType.Actived)
            {
                return result;
            }

            if (data.condition == (int)SkillTriggerCondition.TriBasicSkill && data.useType == (int)SkillUseType.Trigger)
            {
                return result;
            }

            string skillName = Localization.Get(data.name);

            // For active skills the condition decides which party and which buff or HP threshold
            // the text describes, with GetPercent turning thresholds into percent text.
            if (data.useType == (int)SkillUseType.Actived)
            {
                string active_desc = Localization.Get("skillinfo_active_desc");

                if (data.condition == (int)SkillTriggerCondition.TriEnemyBuffChange)  // 敌方状态变化
                {
                    string strTemp = data.conParam[0] == 0 ? "skillinfo_enemybuff_desc" : "skillinfo_enemybuff_desc";
                    result += Localization.Format(strTemp, GetBuffDesc(data.conParam[1]), active_desc);
                }
                else if (data.condition == (int)SkillTriggerCondition.TriSelfBuffChange)
                {
                    string strTemp = data.conParam[0] == 0 ? "skillinfo_selfbuff_desc" : "skillinfo_selfbufflose_desc";
                    result += Localization.Format(strTemp, GetBuffDesc(data.conParam[1]), active_desc);
                }
                else if (data.condition == (int)SkillTriggerCondition.TriEnemyHpChange)
                {
                    if (data.conParam[0] == 0)
                    {
                        result += Localization.Format("skillinfo_enemyhpblow_desc", GetPercent(data.conParam[1]), active_desc);
                    }
                    else
                    {
                        result += Localization.Format("skillinfo_enemyhpover_desc", GetPercent(data.conParam[1]), active_desc);
                    }
                }
                else if (data.condition == (int)SkillTriggerCondition.TriSelfHpChange)
                {
                    if (data.conParam[0] == 0)
                    {
                        result += Localization.Format("skillinfo_selfhpblow_desc", GetPercent(data.conParam[1]), active_desc);
                    }
                    else
                    {
                        result += Localization.Format("skillinfo_selfhpover_desc", GetPercent(data.conParam[1]), active_desc);
                    }
                }
                else if (data.condition == (int)SkillTriggerCondition.TriSelfHpIsCondition )
                {
                    if (data.conParam[0] == 0)
                    {
                        result += Localization.Format("skillinfo_hpblow_desc", GetPercent(data.conParam[1]), active_desc);
                    }
                    else
                    {
                        result += Localization.Format("skillinfo_hpover_desc", GetPercent(data.conParam[1]), active_desc);
                    }
                }
                else if (data.condition == (int)SkillTriggerCondition.TriSelfBuffIsForceCondition)
                {
                    string strTemp = data.conParam[0] == 0 ? "skillinfo_buff_desc" : "skillinfo_bufflose_desc";
                    result += Localization.Format(strTemp, GetBuffDesc(data.conParam[1]), active_desc);
                }
                else if (data.condition == (int)SkillTriggerCondition.TriSelfAtkAction)   // 本身的攻击动作
                {
                    // Attack-action texts take the label and the localized skill name; codes other
                    // than Kill, Death, Critical and Dodge add nothing.
                    int param0 = data.conParam[0];
                    if (param0 == (int)SkillTriggerType.Kill)
                    {
                        result += Localization.Format("skillinfo_kill_desc", active_desc, skillName);
                    }
                    else if (param0 == (int)SkillTriggerType.Death)
                    {
                        result += Localization.Format("skillinfo_bekill_desc", active_desc, skillName);
                    }
                    else if (param0 == (int)SkillTriggerType.Critical)
                    {
                        result += Localization.Format("skillinfo_critical_desc", active_desc, skillName);
                    }
                    else if (param0 == (int)SkillTriggerType.Dodge)
                    {
                        result += Localization.Format("skillinfo_dodge_desc", active_desc, skillName);
                    }
                }
            }
            else if (data.useType == (int)SkillUseType.Trigger)
            {
                string trigger_desc = Localization.Get("skillinfo_trigger_desc");
                // conParam[0] is read before the condition is checked, so every trigger-type row
                // needs at least one conParam entry.
                int param = data.conParam[0];
                if (data.condition == (int)SkillTriggerCondition.TriSelfAtkAction)  // 自己的攻击动作触发
                {
                    if (param == (int)SkillTriggerType.Kill)
                    {
                        result += Localization.Format("skillinfo_kill_desc",trigger_desc, skillName);
                    }
                    else if (param == (int)SkillTriggerType.Death)
                    {
                        result += Localization.Format("skillinfo_bekill_desc",trigger_desc, skillName);
                    }
                    else if (param == (int)SkillTriggerType.Critical)
                    {
                        result += Localization.Format("skillinfo_critical_desc",trigger_desc, skillName);
                    }
                    else if (param == (int)SkillTriggerType.Being_Critical)
                    {
                        result += Localization.Format("skillinfo_becritical_desc",trigger_desc, skillName);
                    }
                    else if (param == (int)SkillTriggerType.Miss)
                    {
                        result += Localization.Format("skillinfo_miss_desc", trigger_desc, skillName);
                    }
                    else if (param == (int)SkillTriggerType.Dodge)
                    {
                        result += Localization.Format("skillinfo_dodge_desc",trigger_desc, skillName);
                    }
                }
                else if (data.condition == (int)SkillTriggerCondition.TriTargetBuffChange)
                {
                    // conParam[0] 0 selects the gained-buff wording and any other value the
                    // lost-buff wording.
                    string strTemp = data.conParam[0] == 0 ? "skillinfo_targetbuff_desc" : "skillinfo_targetbufflose_desc";
                    result += Localization.Format(strTemp, GetBuffDesc(data.conParam[1]), trigger_desc);
                }
                else if (data.condition == (int)SkillTriggerCondition.TriSelfBuffChange)
                {
                    string strTemp = data.conParam[0] == 0 ? "skillinfo_buff_desc" : "skillinfo_bufflose_desc";
                    result += Localization.Format(strTemp, GetBuffDesc(data.conParam[1]), trigger_desc);
                }
                else if (data.condition == (int)SkillTriggerCondition.TriTargetHpChange)
                {
                    string strTemp = data.conParam[0] == 0 ? "skillinfo_targethpblow_desc" : "skillinfo_targethpover_desc";
                    result += Localization.Format(strTemp, GetPercent(data.conParam[1]), trigger_desc);
                }
                else if (data.condition == (int)SkillTriggerCondition.TriSelfHpChange)
                {
                    string strTemp = data.conParam[0] == 0 ? "skillinfo_hpblow_desc" : "skillinfo_hpover_desc";
                    result += Localization.Format(strTemp, GetPercent(data.conParam[1]), trigger_desc);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Maps single power-of-two status ids from 1 to 512 to localized names; any other id,
        /// including a sum of several such values, gives an empty string.
        /// </summary>
        public string GetBuffDesc(Int32 stateId)
        {
            string str_state = string.Empty;
            if (stateId == 1)
            {
                str_state = Localization.Get("BuffEffect_Stun_desc");
            }
            else if (stateId == 2)
            {
                str_state = Localization.Get("BuffEffect_Silence_desc");
            }
            else if (stateId == 4)
            {
                str_state = Localization.Get("BuffEffect_Burned_desc");
            }
            else if (stateId == 8)
            {
                str_state = Localization.Get("BuffEffect_Chaos_desc");
            }
            else if (stateId == 16)
            {
                str_state = Localization.Get("BuffEffect_Taunt_desc");
            }
            else if (stateId == 32)
            {
                str_state = Localization.Get("BuffEffect_Bleeding_desc");
            }
            else if (stateId == 64)
            {
                str_state = Localization.Get("BuffEffect_Poison_desc");
            }
            else if (stateId == 128)
            {
                str_state = Localization.Get("BuffEffect_Frozen_desc");
            }
            else if (stateId == 256)
            {
                str_state = Localization.Get("BuffEffect_Shield_desc");
            }
            else if (stateId == 512)
            {
                str_state = Localization.Get("BuffEffect_Flag_desc");
            }
            return str_state;
        }
      
        #endregion

        public void ErrorDispatcher(CProto.command cmd, ErrorCodeDef.CONSTANT errorCode)
        {

        }

    }
}
