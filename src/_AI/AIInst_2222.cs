/*
 * Gives an actor a two-skill pattern, after OnBirth has registered only the first skill id. When
 * SINGLE_ATK_COUNT passes MOD with 2 and RAGE passes BIGGER with 1, GetTarget aims the second
 * skill at the ATTR_LOWEST member of the target team and returns 2. Otherwise it aims the first
 * skill at the actor itself and returns 1.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_2222 : AIInst {
        public override int GetID() {
            return 2222;
        }
        
        public AIInst_2222() {
        }							
        public override void OnBirth(ActorController actor){
            int[] skillList = new int[]{
                 actor.SkillList[0].id
            };
            actor.AIData.InitSkillNormalList(skillList);
        }
        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList){
            List<ActorController> allTargetList = new List<ActorController>();
            // The RAGE check runs only after the attack-count check passes, because &&
            // short-circuits.
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.MOD, 2, 0, allTargetList) 
                && GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, allTargetList)) 
            {
                allTargetList.Clear();
                allTargetList.AddRange(actor.GetTargetTeam());
                target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null) {
                    skillList = new int[]{
                        actor.SkillList[1].id
                    };
                    return 2;
                }
            }
            allTargetList.Clear();
            allTargetList.AddRange(actor.GetOwnTeam());
            // No selection is needed here. Since actor was just dereferenced by GetOwnTeam, target
            // is non-null, so reaching this point always returns 1.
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
