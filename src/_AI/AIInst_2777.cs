/*
 * Chooses among three skills in a fixed priority, after OnBirth has registered only the first
 * skill id. GetTarget first tests SINGLE_ATK_COUNT with MOD and 3. If that passes, it aims the
 * third skill at the ATTR_LOWEST ally and returns 3. Next, RAGE BIGGER than 1 aims the second
 * skill at the ATTR_LOWEST target-team member and returns 2. Last, RAGE EQUAL to 0 aims the first
 * skill at that same kind of target and returns 1.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_2777 : AIInst {
        public override int GetID() {
            return 2777;
        }
        
        public AIInst_2777() {
        }							
        public override void OnBirth(ActorController actor){
            int[] skillList = new int[]{
                 actor.SkillList[0].id
            };
            actor.AIData.InitSkillNormalList(skillList);
        }
        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList){
            List<ActorController> allTargetList = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.MOD, 3, 0, allTargetList)) 
            {
                allTargetList.Clear();
                allTargetList.AddRange(actor.GetOwnTeam());
                target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null) {
                    // Index 2 is read here, so the actor needs at least three skills before the
                    // count check can succeed.
                    skillList = new int[]{
                        actor.SkillList[2].id
                    };
                    return 3;
                }
            }
            // This is reached when the count check fails or no ally is selected. Clearing the list
            // inside the branch keeps own-team entries out of the target-team search.
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, allTargetList)) 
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
            // The first skill is used only when this exact rage check passes, not as an
            // unconditional fallback.
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.EQUAL, 0, 0, allTargetList)) 
            {
                allTargetList.Clear();
                allTargetList.AddRange(actor.GetTargetTeam());
                target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null) {
                    skillList = new int[]{
                        actor.SkillList[0].id
                    };
                    return 1;
                }
            }
            // Rage values that pass neither the BIGGER 1 nor the EQUAL 0 check, or a null
            // selection, end here with 0 and null outputs.
            target = null;
            skillList = null;
            return 0;
        }
    }
}
