/*
 * Runs the camp's main screen. Start subscribes to role, camp, corps, invasion-warning and
 * promotion events, clones the player info and player function prefabs, and syncs the chat,
 * invasion and promotion widgets with current state. It then opens whatever screen the camp focus
 * names and resets that focus to None. A chain of popups follows, one after another: a pending
 * season reward or an improper-ending notice, then the guide and drama checks, then the camp
 * drama, the preview prompt and finally the game post or sign-in. OnDestroy removes the same seven
 * handlers Start added. Update keeps the promotion countdown current while its widget is active.
 */
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using CProto;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[RequireComponent(typeof(UIWidget))]
public class MainUI : MonoBehaviour
{
    [Obsolete("不要用UI单例")]
    public static MainUI Instance;

    public PlayerInfo playerInfo;
    public GameObject chatBtn;          //聊天图标按钮
    public GameObject chatUI;           //聊天ui界面
    /// <summary>
    /// Visible exactly while CampSystem.invasionWarning is true, set in Start and again on every
    /// warning change event.
    /// </summary>
    public GameObject _invasionWarningBtn;
    /// <summary>
    /// Promotion widget, shown only when promotion data exists and its end time is still ahead;
    /// Update refreshes the countdown only while it is active.
    /// </summary>
    public GameObject _activityWidget;
    public GameObject _playerFunctionAnchor;
    public PlayerFunctionBehaviour _playerFunction;
    /// <summary>
    /// Clone of the _playerFunction prefab made in Start under _playerFunctionAnchor; mapButtonGo
    /// and ShowCorps read it, so they fail before Start has run.
    /// </summary>
    PlayerFunctionBehaviour _playerFunctionInstance;
    public UILabel _activityTickerLabel;
    /// <summary>
    /// Camp focus captured in Start before it is reset; any value other than None later suppresses
    /// both the camp drama and the game post.
    /// </summary>
    CampFocusType _lastFocus;

