/*
 * Base for popup tips. A static list tracks every enabled tip so DismissAll can hide them all.
 * Show(true) places the tip near a screen position kept in _pos, constrains it to the screen, and
 * resets the timer. Update then hides it when the timeout runs out or, for LoseFocus, when a touch
 * or NGUI click ends outside the tip, the interaction block and any guide widget. Subclasses hook
 * in through the virtual methods.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using System;

public class UITipBase : MonoBehaviour
{
    /// <summary>
    /// The values are bit flags: LoseFocusTimeOut (3) carries both the LoseFocus (1) and TimeOut
    /// (2) bits, so Update applies both hiding rules.
    /// </summary>
    public enum HideType
    {
        LoseFocus = 1,
        TimeOut = 2,
        LoseFocusTimeOut = 3,
    }

    static List<UITipBase> _tipList = new List<UITipBase>();

    public static void DismissAll()
    {
        // Iterates a copy because Show(false) deactivates the tip, and OnDisable then removes it
        // from _tipList.
        new List<UITipBase>(_tipList).ForEach(delegate(UITipBase tip)
        {
            tip.Show(false);
        });
    }

    Transform _cachedTran;
    Camera _uiCachedCamera;
    int _frameCnt = 0;
    bool _inited;

    /// <summary>
    /// Touches that began while the tip was visible, keyed by finger id, until they move or end.
    /// </summary>
    Dictionary<int, InputEx.TouchEx> _touchDictStationary = new Dictionary<int, InputEx.TouchEx>();
    public float hideTimeOut = 1;
    float _hideTime;
    HideType _hideType = HideType.LoseFocus;

    public HideType hideType
    {
        get { return _hideType; }
        set { _hideType = value; }
    }

    protected Vector3 _pos;
    Vector3[] _boundsCornors;
    public Action<bool> onShowFinished;
    public bool isVisible { get; private set; }

    void OnEnable()
    {
        _tipList.Add(this);
        UICamera.onClick += OnTouchClick;
        UICamera.onPress += OnGoPressed;
    }

    void OnDisable()
    {
        _tipList.Remove(this);
        UICamera.onClick -= OnTouchClick;
        UICamera.onPress -= OnGoPressed;
    }

    void Start()
    {
        Init();
    }

    void Init()
    {
        _cachedTran = transform;
        _uiCachedCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        this._inited = true;
    }

    bool _pressed;
    protected virtual void Update()
    {
        if (isVisible)
        {
            // Counts down in unscaled time, so the timeout keeps running when timeScale is zero.
            if ((_hideType & HideType.TimeOut) != 0)
            {
                _hideTime -= Time.unscaledDeltaTime;
                if (_hideTime < 0)
                    Show(false);
            }
            if ((_hideType & HideType.LoseFocus) != 0)
            {
                for (int i = 0; i < InputEx.exTouchCount; i++)
                {
                    InputEx.TouchEx touch = InputEx.exGetTouch(i);
                    if (touch.phase == TouchPhase.Began)
                    {
                        _touchDictStationary[touch.fingerId] = touch;
                        _pressed = true;
                    }
                    else if (_touchDictStationary.ContainsKey(touch.fingerId) && touch.phase != TouchPhase.Stationary)
                    {
                        switch (touch.phase)
                        {
                            case TouchPhase.Moved:
                                OnTouchMove(ref touch);
                                break;
                            case TouchPhase.Ended:
                                OnTouchClick(UICamera.Raycast(touch.position) ? UICamera.hoveredObject : null);
                                break;
                        }
                        _touchDictStationary.Remove(touch.fingerId);
                        _pressed = false;
                    }
                }
            }
        }
    }

    protected virtual void OnTouchMove(ref InputEx.TouchEx touch)
    {

    }

    protected virtual void OnTouchClick(GameObject go)
    {
        // Also subscribed to UICamera.onClick, so both NGUI clicks and raw touch ends arrive here;
        // nothing hides unless a press was seen since the last Show.
        if ((_hideType & HideType.LoseFocus) != 0)
        {
            if (_pressed)
            {
                if (!go)
                {
                    Show(false);
                }
                else
                {
                    Transform t = go.transform;
                    // Hides only when the hit object is outside this tip and the interaction
                    // block, and is not a widget of the current guide UI.
                    if (!NGUITools.IsChild(_cachedTran, t) && !NGUITools.IsChild(UIManager.Inst.interactionBlock.transform, t))//touch else where
                    {
                        if (!UIManager.currentGuideUI || !UIManager.currentGuideUI.IsGuideWidget(t))//for guide
                            Show(false);
                    }
                }
                _pressed = false;
            }
        }
    }

    void OnGoPressed(GameObject go, bool pressed)
    {
        if (pressed)
            _pressed = true;
    }

    protected void Show(bool show)
    {
        if (show)
        {
            // Toggling the object re-runs OnDisable and OnEnable, which re-registers the tip and
            // its UICamera handlers.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
            Zoom(true);
            LocatePosition();

            this.isVisible = true;
            _hideTime = this.hideTimeOut;
            // Records the show frame, so a hide request in that same frame is ignored by the check
            // below.
            _frameCnt = Time.frameCount;
            _touchDictStationary.Clear();
        }
        else if (_frameCnt != Time.frameCount && isVisible)
        {
            OnPreDismiss();
            Zoom(false);
            this.gameObject.SetActive(false);
            if (onShowFinished != null)
                onShowFinished(false);
            this.isVisible = false;
            // After hiding, the type falls back to LoseFocus, so callers set hideType again before
            // each show.
            hideType = HideType.LoseFocus;
        }
        _pressed = false;
    }

    protected virtual void OnPreDismiss()
    {
    }

    protected virtual void LocatePosition()
    {
        if (!this._inited)
            this.Init();

        if (_uiCachedCamera != null)
        {
            // _pos arrives in screen pixels and becomes a 0-1 viewport point; for example, x 960
            // on a 1920-wide screen gives 0.5, and points off screen clamp to the edge.
            _pos.x = Mathf.Clamp01(_pos.x / Screen.width);
            _pos.y = Mathf.Clamp01(_pos.y / Screen.height);
            _cachedTran.position = _uiCachedCamera.ViewportToWorldPoint(_pos);

            Bounds ab = NGUIMath.CalculateRelativeWidgetBounds(_uiCachedCamera.transform, _cachedTran);
            UIRoot root = transform.GetComponentInParent<UIRoot>();
            Vector2 fullScreenSize = DRAVEVANHelper.GetFullScreenSize(root);
            Rect absRect = new Rect(0f, 0f, fullScreenSize.x, fullScreenSize.y);
            absRect.center = Vector2.zero;
            // ConstrainRect returns the offset that moves the tip's bounds inside a full-screen
            // rect centred on the camera; the matrix turns that offset into the tip's local space.
            Vector3 constraint = NGUIMath.ConstrainRect(ab.min, ab.max, absRect.min, absRect.max);

            _pos = _cachedTran.localPosition;

            if (constraint != Vector3.zero)
            {
                Matrix4x4 m = _uiCachedCamera.transform.localToWorldMatrix * _cachedTran.worldToLocalMatrix;
                _pos += m.MultiplyVector(constraint);
            }

            _pos.x = Mathf.Round(_pos.x);
            _pos.y = Mathf.Round(_pos.y);
            _pos.z = 0;
            _cachedTran.localPosition = _pos;
        }
        else
        {
            Bounds ab = NGUIMath.CalculateRelativeWidgetBounds(_cachedTran.root, _cachedTran);
            UIRoot root = _cachedTran.GetComponentInParent<UIRoot>();

            // Without a UI camera, the bounds are scaled from the root's manual size to pixels,
            // and only _pos is clamped so the right edge and bottom stay on screen.
            float width = (ab.size.x * Screen.width) / root.manualWidth;
            float height = (ab.size.y * Screen.height) / root.manualHeight;

            if (_pos.x + width > Screen.width)
                _pos.x = Screen.width - width;
            if (_pos.y - height < 0)
                _pos.y = height;
        }
    }

    protected virtual void Zoom(bool zoomIn)
    {
        if (zoomIn)
        {
            if (onShowFinished != null)
                onShowFinished(true);
        }
    }
}
