/*
 * Forwards the two animation event methods to their delegates; an event whose delegate is unset
 * does nothing.
 */
using System;
using UnityEngine;

/// <summary>
/// 动画事件的接收者，把事件转给委托
/// </summary>
public class AnimationEvents : MonoBehaviour
{
    /// <summary>
    /// Public delegate fields, so callers may chain several handlers with +=.
    /// </summary>
    public Action onAnimationFinished;
    public Action onAnimationFunc;

    // 动画结束帧的事件
    public void OnAnimationFinished()
    {
        if (onAnimationFinished != null)
        {
            onAnimationFinished();
        }
    }

    // 动画中间帧的事件
    public void OnAnimationFunc()
    {
        if (onAnimationFunc != null)
        {
            onAnimationFunc();
        }
    }
}
