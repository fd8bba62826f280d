/*
 * A skill effect that executes a living target whose HP is at or below a threshold share of max
 * HP, and otherwise deals physical damage. The execute path needs the target to be unshielded and
 * without Vjue anti-damage, and it sets HP straight to 0. The fallback respects physical immunity
 * and uses param[1], adjusted by skill level, plus the PDur temp bonus as a ratio with no flat
 * part. When the target ends at exactly 0 HP, each living teammate it has receives the buff in
 * param[2]. The return value is the HP removed.
 */
using System.Collections.Generic;
using CProto;
using Assets.GameLogic.Data;

namespace _Skill
{
    public class SkillEffect_Vjue : ISkillEffect
    {
        public float Process(SkillContext context, SkillEffectData effectData, ActorController target)
        {
            if(target.IsDead)
            {
                return 0.0f;
            }

            float maxHp = target.battleAtt.MaxHP;
            float oldHp = target.battleAtt.HP;
            float oldVal = 0.0f;
            // The threshold is in ten-thousandths: with param[0] 3000 and MaxHP 1000, HP 300 or
            // less is executed and HP 301 falls through to normal damage.
            if (!target.battleAtt.Shielded &&
                (!target.battleAtt.CheckAntiDmg((int)AntiDmgType.Vjue))
                && oldHp <= (maxHp * (effectData.param[0] / 10000.0f)))
            {
                target.battleAtt.HP = 0;
                target.battleAtt.CheckDead(context);
                // An execute reports the whole previous HP as both the display value and the
                // return value.
                oldVal = oldHp;
                SkillPlayer.CommandType commanType = SkillPlayer.CommandType.VJue;
                var command = SkillSystem.CreateSkillPlayerDmgCommand(context, commanType, (int)oldVal, target);
                command.hp = target.battleAtt.HP;
                context.PlayChannel.AddCommand(command);
            }
            else
            {
                // Immunity is checked only on this path. An immune target returns here and so
                // skips the teammate buff step.
                if (target.battleAtt.CheckAntiDmg((int)AntiDmgType.Physic))
                {
                    SkillPlayer.Command immuneCommand = SkillSystem.CreateSkillPlayerDmgCommand(context, SkillPlayer.CommandType.ImmunePhysical, 0, target);
                    context.PlayChannel.AddCommand(immuneCommand);
                    return 0.0f;
                }

                float radio = effectData.param[1] / 10000f;
                // There is no flat part, so only the ratio matters. For example, param[1] 8000
                // plus a stored PDur of 0.2 gives 1.0.
                float adjVal = 0;
                GameLayer.SkillSystem.AddEffectLevelVal(context.SkillLvl, effectData.levelAddType,
                    effectData.levelAddVal, ref radio,
                    ref adjVal);
                radio += context.getTmpAttr((int)AttrType.PDur);
                oldVal = GameLayer.SkillSystem.CalcPhyDmg(context.User, target, radio, 0.0f, context.CriticalHit);
                target.battleAtt.HP -= oldVal;
                target.battleAtt.CheckDead(context);

                int displayDmg = UnityEngine.Mathf.Abs((int)oldVal);
                SkillPlayer.CommandType cType = (context.CriticalHit) ?
                    SkillPlayer.CommandType.PhysicalDamage_Critical : SkillPlayer.CommandType.PhysicalDamage;
                SkillPlayer.Command command = SkillSystem.CreateSkillPlayerDmgCommand(context, cType, displayDmg, target);
                command.hp = target.battleAtt.HP;
                context.PlayChannel.AddCommand(command);
                // The HP actually lost replaces the computed damage, so a rise or no change gives
                // 0.
                if (oldHp > target.battleAtt.HP)
                {
                    oldVal = oldHp - target.battleAtt.HP;
                }
                else
                {
                    oldVal = 0.0f;
                }
            }

            // This check runs on both paths. After normal damage it holds only if HP ends at
            // exactly 0.
            if(target.battleAtt.HP == 0)
            {
                //成功击杀了该ActorController, 尝试增加该Controller所有队友的buff
                List<ActorController> ownTeamMates = target.GetOwnTeam();
                for(int i = 0; i < ownTeamMates.Count; ++i)
                {
                    if(ownTeamMates[i].IsDead)
                    {
                        //已死亡的不处理
                        continue;
                    }

                    // The buff is given at the casting skill's level, with context.User as its
                    // source.
                    ownTeamMates[i].BuffManager.AddBuff(effectData.param[2], 
                        context.User, 
                        context.SkillLvl, 0, null);
                }
            }

            return oldVal;
        }

        public bool GetDesc(Assets.GameLogic.Data.SkillEffectData effectData, int level, out List<string> desc)
        {
            desc = new List<string>();
            float radio = effectData.param[1] / 10000f;
            // The description lists the threshold percentage, then the damage ratio percentage,
            // then the description parameters of the buff.
            float deltaHp = effectData.param[0] / 10000f;
            int buffId = effectData.param[2];
            float adjVal = 0;

            GameLayer.SkillSystem.AddEffectLevelVal(level, effectData.levelAddType,
                effectData.levelAddVal, ref radio,
                ref adjVal);

            if(deltaHp > 0)
            {
                desc.Add( (100 * deltaHp).ToString() + "%");
            }
            if(radio > 0)
            {
                desc.Add( (100 * radio).ToString() + "%");
            }
            if(buffId>0)
            {
                List<string> buffDesc = GameLayer.SkillSystem.GetSkillDescParams(buffId, level, false);
                if (buffDesc.Count > 0)
                {
                    foreach (string d in buffDesc)
                    {
                        desc.Add(d);
                    }
                }
            }

            // Returns false only when no entry was added.
            if(desc.Count > 0)
            {
                return true;
            }

            return false;
        }
    }
}
