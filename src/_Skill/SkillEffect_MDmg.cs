/*
 * A skill effect that deals magic damage to a living target and queues a display command on the
 * context's play channel. A target with magic anti-damage gets an immune command instead. param[0]
 * is a ratio in ten-thousandths and param[1] a flat value, and both are adjusted by skill level.
 * The context's temporary MDur bonus is added to the ratio before CalcMagicDmg runs. The return
 * value is the HP actually lost.
 */
using System.Collections.Generic;
using CProto;
using Assets.GameLogic.Data;

namespace _Skill
{
    public class SkillEffect_MDmg : ISkillEffect
    {
        public float Process(SkillContext context, SkillEffectData effectData, ActorController target)
        {
            if(target.IsDead)
            {
                return 0.0f;
            }

            if (target.battleAtt.CheckAntiDmg((int)AntiDmgType.Magic))
            {
                SkillPlayer.Command immuneCommand = SkillSystem.CreateSkillPlayerDmgCommand(context, SkillPlayer.CommandType.ImmuneMagical, 0, target);
                context.PlayChannel.AddCommand(immuneCommand);
                return 0.0f;
            }

            // Converts ten-thousandths to a ratio: 15000 gives 1.5.
            float radio = effectData.param[0] / 10000f;
            float adjVal = effectData.param[1];

            GameLayer.SkillSystem.AddEffectLevelVal(context.SkillLvl, effectData.levelAddType,
                effectData.levelAddVal, ref radio,
                ref adjVal);
            // The temporary bonus adds to the ratio itself: 1.5 plus a stored 0.2 becomes 1.7.
            radio += context.getTmpAttr((int)AttrType.MDur);
            float dmg = GameLayer.SkillSystem.CalcMagicDmg(context.User, target, radio, adjVal, context.CriticalHit);
            float oldHp = target.battleAtt.HP;
            target.battleAtt.HP -= dmg;
            // Death is checked right after HP drops and before the display command is built.
            target.battleAtt.CheckDead(context);

            // The display value is the truncated absolute damage, so 12.8 shows as 12.
            int displayDmg = UnityEngine.Mathf.Abs((int)dmg);
            
            SkillPlayer.CommandType cType = (context.CriticalHit)?
                SkillPlayer.CommandType.MagicalDamage_Critical : SkillPlayer.CommandType.MagicalDamage;
            SkillPlayer.Command command = SkillSystem.CreateSkillPlayerDmgCommand(context, cType, displayDmg, target);
            // The command carries HP read back after the hit.
            command.hp = target.battleAtt.HP;
            context.PlayChannel.AddCommand(command);
            // Only a drop counts. If HP rose or stayed the same, 0 is returned. The read-back HP
            // is used, so any adjustment made inside the HP setter is reflected.
            if (oldHp > target.battleAtt.HP)
            {
                return oldHp - target.battleAtt.HP;
            }

            return 0.0f;
        }

        public bool GetDesc(Assets.GameLogic.Data.SkillEffectData effectData, int level, out List<string> desc)
        {
            desc = new List<string>();
            float radio = effectData.param[0] / 10000f;
            float adjVal = effectData.param[1];

            GameLayer.SkillSystem.AddEffectLevelVal(level, effectData.levelAddType,
                effectData.levelAddVal, ref radio,
                ref adjVal);
            // The ratio is shown as a percentage (1.5 gives "150%"), and non-positive parts are
            // left out.
            if(radio > 0)
            {
                desc.Add( (100 * radio).ToString() + "%");
            }
            if(adjVal > 0)
            {
                desc.Add(adjVal.ToString());
            }

            return true;
        }
    }
}
