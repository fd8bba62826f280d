/*
 * Turns buff lifecycle events into battle visuals: health-bar icons, floating combat or spell
 * text, prefab presentations and trigger sounds. ObserveBuff subscribes the private handlers to a
 * buff's start, reset, trigger and end events, and StopObservingBuff unsubscribes them. Each
 * handler sorts the buff into categories by testing it against the type lists in
 * BuffConcreteTypeExtension. Control and spec presentations are kept in _presentationDict, one per
 * type, so they can be replaced, shown or hidden together, or destroyed when the last buff of that
 * type ends. End handling reads buffManager, so it must be assigned before any end event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.GameLogic.Data;
using UnityEngine;

/// <summary>
/// Buff表现管理器：显示属性换图标、战斗文字等战斗表现
/// （其它有关Buff的演示，比如特效，都在BuffPresentation里处理）
/// </summary>
public class BuffPresentationMgr : MonoBehaviour
{
    /// <summary>
    /// Holds the last Time.frameCount at which each hp buff type showed its trigger prefab.
    /// OnBuffTrigger compares against it so that a type shows at most one trigger prefab per frame.
    /// </summary>
    private Dictionary<BuffConcreteType, int> _triggerFrameCnt;// 触发帧（每帧只能触发一次）

    /// <summary>
    /// Holds the live presentation for each control or spec buff type. An entry may be null when no
    /// prefab or component was found.
    /// </summary>
    private Dictionary<BuffConcreteType, BuffPresentation> _presentationDict;
    // BuffPresentation列表

    public BuffPresentationMgr()
    {
        _triggerFrameCnt = new Dictionary<BuffConcreteType, int>();
        _presentationDict = new Dictionary<BuffConcreteType, BuffPresentation>();
    }

    /// <summary>
    /// Buff管理器
    /// </summary>
    public BuffManager buffManager { private get; set; }

    /// <summary>
    /// 是否应该显示Buff
    /// 说明：
    /// （1）战斗中，Actor身上所有Buff一定都是激活状态，所以不能用Actor.IsActive判断
    /// （2）封装一层：以往遇到这种设置函数，可以分开实现，避自己忘了
    /// （3）注意Buff表现管理器的父物体是常驻的，所以只控制Buff表现即可
    /// </summary>
    public bool shouldShowBuff
    {
        set
        {
            // Only presentations stored in _presentationDict are toggled. Attribute and trigger
            // presentations are not tracked here.
            foreach (var presentation in _presentationDict.Values)
            {
                if (presentation) presentation.gameObject.SetActive(value);
            }
        }
    }

    /// <summary>
    /// 观察Buff（Buff管理器为这个Buff进行表现）
    /// </summary>
    public void ObserveBuff(Buff buff)
    {
        buff.onStart += OnBuffStart;
        // A reset replays the start handling, so a reapplied buff shows its icon, text and
        // presentation again.
        buff.onReset += OnBuffStart;
        buff.onTrigger += OnBuffTrigger;
        buff.onEnd += OnBuffEnd;
    }

    public void StopObservingBuff(Buff buff)
    {
        buff.onStart -= OnBuffStart;
        buff.onReset -= OnBuffStart;
        buff.onTrigger -= OnBuffTrigger;
        buff.onEnd -= OnBuffEnd;
    }

    /// <summary>
    /// 开始事件
    /// </summary>
    private void OnBuffStart(Buff buff)
    {
        // 立即生效的血量buff（伤血、回血）
        BuffConcreteType? buffType = BuffConcreteTypeExtension.hpBuffTypes.Cast<BuffConcreteType?>().FirstOrDefault(t => buff.IsTypeOf(t.Value));
        bool inSkill = BattleController.Instance.IsSkillUse;
        bool spellMsgShown = false;
        // Shows the current spell's localized description at most once per start event. If no
        // spell is in use, it returns without setting the flag, so a later category can try again.
        Action<BuffConcreteType> ShowSpellText = delegate(BuffConcreteType type)
        {
            if (!spellMsgShown)
            {
                SpellData data = GameLayer.AlchemySystem.currentUseSpell;
                if (data == null) return;

                string text = Localization.Get(data.desc);

                buff.target.ShowSpellText(type, text);
                spellMsgShown = true;
            }
        };

        // Casting to nullable makes FirstOrDefault return null when no listed type matches, rather
        // than the enum's default value. HasValue therefore means a real match.
        if (buffType.HasValue)
        {
            // 血条的buff图标
            buff.target.characterBar.ShowBuffIcon(buffType.Value, true);
            // 添加战斗文字
            if (inSkill)
            {
                // During skill use the text is shown with AttrType.PhyAtk as its attribute
                // argument; outside skill use the spell description is shown instead.
                buff.target.ShowBuffText(buffType.Value, AttrType.PhyAtk);
            }
            else
            {
                ShowSpellText(buffType.Value);
            }
        }

        // 改变单个属性的buff（增加、减少）
        buffType = BuffConcreteTypeExtension.attrBuffTypes.Cast<BuffConcreteType?>().FirstOrDefault(t => buff.IsTypeOf(t.Value));
        if (buffType.HasValue)
        {
            // For attribute buffs, param[0] holds the attribute id. Here it selects the
            // presentation data, and further down it is cast to AttrType for the combat text.
            int attrType = buff.data.param[0];
            BuffAttrPresentationData presentationData = GameLayer.SkillSystem.GetBuffAttrPresentationData(attrType);
            // Any matched attribute type other than AttrIncreased uses the decrease presentation.
            bool isIncrease = (buffType.Value == BuffConcreteType.AttrIncreased);
            string presentationName = isIncrease ? presentationData.increase : presentationData.decrease;

            // This presentation is not stored in _presentationDict, so RemovePresentation and
            // shouldShowBuff never affect it.
            ShowPresentation(buff.target.character, presentationName, false);

            // 添加战斗文字
            if (inSkill) { buff.target.ShowBuffText(buffType.Value, (AttrType)attrType); }
            else
            {
                ShowSpellText(buffType.Value);
            }

            // 血条的buff图标
            buff.target.characterBar.ShowBuffIcon(buffType.Value, true);
        }

        // 改变属性、改变技能的buff（包含控制、Spec类型的buff）
        buffType =
            BuffConcreteTypeExtension.ctrlBuffTypes.Union(BuffConcreteTypeExtension.specBuffTypes).Cast<BuffConcreteType?>().
                FirstOrDefault(t => buff.IsTypeOf(t.Value));

        if (buffType.HasValue)
        {
            BuffConcreteType bt = buffType.Value;

            // 重复添加Buff，需要先移除，否则会残留
            if (_presentationDict.ContainsKey(bt))
            {
                // Removing first destroys the old prefab before a new one takes the same key.
                // Overwriting the entry alone would leave the old object in the scene.
                RemovePresentation(bt);
            }

            BuffConcreteTypeData data = GameLayer.SkillSystem.GetBuffConcreteTypeData(buffType.Value);

            BuffPresentation presentation = ShowPresentation(buff.target.character, data.presentation, false);
            // The entry is stored even when it is null, so OnBuffEnd and a later start still find
            // and clear the key.
            _presentationDict[bt] = presentation;

            // 添加战斗文字
            if (inSkill) { buff.target.ShowBuffText(bt, AttrType.PhyAtk); }
            else
            {
                ShowSpellText(buffType.Value);
            }
        }

        //change attr
        if (buff.IsTypeOf(BuffConcreteType.SetAttr))
        {
            // SetAttr is checked on its own and only adds text, with no icon or presentation.
            if (inSkill)
                buff.target.ShowBuffText(BuffConcreteType.SetAttr, AttrType.PhyAtk);
            else
            {
                ShowSpellText(BuffConcreteType.SetAttr);
            }
        }
    }

    /// <summary>
    /// 触发事件
    /// </summary>
    private void OnBuffTrigger(Buff buff)
    {
        AudioClip triggerEffect = null;

        // 直观类型的buff：显示一个Prefab在特定部位
        BuffConcreteType? buffType = BuffConcreteTypeExtension.hpBuffTypes.Cast<BuffConcreteType?>().FirstOrDefault(t => buff.IsTypeOf(t.Value));
        if (buffType.HasValue)
        {
            BuffConcreteType bt = buffType.Value;

            // 每一帧每一种类型只允许显示一次
            int frameCount = Time.frameCount;
            // Example: two triggers of the same hp type in frame 100. The first records 100 and
            // shows the prefab. The second finds 100 already stored and skips the prefab. A
            // trigger in frame 101 shows it again.
            if (!_triggerFrameCnt.ContainsKey(bt) || _triggerFrameCnt[bt] != frameCount)
            {
                _triggerFrameCnt[bt] = frameCount;

                BuffConcreteTypeData data = GameLayer.SkillSystem.GetBuffConcreteTypeData(bt);
                ShowPresentation(buff.target.character, data.presentation, true);
            }

            // Only these three types get their own sound. Any other type leaves triggerEffect
            // null.
            if (bt == BuffConcreteType.Stunned)
            {
                triggerEffect = AudioGame.Instance.effectBuffStunned;
            }
            else if (bt == BuffConcreteType.Silent)
            {
                triggerEffect = AudioGame.Instance.effectBuffSilent;
            }
            else if (bt == BuffConcreteType.Frozen)
            {
                triggerEffect = AudioGame.Instance.effectBuffFrozen;
            }
        }

        // 控制类型的buff：添加战斗文字
        buffType = BuffConcreteTypeExtension.ctrlBuffTypes.Cast<BuffConcreteType?>().FirstOrDefault(t => buff.IsTypeOf(t.Value));
        if (buffType.HasValue)
        {
            buff.target.ShowActionBuffText(buffType.Value);
        }

        // 如果没有对应音效，使用默认音效
        if (!triggerEffect) triggerEffect = AudioGame.Instance.effectBuffCommon;

        AudioManager.Instance.PlayEffect(triggerEffect, 0f, false, 1f, 1f);
    }

    /// <summary>
    /// 结束事件
    /// </summary>
    private void OnBuffEnd(Buff buff)
    {
        // 血量、属性类型的buff
        BuffConcreteType? buffType = BuffConcreteTypeExtension.hpBuffTypes.Union(BuffConcreteTypeExtension.attrBuffTypes).Cast<BuffConcreteType?>().
            FirstOrDefault(t => buff.IsTypeOf(t.Value));

        if (buffType.HasValue)
        {
            // Any other buff of the same type that has not ended keeps the icon visible. The icon
            // is hidden only when no such buff remains.
            IEnumerable<Buff> selectedBuffs = buffManager.buffs.OfType(buffType.Value).Where(b => !b.IsEnd);
            Buff lastBuff = selectedBuffs.FirstOrDefault();

            if (lastBuff == null)
            {
                // 隐藏buff
                buff.target.characterBar.ShowBuffIcon(buffType.Value, false);
            }
        }

        // 控制类型的buff：消除警告
        buffType = BuffConcreteTypeExtension.ctrlBuffTypes.Union(BuffConcreteTypeExtension.specBuffTypes).Cast<BuffConcreteType?>().
            FirstOrDefault(t => buff.IsTypeOf(t.Value));

        if (buffType.HasValue)
        {
            IEnumerable<Buff> selectedBuffs = buffManager.buffs.OfType(buffType.Value).Where(b => !b.IsEnd);
            Buff lastBuff = selectedBuffs.FirstOrDefault();

            // 没有其它buff
            if (lastBuff == null)
            {
                // Control and spec presentations are shared per type, so a presentation is
                // destroyed only after the last active buff of that type ends.
                RemovePresentation(buffType.Value);
            }
        }
    }

    /// <summary>
    /// 去除buff表现（一个BuffConcreteType只允许存在一个表现）
    /// </summary>
    private void RemovePresentation(BuffConcreteType buffType)
    {
        if (_presentationDict.ContainsKey(buffType))
        {
            // Unity's object test skips Destroy for a null or already destroyed entry, but the key
            // is removed either way.
            if (_presentationDict[buffType])
            {
                Destroy(_presentationDict[buffType].gameObject);
            }

            _presentationDict.Remove(buffType);
        }
    }

    /// <summary>
    /// 显示Buff表现
    /// </summary>
    private static BuffPresentation ShowPresentation(Character character, string presentationName, bool isTriggerPresentation)
    {
        if (!String.IsNullOrEmpty(presentationName))
        {
            // Prefabs are loaded by name from the BuffPresentation/ folder. An empty name or a
            // missing prefab returns null, and nothing is instantiated.
            GameObject prefab = ResourceMgr.Load<GameObject>("BuffPresentation/" + presentationName);
            if (prefab)
            {
                GameObject go = Instantiate(prefab) as GameObject;
                BuffPresentation result = go.GetComponent<BuffPresentation>();
                if (result)
                {
                    // isTriggerPresentation is true only when called from OnBuffTrigger, and false
                    // from the start paths.
                    result.Mount(character, isTriggerPresentation);
                }
                return result;
            }
        }

        return null;
    }
}
