/*
 * Selects only a target and leaves the skill choice to the caller. OnBirth registers every skill
 * id of the actor in order, and GetTarget picks the ATTR_LOWEST member of the target team.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_1666 : AIInst {
        public override int GetID() {
            return 1666;
        }
        
        public AIInst_1666() {
        }							
        public override void OnBirth(ActorController actor){
            // An empty SkillList gives an empty array, not an error.
            int length = actor.SkillList.Count;
            int[] skillList = new int[length];
            for (int i = 0; i < length; ++i){
                skillList[i] = actor.SkillList[i].id;
            }
            actor.AIData.InitSkillNormalList(skillList);
        }
        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList){
            List<ActorController> allTargetList = new List<ActorController>();
            allTargetList.AddRange(actor.GetTargetTeam());
            target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ATTR_LOWEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
            // skillList stays null even when a target is found. A found target returns 10 and no
            // target returns 0.
            skillList = null;
            if (target != null){
                return 10;
            }else{
                target = null;
                skillList = null;
                return 0;
            }
        }
    }
}
