/*
 * Gives this actor a buff and a halo at birth, and each turn acts only when the FRIEND
 * TOTAL_DIE_NUM check passes with BIGGER 0. It then casts SkillList[0] on the first actor the
 * check placed in the list and returns 10; otherwise it returns 0 with null outputs.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    /*存在死亡人员*/
    public class AIInst_1020 : AIInst
    {
        public AIInst_1020()
            : base()
        {

        }

        public override int GetID()
        {
            return 1020;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[actor.SkillList.Count];
            for (int i = 0; i < skillList.Length; ++i)
            {
                // Skipping index 0 keeps the conditional skill out of the normal list, and that
                // slot is left as 0.
                if (i == 0)
                {
                    continue;
                }

                skillList[i] = actor.SkillList[i].id;
            }

            actor.BuffManager.AddBuff(3200, actor, 1, 0, null);
            actor.HaloManager.AddHalo(3199, 1);

            actor.AIData.InitSkillNormalList(skillList);
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> datasource = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.TOTAL_DIE_NUM, actor, EAIConditionTarget.FRIEND, ECompareType.BIGGER, 0, 0, datasource))
            {
                // Reads the list the check just filled, so at least one entry must be there.
                target = datasource[0];
                if (target != null)
                {
                    skillList = new int[] {
						actor.SkillList[0].id,
					};
                    return 10;
                }
            }

            target = null;
            skillList = null;
            return 0;
        }
    }
}
