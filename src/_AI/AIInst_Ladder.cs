/*
 * Concrete AI behaviours, each selected by its GetID value. At birth each class fills the actor's
 * normal skill list, and some also add halos or buffs or clone an enemy. On each decision
 * GetTarget reports a target, an array of skill ids and an integer result. Most scripted variants
 * test one or two AISystem conditions, pick a target with SelectTarget and cast SkillList[1], and
 * every fallback path returns 0 with a null target and skill list. AIInst_Ladder is the general
 * ranked-match AI: it tries three steps in order, randomises pre-action waits in realtime PvP and
 * substitutes heroes at low HP.
 */
namespace _AI
{
    using System;
    using System.Collections.Generic;
    using Assets.GameLogic.Data;

    /// <summary>
    /// At birth this adds halo 0x1612 and registers every skill. In battle it casts the second
    /// skill on the enemy picked by ATTR_LOWEST once the RAGE check on itself passes.
    /// </summary>
    public class AIInst_5000 : AIInst
    {
        public override int GetID()
        {
            return 5000;
        }

        public override void OnBirth(ActorController actor)
        {
            // Copies every skill id into the normal skill list in list order; an actor with no
            // skills yields an empty array.
            int[] iArray = new int[actor.SkillList.Count];
            for (int i = 0; i < iArray.Length; i++)
            {
                iArray[i] = actor.SkillList[i].id;
            }
            actor.HaloManager.AddHalo(0x1612, 1);
            actor.AIData.InitSkillNormalList(iArray);

        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> listTarget = new List<ActorController>();
            // listTarget is passed to CheckCondition but cleared before use, so only the boolean
            // result matters here.
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 0, 0, listTarget))
            {
                listTarget.Clear();
                listTarget.AddRange(actor.GetTargetTeam());
                target = GameLayer.AISystem.SelectTarget(listTarget, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null)
                {
                    // Index 1 is read directly, so actors using this AI need at least two skills.
                    skillList = new int[] { actor.SkillList[1].id };
                    return 2;
                }
            }

