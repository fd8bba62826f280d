/*
 * Picks a target without picking a skill. OnBirth registers all of the actor's skill ids.
 * GetTarget searches the target team first with JOB and 1, and if that fails, with ATTR_HIGHEST
 * and 4. It returns 10 with a null skill list on success, or 0 when both lookups fail.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_1777 : AIInst {
        public override int GetID() {
            return 1777;
        }
        
        public AIInst_1777() {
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
            target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.JOB, 1, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
            // The fallback reuses the same candidate list, so both lookups search the same actors.
            if (target == null){
                target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ATTR_HIGHEST, 4, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
            }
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
