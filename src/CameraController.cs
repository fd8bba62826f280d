/*
 * Moves the camera in one of two ways: a timed glide to a target, or dragging with one finger.
 * While a glide is under way, Update ignores touches. When the glide ends, the arrival callback
 * runs once.
 */
using System;
using UnityEngine;

/// <summary>
/// 大地图/营地的摄像机：手指拖动，或移动到某个位置
/// </summary>
public class CameraController : MonoBehaviour
{
    public bool canMoveVertically;
    public float travelTime = 0.5f;
    // 每个屏幕像素对应的世界距离
    public float dragSpeed = 0.01f;

    private Vector3 _travelFrom;
    private Vector3 _travelTo;
    private float _travelElapsed;
    private Action _onArrived;
    private Vector2 _lastTouchPos;

    public bool CameraTravelling { get; private set; }

    /// <summary>
    /// Only x follows the target unless moveVertically or canMoveVertically is set. A new travel
    /// replaces the one under way.
    /// </summary>
    public void TravelTo(Vector3 target, Action onArrived = null, bool moveVertically = false)
    {
        _travelFrom = transform.position;
        // The z position is always kept. y is kept unless vertical movement is allowed by either
        // flag.
        _travelTo = new Vector3(target.x, moveVertically || canMoveVertically ? target.y : _travelFrom.y, _travelFrom.z);
        _travelElapsed = 0;
        _onArrived = onArrived;
        CameraTravelling = true;
    }

    void Update()
    {
        if (CameraTravelling)
        {
            _travelElapsed += Time.deltaTime;
            // If travelTime is 0 or less, the camera jumps straight to the target. For example,
            // with travelTime 0.5 and 0.25 seconds elapsed, t is 0.5, so the camera is halfway
            // there.
            float t = travelTime > 0 ? Mathf.Clamp01(_travelElapsed / travelTime) : 1f;
            transform.position = Vector3.Lerp(_travelFrom, _travelTo, t);
            if (t >= 1)
            {
                CameraTravelling = false;
                var onArrived = _onArrived;
                // The callback is cleared before it runs, so it can start a new glide safely.
                _onArrived = null;
                if (onArrived != null)
                {
                    onArrived();
                }
            }
            return;
        }

        if (InputEx.exTouchCount != 1)
        {
            return;
        }
        var touch = InputEx.exGetTouch(0);
        if (touch.phase == TouchPhase.Moved)
        {
            // If the finger moves 100 pixels right with dragSpeed 0.01, delta.x is 1. The camera
            // then moves 1 unit left, so the scene follows the finger.
            Vector2 delta = (touch.position - _lastTouchPos) * dragSpeed;
            transform.position -= new Vector3(delta.x, canMoveVertically ? delta.y : 0, 0);
        }
        // The position is stored at every phase, including Began, so the first Moved delta is
        // measured from where the touch started.
        _lastTouchPos = touch.position;
    }
}
