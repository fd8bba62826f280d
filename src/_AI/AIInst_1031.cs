/*
 * Registers every skill except index 2 as the normal list at birth and keeps SkillList[2] for two
 * conditional branches that both target the enemy. The first passes when the SINGLE_ATK_COUNT
 * check compares SMALLER than 1 and returns 10; the second passes on a MOD 5 comparison and
 * returns 9. Each branch clears the shared list, loads the target team, picks by JOB with 2 and
 * falls back to ATTR_LOWEST with 4. When neither branch finds a target it returns 0 with null
 * outputs, so this actor has no fallback action here.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    public class AIInst_1031 : AIInst
    {
        public AIInst_1031()
            : base()
        {

        }

        public override int GetID()
        {
            return 1031;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[actor.SkillList.Count];
            for (int i = 0; i < skillList.Length; ++i )
            {
                // Index 2 is left at 0 in the normal list, so four skills with ids 31, 32, 33, 34
                // give [31, 32, 0, 34].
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
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.SMALLER, 1, 0, datasource))
            {
                datasource.Clear();
                datasource.AddRange(actor.GetTargetTeam());
                target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.JOB, 2, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                // The ATTR_LOWEST retry only runs when no enemy matched the JOB pick.
                if (target == null)
                {
                    target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.ATTR_LOWEST, 4, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                }

                if (target != null)
                {
                    skillList = new int[] {
						actor.SkillList[2].id,
					};
                    return 10;
                }
            }

            if (GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.MOD, 5, 0, datasource))
            {
                datasource.Clear();
                datasource.AddRange(actor.GetTargetTeam());
                target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.JOB, 2, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target == null)
                {
                    target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.ATTR_LOWEST, 4, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                }

                if (target != null)
                {
                    skillList = new int[] {
						actor.SkillList[2].id,
					};
                    return 9;
                }
            }

            target = null;
            skillList = null;
            return 0;
        }
    }
}
