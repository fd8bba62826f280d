/*
 * Enumerations for animation and tween settings: what input starts a tween, which way it plays,
 * whether its object is disabled afterwards, and how a disabled object is treated when play
 * begins.
 */
using UnityEngine;

#region 动画特效计算基础类
namespace AnimationOrTween {
    public enum Trigger {
        OnClick = 0,
        OnHover = 1,
        OnPress = 2,
        OnHoverTrue = 3,
        OnHoverFalse = 4,
        OnPressTrue = 5,
        OnPressFalse = 6,
        OnActivate = 7,
        OnActivateTrue = 8,
        OnActivateFalse = 9,
        OnDoubleClick = 10,
        OnSelect = 11,
        OnSelectTrue = 12,
        OnSelectFalse = 13,
        None = 14
    }
    /// <summary>
    /// 动画方向
    /// </summary>
    public enum Direction {
        /// <summary>
        /// Reverse is -1 and Forward is 1, matching the values of DisableAfterReverse and
        /// DisableAfterForward in DisableCondition.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
    /// <summary>
    /// 是否进行动画特效
    /// </summary>
    public enum DisableCondition {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
    /// <summary>
    /// 启动时的执行条件
    /// </summary>
    public enum EnableCondition {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }
}
#endregion