            // 没有条件的状态
            target = null;
            skillList = null;
            // Reached when the rage check fails or no enemy is selected.
            return 0;
        }
    }
    /// <summary>
    /// Checks no condition: it searches its own team for the member matched by ID 0x6ec and, if one
    /// is found, casts the second skill on it.
    /// </summary>
    public class AIInst_5001 : AIInst
    {
        public override int GetID()
        {
            return 5001;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] iArray = new int[actor.SkillList.Count];
            for (int i = 0; i < iArray.Length; i++)
            {
                iArray[i] = actor.SkillList[i].id;
            }
            actor.AIData.InitSkillNormalList(iArray);

        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> listTarget = new List<ActorController>();
            listTarget.Clear();
            listTarget.AddRange(actor.GetOwnTeam());
            // target is assigned here, so on the fallback path it is already null and only
            // skillList needs clearing.
            target = GameLayer.AISystem.SelectTarget(listTarget, ESelectTarget.ID, 0x6ec, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
            if (target != null)
            {
                skillList = new int[] { actor.SkillList[1].id };
                return 1;
            }

            // 没有条件的状态
            skillList = null;
            return 0;
        }
    }

    /// <summary>
    /// Both conditions must hold, and &amp;&amp; skips the second when the first fails. The target
    /// is the friend matched by ID 0x758.
    /// </summary>
    public class AIInst_5002 : AIInst
    {
        public override int GetID()
        {
            return 5002;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] iArray = new int[actor.SkillList.Count];
            for (int i = 0; i < iArray.Length; i++)
            {
                iArray[i] = actor.SkillList[i].id;
            }
            actor.HaloManager.AddHalo(0x1612, 1);
            actor.AIData.InitSkillNormalList(iArray);

        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> listTarget = new List<ActorController>();
            if ((GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_DIE, actor, EAIConditionTarget.FRIEND, ECompareType.EQUAL, 0x757, 0, listTarget) && GameLayer.AISystem.CheckCondition(EAIConditionType.SKILL_ID_COUNT, actor, EAIConditionTarget.SELF, ECompareType.SMALLER, 1, 0x28a2, listTarget)))
            {
                listTarget.Clear();
                listTarget.AddRange(actor.GetOwnTeam());
                target = GameLayer.AISystem.SelectTarget(listTarget, ESelectTarget.ID, 0x758, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null)
                {
                    skillList = new int[] { actor.SkillList[1].id };
                    return 1;
                }
            }

            // 没有条件的状态
            listTarget.Clear();
            target = null;
            skillList = null;
            return 0;
        }
    }
    /// <summary>
    /// Unlike 5002, only the first skill enters the normal list. The conditional cast still uses
    /// SkillList[1], so the actor needs at least two skills.
    /// </summary>
    public class AIInst_50021 : AIInst
    {
        public override int GetID()
        {
            return 50021;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] iArray = new int[1];
            iArray[0] = actor.SkillList[0].id;
            actor.HaloManager.AddHalo(0x1612, 1);
            actor.AIData.InitSkillNormalList(iArray);

        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> listTarget = new List<ActorController>();
            if ((GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_DIE, actor, EAIConditionTarget.FRIEND, ECompareType.EQUAL, 0x759, 0, listTarget) && GameLayer.AISystem.CheckCondition(EAIConditionType.SKILL_ID_COUNT, actor, EAIConditionTarget.SELF, ECompareType.SMALLER, 1, 0x2898, listTarget)))
            {
                listTarget.Clear();
                listTarget.AddRange(actor.GetOwnTeam());
                target = GameLayer.AISystem.SelectTarget(listTarget, ESelectTarget.ID, 0x758, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null)
                {
                    skillList = new int[] { actor.SkillList[1].id };
                    return 1;
                }
            }

            // 没有条件的状态
            listTarget.Clear();
            target = null;
            skillList = null;
            return 0;

        }
    }
    /// <summary>
    /// Registers all skills and never selects a target.
    /// </summary>
    public class AIInst_5003 : AIInst
    {
        public override int GetID()
        {
            return 0x138b;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] iArray = new int[actor.SkillList.Count];
            for (int i = 0; i < iArray.Length; i++)
            {
                iArray[i] = actor.SkillList[i].id;
            }
            actor.AIData.InitSkillNormalList(iArray);
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            // 没有条件的状态
            target = null;
            skillList = null;
            return 0;
        }
    }

    /// <summary>
    /// Before registering skills, this applies two buffs to the actor, passing the actor itself as
    /// the second AddBuff argument.
    /// </summary>
    public class AIInst_5004 : AIInst
    {
        public override int GetID()
        {
            return 0x138c;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] iArray = new int[actor.SkillList.Count];
            for (int i = 0; i < iArray.Length; i++)
            {
                iArray[i] = actor.SkillList[i].id;
            }
            actor.BuffManager.AddBuff(0xbb59, actor, 1, 0f, null);
            actor.BuffManager.AddBuff(0xbb8b, actor, 1, 0f, null);
            actor.AIData.InitSkillNormalList(iArray);
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            // 没有条件的状态
            target = null;
            skillList = null;
            return 0;
        }
    }

    public class AIInst_5005 : AIInst
    {
        public override int GetID()
        {
            return 0x138d;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] iArray = new int[actor.SkillList.Count];
            for (int i = 0; i < iArray.Length; i++)
            {
                iArray[i] = actor.SkillList[i].id;
            }
            actor.AIData.InitSkillNormalList(iArray);
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> listTarget = new List<ActorController>();
            // listTarget is not cleared after CheckCondition, so the team is appended to whatever
            // the check left in it before SelectTarget filters by race 6.
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.RACE, actor, EAIConditionTarget.ENEMY, ECompareType.EQUAL, 6, 0, listTarget))
            {
                listTarget.AddRange(actor.GetTargetTeam());
                target = GameLayer.AISystem.SelectTarget(listTarget, ESelectTarget.RACE, 6, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null)
                { }
                // The result 10 with the first skill is returned whether or not SelectTarget found
                // a target, so target can be null here.
                skillList = new int[] { actor.SkillList[0].id };
                return 10;
            }

            // 没有条件的状态
            target = null;
            skillList = null;
            return 0;
        }
    }
    /// <summary>
    /// Only the first skill goes into the normal list. The second skill is cast on the ATTR_HIGHEST
    /// enemy when the TOTAL_ATK_COUNT condition on the enemy side is above 8.
    /// </summary>
    public class AIInst_5006 : AIInst
    {
        public override int GetID()
        {
            return 0x138e;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] iArray = new int[1];
            iArray[0] = actor.SkillList[0].id;

            actor.AIData.InitSkillNormalList(iArray);
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> listTarget = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.TOTAL_ATK_COUNT, actor, EAIConditionTarget.ENEMY, ECompareType.BIGGER, 8, 0, listTarget))
            {
                listTarget.Clear();
                listTarget.AddRange(actor.GetTargetTeam());
                target = GameLayer.AISystem.SelectTarget(listTarget, ESelectTarget.ATTR_HIGHEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null)
                {
                    skillList = new int[] { actor.SkillList[1].id };
                    return 1;
                }
            }

            // 没有条件的状态
            target = null;
            skillList = null;
            return 0;
        }
    }
    /// <summary>
    /// The fallback with ID 0 uses only the first skill as its normal list and never picks a
    /// target, so the actor needs at least one skill.
    /// </summary>
    public class AIInst_Default : AIInst
    {
        public override int GetID()
        {
            return 0;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[] { actor.SkillList[0].id };
            actor.AIData.InitSkillNormalList(skillList);
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            target = null;
            skillList = null;
            return 0;
        }
    }

    /// <summary>
    /// 天梯，排位赛AI
    /// </summary>
    public class AIInst_Ladder : AIInst
    {
        /// <summary>
        /// Values start at 1 and are compared directly with actor.Job: Warrior is 1, Mage 2, and so
        /// on up to Warlock 8.
        /// </summary>
        private enum EHeroJob
        {
            Warrior = 1,
            Mage,
            Paladin,
            Ranger,
            Assasin,
            Pirest,
            Druid,
            Warlock
        }

        /// <summary>
        /// Used only to decide which enemy jobs step three of GetTarget searches for.
        /// </summary>
        private enum EHeroSchool
        {
            Magical,
            Physical,
        }

        public override int GetID()
        {
            return 10;
        }

        public override void OnBirth(ActorController actor)
        {
            int skillCnt = actor.SkillList.Count;
            // Caps the normal list at the first three skills. With five skills, the ids at indices
            // 0, 1 and 2 are used and the rest are left out.
            if (skillCnt > 3)             {  skillCnt = 3; }
            int[] skillList = new int[skillCnt];
            for (int i = 0; i < skillCnt; i++){ skillList[i] = actor.SkillList[i].id;}
            actor.AIData.InitSkillNormalList(skillList);
        }

        public override bool WaitBeforeAction(ActorController actor, out float waitTime)
        {
            // Only realtime PvP gets a delay, drawn from BattleRandom between 0 and 4; other
            // battles act at once.
            if (actor.battleController.isRealtimePvp)
            {
                waitTime = BattleRandom.Range(0.0f, 4.0f);
                return true;
            }

            waitTime = 0;
            return false;
        }

        /// <summary>
        /// Returns true with alternateIndex pointing at a substitute slot. Both triggers pick the
        /// slot from the qualifying alternates.
        /// </summary>
        public override bool SwitchHero(ActorController actor, out int alternateIndex)
        {
            BattleController ctr = actor.battleController;
            // Alternates come from the actor's own side. altDatas is what alternateIndex indexes,
            // while altActors is only searched to check whether an alternate has died.
            List<MercenaryData> altDatas = actor.IsPlayerTeam ? ctr.context.playerAlternates : ctr.context.enemyAlternates;
            List<ActorController> altActors = actor.IsPlayerTeam ? ctr.playerAlternateTeam : ctr.enemyAlternateTeam;
            // Switches when HP/MaxHP is under 0.5 and a 0.1 roll succeeds, or always when HP/MaxHP
            // is under 0.1.
            if ((BattleRandom.Range(0.0f, 1.0f) < 0.1f && actor.battleAtt.HP/actor.battleAtt.MaxHP < 0.5f) || actor.battleAtt.HP / actor.battleAtt.MaxHP < 0.1f)
            {
                List<int> canSwitch = new List<int>();

                for (int i = 0; i < altDatas.Count; i++)
                {
                    // Matches an alternate's data to a controller by BaseId. An alternate with no
                    // matching controller still counts as available, while one whose controller is
                    // dead is skipped.
                    ActorController findActor = altActors.Find(altActor => altActor.merData.BaseId == altDatas[i].BaseId);
                    if (findActor != null)
                    {
                        if (!findActor.IsDead)
                        {
                            canSwitch.Add(i);
                        }
                    }
                    else
                    {
                        canSwitch.Add(i);
                    }
                }

                if (canSwitch.Count > 0)
                {
                    // Chooses one qualifying slot through BattleRandom and returns its index into
                    // altDatas, not its position in canSwitch.
                    int index = BattleRandom.Range(0, canSwitch.Count-1);
                    alternateIndex = canSwitch[index];
                    return true;
                }
                else
                {
                    alternateIndex = 0;
                    return false;
                }
                
            }
            alternateIndex = 0;
            return false;
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            IAISystem aiSys = GameLayer.AISystem;
            ISkillSystem ss = GameLayer.SkillSystem;

            EHeroSchool school;

            // Warrior, Assasin, Druid and Ranger count as Physical. Every other job value,
            // including values outside the enum, counts as Magical.
            if (actor.Job == (int)EHeroJob.Warrior ||
                actor.Job == (int)EHeroJob.Assasin ||
                actor.Job == (int)EHeroJob.Druid ||
                actor.Job == (int)EHeroJob.Ranger)
            {
                school = EHeroSchool.Physical;
            }
            else
            {
                school = EHeroSchool.Magical;
            }

            // Step one: if SelectTarget finds an enemy under HPRATE_LO_THAN with 1000, a dice
            // check decides whether to return 80 with that enemy and a null skill list.
            target = aiSys.SelectTarget(actor.GetTargetTeam(), ESelectTarget.HPRATE_LO_THAN, 1000, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
            if (target != null)
            {
                // Sums three BattleRandom.Range(1, 6) rolls and needs more than 5. For example,
                // 1+2+2 = 5 fails and 1+2+3 = 6 passes.
                bool flag = BattleRandom.Range(1, 6) + BattleRandom.Range(1, 6) + BattleRandom.Range(1, 6) > 5;
                if (flag)
                {
                    skillList = null;
                    return 80;
                }
            }
            int rage = actor.rageManager.Rage;
            bool deal = false;
            // Step two is entered on a random roll, and always for the Pirest and Druid jobs.
            if (BattleRandom.Range(1, 10) < 5)
            {
                deal = true;
            }
            if (actor.Job == (int)EHeroJob.Pirest || actor.Job == (int)EHeroJob.Druid)
            {
                deal = true;
            }
            if (deal)
            {
                List<int> skillIndexList = new List<int>();
                for (int i = 0; i < actor.SkillList.Count; i++)
                {
                    SkillData data = ss.GetSkillDataByID(actor.SkillList[i].id);
                    // A skill qualifies when its target type is one of the four listed, its rage
                    // cost is within current rage and it is an active-use skill. Example: with
                    // rage 50, an active skill costing 40 qualifies and one costing 60 does not.
                    if (data.targetType == (int)ESelectTarget.ATTR_LOWEST ||
                        data.targetType == (int)_Skill.SkillTarget.SelfTeam ||
                        data.targetType == (int)_Skill.SkillTarget.SelfOnly ||
                        data.targetType == (int)ESelectTarget.HPRATE_LO_THAN)
                    {
                        if (data.rage <= rage && data.useType == (int)ESkillUseType.STT_ACTIVE)
                        {
                            skillIndexList.Add(i);
                        }
                    }
                }
                if (skillIndexList.Count > 0)
                {
                    skillList = new int[1];
                    // rand is an index into actor.SkillList, which is what CanSelectTarget
                    // receives below, not a position in skillIndexList.
                    int rand = skillIndexList[BattleRandom.Range(0, skillIndexList.Count - 1)];
                    SkillData skill = ss.GetSkillDataByID(actor.SkillList[rand].id);
                    skillList[0] = skill.ID;
                    if (skill.targetType == (int)_Skill.SkillTarget.SelfOnly )
                    {
                        target = actor;
                    }
                    else
                    {
                        // Skills not aimed at the actor alone go to a randomly chosen member of
                        // the actor's own team.
                        List<ActorController> targets = actor.GetOwnTeam();
                        target = targets[BattleRandom.Range(0, targets.Count - 1)];
                    }
                    // If the target is rejected, execution falls through to step three with target
                    // and skillList still set; every later return overwrites both.
                    if (ss.CanSelectTarget(actor, rand, target))
                    {
                        return 60;
                    }
                }
            }
            List<ActorController> listTarget = new List<ActorController>();
            bool hit = false;
            // In each branch all four checks run before their results are combined, with no
            // short-circuit, and all use the same listTarget, which becomes the pool for the
            // random pick in step three.
            Func<int, bool> checkJob = jobID =>
            {
                return aiSys.CheckCondition(EAIConditionType.JOB, actor, EAIConditionTarget.ENEMY, ECompareType.EQUAL, jobID, 0, listTarget);
            };

            // Magical attackers look for Warrior, Ranger, Assasin or Druid enemies; physical
            // attackers look for Mage, Paladin, Pirest or Warlock enemies.
            if (school == EHeroSchool.Magical)
            {
                bool HasJob1 = checkJob((int)EHeroJob.Warrior);
                bool HasJob2 = checkJob((int)EHeroJob.Ranger);
                bool HasJob3 = checkJob((int)EHeroJob.Assasin);
                bool HasJob4 = checkJob((int)EHeroJob.Druid);

                if (HasJob1 || HasJob2 || HasJob3 || HasJob4)
                {
                    hit = true;
                }
            }
            else
            {
                bool HasJob1 = checkJob((int)EHeroJob.Mage);
                bool HasJob2 = checkJob((int)EHeroJob.Paladin);
                bool HasJob3 = checkJob((int)EHeroJob.Pirest);
                bool HasJob4 = checkJob((int)EHeroJob.Warlock);

                if (HasJob1 || HasJob2 || HasJob3 || HasJob4)
                {
                    hit = true;
                }
            }

            // Step three needs both a job match and a non-empty listTarget. It returns 40 with a
            // random entry from listTarget and a null skill list.
            if (hit && listTarget.Count > 0)
            {
                target = listTarget[BattleRandom.Range(0, listTarget.Count - 1)];
                skillList = null;
                return 40;
            }

            // 没有条件的状态
            target = null;
            skillList = null;
            // Reached when none of the three steps produced a result.
            return 0;
        }
    }

    /// <summary>
    /// 测试用的， 战斗开始时克隆出一个特定分身
    /// </summary>
    public class AIInst_Test : AIInst
    {
        public override int GetID()
        {
            return 1000000;
        }

        /// <summary>
        /// Registers every skill, then calls CopyMercenary with Team.Enemy on the enemy chosen by
        /// ATTR_HIGHEST with parameter 2. Nothing is copied if no enemy is selected.
        /// </summary>
        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[actor.SkillList.Count];
            for (int i = 0; i < actor.SkillList.Count; i++)
            {
                skillList[i] = actor.SkillList[i].id;
            }
            actor.AIData.InitSkillNormalList(skillList);

            List<ActorController> listTarget = actor.GetTargetTeam();
            ActorController target = GameLayer.AISystem.SelectTarget(listTarget, ESelectTarget.ATTR_HIGHEST, 2, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
            if (target != null)
            {
                actor.battleController.CopyMercenary(target, ActorController.Team.Enemy);
            }
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            // 没有条件的状态
            target = null;
            skillList = null;
            return 0;
        }
    }
}
