/*
 * Skill effects behind ISkillEffect. Process applies one effect of a skill to a single target,
 * using SkillContext (user, skill level, play channel) and effectData.param. GetDesc builds
 * display strings from the same params at a given level. The buff-adding effects hand buff IDs to
 * the target's BuffManager and build their text by looking up each buff's data and IBuffEffect.
 * The other effects change battle state directly and queue a SkillPlayer command on
 * context.PlayChannel for playback. Every Process skips dead targets and returns 0.
 */
using System.Collections.Generic;
using UnityEngine;

using Assets.GameLogic.Data;

namespace _Skill
{
    /// <summary>
    /// //添加buff param[0...2]:BuffID
    /// 要添加的BuffID在任何一个位置而已
    /// </summary>
    public class SkillEffect_AddBuff : ISkillEffect
    {
        #region ISkillEffect Members
        /// <summary>
        /// Every non-zero param is a buff ID. Each one is added with the skill user as caster and
        /// at the skill level, so one hit can add up to param.Length buffs.
        /// </summary>
        public float Process(SkillContext context, Assets.GameLogic.Data.SkillEffectData effectData, ActorController target)
        {
            if (target.IsDead)
            {
                return 0.0f;
            }
            for (int i = 0; i < effectData.param.Length; ++i)
            {
                if (effectData.param[i] != 0)
                {
                    target.BuffManager.AddBuff(effectData.param[i], context.User, context.SkillLvl, 0.0f, null);
                }
            }
            return 0.0f;
        }
        public bool GetDesc(Assets.GameLogic.Data.SkillEffectData effectData, int level, out List<string> desc)
        {
            desc = new List<string>();
            for (int i = 0; i < effectData.param.Length; ++i)
            {
                if (effectData.param[i] == 0)
                {
                    continue;
                }

                BuffData b = GameLayer.SkillSystem.GetBuffData(effectData.param[i]);
                if (b == null)
                {
                    continue;
                }
                IBuffEffect be = GameLayer.SkillSystem.GetBuffEffect(b.effectType);
                if (be == null)
                {
                    continue;
                }

                // Each buff contributes its own strings followed by its max count, or only the max
                // count when its GetDesc returns false. For example, a buff describing "15%","200"
                // with max count 3 adds "15%","200","3".
                int maxcount = Buff.GetMaxCount(b, level);

                List<string> tmpDesc = new List<string>();
                if (be.GetDesc(b, level, out tmpDesc))
                {
                    tmpDesc.Add(maxcount.ToString());
                    foreach (string d in tmpDesc)
                    {
                        desc.Add(d);
                    }
                }
                else
                {
                    desc.Add(maxcount.ToString());
                }                
            }
            // Returns true only when at least one buff produced text.
            if (desc.Count > 0)
            {
                return true;
            }
            return false;
        }
        #endregion
    }

