/*
 * A skill effect that adds rage to a living target. param[0] is the base amount, which
 * AddEffectLevelVal scales by skill level. The result is added to the target's rage, then shown as
 * a number and on the rage display. GetDesc computes the same level-adjusted amount for the
 * description text.
 */
using System;
using System.Collections.Generic;
using CProto;
using Assets.GameLogic.Data;

namespace _Skill
{
    public class SkillEffect_IncRage : ISkillEffect
    {
        public float Process(SkillContext context, SkillEffectData effectData, ActorController target)
        {
            if(target.IsDead)
            {
                return 0.0f;
            }

            float val = effectData.param[0];
            float adjVal = 0.0f;
            // The amount goes in the second ref slot, and adjVal is a zero-initialised first slot.
            GameLayer.SkillSystem.AddEffectLevelVal(context.SkillLvl, effectData.levelAddType,
                effectData.levelAddVal, ref adjVal,
                ref val);
            // The cast truncates, so 2.7 adds 2, and the Rage setter then clamps the total into
            // 0..RageMax.
            target.rageManager.Rage += (int)val;
            target.ShowNumerialInfo(NumerialInfo.Type.IncRage);
            target.UpdateRage();
            return 0.0f;
        }

        public bool GetDesc(Assets.GameLogic.Data.SkillEffectData effectData, int level, out List<string> desc)
        {
            desc = new List<string>();
            float val = effectData.param[0];
            float adjVal = 0.0f;
            GameLayer.SkillSystem.AddEffectLevelVal(level, effectData.levelAddType,
                effectData.levelAddVal, ref adjVal,
                ref val);
            // An amount of zero or less adds no description entry.
            if(val > 0)
            {
                desc.Add(val.ToString());
            }
            return true;
        }
    }
}
