/*
 * A skill effect that queues the skill in param[0] param[1] times through AddSkillCache. The
 * queued level is the user's own level for that skill if it is in SkillList; otherwise it is the
 * current skill's level. The clearRage flag passed along is false only when the triggering skill
 * is an immediate battle skill with triggerOther 0.
 */
using System.Collections.Generic;
using CProto;
using Assets.GameLogic.Data;
using SkillData = Assets.GameLogic.Data.SkillData;

namespace _Skill
{
    public class SkillEffect_UseSkill : ISkillEffect
    {
        public string cast { get; set; }
        public float Process(SkillContext context, SkillEffectData effectData, ActorController target)
        {
            // An unknown skill ID queues nothing.
            SkillData skillData = GameLayer.SkillSystem.GetSkillDataByID(effectData.param[0]);
            if (skillData == null)
            {
                return 0.0F;
            }

            int skillLvl = context.SkillLvl;
            // The first matching entry wins.
            foreach (SimpleSkillData sSkillData in context.User.SkillList)
            {
                if (sSkillData.id == effectData.param[0])
                {
                    skillLvl = sSkillData.level;
                    break;
                }
            }

            SkillData userSkillData = GameLayer.SkillSystem.GetSkillDataByID(context.SkillID);
            bool clearRage = true;
            if (userSkillData.useType == (int)SkillUseType.ST_BATTLE_IMMEDIATELY && userSkillData.triggerOther == 0)
            {
                clearRage = false;
            }

            // A param[1] of 0 or less queues nothing. A value of 3 queues three copies against the
            // same target.
            for (int i = 0; i < effectData.param[1]; ++i)
            {
                GameLayer.SkillSystem.AddSkillCache(context.User, target, skillData, skillLvl, clearRage);
            }

            return 0.0F;
        }

        public bool GetDesc(Assets.GameLogic.Data.SkillEffectData effectData, int level, out List<string> desc)
        {
            desc = null;
            // When param[0] equals the skill whose description is being built, this returns false
            // and leaves desc null.
            if(GameLayer.SkillSystem.curSkilldescId == effectData.param[0])
            {
                return false;
            }

            desc = GameLayer.SkillSystem.GetSkillDescParams(effectData.param[0], level, false);
            
            return true;
        }
    }
}
