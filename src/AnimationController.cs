/*
 * Drives a character's Animator through trigger and bool parameters named after AnimatorState, and
 * hands animation events back to callers as one-shot callbacks. A Trigger or SetStateDead call
 * stores the caller's callbacks and then sets the Animator parameter. The matching private handler
 * later runs the stored callback once and clears it. Start must run before any of these calls,
 * since it caches the Animator and transform they use.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    private Animator _animator;
    private EventDelegate.Callback _onAtkHitEvent;
    private EventDelegate.Callback _onAtkFinishEvent;
    private EventDelegate.Callback _onHitFinishEvent;
    private EventDelegate.Callback _onDieFinishEvent;
    private Transform _cachedTran;

    /// <summary>
    /// Member names are turned into Animator parameter names with ToString, so renaming a member
    /// changes the parameter the Animator is asked for.
    /// </summary>
    public enum AnimatorState
    {
        /// <summary>
        /// 准备
        /// </summary>
        Ready,

        /// <summary>
        /// 跑
        /// </summary>
        Run,

        /// <summary>
        /// 攻击
        /// </summary>
        Atk,

        /// <summary>
        /// 受击
        /// </summary>
        Hit,

        /// <summary>
        /// 死亡
        /// </summary>
        Died
    }

    private void Start()
    {
        // GetComponent returns null when the object has no Animator, and every later trigger call
        // would then throw.
        _animator = GetComponent<Animator>();
        _cachedTran = transform;
    }

    #region 动画事件.

    private void OnAtkHit()
    {
        if (_onAtkHitEvent != null)
        {
            _onAtkHitEvent();

            // Clearing after the call means a repeated event fires nothing until a new Trigger
            // call registers a callback again.
            _onAtkHitEvent = null;
        }
    }

    private void OnAtkFinish()
    {
        if (_onAtkFinishEvent != null)
        {
            _onAtkFinishEvent();

            _onAtkFinishEvent = null;
        }
    }

    private void OnHitFinish()
    {
        if (_onHitFinishEvent != null)
        {
            _onHitFinishEvent();

            _onHitFinishEvent = null;
        }
    }

    private void OnDieFinish()
    {
        if (_onDieFinishEvent != null)
        {
            _onDieFinishEvent();

            _onDieFinishEvent = null;
        }
    }

    #endregion

    #region 动画表现触发.

    /// <summary>
    /// 动画进入准备状态.
    /// </summary>
    public void TriggerReady()
    {
        _animator.SetTrigger(AnimatorState.Ready.ToString());

        // Puts the model back at its parent's origin with default rotation and unit scale.
        _cachedTran.localPosition = Vector3.zero;
        _cachedTran.localRotation = Quaternion.identity;
        _cachedTran.localScale = Vector3.one;
    }

    /// <summary>
    /// 动画进入跑状态.
    /// </summary>
    /// <param name="go">执行者.</param>
    /// <param name="target">目标.</param>
    /// <param name="onFinished">完成回调</param>
    public void TriggerRun(GameObject go, Transform target, EventDelegate.Callback onFinished, float triggerDis = float.Epsilon)
    {
        _animator.SetTrigger(AnimatorState.Run.ToString());

        // The Run trigger is set first, then movement and the onFinished callback are handed to
        // ShiftToTarget; an omitted triggerDis passes float.Epsilon.
        ShiftToTarget.Begin(go, target, onFinished, triggerDis, 10f);
    }

    /// <summary>
    /// 动画进入跑状态
    /// </summary>
    /// <param name="go">执行者.</param>
    /// <param name="targetPos">目标.</param>
    /// <param name="onFinished">完成事件.</param>
    /// <param name="triggerDis">触发事件的距离</param>
    public void TriggerRun(GameObject go, Vector3 targetPos, EventDelegate.Callback onFinished, float triggerDis = float.Epsilon)
    {
        _animator.SetTrigger(AnimatorState.Run.ToString());

        ShiftToTarget.Begin(go, targetPos, onFinished, triggerDis, 10f);
    }

    /// <summary>
    /// 动画进入攻击状态.
    /// </summary>
    public void TriggerAtk(EventDelegate.Callback onAtkHit, EventDelegate.Callback onAtkFinish)
    {
        // Any earlier callback that has not fired yet is overwritten here and will never run.
        _onAtkHitEvent = onAtkHit;

        _onAtkFinishEvent = onAtkFinish;

        _animator.SetTrigger(AnimatorState.Atk.ToString());
    }

    /// <summary>
    /// 动画进入受击状态
    /// </summary>
    public void TriggerHit(EventDelegate.Callback onHitFinish)
    {
        _onHitFinishEvent = onHitFinish;

        _animator.SetTrigger(AnimatorState.Hit.ToString());
    }

    /// <summary>
    /// 动画设置死亡状态
    /// </summary>
    /// <param name="dead">If set to <c>true</c> dead.</param>
    public void SetStateDead(bool dead, EventDelegate.Callback onDieFinish = null)
    {
        // A bool, unlike the triggers, stays set until cleared, and calling this without a
        // callback drops any pending die callback.
        _onDieFinishEvent = onDieFinish;

        _animator.SetBool(AnimatorState.Died.ToString(), dead);
    }

    #endregion
}
