/*
 * Always targets the actor itself and only varies the skill. OnBirth registers just the first
 * skill id. When SINGLE_ATK_COUNT passes MOD with 2 and RAGE passes BIGGER with 1, GetTarget
 * returns 2 with the second skill. Otherwise it returns 1 with the first skill.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_2333 : AIInst {
        public override int GetID() {
            return 2333;
        }
        
        public AIInst_2333() {
        }							
        public override void OnBirth(ActorController actor){
            int[] skillList = new int[]{
                 actor.SkillList[0].id
            };
            actor.AIData.InitSkillNormalList(skillList);
        }
        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList){
            List<ActorController> allTargetList = new List<ActorController>();
            // If the count check fails, the RAGE check is not evaluated at all, because &&
            // short-circuits.
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.MOD, 2, 0, allTargetList) 
                && GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, allTargetList)) 
            {
                allTargetList.Clear();
                allTargetList.AddRange(actor.GetOwnTeam());
                // Because actor was dereferenced by GetOwnTeam just above, target is non-null
                // here, so passing both checks always yields 2.
                target = actor;
                if (target != null) {
                    skillList = new int[]{
                        actor.SkillList[1].id
                    };
                    return 2;
                }
            }
            allTargetList.Clear();
            allTargetList.AddRange(actor.GetOwnTeam());
            // Here too the target is the actor itself, so the only difference from the first
            // branch is the skill index and the returned 1.
            target = actor;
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
