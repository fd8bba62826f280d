/*
 * Turns a held press into callbacks. After delayTime seconds of real time, the long-press callback
 * fires once; the continuous callback then repeats every frame until release or drag start. On
 * release the coroutine stops, and press-up fires only when both the continuous and the press-up
 * callbacks are set. If a long press fired, the click that would follow the release is cancelled.
 */
using System.Collections;
using UnityEngine;

public class UILongPressEventTrigger : MonoBehaviour
{
    public float delayTime = 0.5f;

    public EventDelegate.Callback onLongPressEvent;    //	Long press
    public EventDelegate.Callback onContinuousEvent;    // Continuous trigger event
    public EventDelegate.Callback onPressUpEvent;      //	Press up

    IEnumerator _enumerator;
    bool _eventTriggered = false;

    void OnPress(bool down)
    {
        if (down)
        {
            // Clearing the flag keeps an earlier long press from cancelling this press's click.
            _eventTriggered = false;
            if (_enumerator != null)
            {
                StopCoroutine(_enumerator);
            }
            _enumerator = TriggerEvent();
            StartCoroutine(_enumerator);
        }
        else
        {
            StopCoroutine(_enumerator);
            if (onContinuousEvent != null && onPressUpEvent != null)
            {
                onPressUpEvent();
            }
            if (_eventTriggered)
            {
                // Setting clickNotification to None stops NGUI from sending the click that would
                // follow this release.
                UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
            }
        }
    }

    void OnDragStart()
    {
        if (_enumerator != null)
        {
            StopCoroutine(_enumerator);
        }
    }

    IEnumerator TriggerEvent()
    {
        // realtimeSinceStartup ignores the time scale, so the delay elapses even while the game is
        // paused.
        var triggerTime = this.delayTime + Time.realtimeSinceStartup;

        while (triggerTime > Time.realtimeSinceStartup)
        {
            yield return 0;
        }

        if (onLongPressEvent != null)
        {
            _eventTriggered = true;
            UITipBase.DismissAll();
            onLongPressEvent();
        }

        if (onContinuousEvent != null)
        {
            // Without a long-press callback, starting the continuous calls is what dismisses the
            // tips and marks the press as triggered.
            if (onLongPressEvent == null)
            {
                UITipBase.DismissAll();
                _eventTriggered = true;
            }
            while (true)
            {
                onContinuousEvent();
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
