/*
 * A skill effect that adds a level-adjusted ratio to the context's temporary attribute slot named
 * by param[0]. Later effects in the same context read that slot; the damage effects use PDur or
 * MDur. param[1] is the ratio in ten-thousandths and param[2] is a flat value that appears in the
 * description. The effect deals no damage and returns 0.
 */
using System.Collections.Generic;
using CProto;
using Assets.GameLogic.Data;

namespace _Skill
{
    public class SkillEffect_ModAttrTmp : ISkillEffect
    {
        public float Process(SkillContext context, SkillEffectData effectData, ActorController target)
        {
            AttrType attrType = (AttrType) effectData.param[0];
            float baseM = context.User.battleAtt.GetAttrOrigin(attrType);
            float val = 0;
            float radio = effectData.param[1] / 10000f;
            float adjVal = effectData.param[2];

            GameLayer.SkillSystem.AddEffectLevelVal(context.SkillLvl, effectData.levelAddType,
                effectData.levelAddVal, ref radio,
                ref adjVal);

            // Only the ratio is stored: param[1] of 2000 adds 0.2 whatever adjVal is.
            val = radio;
            float oldVal = context.getTmpAttr(effectData.param[0]);
            // The value accumulates, so two runs with 2000 leave 0.4. setTmpAttr ignores an
            // out-of-range param[0].
            context.setTmpAttr(effectData.param[0], oldVal + val);
            
            return 0.0f;
        }

        public bool GetDesc(Assets.GameLogic.Data.SkillEffectData effectData, int level, out List<string> desc)
        {
            desc = new List<string>();
            float radio = effectData.param[1] / 10000f;
            float adjVal = effectData.param[2];
            GameLayer.SkillSystem.AddEffectLevelVal(level, effectData.levelAddType,
                effectData.levelAddVal, ref radio,
                ref adjVal);
            if (radio > 0)
            {
                desc.Add((100 * radio).ToString() + "%");
            }
            if (adjVal > 0)
            {
                desc.Add(adjVal.ToString());
            }

            return true;
        }
    }
}
