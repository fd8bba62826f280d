/*
 * Keeps the halo buffs of one owner actor, keyed by buff ID, with at most one per ID. AddHalo
 * resolves the buff data and its effect through the skill system. It rejects unknown IDs, missing
 * effects and IDs already held, then stores and starts the new buff. Trigger passes a trigger code
 * on to every stored buff.
 */
using System.Collections.Generic;

public class HaloManager
{
    private ActorController _owner = null;
    private Dictionary<int/*BuffID*/, Buff> _dicHalo = new Dictionary<int, Buff>();

    public HaloManager(ActorController owner)
    {
        _owner = owner;
    }

    /// <summary>
    /// 触发光环
    /// </summary>
    public void Trigger(int trigger)
    {
        foreach (var kv in _dicHalo)
        {
            kv.Value.Trigger(trigger);
        }
    }

    /// <summary>
    /// 增加光环
    /// </summary>
    public bool AddHalo(int nBuffID, int level = 1)
    {
        Assets.GameLogic.Data.BuffData data = GameLayer.SkillSystem.GetBuffData(nBuffID);
        if(data == null)
        {
            return false;
        }
        IBuffEffect buffEffect = GameLayer.SkillSystem.GetBuffEffect(data.effectType);

        if (buffEffect == null)
        {
            return false;
        }

        Buff buff = null;
        // Adding an ID that is already held returns false and keeps the existing halo at its
        // original level.
        if (_dicHalo.TryGetValue(nBuffID, out buff) == true)
        {
            return false;
        }

        buff = new Buff(null, _owner, buffEffect, data, level);
        _dicHalo.Add(nBuffID, buff);
        buff.Start();

        return true;
    }

}
