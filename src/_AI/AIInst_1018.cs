/*
 * At birth this actor registers SkillList[0] as its normal skill, then calls CopyMercenary on the
 * enemy side twice: once for the target-team member picked by ATTR_HIGHEST with 2, and once for
 * ATTR_HIGHEST with 3. Each turn, a SINGLE_ATK_COUNT MOD 2 check plus a rage check sends
 * SkillList[1] to an ATTR_LOWEST pick from the target team and returns 2. Otherwise SkillList[0]
 * goes to an ATTR_LOWEST pick from the own team for 1, or 0 comes back with null outputs when no
 * one is found.
 */
using UnityEngine;
using System.Collections.Generic;


namespace _AI
{
    /*先拷贝最高攻限和法限, boss*/
    public class AIInst_1018 : AIInst
    {
        public AIInst_1018()
            : base()
        {

        }

        public override int GetID()
        {
            return 1018;
        }

        public override void OnBirth(ActorController actor)
        {
            actor.AIData.InitSkillNormalList(new int[] { actor.SkillList[0].id });
            // Both picks below read this same list, and each copy call is skipped when its pick
            // comes back null, so zero, one or two copies can be made.
            List<ActorController> datasource = actor.GetTargetTeam();
            ActorController target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.ATTR_HIGHEST, 2, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
            if (target != null)
            {
                actor.battleController.CopyMercenary(target, ActorController.Team.Enemy);
            }
            target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.ATTR_HIGHEST, 3, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
            if (target != null)
            {
                actor.battleController.CopyMercenary(target, ActorController.Team.Enemy);
            }
        }

        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
        {
            List<ActorController> datasource = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.MOD, 2, 0, datasource)
            && GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, datasource))
            {
                datasource.Clear();
                datasource.AddRange(actor.GetTargetTeam());
                target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null)
                {
                    skillList = new int[] {
						actor.SkillList[1].id,
					};
                    return 2;
                }
            }

            datasource.Clear();
            datasource.AddRange(actor.GetOwnTeam());
            target = GameLayer.AISystem.SelectTarget(datasource, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
            if (target != null)
            {
                skillList = new int[] {
					actor.SkillList[0].id,
				};
                return 1;
            }

            target = null;
            skillList = null;
            return 0;
        }
    }
}
