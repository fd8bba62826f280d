/*
 * At birth the actor gets a buff and a normal list holding SkillList[0] alone. GetTarget first
 * returns 10 with SkillList[2] aimed at the actor itself if the FRIEND TOTAL_DIE_NUM check passes
 * with BIGGER 0. Otherwise it calls ClearAIData with 10 and falls through to two more branches. A
 * SINGLE_ATK_COUNT MOD 2 and rage check aims SkillList[1] at an ATTR_LOWEST pick from the target
 * team for 2; after that, SkillList[0] goes to an ATTR_LOWEST pick from the own team for 1, with 0
 * and null outputs if neither finds anyone.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    public class AIInst_1026 : AIInst
    {
        public AIInst_1026()
            : base()
        {

        }

        public override int GetID()
        {
            return 1026;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[1];
            skillList[0] = actor.SkillList[0].id;
            actor.BuffManager.AddBuff(5650, actor, 1, 0, null);
            actor.AIData.InitSkillNormalList(skillList);
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> datasource = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.TOTAL_DIE_NUM, actor, EAIConditionTarget.FRIEND, ECompareType.BIGGER, 0, 0, datasource))
            {
                target = actor;
                skillList = new int[] {
						actor.SkillList[2].id,
					};
                return 10;
            }

            // Only calls that miss the first branch reach this, and the value 10 passed in is the
            // same number that branch returns.
            GameLayer.AISystem.ClearAIData(actor, 10);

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
