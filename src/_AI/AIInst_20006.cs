/*
 * Selects only a target and leaves skill choice open. OnBirth registers every skill id in order.
 * GetTarget picks the target-team member chosen by ATTR_HIGHEST with 0.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_20006 : AIInst {
        public override int GetID() {
            return 20006;
        }
        
        public AIInst_20006() {
        }							
        public override void OnBirth(ActorController actor){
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
            target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ATTR_HIGHEST, 0, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
            // skillList stays null on both outcomes. The result is 10 when a target is found and 0
            // when none is.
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
