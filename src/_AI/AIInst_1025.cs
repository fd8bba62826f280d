/*
 * Registers only SkillList[0] as the normal skill and adds a buff at birth. Each turn it tries
 * three branches in order. When the FRIEND TOTAL_DIE_NUM check passes with BIGGER 0, the actor
 * casts SkillList[2] on itself and returns 10. Otherwise it calls ClearAIData with 10, then a
 * SINGLE_ATK_COUNT MOD 2 plus rage check sends SkillList[1] at an ATTR_LOWEST pick from the target
 * team for 2. Failing that, SkillList[0] goes to an ATTR_LOWEST pick from the own team for 1, with
 * 0 and null outputs when no one is picked.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    public class AIInst_1025 : AIInst
    {
        public AIInst_1025()
            : base()
        {

        }

        public override int GetID()
        {
            return 1025;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[1];
            skillList[0] = actor.SkillList[0].id;
            actor.BuffManager.AddBuff(5625, actor, 1, 0, null);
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

            // Runs on every call that misses the first branch, before the later checks, and is
            // passed the same 10 that the first branch returns.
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
