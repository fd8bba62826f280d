/*
 * Buffs this actor at birth, then acts only when the FRIEND TOTAL_DIE_NUM check passes with BIGGER
 * 0. In that case it casts SkillList[0] on the first actor the check left in the list and returns
 * 10; otherwise it returns 0 with null outputs.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    /*存在死亡人员*/
    public class AIInst_1019 : AIInst
    {
        public AIInst_1019()
            : base()
        {

        }

        public override int GetID()
        {
            return 1019;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[actor.SkillList.Count];
            for (int i = 0; i < skillList.Length; ++i)
            {
                // Index 0 is held back for the conditional cast, and its slot stays 0 in the
                // normal list.
                if (i == 0)
                {
                    continue;
                }

                skillList[i] = actor.SkillList[i].id;
            }

            actor.BuffManager.AddBuff(3125, actor, 1, 0, null);
            actor.HaloManager.AddHalo(3124, 1);

            actor.AIData.InitSkillNormalList(skillList);
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> datasource = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.TOTAL_DIE_NUM, actor, EAIConditionTarget.FRIEND, ECompareType.BIGGER, 0, 0, datasource))
            {
                // This relies on the check having put at least one actor in datasource.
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
