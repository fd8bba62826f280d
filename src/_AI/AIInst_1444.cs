/*
 * Chooses an ally and a skill for an actor. OnBirth registers only the first skill id with the
 * actor's AI data. GetTarget uses the second skill when both the SINGLE_ATK_COUNT check (MOD, 2)
 * and the RAGE check (BIGGER, 1) pass, and the first skill otherwise. Both branches aim at the
 * own-team member picked by ATTR_LOWEST, and the result is 2, 1 or 0 to show which branch produced
 * it.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_1444 : AIInst {
        public override int GetID() {
            return 1444;
        }
        
        public AIInst_1444() {
        }							
        public override void OnBirth(ActorController actor){
            int[] skillList = new int[]{
                 actor.SkillList[0].id
            };
            actor.AIData.InitSkillNormalList(skillList);
        }
        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList){
            List<ActorController> allTargetList = new List<ActorController>();
            // Because && short-circuits, the RAGE check runs only after the attack-count check
            // passes.
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.MOD, 2, 0, allTargetList) 
                && GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, allTargetList)) 
            {
                allTargetList.AddRange(actor.GetOwnTeam()); 
                target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                // This branch needs at least two skills. If no ally is selected here, control
                // falls through to the first-skill branch below.
                if (target != null) {
                    skillList = new int[]{
                        actor.SkillList[1].id
                    };
                    return 2;
                }
            }
            // The list is cleared because a failed first branch has already added the own team,
            // which would otherwise appear twice.
            allTargetList.Clear();
            allTargetList.AddRange(actor.GetOwnTeam()); 
            target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
            if (target != null) {
                skillList = new int[]{
                    actor.SkillList[0].id
                };
                return 1;
            }
            skillList = null;
            return 0;
        }
    }
}
