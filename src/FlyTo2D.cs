/*
 * Moves its GameObject in the XY plane from a start point to endPoint over interval seconds,
 * sampling two animation curves each frame. X follows a three-key curve and Y follows a two-key
 * curve with flat tangents. Awake already runs inside AddComponent, so StartFly sets start, end
 * and interval afterwards, and Start rebuilds the curves from those values before the first
 * Update. Setting fireRestart replays the flight from the start point.
 */
using UnityEngine;

public class FlyTo2D : MonoBehaviour
{
    public static FlyTo2D StartFly(GameObject obj, Vector3 target, float interval) 
    {
        FlyTo2D tPlayer = obj.AddComponent<FlyTo2D>();
        tPlayer._startPoint = obj.transform.position;
        tPlayer.endPoint = target;
        tPlayer.interval = interval;
        return tPlayer;
    }

    Vector3 _startPoint;
    public Vector3 endPoint;
    public float interval = 1.0f;

    public AnimationCurve _curveX;
    public AnimationCurve _curveY;

    [SerializeField]
    bool isStarted;
    Transform _cachedTrans;
    float _timer;

    public bool fireRestart;

    AnimationCurve CreateCurveX()
    {
        AnimationCurve aCurve = new AnimationCurve();
        aCurve.AddKey(new Keyframe(0.0f, _startPoint.x, 0, 1.0f));
        aCurve.AddKey(new Keyframe(interval, endPoint.x, 1.0f, 0));
        // The middle key puts X 70% of the way along at 70% of the time, with tangent 4 on both
        // sides; start 0, end 10 and interval 1 give the key (0.7, 7).
        aCurve.AddKey(new Keyframe(interval * 0.7f, _startPoint.x + (endPoint.x - _startPoint.x) * .7f, 4.0f, 4.0f));
        return aCurve;
    }

    AnimationCurve CreateCurveY()
    {
        AnimationCurve aCurve = new AnimationCurve();
        aCurve.AddKey(new Keyframe(0.0f, _startPoint.y, 0, 0));
        aCurve.AddKey(new Keyframe(interval, endPoint.y, 0, 0));
        return aCurve;
    }

	void Awake () {
        _cachedTrans = transform;
        // This start point is captured during AddComponent, and StartFly overwrites it right
        // afterwards.
        _startPoint = _cachedTrans.position;
        _curveX = CreateCurveX();
        _curveY = CreateCurveY();  
    }	

    void ReStart()
    {
        _curveX = CreateCurveX();
        _curveY = CreateCurveY();
        _cachedTrans.position = _startPoint;
        isStarted = true;
        _timer = 0.0f;
    }
    void Start()
    {
        _curveX = CreateCurveX();
        _curveY = CreateCurveY();
        isStarted = true;
        _timer = 0.0f;
    }

    void Update()
    {
        if (isStarted)
        {
            // Time advances after each sample, so the object stays at the last sample taken before
            // interval and is not snapped to endPoint.
            if(_timer >= interval)
            {
                isStarted = false;
                _timer = 0.0f;
            }
            else
            {
                // Z is kept from the current position, and only X and Y come from the curves.
                Vector3 target = _cachedTrans.transform.position;
                target.x = _curveX.Evaluate(_timer);
                target.y = _curveY.Evaluate(_timer);
                _cachedTrans.position = target;
                _timer += Time.deltaTime;
            }
        }
        if(fireRestart)
        {
            ReStart();
            this.fireRestart = false;
        }
    }

}
