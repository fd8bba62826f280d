/*
 * Alternates two skills by the actor's SINGLE_ATK_COUNT, each aimed at a target-team member picked
 * by ESelectTarget.ID. An EQUAL 1 count looks for ID 501 and uses the second skill, returning 3.
 * An EQUAL 0 count looks for ID 502 and uses the first skill, returning 1. OnBirth registers only
 * the first skill id.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_20003 : AIInst {
        public override int GetID() {
            return 20003;
        }
        
        public AIInst_20003() {
        }							
        public override void OnBirth(ActorController actor){
            int[] skillList = new int[]{
                 actor.SkillList[0].id
            };
            actor.AIData.InitSkillNormalList(skillList);
        }
        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList){
            List<ActorController> allTargetList = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.EQUAL, 1, 0, allTargetList)) 
            {
                allTargetList.Clear();
                allTargetList.AddRange(actor.GetTargetTeam());
                // If no member matches 501, control continues to the count-0 check instead of
                // returning.
                target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ID, 501, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null) {
                    skillList = new int[]{
                        actor.SkillList[1].id
                    };
                    return 3;
                }
            }
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.EQUAL, 0, 0, allTargetList)) 
            {
                allTargetList.Clear();
                allTargetList.AddRange(actor.GetTargetTeam());
                // This branch searches for a different ID than the count-1 branch, so the two
                // counts can land on different actors.
                target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ID, 502, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null) {
                    skillList = new int[]{
                        actor.SkillList[0].id
                    };
                    return 1;
                }
            }
            // Any count other than 1 or 0, or a failed ID lookup, ends here with 0 and null
            // outputs.
            target = null;
            skillList = null;
            return 0;
        }
    }
}
