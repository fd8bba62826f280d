/*
 * Chooses among three skills by rage thresholds. The highest threshold is tested first, so the
 * earliest passing check wins. RAGE BIGGER than 5 aims the second skill at the own-team
 * ATTR_LOWEST member and returns 3. RAGE BIGGER than 3 aims the third skill at GetDefaultTarget
 * and returns 2. Otherwise the first skill goes to GetDefaultTarget and returns 1, or the result
 * is 0 when there is no target. OnBirth registers only the first skill id.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_1556 : AIInst {
        public override int GetID() {
            return 1556;
        }
        
        public AIInst_1556() {
        }							
        public override void OnBirth(ActorController actor){
            int[] skillList = new int[]{
                 actor.SkillList[0].id
            };
            actor.AIData.InitSkillNormalList(skillList);
        }
        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList){
            List<ActorController> allTargetList = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 5, 0, allTargetList)) 
            {
                allTargetList.Clear();
                allTargetList.AddRange(actor.GetOwnTeam());
                target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null) {
                    // This tier uses SkillList index 1 and the next tier uses index 2, so the
                    // actor needs at least three skills.
                    skillList = new int[]{
                        actor.SkillList[1].id
                    };
                    return 3;
                }
            }
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 3, 0, allTargetList)) 
            {
                target = GameLayer.AISystem.GetDefaultTarget(actor);
                if (target != null) {
                    skillList = new int[]{
                        actor.SkillList[2].id
                    };
                    return 2;
                }
            }
            target = GameLayer.AISystem.GetDefaultTarget(actor);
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
