/*
 * Sets up an actor whose GetTarget always returns 0 with a null target and null skills. OnBirth
 * registers all of its skill ids and first adds buff 5625, passing the actor with the values 1 and
 * 0.0f.
 */
namespace _AI {
    public class AIInst_2000 : AIInst {
        public override int GetID() {
            return 2000;
        }
        
        public AIInst_2000() {
        }							
        public override void OnBirth(ActorController actor){
            int length = actor.SkillList.Count;
            int[] skillList = new int[length];
            for (int i = 0; i < length; ++i){
                skillList[i] = actor.SkillList[i].id;
            }
            actor.BuffManager.AddBuff(5625, actor, 1, 0.0f, null);
            actor.AIData.InitSkillNormalList(skillList);
        }
        public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList){
            target = null;
            skillList = null;
            return 0;
        }
    }
}
