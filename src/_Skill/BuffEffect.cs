/*
 * Buff effects, each a class behind IBuffEffect with the same five members. CalcBuffValue derives
 * a number from the buff's integer param table and level. OnStart usually stores that number in
 * buff.value and applies it to the target's battleAtt, OnTick applies periodic damage for the
 * damage kinds, and OnEnd undoes what OnStart set. Coefficients in params are in ten-thousandths:
 * they are divided by 10000 and then adjusted for level through AddEffectLevelVal, which updates
 * the coefficient and flat value in place. GetDesc repeats that arithmetic without actors to
 * return display strings, with percentages shown as 100 × coefficient. OnTick and OnEnd read back
 * the buff.value written in OnStart, so OnStart must run first.
 */
using System;
using System.Collections.Generic;

using Assets.GameLogic.Data;
using UnityEngine;
using System.Linq;

namespace _Skill
{
    /// <summary>
    /// 造成的魔法伤害：参数1:（万分制）系数 参数2：固定数值
    /// 魔御影响魔法伤害
    /// </summary>
    public class BuffEffect_MDmg : IBuffEffect
    {
        public BuffEffect_MDmg()
        {
        }

        #region IBuffEffect Members

        /// <summary>
        /// Magic damage per tick: param[0]/10000 is the coefficient and param[1] the flat amount,
        /// both level-adjusted, then passed with caster and target to CalcMagicDmg with false as
        /// its last argument. For example, param[0]=2500 and param[1]=40 give a=0.25 and b=40
        /// before level adjustment.
        /// </summary>
        public float CalcBuffValue(ActorController caster, ActorController target, Assets.GameLogic.Data.BuffData data, int level)
        {
            float a = (float)data.param[0] / 10000;
            float b = (float)data.param[1];
            GameLayer.SkillSystem.AddEffectLevelVal(level, data.levelAddType, data.levelAddVal, ref a, ref b);
            return GameLayer.SkillSystem.CalcMagicDmg(caster, target, a, b, false);
        }

        /// <summary>
        /// Computes the damage once when the buff starts and every tick reuses it, so later changes
        /// to caster or target stats do not alter the tick amount. A dead target gets nothing, and
        /// buff.value stays as it was.
        /// </summary>
        public void OnStart(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }
            buff.value = CalcBuffValue(caster, target, buff.data, buff.Level);
        }

        public void OnTick(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }

            // A target with magic immunity only gets a text popup and loses no HP this tick.
            bool bAntiMDmg = target.battleAtt.CheckAntiDmg((int)AntiDmgType.Magic);
            if (bAntiMDmg)
            {
                target.ShowBuffText(BuffConcreteType.AntiMDmg, AttrType.PhyAtk);
                return;
            }

            // Stacks multiply the stored per-stack damage; for example, value 120 with
            // multiplicity 3 removes 360 HP.
            float realdmg = buff.value * buff.multiplicity;
            target.battleAtt.HP -= realdmg;
            target.battleAtt.CheckDead(null);//对异常死亡情况的检查，防止出现0hp的actor依然存在
            target.UpdateHP();

