/*
 * Picks a skill and a target for this actor by testing conditions in a fixed order and returning
 * on the first branch that finds a target. The SMALLER 1 branch and the MOD 5 branch both aim
 * SkillList[2] at the target team, picking first by JOB with 5 and then by ATTR_LOWEST with 5. A
 * MOD 2 plus rage branch aims SkillList[1] at an ATTR_LOWEST pick from the own team, and the last
 * branch aims SkillList[0] at the own team. Returns fall from 10 to 9, 2 and 1 in that order, with
 * 0 and null outputs when nothing is found.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    public class AIInst_1015 : AIInst
    {
        public AIInst_1015()
            : base()
        {

        }

        public override int GetID()
        {
            return 1015;
        }

        public override void OnBirth(ActorController actor)
        {
            // Needs at least one entry in SkillList, and GetTarget also reads indices 1 and 2, so
            // the actor needs three skills for every branch to run without an out-of-range error.
            actor.AIData.InitSkillNormalList(new int[] { actor.SkillList[0].id });
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            // One list is reused by every branch, and each branch clears it before filling it, so
            // actors left by an earlier CheckCondition call never reach SelectTarget.
            List<ActorController> datasource = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.SMALLER, 1, 0, datasource))
            {
                datasource.Clear();
                datasource.AddRange(actor.GetTargetTeam());
                target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.JOB, 5, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target == null)
                {
                    target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.ATTR_LOWEST, 5, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                }

                if (target != null)
                {
                    skillList = new int[] {
						actor.SkillList[2].id,
					};
                    return 10;
                }
            }

            // Reached only when the first branch did not return; it targets the same way but
            // returns 9 instead of 10.
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.MOD, 5, 0, datasource))
            {
                datasource.Clear();
                datasource.AddRange(actor.GetTargetTeam());
                target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.JOB, 5, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target == null)
                {
                    target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.ATTR_LOWEST, 5, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                }

                if (target != null)
                {
                    skillList = new int[] {
						actor.SkillList[2].id,
					};
                    return 9;
                }
            }

            if (GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.MOD, 2, 0, datasource)
            && GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, datasource))
            {
                datasource.Clear();
                datasource.AddRange(actor.GetOwnTeam());
                target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null)
                {
                    skillList = new int[] {
						actor.SkillList[1].id,
					};
                    return 2;
                }
            }

            datasource.Clear();
            datasource.AddRange(actor.GetOwnTeam());
            target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
            if (target != null)
            {
                skillList = new int[] {
					actor.SkillList[0].id,
				};
                return 1;
            }

            target = null;
            skillList = null;
            return 0;
        }
    }
}
