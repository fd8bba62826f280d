/*
 * Uses rage to pick between a self skill and an attack on the target team. OnBirth registers only
 * the first skill id. While RAGE passes BIGGER with 1, GetTarget aims the second skill at the
 * actor itself and returns 2. Otherwise it aims the first skill at the ATTR_LOWEST target-team
 * member and returns 1, or returns 0 with null skills.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_2444 : AIInst {
        public override int GetID() {
            return 2444;
        }
        
        public AIInst_2444() {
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
                allTargetList.Clear();
                allTargetList.AddRange(actor.GetOwnTeam());
                // actor was dereferenced by GetOwnTeam just before, so this target is non-null and
                // the rage branch always returns 2.
                target = actor;
                if (target != null) {
                    skillList = new int[]{
                        actor.SkillList[1].id
                    };
                    return 2;
                }
            }
            // Clearing removes own-team entries added by the rage branch before the target-team
            // search.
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