            // Only the number display is inside the try, so any exception there is swallowed and
            // the HP change above stays applied.
            try {
            // The shown number is the computed damage truncated to int and made positive, not the
            // HP difference read back from battleAtt.
            int realDmg = Mathf.Abs((int)realdmg);
            bool bShowBuffNum = false;
            if (buff.hostBuff != null)
            {
                // The cast to nullable lets FirstOrDefault return null when the host buff matches
                // none of hpBuffTypes, instead of the enum's default value, which could itself be
                // a real type. The first match in hpBuffTypes order wins.
                BuffConcreteType? ctype = BuffConcreteTypeExtension.hpBuffTypes
                    .Cast<BuffConcreteType?>()
                    .FirstOrDefault(t => buff.hostBuff.IsTypeOf((BuffConcreteType)t));
                if (ctype != null)
                {
                    // The number is shown through buff.target under the matched host type; without
                    // a match it falls back to the plain numeric popup on target below.
                    buff.target.ShowBuffNum((BuffConcreteType)ctype, BuffNumType.MDmg, realDmg);
                    bShowBuffNum = true;
                }
            }
            if (!bShowBuffNum)
            {
                target.ShowNumerialInfo(NumerialInfo.Type.MDmg, realDmg);
            }
            } catch (Exception) {}
        }

        public void OnEnd(ActorController caster, ActorController target, Buff buff)
        {
        }

        /// <summary>
        /// Adds the level-adjusted coefficient as a percentage only when it is positive, and the
        /// flat value only when it is non-zero; for example, a=0.25 and b=0 yield just "25%".
        /// Returns true even when the list stays empty.
        /// </summary>
        public bool GetDesc(BuffData buffData, int level, out List<string> desc)
        {
            desc = new List<string>();
            float a = (float)buffData.param[0] / 10000;
            float b = (float)buffData.param[1];
            GameLayer.SkillSystem.AddEffectLevelVal(level, buffData.levelAddType, buffData.levelAddVal, ref a, ref b);
            if (a > 0)
            {
                desc.Add(100.0f * a + "%");
            }

            if (Mathf.Abs(b) > 0)
            {
                desc.Add(b.ToString());
            }
            return true;
        }

        #endregion
    }
    /// <summary>
    /// properties modification:
    /// param[0]:AttrType
    /// param[1]:coffecient(万分制）
    /// param[2]:object value
    /// </summary>
    public class BuffEffect_ModAttr : IBuffEffect
    {
        #region IBuffEffect Members
        /// <summary>
        /// Attribute bonus built from the target's origin value: origin × coefficient + flat. For
        /// example, origin 800, param[1]=1000 and param[2]=50 give 800 × 0.1 + 50 = 130 before
        /// level adjustment.
        /// </summary>
        public float CalcBuffValue(ActorController caster, ActorController target, Assets.GameLogic.Data.BuffData data, int level)
        {
            AttrType at = (AttrType)data.param[0];
            float origin = target.battleAtt.GetAttrOrigin(at);
            float a = (float)data.param[1] / 10000;
            float b = (float)data.param[2];
            GameLayer.SkillSystem.AddEffectLevelVal(level, data.levelAddType, data.levelAddVal, ref a, ref b);
            // Dodge, CriHit and CriDmg treat the coefficient as an absolute amount. The flat
            // param[2] is discarded and the result is just a, so param[1]=500 gives 0.05 whatever
            // the origin is.
            if (at == AttrType.Dodge || at == AttrType.CriHit || at == AttrType.CriDmg)
            {
                b = a;
                a = 0;
            }
            return origin * a + (float)b;
        }
        public void OnStart(ActorController caster, ActorController target, Buff buff)
        {
            AttrType at = (AttrType)buff.data.param[0];
            float origin = target.battleAtt.GetAttrOrigin(at);
            float ret = 0;
            // With more than one stack, the per-stack amount already stored in buff.value is
            // reused, so every stack adds the same amount; only a single-stack start computes and
            // stores it.
            if (buff.multiplicity > 1)
            {
                ret = buff.value;
            }
            else
            {
                ret = CalcBuffValue(caster, target, buff.data, buff.Level);
                buff.value = ret;
            }
            // Adds to the attribute's current value, not its origin, so other active modifiers
            // stay in place.
            float modified = target.battleAtt.GetAttr(at);
            target.battleAtt.SetAttr(at, (float)modified + ret);
        }

        public void OnTick(ActorController caster, ActorController target, Buff buff)
        {

        }

        public void OnEnd(ActorController caster, ActorController target, Buff buff)
        {
            AttrType at = (AttrType)buff.data.param[0];

            float modified = target.battleAtt.GetAttr(at);
            // Removes value × multiplicity in one step, which matches what was added only if
            // OnStart ran once per stack; for example, 3 stacks of 130 subtract 390.
            target.battleAtt.SetAttr(at, modified - (float)buff.value * buff.multiplicity);
        }

        public bool GetDesc(BuffData buffData, int level, out List<string> desc)
        {
            desc = new List<string>();
            AttrType at = (AttrType)buffData.param[0];
            string attName = BattleAtt.GetAttrDesc(at);
            // An attribute with no description text yields no description, and the method returns
            // false.
            if (attName.Length <= 0)
            {
                return false;
            }
            float a = buffData.param[1] / (float)10000;
            float b = (float)buffData.param[2];
            GameLayer.SkillSystem.AddEffectLevelVal(level, buffData.levelAddType, buffData.levelAddVal, ref a, ref b);
            // Mirrors the special case in CalcBuffValue, so the text shows the absolute amount as
            // a percentage; for example, 0.05 shows "5%".
            if (at == AttrType.Dodge || at == AttrType.CriHit || at == AttrType.CriDmg)
            {
                b = a;
                a = 0;
                if (Mathf.Abs(b) > 0)
                {
                    desc.Add(Mathf.Abs(b) * 100 + "%");
                }
                return true;
            }
            // Absolute values are shown, so a negative modifier displays the same digits as a
            // positive one.
            if (Mathf.Abs(a) > 0)
            {
                desc.Add(Mathf.Abs(a) * 100 + "%");
            }
            if (Mathf.Abs(b) > 0)
            {
                desc.Add(Mathf.Abs(b).ToString());
            }
            return true;
        }
        #endregion
    }
    /// <summary>
    /// properties modification by percentation of other attr
    /// param[0]:AttrType
    /// param[1]:AttrType
    /// param[2]:coffecient(万分制）
    /// </summary>
    public class BuffEffect_ModAttrEx : IBuffEffect
    {
        #region IBuffEffect Members
        /// <summary>
        /// The bonus is the referenced attribute's current value times param[2]/10000. GetAttr is
        /// used, so active modifiers on that attribute are included. The flat value passed through
        /// AddEffectLevelVal is left out of the result. For example, a reference value of 1000 with
        /// param[2]=2000 gives 200.
        /// </summary>
        public float CalcBuffValue(ActorController caster, ActorController target, Assets.GameLogic.Data.BuffData data, int level)
        {
            AttrType at = (AttrType)data.param[0];
            AttrType referAt = (AttrType)data.param[1];
            float referAtt = target.battleAtt.GetAttr(referAt);
            float a = (float)data.param[2] / 10000;
            float b = 0;
            GameLayer.SkillSystem.AddEffectLevelVal(level, data.levelAddType, data.levelAddVal, ref a, ref b);
            return referAtt * a;
        }
        public void OnStart(ActorController caster, ActorController target, Buff buff)
        {
            AttrType at = (AttrType)buff.data.param[0];
            AttrType referAt = (AttrType)buff.data.param[1];
            float ret = 0;
            // Same stacking scheme as BuffEffect_ModAttr: a single stack computes and stores the
            // amount, larger stacks reuse buff.value, and OnEnd removes value × multiplicity.
            if (buff.multiplicity > 1)
            {
                ret = buff.value;
            }
            else
            {
                ret = CalcBuffValue(caster, target, buff.data, buff.Level);
                buff.value = ret;
            }
            float modified = target.battleAtt.GetAttr(at);
            target.battleAtt.SetAttr(at, (float)modified + ret);
        }

        public void OnTick(ActorController caster, ActorController target, Buff buff)
        {

        }

        public void OnEnd(ActorController caster, ActorController target, Buff buff)
        {
            AttrType at = (AttrType)buff.data.param[0];

            float modified = target.battleAtt.GetAttr(at);
            target.battleAtt.SetAttr(at, modified - (float)buff.value * buff.multiplicity);
        }

        public bool GetDesc(BuffData buffData, int level, out List<string> desc)
        {
            desc = new List<string>();
            AttrType at = (AttrType)buffData.param[0];
            AttrType referAt = (AttrType)buffData.param[1];
            string attName = BattleAtt.GetAttrDesc(at);
            string referAttName = BattleAtt.GetAttrDesc(referAt);
            // Both the modified and the referenced attribute need description text; otherwise no
            // description is returned.
            if (attName.Length <= 0 || referAttName.Length <= 0)
            {
                return false;
            }

            float a = (float)buffData.param[2] / (float)10000;
            float b = 0;
            GameLayer.SkillSystem.AddEffectLevelVal(level, buffData.levelAddType, buffData.levelAddVal, ref a, ref b);
            // Returns true only when the level-adjusted coefficient is non-zero, and shows the
            // percentage as an absolute value.
            if (Mathf.Abs(a) > 0)
            {
                desc.Add(Mathf.Abs(100 * a) + "%");
                return true;
            }
            return false;
        }
        #endregion
    }
    public class BuffEffect_NonCost : IBuffEffect
    {
        #region IBuffEffect Members

        /// <summary>
        /// No numeric value is used; this effect only sets and clears the NonCost field from
        /// param[0].
        /// </summary>
        public float CalcBuffValue(ActorController caster, ActorController target, Assets.GameLogic.Data.BuffData data, int level)
        {
            return (float)0;
        }

        public void OnStart(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }
            // Stores param[0] as is. OnEnd resets it to 0 rather than restoring an earlier value,
            // so all buffs of this kind on one target share the single field.
            target.battleAtt.NonCost = buff.data.param[0];
        }

        public void OnTick(ActorController caster, ActorController target, Buff buff)
        {

        }

        public void OnEnd(ActorController caster, ActorController target, Buff buff)
        {
            target.battleAtt.NonCost = 0;
        }

        /// <summary>
        /// No description: desc is null, so callers must check the false result before using it.
        /// </summary>
        public bool GetDesc(BuffData buffData, int level, out List<string> desc)
        {
            desc = null;
            return false;
        }
        #endregion
    }

    /// <summary>
    /// 物技A + B  A为万分制系数 B为数值
    /// 物防影响
    /// </summary>
    public class BuffEffect_PDmg : IBuffEffect
    {
        #region IBuffEffect Members

        /// <summary>
        /// Physical counterpart of BuffEffect_MDmg: the level-adjusted coefficient and flat amount
        /// go to CalcPhyDmg, computed once at start and reused on every tick.
        /// </summary>
        public float CalcBuffValue(ActorController caster, ActorController target, Assets.GameLogic.Data.BuffData data, int level)
        {
            float coeff = (float)data.param[0] / 10000;
            float extra = (float)data.param[1];
            GameLayer.SkillSystem.AddEffectLevelVal(level, data.levelAddType, data.levelAddVal, ref coeff, ref extra);
            return GameLayer.SkillSystem.CalcPhyDmg(caster, target, coeff, extra, false);
        }

        public void OnStart(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }
            buff.value = CalcBuffValue(caster, target, buff.data, buff.Level);
        }

        public void OnTick(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }

            // Physical immunity blocks the tick and shows only text.
            bool bAntiPDmg = target.battleAtt.CheckAntiDmg((int)AntiDmgType.Physic);
            if (bAntiPDmg)
            {
                target.ShowBuffText(BuffConcreteType.AntiPDmg, AttrType.PhyAtk);
                return;
            }

            // HP is read before and after the hit, so the displayed number is the difference
            // observed on battleAtt.HP after the subtraction and the death check, rather than the
            // computed amount.
            float oldHP = target.battleAtt.HP;
            target.battleAtt.HP -= buff.value * buff.multiplicity;
            target.battleAtt.CheckDead(null);//对异常死亡情况的检查，防止出现0hp的actor依然存在
            target.UpdateHP();
            bool bShowBuffNum = false;
            if (buff.hostBuff != null)
            {
                BuffConcreteType? ctype = BuffConcreteTypeExtension.hpBuffTypes
                    .Cast<BuffConcreteType?>()
                    .FirstOrDefault(t => buff.hostBuff.IsTypeOf((BuffConcreteType)t));
                if (ctype != null)
                {
                    buff.target.ShowBuffNum((BuffConcreteType)ctype, BuffNumType.PDmg, Mathf.Abs((int)(target.battleAtt.HP - oldHP)));
                    bShowBuffNum = true;
                }
            }
            
            if(!bShowBuffNum)
            {
                target.ShowNumerialInfo(NumerialInfo.Type.PDmg, Mathf.Abs((int)(target.battleAtt.HP - oldHP)));
            }
        }

        public void OnEnd(ActorController caster, ActorController target, Buff buff)
        {
        }

        public bool GetDesc(BuffData buffData, int level, out List<string> desc)
        {
            desc = new List<string>();
            float coeff = (float)buffData.param[0] / 10000;
            float extra = (float)buffData.param[1];
            GameLayer.SkillSystem.AddEffectLevelVal(level, buffData.levelAddType, buffData.levelAddVal, ref coeff, ref extra);
            // The description uses absolute values, so negative coefficients or amounts display as
            // positive.
            coeff = Mathf.Abs(coeff);
            extra = Mathf.Abs(extra);
            if (coeff > 0)
            {
                desc.Add(100.0f * coeff + "%");
            }

            if (extra > 0)
            {
                desc.Add(extra.ToString());
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// 百分比真实伤害
    /// </summary>
    public class BuffEffect_RateDmg : IBuffEffect
    {
        #region IBuffEffect Members

        /// <summary>
        /// Damage as a share of the target's MaxHP plus a flat amount, with no attack or defence
        /// stat involved. For example, MaxHP 5000, param[0]=500 and param[1]=20 give 5000 × 0.05 +
        /// 20 = 270 before level adjustment.
        /// </summary>
        public float CalcBuffValue(ActorController caster, ActorController target, Assets.GameLogic.Data.BuffData data, int level)
        {
            float a = (float)data.param[0] / 10000;
            float b = (float)data.param[1];
            GameLayer.SkillSystem.AddEffectLevelVal(level, data.levelAddType, data.levelAddVal, ref a, ref b);
            return target.battleAtt.MaxHP * a + b;
        }

        public void OnStart(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }

            buff.value = CalcBuffValue(caster, target, buff.data, buff.Level);
        }

        /// <summary>
        /// Unlike the magic and physical tick effects, this one has no immunity check, so every
        /// live tick removes HP.
        /// </summary>
        public void OnTick(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }

            float oldHP = target.battleAtt.HP;
            target.battleAtt.HP -= buff.value * buff.multiplicity;
            target.battleAtt.CheckDead(null);//对异常死亡情况的检查，防止出现0hp的actor依然存在
            target.UpdateHP();

            bool bShowBuffNum = false;
            if (buff.hostBuff != null)
            {
                BuffConcreteType? ctype = BuffConcreteTypeExtension.hpBuffTypes
                    .Cast<BuffConcreteType?>()
                    .FirstOrDefault(t => buff.hostBuff.IsTypeOf((BuffConcreteType)t));
                if (ctype != null)
                {
                    buff.target.ShowBuffNum((BuffConcreteType)ctype, BuffNumType.RealDmg, Mathf.Abs((int)(target.battleAtt.HP - oldHP)));
                    bShowBuffNum = true;
                }
            }
            if (!bShowBuffNum)
            {
                // param[2] only picks the popup style: 0 shows the hit as physical damage, and any
                // other value as magic damage.
                if (buff.data.param[2] == 0)
                {
                    target.ShowNumerialInfo(NumerialInfo.Type.PDmg, Mathf.Abs((int)(target.battleAtt.HP - oldHP)));
                }
                else
                {
                    target.ShowNumerialInfo(NumerialInfo.Type.MDmg, Mathf.Abs((int)(target.battleAtt.HP - oldHP)));
                }
            }
        }

        public void OnEnd(ActorController caster, ActorController target, Buff buff)
        {
        }

        public bool GetDesc(BuffData buffData, int level, out List<string> desc)
        {
            desc = new List<string>();
            float coeff = (float)buffData.param[0] / 10000;
            float extra = (float)buffData.param[1];
            GameLayer.SkillSystem.AddEffectLevelVal(level, buffData.levelAddType, buffData.levelAddVal, ref coeff, ref extra);
            if (coeff > 0)
            {
                desc.Add(100.0f * coeff + "%");
            }

            if (Mathf.Abs(extra) > 0)
            {
                desc.Add(extra.ToString());
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// 反弹伤害 万分制
    /// </summary>
    public class BuffEffect_Reflect : IBuffEffect
    {
        #region IBuffEffect Members
        /// <summary>
        /// The result is only the level-adjusted ratio param[0]/10000; for example, 3000 gives 0.3.
        /// The flat part computed alongside it is dropped.
        /// </summary>
        public float CalcBuffValue(ActorController caster, ActorController target, Assets.GameLogic.Data.BuffData data, int level)
        {
            float a = (float)data.param[0] / 10000;
            float b = 0;
            GameLayer.SkillSystem.AddEffectLevelVal(level, data.levelAddType, data.levelAddVal, ref a, ref b);
            return a;
        }
        public void OnStart(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }
            // When no skill is in use and the target is the actor currently preparing, the buff ID
            // is passed to Buff.AddIgnoreRoundBuff before the factor is set.
            bool isSkillBuff = BattleController.Instance.IsSkillUse;
            bool isCurrentActor = BattleController.Instance.currentPreparingActor != null
                && BattleController.Instance.currentPreparingActor.actorID == target.actorID;
            if(!isSkillBuff && isCurrentActor)
            {
                Buff.AddIgnoreRoundBuff(buff.data.ID);
            }

            buff.value = CalcBuffValue(caster, target, buff.data, buff.Level);
            // A non-positive ratio leaves the factor untouched. OnEnd always sets it to 0, so the
            // factor is one value per target, not a sum over buffs.
            if (buff.value > 0)
            {
                target.battleAtt.SetReflectFactor(buff.value);
            }
        }

        public void OnTick(ActorController caster, ActorController target, Buff buff)
        {

        }

        public void OnEnd(ActorController caster, ActorController target, Buff buff)
        {
            target.battleAtt.SetReflectFactor(0);
        }
        public bool GetDesc(BuffData buffData, int level, out List<string> desc)
        {
            desc = new List<string>();
            float a = (float)buffData.param[0] / 10000;
            float b = 0;
            GameLayer.SkillSystem.AddEffectLevelVal(level, buffData.levelAddType, buffData.levelAddVal, ref a, ref b);
            if (a > 0)
            {
                desc.Add(100 * a + "%");
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// 属性设置  
    /// param[0]:AttrType
    /// param[1]:object value
    /// </summary>
    public class BuffEffect_SetAttr : IBuffEffect
    {
        #region IBuffEffect Members
        /// <summary>
        /// Returns param[1] unchanged; no level scaling applies to this effect.
        /// </summary>
        public float CalcBuffValue(ActorController caster, ActorController target, Assets.GameLogic.Data.BuffData data, int level)
        {
            return (float)data.param[1];
        }
        public void OnStart(ActorController caster, ActorController target, Buff buff)
        {
            float value = (float)buff.data.param[1];
            buff.value = value;
            // When param[0] equals AttrType.PhyAtk, the value goes to SetHP and the HP display is
            // refreshed. Any other attribute is stored as a temporary attribute keyed by param[0].
            if (buff.data.param[0] == (int)AttrType.PhyAtk)
            {
                target.battleAtt.SetHP(value);
                target.UpdateHP();
            }
            else
            {
                target.battleAtt.AddTmpAttr(buff.data.param[0], value);
            }
        }

        public void OnTick(ActorController caster, ActorController target, Buff buff)
        {

        }

        public void OnEnd(ActorController caster, ActorController target, Buff buff)
        {
            // Only temporary attributes are removed; the SetHP branch leaves nothing to undo here.
            if (buff.data.param[0] != (int)AttrType.PhyAtk)
            {
                target.battleAtt.DelTmpAttr(buff.data.param[0]);
            }
        }

        public bool GetDesc(BuffData buffData, int level, out List<string> desc)
        {
            desc = new List<string>();

            AttrType at = (AttrType)buffData.param[0];
            string attName = BattleAtt.GetAttrDesc(at);
            int b = buffData.param[1];
            // Only a positive param[1] is listed, and the method returns true even if the list
            // stays empty.
            if (b > 0)
            {
                desc.Add(b.ToString());
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// param[0]:AttrType
    /// param[1]:系数 %
    /// param[2]:附加值
    /// </summary>
    public class BuffEffect_Shield : IBuffEffect
    {
        #region IBuffEffect Members
        /// <summary>
        /// Shield size comes from the caster's attribute, not the target's: attr × coefficient +
        /// flat. For example, a caster value of 500 with param[1]=3000 and param[2]=100 gives 500 ×
        /// 0.3 + 100 = 250 before level adjustment.
        /// </summary>
        public float CalcBuffValue(ActorController caster, ActorController target, Assets.GameLogic.Data.BuffData data, int level)
        {
            float coeff = (float)data.param[1] / 10000;
            float extra = (float)data.param[2];
            GameLayer.SkillSystem.AddEffectLevelVal(level, data.levelAddType, data.levelAddVal, ref coeff, ref extra);

            float attVal = caster.battleAtt.GetAttr((AttrType)data.param[0]);
            return attVal * coeff + extra;
        }
        public void OnStart(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }

            buff.value = CalcBuffValue(caster, target, buff.data, buff.Level);
            // The shield is registered under the buff data ID, while OnEnd calls UnsetShieldAttr
            // with no argument.
            target.battleAtt.SetShieldAttr(buff.data.ID, buff.value);
        }
        public void OnTick(ActorController caster, ActorController target, Buff buff)
        {

        }

        public void OnEnd(ActorController caster, ActorController target, Buff buff)
        {
            target.battleAtt.UnsetShieldAttr();
        }
        public bool GetDesc(BuffData buffData, int level, out List<string> desc)
        {
            desc = new List<string>();
            AttrType at = (AttrType)buffData.param[0];
            string attName = BattleAtt.GetAttrDesc(at);
            if (attName.Length <= 0)
            {
                return false;
            }
            float a = (float)buffData.param[1] / 10000;
            float b = (float)buffData.param[2];
            GameLayer.SkillSystem.AddEffectLevelVal(level, buffData.levelAddType, buffData.levelAddVal, ref a, ref b);
            a = Mathf.Abs(a);
            b = Mathf.Abs(b);
            if (a > 0)
            {
                desc.Add(100.0f * a + "%");
            }

            if (b > 0)
            {
                desc.Add(b.ToString());
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// 状态 param[0]：BuffStatus param[1] buffId
    /// </summary>
    public class BuffEffect_Status : IBuffEffect
    {
        #region IBuffEffect Members
        /// <summary>
        /// The value comes from another buff named by param[1]: its data and effect are looked up,
        /// and that effect's CalcBuffValue runs with the same actors and level. A zero ID, or
        /// missing data or effect, gives 0.
        /// </summary>
        public float CalcBuffValue(ActorController caster, ActorController target, Assets.GameLogic.Data.BuffData data, int level)
        {
            if (data.param[1] == 0)
            {
                return 0;
            }
            BuffData bd = GameLayer.SkillSystem.GetBuffData(data.param[1]);
            if (bd == null)
            {
                return 0;
            }
            IBuffEffect be = GameLayer.SkillSystem.GetBuffEffect(bd.effectType);
            if (be == null)
            {
                return 0;
            }
            return be.CalcBuffValue(caster, target, bd, level);
        }
        public void OnStart(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }
            buff.value = CalcBuffValue(caster, target, buff.data, buff.Level);
            // Sets the status flag named by param[0] after the value is stored; OnEnd clears it.
            target.battleAtt.SetBuffStatus(buff.data.param[0], true);
        }
        public void OnTick(ActorController caster, ActorController target, Buff buff)
        {

        }
        public void OnEnd(ActorController caster, ActorController target, Buff buff)
        {
            target.battleAtt.SetBuffStatus(buff.data.param[0], false);
        }
        public bool GetDesc(BuffData buffData, int level, out List<string> desc)
        {
            desc = new List<string>();
            // The description is delegated to the buff named by param[1]; ID 0 gives no
            // description.
            int buffId = buffData.param[1];
            if (buffId != 0)
            {
                BuffData b = GameLayer.SkillSystem.GetBuffData(buffId);
                IBuffEffect e = GameLayer.SkillSystem.GetBuffEffect(b.effectType);
                if (e == null && b != null)
                {
                    return false;
                }
                return e.GetDesc(b, level, out desc);
            }
            return false;
        }
        #endregion
    }

    /// <summary>
    /// 吸血 
    /// param[0]:百分比
    /// </summary>
    public class BuffEffect_SuckBlood : IBuffEffect
    {
        #region IBuffEffect Members

        public float CalcBuffValue(ActorController caster, ActorController target, Assets.GameLogic.Data.BuffData data, int level)
        {
            // Life-steal ratio: param[0]/10000, level-adjusted, so 1500 gives 0.15; the flat part
            // is dropped.
            float a = (float)data.param[0] / (float)10000;
            float b = (float)0;
            GameLayer.SkillSystem.AddEffectLevelVal(level, data.levelAddType, data.levelAddVal, ref a, ref b);
            return a;
        }

        public void OnStart(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }
            buff.value = CalcBuffValue(caster, target, buff.data, buff.Level);
            // Same rule as reflect: only a positive ratio is applied, and OnEnd resets the single
            // factor to 0.
            if (buff.value > 0)
            {
                target.battleAtt.SetSuckBloodFactor(buff.value);
            }
        }

        public void OnTick(ActorController caster, ActorController target, Buff buff)
        {

        }

        public void OnEnd(ActorController caster, ActorController target, Buff buff)
        {
            target.battleAtt.SetSuckBloodFactor(0.0f);
        }

        public bool GetDesc(BuffData buffData, int level, out List<string> desc)
        {
            desc = new List<string>();
            float a = (float)buffData.param[0] / (float)10000;
            float b = (float)0;
            GameLayer.SkillSystem.AddEffectLevelVal(level, buffData.levelAddType, buffData.levelAddVal, ref a, ref b);
            // Unlike the other descriptions, the percentage is always added, even when it is 0 or
            // negative.
            desc.Add(a * 100 + "%");
            return true;
        }

        #endregion
    }
    /// <summary>
    /// 设置嘲讽目标
	/// </summary>
    public class BuffEffect_Taunt : IBuffEffect
    {
        #region IBuffEffect Members

        public float CalcBuffValue(ActorController caster, ActorController target, Assets.GameLogic.Data.BuffData data, int level)
        {
            return (float)0;
        }

        public void OnStart(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }
            // A target resisting taunt only shows text, and forcetarget and the status stay
            // unchanged.
            if (target.battleAtt.CheckAntiBuffStatus((int)BuffStatusType.Taunt))
            {
                target.ShowAntiBuffStatusText(BuffStatusType.Taunt);
                return;
            }
            // The caster becomes the target's forced target.
            target.forcetarget = caster;
            target.battleAtt.SetBuffStatus((int)BuffStatusType.Taunt, true);
        }

        public void OnTick(ActorController caster, ActorController target, Buff buff)
        {

        }

        public void OnEnd(ActorController caster, ActorController target, Buff buff)
        {
            // Clears forcetarget and the status unconditionally, whether or not OnStart applied
            // the taunt.
            target.forcetarget = null;
            target.battleAtt.SetBuffStatus((int)BuffStatusType.Taunt, false);
        }

        public bool GetDesc(BuffData buffData, int level, out List<string> desc)
        {
            desc = null;
            return false;
        }

        #endregion
    }
}
