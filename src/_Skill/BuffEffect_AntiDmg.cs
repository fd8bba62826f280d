/*
 * Grants damage immunity keyed by param[0]. On start it turns on SetAntiDmg for the target. On end
 * it turns it off and has the target's BuffManager reload its anti-buff state. It contributes no
 * value and no description text.
 */
using Assets.GameLogic.Data;

namespace _Skill
{
    /// <summary>
    /// 免疫伤害buff
    /// </summary>
    public class BuffEffect_AntiDmg : IBuffEffect
    {
        public float CalcBuffValue(ActorController caster, ActorController target, BuffData data, int level)
        {
            return 0;
        }

        public void OnStart(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }

            bool isSkill = BattleController.Instance.IsSkillUse;
            // When no skill is in use and the target is the actor currently preparing, the buff ID
            // is registered through Buff.AddIgnoreRoundBuff.
            bool test = (BattleController.Instance.currentPreparingActor != null &&
                         BattleController.Instance.currentPreparingActor.actorID == target.actorID);
            if (!isSkill && test)
            {
                Buff.AddIgnoreRoundBuff(buff.data.ID);
            }

            target.battleAtt.SetAntiDmg(buff.data.param[0], true);
        }

        public void OnTick(ActorController caster, ActorController target, Buff buff)
        {

        }

        public void OnEnd(ActorController caster, ActorController target, Buff buff)
        {
            target.battleAtt.SetAntiDmg(buff.data.param[0], false);
            target.BuffManager.ReloadAntiBuff();
        }


        public bool GetDesc(BuffData buffData, int level, out System.Collections.Generic.List<string> desc)
        {
            desc = null;
            return false;
        }
    }
}
