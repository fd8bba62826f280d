/*
 * Makes the target guard. On start it marks the target as guarding and sets GuardRate from
 * param[0] in ten-thousandths. On end it clears both. GetDesc shows the same rate as a percent.
 */
using System.Collections.Generic;
using Assets.GameLogic.Data;

namespace _Skill
{
    /// <summary>
    /// 防护
    /// </summary>
    public class BuffEffect_Guard : IBuffEffect
    {
        public float CalcBuffValue(ActorController caster, ActorController target, BuffData data, int level)
        {
            // Example: param[0] = 3000 gives a rate of 0.3 before level changes.
            float k = data.param[0] / 10000.0f;
            float b = 0;

            GameLayer.SkillSystem.AddEffectLevelVal(level, data.levelAddType, data.levelAddVal, ref k, ref b);
            // Only the rate is returned; the flat part b is not used after the level adjustment.
            return k;
        }

        public void OnStart(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }
            bool isSkill = BattleController.Instance.IsSkillUse;
            // When no skill is in use and the target is the preparing actor, the buff ID is
            // registered through Buff.AddIgnoreRoundBuff, as in the other effects.
            bool test = (BattleController.Instance.currentPreparingActor != null &&
                         BattleController.Instance.currentPreparingActor.actorID == target.actorID);
            if (!isSkill && test)
            {
                Buff.AddIgnoreRoundBuff(buff.data.ID);
            }
            target.battleAtt.Guard = true;
            target.battleAtt.GuardRate = CalcBuffValue(caster, target, buff.data, buff.Level);
        }

        public void OnTick(ActorController caster, ActorController target, Buff buff)
        {

        }

        public void OnEnd(ActorController caster, ActorController target, Buff buff)
        {
            target.battleAtt.Guard = false;
            target.battleAtt.GuardRate = 0;
        }

        public bool GetDesc(BuffData buffData, int level, out List<string> desc)
        {
            desc = new List<string>();
            float k = buffData.param[0] / 10000f;
            float b = 0;
            GameLayer.SkillSystem.AddEffectLevelVal(level, buffData.levelAddType, buffData.levelAddVal, ref k, ref b);
            if (k > 0)
            {
                desc.Add("" + 100 * k + "%");
            }
            return true;
        }
    }
}
