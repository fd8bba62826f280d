/*
 * Declares the contract for AI instances: an ID, a birth hook and the choice of a target and
 * skills.
 */
namespace _AI
{
    public interface IAIInst
    {
        int GetID();

        void OnBirth(ActorController actor);

        /// <summary>
        /// 查找可用目标
        /// </summary>
        int GetTarget(ActorController actor, out ActorController target, out int[] skillList);
    }
}
