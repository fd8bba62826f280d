/*
 * Moves its GameObject from a start point to an end point along animation curves, for resource and
 * item fly effects. A static AddFly attaches or reuses the component, records both points and
 * adapts the curves. The resource variant works in UI space and adds a random sideways bow. The
 * item variant uses world positions and a fixed speed. InitResFlyAction starts after a random
 * delay, while InitItemFlyAction enables a TweenAlpha and starts at once. Update then scales the
 * curves by the start-to-end offset each frame, snaps to the end when the timer reaches interval,
 * and fires the callback with interval.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Assets.Core.Helper;
using Assets.GameLogic.Data;

public class ResFly : MonoBehaviour
{
    #region inspector properties and fields
    /// <summary>
    /// Flight duration in seconds; the Adapt methods recompute it from the distance.
    /// </summary>
    public float interval = 1.0f;

    public AnimationCurve _curveUpX = new AnimationCurve();

    public AnimationCurve _curveY = new AnimationCurve();

    public AnimationCurve _curveDownX = new AnimationCurve();

    public AnimationCurve _itemCurveX = new AnimationCurve();

    public bool ignoreTimeScale = true;

    /// <summary>
    /// Base sideways bow size. It is multiplied in place, so each AdaptResFlyCurves call scales the
    /// previous result.
    /// </summary>
    private float offset = .25f;

    /// <summary>
    /// Fraction used to place the middle X key; it scales with distance like the duration.
    /// </summary>
    public float centerFrameKey = .35f;

    public float boundOffeset = .495f;

    /// <summary>
    /// Upper bound of the random start delay; delayStartTime is the lower bound.
    /// </summary>
    public float delayTime = 1.5f;

    public float delayStartTime = .1f;
    #endregion

    #region private properties and field

    private Vector3 _startPoint;

    public Vector3 endPoint;

    private AnimationCurve _curveX;

    [SerializeField]
    private bool isStarted = false;

    private float _timer;

    public bool isItem;

    public GameObject target;

    public bool fireRestart = false;

    private Transform _cachedTrans = null;

    Action<float> _animationFinish;
    #endregion

    #region test code
    public bool test = false;
    private Vector3 offsetPoint;
    private Vector3 orignalPos;
    #endregion
    /// <summary>
    /// Active UI height; in resource mode, distance divided by it gives the duration.
    /// </summary>
    private float normalizedHight
    {
        get { return UIManager.uiRoot.activeHeight; }
    }
    /// <summary>
    /// Converts both objects' positions into UI coordinates relative to the flying object. It keeps
    /// target so a restart can aim at its current position.
    /// </summary>
    public static ResFly AddFly(GameObject from, GameObject target, Action<float> action = null)
    {
        ResFly rf = from.AddMissingComponent<ResFly>();
        Vector3 startPoint = DRAVEVANHelper.TransformWorldToUI(from, rf.gameObject);
        Vector3 endPoint = DRAVEVANHelper.TransformWorldToUI(target, rf.gameObject);
        rf._startPoint = startPoint;
        rf.endPoint = endPoint;
        rf.target = target;
        rf.AdaptResFlyCurves();
        rf._animationFinish = action;
        return rf;
    }

    /// <summary>
    /// The destination is used as given, with the start at the object's current world position.
    /// </summary>
    public static ResFly AddFly(GameObject from, Vector3 destPosition, Action<float> action = null)
    {
        ResFly rf = from.AddMissingComponent<ResFly>();
        Vector3 startPoint = from.transform.position;
        Vector3 endPoint = destPosition;
        rf._startPoint = startPoint;
        rf.endPoint = endPoint;
        rf.AdaptItemFlyCurves();
        rf._animationFinish = action;
        return rf;
    }

    private void AdaptItemFlyCurves()
    {
        // Dividing by the UI root's world Y scale turns the distance into UI units. Items fly at
        // 800 units per second, so 400 units take 0.5 seconds.
        float distance = Vector3.Distance(_startPoint, endPoint) / UIManager.uiRoot.transform.lossyScale.y;

        interval = distance / 800;
        isItem = true;
        offsetPoint = endPoint - _startPoint;
        Keyframe[] frameX = _itemCurveX.keys;
        Keyframe[] frameY = _curveY.keys;
        // Key 1 of the item X curve and of the Y curve is the arrival key, so both curves need at
        // least two keys.
        frameX[1].time = interval;
        frameY[1].time = interval;
        _itemCurveX.keys = frameX;
        _curveY.keys = frameY;
    }

    private void AdaptResFlyCurves()
    {
        float distance = Vector3.Distance(_startPoint, endPoint) / UIManager.uiRoot.transform.lossyScale.y;

        // A flight as long as the active UI height lasts one second.
        interval = distance / normalizedHight;
        isItem = false;
        offsetPoint = endPoint - _startPoint;
        // The bow scales with the duration, with a floor of 0.05.
        offset = offset * interval;
        offset = Mathf.Max(0.05f, offset);
        float oft = UnityEngine.Random.Range(0, offset);
        // The X curve value is multiplied by offsetPoint.x in Update, so dividing oft by its
        // absolute value gives a sideways shift of oft at the middle key, with a random sign. A
        // zero horizontal offset gives no bow and avoids division by zero.
        float centerpoint = Mathf.Approximately(offsetPoint.x, 0f) ? 0f : (UnityEngine.Random.Range(0, 2) == 0 ?
            oft / Mathf.Abs(offsetPoint.x) : -(oft / Mathf.Abs(offsetPoint.x)));
        // A positive bow uses the up curve; zero or a negative bow uses the down curve.
        if (centerpoint > 0)
            _curveX = _curveUpX;
        else
            _curveX = _curveDownX;
        Keyframe[] frameX = _curveX.keys;
        // The X curve needs three keys. With centerFrameKey 0.35 and an interval of 1, the middle
        // key sits at 0.35 seconds and the last at 1.
        frameX[1].time = centerFrameKey * distance / normalizedHight;
        frameX[1].value = centerpoint;
        frameX[2].time = interval;
        _curveX.keys = frameX;
        Keyframe[] frameY = _curveY.keys;
        frameY[1].time = interval;
        _curveY.keys = frameY;
    }

    /// <summary>
    /// Drops the callback so a destroyed flyer never invokes it.
    /// </summary>
    void OnDestroy()
    {
        if (_animationFinish != null)
        {
            _animationFinish = null;
        }
    }

    void Awake()
    {
        // Records the starting position that ReStart returns to.
        orignalPos = transform.position;
        _cachedTrans = transform;
    }

    /// <summary>
    /// 特效做完延迟飞行
    /// </summary>
    public void InitResFlyAction()
    {
        // A random delay, between 0.1 and 1.5 seconds by default, staggers several flyers started
        // together.
        float delayTime = UnityEngine.Random.Range(delayStartTime, this.delayTime);
        StartCoroutine(DelayFly(delayTime, () => { this.StartFly(); }));
    }

    private IEnumerator DelayFly(float time, Action action)
    {
        yield return new WaitForSeconds(time);
        action();
    }

    /// <summary>
    /// 特效物品动作
    /// </summary>
    public void InitItemFlyAction()
    {

        // Requires a TweenAlpha on the same object.
        gameObject.GetComponent<TweenAlpha>().enabled = true;
        StartFly();
    }

    /// <summary>
    /// Returns to the recorded position, aims at the target's current world position, then
    /// re-adapts the curves and relaunches in the same mode.
    /// </summary>
    private void ReStart()
    {
        endPoint = target.transform.position;
        _startPoint = orignalPos;
        _cachedTrans.position = orignalPos;
        Awake();
        if (isItem)
        {
            AdaptItemFlyCurves();
            InitItemFlyAction();
        }
        else
        {
            AdaptResFlyCurves();
            InitResFlyAction();
        }
    }

    /// <summary>
    /// The callback receives the duration once and is then cleared. Outside test mode, a ResFlyItem
    /// must be on the object; its ClearItem hides it.
    /// </summary>
    private void FlyFinish()
    {
        if (_animationFinish != null)
        {
            _animationFinish(interval);
            _animationFinish = null;
        }
        //如果是testcode
        if (!test)
        {
            GetComponent<ResFlyItem>().ClearItem();
        }
    }

    public void StartFly()
    {
        // Resetting the timer restarts curve evaluation from time zero.
        isStarted = true;
        _timer = 0;
    }

    void Update()
    {
        if (isStarted)
        {
            // On arrival the object snaps exactly to endPoint, since the last evaluated frame can
            // stop short of it.
            if (_timer >= interval)
            {
                isStarted = false;
                _timer = 0;
                _cachedTrans.position = endPoint;
                FlyFinish();
                return;
            }
            // X and Y are replaced by curve-scaled offsets and then added to _startPoint.
            Vector3 pos = _cachedTrans.transform.position;
            if (isItem)
                pos.x = offsetPoint.x * _itemCurveX.Evaluate(_timer);
            else
                pos.x = offsetPoint.x * _curveX.Evaluate(_timer);
            pos.y = offsetPoint.y * _curveY.Evaluate(_timer);
            Vector3 position = _startPoint + pos;
            _cachedTrans.position = position;
            // The timer advances after positioning, so the first frame places the object at curve
            // time zero.
            _timer += Time.deltaTime;
        }
        // Checked every frame, even while not flying, so setting the flag replays the flight.
        if (fireRestart)
        {
            ReStart();
            fireRestart = false;
        }
    }

    void OnClick()
    {

    }
}
