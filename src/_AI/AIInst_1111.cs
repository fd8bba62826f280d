/*
 * Registers every skill as the normal list at birth. Each turn, when the SELF rage check passes
 * with BIGGER 1, it picks an enemy by JOB with 2, falling back to ATTR_LOWEST with 4, and returns
 * 10 with that target and a null skill list. In every other case it returns 0 with both outputs
 * null.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    public class AIInst_1111 : AIInst
    {
        public AIInst_1111()
            : base()
        {

        }

        public override int GetID()
        {
            return 1111;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[actor.SkillList.Count];
            for (int i = 0; i < skillList.Length; ++i)
            {
                skillList[i] = actor.SkillList[i].id;
            }
            actor.AIData.InitSkillNormalList(skillList);
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> datasource = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, datasource))
            {
                datasource.Clear();
                datasource.AddRange(actor.GetTargetTeam());
                target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.JOB, 2, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target == null)
                {
                    target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.ATTR_LOWEST, 4, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                }

                // Set before the null test because an out parameter must be assigned before any
                // return, and the 10 result carries no skill ids.
                skillList = null;
                if (target != null)
                {
                    return 10;
                }
            }

            target = null;
            skillList = null;
            return 0;
        }
    }
}
