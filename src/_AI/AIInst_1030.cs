/*
 * At birth the actor receives a buff and a normal list of every skill except index 3. Each
 * GetTarget call casts that held-back skill on the actor itself and returns 10 when the FRIEND
 * TOTAL_DIE_NUM check passes with BIGGER 0, and otherwise returns 0 with null outputs.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    /*存在死亡人员*/
    public class AIInst_1030 : AIInst
    {
        public AIInst_1030()
            : base()
        {

        }

        public override int GetID()
        {
            return 1030;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[actor.SkillList.Count];
            for (int i = 0; i < skillList.Length; ++i)
            {
                // GetTarget reads SkillList[3], so this actor needs at least four skills even
                // though the loop itself runs for any count.
                if (i == 3)
                {
                    continue;
                }

                skillList[i] = actor.SkillList[i].id;
            }

            actor.BuffManager.AddBuff(5800, actor, 1, 0, null);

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
