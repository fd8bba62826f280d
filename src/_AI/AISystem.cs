/*
 * Drives battle AI for mercenaries and monsters through three int-keyed registries filled in the
 * constructor: condition checkers, target filters and AI instances. An actor's AI instance comes
 * from its mercenary or monster data, falling back to id 0. OnBirth, BeforeAttack and AfterAttack
 * are per-actor hooks. Each asks the instance for a target with a priority, stores a positive
 * result and its special skill list in AIData, and otherwise falls back to a random living member
 * of the target team. BeforeAttack also writes the delay and substitution flags into AIData, and
 * AfterAttack clears temporary AI data on both teams.
 */
using UnityEngine;
using System.Collections.Generic;

namespace _AI
{
    public class AISystem : IAISystem
    {
        /// <summary>
        /// Keyed by the integer value of EAIConditionType, since CheckCondition looks entries up by
        /// casting the enum.
        /// </summary>
        Dictionary<int, IAICondition> _dicConditions = new Dictionary<int, IAICondition>();
        /// <summary>
        /// Keyed by the integer value of ESelectTarget. SelectTarget hands the same working list to
        /// up to three of these in turn.
        /// </summary>
        Dictionary<int, ITargetSelect> _dicTarSelects = new Dictionary<int, ITargetSelect>();

        /// <summary>
        /// Keyed by each instance's own GetID. Key 0 also serves as the fallback in GetActorAI.
        /// </summary>
        Dictionary<int, AIInst> _dicAI = new Dictionary<int, AIInst>();

        /// <summary>
        /// All tables are filled before any hook can run. Dictionary.Add throws on a duplicate
        /// condition or selector key, while RegisterAI keeps the first instance for an id.
        /// </summary>
        public AISystem()
        {
            RegisterAICondition();
            RegisterTargetSelector();
            RegisterAIInst();
        }

        /// <summary>
        /// Lets the actor's AI set itself up, then seeds its first target and skill. A priority
        /// above zero is stored so AfterAttack can later compare fresh picks against it.
        /// </summary>
        public void OnBirth(ActorController actor)
        {
            AIInst ai = GetActorAI(actor);

            // Actors with no data row, or no matching AI and no id-0 fallback, keep whatever
            // target they already had.
            if (ai == null) return;

            ai.OnBirth(actor);

            ActorController tarActor = null;
            int[] specialSkill;
            int priority = ai.GetTarget(actor, out tarActor, out specialSkill);

            if (priority > 0)
            {
                actor.AIData.AITarget = tarActor;
                actor.AIData.AIPriority = priority;
                actor.AIData.InitSkillSpecialList(specialSkill);
                actor.target = tarActor;
            }
            else
            {
                actor.target = GetDefaultTarget(actor);
                actor.AIData.AITarget = actor.target;
            }

            // Read after the special skill list is set, so the index reflects the plan just
            // stored.
            actor.CurrentSkillIdx = actor.AIData.GetCurSkill();
        }




