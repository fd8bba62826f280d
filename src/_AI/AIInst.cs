/*
 * Base class for the battle AI behaviours, each selected by ID. Subclasses supply the ID, the
 * setup done at birth and the choice of target, while the pre-action wait and hero switch default
 * to doing nothing.
 */
namespace _AI
{
    public abstract class AIInst : IAIInst
    {
        protected AIInst()
        {
        }
        public abstract int GetID();
        public abstract void OnBirth(ActorController actor);
        public abstract int GetTarget(ActorController actor, out ActorController target, out int[] skillList);
        
        /// <summary>
        /// 行动之前有什么动作要处理的? 
        /// </summary>
        /// <param name="waitTime"> 如果要等待，等待多久?</param>
        public virtual bool WaitBeforeAction(ActorController actor, out float waitTime)
        {
            // The base behaviour never asks to wait; the ladder AI overrides this to return true
            // with a wait time.
            waitTime = 0.0f;
            return false;
        }

        /// <summary>
        /// 是否需要换人
        /// </summary>
        /// <param name="alternateIndex"> 替补英雄的栏位 </param>
        public virtual bool SwitchHero(ActorController actor, out int alternateIndex)
        {
            alternateIndex = 0;
            return false;
        }
    }
}
