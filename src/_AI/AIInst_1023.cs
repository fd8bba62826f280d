/*
 * Adds two halos at birth. Whenever the FRIEND TOTAL_DIE_NUM check passes with BIGGER 0, it casts
 * SkillList[2] on the actor itself for a return of 10; otherwise it returns 0 with null outputs.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    /*我方死亡人员存在*/
    public class AIInst_1023 : AIInst
    {
        public AIInst_1023()
            : base()
        {
        }

        public override int GetID()
        {
            return 1023;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[actor.SkillList.Count];
            for (int i = 0; i < skillList.Length; ++i )
            {
                // Index 2 is the conditional skill, so it is left at 0 in the normal list; a
                // three-skill actor with ids 7, 8, 9 registers [7, 8, 0].
                if (i == 2)
                {
                    continue;
                }
                skillList[i] = actor.SkillList[i].id;
            }

            actor.HaloManager.AddHalo(3875, 1);
            actor.HaloManager.AddHalo(3874, 1);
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

            target = null;
            skillList = null;
            return 0;
        }
    }
}
