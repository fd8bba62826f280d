/*
 * Returns a target without a skill choice. OnBirth registers all of the actor's skill ids.
 * GetTarget searches the target team with JOB and 2, and falls back to ATTR_HIGHEST with 3. It
 * returns 10 with skillList null on success, or 0 when both selections come back null.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_2111 : AIInst {
        public override int GetID() {
            return 2111;
        }
        
        public AIInst_2111() {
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
            target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.JOB, 2, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
            // The fallback runs only after the JOB lookup finds no one, and it searches the same
            // list.
            if (target == null){
                target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ATTR_HIGHEST, 3, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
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
