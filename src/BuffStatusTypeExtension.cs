/*
 * Finds the concrete buff type whose map entry holds the given status. When no entry matches, it
 * returns false and sets Poisoning.
 */
using UnityEngine;
using System.Linq;

public static class BuffStatusTypeExtension
{
    public static bool ToConcreteType(this BuffStatusType statusType, out BuffConcreteType buffType)
    {
        var o = BuffConcreteTypeExtension.buffTypeMap.FirstOrDefault(p => p.Value.Value == statusType);
        if (o.HasValue)
        {
            buffType = o.Value.Key;
        }
        else
        {
            buffType = BuffConcreteType.Poisoning;
            return false;
        }
        return true;
    }
}
