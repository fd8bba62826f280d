/*
 * Moves a progress bar toward a target value at a fixed rate per second. Setting value clamps it
 * to 0–1 and enables the component. Update then steps the real bar until it reaches or passes the
 * target, and disables itself. Reset jumps both values at once, without animation and without
 * clamping.
 */
using UnityEngine;

public class UISmoothProgressBar : MonoBehaviour
{
    public UIProgressBar _realProgressBar;

    [SerializeField]
    private float _value;

    public float _speed = 1f;

    public float value
    {
        get
        {
            return _value;
        }

        set
        {
            _value = Mathf.Clamp01(value);
            enabled = true;
        }
    }

    public float realtimeValue
    {
        get
        {
            return _realProgressBar.value;
        }
        private set
        {
            _realProgressBar.value = value;
        }
    }

    public void Reset(float value)
    {
        realtimeValue = value;
        _value = value;
        enabled = false;
    }

    void Awake()
    {
        enabled = false;
    }

    void Update()
    {
        if (!Mathf.Approximately(realtimeValue, _value))
        {
            var prevValue = realtimeValue;
            // Frames longer than 0.3 s skip the step so that a hitch does not jump the bar; with
            // speed 1, a 0.016 s frame moves it 0.016.
            if (Time.deltaTime < 0.3f)
            {
                realtimeValue += Time.deltaTime * _speed * (_value > realtimeValue ? 1 : -1);
            }

            // If end is reached, stop updating
            if (Mathf.Approximately(realtimeValue, _value))
            {
                enabled = false;
            }
            // If overshooting, just assign
            else if ((realtimeValue > _value) && (prevValue < _value) ||
                (realtimeValue < _value) && (prevValue > _value))
            {
                realtimeValue = _value;
                enabled = false;
            }
        }
    }
}
