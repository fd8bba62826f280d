/*
 * Adds a buff to this actor at birth. Whenever the FRIEND TOTAL_DIE_NUM check passes with BIGGER
 * 0, it casts SkillList[3] on the actor itself and returns 10; otherwise it returns 0 with null
 * outputs.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    /*我方死亡人员存在*/
    public class AIInst_1021 : AIInst
    {
        public AIInst_1021()
            : base()
        {
        }

        public override int GetID()
        {
            return 1021;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[actor.SkillList.Count];
            for (int i = 0; i < skillList.Length; ++i )
            {
                // Index 3 stays out of the normal list with its slot left at 0, so the actor needs
                // at least four skills for GetTarget to read SkillList[3].
                if (i == 3)
                {
                    continue;
                }
                skillList[i] = actor.SkillList[i].id;
            }

            actor.BuffManager.AddBuff(3800, actor, 1, 0, null);
            actor.AIData.InitSkillNormalList(skillList);
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> datasource = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.TOTAL_DIE_NUM, actor, EAIConditionTarget.FRIEND, ECompareType.BIGGER, 0, 0, datasource))
            {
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
