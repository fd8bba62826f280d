/*
 * Picks a target and skill for an actor in two tiers, after OnBirth has registered just the first
 * skill id. While RAGE passes BIGGER with 1, GetTarget aims the second skill at the ATTR_LOWEST
 * ally and returns 2. Otherwise, or if no ally is found, it aims the first skill at the
 * ATTR_LOWEST member of the target team and returns 1. If that also finds nobody, it returns 0
 * with null skills.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_1555 : AIInst {
        public override int GetID() {
            return 1555;
        }
        
        public AIInst_1555() {
        }							
        public override void OnBirth(ActorController actor){
            int[] skillList = new int[]{
                 actor.SkillList[0].id
            };
            actor.AIData.InitSkillNormalList(skillList);
        }
        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList){
            List<ActorController> allTargetList = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, allTargetList)) 
            {
                allTargetList.AddRange(actor.GetOwnTeam()); 
                target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null) {
                    skillList = new int[]{
                        actor.SkillList[1].id
                    };
                    return 2;
                }
            }
            // Clearing here keeps own-team members added by the rage branch out of the target-team
            // pool.
            allTargetList.Clear();
            allTargetList.AddRange(actor.GetTargetTeam());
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
