/*
 * Holds three scale tweens keyed by style. Awake writes each configured define into a static
 * dictionary under its own style field, so ObtainAnimationByStyle works anywhere once an instance
 * has woken. It returns null for a style never registered. Defines sharing a style leave the last
 * one written.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAnimationManager : MonoBehaviour
{
    [Serializable]
    public class UIAnimationDefine
    {
        public UIAnimationStyle style;

        public TweenScale animation;
    }

    public enum UIAnimationStyle
    {
        style1,
        style2,
        style3
    }

    public UIAnimationDefine animationStyle1;

    public UIAnimationDefine animationStyle2;

    public UIAnimationDefine animationStyle3;

    /// <summary>
    /// Static and shared by all instances, so a later Awake overwrites entries for the same styles.
    /// </summary>
    static IDictionary<UIAnimationStyle, UIAnimationDefine> _animationDic = new Dictionary<UIAnimationStyle, UIAnimationDefine>();

    void Awake()
    {
        _animationDic[animationStyle1.style] = animationStyle1;
        _animationDic[animationStyle2.style] = animationStyle2;
        _animationDic[animationStyle3.style] = animationStyle3;
    }

    public static TweenScale ObtainAnimationByStyle(UIAnimationStyle style)
    {
        if (_animationDic.ContainsKey(style))
        {
            return _animationDic[style].animation;
        }

        return null;
    }
}