        /// <summary>
        /// Prepares a non-player actor for its turn: it clears a dead forced target and records
        /// whether to wait. It then either queues a substitution or refreshes a stale target and
        /// checks it against the chosen skill.
        /// </summary>
        public void BeforeAttack(ActorController actor)
        {
            // Player-team actors return here, so none of the AIData flags below are rewritten for
            // them.
            if (actor.actorTeam == ActorController.Team.Player)
            {
                return;
            }

            if (actor.forcetarget != null)
            {
                if (actor.forcetarget.IsDead == true)
                    actor.forcetarget = null;
            }

            AIInst ai = GetActorAI(actor);
            // This path returns before the delay and switch flags are rewritten, so whatever
            // AIData already holds stays in place.
            if (ai == null)
            {
                actor.target = GetDefaultTarget(actor);
                return;
            }

            //判断是否需要延迟
            float delay = 0;
            // WaitBeforeAction both answers whether to wait and outputs the seconds. The two
            // values are stored together for the executor to read.
            actor.AIData.delayAction = ai.WaitBeforeAction(actor, out delay);
            actor.AIData.delayTime = delay;

            //判断是否需要替补
            int alterHero = 0;
            // Reset on every turn so a switch decided earlier does not carry over when the AI
            // declines this time.
            actor.AIData.shouldSwitchHero = false;
            bool switched = false;
            BattleController ctrl = actor.battleController;
            // Substitution is only considered when the battle context enables it. The AI's index
            // points into the alternates list of the actor's own side.
            if (ctrl.context.substitutionFuncOpen == true && ai.SwitchHero(actor, out alterHero))
            {
                List<MercenaryData> alterDatas = actor.IsPlayerTeam ? ctrl.context.playerAlternates : ctrl.context.enemyAlternates;
                // An index outside the list, for example 3 with only 2 alternates, leaves switched
                // false and falls through to normal targeting.
                if (alterHero >= 0 && alterHero < alterDatas.Count)
                {
                    List<ActorController> listAlterActor = actor.IsPlayerTeam ? ctrl.playerAlternateTeam : ctrl.enemyAlternateTeam;

                    MercenaryData altData = alterDatas[alterHero];
                    // The spawned alternate is matched by comparing the data's BaseId with
                    // actorID, and the first match is taken.
                    ActorController altActor = listAlterActor.Find(a => { return altData.BaseId == a.actorID; });

                    // The switch goes ahead when no spawned actor matches or the matching one is
                    // alive, so only a dead alternate blocks it.
                    if (altActor == null || altActor.IsDead == false)
                    {
                        actor.AIData.shouldSwitchHero = true;
                        actor.AIData.alternateIndex = alterHero;
                        switched = true;
                    }
                }
            }

            // With a switch queued, the target and skill are left untouched because the actor is
            // to be replaced rather than attack.
            if (switched == false)
            {

                // A new target is picked only when the current one is missing, dead or off the
                // on-stage team. A living target is kept here, and priority upgrades happen in
                // AfterAttack.
                if (actor.target == null || actor.target.IsDead == true || actor.target.inOnstageTeam == false)
                {
                    ActorController tarActor = null;
                    int[] specialSkill;
                    int priority = ai.GetTarget(actor, out tarActor, out specialSkill);

                    if (priority > 0)
                    {
                        actor.AIData.AITarget = tarActor;
                        actor.AIData.AIPriority = priority;
                        actor.AIData.InitSkillSpecialList(specialSkill);
                        actor.target = tarActor;
                    }
                    else
                    {
                        actor.target = GetDefaultTarget(actor);
                        actor.AIData.AITarget = actor.target;
                        // This fallback also clears the special skill list, so an earlier plan is
                        // not paired with the random target.
                        actor.AIData.InitSkillSpecialList(null);
                    }
                }

                actor.CurrentSkillIdx = actor.AIData.GetCurSkill();
                // The chosen skill may be unable to hit the target, for example a self-only skill,
                // and CheckTarget then replaces the target.
                CheckTarget(actor, actor.CurrentSkillIdx);
            }
        }

