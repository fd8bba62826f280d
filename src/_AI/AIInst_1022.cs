/*
 * Applies a buff at birth. Each time the FRIEND TOTAL_DIE_NUM check passes with BIGGER 0, the
 * actor casts SkillList[3] on itself and returns 10; when the check fails it returns 0 and null
 * outputs.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    /*我方死亡人员存在*/
    public class AIInst_1022 : AIInst
    {
        public AIInst_1022()
            : base()
        {
        }

        public override int GetID()
        {
            return 1022;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[actor.SkillList.Count];
            for (int i = 0; i < skillList.Length; ++i )
            {
                // Leaving index 3 out means five skills with ids 1 through 5 register as [1, 2, 3,
                // 0, 5].
                if (i == 3)
                {
                    continue;
                }
                skillList[i] = actor.SkillList[i].id;
            }

            actor.BuffManager.AddBuff(3825, actor, 1, 0, null);
            actor.AIData.InitSkillNormalList(skillList);
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> datasource = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.TOTAL_DIE_NUM, actor, EAIConditionTarget.FRIEND, ECompareType.BIGGER, 0, 0, datasource))
            {
                // No candidate list is needed because the target in this branch is the actor.
                target = actor;
                skillList = new int[] {
					actor.SkillList[3].id,
				};
                return 10;
            }

            target = null;
            skillList = null;
            return 0;
        }
    }
}
