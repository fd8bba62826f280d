/*
 * Makes the object drift around its starting position. It picks a random target within xRange by
 * yRange of that position and steps along the direction to it each frame, scaled by speedFactor. A
 * new target is chosen once the object passes the current one or after tickInterval seconds.
 */
using UnityEngine;

public class UIWaving : MonoBehaviour {

    public float xRange = 0.015f;
    public float yRange = 0.02f;
    public float tickInterval = 20;
    public float speedFactor = 0.05f;

    public float scalingMin;
    public float scalingMax;

    private UIWidget _widget;

    private Vector3 _originPos;
    private Vector3 _destDir;
    private Vector3 _destPos;
    private Transform _cachedTrans;
    private float _timeCounter;

    void Awake()
    {
        _originPos = transform.position;
        _widget = GetComponent<UIWidget>();
        _cachedTrans = transform;
    }

	// Use this for initialization
	void Start ()
	{
	    _timeCounter = 0f;
        CreateATarget();
	}

    void CreateATarget()
    {
        float xOffset = Random.Range(-xRange, xRange);
        float yOffset = Random.Range(-yRange, yRange);
        
        _destPos = _originPos + new Vector3(xOffset, yOffset, 0);
        _destDir = (_destPos - transform.position).normalized;
    }

    void Update()
    {
        _timeCounter += Time.deltaTime;
        // A negative dot product means the object has crossed the plane through the target across
        // its travel direction, which means it has overshot.
        if (_timeCounter >= tickInterval || Vector3.Dot((_destPos - _cachedTrans.position), _destDir) < 0)
        {
            _timeCounter = 0f;
            CreateATarget();
        }
        _cachedTrans.Translate(_destDir * Time.deltaTime * speedFactor);
    }
}