        /// <summary>
        /// Re-evaluates targets after any attack. A player attacker refreshes its target team. A
        /// non-player attacker first advances its own skill cursor and then refreshes its own team.
        /// </summary>
        public void AfterAttack(ActorController actor)
        {
            List<ActorController> tarTeam = actor.GetTargetTeam();

            if (actor.IsPlayerTeam == false)
            {
                actor.AIData.MoveNextSkill();
                tarTeam = actor.GetOwnTeam();
            }

            //刷新everyone actor的target
            for (int i = 0; i < tarTeam.Count; ++i)
            {
                if (tarTeam[i].IsDead)
                    continue;

                AIInst ai = GetActorAI(tarTeam[i]);
                if (ai == null) continue;

                ActorController tarActor = null;

                int[] specialSkill;
                int priority = ai.GetTarget(tarTeam[i], out tarActor, out specialSkill);

                // A fresh pick replaces the stored one when its priority is at least as high. For
                // example, with 2 stored, a new 2 retargets while a new 1 keeps the old target.
                if (priority >= tarTeam[i].AIData.AIPriority)
                {
                    tarTeam[i].AIData.AITarget = tarActor;
                    tarTeam[i].AIData.AIPriority = priority;
                    tarTeam[i].AIData.InitSkillSpecialList(specialSkill);
                    tarTeam[i].target = tarActor;
                }
                else if (tarTeam[i].AIData.AIPriority == 0 && tarTeam[i].AIData.AITarget == null)
                {
                    tarTeam[i].target = GetDefaultTarget(tarTeam[i]);
                    tarTeam[i].AIData.AITarget = tarTeam[i].target;
                }

                // Recomputed even when the target is unchanged, because MoveNextSkill or a new
                // special list may have moved the current skill.
                tarTeam[i].CurrentSkillIdx = tarTeam[i].AIData.GetCurSkill();
            }
            //刷新everyone actor的target

            foreach (var team in actor.GetOwnTeam())
                team.AIData.ClearTmpData();

            foreach (var team in actor.GetTargetTeam())
                team.AIData.ClearTmpData();
        }

        /// <summary>
        /// Dispatches to the registered checker for the condition type, and an unregistered type
        /// counts as not met.
        /// </summary>
        public bool CheckCondition(EAIConditionType conType, ActorController actor, EAIConditionTarget tar, 
            ECompareType comp, int param1, int param2, List<ActorController> listTarget)
        {
            if (_dicConditions.ContainsKey((int)conType) == false)
            {
                return false;
            }

            return _dicConditions[(int)conType].CheckCondition(actor, tar, comp, param1, param2, listTarget);
        }

        /// <summary>
        /// Filters a copy of the list, so the caller's list is unchanged, then returns one survivor
        /// at random. An unregistered first selector returns null at once. An unregistered second
        /// or third selector, such as NONE, is skipped.
        /// </summary>
        public ActorController SelectTarget(List<ActorController> listSelect, ESelectTarget selector1, int param1, 
            ESelectTarget selector2 = ESelectTarget.NONE, int param2 = 0, ESelectTarget selector3 = ESelectTarget.NONE, int param3 = 0)
        {
			if (_dicTarSelects.ContainsKey((int)selector1) == false)
            {
                return null;
            }
            List<ActorController> tmpList = new List<ActorController>(listSelect);
            _dicTarSelects[(int)selector1].SelectTarget(param1, tmpList);

            if (_dicTarSelects.ContainsKey((int)selector2))
            {
                _dicTarSelects[(int)selector2].SelectTarget(param2, tmpList);
            }
            if (_dicTarSelects.ContainsKey((int)selector3))
            {
                _dicTarSelects[(int)selector3].SelectTarget(param3, tmpList);
            }

            // Filters can remove every candidate, for example when none match the requested job,
            // and the result is then null.
            if (tmpList.Count == 0)
            {
                return null;
            }

            int rand = BattleRandom.Range(0, tmpList.Count);
            return tmpList[rand];
        }

        /// <summary>
        /// Returns a random living member of the actor's target team, or null when all are dead.
        /// </summary>
        public ActorController GetDefaultTarget(ActorController actor)
        {
            List<ActorController> tarTeam = actor.GetTargetTeam();

            int jobSelect = 0;
            int attrSelect = -1;


            if (jobSelect != 0)
            {
                for (int i = 0; i < tarTeam.Count; i++)
                {
                    if (tarTeam[i].IsDead)
                        continue;
                    if (jobSelect == tarTeam[i].Job)
                    {
                        return tarTeam[i];
                    }
                }
            }

            if (attrSelect != -1)
            {
                ActorController chooseTarget = null;
                int minAttr = int.MaxValue;
                for (int i = 0; i < tarTeam.Count; i++)
                {
                    if (tarTeam[i].IsDead)
                        continue;
                    int tmpAttr = (int)tarTeam[i].battleAtt.GetAttr((AttrType)attrSelect);
                    if (tmpAttr < minAttr)
                    {
                        minAttr = tmpAttr;
                        chooseTarget = tarTeam[i];
                    }
                }
                return chooseTarget;
            }

            return GetRandTarget(tarTeam);
        }

