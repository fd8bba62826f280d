/*
 * Puts all of the actor's skills in the normal list at birth. GetTarget acts only when the SELF
 * rage check passes with BIGGER 1. It picks from the target team by JOB with 5, retries with
 * ATTR_LOWEST and 5 if that yields nothing, and returns 10 with the chosen enemy and a null skill
 * list; otherwise it returns 0 and nulls.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    public class AIInst_1222 : AIInst
    {
        public AIInst_1222()
            : base()
        {

        }

        public override int GetID()
        {
            return 1222;
        }

        public override void OnBirth(ActorController actor)
        {
            int[] skillList = new int[actor.SkillList.Count];
            // No index is skipped here, so the normal list holds every skill id in SkillList
            // order.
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
                target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.JOB, 5, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target == null)
                {
                    target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.ATTR_LOWEST, 5, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                }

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
