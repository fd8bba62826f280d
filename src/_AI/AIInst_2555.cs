/*
 * Switches between supporting an ally and acting on self. OnBirth registers only the first skill
 * id. When SINGLE_ATK_COUNT passes MOD with 2 and RAGE passes BIGGER with 1, GetTarget aims the
 * second skill at the ATTR_LOWEST ally and returns 2. Otherwise it aims the first skill at the
 * actor itself and returns 1.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_2555 : AIInst {
        public override int GetID() {
            return 2555;
        }
        
        public AIInst_2555() {
        }							
        public override void OnBirth(ActorController actor){
            int[] skillList = new int[]{
                 actor.SkillList[0].id
            };
            actor.AIData.InitSkillNormalList(skillList);
        }
        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList){
            List<ActorController> allTargetList = new List<ActorController>();
            if (GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.MOD, 2, 0, allTargetList) 
                && GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, allTargetList)) 
            {
                allTargetList.Clear();
                allTargetList.AddRange(actor.GetOwnTeam());
                // A null ally selection does not return here. Control falls through to the
                // self-target branch with the first skill.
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
            // The actor was already dereferenced by GetOwnTeam, so this target is non-null and the
            // fallback returns 1.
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
