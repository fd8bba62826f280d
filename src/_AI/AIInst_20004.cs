/*
 * Starts the actor with Rage set to 6 and registers a skill array whose first slot stays 0. While
 * RAGE passes BIGGER with 1, GetTarget aims the second skill at the ATTR_LOWEST ally and returns
 * 2. Otherwise it aims the first skill at the ATTR_LOWEST member of the target team and returns 1.
 * If nothing is found, it returns 0 with no skills.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_20004 : AIInst {
        public override int GetID() {
            return 20004;
        }
        
        public AIInst_20004() {
        }							
        public override void OnBirth(ActorController actor){
            int length = actor.SkillList.Count;
            int[] skillList = new int[length];
            for (int i = 0; i < length; ++i){
                // Skipping index 0 leaves skillList[0] at the default 0 while the array keeps the
                // full SkillList length. For example, skill ids a, b, c give {0, b, c}.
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
                allTargetList.AddRange(actor.GetOwnTeam());
                target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null) {
                    skillList = new int[]{
                        actor.SkillList[1].id
                    };
                    return 2;
                }
            }
            // Clearing keeps own-team entries from the rage branch out of the target-team search.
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
