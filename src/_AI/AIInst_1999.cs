/*
 * Finds a target while the caller keeps the skill decision. OnBirth registers every skill id.
 * GetTarget tries the target team with JOB and 4, and if nothing matches, with ATTR_HIGHEST and 2.
 * Success returns 10 with skillList null, and failure of both returns 0.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_1999 : AIInst {
        public override int GetID() {
            return 1999;
        }
        
        public AIInst_1999() {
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
            target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.JOB, 4, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
            // ATTR_HIGHEST with 2 is tried only when the JOB selection finds no one, and it uses
            // the same candidates.
            if (target == null){
                target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ATTR_HIGHEST, 2, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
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
