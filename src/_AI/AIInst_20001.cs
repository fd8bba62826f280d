/*
 * Cycles through three skills by the actor's SINGLE_ATK_COUNT, compared with EQUAL against 2, then
 * 1, then 0. At 2, the third skill goes to the ATTR_LOWEST member of the target team and returns
 * 3. At 1, the second skill goes to the same kind of target and returns 2. At 0, the first skill
 * goes to the ATTR_LOWEST ally and returns 1. OnBirth registers only the first skill id.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_20001 : AIInst {
        public override int GetID() {
            return 20001;
        }
        
        public AIInst_20001() {
        }							
        public override void OnBirth(ActorController actor){
            int[] skillList = new int[]{
                 actor.SkillList[0].id
            };
            actor.AIData.InitSkillNormalList(skillList);
        }
        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList){
            List<ActorController> allTargetList = new List<ActorController>();
            // The branches are tried in the order 2, 1, 0, and the first one that yields a target
            // returns. A count matching none of them, or a null selection, falls through to the 0
            // result.
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.EQUAL, 2, 0, allTargetList)) 
            {
                allTargetList.Clear();
                allTargetList.AddRange(actor.GetTargetTeam());
                target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null) {
                    // Index 2 means the actor needs at least three skills once this branch is
                    // reached.
                    skillList = new int[]{
                        actor.SkillList[2].id
                    };
                    return 3;
                }
            }
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.EQUAL, 1, 0, allTargetList)) 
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
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.EQUAL, 0, 0, allTargetList)) 
            {
                allTargetList.Clear();
                // Unlike the other two branches, this count-0 step draws candidates from the
                // actor's own team.
                allTargetList.AddRange(actor.GetOwnTeam());
                target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
                if (target != null) {
                    skillList = new int[]{
                        actor.SkillList[0].id
                    };
                    return 1;
                }
            }
            // Both outputs are set explicitly so the caller receives a null target and null skills
            // with the 0 result.
            target = null;
            skillList = null;
            return 0;
        }
    }
}
