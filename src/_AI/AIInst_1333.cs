/*
 * Gives the actor SkillList[0] as its only normal skill at birth. Each turn, a SINGLE_ATK_COUNT
 * MOD 2 check plus a SELF rage check with BIGGER 1 sends SkillList[1] at an ATTR_LOWEST pick from
 * the target team and returns 2. Otherwise SkillList[0] goes to an ATTR_LOWEST pick from the own
 * team and returns 1.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    public class AIInst_1333 : AIInst
    {
        public AIInst_1333()
            : base()
        {

        }

        public override int GetID()
        {
            return 1333;
        }

        public override void OnBirth(ActorController actor)
        {
            actor.AIData.InitSkillNormalList(new int[] { actor.SkillList[0].id });
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> datasource = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.MOD, 2, 0, datasource)
            && GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, datasource))
            {
                datasource.Clear();
                datasource.AddRange(actor.GetTargetTeam());
                target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null)
                {
                    skillList = new int[] {
						actor.SkillList[1].id,
					};
                    return 2;
                }
            }

            // Also reached when the first branch's checks pass but no enemy is picked, so that
            // case still ends in a SkillList[0] action if the own team has a candidate.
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

            // target already holds the null result from the own-team pick, so only skillList needs
            // setting before returning 0.
            skillList = null;
            return 0;
        }
    }
}
