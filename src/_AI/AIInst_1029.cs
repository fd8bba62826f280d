/*
 * Gives the actor a buff at birth and a normal skill list without index 3. Each turn it casts
 * SkillList[3] on itself and returns 10 if the FRIEND TOTAL_DIE_NUM check passes with BIGGER 0,
 * and otherwise returns 0 with null outputs.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    /*存在死亡人员*/
    public class AIInst_1029 : AIInst
    {
        public AIInst_1029()
            : base()
        {

        }

        public override int GetID()
        {
            return 1029;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[actor.SkillList.Count];
            for (int i = 0; i < skillList.Length; ++i)
            {
                if (i == 3)
                {
                    continue;
                }

                skillList[i] = actor.SkillList[i].id;
            }

            actor.BuffManager.AddBuff(5775, actor, 1, 0, null);

            actor.AIData.InitSkillNormalList(skillList);
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> datasource = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.TOTAL_DIE_NUM, actor, EAIConditionTarget.FRIEND, ECompareType.BIGGER, 0, 0, datasource))
            {
                // The target is the actor, so the list passed to the check is not read again and
                // no SelectTarget call is made.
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
