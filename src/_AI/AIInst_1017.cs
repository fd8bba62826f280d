/*
 * Gives this actor one conditional action: when the FRIEND TOTAL_DIE_NUM check passes with EQUAL
 * 1, it aims SkillList[2] at an ATTR_LOWEST pick from the target team and returns 10. Otherwise it
 * returns 0 with null outputs. OnBirth registers every skill but index 2 as the normal skill list.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    public class AIInst_1017 : AIInst
    {
        public AIInst_1017()
            : base()
        {

        }

        public override int GetID()
        {
            return 1017;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[actor.SkillList.Count];
            for (int i = 0; i < skillList.Length; ++i )
			{
                // Index 2 is kept for the conditional branch and its slot stays 0, so four skills
                // with ids 11, 12, 13, 14 give [11, 12, 0, 14].
                if (i == 2)
                {
                    continue;
                }

                skillList[i] = actor.SkillList[i].id;
			}
            actor.AIData.InitSkillNormalList(skillList);
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> datasource = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.TOTAL_DIE_NUM, actor, EAIConditionTarget.FRIEND, ECompareType.EQUAL, 1, 0, datasource))
            {
                datasource.AddRange(actor.GetTargetTeam());
                target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null)
                {
                    skillList = new int[] {
						actor.SkillList[2].id,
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
