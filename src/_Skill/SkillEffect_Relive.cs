using System.Collections.Generic;
using CProto;
using Assets.GameLogic.Data;

namespace _Skill
{
    /// <summary>
    /// A skill effect that revives a dead target. It passes a ratio taken from param[0] and
    /// adjusted by skill level to the target's Relive, and it leaves living targets untouched.
    /// GetDesc shows the same ratio as a percentage.
    /// </summary>
    public class SkillEffect_Relive : ISkillEffect
    {
        public float Process(SkillContext context, SkillEffectData effectData, ActorController target)
        {
            if(!target.IsDead)
            {
                return 0.0f;
            }
            // Converts ten-thousandths to a ratio: 5000 gives 0.5.
            float radio = effectData.param[0] / 10000f;
            // adjVal fills the second ref slot of AddEffectLevelVal, and its result is not passed
            // on.
            float adjVal = 0;

            GameLayer.SkillSystem.AddEffectLevelVal(context.SkillLvl, effectData.levelAddType,
                effectData.levelAddVal, ref radio,
                ref adjVal);

            target.Relive(context, radio);
            // Returns 0 because no damage is dealt.
            return 0.0f;
        }

        public bool GetDesc(Assets.GameLogic.Data.SkillEffectData effectData, int level, out List<string> desc)
        {
            desc = new List<string>();
            float radio = effectData.param[0] / 10000f;
            float adjVal = 0;

            GameLayer.SkillSystem.AddEffectLevelVal(level, effectData.levelAddType,
                effectData.levelAddVal, ref radio,
                ref adjVal);

            if(radio>0)
            {
                desc.Add((100 * radio).ToString() + "%");
            }

            return true;
        }
    }
}
