/*
 * A skill effect that removes a share of the target's maximum HP plus a flat amount, using no
 * attack stats and no anti-damage check. param[0] is the ratio in ten-thousandths and param[1] the
 * flat part, and both are adjusted by skill level. The effect queues a display command and returns
 * the HP actually lost.
 */
using System.Collections.Generic;
using CProto;
using Assets.GameLogic.Data;

namespace _Skill
{
    public class SkillEffect_RateDmg : ISkillEffect
    {
        public float Process(SkillContext context, SkillEffectData effectData, ActorController target)
        {
            if(target.IsDead)
            {
                return 0.0f;
            }

            float radio = effectData.param[0] / 10000f;
            float adjVal = effectData.param[1];

            GameLayer.SkillSystem.AddEffectLevelVal(context.SkillLvl, effectData.levelAddType,
                effectData.levelAddVal, ref radio,
                ref adjVal);

            // For example, param[0] 1000 and param[1] 50 against MaxHP 2000 give 2000 * 0.1 + 50 =
            // 250.
            float dmg = target.battleAtt.MaxHP * radio + adjVal;
            float oldHp = target.battleAtt.HP;
            target.battleAtt.HP -= dmg;
            target.battleAtt.CheckDead(context);

            // The critical flag changes only the display type; the damage amount is not scaled by
            // it.
            SkillPlayer.CommandType cType = (context.CriticalHit)?
                SkillPlayer.CommandType.RateDamage_Critical : SkillPlayer.CommandType.RateDamage;
            // Shows the truncated absolute damage.
            int displayDmg = UnityEngine.Mathf.Abs((int)dmg);
            SkillPlayer.Command command = SkillSystem.CreateSkillPlayerDmgCommand(context, cType, displayDmg, target);
            command.hp = target.battleAtt.HP;
            context.PlayChannel.AddCommand(command);
            // Only a drop is returned. A negative dmg that raised HP gives 0.
            if (oldHp > target.battleAtt.HP)
            {
                return oldHp - target.battleAtt.HP;
            }

            return 0.0f;
        }

        public bool GetDesc(Assets.GameLogic.Data.SkillEffectData effectData, int level, out List<string> desc)
        {
            desc = new List<string>();
            // The description shows the ratio as a percentage, so 1000 shows "10%".
            float radio = effectData.param[0] / 10000f;
            float adjVal = effectData.param[1];

            GameLayer.SkillSystem.AddEffectLevelVal(level, effectData.levelAddType,
                effectData.levelAddVal, ref radio,
                ref adjVal);

            if (radio > 0)
            {
                desc.Add((radio * 100).ToString() + "%");
            }

            if(adjVal > 0)
            {
                desc.Add(adjVal.ToString());
            }

            return true;
        }
    }
}