    /// <summary>
    /// 添加在当前回合的攻击之后的buff
    /// 要添加的BuffID在任何一个位置而已
    /// </summary>
    public class SkillEffect_AddBuffAfter : ISkillEffect
    {
        #region ISkillEffect Members
        public float Process(SkillContext context, Assets.GameLogic.Data.SkillEffectData effectData, ActorController target)
        {
            if (target.IsDead)
            {
                return 0.0f;
            }
            for (int i = 0; i < effectData.param.Length; ++i)
            {
                if (effectData.param[i] != 0)
                {
                    // While a skill is in use, the buff is queued with AddBuffAfter. Otherwise it
                    // is added at once and, if the add succeeded and the target is the actor
                    // currently preparing, it is triggered right away.
                    if (BattleController.Instance.IsSkillUse)
                    {//技能
                        target.BuffManager.AddBuffAfter(effectData.param[i], context.User, context.SkillLvl, 0.0f);
                    }
                    else
                    {
                        int skillId = effectData.param[i];
                        bool buffIsAdd = target.BuffManager.AddBuff(skillId, context.User, context.SkillLvl, 0.0f, null);
                        bool bIsPrepareingActor = (BattleController.Instance.currentPreparingActor == target);
                        if (buffIsAdd && bIsPrepareingActor)
                        {
                            target.BuffManager.TriggerBuffImediately(skillId);//添加后立马激活
                        }
                    }
                }
            }
            return 0.0f;
        }
        public bool GetDesc(Assets.GameLogic.Data.SkillEffectData effectData, int level, out List<string> desc)
        {
            desc = new List<string>();
            for (int i = 0; i < effectData.param.Length; ++i)
            {
                if (effectData.param[i] == 0)
                {
                    continue;
                }
                BuffData b = GameLayer.SkillSystem.GetBuffData(effectData.param[i]);
                if (b == null)
                {
                    continue;
                }
                IBuffEffect be = GameLayer.SkillSystem.GetBuffEffect(b.effectType);
                if (be == null)
                {
                    continue;
                }
                // Builds the description the same way as SkillEffect_AddBuff: each buff's strings,
                // then its max count.
                List<string> tmpDesc = null;


                int maxcount = Buff.GetMaxCount(b, level);

                if (be.GetDesc(b, level, out tmpDesc))
                {
                    tmpDesc.Add(maxcount.ToString());
                    foreach (string d in tmpDesc)
                    {
                        desc.Add(d);
                    }
                }
                else
                {
                    desc.Add(maxcount.ToString());
                }
            }
            if (desc.Count == 0)
            {
                return false;
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// 清除buff
    /// param[0]:是否清除同类型的buff，0是，1按效果id，else性id
    /// param[1]:清除同类型的buff的OperType，或者由effect驱动的BuffEffectType，或者BuffBase.ID
    /// param[2]:清除类型为1的同类型buff的id值
    /// </summary>
    public class SkillEffect_ClearBuff : ISkillEffect
    {
        #region ISkillEffect Members
        public float Process(SkillContext context, Assets.GameLogic.Data.SkillEffectData effectData, ActorController target)
        {
            if (target.IsDead)
            {
                return 0.0f;
            }
            // param[0] selects the clearing mode: 0 stops by type param[1], 1 stops by effect
            // using param[1] and param[2], and any other value stops the buff whose ID is
            // param[1].
            if (effectData.param[0] == 0)
            {
                target.BuffManager.StopBuffType(effectData.param[1]);
            }
            else if(effectData.param[0] == 1)
            {
                target.BuffManager.StopBuffByEffect(effectData.param[1], effectData.param[2]);
            }
            else
            {
                target.BuffManager.StopBuff(effectData.param[1]);
            }

            // A ClearBuff command with amount 0 is queued whether or not anything was removed.
            SkillPlayer.CommandType cmdType = SkillPlayer.CommandType.ClearBuff;
            SkillPlayer.Command cmd = SkillSystem.CreateSkillPlayerDmgCommand(context, cmdType, 0, target);

            context.PlayChannel.AddCommand(cmd);

            return 0.0f;
        }
        public bool GetDesc(Assets.GameLogic.Data.SkillEffectData effectData, int level, out List<string> desc)
        {
            desc = null;
            return false;
        }
        #endregion
    }

    /// <summary>
    /// 治疗  
    /// param[0]:攻击系数（万分制）*0表示无
    /// param[1]:附加值
    /// param[2]:血量比例系数(万分制)
    /// </summary>
    public class SkillEffect_Cure : ISkillEffect
    {
        #region ISkillEffect Members
        public float Process(SkillContext context, Assets.GameLogic.Data.SkillEffectData effectData, ActorController target)
        {
            if (target.IsDead)
            {
                return 0.0f;
            }
            float realdmg = 0;
            float coeff;
            float extra;
            // Two formulas. With param[0] non-zero, the heal scales from the user through
            // CalcCure. Otherwise it is target MaxHP × param[2]/10000 + param[1].
            if (effectData.param[0] != 0)
            {
                coeff = (float)effectData.param[0] / 10000;
                extra = (float)effectData.param[1];
                GameLayer.SkillSystem.AddEffectLevelVal(context.SkillLvl, effectData.levelAddType, effectData.levelAddVal, ref coeff, ref extra);
                // The context's temporary Enhanced attribute is added after level adjustment; for
                // example, coefficient 0.5 plus Enhanced 0.1 gives 0.6.
                coeff += context.getTmpAttr((int)AttrType.Enhanced);
                realdmg = GameLayer.SkillSystem.CalcCure(context.User, coeff, extra);
            }
            else
            {
                coeff = (float)effectData.param[2] / 10000;
                extra = (float)effectData.param[1];
                GameLayer.SkillSystem.AddEffectLevelVal(context.SkillLvl, effectData.levelAddType, effectData.levelAddVal, ref coeff, ref extra);
                // For example, MaxHP 2000 with param[2]=1000 and param[1]=50 gives 2000 × 0.1 + 50
                // = 250 before level adjustment.
                realdmg = target.battleAtt.MaxHP * coeff + extra;
            }
            
            float oldHP = target.battleAtt.HP;
            target.battleAtt.HP += realdmg;

            // The command carries the heal amount truncated and made positive, plus the HP read
            // back after the addition, so playback shows the resulting HP.
            int healnum = Mathf.Abs((int)realdmg);
            SkillPlayer.CommandType cmdType = SkillPlayer.CommandType.Heal;
            SkillPlayer.Command cmd = SkillSystem.CreateSkillPlayerDmgCommand(context, cmdType, healnum, target);
            cmd.hp = target.battleAtt.HP;
            context.PlayChannel.AddCommand(cmd);
            return 0.0f;
        }
        public bool GetDesc(Assets.GameLogic.Data.SkillEffectData effectData, int level, out List<string> desc)
        {
            desc = new List<string>();

            float extra = (float)effectData.param[1];
            float levelVal = (float)effectData.param[2] / 10000.0f;
            float pwReturn = (float)effectData.param[0] / 10000.0f;
            
            // For the attack-scaled heal the percentage comes before the flat value, but in the
            // MaxHP branches it comes after; the last two branches run the same code.
            if (effectData.param[0] != 0)
            {
                GameLayer.SkillSystem.AddEffectLevelVal(level, effectData.levelAddType, effectData.levelAddVal, ref pwReturn, ref extra);
                if (pwReturn > 0)
                {
                    desc.Add((100 * pwReturn).ToString() + "%");
                }
                if (extra > 0)
                {
                    desc.Add(extra.ToString());
                }
            }
            else if (effectData.param[2] != 0)
            {
                GameLayer.SkillSystem.AddEffectLevelVal(level, effectData.levelAddType, effectData.levelAddVal, ref levelVal, ref extra);
                if (extra > 0)
                {
                    desc.Add(extra.ToString());
                }
                if (levelVal > 0)
                {
                    desc.Add((100 * levelVal).ToString() + "%");
                }
            }
            else
            {
                GameLayer.SkillSystem.AddEffectLevelVal(level, effectData.levelAddType, effectData.levelAddVal, ref levelVal, ref extra);
                if (extra > 0)
                {
                    desc.Add(extra.ToString());
                }
                if (levelVal > 0)
                {
                    desc.Add((100 * levelVal).ToString() + "%");
                }
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// 立即行动
    /// </summary>
    public class SkillEffect_ImmAtk : ISkillEffect
    {
        #region ISkillEffect Members
        public float Process(SkillContext context, Assets.GameLogic.Data.SkillEffectData effectData, ActorController target)
        {
            if (target.IsDead)
            {
                return 0.0f;
            }
            // While a skill is in use, the target is inserted with argument 1. Otherwise it is
            // inserted with 0, and only if it is not the actor currently preparing. The ImmAtk
            // command is queued in every case.
            if (BattleController.Instance.IsSkillUse)
            {
                GameLayer.SkillSystem.CurBattle.InsertNextAttacker(target, 1);
            }
            else if (BattleController.Instance.currentPreparingActor.actorID != target.actorID)
            {
                GameLayer.SkillSystem.CurBattle.InsertNextAttacker(target, 0);
            }

            SkillPlayer.CommandType cmdType = SkillPlayer.CommandType.ImmAtk;
            SkillPlayer.Command cmd = SkillSystem.CreateSkillPlayerDmgCommand(context, cmdType, 0, target);
            context.PlayChannel.AddCommand(cmd);
            return 0.0f;
        }
        public bool GetDesc(Assets.GameLogic.Data.SkillEffectData effectData, int level, out List<string> desc)
        {
            desc = null;
            return false;
        }
        #endregion
    }
}
