/*
 * Sorts buffs into gameplay categories by their configured effect type and parameters, and maps
 * some categories to status flags. IsTypeOf reads only buff.data, and OfType filters a buff
 * sequence with it. The static sets group the categories (HP over time, attribute, control,
 * special), and Buff.IsBuffWorking merges two of them. Each property is an iterator, so it yields
 * a fresh sequence on every enumeration. buffTypeMap links eight categories to status types, and
 * ToStatusType looks one up and reports whether it found it.
 */
using System.Collections.Generic;
using System.Linq;
using _Skill;

public static class BuffConcreteTypeExtension
{
    /// <summary>
    /// The pairs are nullable, so FirstOrDefault in ToStatusType returns null on a miss and not a
    /// default pair.
    /// </summary>
    public static IEnumerable<KeyValuePair<BuffConcreteType, BuffStatusType>?> buffTypeMap
    {
        get
        {
            yield return KeyValuePairFactory.Create(BuffConcreteType.Stunned, BuffStatusType.Stunned);
            yield return KeyValuePairFactory.Create(BuffConcreteType.Silent, BuffStatusType.Silent);
            yield return KeyValuePairFactory.Create(BuffConcreteType.Burning, BuffStatusType.Burned);
            yield return KeyValuePairFactory.Create(BuffConcreteType.Chaos, BuffStatusType.Chaos);
            yield return KeyValuePairFactory.Create(BuffConcreteType.Taunt, BuffStatusType.Taunt);
            yield return KeyValuePairFactory.Create(BuffConcreteType.Bleeding, BuffStatusType.Bleeding);
            yield return KeyValuePairFactory.Create(BuffConcreteType.Poisoning, BuffStatusType.Poison);
            yield return KeyValuePairFactory.Create(BuffConcreteType.Frozen, BuffStatusType.Frozen);
        }
    }

    public static bool ToStatusType(this BuffConcreteType buffType, out BuffStatusType statusType)
    {
        // Linear scan that stops at the first match. Categories absent from the map, such as HOT
        // or Shield, give false with statusType 0.
        var t = buffTypeMap.FirstOrDefault(p => p.Value.Key == buffType);
        if (t != null)
        {
            statusType = t.Value.Value;
        }
        else
        {
            statusType = 0;
            return false;
        }
        return true;
    }
	
    /// <summary>
    /// HOT is the only entry here without a status mapping, and Buff.IsBuffWorking drops it from
    /// its query.
    /// </summary>
    public static IEnumerable<BuffConcreteType> hpBuffTypes
    {
        get
        {
            yield return BuffConcreteType.Poisoning;
            yield return BuffConcreteType.Bleeding;
            yield return BuffConcreteType.Burning;
            yield return BuffConcreteType.HOT;
        }
    }

    public static IEnumerable<BuffConcreteType> attrBuffTypes
    {
        get
        {
            yield return BuffConcreteType.AttrIncreased;
            yield return BuffConcreteType.AttrDecreased;
        }
    }

    /// <summary>
    /// All five have a status mapping, so ToStatusType succeeds for each.
    /// </summary>
    public static IEnumerable<BuffConcreteType> ctrlBuffTypes
    {
        get
        {
            yield return BuffConcreteType.Silent;
            yield return BuffConcreteType.Frozen;
            yield return BuffConcreteType.Stunned;
            yield return BuffConcreteType.Chaos;
            yield return BuffConcreteType.Taunt;
        }
    }

    /// <summary>
    /// None of these map to a status, so such buffs always count as working in Buff.IsBuffWorking.
    /// </summary>
    public static IEnumerable<BuffConcreteType> specBuffTypes
    {
        get
        {
            yield return BuffConcreteType.Shield;
            yield return BuffConcreteType.Reflect;
            yield return BuffConcreteType.Guard;
            yield return BuffConcreteType.NonCost;
            yield return BuffConcreteType.AntiCtrl;
            yield return BuffConcreteType.AntiPDmg;
            yield return BuffConcreteType.AntiMDmg;
        }
    }

    /// <summary>
    /// Lazy Where, so each buff is classified only when the result is enumerated.
    /// </summary>
    public static IEnumerable<Buff> OfType(this IEnumerable<Buff> buffs, BuffConcreteType type)
    {
        return buffs.Where(buff => IsTypeOf(buff, type));
    }

