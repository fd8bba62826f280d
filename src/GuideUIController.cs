/*
 * Draws a tutorial overlay on top of a target object. ShowGuide turns a GuideData record into
 * flags, shows the overlay, forwards clicks and drags on the hit widget to the target, and places
 * the widgets. Each frame, Update checks the guide condition, recomputes the target's rectangle in
 * widgets-root space, and moves the hit widget, finger, dialog and directing bar onto it. Show
 * toggles the overlay and reparents the widgets root under UIManager while it is visible. A normal
 * hide records the guide flag and runs the finish callback once. An interrupted hide may finish
 * the guide instead.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Helper;
using System;


public class GuideUIController : MonoBehaviour
{
    public UITexture _bgTexture;
    public Transform _widgetsRoot;
    public Transform _fingerRoot;
    public UIWidget _targetWidget;
    public GameObject _targetHalo;
    public Transform _dialogRoot;
    public GameObject _dialogBeautyRoot;
    public UI2DSprite _dialogBeauty;
    public GameObject _textRoot;
    public UILabel _textLabel;
    public UIWidget _directingBar;
    public TweenPosition _directingTw;

    public bool isShowing { get { return gameObject.activeSelf; } }
    public GuideData guidingData { get; set; }

    /// <summary>
    /// This ID is passed to the guide system by CheckGuideCondition and Show.
    /// </summary>
    int _currentGuideID;

    /// <summary>
    /// This is set after the first fullscreen fit of the background and is never reset here, so the
    /// fit happens once per instance.
    /// </summary>
    bool _fullScreenSet;

    Camera _uiCamera;

    /// <summary>
    /// Show clears this callback before calling it, so it runs at most once per hide.
    /// </summary>
    Action _onShowFinished;
    /// <summary>
    /// The widgets root is cached because _widgetsRoot is reparented under UIManager while shown,
    /// yet this class still toggles and destroys it.
    /// </summary>
    GameObject _widgetsRootGameObject;
    public GameObject _targetGo;
    Camera _goCamera;
    GameObject _directingGo;
    Camera _directingGoCam;
    /// <summary>
    /// These bounds are in world space on the UI camera's plane; _targetPos and _targetSize below
    /// are the same rectangle in _widgetsRoot local space.
    /// </summary>
    Bounds _targetWorldBounds;
    Vector3 _targetPos;
    Vector3 _targetSize;
    bool _showSlide;
    bool _showHalo;
    bool _showFinger;
    bool _showBeauty;
    bool _showText;
    bool _showDialog;

    bool _beautyAtLeft;
    public Vector2 _dialogOffset;

    // 未知
    bool _interactFreely;
    // 指定区域可点击其他全部不可点击
    bool _interactWithTargetOnly;
    // 任意地方点击继续
    bool _continueWhenClickingAnywhere;

    bool _blockAllInteraction;
    bool _finishGuideIfInterrupted;
    /// <summary>
    /// This corner buffer is reused every frame so no array is allocated per call.
    /// </summary>
    readonly Vector3[] _goCorners = new Vector3[8];

    // for go in object-hierarchy-not-ui
    public void ShowGuide(GuideData guideData, GameObject targetGo,
        Action onShowFinished = null, GameObject directingGo = null)
    {
        _currentGuideID = guideData.guideID;
        this.guidingData = guideData;
        _targetGo = targetGo;
        _onShowFinished = onShowFinished;
        _directingGo = directingGo;

        if (!_uiCamera)
        {
            _uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }

        if (!_widgetsRootGameObject)
        {
            _widgetsRootGameObject = _widgetsRoot.gameObject;
        }

        _goCamera = NGUITools.FindCameraForLayer(targetGo.layer);
        if (_directingGo)
        {
            _directingGoCam = NGUITools.FindCameraForLayer(_directingGo.layer);
        }

        // The slide bar needs a directing object, so it stays hidden when none is passed, even if
        // the data asks for it.
        _showSlide = guidingData.showSlide == 1 && _directingGo;
        _showHalo = guidingData.showHalo == 1;
        _showFinger = guidingData.showFinger == 1;
        _showBeauty = guidingData.showBeauty == 1;
        _showText = guidingData.showText == 1;
        _showDialog = _showBeauty || _showText;

        // A side of 0 puts the beauty on the left; any other value mirrors the dialog.
        _beautyAtLeft = guidingData.side == 0 ? true : false;
        _dialogOffset = new Vector2(guidingData.dialogOffsetX, guidingData.dialogOffsetY);

        // modalOption 0 allows free interaction, 1 makes only the target clickable, and 2
        // continues on any click; any other value leaves all three flags false.
        _interactFreely = guidingData.modalOption == 0 ? true : false;
        _interactWithTargetOnly = guidingData.modalOption == 1 ? true : false;
        _continueWhenClickingAnywhere = guidingData.modalOption == 2 ? true : false;
        // blockAll is ignored in free mode, so blocking applies only in the modal modes.
        _blockAllInteraction = _interactFreely ? false : (guidingData.blockAll == 1 ? true : false);
        _finishGuideIfInterrupted = guidingData.finishIfInterrupted == 1;

        // Show runs first so objects are active and depths are set before the handlers are wired
        // and the widgets are placed. Update is then called directly, so placement happens in this
        // frame, and a failed condition cancels the guide at once.
        Show(true);
        Logic();
        // 设置UI目标位置及大小
        Update();
    }

    public void Dismiss()
    {
        // This is a normal hide: the guide flag is updated and the finish callback runs.
        Show(false);
    }

    public void Cancel()
    {
        // This is an interrupted hide: the flag is not updated, and the guide is finished only
        // when finishIfInterrupted is 1.
        Show(false, false);
    }

    void Logic()
    {
        // Target-only mode clears the background click handler. Click-anywhere mode makes a
        // background click end the guide normally. Free mode leaves the handler as it was.
        if (_interactWithTargetOnly || _continueWhenClickingAnywhere)
        {
            UIEventListener bgCtrl = UIEventListener.Get(_bgTexture.cachedGameObject);
            if (_interactWithTargetOnly)
            {
                bgCtrl.onClick = null;
            }
            else if (_continueWhenClickingAnywhere)
            {
                bgCtrl.onClick = go => Show(false);
            }
        }

        // These locals fix the target and slide flag that the handlers see when they are wired;
        // each ShowGuide call wires them again.
        GameObject targetGo = _targetGo;
        bool showSlide = _showSlide;

        UIEventListener targetCtrl = UIEventListener.Get(_targetWidget.cachedGameObject);
        targetCtrl.onClick = go =>
        {
            if (!showSlide)
            {
                // The callback is saved first because Show with triggerAction false clears it
                // without calling it. Order here: hide, forward OnClick to the target, then run
                // the saved callback.
                Action OnShowFinished = _onShowFinished;
                Show(false, true, false);
                targetGo.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

                // 点击完后会隐藏，所以放在最后执行会被还原为Normal,_onShowFinished被置空，
                if (OnShowFinished != null)
                {
                    OnShowFinished();
                }
            }
            
            else
            {
                // In slide mode a tap does not end the guide; it is only forwarded to the target.
                targetGo.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
        };

        targetCtrl.onDragStart = go =>
            {
                // During a slide drag the widgets are hidden, then restored on drag end, which
                // also restarts the bar tween.
                if (showSlide)
                {
                    ShowWidgets(false);
                }
                targetGo.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
            };
        // The drag delta is passed to the target as the message argument.
        targetCtrl.onDrag = (go, delta) => targetGo.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        targetCtrl.onDragEnd = go =>
            {
                if (showSlide)
                {
                    ShowWidgets(true);
                }
                targetGo.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
            };
    }

    void Update()
    {
        // When the condition fails or the target is inactive, the widgets keep their last
        // placement.
        if (CheckGuideCondition())
        {
            CalculateTargetArea();
            SetWidgetsTransforms();
        }

    }

    void CalculateTargetArea()
    {
        // A target on the guide's layer is an NGUI widget, so its bounds come straight from its
        // widgets in world space.
        if (_targetGo.layer == gameObject.layer)
        {
            _targetWorldBounds = NGUIMath.CalculateAbsoluteWidgetBounds(_targetGo.transform);
        }
        else
        {
            BoxCollider coll = _targetGo.GetComponentInChildren<BoxCollider>();

            Vector3 tCenter = coll.center;
            // 0.65 of the size is used instead of the half-size 0.5, so the box is 30% larger than
            // the collider on each axis; for a size of 2 the extent is 1.3 and the box spans 2.6.
            Vector3 tExtent = coll.size * 0.65f;

            // These are the eight corners of the enlarged box in the collider's local space.
            _goCorners[0] = tCenter - tExtent;
            _goCorners[1] = new Vector3(tCenter.x + tExtent.x, tCenter.y - tExtent.y, tCenter.z - tExtent.z);
            _goCorners[2] = new Vector3(tCenter.x + tExtent.x, tCenter.y - tExtent.y, tCenter.z + tExtent.z);
            _goCorners[3] = new Vector3(tCenter.x - tExtent.x, tCenter.y - tExtent.y, tCenter.z + tExtent.z);
            _goCorners[4] = new Vector3(tCenter.x - tExtent.x, tCenter.y + tExtent.y, tCenter.z + tExtent.z);
            _goCorners[5] = new Vector3(tCenter.x - tExtent.x, tCenter.y + tExtent.y, tCenter.z - tExtent.z);
            _goCorners[6] = new Vector3(tCenter.x + tExtent.x, tCenter.y + tExtent.y, tCenter.z - tExtent.z);
            _goCorners[7] = tCenter + tExtent;

            Transform goParentTransform = coll.transform;
            for (int i = 0; i < _goCorners.Length; i++)
            {
                // Each corner goes from collider space to world, through the target camera's
                // viewport, into UI world space, with z flattened, so the bounds form a rectangle
                // on the UI plane.
                TransformWorldToUi(ref _goCorners[i], goParentTransform);
            }

            // The bounds start as a zero-size box on the first corner; a default Bounds would also
            // enclose the origin.
            _targetWorldBounds = new Bounds(_goCorners[0], Vector3.zero);
            for (int i = 1; i < _goCorners.Length; i++)
            {
                _targetWorldBounds.Encapsulate(_goCorners[i]);
            }
        }

        // Both center and size are converted into _widgetsRoot local units, which the widgets
        // below are positioned in.
        _targetPos = _widgetsRoot.InverseTransformPoint(_targetWorldBounds.center);
        _targetSize = _widgetsRoot.InverseTransformVector(_targetWorldBounds.size);
    }

    void TransformWorldToUi(ref Vector3 pos, Transform parent)
    {
        // parent 是panel，可能会出现parexent.worldToLocal()时出现不同面板的问题会导致异常显示，不过暂时还没出现bug
        pos = _uiCamera.ViewportToWorldPoint(_goCamera.WorldToViewportPoint(parent.localToWorldMatrix.MultiplyPoint3x4(pos)));
        // Flattening z keeps every corner on the UI plane, so the bounds have no depth.
        pos.z = 0f;
    }

    void SetWidgetsTransforms()
    {
        // The background is fitted to the screen only once, on the first frame it is active.
        if (_bgTexture.cachedGameObject.activeSelf && !_fullScreenSet)
        {
            DRAVEVANHelper.SetWidgetFullScreen(_bgTexture, false, UIFullScreenWidget.FullScreenWidgetScalingMode.Fill);
            _fullScreenSet = true;
        }

        _targetWidget.cachedTransform.localPosition = _targetPos;
        // The hit widget is sized to the projected rectangle, so its clickable area covers the
        // target.
        _targetWidget.width = Mathf.RoundToInt(_targetSize.x);
        _targetWidget.height = Mathf.RoundToInt(_targetSize.y);

        if (_showFinger)
        {
            _fingerRoot.localPosition = _targetPos;
        }
        if (_showDialog)
        {
            // The dialog offset from the guide data is added in widgets-root local units.
            _dialogRoot.localPosition = _targetPos + (Vector3)_dialogOffset;
        }

        SetDirectingBar();
    }

    void SetDirectingBar()
    {
        if (_showSlide)
        {
            Transform barTran = _directingBar.cachedTransform;

            // The bar starts at the target. The directing object is mapped through its own
            // camera's viewport into UI world space, then into the bar parent's space.
            barTran.localPosition = _targetPos;
            Vector3 pos = _directingGoCam.WorldToViewportPoint(_directingGo.transform.position);
            pos = _uiCamera.ViewportToWorldPoint(pos);
            pos.z = 0f;
            pos = barTran.parent.InverseTransformPoint(pos);

            // Only x and y are measured. For example, a target at (0,0) and a directing point at
            // (30,40) give a width of 50, a tween end of (50,0), and a rotation of about 53.13
            // degrees from the x axis.
            float dist = Vector2.Distance(barTran.localPosition, pos);
            _directingBar.width = Mathf.RoundToInt(dist);
            _directingTw.to = new Vector3(dist, 0f);

            barTran.localRotation = Quaternion.FromToRotation(Vector3.right, pos - barTran.localPosition);
        }
    }

    bool CheckGuideCondition()
    {
        // 因ui不直观，特意在此进行监听并Cancel
        if (_targetGo == null || !GameLayer.GuideSystem.ConditionSatisfied(_currentGuideID))
        {
            // A destroyed target compares equal to null in Unity, so losing the target also
            // cancels the guide as interrupted.
            Cancel();
            return false;
        }

        // The widgets root follows the target's active state, so the overlay hides while the
        // target is hidden, and placement is skipped then.
        if (_targetGo.activeInHierarchy != _widgetsRootGameObject.activeSelf)
        {
            _widgetsRootGameObject.SetActive(_targetGo.activeInHierarchy);
        }

        return _widgetsRootGameObject.activeSelf;
    }

    void Show(bool show, bool normally = true, bool triggerAction = true)
    {
        // Nothing happens when the overlay is already in the requested state, so repeated Dismiss
        // or Cancel calls do not update flags twice.
        if (show != isShowing)
        {
            ShowWidgets(show);
            _widgetsRootGameObject.SetActive(show);
            gameObject.SetActive(show);
            if (show)
            {
                CalculateWidgetsDepth();
                // Depth is computed before the widgets root is reparented under UIManager; it is
                // moved back under this object when hidden.
                _widgetsRoot.parent = UIManager.Inst.transform;
            }
            else
            {
                _widgetsRoot.parent = transform;
                if (normally)
                {
                    GameLayer.GuideSystem.UpdateGuideFlag(_currentGuideID);
                    if (_onShowFinished != null)
                    {
                        // The callback is cleared before it is invoked, so a callback that starts
                        // a new guide does not lose its own new callback.
                        Action action = _onShowFinished;
                        _onShowFinished = null;
                        if (triggerAction)
                        {
                            action();
                        }
                    }
                }
                else if (_finishGuideIfInterrupted)
                {
                    GameLayer.GuideSystem.FinishGuiding(_currentGuideID);
                }
            }
        }
    }

    void ShowWidgets(bool show)
    {
        if (show)
        {
            // The background is shown only in the modal modes, where it carries the click-anywhere
            // handler.
            _bgTexture.cachedGameObject.SetActive(!_interactFreely);

            _targetHalo.SetActive(_showHalo);
            _fingerRoot.gameObject.SetActive(_showFinger);
            _directingBar.cachedGameObject.SetActive(_showSlide);
            if (_showSlide)
            {
                // The bar tween restarts each time the bar is shown, including after every slide
                // drag.
                _directingTw.ResetToBeginning();
            }

            _dialogRoot.gameObject.SetActive(_showDialog);
            if (_showDialog)
            {
                _dialogBeautyRoot.SetActive(_showBeauty);
                _textRoot.SetActive(_showText);

                // The rotation is reset first, then the dialog is flipped 180 degrees about Y when
                // the beauty is on the right. The label gets its own 180-degree turn in that case
                // too.
                _dialogRoot.localRotation = Quaternion.identity;

                if (_showBeauty)
                {
                    _dialogBeauty.sprite2D = ResourceMgr.Load<Sprite>("Images/GuideBeauty/" + guidingData.beauty);
                    if (!_beautyAtLeft)
                    {
                        _dialogRoot.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                    }
                }

                if (_showText)
                {
                    const int dialogTextWidth = 210;
                    const float textPosX = 179f;
                    const float textPosXMore = 152f;

                    _textLabel.text = Localization.Get(guidingData.text);
                    _textLabel.cachedTransform.localRotation = Quaternion.identity;

                    // Without a beauty the label widens from 210 to 246 and moves from x 179 to
                    // 141.
                    int textWidth = dialogTextWidth;
                    float textPos = textPosX;
                    float textPosMore = textPosXMore;
                    if (_showBeauty)
                    {
                        if (!_beautyAtLeft)
                        {
                            _textLabel.cachedTransform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                        }
                    }
                    else
                    {
                        textWidth += 36;
                        textPos -= 38f;
                        textPosMore -= 9f;
                    }

                    _textLabel.width = textWidth;
                    // 该语句使得printedSize得到更新(具体可看UILabelEX.Draw()方法)
                    _textLabel.UpdateNGUIText();

                    Vector3 textPos3 = _textLabel.cachedTransform.localPosition;
                    textPos3.x = textPos;
                    _textLabel.cachedTransform.localPosition = textPos3;

                    // A label whose printed height is no more than the font size plus line spacing
                    // counts as one line and is centered. For example, with font size 20 and
                    // spacing 4, a height of 20 centers and 44 left-aligns.
                    bool hasLessLines = (int)_textLabel.printedSize.y <= _textLabel.fontSize + (int)_textLabel.floatSpacingY;
                    NGUIText.Alignment alignment = hasLessLines ?
                        NGUIText.Alignment.Center : NGUIText.Alignment.Left;
                    _textLabel.alignment = alignment;
                }

                // The table is repositioned after its children are toggled, so only the visible
                // parts are laid out.
                _dialogRoot.GetComponent<UITable>().Reposition();
            }
        }
        else
        {
            // The background is not touched here; Show deactivates the whole object instead.
            _targetHalo.SetActive(false);
            _fingerRoot.gameObject.SetActive(false);
            _directingBar.cachedGameObject.SetActive(false);
            _dialogRoot.gameObject.SetActive(false);
        }
    }

    void CalculateWidgetsDepth()
    {
        // GuideUIController的根面板是UIRoot，如果两个节点下没有UIRoot时会向上寻找至最上层(即不为UIRoot的最高级)
        Transform rootPanel = null;
        // The panel tree to outrank is chosen here: blocking mode uses the guide's own root, a UI
        // target uses its own root, and otherwise the HUD root is used when active.
        if (_blockAllInteraction)
        {
            rootPanel = GetRootPanel(transform);
        }
        else if (_targetGo.layer == gameObject.layer)
        {
            rootPanel = GetRootPanel(_targetGo.transform);
        }
        else
        {
            // 在物体身上
            rootPanel = GetRootPanel(UIManager.HUDRoot.activeInHierarchy ? UIManager.HUDRoot.transform : transform);
        }

        UIPanel widgetsPanel = _widgetsRoot.GetComponent<UIPanel>();
        // The widgets panel gets one more than the highest other panel depth; depths 0, 5 and 12
        // give 13, and no other panels give -99.
        int depth = -100;
        UIPanel[] panels = rootPanel.GetComponentsInChildren<UIPanel>();
        foreach (UIPanel panel in panels)
        {
            if (panel != widgetsPanel && panel.depth > depth)
            {
                depth = panel.depth;
            }
        }

        widgetsPanel.depth = depth + 1;
    }

    Transform GetRootPanel(Transform target)
    {
        // The loop climbs until there is no parent or the parent has a UIRoot, so it returns the
        // highest transform just below a UIRoot, or the top of the hierarchy.
        for (Transform parent = target.parent; parent != null &&
			!parent.GetComponent<UIRoot>(); parent = target.parent)
        {
            target = parent;
        }

        return target;
    }

    public bool IsGuideWidget(Transform tran)
    {
        // The widgets root is checked separately because while shown it sits under UIManager
        // instead of under this object.
        return NGUITools.IsChild(UIManager.Inst.guideUIRoot.transform, tran) ||
            NGUITools.IsChild(_widgetsRoot, tran);
    }

    void OnDestroy()
    {
        // The widgets root may be parented under UIManager, so it would not be destroyed along
        // with this object.
        Destroy(_widgetsRootGameObject);
    }
}
