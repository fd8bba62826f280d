/*
 * Adds a buff at birth and keeps SkillList[3] out of the normal list. GetTarget casts that skill
 * on the actor itself and returns 10 whenever the FRIEND TOTAL_DIE_NUM check passes with BIGGER 0;
 * a failed check gives 0 with null outputs.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    /*存在死亡人员*/
    public class AIInst_1028 : AIInst
    {
        public AIInst_1028()
            : base()
        {

        }

        public override int GetID()
        {
            return 1028;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[actor.SkillList.Count];
            for (int i = 0; i < skillList.Length; ++i)
            {
                // The array is sized to the full skill count, so the skipped slot stays 0 rather
                // than shrinking the list.
                if (i == 3)
                {
                    continue;
                }

                skillList[i] = actor.SkillList[i].id;
            }

            actor.BuffManager.AddBuff(5725, actor, 1, 0, null);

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