    /// <summary>
    /// Returns true only when the requested category's rule matches; unknown categories return
    /// false. The rules read buff.data.param by index, so param must hold the index each rule uses,
    /// up to index 2 for attribute buffs.
    /// </summary>
    public static bool IsTypeOf(this Buff buff, BuffConcreteType type)
    {
        if (type == BuffConcreteType.Poisoning)
        {
            // Poisoning, Bleeding and Burning share the Infect/DOT effect types and differ only by
            // the status id in param[0].
            if ((buff.data.effectType == (int)_EffectType.Infect || buff.data.effectType == (int)_EffectType.DOT) && buff.data.param[0] == (int)BuffStatusType.Poison)
            {
                return true;
            }
        }
        else if (type == BuffConcreteType.Bleeding)
        {
            if ((buff.data.effectType == (int)_EffectType.Infect || buff.data.effectType == (int)_EffectType.DOT) && buff.data.param[0] == (int)BuffStatusType.Bleeding)
            {
                return true;
            }
        }
        else if (type == BuffConcreteType.Burning)
        {
            if ((buff.data.effectType == (int)_EffectType.Infect || buff.data.effectType == (int)_EffectType.DOT) && buff.data.param[0] == (int)BuffStatusType.Burned)
            {
                return true;
            }
        }
        else if (type == BuffConcreteType.HOT)
        {
            if (buff.data.effectType == (int)_EffectType.HOT)
            {
                return true;
            }

        }
        else if (type == BuffConcreteType.AttrIncreased || type == BuffConcreteType.AttrDecreased)
        {
            if (buff.data.effectType == (int)_EffectType.AttrChange || buff.data.effectType == (int)_EffectType.AttrChangev2)
            {
                // AttrChange counts as a decrease if either param[1] or param[2] is negative.
                // AttrChangev2 checks only param[2]. For example, AttrChange with params 10 and -5
                // is a decrease.
                var incr = true;
                if (buff.data.effectType == (int)_EffectType.AttrChange)
                {
                    if (buff.data.param[1] < 0 || buff.data.param[2] < 0)
                    {
                        incr = false;
                    }
                }
                else if (buff.data.effectType == (int)_EffectType.AttrChangev2)
                {
                    if (buff.data.param[2] < 0)
                    {
                        incr = false;
                    }
                }
                // && binds tighter than ||, so this reads as (incr and AttrIncreased) or (not incr
                // and AttrDecreased).
                if (incr && type == BuffConcreteType.AttrIncreased || (!incr && type == BuffConcreteType.AttrDecreased))
                {
                    return true;
                }
            }
        }
        else if (type == BuffConcreteType.Silent)
        {
            if (buff.data.effectType == (int)_EffectType.StatusAbnormal && buff.data.param[0] == (int)BuffStatusType.Silent)
            {
                return true;
            }
        }
        else if (type == BuffConcreteType.Frozen)
        {
            if (buff.data.effectType == (int)_EffectType.StatusAbnormal && buff.data.param[0] == (int)BuffStatusType.Frozen)
            {
                return true;
            }
        }
        else if (type == BuffConcreteType.Stunned)
        {
            if (buff.data.effectType == (int)_EffectType.StatusAbnormal && buff.data.param[0] == (int)BuffStatusType.Stunned)
            {
                return true;
            }
        }
        else if (type == BuffConcreteType.Chaos)
        {
            if (buff.data.effectType == (int)_EffectType.StatusAbnormal && buff.data.param[0] == (int)BuffStatusType.Chaos)
            {
                return true;
            }
        }
        else if (type == BuffConcreteType.Taunt)
        {
            if (buff.data.effectType == (int)_EffectType.Taunt)
            {
                return true;
            }
        }
        else if (type == BuffConcreteType.Shield)
        {
            if (buff.data.effectType == (int)_EffectType.Shield)
            {
                return true;
            }
        }
        else if (type == BuffConcreteType.Reflect)
        {
            if (buff.data.effectType == (int)_EffectType.Thorns)
            {
                return true;
            }
        }
        else if (type == BuffConcreteType.Guard)
        {
            if (buff.data.effectType == (int)_EffectType.Sheltering)
            {
                return true;
            }
        }
        else if (type == BuffConcreteType.NonCost)
        {
            if (buff.data.effectType == (int)_EffectType.DoNotConsume)
            {
                return true;
            }
        }
        else if (type == BuffConcreteType.AntiCtrl)
        {
            if (buff.data.effectType == (int)_EffectType.FreezeDuration)
            {
                return true;
            }
        }
        else if (type == BuffConcreteType.AntiMDmg)
        {
            if (buff.data.effectType == (int)_EffectType.SpecAttrChange && buff.data.param[0] == (int)_SpecAttrEnum._ENUM_MDEF)
            {
                return true;
            }
        }
        else if (type == BuffConcreteType.AntiPDmg)
        {
            if (buff.data.effectType == (int)_EffectType.SpecAttrChange)
            {
                // Physical anti-damage matches either the PDEF or the DEF attribute, while
                // AntiMDmg matches only MDEF.
                if (buff.data.param[0] == (int)_SpecAttrEnum._ENUM_PDEF || buff.data.param[0] == (int)_SpecAttrEnum._ENUM_DEF)
                {
                    return true;
                }
            }
        }
        else if (type == BuffConcreteType.SetAttr)
        {
            // SetAttr is classified here but is in none of the category sets above.
            if (buff.data.effectType == (int)_EffectType.SetAttrChange)
            {
                return true;
            }
        }
        return false;
    }
}