    public GameObject mapButtonGo { get { return _playerFunctionInstance._mapButtonGo; } }
    /// <summary>
    /// Guide IDs checked in this order by CheckGuideAndDrama, which acts only on the first one at
    /// step 0 whose drama condition matches.
    /// </summary>
    IEnumerable<int> dramaGuides
    {
        get
        {
            yield return (int)GuideID.Drama_CampFunctionBR;
            yield return (int)GuideID.Drama_GuildRecom;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;

        // Unsubscribes the same handlers Start added, so the long-lived systems stop calling into
        // this destroyed component.
        GameLayer.RoleSystem.leadershipUpgradeEvent -= OnRoleLevelUp;
        GameLayer.CampSystem.onBuildingUpgradeEvent -= OnBuildingLevelUp;
        GameLayer.RoleSystem.roleInfoChangeEvent -= CorpsEvent;
        GameLayer.CorpsSystem.corpsBelongChangeEvent -= CorpsEvent;
        GameLayer.CorpsSystem.corpsAllChangeEvent -= CorpsEvent;
        GameLayer.CampSystem.onInvasionWarningChanged -= OnInvasionWarningChanged;
        GameLayer.PaySystem.goodsPromotionEvent -= OnGoodsPromotionChange;
    }

    /// <summary>
    /// Chat button and chat screen are shown only while the player belongs to a corps; this runs on
    /// role info changes, on both corps events, and once from Start.
    /// </summary>
    void CorpsEvent()
    {
        var roleSys = GameLayer.RoleSystem;
        chatBtn.SetActive(GameLayer.CorpsSystem.obtainCorps);
        chatUI.SetActive(GameLayer.CorpsSystem.obtainCorps);
    }

    void Start()
    {
        GameLayer.RoleSystem.leadershipUpgradeEvent += OnRoleLevelUp;
        GameLayer.CampSystem.onBuildingUpgradeEvent += OnBuildingLevelUp;
        GameLayer.RoleSystem.roleInfoChangeEvent += CorpsEvent;
        GameLayer.CorpsSystem.corpsBelongChangeEvent += CorpsEvent;
        GameLayer.CorpsSystem.corpsAllChangeEvent += CorpsEvent;
        GameLayer.CampSystem.onInvasionWarningChanged += OnInvasionWarningChanged;
        GameLayer.PaySystem.goodsPromotionEvent += OnGoodsPromotionChange;

        // Clones the playerInfo object as a child of this one; the clone is not kept.
        NGUITools.AddChild(gameObject, playerInfo.gameObject);
        _playerFunctionInstance = NGUITools.AddChild(_playerFunctionAnchor, _playerFunction.gameObject).GetComponent<PlayerFunctionBehaviour>();

        UIWidget widget = GetComponent<UIWidget>();
        DRAVEVANHelper.SetWidgetFullScreen(widget, true, UIFullScreenWidget.FullScreenWidgetScalingMode.Fill);

        // Run the handlers once so the UI reflects state that existed before the subscriptions
        // were made.
        CorpsEvent();
        OnGoodsPromotionChange();

        bool isThereInvasion = GameLayer.CampSystem.invasionWarning;
        _invasionWarningBtn.SetActive(isThereInvasion);

        _lastFocus = GameLayer.CampSystem.focus;
        // Opens the screen another scene asked the camp to show on arrival; None and any value not
        // listed do nothing.
        switch (GameLayer.CampSystem.focus)
        {
            case CampFocusType.Arena:
                GameLayer.ArenaSystem.ShowArenaUi();
                break;

            case CampFocusType.Ladder:
                UIManager.TogglePopupUI<PVPPlayUI>("UIPrefabs/PVPPlayUI", box =>
                {
                    box.ShowLadderBattleUI();
                });
                break;
            case CampFocusType.None:
                break;

            case CampFocusType.Building:
                CampController.Instance.ShowBuilding();
                break;

            case CampFocusType.PVE:
                // The PVE screen opens only after the period info request completes.
                AsyncExtensions.Start(GameLayer.PVEPeriodSystem.RequestInfoSync(delegate()
                {
                    UIManager.TogglePopupUI("UIPrefabs/PVEPeriodUI");
                }));
                break;

            case CampFocusType.Shop:
                UIManager.TogglePopupUI("UIPrefabs/RandomShop");
                break;

            case CampFocusType.TravelBar:
                Application.LoadLevelAdditive("AltarScene");
                break;

            case CampFocusType.MerHall:
                Application.LoadLevelAdditive("MercenaryScene");
                break;

            case CampFocusType.PVP:
                GameLayer.LadderBattleSystem.RequestLadderBattleSync(delegate()
                {
                    UIManager.TogglePopupUI("UIPrefabs/PVPPlayUI");
                });
                break;

            case CampFocusType.Guild:
                ShowCorps();
                break;
            case CampFocusType.Alchemy:
                UIManager.TogglePopupUI("UIPrefabs/UIAlchemy");
                break;

            case CampFocusType.Chat:
                // The chat button is hidden without a corps, so the simulated click is sent only
                // when one exists.
                if (GameLayer.CorpsSystem.obtainCorps)
                    chatBtn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                break;
            case CampFocusType.LadderRecord:
                UIManager.TogglePopupUI<PVPPlayUI>("UIPrefabs/PVPPlayUI", box =>
                {
                    box.ShowLadderBattleUI();
                    LadderBattleUI.Instance.OnRecord();
                });
                break;
            case CampFocusType.InvasionRecord:
                UIManager.TogglePopupUI<UIInvasionDefence>("UIPrefabs/UIInvasionDefence", ui =>
                {
                    ui.ShowRecordContent();
                });
                break;
        }
        // Clear the focus so coming back to the camp later does not reopen the same screen.
        GameLayer.CampSystem.focus = CampFocusType.None;

        CheckAdditionalAction();
    }

    /// <summary>
    /// Either branch ends in CheckGuideAndDrama: the season reward popup calls it when closed,
    /// otherwise it is called directly after any notice. On the reward branch the improper-ending
    /// status is left unchanged.
    /// </summary>
    void CheckAdditionalAction()
    {
        // 没领过声望地位赛上赛季奖励的话 优先弹出
        if (GameLayer.RealtimePVPSystem.seasonRewardRemained && GameLayer.RealtimePVPSystem.seasonRewardFirstCheck)
        {
            UIManager.ShowPopupUI<UIRealtimePvpSeasonReward>("UIPrefabs/UIRealtimePvpSeasonReward", ui =>
            {
                ui.OnCloseEvent = CheckGuideAndDrama;
            });
        }
        else
        {
            // Statuses other than 1, 2 and 3 show no notice; the status is reset either way, so a
            // notice appears once.
            int imState = GameLayer.RealtimePVPSystem.lastBattleEndedStatus;
            if (imState == 3)
            {// 系统判输
                UIManager.ShowConfirmBox(Localization.Get("warning_realtimepvp_improperending_lose"), UIConfirmBox.ButtonType.YES);
            }
            else if (imState == 1)
            {// 系统判平
                UIManager.ShowConfirmBox(Localization.Get("warning_realtimepvp_improperending_draw"), UIConfirmBox.ButtonType.YES);
            }
            else if (imState == 2)
            {// 系统判胜
                UIManager.ShowConfirmBox(Localization.Get("warning_realtimepvp_improperending_win"), UIConfirmBox.ButtonType.YES);
            }
            GameLayer.RealtimePVPSystem.ResetImproperEnding();
            CheckGuideAndDrama();
        }
    }

    /// <summary>
    /// Priority order: the NewDrama_Antimone guide at step 0 plays its drama and a camera tour.
    /// Otherwise, when TriggerSetName returns false, a drama guide from dramaGuides may play its
    /// drama before ShowGuide. Failing that, the guide is shown directly and the camp drama may
    /// follow. When TriggerSetName returns true, nothing more happens here.
    /// </summary>
    void CheckGuideAndDrama()
    {
        var guide = GameLayer.GuideSystem;
        if (guide.IsCurrentGuideStep((int)GuideID.NewDrama_Antimone, 0))
        {
            GuideBaseData data = guide.GetGuideBaseData((int)GuideID.NewDrama_Antimone);
            GameLayer.DramaSystem.TriggerDramaPlotID(PlotSceneID.CAMP_MAP, data.dramaID, () =>
                {
                    Animator camerAnim = Camera.main.GetComponent<Animator>();
                    AnimationEvents animEvents = camerAnim.GetComponent<AnimationEvents>();
                    // The handler detaches itself first so a later animation end on the same
                    // camera does not replay the sequence.
                    animEvents.onAnimationFinished = delegate()
                    {
                        animEvents.onAnimationFinished = null;
                        camerAnim.enabled = false;
                        UIManager.ShowInteractionBlock(false);
                        guide.FinishGuiding((int)GuideID.NewDrama_Antimone, false, delegate()
                        {
                            if (!GameLayer.RoleSystem.TriggerSetName())
                            {
                                // The guide is shown only if finishing the drama guide did not
                                // bring up the name prompt instead.
                                ShowGuide();
                            }
                        });
                    };
                    // Input stays blocked from the start of the camera tour until its finish
                    // handler unblocks it.
                    UIManager.ShowInteractionBlock(true);
                    camerAnim.enabled = true;
                    camerAnim.Play("RoamAroundCamp");
                });
        }
        else if (!GameLayer.RoleSystem.TriggerSetName())
        {
            bool hasDrama = false;
            foreach (int i in dramaGuides)
            {
                if (guide.IsCurrentGuideStep(i, 0))
                {
                    GuideBaseData data = guide.GetGuideBaseData(i);
                    // Only the CheckOrAfter condition plays the drama first; a guide at step 0
                    // with another condition is skipped and the loop goes on.
                    if (data.condDramaFinished == (int)GuideConditionTypes.CheckOrAfter)
                    {
                        GameLayer.DramaSystem.TriggerDramaPlotID(PlotSceneID.CAMP_MAP, data.dramaID, () =>
                            {
                                GameLayer.DramaSystem.IsDramaFinished(data.dramaID);
                                ShowGuide();
                            });
                        hasDrama = true;
                        break;
                    }
                }
            }
            if (!hasDrama)
            {
                ShowGuide();
                // The camp drama runs only when no guide UI is showing or pending and the screen
                // opened with no focus, because ShowDrama leads on to sign-in.
                if (!guide.isGuideUIShowing && !guide.willShowGuide && _lastFocus == CampFocusType.None)
                {
                    ShowDrama();
                }
            }
        }
    }

    void OnBuildingLevelUp(int buildingId)
    {
        // Both level-up handlers delay the camp preview prompt until the upgrade visual has
        // finished.
        StartCoroutine(YieldWaitBuildingUp(() =>
            {
                GameLayer.GamePreviewSystem.TriggerPromptScene(PreviewTriggerScene.Camp);
            }));
    }

    void OnRoleLevelUp()
    {
        StartCoroutine(YieldWaitRoleUpUI(() =>
            {
                GameLayer.GamePreviewSystem.TriggerPromptScene(PreviewTriggerScene.Camp);
            }));
    }

    /// <summary>
    /// Polls once per frame, first until the upgrade particle becomes active and then until it goes
    /// inactive, so the action runs after the whole effect; if the particle never activates, the
    /// coroutine keeps waiting.
    /// </summary>
    private IEnumerator YieldWaitBuildingUp(Action action)
    {
        while (!CampController.Instance.buildingUpgrageParticle.activeInHierarchy)
        {
            yield return null;
        }

        while (CampController.Instance.buildingUpgrageParticle.activeInHierarchy)
        {
            yield return null;
        }
        action();
    }

    /// <summary>
    /// If no RoleLevelUPUI exists, the action runs at once inside StartCoroutine; otherwise it runs
    /// on the first frame after that UI is gone.
    /// </summary>
    private IEnumerator YieldWaitRoleUpUI(Action action)
    {
        while (RoleLevelUPUI.Instance != null)
        {
            yield return null;
        }

        action();
    }

    /// <summary>
    /// True only when the screen opened with no focus and the activity system has not marked the
    /// game post as shown; for example, None with GamePostShown false gives flag false and a result
    /// of true.
    /// </summary>
    bool gamePostNeedShowing { get {
        bool flag = false;
        flag |= _lastFocus != CampFocusType.None;
        flag |= GameLayer.ActivitySystem.GamePostShown;
        return !flag;
    } }
    public void ShowSignUI()
    {
        // Cleared on the first call, so the reward check further down reads the updated flag.
        GameLayer.RealtimePVPSystem.seasonRewardFirstCheck = false;

        // Sign-in is skipped while an active popup is open, while either sign-in flag is set,
        // while the camera is travelling, or while guide UI is showing or pending.
        if (UIManager.currentPopupUI != null && UIManager.currentPopupUI.gameObject.activeInHierarchy)
            return;

        if (GameLayer.QuestSystem.singIn.daySignNum == 1 || GameLayer.RoleSystem.sign || Camera.main.GetComponent<CameraController>().CameraTravelling)
            return;

        if (GameLayer.GuideSystem.isGuideUIShowing || GameLayer.GuideSystem.willShowGuide)
        {
            return;
        }

        // Shows the game post if it still needs showing; otherwise opens sign-in, unless guide UI
        // is showing or an active drama controller exists.
        Action postAndSignAction = delegate()
        {
            if (gamePostNeedShowing)
            {
                UIManager.ShowFrontMsgBox<GamePostUI>("UIPrefabs/FrontUI/GamePostUI", box =>
                {
                });

            }
            else if (!GameLayer.GuideSystem.isGuideUIShowing)
            {
                if (DramaUIController.current == null || !DramaUIController.current.gameObject.activeInHierarchy)
                {
                    UIManager.TogglePopupUI("UIPrefabs/SignInUI");
                }
            }
        };

        // 没领过声望地位赛上赛季奖励的话 优先弹出
        if (GameLayer.RealtimePVPSystem.seasonRewardRemained && GameLayer.RealtimePVPSystem.seasonRewardFirstCheck)
        {
            UIManager.ShowPopupUI<UIRealtimePvpSeasonReward>("UIPrefabs/UIRealtimePvpSeasonReward", ui =>
            {
                ui.OnCloseEvent = postAndSignAction;
            });
        }
        else
        {
            postAndSignAction();
        }
    }

    public void OnBattle()
    {
        // Clears the map focus and selects mainland 1 before loading the map, as the function
        // bar's battle button does in the camp.
        IMapSystem mapSys = GameLayer.MapSystem;
        mapSys.focus = MapFocusType.None;
        mapSys.currentMainlandID = 1;
        SceneLoading.inst.LoadScene("MapScene");
    }

    public void OnQuest()
    {
        UIManager.TogglePopupUI("UIPrefabs/QuestUI");
    }
  
    public void OnMerHall()
    {
        // Records the camp as the return scene before loading the mercenary scene additively.
        MercenaryHall.scene = MercenaryHall.BackScene.CAMP;
        Application.LoadLevelAdditive("MercenaryScene");
    }

    public void OnTravellerBar()
    {
        Application.LoadLevelAdditive(CF.SCENE_ALTARSCENE);
    }

    public void ShowChat()
    {
        chatUI.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    public void OnFeedback()
    {
        PlayerSetting.Feedback();
    }

    public void OnInvasionWarningClick()
    {
        UIManager.ShowPopupUI<UIInvasionDefence>("UIPrefabs/UIInvasionDefence", ui =>
        {
            ui.ShowRecordContent();
        });
    }

    void OnInvasionWarningChanged()
    {
        bool isThereInvasion = GameLayer.CampSystem.invasionWarning;
        _invasionWarningBtn.SetActive(isThereInvasion);
    }

    /// <summary>
    /// Plays the camp map drama, then the camp preview prompt, whose completion moves on to
    /// ShowSignUI.
    /// </summary>
    void ShowDrama()
    {
        GameLayer.DramaSystem.TriggerDramaSystem((int)PlotSceneID.CAMP_MAP, delegate()
        {
            GameLayer.GamePreviewSystem.TriggerPromptScene(PreviewTriggerScene.Camp, ShowSignUI);
        });
    }
    /// <summary>
    /// Registers guide targets, then shows the one guide the guide system picks. Map guides target
    /// the function bar's map button, and building guides target CampController building units. If
    /// the pick is a building guide, the camera first travels to the building with input blocked
    /// and the guide is shown on arrival; otherwise ShowGuideInParams shows it in place.
    /// </summary>
    void ShowGuide()
    {
        var guideSys = GameLayer.GuideSystem;
        guideSys.AddGuideParam((int)GuideID.MapButton, 0, mapButtonGo, null, null);
        guideSys.AddGuideParam((int)GuideID.CampSuitGet, 0, mapButtonGo, null, null);
        guideSys.AddGuideParam((int)GuideID.CampBtnExitActivity, 0, mapButtonGo, null, null);
        // The capacity of 5 covers the two fixed entries plus up to three conditional ones added
        // below.
        List<GuideParamInfo> buildingGuideInfos = new List<GuideParamInfo>(5)
            {
              new GuideParamInfo((int)GuideID.CampFirst_Btn1, 0, CampController.Instance.GetBuildingUnit(BUILDING_ID.StrengthenBuilding).gameObject, null, null),
              new GuideParamInfo((int)GuideID.Newbee_ChallengeBtn, 0, CampController.Instance.GetBuildingUnit(BUILDING_ID.StrengthenBuilding).gameObject, null, null),
            };


        if (guideSys.IsCurrentGuideStep((int)GuideID.CampMainline, 0))
        {
            GuideBaseData guideData = guideSys.GetGuideBaseData((int)GuideID.CampMainline);
            // The mainline guide's building comes from its guide data rather than a fixed building
            // ID.
            buildingGuideInfos.Add(new GuideParamInfo((int)GuideID.CampMainline, 0, CampController.Instance.GetBuildingUnit(guideData.condBuildingID).gameObject, null, null));
        }
        if (guideSys.IsCurrentGuideStep((int)GuideID.CampChallengePVE, 0))
            buildingGuideInfos.Add(new GuideParamInfo((int)GuideID.CampChallengePVE, 0, CampController.Instance.GetBuildingUnit(BUILDING_ID.DailyChallenge).gameObject, null, null));
        if (guideSys.IsCurrentGuideStep((int)GuideID.InvasionDefence, 0))
            buildingGuideInfos.Add(new GuideParamInfo((int)GuideID.InvasionDefence, 0, CampController.Instance.GetBuildingUnit(BUILDING_ID.InvasionDefence).gameObject, null, null));

        foreach (GuideParamInfo info in buildingGuideInfos)
        {
            guideSys.AddGuideParam(info);
        }

        bool foundStrenBuildingGuideInfo = false;
        // The pick is matched against the building list by guide ID and step to decide whether the
        // camera has to move.
        GuideParamInfo param = guideSys.GetGuideParamShouldShow();
        if (param != null)
        {
            foreach (GuideParamInfo info in buildingGuideInfos)
            {
                if (info.guideID == param.guideID && info.step == param.step)
                {
                    foundStrenBuildingGuideInfo = true;
                    break;
                }
            }

            if (foundStrenBuildingGuideInfo)
            {
                CameraController conCamera = Camera.main.GetComponent<CameraController>();
                UIManager.ShowInteractionBlock(true);
                conCamera.TravelTo(param.targetGo.transform.position, delegate()
                {
                    GameLayer.GuideSystem.ShowGuide(param);
                    UIManager.ShowInteractionBlock(false);
                }, true);
            }
            else
                guideSys.ShowGuideInParams();
        }
    }

    /// <summary>
    /// Delegates to the function bar clone, so it works only once Start has created it; the Guild
    /// focus case calls it after that point.
    /// </summary>
    public void ShowCorps()
    {
        _playerFunctionInstance.OnGuildClick();
    }

    public void OnActivityClick() {
        UIManager.ShowFrontMsgBox<PromotionDetailUI>("UIPrefabs/FrontUI/PromotionDetailUI", ui => {
            ui.ResetPromotionData(GameLayer.PaySystem.AvailablePromotionClipData);
        });
    }

    /// <summary>
    /// The end time is the promotion start plus m_uEndTime seconds. Hours are total hours, so they
    /// can exceed 23, while minutes and seconds are the remainder: 27h 5m 9s left formats as 27,
    /// 05, 09. Once time runs out the label keeps its last text, and the widget is hidden only when
    /// OnGoodsPromotionChange runs.
    /// </summary>
    void Update() {
        if (_activityWidget.activeInHierarchy) {
            GoodsPromotionCliData currentData = GameLayer.PaySystem.AvailablePromotionClipData;
            DateTime endTime = GameLayer.PaySystem.goodsPromotionStartTime.AddSeconds(currentData.m_uEndTime);
            TimeSpan diff = endTime - DateTime.Now;
            if (diff.TotalSeconds > 0) {
                int hours = (int)diff.TotalHours;
                _activityTickerLabel.text = Localization.Format("goods_promotion_timeformat", hours.ToString("00"), diff.Minutes.ToString("00"), diff.Seconds.ToString("00"));
            }
        }
    }

    /// <summary>
    /// Uses the same end-time rule as Update to decide visibility; with no promotion data the
    /// widget is hidden and no time is computed.
    /// </summary>
    void OnGoodsPromotionChange() {
        GoodsPromotionCliData currentData = GameLayer.PaySystem.AvailablePromotionClipData;
        if (currentData == null) {
            _activityWidget.SetActive(false);
            return;
        }
        DateTime endTime = GameLayer.PaySystem.goodsPromotionStartTime.AddSeconds(currentData.m_uEndTime);
        TimeSpan diff = endTime - DateTime.Now;
        _activityWidget.SetActive(diff.TotalSeconds > 0);
    }
}