        /// <summary>
        /// Drops the stored AI target only when the given priority equals the stored one. Zero or
        /// any other priority does nothing, so a decision with another priority cannot wipe the
        /// current one.
        /// </summary>
        public void ClearAIData(ActorController actor, int priority)
        {
            if (priority == 0) return;

            if (priority != actor.AIData.AIPriority)
            {
                return;
            }

            actor.AIData.AIPriority = 0;
            actor.AIData.AITarget = null;
            actor.AIData.InitSkillSpecialList(null);
        }



        /// <summary>
        /// The first instance registered for an id wins, and later ones with the same GetID are
        /// ignored.
        /// </summary>
        void RegisterAI(AIInst ai)
        {
            if (_dicAI.ContainsKey(ai.GetID()) == true)
            {
                return;
            }
            _dicAI[ai.GetID()] = ai;
        }

        /// <summary>
        /// Mercenaries read their AI id from mercenary base data and other actors from monster
        /// data, both looked up by actorID. An id with no registered instance falls back to id 0,
        /// if registered.
        /// </summary>
        AIInst GetActorAI(ActorController actor)
        {
            int aiID = 0;
            if (actor.isMercenary)
            {
                Assets.GameLogic.Data.MercenaryBaseData baseData = GameLayer.MercenarySystem.GetBaseData(actor.actorID);
                if (baseData == null)
                {
                    return null;
                }
                aiID = baseData.ai;
            }
            else
            {
                Assets.GameLogic.Data.MonsterData monsterData = GameLayer.BattleSystem.GetMonsterDataByID(actor.actorID);
                if (monsterData == null)
                {
                    return null;
                }
                aiID = monsterData.ai;
            }

            if (_dicAI.ContainsKey(aiID) == false)
            {
                if (_dicAI.ContainsKey(0))
                {
                    return _dicAI[0];
                }
                return null;
            }
            return _dicAI[aiID];
        }

        /// <summary>
        /// Collects the living members and picks one with the battle RNG. An empty or all-dead team
        /// gives null.
        /// </summary>
        ActorController GetRandTarget(List<ActorController> team)
        {           
            List<ActorController> tarList = new List<ActorController>();
            foreach (var actor in team)
            {
                if (actor.IsDead)
                {
                    continue;
                }
                tarList.Add(actor);
            }
            if (tarList.Count == 0)
            {
                return null;
            }
            int rand = BattleRandom.Range(0, tarList.Count);
            return tarList[rand];
        }

        /// <summary>
        /// Weights each usable skill and draws one by walking the cumulative weights. A silenced
        /// caster, or one with no usable skill, gets index 0.
        /// </summary>
        int GetRandSkill(ActorController caster, ActorController target)
        {
            if (caster.battleAtt.Silent) return 0;
            List<int> tmpIdxList = new List<int>();
            List<float> tmpProbList = new List<float>();
            float tmpProbSum = 0;
            int rage = caster.rageManager.Rage;
            for (int i = 0; i < caster.SkillList.Count; ++i)
            {
                if (GameLayer.SkillSystem.CanSelectTarget(caster, i, target))
                {
                    float skillProb = 1f;
                    int skillRage = caster.SkillList[i].rage;
                    if (i == 0)
                    {
                        skillRage = 3;
                    }
                    if (rage > skillRage)
                    {
                        skillProb = 1f / (rage - caster.SkillList[i].rage);
                    }

                    tmpIdxList.Add(i);
                    tmpProbList.Add(skillProb);
                    tmpProbSum += skillProb;

                }
            }

            if (tmpIdxList.Count == 0)
            {
                return 0;
            }

            if (tmpIdxList.Count == 1)
            {
                return tmpIdxList[0];
            }

            // Subtracting each weight until the draw falls under one picks skills in proportion to
            // weight. For example, weights 1 and 0.5 give a sum of 1.5, so a draw of 1.2 lands on
            // the second skill.
            float chooseProb = BattleRandom.Range(0f, tmpProbSum);
            for (int i = 0; i < tmpIdxList.Count; ++i)
            {
                if (chooseProb < tmpProbList[i])
                {
                    return tmpIdxList[i];
                }
                chooseProb = chooseProb - tmpProbList[i];
            }

            return 0;
        }

