/*
 * Chooses this actor's action in three tiers. A FRIEND-wide TOTAL_ATK_COUNT MOD 3 check casts
 * SkillList[2] on the actor itself and returns 10. A SINGLE_ATK_COUNT MOD 2 check combined with a
 * rage check casts SkillList[1] on an ATTR_LOWEST pick from the target team and returns 2.
 * Otherwise SkillList[0] goes to an ATTR_LOWEST pick from the own team for 1, and a 0 return with
 * null outputs means no branch found a target.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    public class AIInst_1016 : AIInst
    {
        public AIInst_1016()
            : base()
        {

        }

        public override int GetID()
        {
            return 1016;
        }

        public override void OnBirth(ActorController actor)
        {
            actor.AIData.InitSkillNormalList(new int[] { actor.SkillList[0].id });
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> datasource = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.TOTAL_ATK_COUNT, actor, EAIConditionTarget.FRIEND, ECompareType.MOD, 3, 0, datasource))
            {
                // Because target is the actor itself, the null test only fails if actor is null,
                // and the list is not cleared since this branch never reads it.
                target = actor;
                if (target != null)
                {
                    skillList = new int[] {
						actor.SkillList[2].id,
					};
                    return 10;
                }
            }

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
