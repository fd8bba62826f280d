/*
 * Registers only the actor's first skill id at birth. GetTarget always reports 0 with no target
 * and no skills, so this AI never supplies a target.
 */
namespace _AI {
    public class AIInst_20000 : AIInst {
        public override int GetID() {
            return 20000;
        }
        
        public AIInst_20000() {
        }							
        public override void OnBirth(ActorController actor){
            int[] skillList = new int[]{
                 actor.SkillList[0].id
            };
            actor.AIData.InitSkillNormalList(skillList);
        }
        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList){
            target = null;
            skillList = null;
            return 0;
        }
    }
}
