/*
 * Moves its GameObject each frame toward a followed Transform or a fixed point, optionally facing
 * it, until within triggerDistance. It then disables itself and runs the onFinished callback once.
 * Speed comes from speedCurve over elapsed time when a curve is set; otherwise it changes by
 * acceleration per second, with minSpeed as a floor. Both Begin overloads reuse or add the
 * component and reset its run state, so a move in progress can be retargeted.
 */
using UnityEngine;

public class ShiftToTarget : MonoBehaviour
{
    public float speed;
    public Transform target;
    public Vector3 targetPos;
    public EventDelegate.Callback onFinished;
    public float triggerDistance;

    [HideInInspector]
    public bool lookAtTarget = true;

    private AnimationCurve _speedCurve;

    public AnimationCurve speedCurve
    {
        set { _speedCurve = value; }
    }

    private Transform _cachedTran;
    private bool _followTarget;
    private Vector3 _startPos;

    public float acceleration;
    public float minSpeed;
    private float _tickTime;

    void Start()
    {
        _cachedTran = transform;
        _startPos = _cachedTran.position;
        _tickTime = 0;
    }

    private bool isFinished = false;
    void Update()
    {
        _tickTime += Time.deltaTime;
        Vector3 tarPoint = targetPos;
        if (_followTarget)
            tarPoint = target.position;

        // On arrival a curve's clock is reset. Movement stops from this frame on.
        if (Vector3.Distance(_cachedTran.position, tarPoint) <= triggerDistance && !isFinished)
        {
            if (_speedCurve != null)
                _tickTime = 0;
            isFinished = true;
        }
        if (!isFinished)
        {
            if (lookAtTarget)
            {
                _cachedTran.LookAt(tarPoint);
            }
            if (_speedCurve != null && _speedCurve.length > 0)
            {
                // The curve is sampled at seconds since Begin, replacing speed outright.
                speed = _speedCurve.Evaluate(_tickTime);
            }
            else
            {
                // For example, speed 10, acceleration -5 and a 0.1-second frame give 9.5, never
                // below minSpeed.
                speed += acceleration * Time.deltaTime;
                speed = Mathf.Max(minSpeed, speed);
            }

            // MoveTowards never overshoots, so with the default Epsilon trigger distance the
            // object lands exactly on the target.
            _cachedTran.position = Vector3.MoveTowards(
                _cachedTran.position,
                tarPoint,
                Time.deltaTime * speed);
        }
        else
        {
            if (onFinished != null)
            {
                // State is cleared before the callback runs, so the callback can call Begin again
                // on this object. Without a callback the component stays enabled but idle.
                EventDelegate.Callback callback = onFinished;
                onFinished = null;
                enabled = false;
                isFinished = false;
                callback();
            }
        }

    }

    /// <summary>
    /// Follows the Transform's live position each frame.
    /// </summary>
    public static ShiftToTarget Begin(GameObject go, Transform target, EventDelegate.Callback onFinished = null, float triggerDis = float.Epsilon, float speed = 10)
    {
        var st = go.GetComponent<ShiftToTarget>();
        if (st == null)
            st = go.AddComponent<ShiftToTarget>();
        st.target = target;
        st.speed = speed;
        st.onFinished = onFinished;
        st.triggerDistance = triggerDis;
        st._followTarget = true;
        st.isFinished = false;
        st.enabled = true;
        st._tickTime = 0;
        st.lookAtTarget = true;
        return st;
    }

    /// <summary>
    /// Moves toward a fixed world point captured at the call.
    /// </summary>
    public static ShiftToTarget Begin(GameObject go, Vector3 targetPos, EventDelegate.Callback onFinished = null, float triggerDis = float.Epsilon, float speed = 10)
    {
        var st = NGUITools.AddMissingComponent<ShiftToTarget>(go);
        st.targetPos = targetPos;
        st.speed = speed;
        st.onFinished = onFinished;
        st.triggerDistance = triggerDis;
        st._followTarget = false;
        st.isFinished = false;
        st._tickTime = 0;
        st.lookAtTarget = true;
        st.enabled = true;
        return st;
    }
}
