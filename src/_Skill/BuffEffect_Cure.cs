/*
 * Heals over time. OnStart computes the per-tick heal once and stores it in buff.value. Each
 * OnTick adds that value times buff.multiplicity to the target's HP, refreshes the HP and shows
 * the number. CalcBuffValue and GetDesc read the same params: param[0] and param[2] are in
 * ten-thousandths, and param[1] is a flat amount.
 */
using System.Collections.Generic;
using Assets.GameLogic.Data;
using UnityEngine;

namespace _Skill
{
    /// <summary>
    /// 持续治疗
    /// </summary>
    public class BuffEffect_Cure : IBuffEffect
    {
        public float CalcBuffValue(ActorController caster, ActorController target, BuffData data, int level)
        {
            float healVal = 0;
            // A nonzero param[0] selects a heal scaled from the caster through CalcCure. Otherwise
            // the heal is a share of the target's max HP.
            if (data.param[0] != 0)
            {
                float k1 = data.param[0] / 10000.0f;
                float b1 = data.param[1];
                // AddEffectLevelVal adjusts the rate and the flat amount by reference, using the
                // level and the data's level settings.
                GameLayer.SkillSystem.AddEffectLevelVal(level, data.levelAddType, data.levelAddVal, ref k1, ref b1);
                healVal = GameLayer.SkillSystem.CalcCure(caster, k1, b1);
            }
            else
            {
                // Example: param[2] = 500 and param[1] = 20 give k2 = 0.05 and b2 = 20. Before
                // level changes, a target with 1000 max HP heals 0.05 * 1000 + 20 = 70 per tick.
                float k2 = data.param[2] / 10000f;
                float b2 = data.param[1];
                GameLayer.SkillSystem.AddEffectLevelVal(level, data.levelAddType, data.levelAddVal, ref k2, ref b2);
                healVal = target.battleAtt.MaxHP * k2 + b2;
            }
            return healVal;
        }

        public void OnStart(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }
            // The value is fixed at start, so later changes to the caster or to max HP do not
            // alter the tick amount.
            buff.value = CalcBuffValue(caster, target, buff.data, buff.Level);
        }

        public void OnTick(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }

            // Example: a value of 70 with multiplicity 2 adds 140 HP and shows 140.
            float heal = buff.value * buff.multiplicity;
            target.battleAtt.HP += heal;
            target.UpdateHP();

            // 显示血量
            target.ShowBuffNum(BuffConcreteType.HOT, BuffNumType.Hot, Mathf.RoundToInt(Mathf.Abs(heal)));
        }

        public void OnEnd(ActorController caster, ActorController target, Buff buff)
        {
        }

        public bool GetDesc(BuffData buffData, int level, out List<string> desc)
        {
            desc = new List<string>();
            float k = buffData.param[0] / 10000f;
            float b = buffData.param[1];
            float percentVal = buffData.param[2] / 10000f;
            // Caster-scaled heals list the percent before the flat value, while max-HP heals list
            // the flat value first. Zero or negative parts are left out, and a rate of 0.15 shows
            // as 15%.
            if (buffData.param[0] != 0)
            {
                GameLayer.SkillSystem.AddEffectLevelVal(level, buffData.levelAddType, buffData.levelAddVal, ref k, ref b);
                if (k > 0)
                    desc.Add("" + 100 * k + "%");
                if (b > 0)
                {
                    desc.Add("" + b);
                }
            }
            else if (buffData.param[2] != 0)
            {
                GameLayer.SkillSystem.AddEffectLevelVal(level, buffData.levelAddType, buffData.levelAddVal, ref percentVal, ref b);
                if (b > 0)
                    desc.Add("" + b);
                if (percentVal > 0)
                {
                    desc.Add("" + 100 * percentVal + "%");
                }
            }
            else
            {
                GameLayer.SkillSystem.AddEffectLevelVal(level, buffData.levelAddType, buffData.levelAddVal, ref percentVal, ref b);
                if (b > 0)
                    desc.Add("" + b);
                if (percentVal > 0)
                {
                    desc.Add("" + 100 * percentVal + "%");
                }
            }
            // Returns true even when both parts are zero and the list is empty.
            return true;
        }
    }
}
