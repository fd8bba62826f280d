/*
 * Loads NGUI prefabs from resource paths under a fixed set of layer roots and tracks which of them
 * are showing. It is a scene singleton: Awake registers the first instance in Inst, and the static
 * API reads its root objects through Inst. Popup boxes and front message boxes each have a
 * path-keyed cache of instances, a current box, and a stack of boxes to restore when the current
 * one is toggled off. A full-screen UI replaces all cached boxes. Tips, the confirm box, the lock
 * screen, loading, drama, guide and bubble UIs are single instances loaded on first use through
 * LoadUIPrefab. Each frame, Update enables a root's UIPanel only while that root has an active
 * child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CProto;
using Assets.Core.Helper;
using static GameLayer;
using Assets.GameLogic.Data;

/// <summary>
/// 动态加载UI，并管理UI的状态
/// </summary>
public class UIManager : MonoBehaviour
{
    // Cast to a guide id: MercenaryInfo is 0, which cancels whichever guide is showing.
    public enum State
    {
        MercenaryInfo,
    }

    /// <summary>
    /// Inspector value exposed through the static useIPV6Net; the static getter dereferences Inst,
    /// so it can only be read after Awake has run.
    /// </summary>
    public bool _useIPV6Net;

    public static bool useIPV6Net { get { return Inst._useIPV6Net; } }

    /// <summary>
    /// Set by the first Awake only; later instances never replace it, and OnDestroy clears it only
    /// for the registered instance.
    /// </summary>
    public static UIManager Inst { get; private set; }

    /// <summary>
    /// Uses Unity's bool conversion, so a destroyed manager counts as absent and yields null
    /// instead of throwing.
    /// </summary>
    public static UIRoot uiRoot { get { return Inst ? Inst.GetComponent<UIRoot>() : null; } }

    public bool _showFirstBattle = true; //是否是第一次战斗
    public bool _showGuide = true;  //是否开启引导,GM专用开关

    /// <summary>
    /// Like useIPV6Net, this reads through Inst without a check.
    /// </summary>
    public static bool showFirstBattle { get { return Inst._showFirstBattle; } }

    /// <summary>
    /// Layer roots assigned in the inspector; Update and Prepare both act on hud, full-screen,
    /// popup, front, tip, drama, loading, guide and warning roots, while the fly, sprite-fly and
    /// rolling-message roots are handled by neither.
    /// </summary>
    public GameObject dramaUIRoot;
    public GameObject flyRoot;
    public GameObject frontUIRoot;
    public GameObject fullScreenUIRoot;
    public GameObject guideUIRoot;
    public GameObject hudRoot;
    public GameObject interactionBlock;
    public GameObject loadingUIRoot;
    public GameObject popupUIRoot;
    public GameObject spriteFlyRoot;
    public GameObject tipRoot;
    public GameObject warningUIRoot;
    public GameObject rollingMsgRoot;

    public static GameObject HUDRoot { get { return Inst ? Inst.hudRoot : null; } }

    public static bool showBlackBG = true;

    /// <summary>
    /// Popup boxes that were current when another popup opened and had keepInStack set; they are
    /// popped and reshown one at a time as boxes above them are toggled off.
    /// </summary>
    private static readonly Stack<UIBoxBase> _popupUIStack = new Stack<UIBoxBase>();
    /// <summary>
    /// Cache keyed by the prefab path passed to TogglePopupUI, so each path is instantiated once
    /// until Prepare or RemoveAllWidgets clears it.
    /// </summary>
    private static readonly Dictionary<string, UIBoxBase> _popupUIDict = new Dictionary<string, UIBoxBase>();
    /// <summary>
    /// Set to the box being shown and to null whenever any popup is hidden through ShowPopupUI.
    /// </summary>
    public static UIBoxBase currentPopupUI { get; private set; }

    /// <summary>
    /// Front-layer counterparts of the popup stack and cache, managed by ToggleFrontUI.
    /// </summary>
    private static readonly Stack<UIBoxBase> _frontUIBoxStack = new Stack<UIBoxBase>();
    private static readonly Dictionary<string, UIBoxBase> _frontMsgBoxDict = new Dictionary<string, UIBoxBase>();

    private static UIBoxBase _currentFrontMsgBox;

    /// <summary>
    /// Only one full-screen UI exists at a time; ShowFullScreenUI destroys the previous one through
    /// RemoveAllWidgets.
    /// </summary>
    private static GameObject _currentFullScreenUI;

    public static GuideUIController currentGuideUI { get; private set; }

    /// <summary>
    /// Loaded once under warningUIRoot and shared by every ShowConfirmBox caller.
    /// </summary>
    private static UIBoxBase _confirmBox;

    private static UITipBase _textTip;
    public static UITipBase textTip
    {
        get
        {
            // Unity's bool conversion also treats a destroyed tip as missing, so a fresh one is
            // loaded. ShowTextTip fills the same field, so either path creates the single
            // instance.
            if (!_textTip)
            {
                _textTip = LoadUIPrefab<UITextTip>(Inst.tipRoot, "UIPrefabs/TipUI/UITextTip");
            }
            return _textTip;
        }
    }

    private static UITipItem _itemTip;
    public static UITipItem itemTip
    {
        get
        {
            // Shares its field with ShowItemTip, so only one item tip instance exists.
            if (!_itemTip)
            {
                _itemTip = LoadUIPrefab<UITipItem>(Inst.tipRoot, "UIPrefabs/TipUI/UITipItem");
            }
            return _itemTip;
        }
    }

    private static RewardInfoTip _rewardTip;
    public static RewardInfoTip rewardTip
    {
        get
        {
            // ShowRewardTip goes through this getter to load the tip on demand.
            if (!_rewardTip)
            {
                _rewardTip = LoadUIPrefab<RewardInfoTip>(Inst.tipRoot, "UIPrefabs/TipUI/BattleZoneRewardInfoUI");
            }
            return _rewardTip;
        }
    }

    /// <summary>
    /// Further single instances; each is loaded by its own Show method on first use.
    /// </summary>
    private static SpellInfoTip _spellTip;

    private static UITextTip _pvpSeasonRewardTip;

    private static LoadingController _loadingUI;

    private static GameObject _netWaitingUI;

    private static DramaUIController _dramaUI;

    private static HUDText _bubbleWidget;

    private static BoughtMentionUI _boughtMentionUI;

    private static LockScreenRequest _lockRequest;       //显示内购时使用的登陆界面

    /// <summary>
    /// Empties only the popup stack; the cache and currentPopupUI stay, so boxes that were hidden
    /// behind the current popup are not restored when it closes.
    /// </summary>
    public static void ClearStack()
    {
        _popupUIStack.Clear();
    }

    void Awake()
    {
        // A second manager in the scene does not take over the static API, though its own Update
        // still runs on its own roots.
        if (!Inst)
        {
            Inst = this;
        }
    }

    void OnDestroy()
    {
        // Guarding on identity keeps the destruction of a duplicate manager from clearing the live
        // singleton.
        if (Inst == this)
        {
            Inst = null;
        }
    }

    /// <summary>
    /// Enables the root's UIPanel exactly when at least one direct child is activeSelf; for
    /// example, a popup root whose boxes are all hidden has its panel switched off. Roots without a
    /// UIPanel are skipped.
    /// </summary>
    static void SetRootPanelEnable(GameObject root)
    {
        var panel = root.GetComponent<UIPanel>();
        if (!panel) return;

        var enabled = root.transform
            .Cast<Transform>()
            .Any(child => child.gameObject.activeSelf);

        // Writing only on change avoids toggling the panel's enabled state on every frame.
        if (panel.enabled != enabled)
        {
            panel.enabled = enabled;
        }
    }

    void Update()
    {
        // Runs every frame so panel state follows whatever boxes were shown or hidden since the
        // last frame.
        SetRootPanelEnable(hudRoot);
        SetRootPanelEnable(fullScreenUIRoot);
        SetRootPanelEnable(popupUIRoot);
        SetRootPanelEnable(frontUIRoot);
        SetRootPanelEnable(tipRoot);
        SetRootPanelEnable(dramaUIRoot);
        SetRootPanelEnable(loadingUIRoot);
        SetRootPanelEnable(guideUIRoot);
        SetRootPanelEnable(warningUIRoot);
    }

    //是否显示交互屏蔽界面
    public static void ShowInteractionBlock(bool show = true)
    {
        // Comparing first means repeated calls with the same value do not call SetActive again.
        if (Inst.interactionBlock.activeSelf != show)
        {
            Inst.interactionBlock.SetActive(show);
        }
    }

    static void ResetDepth()
    {
        Inst.warningUIRoot.GetComponent<UIPanel>().depth = 400;
        Inst.guideUIRoot.GetComponent<UIPanel>().depth = 350;
    }

    /// <summary>
    /// Clears the children of every root Update watches and empties both path caches and stacks, so
    /// later lookups by path load new instances.
    /// </summary>
    public static void Prepare()
    {
        Inst.hudRoot.transform.ClearAllChildren();
        Inst.fullScreenUIRoot.transform.ClearAllChildren();
        Inst.popupUIRoot.transform.ClearAllChildren();
        Inst.frontUIRoot.transform.ClearAllChildren();
        Inst.tipRoot.transform.ClearAllChildren();
        Inst.dramaUIRoot.transform.ClearAllChildren();
        Inst.loadingUIRoot.transform.ClearAllChildren();
        Inst.guideUIRoot.transform.ClearAllChildren();
        Inst.warningUIRoot.transform.ClearAllChildren();

        _popupUIDict.Clear();
        _popupUIStack.Clear();
        _frontMsgBoxDict.Clear();
        _frontUIBoxStack.Clear();
        _currentFrontMsgBox = null;
    }

    //清理当前界面
    public static void RemoveAllWidgets()
    {
        if (_currentFullScreenUI != null)
        {
            Destroy(_currentFullScreenUI);
        }

        foreach (var ui in _popupUIDict.Values)
        {
            if (ui.showing)
            {
                ui.Show(false, null, null);
            }
            Destroy(ui.gameObject);
        }

        foreach (var ui in _frontMsgBoxDict.Values)
        {
            if (ui.showing)
            {
                ui.Show(false, null, null);
            }
            Destroy(ui.gameObject);
        }

        if (_dramaUI != null)
        {
            Destroy(_dramaUI.gameObject);
            _dramaUI = null;
        }

        if (Inst.interactionBlock.activeInHierarchy)
        {
            ShowInteractionBlock(false);
        }

        // Clearing after the loops matters: the dictionaries are only read while iterating and are
        // emptied once every box has been destroyed.
        _popupUIDict.Clear();
        _popupUIStack.Clear();

        _frontMsgBoxDict.Clear();
        _frontUIBoxStack.Clear();

        _currentFrontMsgBox = null;
        currentPopupUI = null;
    }

    // 根据UI名称显示一个全屏界面（如大厅，战斗结算，创建角色等）
    public static GameObject ShowFullScreenUI(string uiName)
    {
        // Everything tracked in the popup and front caches is destroyed first, so a full-screen
        // switch never leaves boxes from the previous screen.
        RemoveAllWidgets();

        // Not cached: each call instantiates the prefab anew, and LoadUIPrefab leaves it inactive,
        // hence the explicit activation.
        _currentFullScreenUI = LoadUIPrefab(Inst.fullScreenUIRoot, uiName);
        _currentFullScreenUI.gameObject.SetActive(true);

        ShowInteractionBlock(false);

        return _currentFullScreenUI;
    }

    /// <summary>
    /// Searches only the popup stack, which holds boxes hidden behind the current one, not
    /// currentPopupUI itself. It compares GameObject names, which LoadUIPrefab sets to the prefab
    /// name, so callers pass a prefab name rather than a resource path.
    /// </summary>
    public static bool ContainsUI(string uiName)
    {
        var ret = false;

        foreach (var ui in _popupUIStack)
        {
            if (ui.name.Equals(uiName))
            {
                ret = true;
            }
        }

        return ret;
    }

    /// <summary>
    /// 因为模型渲染最高，NGUI不能在模型的下方，所以添加屏蔽模型的方法
    /// </summary>
    public static void AddBlackBG(Transform root)
    {
        // Transform.Find looks up the child by name; a loaded background gets the prefab's name
        // from LoadUIPrefab, so it is found and reused on later calls only if that prefab is named
        // BlackBG.
        var blackBG = root.Find("BlackBG");
        if (blackBG == null)
        {
            var uiPath = "UIPrefabs/BlackBG";
            var resUI = LoadUIPrefab(root.gameObject, uiPath);
            resUI.SetActive(true);

            blackBG = resUI.transform;
        }
        else
        {
            blackBG.gameObject.SetActive(true);
        }

        // Fades alpha from 0 to 0.8 over 0.2 seconds each time, restarting from transparent even
        // if the background was already visible.
        var tweenAlpha = NGUITools.AddMissingComponent<TweenAlpha>(blackBG.gameObject);
        tweenAlpha.from = 0;
        tweenAlpha.to = 0.8f;
        tweenAlpha.duration = 0.2f;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
        tweenAlpha.method = UITweener.Method.EaseIn;
        // RemoveBlackBG installs a finished callback that deactivates the background; leaving it
        // would switch the background off as soon as this fade-in ended.
        if (tweenAlpha.onFinished.Count > 0)
        {
            tweenAlpha.RemoveOnFinished(tweenAlpha.onFinished[0]);
        }
    }

    public static void RemoveBlackBG(Transform root)
    {
        // Does nothing if the root has no BlackBG child.
        var blackBG = root.Find("BlackBG");
        if (blackBG != null)
        {
            // Fades from 0.8 to 0 in 0.15 seconds and then only deactivates the object, so
            // AddBlackBG can find and reuse it.
            var tweenAlpha = NGUITools.AddMissingComponent<TweenAlpha>(blackBG.gameObject);
            tweenAlpha.from = 0.8f;
            tweenAlpha.to = 0;
            tweenAlpha.duration = 0.15f;
            tweenAlpha.ResetToBeginning();
            tweenAlpha.PlayForward();
            tweenAlpha.SetOnFinished(() =>
            {
                blackBG.gameObject.SetActive(false);
            });
        }
    }

    #region 中间弹框UI

    /// <summary>
    /// Toggles only when the current popup is not of type T; if a T box is already current, nothing
    /// happens and fun is not called, even if the path names another prefab.
    /// </summary>
    public static void ShowPopupUI<T>(string uiName, Action<T> fun) where T : UIBoxBase
    {
        var ui = currentPopupUI as T;
        if (!ui)
        {
            TogglePopupUI(uiName, fun);
        }
    }

    /// <summary>
    /// The cached or newly loaded box is cast to T when the action runs; if the prefab's UIBoxBase
    /// is not a T, the action receives null.
    /// </summary>
    public static void TogglePopupUI<T>(string uiName, Action<T> uiAction = null) where T : UIBoxBase
    {
        UIBoxBase ui = null;

        if (!_popupUIDict.TryGetValue(uiName, out ui))
        {
            // GetComponent returns the first UIBoxBase on the prefab root, and that instance is
            // what the cache keeps.
            ui = LoadUIPrefab<UIBoxBase>(Inst.popupUIRoot, uiName);
            _popupUIDict.Add(uiName, ui);
        }

        TogglePopupUI(ui, () =>
        {
            if (uiAction != null)
            {
                uiAction(ui as T);
            }
        });
    }

    public static void TogglePopupUI(string uiName, Action uiAction = null)
    {
        UIBoxBase ui = null;

        if (!_popupUIDict.TryGetValue(uiName, out ui))
        {
            ui = LoadUIPrefab<UIBoxBase>(Inst.popupUIRoot, uiName);
            _popupUIDict.Add(uiName, ui);
        }

        TogglePopupUI(ui, uiAction);
    }

    /// <summary>
    /// Toggling a showing box hides it and, once the hide finishes, reshows the top of the popup
    /// stack. For example, with A current and keepInStack set, toggling B pushes A, hides it, then
    /// shows B; toggling B again hides B and reshows A.
    /// </summary>
    public static void TogglePopupUI(UIBoxBase ui, Action uiAction = null)
    {
        if (ui.showing)
        {
            // 显示上一个UI
            Action onHideFinished = null;
            if (_popupUIStack.Count > 0)
            {
                // The stack is popped when the hide callback runs, not now, so pushes made before
                // that moment change which box comes back. The restored box is shown with no
                // callbacks.
                onHideFinished = () => ShowPopupUI(_popupUIStack.Pop(), true);
            }
            ShowPopupUI(ui, false, onHideFinished);
            return;
        }

        // uiAction is passed as Show's instant callback, not as the animation-finished callback.
        Action onShowFinished = () => ShowPopupUI(ui, true, null, uiAction);
        if (currentPopupUI)
        {
            // Only boxes marked keepInStack are remembered; others are simply replaced and never
            // come back on their own.
            if (currentPopupUI.keepInStack)
            {
                _popupUIStack.Push(currentPopupUI);
            }
            if (currentPopupUI.keepInFront)
            {
                // A keepInFront box stays visible and the new box opens on top without waiting;
                // currentPopupUI then points at the new box, so the one underneath is no longer
                // tracked as current.
                onShowFinished.Invoke();
            }
            else
            {
                // Otherwise the new box is shown only from the hide-finished callback of the
                // current one.
                ShowPopupUI(currentPopupUI, false, onShowFinished);
            }
        }
        else
        {
            onShowFinished.Invoke();
        }
    }

    static void ShowPopupUI(UIBoxBase ui, bool show, Action callback = null, Action callBackInstant = null)
    {
        // Assigned before Show is called, so callbacks see the new value. Hiding any box sets the
        // field to null, even a box that was not the current one.
        currentPopupUI = show ? ui : null;
        ui.Show(show, callback, callBackInstant);
    }

    #endregion

    #region 弹出头顶的提示框等

    /// <summary>
    /// Unlike ShowPopupUI, an already-current box of type T is not reopened; fun runs on it
    /// directly, which refills its content without a hide and show. Otherwise fun runs after the
    /// toggle and receives whatever front box is current at that moment.
    /// </summary>
    public static void ShowFrontMsgBox<T>(string uiName, Action<T> fun) where T : UIBoxBase
    {
        var ui = _currentFrontMsgBox as T;
        if (!(_currentFrontMsgBox is T))
        {
            Action onToggleFinished = null;
            if (fun != null)
            {
                onToggleFinished = () => fun(_currentFrontMsgBox as T);
            }
            ToggleFrontUI(uiName, onToggleFinished);
        }
        else if (fun != null)
        {
            fun(ui as T);
        }
    }

    /// <summary>
    /// Same lazy cache pattern as the popups, but under frontUIRoot and with its own dictionary.
    /// </summary>
    static void ToggleFrontUI(string uiName, Action onToggleFinished = null)
    {
        UIBoxBase ui = null;

        if (!_frontMsgBoxDict.TryGetValue(uiName, out ui))
        {
            ui = LoadUIPrefab<UIBoxBase>(Inst.frontUIRoot, uiName);
            _frontMsgBoxDict.Add(uiName, ui);
        }

        ToggleFrontUI(ui, onToggleFinished);
    }

    /// <summary>
    /// Mirrors TogglePopupUI for the front layer. The difference is onToggleFinished: when hiding
    /// it runs right after the hide starts, and when showing it runs straight after Show is called
    /// on the new box, not after its show animation.
    /// </summary>
    public static void ToggleFrontUI(UIBoxBase ui, Action onToggleFinished = null)
    {
        if (ui.showing)
        {
            // 显示上一个UI
            Action onHideFinished = null;
            if (_frontUIBoxStack.Count > 0)
            {
                // As with popups, the pop happens inside the hide callback, and the restored box
                // is shown without callbacks.
                onHideFinished = () => ShowFrontUI(_frontUIBoxStack.Pop(), true);
            }
            ShowFrontUI(ui, false, onHideFinished);
            if (onToggleFinished != null)
            {
                onToggleFinished();
            }
            return;
        }

        Action onShowFinished =
            () =>
            {
                ShowFrontUI(ui, true);
                if (onToggleFinished != null)
                {
                    onToggleFinished();
                }
            };

        if (_currentFrontMsgBox)
        {
            if (_currentFrontMsgBox.keepInStack)
            {
                _frontUIBoxStack.Push(_currentFrontMsgBox);
            }

            if (_currentFrontMsgBox.keepInFront)
            {
                onShowFinished.Invoke();
            }
            else
            {
                ShowFrontUI(_currentFrontMsgBox, false, onShowFinished);
            }
        }
        else
        {
            onShowFinished.Invoke();
        }
    }

    /// <summary>
    /// 控制UI的显示与弹出
    /// </summary>
    /// <param name="ui">UI</param>
    /// <param name="show">true为显示，false为关闭</param>
    /// <param name="onShowAniFinished">动画完成回调</param>
    static void ShowFrontUI(UIBoxBase ui, bool show, Action onShowAniFinished = null)
    {
        var box = ui;

        // Showing assigns the current box after Show returns, while hiding clears it before
        // Show(false), so the hide animation callback already sees no current box.
        if (show)
        {
            box.Show(true, onShowAniFinished, null);
            _currentFrontMsgBox = ui;
        }
        else
        {
            _currentFrontMsgBox = null;
            box.Show(false, onShowAniFinished, null);
        }
    }

    /// <summary>
    /// 弹出上一个UI
    /// </summary>
    public static void PopFrontUIInStack()
    {
        // Discards the top entry without showing it, so the next box to be toggled off will not
        // bring that one back. An empty stack is left alone.
        if (_frontUIBoxStack.Count > 0)
        {
            _frontUIBoxStack.Pop();
        }
    }
    #endregion
    #region  通过道具result跳转各页面

    /// <summary>
    /// The wrappers below all go through ShowFrontMsgBox, so if a box of the same type is already
    /// the current front box it is refilled with the new arguments in place.
    /// </summary>
    public static void ShowItemMsgBox(ItemObj item, ItemCell itemCell = null, UIItemMsgBox.ItemMsgBoxType type = UIItemMsgBox.ItemMsgBoxType.NORMAL)
    {
        ShowFrontMsgBox<UIItemMsgBox>("UIPrefabs/FrontUI/UIItemMsgBox",
            itemMsgBox => itemMsgBox.Show(item, itemCell, type));
    }

    public static void ShowSaleUseMsgBox(ItemObj item, UISaleUseMsgBox.ButtonType btnType, int targetID = 0)
    {
        ShowFrontMsgBox<UISaleUseMsgBox>("UIPrefabs/FrontUI/UISaleUseMsgBox",
            (saleUseMsgBox => saleUseMsgBox.Show(item, btnType, targetID)));
    }

    public static void ShowRuneMsgBox(EquippingRune rune)
    {
        ShowFrontMsgBox<UIRuneMsgBox>("UIPrefabs/FrontUI/UIRuneMsgBox",
            (runeMsgBox => runeMsgBox.Show(rune)));
    }

    #endregion

    #region 勋章
    public static void ShowMedalMsgBox(int merBaseID, int quality)
    {
        ShowFrontMsgBox<UIMedalMsgBox>("UIPrefabs/FrontUI/UIMedalMsgBox",
            (medalMsgBox => medalMsgBox.Show(merBaseID, quality)));
    }
    #endregion

    #region 充值相关界面

    public static void ShowRechargeShopBox()
    {
        // Refresh runs on every call, whether the shop was just opened or already current. The buy
        // and lack helpers below set the static RMBShopController.chargeType before calling this.
        ShowFrontMsgBox<RMBShopController>("UIPrefabs/FrontUI/RechargeShopUI",
            ui => ui.Refresh());
    }

    /// <summary>
    /// The pay, Google and Game Center requests share one lock-screen instance. Each clears
    /// OnCloseEvent before its Reset call, so a close handler left by an earlier flow is dropped;
    /// the pay request leaves it null.
    /// </summary>
    public static LockScreenRequest ShowPayLockRequest()
    {
        if (!_lockRequest)
        {
            const string path = "UIPrefabs/WarningUI/LockScreenRequest";
            _lockRequest = LoadUIPrefab<LockScreenRequest>(Inst.warningUIRoot, path);
        }
        _lockRequest.Show(true);
        _lockRequest.OnCloseEvent = null;
        _lockRequest.ResetPayRequest();
        return _lockRequest;
    }

    public static LockScreenRequest ShowGoogleRequest(Action action)
    {
        if (!_lockRequest)
        {
            const string path = "UIPrefabs/WarningUI/LockScreenRequest";
            _lockRequest = LoadUIPrefab<LockScreenRequest>(Inst.warningUIRoot, path);
        }
        _lockRequest.Show(true);
        _lockRequest.OnCloseEvent = null;
        // The handler is attached only after the Reset call has run, with OnCloseEvent null during
        // it.
        _lockRequest.ResetGoogleLoginRequest();
        _lockRequest.OnCloseEvent = action;
        return _lockRequest;
    }

    public static LockScreenRequest ShowGamecenterRequest(Action action = null)
    {
        if (!_lockRequest)
        {
            const string path = "UIPrefabs/WarningUI/LockScreenRequest";
            _lockRequest = LoadUIPrefab<LockScreenRequest>(Inst.warningUIRoot, path);
        }
        _lockRequest.Show(true);
        _lockRequest.OnCloseEvent = null;
        _lockRequest.ResetGameCenterLoginRequest();
        _lockRequest.OnCloseEvent = action;
        return _lockRequest;
    }
    #endregion

    #region 弹出确认框等

    /// <summary>
    /// The error code is narrowed to ushort for the lookup. With no warning text, action runs at
    /// once and no box appears; otherwise the localized text is shown in a YES box and action runs
    /// after any result.
    /// </summary>
    public static void ShowCmdError(command cmd, ErrorCodeDef.CONSTANT errCode, Action action = null)
    {
        ErrorCodeData data = ErrorDisplaySystem.GetErrorData((ushort)errCode);
        var msg = string.Empty;
        if (string.IsNullOrEmpty(data.errorWarning))
        {
            if (action != null)
            {
                action();
            }
        }
        else
        {
            msg = Localization.Get(data.errorWarning);
            ShowConfirmBox(msg, UIConfirmBox.ButtonType.YES, result =>
            {
                if (action != null)
                {
                    action();
                }
            });
        }
    }

    /// <summary>
    /// All callers share one confirm box. When it reports isAniOpened, the message is queued with
    /// AddCallBack instead of shown at once; the lambda captures this call's arguments, and the box
    /// is returned either way.
    /// </summary>
    public static UIBoxBase ShowConfirmBox(string msg,
                    UIConfirmBox.ButtonType btnType = UIConfirmBox.ButtonType.YES,
                    UIConfirmBox.OnConfirmBoxResult onConfirmBoxResult = null,
                    UIConfirmBox.ResultID closeWhenClickBtn = UIConfirmBox.ResultID.All,
                    bool isModal = false,
                    string btnLabel = null,
                   string noBtnTxt = null)
    {
        if (!_confirmBox)
        {
            const string uiName = "UIPrefabs/WarningUI/UIConfirmBox";
            _confirmBox = LoadUIPrefab<UIBoxBase>(Inst.warningUIRoot, uiName);
        }

        var box = _confirmBox as UIConfirmBox;

        if (box.isAniOpened)
        {
            box.AddCallBack(() => box.ShowMsg(msg, btnType, onConfirmBoxResult, closeWhenClickBtn, isModal, btnLabel, noBtnTxt));
        }
        else
        {
            box.ShowMsg(msg, btnType, onConfirmBoxResult, closeWhenClickBtn, isModal, btnLabel, noBtnTxt);
        }

        return box;
    }

    /// <summary>
    /// The balance is checked when YES is clicked, not when the box opens. For example, with coin
    /// 90 and coinToCost 100 the lack-coin box appears and action is skipped; with exactly 100,
    /// action runs because the test is strictly less than.
    /// </summary>
    public static UIBoxBase ShowCostCoinBox(string msg, int coinToCost, Action action, string yesBtnTxt = null, string noBtnTxt = null)
    {
        return ShowConfirmBox(msg, UIConfirmBox.ButtonType.YESNO,
            result =>
            {
                if (result == UIConfirmBox.ResultID.YES)
                {
                    if (RoleSystem.coin < coinToCost)
                    {
                        // This opens a second message on the same shared confirm box, from inside
                        // its own result callback.
                        ShowLackCoinBox(Localization.Get("warning_coin_notenough"));
                    }
                    else
                    {
                        if (action != null) action();
                    }
                }
            }, UIConfirmBox.ResultID.All, false, yesBtnTxt, noBtnTxt);
    }

    /// <summary>
    /// Same flow as ShowCostCoinBox, but coinToCost is compared with RoleSystem.tokenCoin and the
    /// result goes to the lack-diamond box; nothing is returned.
    /// </summary>
    public static void ShowCostCrystalBox(string msg, int coinToCost, Action action)
    {
        ShowConfirmBox(msg, UIConfirmBox.ButtonType.YESNO,
            result =>
            {
                if (result == UIConfirmBox.ResultID.YES)
                {
                    if (RoleSystem.tokenCoin < coinToCost)
                    {
                        ShowLackDiamondBox(Localization.Get("warning_diamond_notenough"));
                    }
                    else
                    {
                        if (action != null) action();
                    }
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_res_buy_go"));
    }

    /// <summary>
    /// Same flow again, checked against RoleSystem.buildingResCnt.
    /// </summary>
    public static void ShowCostBuildingResBox(string msg, int coinToCost, Action action)
    {
        ShowConfirmBox(msg, UIConfirmBox.ButtonType.YESNO,
            result =>
            {
                if (result == UIConfirmBox.ResultID.YES)
                {
                    if (RoleSystem.buildingResCnt < coinToCost)
                    {
                        ShowLackBuildingResBox(Localization.Get("warning_buildingres_notenough"));
                    }
                    else
                    {
                        if (action != null) action();
                    }
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_res_buy_go"));
    }

    /// <summary>
    /// Only null falls back to the default text; an empty string is kept, unlike the lack-coin,
    /// diamond and building-resource boxes, which also replace empty strings.
    /// </summary>
    public static void ShowLackActionPointBox(string desc = null)
    {
        if (desc == null)
        {
            desc = Localization.Get("warning_actionpoint_notenough");
        }
        ShowConfirmBox(desc, UIConfirmBox.ButtonType.YESNO,
            result =>
            {
                if (result == UIConfirmBox.ResultID.YES)
                {
                    ShowBuyActionPointBox();
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_res_buy_go"));
    }

    public static void ShowBuyActionPointBox(Action successDo = null)
    {
        // Goes through the bought-mention UI instead of the recharge shop, passing successDo on to
        // it.
        ShowBoughtMentionUI(box =>
        {
            box.ShowBoughtUI(ConsumeType.ACTIONPOINT, successDo);
        });
    }

    public static void ShowBuyCrystalBox()
    {
        // Asks first; only YES selects the crystal tab and opens the shop.
        ShowConfirmBox(Localization.Get("warning_diamond_buy"),
            UIConfirmBox.ButtonType.YESNO,
            result =>
            {
                if (result == UIConfirmBox.ResultID.YES)
                {
                    RMBShopController.chargeType = RMBShopController.RechargeType.Crystal;
                    ShowRechargeShopBox();
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_res_buy_go"));

    }

    public static void ShowBuyCoinBox(Action successDo = null)
    {
        // Opens the shop straight away, with no confirm step.
        RMBShopController.chargeType = RMBShopController.RechargeType.Coin;
        ShowRechargeShopBox();
    }

    /// <summary>
    /// Last link of the chain ShowCostCoinBox, ShowLackCoinBox, ShowBuyCoinBox, recharge shop.
    /// </summary>
    public static void ShowLackCoinBox(string msg = null)
    {
        if (string.IsNullOrEmpty(msg))
        {
            msg = Localization.Get("warning_coin_notenough");
        }
        ShowConfirmBox(msg, UIConfirmBox.ButtonType.YESNO,
            result =>
            {
                if (result == UIConfirmBox.ResultID.YES)
                {
                    ShowBuyCoinBox();
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_res_buy_go"));
    }

    public static void ShowLackDiamondBox(string msg = null)
    {
        if (string.IsNullOrEmpty(msg))
        {
            msg = Localization.Get("warning_diamond_notenough");
        }
        ShowConfirmBox(msg, UIConfirmBox.ButtonType.YESNO,
            result =>
            {
                if (result == UIConfirmBox.ResultID.YES)
                {
                    // Diamonds map to the Crystal recharge type, the same as ShowBuyCrystalBox.
                    RMBShopController.chargeType = RMBShopController.RechargeType.Crystal;
                    ShowRechargeShopBox();
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_res_buy_go"));
    }

    public static void ShowLackBuildingResBox(string msg = null)
    {
        if (string.IsNullOrEmpty(msg))
        {
            msg = Localization.Get("warning_buildingres_notenough");
        }
        ShowConfirmBox(msg, UIConfirmBox.ButtonType.YESNO,
            result =>
            {
                if (result == UIConfirmBox.ResultID.YES)
                {
                    RMBShopController.chargeType = RMBShopController.RechargeType.BuildingRes;
                    ShowRechargeShopBox();
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_res_buy_go"));
    }

    #endregion

    #region Tip

    public static void ShowTextTip(Transform targetTran, string text, UITipBase.HideType type = UITipBase.HideType.LoseFocus, float time = 1f)
    {
        if (!_textTip)
        {
            const string path = "UIPrefabs/TipUI/UITextTip";
            _textTip = LoadUIPrefab<UITextTip>(Inst.tipRoot, path);
        }

        // _textTip is declared as UITipBase; the cast recovers the UITextTip that both loading
        // paths create.
        var tip = _textTip as UITextTip;
        tip.ShowText(targetTran, text, type, time);
    }

    public static void ShowItemTip(Vector3 position, int id, UITipItem.TIP tip)
    {
        if (!_itemTip)
        {
            _itemTip = LoadUIPrefab<UITipItem>(Inst.tipRoot, "UIPrefabs/TipUI/UITipItem");
        }
        _itemTip.ShowTip(id, tip, position);
    }
    public static void ShowRewardTip(BattleZoneLevel zoneLevel)
    {
        // The rewardTip getter loads the tip on first use.
        rewardTip.ShowRewardInfo(zoneLevel);
    }

    public static void ShowSpellTip(Transform target, SpellData spellData, float offset = 0f)
    {
        if (!_spellTip)
        {
            // Loaded once and reused; each call moves it to the new target with the given offset.
            _spellTip = LoadUIPrefab<SpellInfoTip>(Inst.tipRoot, "UIPrefabs/TipUI/SpellInfoTip");
        }
        _spellTip.ShowSpellInfo(target, spellData,offset);
    }

    public static void ShowPvpSeasonRewardTip(Transform target, string content)
    {
        if (!_pvpSeasonRewardTip)
        {
            // A separate instance from another prefab, though of the same UITextTip type, so it
            // never replaces the shared text tip. Every call uses LoseFocusTimeOut with a time of
            // 2.
            _pvpSeasonRewardTip = LoadUIPrefab<UITextTip>(Inst.tipRoot, "UIPrefabs/TipUI/UIPvpSeasonRewardTip");
        }
        _pvpSeasonRewardTip.ShowText(target, content, UITipBase.HideType.LoseFocusTimeOut, 2f);
    }

    public static void ShowTextTip(Vector3 pos, string text)
    {
        if (!_textTip)
        {
            const string path = "UIPrefabs/TipUI/UITextTip";
            _textTip = LoadUIPrefab<UITextTip>(Inst.tipRoot, path);
        }

        var tip = _textTip as UITextTip;
        // Position-based overload sharing the same instance as the transform-based one.
        tip.ShowText(pos, text);
    }

    #endregion

    public static void ShowDramaUI(int plotID, Action onTriggerFinished = null)
    {
        // RemoveAllWidgets destroys this UI and nulls the field, so the first call after a screen
        // change loads it again.
        if (!_dramaUI)
        {
            const string dramaPath = "UIPrefabs/DramaUI/DramaUI";
            _dramaUI = LoadUIPrefab<DramaUIController>(Inst.dramaUIRoot, dramaPath);
        }

        _dramaUI.ShowUI(plotID, onTriggerFinished);
    }

    // 显示功能解锁描述
    public static void ShowFuncPromptUI(FuncPromptData funcData, Action triggerFinish)
    {
        // Shown as a front message box, so an already-open prompt is refilled rather than
        // reopened.
        ShowFrontMsgBox<FuncPromptUI>("UIPrefabs/FrontUI/FuncPromptUI",
            ui => ui.ResetFuncPrompt(funcData, triggerFinish));
    }

    /// <summary>
    /// 显示过场加载动画
    /// </summary>
    public static void ShowLoadingUI(AsyncOperation loadProcess)
    {
        if (!_loadingUI)
        {
            const string path = "UIPrefabs/LoadingUI/LoadingUI";
            _loadingUI = LoadUIPrefab<LoadingController>(Inst.loadingUIRoot, path);
        }
        // One loading UI is reused; each scene load hands it the new AsyncOperation.
        _loadingUI.Reset(loadProcess);
    }

    public static void ShowGuideUI(GuideData guideData,
                                    GameObject targetGo,
                                   Action onShowFinished = null,
                                   GameObject directingGo = null)
    {
        // With the GM switch off, the call returns at once and onShowFinished is never invoked.
        if (!Inst._showGuide) return;

        if (!currentGuideUI)
        {
            const string path = "UIPrefabs/GuideUI/GuideUI";
            currentGuideUI = LoadUIPrefab<GuideUIController>(Inst.guideUIRoot, path);
        }

        currentGuideUI.ShowGuide(guideData, targetGo, onShowFinished, directingGo);
    }

    public static void ShowBoughtMentionUI(Action<BoughtMentionUI> action)
    {
        // Show(true) runs before the action, so the action configures a box that is already
        // showing. action is invoked without a null check, so it must be supplied.
        if (!_boughtMentionUI)
        {
            _boughtMentionUI = LoadUIPrefab<BoughtMentionUI>(Inst.warningUIRoot, "UIPrefabs/WarningUI/BoughtMentionUI");
        }
        _boughtMentionUI.Show(true);
        action(_boughtMentionUI);
    }

    public static void ShowNetWaitingUI(bool show)
    {
        // While the lock screen is showing, both show and hide requests are ignored, so the
        // waiting UI keeps whatever state it had before.
        if (_lockRequest != null && _lockRequest.showing)
        {
            return;
        }

        if (!_netWaitingUI)
        {
            const string path = "UIPrefabs/WarningUI/NetWaitingUI";
            _netWaitingUI = LoadUIPrefab(Inst.warningUIRoot, path);
        }

        if (show != _netWaitingUI.activeSelf)
        {
            _netWaitingUI.SetActive(show);
        }
    }

    /// <summary>
    /// Instantiates the prefab under parent through NGUITools.AddChild and deactivates it, so
    /// nothing appears until a Show call. Renaming to the prefab name drops the clone suffix, which
    /// ContainsUI's name match and AddBlackBG's Find rely on.
    /// </summary>
    static GameObject LoadUIPrefab(GameObject parent, string path)
    {
        var prefab = ResourceMgr.Load<GameObject>(path);
        var ui = NGUITools.AddChild(parent, prefab);
        ui.SetActive(false);
        ui.name = prefab.name;

        return ui;
    }

    static T LoadUIPrefab<T>(GameObject parent, string path) where T : MonoBehaviour
    {
        // If the prefab has no component of type T, the object is still created under parent and
        // null is returned.
        return LoadUIPrefab(parent, path).GetComponent<T>();
    }

    public static void ShowBubbleWidget(string text)
    {
        ShowBubbleWidget(text, Color.white);
    }

    /// <summary>
    /// Unlike the other loaded UIs this widget stays active, so it counts as an active child of
    /// warningUIRoot and Update keeps that root's panel enabled from then on.
    /// </summary>
    public static void ShowBubbleWidget(string text, Color color, int fontSize = 20, HUDText relatedEffect = null)
    {
        if (!_bubbleWidget)
        {
            const string path = "UIPrefabs/WarningUI/BubbleWidget";
            _bubbleWidget = LoadUIPrefab<HUDText>(Inst.warningUIRoot, path);
            // The shared bubble widget is activated once, when it is loaded. If relatedEffect is given,
            // bubbles go to it instead.
            _bubbleWidget.gameObject.SetActive(true);
        }

        if (relatedEffect == null)
        {
            DRAVEVANHelper.AddBubble(_bubbleWidget, text, color, fontSize);
        }
        else
        {
            DRAVEVANHelper.AddBubble(relatedEffect, text, color, fontSize);
        }
    }

    public static void HideUI()
    {
        // Only the full-screen and popup roots are switched off; front, tip, warning and other
        // roots stay visible, and boxes keep their own state until ShowUI turns the roots back on.
        Inst.fullScreenUIRoot.SetActive(false);
        Inst.popupUIRoot.SetActive(false);
    }

    public static void ShowUI()
    {
        Inst.fullScreenUIRoot.SetActive(true);
        Inst.popupUIRoot.SetActive(true);
    }

    public static void ShowRollingMessage()
    {
        // Nothing in this class deactivates the rolling-message root again.
        Inst.rollingMsgRoot.SetActive(true);
    }
}
