/*
 * Returns only a target and no skill choice. OnBirth registers all of the actor's skill ids in
 * order. GetTarget first looks in the target team with JOB and 3, then falls back to ATTR_HIGHEST
 * with 5. It returns 10 when either lookup succeeds and 0 when neither does.
 */
using System.Collections.Generic;
namespace _AI {
    public class AIInst_1888 : AIInst {
        public override int GetID() {
            return 1888;
        }
        
        public AIInst_1888() {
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
            target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.JOB, 3, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
            // The second selection runs only when the JOB lookup gives null, and it draws from the
            // same list.
            if (target == null){
                target = GameLayer.AISystem.SelectTarget(allTargetList, ESelectTarget.ATTR_HIGHEST, 5, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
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
