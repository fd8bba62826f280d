/*
 * Keeps at most one Buff per buff id for a single ActorController and decides, when a buff is
 * added, whether it resets, replaces, is blocked by, or runs alongside the buffs already running.
 * AddBuff looks up data and effect through GameLayer.SkillSystem and compares the new buff with
 * running ones via CompareBuff. It then starts the new Buff, hands it to a BuffPresentationMgr
 * and, for effect types 18 and 12, recursively adds the buff whose id is in param[1], with the new
 * buff as its host. Stopping and resetting follow the same param[1] link. End only marks a buff,
 * which stays in the dictionary until Trigger, TriggerBuffImediately, BattleEndClear, ClearEndBuff
 * or a re-add of its id removes it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuffManager
{
   
    private ActorController _owner;
    private BuffPresentationMgr _buffPresentationMgr;
    public BuffManager(ActorController owner)
    {
        _owner = owner;
        // AddMissingComponent reuses a BuffPresentationMgr already on the character's GameObject,
        // so two managers built for the same character share one presenter, and the later one
        // takes over its buffManager back reference.
        _buffPresentationMgr = NGUITools.AddMissingComponent<BuffPresentationMgr>(owner.character.gameObject);
        _buffPresentationMgr.buffManager = this;
    }

    /// <summary>
    /// Keyed by buff id, so a second buff with the same id can never coexist; AddBuff resets or
    /// replaces the entry instead.
    /// </summary>
    private Dictionary<int, Buff> _dicBuffs = new Dictionary<int, Buff>();

    public IEnumerable<Buff> buffs
    {
        get
        {
            // Returns a live view of the dictionary; enumerating it while any add or sweep runs
            // will throw.
            return _dicBuffs.Values;
        }
    }

    /// <summary>
    /// 立即触发Buff而不改变Buff状态
    /// </summary>
    /// <param name="buffId"></param>
    public void TriggerBuffImediately(int buffId)
    {
        // Unknown ids are ignored; a buff that ends as a result of this trigger is removed at
        // once.
        if (_dicBuffs.ContainsKey(buffId))
        {
            Buff buff = _dicBuffs[buffId];
            buff.TriggerBuff();
            if (buff.IsEnd)
            {
                _dicBuffs.Remove(buffId);
            }
        }
    }

    public void Trigger(int trigger)
    {
        // Keys are collected first because removing from a Dictionary while enumerating it throws.
        List<int> listToDel = new List<int>();


        foreach(var pair in _dicBuffs)
        {
            pair.Value.Trigger(trigger);
            if(pair.Value.IsEnd)
            {
                listToDel.Add(pair.Key);
            }
        }

        for(int i=0, c=listToDel.Count; i<c; i++)
        {
            _dicBuffs.Remove(listToDel[i]);
        }
    }

    /// <summary>
    /// 添加buff：
    ////1）	首先判定是否可作用这个单位：
    //    A）	如果不能作用，则立即结束判定
    //2）	如果能够作用，则继续：
    //    A）	判定这个buff是否有替代关系：
    //      B）	判定方式：
    //1）	如果没有替代关系，为“生存”定义，立即作用在这个单位上，结束判定流程。
    //a）	这个Buff将会按照他的“AddType”进行操作，产生对这个单位属性加减，使他附带他的效果；这个buff将会持续一定时间，按照这个时间长度存在，同时将会按照自定义时间间隔进行自定义效果的作用。
    //2）	如果有替代关系，且这个buff的优先级比较低，也立即结束判定流程。
    //3）	如果有替代关系，且这个buff有较高的优先级，那么将会替换掉旧的buff：
    //a）	这个过程中，如果这个替换掉的老buff是生存定义类的，那么将都是用0时间间隔（立即作用）进行“烟消云散”操作，这个操作会将这个buff加入到到buff指针上面进行作用。
    //b）	生存类的buff，将会替换掉老的buff，操作完成，结束判定。
    /// </summary>
    /// <param name="nBuffID">IriKey = 13，BuffID，加Buff</param>
    /// <param name="level">IriValue = 34，int，加Buff等级</param>
    /// <param name="value">IriValue = 35，float，加Buff值</param>
    public bool AddBuff(int nBuffID, ActorController caster, int level = 1, float value = 0, Buff ftBuff = null)
    {
        var buffData = GameLayer.SkillSystem.GetBuffData(nBuffID);
        if (buffData == null)
            return false;

        var effect = GameLayer.SkillSystem.GetBuffEffect(buffData.effectType);
        if (effect == null)
            return false;

        Buff oldBuff = null;
        
        bool flag = true;
        // A running buff with the same id is only reset (CompareBuff is never consulted) and the
        // call reports success; an ended one is removed so the Add below does not hit a duplicate
        // key.
        if (_dicBuffs.TryGetValue(nBuffID, out oldBuff))
        {
            if (!oldBuff.IsEnd)
            {
                ResetBuff(nBuffID);
                return true;
            }
            else
                _dicBuffs.Remove(nBuffID);
        }

        // Chained buffs added with a host skip the rivalry check unless they are of type 12.
        if (ftBuff == null || buffData.effectType == 12)
        { 
            foreach (var oldBuff1 in _dicBuffs)
            {
                if (oldBuff1.Value.IsEnd)
                    continue;

                // Running buffs that were attached by a host take part only if they are of type
                // 12.
                if (oldBuff1.Value.hostBuff != null && oldBuff1.Value.data.effectType != 12)//只判定不与非附加类buff互斥的buff
                    continue;

                bool bNewBuffa = buffData.effectType == 18 || buffData.effectType == 12;//当新buff为附加或附加可控buff
                bool bOldBuffa = oldBuff1.Value.data.effectType == 18 || oldBuff1.Value.data.effectType == 12;//旧buff为附加或附加可控buff

                // Rivals are buffs sharing the same effect object, or any pair where both are of
                // type 18 or 12.
                if (oldBuff1.Value.effect == effect || (bNewBuffa && bOldBuffa))
                {
                    int compare = CompareBuff(caster, buffData, level, oldBuff1.Value);

                    // A result of 1 only ends the rival, leaving its entry for a later sweep; 0
                    // lets both run. One -1 blocks the new buff even if rivals seen earlier in the
                    // loop were already ended.
                    if (compare == 1)//关掉旧的buff
                    {
                        StopBuff(oldBuff1.Value.data.ID);
                    }
                    else if (compare == -1)//旧buff比新buff好，不添加新buff
                        flag = false;
                }
            }
        }

        if (flag)
        {
            // The oldBuff variable is reused here to hold the newly created buff.
            oldBuff = new Buff(caster, _owner, effect, buffData, level, value, ftBuff);

            _buffPresentationMgr.ObserveBuff(oldBuff);

            // The new buff is stored and started before the chained AddBuff, so that call already
            // finds it in the dictionary.
            _dicBuffs.Add(nBuffID, oldBuff);
            oldBuff.Start();

            if (buffData.effectType == 18 || buffData.effectType == 12)//假如这个buff中包含了施加buff效果
            {
                // The chained buff gets value 0 and this buff as host; whether it was added is not
                // checked.
                AddBuff(buffData.param[1], caster, level, 0, oldBuff);//则要先对buff施加的对象添加相应buff
            }
        }

        return flag;
    }

    /// <summary>
    /// Only queues the request; nothing is validated until RealAddBuffAfter runs.
    /// </summary>
    public void AddBuffAfter(int nBuffID, ActorController caster, int level = 1, float value = 0)
    {
        BuffCache cache = new BuffCache();
        cache.BuffID = nBuffID;
        cache.caster = caster;
        cache.Level = level;
        cache.Value = value;
        _listBuffCache.Add(cache);
    }

    private List<BuffCache> _listBuffCache = new List<BuffCache>();
    /// <summary>
    /// 实际添加触发时添加的buff
    /// </summary>
    public void RealAddBuffAfter()
    {
        // If the owner is dead, every queued request is discarded rather than applied later.
        if (_owner.IsDead)
        {
            _listBuffCache.Clear();
            return;
        }
        // Count is read on every pass, so any entries appended to the queue during the loop are
        // applied too before the Clear.
        for (int i = 0; i < _listBuffCache.Count; i++)
        {
            BuffCache data = _listBuffCache[i];

            AddBuff(data.BuffID, data.caster, data.Level, data.Value);
        }
        _listBuffCache.Clear();
    }

    public void StopBuff(int buffID)
    {
        Buff buff = null;
        if (_dicBuffs.TryGetValue(buffID, out buff))
        {
            // Only marks the buff ended; the entry stays until a sweep such as ClearEndBuff.
            buff.End();
            if (buff.data.effectType == 18 || buff.data.effectType == 12)//当关闭一个包含附加buff的效果时，除了关闭原buff外，还要一并关闭附加对象对应的buff
            {
                // A param[1] of 0 means no linked buff; otherwise the stop follows the chain
                // recursively.
                if (buff.data.param[1] != 0)
                {
                    StopBuff(buff.data.param[1]);
                }
            }
        }   
    }

    /// <summary>
    /// Ends running buffs that use the effect for effectId; for types 18 and 12 only those whose
    /// param[0] equals param, and their linked param[1] buff too. Entries stay in the dictionary.
    /// </summary>
    public void StopBuffByEffect(int effectId, int param)
    {
        var checkEffect = GameLayer.SkillSystem.GetBuffEffect(effectId);
        if (checkEffect == null)
            return;

        foreach (var pair in _dicBuffs)
        {
            if (pair.Value.IsEnd)
                continue;

            if (pair.Value.effect == checkEffect)
            {
                if(effectId == 18 || effectId == 12)
                {
                    if (param == pair.Value.data.param[0])
                    {
                        pair.Value.End();
                        StopBuff(pair.Value.data.param[1]);
                    }
                }
                else
                    pair.Value.End();
            }
        }
    }

    public void StopBuffType(int type)
    {
        foreach (var pair in _dicBuffs)
        {
            // A type of 2 ends every buff; any other value ends only buffs whose benefit equals
            // it. Nothing is removed here.
            if (type == 2 || type == pair.Value.data.benefit)
            {
                pair.Value.End();//玩家和单位不一一样
            }
        }
    }

    public void BattleEndClear()
    {
        List<int> listbuffID = new List<int>();
        foreach (var pair in _dicBuffs)
        {
            // Buffs with a nonzero clearAfterBattle are ended and removed; other buffs, even ended
            // ones, are kept.
            if (pair.Value.data.clearAfterBattle != 0)
            {
                pair.Value.End();
                listbuffID.Add(pair.Key);
            }
            
        }

        for (int i = 0; i < listbuffID.Count; i++)
        {
            _dicBuffs.Remove(listbuffID[i]);
        }
    }

    /// <summary>
    /// Sweeps out every ended buff; use after StopBuff, StopBuffByEffect or StopBuffType, which
    /// leave ended entries behind.
    /// </summary>
    public void ClearEndBuff()
    {
        List<int> listToDel = new List<int>();
        foreach (var pair in _dicBuffs)
        {
            if (pair.Value.IsEnd)
            {
                listToDel.Add(pair.Key);
            }
        }
        for (int i = 0; i < listToDel.Count; i++)
        {
            _dicBuffs.Remove(listToDel[i]);
        }
    }

    private void ResetBuff(int buffId)
    {
        Buff oldBuff = null;
        if (_dicBuffs.TryGetValue(buffId, out oldBuff))
        {
            // The stored buff is passed to its own Reset; per the existing note, the end is not
            // reset and the count goes up.
            _dicBuffs[buffId].Reset(oldBuff);//不重置结束，加次数
            
            if (oldBuff.data.effectType == 18 || oldBuff.data.effectType == 12)
            {
                // Follows the param[1] chain like StopBuff, resetting each linked buff that is
                // present.
                if (oldBuff.data.param[1] != 0)
                {
                    ResetBuff(oldBuff.data.param[1]);
                }
            }
        }
    }

    /// <summary>
    /// Returns 1 when the new buff should replace oldBuff, -1 when oldBuff wins and blocks it, 0
    /// when both may run. The new value is computed with oldBuff's effect, which for an 18/12 pair
    /// may differ from the new buff's own effect.
    /// </summary>
    private int CompareBuff(ActorController caster, Assets.GameLogic.Data.BuffData newBuff, int newLevel, Buff oldBuff)
    {
        //IriKey = 16，替代因子
        if (oldBuff.data.multiplicity > 1)
            return 0;

        IBuffEffect effect = oldBuff.effect;
        //Buff类型为加单位状态时
        if (newBuff.effectType == 18 || newBuff.effectType == 12)
        {
            //BuffID不相等时，返回0
            if (newBuff.param[0] != oldBuff.data.param[0])
                return 0;

            //添加Buff的状态同旧的-血怒、种族嘲讽（选目标）、种族不可选中，数值越大越优先
            if (newBuff.param[0] == 32 || newBuff.param[0] == 4 || newBuff.param[0] == 64)
            {
                //通过公式计算Buff值，比较旧的Buff值
                float newValue = effect.CalcBuffValue(caster, _owner, newBuff, newLevel);

                // Only param[0] values 32, 4 and 64 compare values; other matching 18/12 buffs
                // fall through to the stack-count check at the end.
                if (newValue > oldBuff.value)
                    return 1;
                else if (newValue < oldBuff.value)
                    return -1;
            }
        }
        else if (newBuff.effectType == 14 ||
            newBuff.effectType == 20)
        {
            // Types 14 and 20 with the same param[0] go straight to the stack-count check.
            if (newBuff.param[0] != oldBuff.data.param[0])
                return 0;

        }
        else if (newBuff.effectType == 6 ||
            newBuff.effectType == 10)//加当前血和加最大血，不会覆盖，将以第一个Buff结束时间作为被添加Buff的循环结束时间
        { 
        }

        //加攻击力或加防御力
        else if (newBuff.effectType == 1 ||
           newBuff.effectType == 19)
        {
            //BuffID不相等时，返回0
            if (newBuff.param[0] != oldBuff.data.param[0])
                return 0;

            //判定包含加攻防时，数值越大越优先（立即返回，不在后面流程判定）
            float newValue = effect.CalcBuffValue(caster, _owner, newBuff, newLevel);

            // Opposite signs cannot be ranked: new -5 against old 8 gives -40, so 0 and both stay.
            // New 10 against old 8 gives 1.
            if (newValue * oldBuff.value < 0)
                return 0;//无法比较

            if (Math.Abs(newValue) > Math.Abs(oldBuff.value))
                return 1;
            else if (Math.Abs(newValue) < Math.Abs(oldBuff.value))
                return -1;

        }
        else if (newBuff.effectType == 21)
        {
            //BuffID不相等时，返回0
            if (newBuff.param[0] != oldBuff.data.param[0])
                return 0;

            //判定包含加魔法上限时，数值越小越优先（立即返回，不在后面流程判定）
            float newValue = effect.CalcBuffValue(caster, _owner, newBuff, newLevel);
            // A smaller value wins here: new 3 against old 5 returns 1.
            if (newValue < oldBuff.value)
                return 1;
            else if (newValue > oldBuff.value)
                return -1;
        }
        else if (newBuff.effectType == 7)
        {
            float newValue = effect.CalcBuffValue(caster, _owner, newBuff, newLevel);
            // Compared with the owner's current ShieldValue, not with oldBuff.value.
            if (newValue > _owner.battleAtt.ShieldValue)
                return 1;
            else if (newValue < _owner.battleAtt.ShieldValue)
                return -1;
        }
        else
        {
            //加当前血和加最大血大量减益buff，数值越大越优先
            float newValue = effect.CalcBuffValue(caster, _owner, newBuff, newLevel);

            if (newValue > oldBuff.value)
                return 1;
            else if (newValue < oldBuff.value)
                return -1;
        }

        // Reached on equal values or branches without a value test. New max count 3 against 2
        // remaining returns 1; a tie returns -1, so the old buff is kept.
        int newBuffCount = Buff.GetMaxCount(newBuff, newLevel);//读进来的叠加次数
        if (newBuffCount > oldBuff.CountRemain)
            return 1;
        return -1;
    }
    public void ReloadAntiBuff()
    {
        foreach (var pair in _dicBuffs)
        {
            if (pair.Value.IsEnd)
                continue;

            var tType = pair.Value.data.effectType;
            if (tType == 14 || tType == 20)
            {
                // Running buffs of types 14 and 20 have their effect's OnStart run again with
                // their original caster.
                pair.Value.effect.OnStart(pair.Value.caster, _owner, pair.Value);
            }
        }
    }

    /// <summary>
    /// 按Id获取Buff
    /// </summary>
    /// <param name="buffID"></param>
    /// <returns></returns>
    public Buff GetBuff(int buffID)
    {
        // Returns null for an unknown id; an ended buff not yet swept is still returned.
        if (_dicBuffs.ContainsKey(buffID))
        {
            return _dicBuffs[buffID];
        }
        return null;
    }
}
