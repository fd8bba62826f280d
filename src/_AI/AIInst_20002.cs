/*
 * Alternates two skills on the actor's SINGLE_ATK_COUNT. Both skills aim at the target-team member
 * found with ESelectTarget.ID and 503. An EQUAL 1 count uses the second skill and returns 3. An
 * EQUAL 0 count uses the first skill and returns 1. OnBirth registers only the first skill id.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_20002 : AIInst {
        public override int GetID() {
            return 20002;
        }
        
        public AIInst_20002() {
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
                // When this selection is null, the code does not return but falls through to the
                // count-0 check.
                target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ID, 503, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null) {
                    // The second skill is read only on this path, so the actor needs at least two
                    // skills once the count equals 1.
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
                target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ID, 503, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null) {
                    skillList = new int[]{
                        actor.SkillList[0].id
                    };
                    return 1;
                }
            }
            // This is reached for a count matching neither 1 nor 0, or when no member matches the
            // ID. It returns 0 with both outputs null.
            target = null;
            skillList = null;
            return 0;
        }
    }
}