        /// <summary>
        /// Keeps the target if the skill can select it, and otherwise chooses by skill target type.
        /// Types 1, 3 and 8 draw from the target team, type 7 targets the caster itself, and any
        /// other type draws from the caster's own team. A missing skill record leaves the target
        /// unchanged.
        /// </summary>
        private void CheckTarget(ActorController caster, int skillIdx)
        {
            if (GameLayer.SkillSystem.CanSelectTarget(caster, skillIdx, caster.target))
            {
                return;
            }

            int skillID = caster.SkillList[skillIdx].id;

            Assets.GameLogic.Data.SkillData skillData = GameLayer.SkillSystem.GetSkillDataByID(skillID);

            if (skillData == null)
            {
                return;
            }

            List<ActorController> tarTeam = caster.GetOwnTeam();
            if (skillData.targetType == 1 || skillData.targetType == 3 || skillData.targetType == 8)
            {
                tarTeam = caster.GetTargetTeam();
            }
            else if (skillData.targetType == 7)
            {
                caster.target = caster;
                return;
            }

            caster.target = GetRandTarget(tarTeam);
        }

        /// <summary>
        /// Keys 0 to 13 stand for the EAIConditionType values that CheckCondition casts to int. A
        /// new condition needs its own key here.
        /// </summary>
        void RegisterAICondition()
        {
            _dicConditions.Add(0, new AICon_Job());
            _dicConditions.Add(1, new AICon_Race());
            _dicConditions.Add(2, new AICon_DieCount());
            _dicConditions.Add(3, new AICon_DieNum());
            _dicConditions.Add(4, new AICon_SingleDieCount());
            _dicConditions.Add(5, new AICon_SingleDie());
            _dicConditions.Add(6, new AICon_Rage());
            _dicConditions.Add(7, new AICon_CtrlBuff());
            _dicConditions.Add(8, new AICon_AtkCount());
            _dicConditions.Add(9, new AICon_SingleAtkCount());
            _dicConditions.Add(10, new AICon_Dmg());
            _dicConditions.Add(11, new AICon_SkillCount());
            _dicConditions.Add(12, new AICon_HPRate());
            _dicConditions.Add(13, new AICon_SkillIDCount());
        }
        /// <summary>
        /// NONE gets no entry, and that is how SelectTarget skips unused second and third slots.
        /// </summary>
        void RegisterTargetSelector()
        {
            _dicTarSelects.Add((int)ESelectTarget.ID, new Select_ID());
            _dicTarSelects.Add((int)ESelectTarget.JOB, new Select_Job());
            _dicTarSelects.Add((int)ESelectTarget.RACE, new Select_Race());
            _dicTarSelects.Add((int)ESelectTarget.ATTR_HIGHEST, new Select_AttrHighest());
            _dicTarSelects.Add((int)ESelectTarget.ATTR_LOWEST, new Select_AttrLowest());
            _dicTarSelects.Add((int)ESelectTarget.HPRATE_HI_THAN, new Select_HPRateHiThan());
            _dicTarSelects.Add((int)ESelectTarget.HPRATE_LO_THAN, new Select_HPRateLoThan());
            _dicTarSelects.Add((int)ESelectTarget.RAGE_HIGHEST, new Select_RageHighest());
            _dicTarSelects.Add((int)ESelectTarget.RAGE_LOWEST, new Select_RageLowest());
            _dicTarSelects.Add((int)ESelectTarget.RAGE_HI_THAN, new Select_RageHiThan());
            _dicTarSelects.Add((int)ESelectTarget.RAGE_LO_THAN, new Select_RageLoThan());
            _dicTarSelects.Add((int)ESelectTarget.BUFF_STATUS, new Select_BuffStatus());
            _dicTarSelects.Add((int)ESelectTarget.SKILL_USED, new Select_SkillUsed());
        }

