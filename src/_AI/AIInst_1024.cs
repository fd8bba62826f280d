/*
 * Gives the actor two halos at birth. Each turn it casts SkillList[2] on itself and returns 10
 * when the FRIEND TOTAL_DIE_NUM check passes with BIGGER 0, or returns 0 with null outputs when it
 * does not.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    /*我方死亡人员存在*/
    public class AIInst_1024 : AIInst
    {
        public AIInst_1024()
            : base()
        {
        }

        public override int GetID()
        {
            return 1024;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[actor.SkillList.Count];
            for (int i = 0; i < skillList.Length; ++i )
            {
                // The skipped index matches the skill GetTarget casts, and its slot remains 0, so
                // SkillList needs at least three entries.
                if (i == 2)
                {
                    continue;
                }
                skillList[i] = actor.SkillList[i].id;
            }

            actor.HaloManager.AddHalo(3900, 1);
            actor.HaloManager.AddHalo(3899, 1);
            actor.AIData.InitSkillNormalList(skillList);
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> datasource = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.TOTAL_DIE_NUM, actor, EAIConditionTarget.FRIEND, ECompareType.BIGGER, 0, 0, datasource))
            {
                // datasource is passed to the check but never read afterwards in this method.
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
