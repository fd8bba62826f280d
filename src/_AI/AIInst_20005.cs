/*
 * Starts the actor with Rage 6 and registers a skill array whose slot 0 stays 0. Both GetTarget
 * branches pick the ATTR_LOWEST target-team member. RAGE BIGGER with 1 only decides between the
 * second skill (return 2) and the first skill (return 1). The result is 0 when no target exists.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_20005 : AIInst {
        public override int GetID() {
            return 20005;
        }
        
        public AIInst_20005() {
        }							
        public override void OnBirth(ActorController actor){
            int length = actor.SkillList.Count;
            int[] skillList = new int[length];
            for (int i = 0; i < length; ++i){
                // Index 0 is skipped, so with skill ids a, b, c the array passed on is {0, b, c},
                // the same length as SkillList.
                if(i == 0){continue;}
				skillList[i] = actor.SkillList[i].id;
            }
			actor.rageManager.Rage = 6;
            actor.AIData.InitSkillNormalList(skillList);
        }
        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList){
            List<ActorController> allTargetList = new List<ActorController>();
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
            // Even when rage passes, a null selection falls through here and repeats the same kind
            // of target-team search with the first skill.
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