        /// <summary>
        /// Each instance is keyed by its own GetID. The id-0 fallback in GetActorAI depends on one
        /// of these reporting 0.
        /// </summary>
        void RegisterAIInst()
        {
            RegisterAI(new AIInst_Default());
            RegisterAI(new AIInst_Ladder());
            RegisterAI(new AIInst_Test());
            RegisterAI(new AIInst_0001());
            RegisterAI(new AIInst_0002());
            RegisterAI(new AIInst_0003());

            RegisterAI(new AIInst_1000());
            RegisterAI(new AIInst_1001());
            RegisterAI(new AIInst_1002());
            RegisterAI(new AIInst_1003());
            RegisterAI(new AIInst_1004());
            RegisterAI(new AIInst_1005());
            RegisterAI(new AIInst_1006());
            RegisterAI(new AIInst_1007());
            RegisterAI(new AIInst_1008());
            RegisterAI(new AIInst_1009());

            RegisterAI(new AIInst_1010());
            RegisterAI(new AIInst_1011());
            RegisterAI(new AIInst_1012());
            RegisterAI(new AIInst_1013());
            RegisterAI(new AIInst_1014());
            RegisterAI(new AIInst_1015());
            RegisterAI(new AIInst_1016());
            RegisterAI(new AIInst_1017());
            RegisterAI(new AIInst_1018());
            RegisterAI(new AIInst_1019());

            RegisterAI(new AIInst_1020());
            RegisterAI(new AIInst_1021());
            RegisterAI(new AIInst_1022());
            RegisterAI(new AIInst_1023());
            RegisterAI(new AIInst_1024());
            RegisterAI(new AIInst_1025());
            RegisterAI(new AIInst_1026());
            RegisterAI(new AIInst_1027());
            RegisterAI(new AIInst_1028());
            RegisterAI(new AIInst_1029());
            RegisterAI(new AIInst_1030());
            RegisterAI(new AIInst_1031());

            RegisterAI(new AIInst_1111());
            RegisterAI(new AIInst_1222());
            RegisterAI(new AIInst_1333());
            RegisterAI(new AIInst_1444());
            RegisterAI(new AIInst_1555());
            RegisterAI(new AIInst_1556());
            RegisterAI(new AIInst_1666());
            RegisterAI(new AIInst_1777());
            RegisterAI(new AIInst_1888());
            RegisterAI(new AIInst_1999());
            RegisterAI(new AIInst_2000());
            RegisterAI(new AIInst_2111());
            RegisterAI(new AIInst_2222());
            RegisterAI(new AIInst_2333());
            RegisterAI(new AIInst_2444());
            RegisterAI(new AIInst_2555());
            RegisterAI(new AIInst_2666());
            RegisterAI(new AIInst_2777());

            RegisterAI(new AIInst_20000());
            RegisterAI(new AIInst_20001());
            RegisterAI(new AIInst_20002());
            RegisterAI(new AIInst_20003());
            RegisterAI(new AIInst_20004());
            RegisterAI(new AIInst_20005());
            RegisterAI(new AIInst_20006());

            RegisterAI(new AIInst_5000());
            RegisterAI(new AIInst_5001());
            RegisterAI(new AIInst_5002());
            RegisterAI(new AIInst_5003());
            RegisterAI(new AIInst_5004());
            RegisterAI(new AIInst_5005());
            RegisterAI(new AIInst_5006());
            RegisterAI(new AIInst_50021());
            
        }

    }


}
