/*
 * Models one buff an actor casts on a target, with a trigger-count lifetime and a stack level.
 * Start runs the effect and resets the count. Trigger runs the effect's tick and counts uses until
 * the limit, then calls End. Reset refreshes an active buff from a new cast of it. Each phase
 * raises an event, and every event except onEnd is held back while IsBuffWorking reports the
 * target's status as off. A static per-round list lets the battle skip counting for chosen buffs
 * on the actor that is preparing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.GameLogic.Data;
using _Skill;

public class Buff
{
    public delegate void EventDelegate(Buff buff);
    
    public event EventDelegate onStart;
    public event EventDelegate onReset;
    public event EventDelegate onTrigger;
    public event EventDelegate onEnd;

    private ActorController _caster;
    private ActorController _target;
    private IBuffEffect _effect;
    private BuffData _data;
    private float _value;
    private int _level;
    private int _count;
    private int _maxCount;
    private int _multiplicity;

    public ActorController caster
    {
        get { return _caster; }
    }

    public ActorController target
    {
        get { return _target; }
    }

    public float value
    {
        get { return _value; }
        set { _value = value; }
    }

    public BuffData data { get { return _data; } }
    public IBuffEffect effect { get { return _effect; } }
    public int Level { get { return _level; } }
    /// <summary>
    /// Uses left. For example, max 5 with 2 counted gives 3. This is also 0 when the buff is
    /// infinite (_maxCount &lt;= 0), so check CountInfinity first.
    /// </summary>
    public int CountRemain
    {
        get
        {
            return _count < _maxCount ? _maxCount - _count : 0;
        }
    }
    public bool CountInfinity { get { return _maxCount <= 0; } }
    public bool IsEnd { get; private set; }
    public Buff hostBuff { get; private set; }
    public int multiplicity { get { return _multiplicity; } }
    public Buff(ActorController caster, ActorController target, IBuffEffect effect, BuffData data, int level, float value = 0, Buff ftBuff = null)
    {
        _caster = caster;
        _target = target;
        _multiplicity = 1;
        _effect = effect;
        _data = data;
        _value = value;
        _level = level;
        IsEnd = false;
        hostBuff = ftBuff;
        // A child buff takes its host's already computed max count and ignores its own data and
        // level.
        if (ftBuff == null)
        {
            _maxCount = GetMaxCount(data, level);
        }
        else
        {
            _maxCount = ftBuff._maxCount;
        }
    }

    /// <summary>
    /// buff可叠加的情况下当前是否可以叠加
    /// </summary>
    /// <returns></returns>
    private bool CanMultiple()
    {
        return _multiplicity < _data.multiplicity;
    }

    /// <summary>
    /// 是否是持续性的buff
    /// </summary>
    private bool _beTicker
    {
        // Buffs with these effects count uses only on TRIGGER_START or TRIGGER_ON_RECEIVE. Other
        // buffs count on any trigger except TRIGGER_START.
        get { return (effect is BuffEffect_Cure || effect is BuffEffect_Infect || effect is BuffEffect_MDmg || effect is BuffEffect_PDmg || effect is BuffEffect_RateDmg); }
    }

    private void AddMultiplicity()
    {
        // Stacking stops at data.multiplicity, and past that cap the effect's OnStart is not run
        // again.
        if (CanMultiple())
        {
            _multiplicity++;
            _effect.OnStart(caster, target, this);
        }
    }
 
    /// <summary>
    /// Adds one use at minAddCountLvl and one more at each later level threshold, capped at
    /// maxLasttime. With lasttime 3, maxLasttime 6, minAddCountLvl 10, lvlInterval 5,
    /// lvlIntervalInc 2 and level 17, the next threshold is 15 (passed) and then 22 (not reached),
    /// which gives 3+2=5.
    /// </summary>
    public static int GetMaxCount(BuffData data, int level)
    {
        var maxCount = data.lasttime;
        if (maxCount > 0 && data.maxLasttime > maxCount && data.minAddCountLvl != 0 && data.lvlInterval != 0
            && level >= data.minAddCountLvl)
        {
            var offset = 1;
            var lvl = data.minAddCountLvl;
            // Stops once the bonus would take the total to maxLasttime.
            while (maxCount + offset < data.maxLasttime)
            {
                lvl += data.lvlInterval + data.lvlIntervalInc * (offset - 1);
                if (lvl > level)
                {
                    break;
                }
                offset++;
            }         
            maxCount += offset;
        }
        return maxCount;
    }

    /// <summary>
    /// Refreshes from a newly applied copy: it takes that copy's caster and value and restarts
    /// counting. A null argument does nothing.
    /// </summary>
    public void Reset(Buff buff)
    {
        if (buff != null)
        {
            _caster = buff.caster;
            _count = 0; // 重置次数
            _value = buff._value;
            // Shields rerun OnStart on every reset with no stack limit. Other effects stack only
            // up to the cap.
            if (buff.data.effectType == (int)_EffectType.Shield)
            {
                _effect.OnStart(caster, target, this); // 特殊叠加处理
            }
            else
            {
                AddMultiplicity();
            }
            OnReset();
        }
    }

    /// <summary>
    /// 触发buff为0时更要走的逻辑处理
    /// </summary>
    public void TriggerBuff()
    {
        if (data.trigger == 0)
            Trigger(0);
    }

    public static IDictionary<int, List<int>> ignoreRoundBuff = new Dictionary<int, List<int>>();
    /// <summary>
    /// 标记哪些回合忽略buff
    /// </summary>
    /// <param name="buffId"></param>
    public static void AddIgnoreRoundBuff(int buffId)
    {
        int roundIndex = BattleController.Instance.roundIndex;

        // A new round index clears every earlier round, so the table holds at most the current
        // round's ids. Adding an id twice has no effect.
        if(!ignoreRoundBuff.ContainsKey(roundIndex))
        {
            ignoreRoundBuff.Clear();
            ignoreRoundBuff.Add(roundIndex, new List<int>());
        }

        List<int> lst = ignoreRoundBuff[roundIndex];
        if (lst.Contains(buffId))
            return;
        lst.Add(buffId);
    }

    /// <summary>
    /// 检查当前回合是否应忽略该buff
    /// </summary>
    /// <returns></returns>
    private bool ignoreBuff()
    {
        int roundIndex = BattleController.Instance.roundIndex;
        // True only when the target is the actor preparing now and this buff's id was marked for
        // the current round.
        return BattleController.Instance.currentPreparingActor != null && target.actorID == BattleController.Instance.currentPreparingActor.actorID && ignoreRoundBuff.ContainsKey(roundIndex) && ignoreRoundBuff[roundIndex].Contains(data.ID);
    }

    public void Trigger(int trigger)
    {
        // Trigger 2 gets past this filter for any buff, but it skips OnTick and onTrigger and only
        // does the counting below.
        if (trigger != 2 && trigger != data.trigger) // any trigger allowed
        {
            return;
        }
        if (!IsEnd)
        {
            if (trigger != 2)
            {
                _effect.OnTick(_caster, _target, this);
                OnTrigger();
            }
            var t = trigger; // need to be captured
            var v = t == (int)_BuffTrigger.TRIGGER_START && _beTicker;
            Action action = delegate
            {
                // 忽略当前回合造成的buff
                if(ignoreBuff())
                {
                    return;
                }

                // Counting happens only for finite buffs, and reaching the max ends the buff.
                if (_maxCount > 0)
                {
                    _count++;
                    if (_count >= _maxCount) // 如果达到最大触发次数即结束
                    {
                        End();
                    }
                }
            };
            if (v)
            {
                action();
            }
            else if (t == (int)_BuffTrigger.TRIGGER_ON_RECEIVE && _beTicker)
            {
                action();
            }
            else if (t != (int)_BuffTrigger.TRIGGER_START && !_beTicker)
            {
                action();
            }
        }
    }

    public void Start()
    {
        _count = 0;
        _effect.OnStart(_caster, _target, this);
        OnStart();
    }

    /// <summary>
    /// Guarded by IsEnd, so the effect's OnEnd and onEnd fire once even when both Trigger and the
    /// caller end the buff.
    /// </summary>
    public void End()
    {
        if (!IsEnd)
        {
            IsEnd = true;
            _effect.OnEnd(_caster, _target, this);
            OnEnd();
        }
    }

    private void OnStart()
    {
        if (IsBuffWorking() && onStart != null)
        {
            onStart(this);
        }
    }

    private void OnReset()
    {
        if (IsBuffWorking() && onReset != null)
        {
            onReset(this);
        }
    }

    private void OnTrigger()
    {
        if (IsBuffWorking() && onTrigger != null)
        {
            onTrigger(this);
        }

    }

    private void OnEnd()
    {
        // Unlike the other events, onEnd fires even when the buff is not working.
        if (onEnd != null)
        {
            onEnd(this);
        }
    }

    /// <summary>
    /// 是否生效的buff
    /// </summary>
    /// <returns></returns>
    public bool IsBuffWorking()
    {
        // Builds a deferred query once per instance. It holds control types plus the HP types
        // except HOT, cast to nullable so that FirstOrDefault gives null when none match.
        if (_query == null)
        {
            _query = from e 
                     in BuffConcreteTypeExtension.ctrlBuffTypes.Union(BuffConcreteTypeExtension.hpBuffTypes.Where<BuffConcreteType>(b => b != BuffConcreteType.HOT)).Cast<BuffConcreteType?>()
                     select e;
        }

        var concreteType = _query.FirstOrDefault(t => BuffConcreteTypeExtension.IsTypeOf(this, t.Value));
        BuffStatusType s;
        // The buff is off only when it matches a listed type with a status and the target reports
        // that status as not set. Any other buff counts as working.
        if (concreteType != null && concreteType.Value.ToStatusType(out s)
            && !target.battleAtt.CheckBuffStatus((int)s))
        {
            return false;
        }

        return true;
    }

    private IEnumerable<BuffConcreteType?> _query;
}
