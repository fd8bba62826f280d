/*
 * Buffs the actor at birth and registers every skill but index 3. Each turn, when the FRIEND
 * TOTAL_DIE_NUM check passes with BIGGER 0, it casts SkillList[3] on itself and returns 10;
 * otherwise it returns 0 with null outputs.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    /*存在死亡人员*/
    public class AIInst_1027 : AIInst
    {
        public AIInst_1027()
            : base()
        {

        }

        public override int GetID()
        {
            return 1027;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[actor.SkillList.Count];
            for (int i = 0; i < skillList.Length; ++i )
            {
                // Index 3 is reserved for the conditional cast and its slot stays 0, so ids 21,
                // 22, 23, 24 register as [21, 22, 23, 0].
                if (i == 3)
                {
                    continue;
                }
                skillList[i] = actor.SkillList[i].id;
            }

            actor.BuffManager.AddBuff(5700, actor, 1, 0, null);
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
