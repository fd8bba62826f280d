/*
 * Runs the battle scene's interface. Awake registers the shared instance and subscribes to battle
 * events. Start then takes one of several setup paths: a replay that plays at once; a live
 * real-time PvP match that prepares everything and waits for the opponent; or a normal battle,
 * where the player picks heroes and spells from a bottom table that slides up. Control passes to
 * the battle controller's Go either directly or when StartGame slides that table back down. Almost
 * all battle state is read from the BattleController singleton and its context. This class keeps
 * only UI state, and OnDestroy removes the listeners and coroutines it started.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using Battle.Data;
using Facebook;
using UnityEngine;
using Color = UnityEngine.Color;
using Debug = UnityEngine.Debug;

/// <summary>
/// Awake caches BattleController.Instance, and later methods use it without a null check, so the
/// controller must exist before this component wakes.
/// </summary>
public class BattleUI : MonoBehaviour
{
    /// <summary>
    /// Remaining attack rounds at or below this value count as an emergency: the round label turns
    /// to the red style and each UpdateAtkRound call adds a HUD bubble. With 5 rounds left it is an
    /// emergency; with 6 it is not.
    /// </summary>
    private const int emergencyRound = 5;

    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy only while it still points to this object, so a
    /// newer instance that woke before this one was destroyed keeps its reference.
    /// </summary>
    public static BattleUI Instance;

    private BattleController _battleController;

    public UIBattleControllWidget controlWidget;

    /// <summary>
    /// Created in Start from actionBarPrefab under either the real-time PvP anchor or the common
    /// anchor. It is null until Start runs.
    /// </summary>
    public BattleSceneActionBar actionBar { get; private set; }
    public GameObject actionBarPrefab;
    public GameObject commonActionBarAnchor;
    public GameObject realtimePvpActionBarAnchor;

    public GameObject topWidget;

    public BuffTip buffTip;

    public InvasionRewardTip invasionRewardTip;

    //battle count desc
    public UILabel battleCntLabel;

    public GameObject treausreBox;
    /// <summary>
    /// Guild invasion battles show the gold and material counters, and other non-replay battles
    /// show the treasure counter; Start chooses which roots are active.
    /// </summary>
    public UILabelPop _treasureLabel;
    public GameObject _treasureLabelRoot;
    public UILabelPop _goldLabel;
    public GameObject _goldLabelRoot;
    public UILabelPop _materialLabel;
    public GameObject _materialLabelRoot;

    public Transform _bottomButtons;
    public Transform _bottomTransform;

    public GameObject _heroCellPrefab;
    public UIGrid _heroTable;
    public GameObject _heroTableRoot;
    public UIDisableButton _gameStartBtn;
    public GameObject heroAttributeBar;

    public UIDisableButton _accelerateBtn;
    public UIDisableButton _autoBtn;
    public UIBoxBase _settingUI;

    public UISprite _accelerateSprite;
    public UISprite _pauseBgSprite;
    public UISprite _pauseFgSprite;

    public CharacterBar bossBar;

    public GameObject _heroAssistTag;

    public GameObject _atkRound;
    public UILabel _atkRoundLeftLabel;

    /// <summary>
    /// Re-read from the controller on every access, so it flips to true as rounds run out without
    /// any stored flag.
    /// </summary>
    private bool _emergency
    {
        get { return _battleController.ActorAtkRoundLeft <= emergencyRound; }
    }

    public HUDText _hudTxt;
    public GameObject _heroTab;
    public GameObject _alchemyTab;

    public GameObject _invasionTimerContainer;
    public UILabel _invasionTimerLabel;

    //replay panel
    public GameObject _replayPanel;
    public UISprite attackHeadSprite;
    public UILabel attackRoleName;
    public UILabel attackLeadership;
    public UISprite defenceHeadSprite;
    public UILabel defenceRoleName;
    public UILabel defenceLeadership;
    public GameObject defenceRoot;

    public GameObject _bottomPanel;
    public GameObject _topLeftPanel;
    public GameObject _topRightPanel;

    public UILabelStyle _roundLabelStyle;
    /// <summary>
    /// Style names that UpdateAtkRound assigns to _roundLabelStyle, depending on _emergency.
    /// </summary>
    private string _normalRoundStyle = "NumberWhiteLight";
    private string _emergencyRoundStyle = "NumberRedLight";

    /// <summary>
    /// Number of drop boxes already shown in the treasure label. UpdateTreasureLabel raises it by
    /// at most one per call toward the controller's dropped total.
    /// </summary>
    private int _dropBoxNum;

    public int dropBoxNum
    {
        get { return _dropBoxNum; }
    }

    /// <summary>
    /// Mirrors Awake and removes the same listeners under the same isRealtimePvp condition. That
    /// flag must read the same value here as in Awake, or the two sets of listeners would not
    /// match.
    /// </summary>
    void OnDestroy()
    {
        // Stops the invasion timer and the PvP round and battle-time coroutines, which were all
        // started by name, so none of them writes to labels during teardown.
        StopAllCoroutines();

        _battleController.context.onQuitReplay -= OnQuitReplay;
        if (_battleController.isRealtimePvp)
        {
            EventManager.Instance.RemoveListener<BattleSubstitutionEvent>(OnBattleSubstitute);
            EventManager.Instance.RemoveListener<RealtimePvpRoundWaitingStartEvent>(OnRealtimePvpRoundWaitingStart);
            EventManager.Instance.RemoveListener<RealtimePvpRoundWaitingStopEvent>(OnRealtimePvpRoundWaitingStop);
            EventManager.Instance.RemoveListener<RealtimePvpRoundWaitingFinishEvent>(OnRealtimePvpRoundWaitingFinish);
            EventManager.Instance.RemoveListener<RealtimePvpQuickFightEnterEvent>(OnRealtimePvpQuickFightEnter);
        }
        EventManager.Instance.RemoveListener<BattleFinishEvent>(OnBattleFinish);
        EventManager.Instance.RemoveListener<BattleTurnChangeEvent>(OnBattleTurnChange);
        ResFlyManager.ClearFlyRes();

        // Both HUD texts were added under UIManager's tip root, not under this object, so they do
        // not go away with it and are destroyed here.
        if (_realtimePvpSuddenDeathHudText)
        {
            Destroy(_realtimePvpSuddenDeathHudText.gameObject);
        }
        if (_realtimePvpCountDownHudText)
        {
            Destroy(_realtimePvpCountDownHudText.gameObject);
        }
        if (Instance == this) Instance = null;
    }

    void Awake()
    {
        // Stretches this widget to fill the screen before anything else lays out against it.
        DRAVEVANHelper.SetWidgetFullScreen(GetComponent<UIWidget>(), true, UIFullScreenWidget.FullScreenWidgetScalingMode.Fill);
        Instance = this;
        _battleController = BattleController.Instance;

        // The volume icon starts from the music mute flag; OnSwitchVolume keeps the two in step
        // afterward.
        _volumeOn = !AudioGame.musicMute;
        volumeSprite.spriteName = _volumeOn ? "btn_icon_volume_on" : "btn_icon_volume_off";

        // The substitution and round-waiting listeners are added only in real-time PvP. The finish
        // and turn-change listeners are added in every mode, and OnBattleTurnChange filters by
        // mode itself.
        if (_battleController.isRealtimePvp)
        {
            EventManager.Instance.AddListener<BattleSubstitutionEvent>(OnBattleSubstitute);
            EventManager.Instance.AddListener<RealtimePvpRoundWaitingStartEvent>(OnRealtimePvpRoundWaitingStart);
            EventManager.Instance.AddListener<RealtimePvpRoundWaitingStopEvent>(OnRealtimePvpRoundWaitingStop);
            EventManager.Instance.AddListener<RealtimePvpRoundWaitingFinishEvent>(OnRealtimePvpRoundWaitingFinish);
            EventManager.Instance.AddListener<RealtimePvpQuickFightEnterEvent>(OnRealtimePvpQuickFightEnter);
        }
        EventManager.Instance.AddListener<BattleFinishEvent>(OnBattleFinish);
        EventManager.Instance.AddListener<BattleTurnChangeEvent>(OnBattleTurnChange);
    }

    /// <summary>
    /// Counts down to 480 seconds after the context's invasion start time and writes mm:ss to the
    /// label about once a second. For example, a start 470 s ago shows 00:10. Start launches it by
    /// name so that StopInvasionBattleTimer can stop it by the same name.
    /// </summary>
    private IEnumerator ShowInvasionBattleTimer()
    {
        DateTime endTime = _battleController.context.invasionStartTime.AddSeconds(480);
        // If the start time is more than 480 s in the past, this value is negative: the label is
        // written once and the loop never runs.
        float timer = (float)(endTime - DateTime.Now).TotalSeconds;
        TimeSpan ts = TimeSpan.FromSeconds(timer);
        _invasionTimerLabel.text = ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        while (timer > 0)
        {
            yield return new WaitForSeconds(1f);
            // The remaining time is recomputed from the clock on each pass instead of being
            // decremented, so late frames do not make the display drift.
            timer = (float)(endTime - DateTime.Now).TotalSeconds;
            ts = TimeSpan.FromSeconds(timer);
            _invasionTimerLabel.text = ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        }
    }

    /// <summary>
    /// Builds the UI for the current mode. A replay hides the controls and starts playback at once,
    /// or finishes at once when the player team is empty. A non-replay real-time PvP match prepares
    /// the UI and the controller, shows the waiting panel and signals readiness. Any other
    /// non-replay battle waits for drama trigger 4 and then either slides up the hero table or, on
    /// the first battle show, starts the fight directly.
    /// </summary>
    void Start()
    {
        controlWidget.battleController = _battleController;
        bool replay = _battleController.context.replay;
        // Runs first, so the replay panel and the main panels are in their base state before the
        // mode-specific steps below switch individual parts on or off.
        SetControlPanelState(replay);

        buffTip.gameObject.SetActive(false);
        invasionRewardTip.gameObject.SetActive(false);

        // init action bar
        UpdateAtkRound();

        bool isRealtimePvp = _battleController.isRealtimePvp;

        if (isRealtimePvp)
        {
            // Both branches must assign actionBar, because later steps activate it without
            // checking for null.
            actionBar = NGUITools.AddChild(realtimePvpActionBarAnchor, actionBarPrefab).GetComponent<BattleSceneActionBar>();
        }
        else
        {
            actionBar = NGUITools.AddChild(commonActionBarAnchor, actionBarPrefab).GetComponent<BattleSceneActionBar>();
        }
        // The normal top widget and the PvP alternates and scores group are never shown together.
        topWidget.SetActive(!isRealtimePvp);
        _realtimePvpAltAndScores.SetActive(isRealtimePvp);
        if (isRealtimePvp)
        {
            InitRealtimePvpTopBar();
            // In real-time PvP the rounds-left text is hidden, although UpdateAtkRound still
            // writes to it.
            _atkRoundLeftLabel.enabled = false;
            InitRealtimePvpAlternatesUi();
        }

        if (!replay)
        {
            ShowFunBtns(false);
            actionBar.gameObject.SetActive(false);
            _atkRound.SetActive(false);
            controlWidget.ShowStartButton(false, null);
            
            // Battle type 10 is treated as a guild invasion: the gold and material counters and
            // the countdown replace the treasure counter.
            bool guildInvasion = _battleController.context.battleType == 10;
            _treasureLabelRoot.SetActive(!guildInvasion);
            _goldLabelRoot.SetActive(guildInvasion);
            _materialLabelRoot.SetActive(guildInvasion);
            _invasionTimerContainer.SetActive(guildInvasion);
            if (guildInvasion)
            {
                StartCoroutine("ShowInvasionBattleTimer");
            }
            if (guildInvasion)
            {
                // Counters start at zero with the second argument false; later updates pass true.
                _goldLabel.SetText("0", false);
                _materialLabel.SetText("0", false);
            }
            else
			{
				_treasureLabel.SetText("0", false);
			}

            // Sets the PvP panel again for this mode, because SetControlPanelState turned it on
            // for every non-replay battle.
            _realtimePvpPanel.SetActive(isRealtimePvp);
            _bottomButtons.gameObject.SetActive(!isRealtimePvp);
            if (isRealtimePvp)
            {
                PrepareForBattle();
                // With the real-time auto option on, the bottom buttons hidden just above are
                // shown after all and moved up by 60 units.
                if (BootScript.Instance.realtimePvpAuto)
                {
                    Vector3 pos = _bottomButtons.localPosition;
                    pos.y += 60f;
                    _bottomButtons.localPosition = pos;
                    _bottomButtons.gameObject.SetActive(true);
                }
                // A PvP match runs at Scale3 speed; OnBattleFinish switches it back to Scale1.
                SetRealtimePvpAccelerate();
                _realtimePvpSubstituteBtn.SetActive(false);
                _heroTableRoot.SetActive(false);
                ShowFunBtns(true);
                actionBar.gameObject.SetActive(true);
                _atkRound.SetActive(true);
                // UI preparation comes first and the controller's icon and battle preparation
                // second, the same order used on the other start paths.
                _battleController.InitCharactersIcon();
                _battleController.PrepareForBattle();
                _pvpWaiting.gameObject.SetActive(true);
                _pvpWaiting.Show();
                LoadAndResetRealtimePvpChat();
                StartCoroutine("RealtimePvpBattleTimeRemainingUpdateCoroutine");
                // Readiness is signalled only after the waiting panel, the chat and the
                // remaining-time coroutine are in place.
                _battleController.context.OnRealtimePvpGetReady();
                PlayBattleMusic();
            }
            else
            {
                // A normal battle shows the hero table after drama trigger 4. If the scene is
                // still loading, the trigger is deferred until loading finishes.
                if (!_battleController.isFirstBattleShow)
                {
                    if (SceneLoading.inst.isLoading)
                    {
                        SceneLoading.inst.AddOnLoadingFinished(() => { GameLayer.DramaSystem.TriggerDramaSystem(4, TweenAndRefreshHeroTable); });
                    }
                    else
                    {
                        GameLayer.DramaSystem.TriggerDramaSystem(4, TweenAndRefreshHeroTable);
                    }
                }
                else
                {
                    // The first battle show skips hero selection. After the drama it prepares and
                    // starts the controller directly, switches off control input and moves the
                    // boss bar to its top position.
                    GameLayer.DramaSystem.TriggerDramaSystem(4, () =>
                    {
                        PrepareForBattle();
                        controlWidget.interactive = false;
                        _battleController.InitCharactersIcon();
                        _battleController.PrepareForBattle();
                        _battleController.Go();
                        PositionBossCharacterBarOnTop();
                        PlayBattleMusic();
                    });
                }
            }
        }
        else
        {
            // In a replay, an empty player team ends the battle through OnFinished(false, 0)
            // without starting playback.
            PrepareForBattle();
            if (_battleController.PlayerTeam.Count == 0)
            {
                _battleController.context.OnFinished(false, 0);
            }
            else
            {
                if (_battleController.isRealtimePvp)
                {
                    _realtimePvpReplayScoreRoot.SetActive(true);
                    _realtimePvpReplayScoreLabel.text = _battleController.context.realtimePvpPlayerScore.ToString();
                }
                else
                {
                    _realtimePvpReplayScoreRoot.SetActive(false);
                }
                // A replay always starts at Scale1. OnQuitReplay is hooked here so that quitting
                // resumes time and resets the speed, and OnDestroy unhooks it.
                ResetReplayAccelerate();
                _battleController.context.onQuitReplay += OnQuitReplay;
                _battleController.InitCharactersIcon();
                _battleController.PrepareForBattle();
                // The round counter is hidden for the first battle show, matching UpdateAtkRound,
                // which returns early in that case.
                _atkRound.SetActive(!_battleController.isFirstBattleShow);
                _battleController.Go();
                PlayBattleMusic();
            }
        }
    }

    /// <summary>
    /// Chooses music by the loading scene's name and falls back to the default battle track when
    /// the lookup returns no clip.
    /// </summary>
    private void PlayBattleMusic()
    {
        string loadingName = SceneLoading.inst.loadingName;
        AudioClip clip = AudioGame.Instance.GetBattleSceneMusic(loadingName);
        if (!clip)
            clip = AudioGame.Instance.musicDefaultBattleScene;
        AudioManager.Instance.PlayMusic(clip);
    }

    /// <summary>
    /// Entry point of hero selection. It blocks input, prepares the UI and the controller, and one
    /// frame later slides the table up and fills it. The input block is lifted by the finish
    /// callback that TweenHeroTable sets.
    /// </summary>
    void TweenAndRefreshHeroTable()
    {
        PlayBattleMusic();

        UIManager.ShowInteractionBlock(true);
        PrepareForBattle();
        BootScript.Instance.DelayActionForFrames((() =>
        {
            TweenHeroTable();
            RefreshHeroTable();
        }), 1);
    }

    /// <summary>
    /// Used by every start path: the control widget is set up first, then the controller's battle
    /// initialisation runs.
    /// </summary>
    void PrepareForBattle()
    {
        controlWidget.InitBattleUI();
        _battleController.InitForBattle();
    }

    public void StopInvasionBattleTimer()
    {
        StopCoroutine("ShowInvasionBattleTimer");
    }

    /// <summary>
    /// Does nothing during the first battle show. Otherwise it sets the round style and text from
    /// the remaining rounds and, in an emergency, adds a new HUD bubble on every call, so each
    /// update in the last five rounds shows another bubble.
    /// </summary>
    public void UpdateAtkRound()
    {
        if (_battleController.isFirstBattleShow)
        {
            return;
        }
        _roundLabelStyle.style = _emergency ? _emergencyRoundStyle : _normalRoundStyle;
        _atkRoundLeftLabel.text = Localization.Format("attack_round_desc", _battleController.ActorAtkRoundLeft);
        if (_emergency)
        {
            string hudcontent = Localization.Format("attack_round_bubble", _battleController.ActorAtkRoundLeft);
            _hudTxt.gameObject.SetActive(true);
            _hudTxt.Add(hudcontent);
        }
    }

    // 显示战斗信息面板;
    // 关闭手势操作, 设置默认的摄像机全显示位置;
    [ContextMenu("Tween Hero Table")]
    void TweenHeroTable()
    {
        // Snaps the skill and spell backgrounds and the spell button to their anchors once and
        // then detaches them, so they stay where they are while the bottom panel moves.
        ResetSkillAndSpellBackgroundAnchor();
        _battleController.battleCameraController.StartSelectingHero();

        if (_battleController.context.battleType == 3)
        {
            ArenaBattleTip.ShowTip();
        }

        // The slide distance is the difference between the lowest edge of the bottom buttons and
        // the lowest edge of the whole bottom panel, both measured in the panel's space. If the
        // buttons' min.y is -100 and the panel's is -400, the panel rises by 300.
        Bounds panelBounds = NGUIMath.CalculateRelativeWidgetBounds(_bottomTransform, _bottomButtons);
        Bounds tableBounds = NGUIMath.CalculateRelativeWidgetBounds(_bottomTransform);
        // The TweenPosition is added only if it is missing and is then reused;
        // TweenHeroTableReverse gets this same component to slide the panel back down.
        TweenPosition tweenPos = NGUITools.AddMissingComponent<TweenPosition>(_bottomTransform.gameObject);
        tweenPos.method = UITweener.Method.EaseOut;
        tweenPos.from = _bottomTransform.localPosition;
        Vector3 v3 = tweenPos.from;
        v3.y += panelBounds.min.y - tableBounds.min.y;
        tweenPos.to = v3;
        // When the slide finishes, the input block is lifted and any pending tutorial guide chain
        // begins. Each step looks for the first unselected hero cell whose base id matches the
        // guide's mercenary id, scrolls to it, and moves to the next step when the player
        // completes it; most chains end on the start button. If a cell is not found, the chain
        // stops at that step.
        tweenPos.SetOnFinished(delegate()
        {
            UIManager.ShowInteractionBlock(false);
            if (GameLayer.GuideSystem.IsCurrentGuideStep(6, 2))
            {
                GuideData guideData = GameLayer.GuideSystem.GetGuideData(6, 2);
                int merId = guideData.mercenaryId;
                HeroCell j = _heroTable.GetChildList().Select(t => t.GetComponent<HeroCell>())
                    .FirstOrDefault(cell => cell && !cell.selected && cell.Data.BaseId == merId);
                if (j)
                {
                    DRAVEVANHelper.FocusOnTargetInScrollView(_heroTable.GetComponent<UIScrollView>(), j.transform);
                    GameLayer.GuideSystem.ShowGuide(6, 2, j.gameObject, delegate
                    {
                        GameLayer.GuideSystem.ShowGuide(6, 3, _gameStartBtn.gameObject);
                    });
                }
            }
            
            if (GameLayer.GuideSystem.IsCurrentGuideStep(13, 2))
            {
                GuideData guideData = GameLayer.GuideSystem.GetGuideData(13, 2);
                int merId = guideData.mercenaryId;
                // The query is lazy, so each later FirstOrDefault reads the table's children again
                // and sees cells selected in earlier steps.
                IEnumerable<HeroCell> cellQuery = _heroTable.GetChildList().Select(t => t.GetComponent<HeroCell>());
                HeroCell j = cellQuery
                    .FirstOrDefault(cell => cell && !cell.selected && cell.Data.BaseId == merId);
                if (j)
                {
                    DRAVEVANHelper.FocusOnTargetInScrollView(_heroTable.GetComponent<UIScrollView>(), j.transform);
                    GameLayer.GuideSystem.ShowGuide(13, 2, j.gameObject,
                        () =>
                        {
                            GuideData guideData2 = GameLayer.GuideSystem.GetGuideData(13, 3);
                            int merId2 = guideData2.mercenaryId;
                            HeroCell k = cellQuery.FirstOrDefault(cell => cell && !cell.selected && cell.Data.BaseId == merId2);
                            if (k)
                            {
                                DRAVEVANHelper.FocusOnTargetInScrollView(_heroTable.GetComponent<UIScrollView>(), k.transform);
                                GameLayer.GuideSystem.ShowGuide(13, 3, k.gameObject,
                                    () =>
                                    {
                                        GameLayer.GuideSystem.ShowGuide(13, 4, _gameStartBtn.gameObject);
                                    });
                            }
                        });
                }
            }
            
            if (GameLayer.GuideSystem.IsCurrentGuideStep(15, 2))
            {
                GuideData guideData = GameLayer.GuideSystem.GetGuideData(15, 2);
                int merId = guideData.mercenaryId;
                IEnumerable<HeroCell> cellQuery = _heroTable.GetChildList().Select(t => t.GetComponent<HeroCell>());
                HeroCell j = cellQuery
                    .FirstOrDefault(cell => cell && !cell.selected && cell.Data.BaseId == merId);
                if (j)
                {
                    DRAVEVANHelper.FocusOnTargetInScrollView(_heroTable.GetComponent<UIScrollView>(), j.transform);
                    GameLayer.GuideSystem.ShowGuide(15, 2, j.gameObject,
                        () =>
                        {
                            GuideData guideData2 = GameLayer.GuideSystem.GetGuideData(15, 3);
                            int merId2 = guideData2.mercenaryId;
                            HeroCell k = cellQuery.FirstOrDefault(cell => cell && !cell.selected && cell.Data.BaseId == merId2);
                            if (k)
                            {
                                DRAVEVANHelper.FocusOnTargetInScrollView(_heroTable.GetComponent<UIScrollView>(), k.transform);
                                GameLayer.GuideSystem.ShowGuide(15, 3, k.gameObject,
                                    () =>
                                    {
                                        GameLayer.GuideSystem.ShowGuide(15, 4, _gameStartBtn.gameObject);
                                    });
                            }
                        });
                }
            }
            
            if (GameLayer.GuideSystem.IsCurrentGuideStep(23, 2))
            {
                GuideData guideData = GameLayer.GuideSystem.GetGuideData(23, 2);
                int merId = guideData.mercenaryId;
                IEnumerable<HeroCell> cellQuery = _heroTable.GetChildList().Select(t => t.GetComponent<HeroCell>());
                HeroCell j = cellQuery
                    .FirstOrDefault(cell => cell && !cell.selected && cell.Data.BaseId == merId);
                if (j)
                {
                    DRAVEVANHelper.FocusOnTargetInScrollView(_heroTable.GetComponent<UIScrollView>(), j.transform);
                    GameLayer.GuideSystem.ShowGuide(23, 2, j.gameObject,
                        () =>
                        {
                            GuideData guideData2 = GameLayer.GuideSystem.GetGuideData(23, 3);
                            int merId2 = guideData2.mercenaryId;
                            HeroCell k = cellQuery.FirstOrDefault(cell => cell && !cell.selected && cell.Data.BaseId == merId2);
                            if (k)
                            {
                                DRAVEVANHelper.FocusOnTargetInScrollView(_heroTable.GetComponent<UIScrollView>(), k.transform);
                                GameLayer.GuideSystem.ShowGuide(23, 3, k.gameObject,
                                    () =>
                                    {
                                        GuideData guideData3 = GameLayer.GuideSystem.GetGuideData(23, 4);
                                        int merId3 = guideData3.mercenaryId;
                                        HeroCell l = cellQuery.FirstOrDefault(cell => cell && !cell.selected && cell.Data.BaseId == merId3);
                                        if (l)
                                        {
                                            DRAVEVANHelper.FocusOnTargetInScrollView(_heroTable.GetComponent<UIScrollView>(), l.transform);
                                            GameLayer.GuideSystem.ShowGuide(23, 4, l.gameObject,
                                                () =>
                                                {
                                                    GameLayer.GuideSystem.ShowGuide(23, 5, _gameStartBtn.gameObject);
                                                });
                                        }
                                    });
                            }
                        });
                }
            }

            // Guide 34 points first at the alchemy tab, then at the first spell item that has
            // data, then at the hero tab, then at three heroes in turn, and finally at the start
            // button.
            if (GameLayer.GuideSystem.IsCurrentGuideStep(34, 3))
            {
                GameLayer.GuideSystem.ShowGuide(34, 3, _alchemyTab, () =>
                {
                    SpellItem spellItem = null;
                    // Takes the first child in grid order that carries spell data; slots without
                    // spell data are skipped.
                    for (int i = 0; i < _spellTable.transform.childCount; i++)
                    {
                        SpellItem spell = _spellTable.transform.GetChild(i).GetComponent<SpellItem>();
                        if (spell && spell.SpellData != null)
                        {
                            spellItem = spell;
                            break;
                        }
                    }
                    if (spellItem)
                    {
                        GameLayer.GuideSystem.ShowGuide(34, 4, spellItem.gameObject, () =>
                        {
                            GameLayer.GuideSystem.ShowGuide(34, 5, _heroTab, () =>
                            {
                                GuideData guideData = GameLayer.GuideSystem.GetGuideData(34, 6);
                                int merId = guideData.mercenaryId;
                                IEnumerable<HeroCell> cellQuery = _heroTable.GetChildList().Select(t => t.GetComponent<HeroCell>());
                                HeroCell j = cellQuery
                                    .FirstOrDefault(cell => cell && !cell.selected && cell.Data.BaseId == merId);
                                if (j)
                                {
                                    DRAVEVANHelper.FocusOnTargetInScrollView(_heroTable.GetComponent<UIScrollView>(), j.transform);
                                    GameLayer.GuideSystem.ShowGuide(34, 6, j.gameObject,
                                        () =>
                                        {
                                            GuideData guideData2 = GameLayer.GuideSystem.GetGuideData(34, 7);
                                            int merId2 = guideData2.mercenaryId;
                                            HeroCell k = cellQuery.FirstOrDefault(cell => cell && !cell.selected && cell.Data.BaseId == merId2);
                                            if (k)
                                            {
                                                DRAVEVANHelper.FocusOnTargetInScrollView(_heroTable.GetComponent<UIScrollView>(), k.transform);
                                                GameLayer.GuideSystem.ShowGuide(34, 7, k.gameObject,
                                                    () =>
                                                    {
                                                        GuideData guideData3 = GameLayer.GuideSystem.GetGuideData(34, 8);
                                                        int merId3 = guideData3.mercenaryId;
                                                        HeroCell l = cellQuery.FirstOrDefault(cell => cell && !cell.selected && cell.Data.BaseId == merId3);
                                                        if (l)
                                                        {
                                                            DRAVEVANHelper.FocusOnTargetInScrollView(_heroTable.GetComponent<UIScrollView>(), l.transform);
                                                            GameLayer.GuideSystem.ShowGuide(34, 8, l.gameObject,
                                                                () =>
                                                                {
                                                                    GameLayer.GuideSystem.ShowGuide(34, 9, _gameStartBtn.gameObject);
                                                                });
                                                        }
                                                    });
                                            }
                                        });
                                }
                            });
                        });
                    }
                });
            }
        });
        // Playback starts only after the finish callback is set, so the callback runs at the end
        // of this slide.
        tweenPos.PlayForward();
    }

    /// <summary>
    /// Slides the bottom panel back to where it started. Only when that finishes are the function
    /// buttons restored, the table hidden and Go called, so the battle does not start while the
    /// panel is moving. It gets the TweenPosition that TweenHeroTable added.
    /// </summary>
    private void TweenHeroTableReverse()
    {
        _battleController.battleCameraController.RecoverToTop();
        TweenPosition tweenPos = _bottomTransform.GetComponent<TweenPosition>();
        tweenPos.delay = 0;
        tweenPos.method = UITweener.Method.EaseIn;
        // Input is blocked during the slide and released in the finish callback.
        UIManager.ShowInteractionBlock(true);
        tweenPos.PlayReverse();
        tweenPos.ResetToBeginning();
        tweenPos.SetOnFinished(delegate
        {
            ShowFunBtns(true);
            _heroTableRoot.SetActive(false);
            UIManager.ShowInteractionBlock(false);
            _battleController.Go();
        });
        tweenPos.PlayReverse();
    }
    
    /// <summary>
    /// Starts a normal battle from the start button. For battle types 5 and 7, the context's ladder
    /// or report start call is handed the start action to invoke; every other type runs it
    /// immediately. The action does nothing once the controller reports that the game has started.
    /// </summary>
    public void StartGame()
    {
        Action startAction = () =>
        {
            if (!_battleController.gameStarted)
            {
                _battleController.InitCharactersIcon();
                _battleController.PrepareForBattle();
                actionBar.gameObject.SetActive(true);
                _atkRound.SetActive(!_battleController.isFirstBattleShow);
                TweenHeroTableReverse();
            }
        };

        if (_battleController.context.battleType == 5)
        {
            _battleController.context.LadderBattleStart(startAction.Invoke);
        }
        else if (_battleController.context.battleType == 7)
        {
            _battleController.context.ReportBattleFieldBattleStart(startAction.Invoke);
        }
        else
        {
            startAction();
        }
    }

    // 添加正在出战的一名英雄, 并显示出战标签;
    void OnHeroCellClick(IconCell cell)
    {
        // Only hero cells respond; any other IconCell type is ignored.
        HeroCell hero = cell as HeroCell;
        if (!hero) return;

        // An unselected cell is added only while the assist on-stage list has fewer than three
        // entries and, in PvE-style battles, only if the hero meets the play data's constraint. A
        // selected cell is removed without further checks.
        if (!hero.selected)
        {
            PVEPlayData playData;
            bool pve = IsPVEBattle(out playData);

            List<BattleSelectionData> onStageList = _battleController.context.fightingOnstageList;
            int max = _battleController.context.assistFightOnStageList.Count;

            if (max < 3)
            {
                // playData is non-null only when pve is true, so the constraint is read only in
                // that case because of the && short-circuit.
                if (pve && !GameLayer.MercenarySystem.ConstraintSatisfied(hero.Data.BaseId, playData.constraint))
                {
                    // 不满足条件
                    UIManager.ShowBubbleWidget("不满足条件", Color.white, 20);
                    return;
                }

                _battleController.AddPlayerActor(hero.Data);
                SelectHeroCell(hero, true);
            }
        }
        else
        {
            _battleController.RemovePlayerActor(hero.Data);
            SelectHeroCell(hero, false);
        }
    }

    // 打开出战武将信息面板;
    void OnHeroCellLongPress(IconCell cell)
    {
        // The cast relies on this listener being attached only to hero cells, which
        // RefreshHeroTable does.
        UIManager.ShowFrontMsgBox<MerInfoBox>("UIPrefabs/FrontUI/MerInfoBox", (merInfoBox =>
        {
            merInfoBox.Show((cell as HeroCell).Data);
        }));
    }

    /// <summary>
    /// Sets the highlight and the selected flag together. Selecting always enables the start
    /// button. Deselecting disables it only when the assist on-stage list count is zero at that
    /// moment.
    /// </summary>
    void SelectHeroCell(HeroCell cell, bool select)
    {
        cell.HLightSprite.enabled = select;
        cell.selected = select;

        if (select)
        {
            _gameStartBtn.Enable(true);
        }
        else if(_battleController.context.assistFightOnStageList.Count == 0)
        {
            _gameStartBtn.Enable(false);
        }
    }

    /// <summary>
    /// Shows the wave as index + 1 out of the total, with both values kept at least 1. Index 0 with
    /// a maxBattleCount of 0 reads 1 of 1; index 2 of 5 reads 3 of 5.
    /// </summary>
    public void UpdateBattleCount()
    {
        int count = _battleController.context.maxBattleCount;
        count = count == 0 ? 1 : count;
        battleCntLabel.text = Localization.Format("battle_scene_wave_desc", Mathf.Max(1, _battleController.context.currentBattleIndex + 1), count);
    }

    /// <summary>
    /// The settings box opens only while the control widget accepts input.
    /// </summary>
    public void OnPauseBtn()
    {
        if (controlWidget.interactive)
        {
            _settingUI.Show(true);
        }
    }

    /// <summary>
    /// The settings box is closed on every call, but the quit request goes to the context only
    /// while the control widget is interactive.
    /// </summary>
    public void OnQuickClick()
    {
        _settingUI.Show(false);
        if (controlWidget.interactive)
        {
            _battleController.context.OnQuitClick();
        }
    }

    private void ShowFunBtns(bool show)
    {
        EnableAccelerateBtn(show);
        EnableAutoBattleBtn(show);
    }

    /// <summary>
    /// A disable is always applied, and an enable is applied only when function 0 is open. The
    /// final line then enables the button whenever neither the first-battle flag nor the guide flag
    /// is set, whatever the argument was.
    /// </summary>
    private void EnableAccelerateBtn(bool enable)
    {
        if (!enable || GameLayer.RoleSystem.IsFunctionOpen(0))
        {
            _accelerateBtn.Enable(enable);
        }

        if (!UIManager.showFirstBattle && !UIManager.Inst._showGuide) _accelerateBtn.Enable(true);
    }

    /// <summary>
    /// Same rule as EnableAccelerateBtn, but function 1 gates the auto-battle button.
    /// </summary>
    private void EnableAutoBattleBtn(bool enable)
    {
        if (!enable || GameLayer.RoleSystem.IsFunctionOpen(1))
        {
            _autoBtn.Enable(enable);
        }

        if (!UIManager.showFirstBattle && !UIManager.Inst._showGuide) _autoBtn.Enable(true);
    }

    /// <summary>
    /// Local copy of the music-on state, used to choose the icon. OnSwitchVolume flips it together
    /// with the helper's volume switch.
    /// </summary>
    private bool _volumeOn;
    public UISprite volumeSprite;

    public void OnSwitchVolume()
    {
        _volumeOn = !_volumeOn;
        volumeSprite.spriteName = _volumeOn ? "btn_icon_volume_on" : "btn_icon_volume_off";
        DRAVEVANHelper.SwitchGameVolume();
    }

    /// <summary>
    /// Raises the shown count by one only if the controller has dropped at least that many boxes,
    /// so several drops need several calls to catch up. With 2 shown and 4 dropped, the label
    /// becomes 3, and the next call makes it 4.
    /// </summary>
    public void UpdateTreasureLabel()
    {
        int idx = _dropBoxNum + 1;
        if (idx <= _battleController.boxNumberDroped)
        {
            _dropBoxNum = idx;
            _treasureLabel.SetText(idx.ToString(), true);
        }
    }

    public void ShowBossCharactorBar(bool show)
    {
        bossBar.gameObject.SetActive(show);
    }

    public void ShowBuffTip(Transform target, ActorController actor)
    {
        buffTip.ShowBuffTip(target, actor);
    }

    public void ShowInvasionRewardTip(int gold, int material)
    {
        invasionRewardTip.ShowTip(gold, material);
    }

    /// <summary>
    /// Floors the received amounts and sets a label only when its text changes, so the pop
    /// animation plays only on a real change. Gold of 12.7 shows 12 and stays there until it
    /// reaches 13.
    /// </summary>
    public void UpdateInvasionRewardLabel()
    {
        string goldText = Mathf.FloorToInt(_battleController.receivedInvasionGold).ToString();
        string materialText = Mathf.FloorToInt(_battleController.receivedInvasionMaterial).ToString();
        if (_goldLabel.text != goldText)
        {
            _goldLabel.SetText(goldText, true);
        }
        if (_materialLabel.text != materialText)
        {
            _materialLabel.SetText(materialText, true);
        }
    }

    /// <summary>
    /// Fixed absolute offsets of -475 and -375 make the boss bar 100 units tall at a set spot below
    /// its anchor targets. Only the first-battle-show path calls this.
    /// </summary>
    private void PositionBossCharacterBarOnTop()
    {
        UIWidget w = bossBar.GetComponent<UIWidget>();
        w.bottomAnchor.absolute = -475;
        w.topAnchor.absolute = -375;
    }

    /// <summary>
    /// A replay shows only the replay panel; otherwise the control widget and the bottom, top-left,
    /// top-right and PvP panels are shown. In a replay the attacker's icon, level and name are
    /// filled in, and the defender block is shown and filled only when the battle type is neither 9
    /// nor 11.
    /// </summary>
    private void SetControlPanelState(bool replay)
    {
        controlWidget.gameObject.SetActive(!replay);
        _replayPanel.SetActive(replay);
        _bottomPanel.SetActive(!replay);
        _topLeftPanel.SetActive(!replay);
        _topRightPanel.SetActive(!replay);

        _realtimePvpPanel.SetActive(!replay);

        if (replay)
        {
            BattleContext context = _battleController.context;
            bool showEnemyInfo = context.battleType != 9
                                && context.battleType != 11;

            defenceRoot.SetActive(showEnemyInfo);

            attackHeadSprite.spriteName = DRAVEVANHelper.GetRoleIconName(context.roleBaseID);
            attackLeadership.text = context.roleLv.ToString();
            attackRoleName.text = context.roleName;

            if (showEnemyInfo)
            {
                defenceHeadSprite.spriteName = DRAVEVANHelper.GetRoleIconName(context.enemyBaseID);
                defenceLeadership.text = context.enemyLv.ToString();
                defenceRoleName.text = context.enemyName;
            }
        }
    }

    public void OnReplayAccelerateClick()
    {
        BattleTime battleTime = _battleController.battleTime;
        // Toggles the speed between Scale1, the initial scale, and Scale2.
        if (battleTime.currentScale == BattleTime.Scale.Scale1)
        {
            battleTime.Switch(BattleTime.Scale.Scale2, false);
        }
        else if (battleTime.currentScale == BattleTime.Scale.Scale2)
        {
            battleTime.Switch(BattleTime.Scale.Scale1, false);
        }
        // Any scale other than Scale1 or Scale2 leaves the speed unchanged, but the icon is still
        // refreshed.
        SetAccelerateSprite();
    }

    public void OnReplayPauseClick()
    {
        // Toggles playback by asking PauseReplay for the opposite of the current paused state.
        PauseReplay(!_battleController.battleTime.paused);
    }

    /// <summary>
    /// Acts only when the requested state differs from the current one, so repeated calls with the
    /// same value change nothing. Resuming shows the red pause icon at 1.2 scale; pausing shows the
    /// blue resume icon moved 3 units to the right.
    /// </summary>
    private void PauseReplay(bool pause)
    {
        if (_battleController.battleTime.paused != pause)
        {
            _battleController.battleTime.Pause(pause);
            if (!pause)
            {
                _pauseFgSprite.spriteName = "btn_icon_pause";
                _pauseFgSprite.MakePixelPerfect();
                _pauseFgSprite.transform.localScale = Vector3.one * 1.2f;
                _pauseFgSprite.transform.localPosition = Vector3.zero;
                _pauseBgSprite.spriteName = "btn_bg_red";
            }
            else
            {
                _pauseFgSprite.spriteName = "btn_next_level";
                _pauseFgSprite.MakePixelPerfect();
                _pauseFgSprite.transform.localPosition = Vector3.right * 3;
                _pauseBgSprite.spriteName = "btn_bg_blue";
            }
            // 立即刷新;
            UIButton btn = _pauseBgSprite.GetComponent<UIButton>();
            // UIButton restores its stored normal sprite on the next state change, so the stored
            // sprite is updated here to keep the new background.
            btn.normalSprite = _pauseBgSprite.spriteName;
        }
    }

    /// <summary>
    /// Pauses while the confirmation box is open and remembers whether the replay was already
    /// paused. Yes quits. No resumes only if the replay had been running, so a replay the user
    /// paused stays paused.
    /// </summary>
    public void OnReplayQuitClick()
    {
        bool pauseState = _battleController.battleTime.paused;
        if (!pauseState)
        {
            PauseReplay(true);
        }
        UIManager.ShowConfirmBox(Localization.Get("warning_battle_replay_exit"), UIConfirmBox.ButtonType.YESNO, result =>
        {
            if (result == UIConfirmBox.ResultID.YES)
            {
                _battleController.context.QuitReplay();
            }
            else if (result == UIConfirmBox.ResultID.NO && !pauseState)
            {
                PauseReplay(false);
            }
        }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_terminate"));
    }

    /// <summary>
    /// Resets to Scale1 and updates the icon; used when a replay starts and when it is quit.
    /// </summary>
    private void ResetReplayAccelerate()
    {
        _battleController.battleTime.Switch(BattleTime.Scale.Scale1, true);
        SetAccelerateSprite();
    }

    /// <summary>
    /// Maps Scale1 and Scale2 to their icons; any other scale, such as the PvP Scale3, leaves the
    /// sprite name empty.
    /// </summary>
    private void SetAccelerateSprite()
    {
        string bg = string.Empty;
        if (_battleController.battleTime.currentScale == BattleTime.Scale.Scale1)
        {
            bg = "btn_icon_x1";
        }
        else if (_battleController.battleTime.currentScale == BattleTime.Scale.Scale2)
        {
            bg = "btn_icon_x2";
        }
        _accelerateSprite.spriteName = bg;
    }

    /// <summary>
    /// Called through context.onQuitReplay, so leaving a replay always resumes time and returns to
    /// normal speed.
    /// </summary>
    void OnQuitReplay()
    {
        PauseReplay(false);
        ResetReplayAccelerate();
    }

    #region 实时对战

    [Header("在线PVP")]
    public GameObject _realtimePvpPanel;
    public GameObject _realtimePvpAltAndScores;
    public GameObject _realtimePvpReplayScoreRoot;
    public UILabel _realtimePvpReplayScoreLabel;

    public GameObject _realtimePvpSubstituteBtn;
    public UITable _realtimePvpEnamyAltTable;
    public UITable _realtimePvpPlayerAltTable;
    public GameObject _realtimePvpAltHeroCellPrefab;
    public UIProgressBar _realtimePvpEnemyRemainingTimeBar;
    public UIProgressBar _realtimePvpPlayerRemainingTimeBar;
    public UILabel _realtimePvpWaitingLabel;
    public UILabel _realtimePvpEnemyBattleScoreLabel;
    public UILabel _realtimePvpPlayerBattleScoreLabel;

    public GameObject _realtimePvpTopBar;
    public GameObject _realtimePvpEnemyGuild;
    public UISprite _realtimePvpEnemyGuildIconSprite;
    public UILabel _realtimePvpEnemyNameLabel;
    public UILabel _realtimePvpEnemyLevelLabel;
    public UILabel _realtimePvpEnemyGuildNameLabel;
    public UILabel _realtimePvpEnemyScoreLabel;
    public UILabel _enemysTurnLabel;
    public UILabel _playersTurnLabel;
    public GameObject _changeTurnParticle;

    public UIPVPBattleStartWaiting _pvpWaiting;

    public UILabel _realtimePvpBattleTimeRemainingLabel;

    /// <summary>
    /// Set when the substitution box opens, so that the round-waiting-finish and battle-finish
    /// handlers can close it if it is still showing.
    /// </summary>
    private UIRealtimePvpChooseSubstitution _uiRealtimePvpChooseSubstitution;
    /// <summary>
    /// Both HUD texts are created under UIManager's tip root and are therefore destroyed explicitly
    /// in OnDestroy.
    /// </summary>
    private NumerialInfo _realtimePvpCountDownHudText;
    private NumerialInfo _realtimePvpSuddenDeathHudText;
    private UIRealtimePvpChat _realtimePvpChat;

    public Transform _topBarBackground;
    public Transform _skillPanelBackground;

    /// <summary>
    /// Opens the substitution box only while the controller is targeting and the actor being
    /// prepared belongs to the player team.
    /// </summary>
    public void OnRealtimePvpSubstituteClick()
    {
        if (_battleController.IsTargeting && _battleController.currentPreparingActor.IsPlayerTeam)
        {
            UIManager.ShowFrontMsgBox<UIRealtimePvpChooseSubstitution>("UIPrefabs/FrontUI/UIRealtimePvpChooseSubstitution", (ui =>
            {
                _uiRealtimePvpChooseSubstitution = ui;
                ui.Show(_battleController.context, OnRealtimePvpSubstitutionChoosen);
            }));
        }
    }

    /// <summary>
    /// Returns false if the hero is not among the player's alternates, if targeting has ended since
    /// the box opened, or if that alternate's actor exists and is dead. Otherwise it swaps the
    /// current actor's slot with the alternate as its action and returns true.
    /// </summary>
    bool OnRealtimePvpSubstitutionChoosen(int merId)
    {
        List<MercenaryData> altList = _battleController.context.playerAlternates;
        // SubstituteActorAsAction receives this position in playerAlternates, not the mercenary
        // id.
        int index = altList.FindIndex(sel => sel.BaseId == merId);
        if (index < 0)
        {
            return false;
        }

        // NOTE: 双重保险	
        if (!_battleController.IsTargeting)
        {
            return false;
        }
        ActorController actor = _battleController.playerAlternateTeam.Find(sel => sel.actorID == merId);
        if (actor != null && actor.IsDead)
        {
            return false;
        }

        int actingIndex = _battleController.currentPreparingActor.index;
        _battleController.SubstituteActorAsAction(ActorController.Team.Player, actingIndex, index);

        return true;
    }

    public void EnableSubstitutionBtn(bool enable)
    {
        _realtimePvpSubstituteBtn.SetActive(enable);
    }

    void InitRealtimePvpAlternatesUi()
    {
        InitRealtimePvpAlternatesTableUi(_realtimePvpEnamyAltTable, _battleController.context.enemyAlternates, false);
        InitRealtimePvpAlternatesTableUi(_realtimePvpPlayerAltTable, _battleController.context.playerAlternates, true);
    }

    /// <summary>
    /// Rebuilds the table's cells from the prefab, scales each one to 40 percent and binds child i
    /// to alternates[i], using i as its slot. OnBattleSubstitute depends on this when it picks a
    /// child by actor.index.
    /// </summary>
    void InitRealtimePvpAlternatesTableUi(UITable table, List<MercenaryData> alternates, bool playerTeam)
    {
        Transform parent = table.transform;
        parent.ResetListCount(_realtimePvpAltHeroCellPrefab, 10, 3, DRAVEVANHelper.ListDirection.DOWN, true);
        for (int i = 0; i < parent.childCount; ++i)
        {
            Transform trans = parent.GetChild(i);
            BattleHeroCell cell = trans.GetComponent<BattleHeroCell>();
            trans.localScale = new Vector3(0.4f, 0.4f, 1f);
            cell.SetHero(alternates[i], playerTeam, i);
        }
        table.Reposition();
    }

    /// <summary>
    /// Refreshes the cell at the substituted actor's slot, in the table of that actor's own team.
    /// </summary>
    void OnBattleSubstitute(BattleSubstitutionEvent e)
    {
        ActorController actor = e.actor;
        UITable table = actor.IsPlayerTeam ? _realtimePvpPlayerAltTable : _realtimePvpEnamyAltTable;
        BattleHeroCell cell = table.transform.GetChild(actor.index).GetComponent<BattleHeroCell>();
        cell.SetHero(actor);
    }

    void SetRealtimePvpAccelerate()
    {
        // Switches to the fastest speed used by live PvP; OnBattleFinish resets it to Scale1.
        _battleController.battleTime.Switch(BattleTime.Scale.Scale3, true);
    }

    /// <summary>
    /// Shows the timer bar of the team whose round it is and activates both turn labels;
    /// OnBattleTurnChange decides which label is enabled. The bar coroutine is started by name so
    /// that the stop event can end it.
    /// </summary>
    void OnRealtimePvpRoundWaitingStart(RealtimePvpRoundWaitingStartEvent e)
    {
        UIProgressBar bar = e.playerTeam ? _realtimePvpPlayerRemainingTimeBar : _realtimePvpEnemyRemainingTimeBar;
        bar.gameObject.SetActive(true);
        _enemysTurnLabel.gameObject.SetActive(true);
        _playersTurnLabel.gameObject.SetActive(true);
        StartCoroutine("RealtimePvpRemainingTimeUpdateCoroutine");
    }

    /// <summary>
    /// Takes the remaining time at the start as the full length, then each frame sets every active
    /// bar to remaining divided by that length. With 30 captured and 12 left, the bar is at 0.4. It
    /// runs until it is stopped.
    /// </summary>
    IEnumerator RealtimePvpRemainingTimeUpdateCoroutine()
    {
        float totalTime = _battleController.context.realtimePvpRoundRemainingTime;
        while (true)
        {
            float value = _battleController.context.realtimePvpRoundRemainingTime / totalTime;
            if (_realtimePvpEnemyRemainingTimeBar.gameObject.activeSelf) _realtimePvpEnemyRemainingTimeBar.value = value;
            if (_realtimePvpPlayerRemainingTimeBar.gameObject.activeSelf) _realtimePvpPlayerRemainingTimeBar.value = value;
            yield return null;
        }
    }

    /// <summary>
    /// Hides both bars and both turn labels, cancels any pending delayed enemy-waiting label, and
    /// stops the bar coroutine.
    /// </summary>
    void OnRealtimePvpRoundWaitingStop(RealtimePvpRoundWaitingStopEvent e)
    {
        _realtimePvpPlayerRemainingTimeBar.gameObject.SetActive(false);
        _realtimePvpEnemyRemainingTimeBar.gameObject.SetActive(false);
        _playersTurnLabel.gameObject.SetActive(false);
        _enemysTurnLabel.gameObject.SetActive(false);
        DisableRealtimePvpEnemyWaitingLabel();
        StopCoroutine("RealtimePvpRemainingTimeUpdateCoroutine");
    }

    /// <summary>
    /// Closes an open substitution box when a round wait ends. When the enemy's wait ended, the
    /// waiting label appears after 2 seconds unless the stop handler cancels it first.
    /// </summary>
    void OnRealtimePvpRoundWaitingFinish(RealtimePvpRoundWaitingFinishEvent e)
    {
        if (_uiRealtimePvpChooseSubstitution != null && _uiRealtimePvpChooseSubstitution.showing)
        {
            _uiRealtimePvpChooseSubstitution.OnClose();
        }

        if (!e.playerTeam)
        {
            Invoke("EnableRealtimePvpEnemyWaitingLabel", 2f);
        }
    }

    void DisableRealtimePvpEnemyWaitingLabel()
    {
        // Cancels the delayed show first, so a pending Invoke cannot turn the label back on after
        // it is hidden here.
        CancelInvoke("EnableRealtimePvpEnemyWaitingLabel");
        _realtimePvpWaitingLabel.gameObject.SetActive(false);
    }

    void EnableRealtimePvpEnemyWaitingLabel()
    {
        _realtimePvpWaitingLabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// The guild row appears only when the enemy has a non-empty corps name; the guild icon's
    /// sprite name is the icon id converted to text.
    /// </summary>
    void InitRealtimePvpTopBar()
    {
        BattleContext context = _battleController.context;
        _realtimePvpTopBar.SetActive(true);
        bool enemyHaveGuild = !string.IsNullOrEmpty(context.enemyCorpsName);
        _realtimePvpEnemyGuild.SetActive(enemyHaveGuild);
        if (enemyHaveGuild)
        {
            _realtimePvpEnemyGuildIconSprite.spriteName = context.enemyCorpsIconId.ToString();
            _realtimePvpEnemyGuildNameLabel.text = context.enemyCorpsName;
        }
        _realtimePvpEnemyNameLabel.text = context.enemyName;
        _realtimePvpEnemyLevelLabel.text = context.enemyLv.ToString();
        _realtimePvpEnemyScoreLabel.text = context.realtimePvpEnemyScore.ToString();
    }

    public void UpdateRealtimePvpScores()
    {
        // Shows both teams' kill scores and then has the controller log the deaths.
        _realtimePvpEnemyBattleScoreLabel.text = _battleController.realtimePvpEnemyKillScore.ToString();
        _realtimePvpPlayerBattleScoreLabel.text = _battleController.realtimePvpPlayerKillScore.ToString();
        _battleController.LogDeaths();
    }

    /// <summary>
    /// _realtimePvpChat is created only by LoadAndResetRealtimePvpChat on the live PvP start path,
    /// so this method and OnRealtimePvpChat need that path to have run.
    /// </summary>
    public void ShowEnemyGiveUp()
    {
        _realtimePvpChat.ShowEnemyGiveUp();
    }



    #region 实时对战聊天

    public void OnRealtimePvpChat()
    {
        _realtimePvpChat.ShowChatPanel();
    }

    #endregion

    /// <summary>
    /// Each frame, rewrites the remaining-time label only when the whole-second value changes. The
    /// first time the value is at or below 60, it adds a one-off countdown warning under the tip
    /// root. notified is set even if creating the warning failed, so the warning is not tried
    /// again. It is stopped by name in OnBattleFinish and by StopAllCoroutines.
    /// </summary>
    private IEnumerator RealtimePvpBattleTimeRemainingUpdateCoroutine()
    {
        bool notified = false;
        // Starts at 0, so a first reading of 0 seconds leaves the label as it was.
        int lastUpdateTime = 0;
        int warningTime = 60;
        while (true)
        {
            int time = _battleController.context.realtimePvpBattleRemainingTime;
            if (time != lastUpdateTime)
            {
                // 发emergency信息;
                if (!notified && time <= warningTime)
                {
                    GameObject prefab = ResourceMgr.Load<GameObject>("Prefabs/UI/RealtimePvpCountDownNumerialInfo");
                    GameObject go = NGUITools.AddChild(UIManager.Inst.tipRoot, prefab);
                    if (go)
                    {
                        _realtimePvpCountDownHudText = go.GetComponent<NumerialInfo>();
                        _realtimePvpCountDownHudText.Add(Localization.Format("warning_battle_countdown", warningTime));
                    }
                    notified = true;
                }
                _realtimePvpBattleTimeRemainingLabel.text = DRAVEVANHelper.Time2String(time);
                lastUpdateTime = time;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Turns the remaining-time label red and adds a sudden-death notice under the tip root;
    /// nothing more happens if the prefab could not be instantiated.
    /// </summary>
    private void OnRealtimePvpQuickFightEnter(RealtimePvpQuickFightEnterEvent e)
    {
        _realtimePvpBattleTimeRemainingLabel.color = Color.red;

        GameObject prefab = ResourceMgr.Load<GameObject>("Prefabs/UI/NumerialInfoSuddenDeath");
        GameObject go = NGUITools.AddChild(UIManager.Inst.tipRoot, prefab);
        if (!go) return;
        _realtimePvpSuddenDeathHudText = go.GetComponent<NumerialInfo>();
        _realtimePvpSuddenDeathHudText.Add(Localization.Get("warning_battle_sudden_death"));
    }

    /// <summary>
    /// In real-time PvP, closes any open substitution box, returns the speed to Scale1 and stops
    /// the remaining-time updates; in other modes this handler does nothing.
    /// </summary>
    void OnBattleFinish(BattleFinishEvent e)
    {
        if (_battleController.isRealtimePvp)
        {
            if (_uiRealtimePvpChooseSubstitution != null && _uiRealtimePvpChooseSubstitution.showing)
            {
                _uiRealtimePvpChooseSubstitution.OnClose();
            }

            _battleController.battleTime.Switch(BattleTime.Scale.Scale1, true);

            StopCoroutine("RealtimePvpBattleTimeRemainingUpdateCoroutine");
        }
    }

    /// <summary>
    /// Creates the chat panel once as a child of this object and reuses it after that; its anchors
    /// are reset on every call.
    /// </summary>
    void LoadAndResetRealtimePvpChat()
    {
        if (!_realtimePvpChat)
        {
            GameObject prefab = ResourceMgr.Load<GameObject>("Prefabs/UI/RealtimePvpChat");
            GameObject go = NGUITools.AddChild(gameObject, prefab);
            _realtimePvpChat = go.GetComponent<UIRealtimePvpChat>();
        }
        _realtimePvpChat.ResetAnchor(_topBarBackground, _skillPanelBackground, _skillPanelBackground, transform);
    }

    /// <summary>
    /// Only a live real-time PvP match reacts. It enables exactly one turn label and restarts the
    /// turn-change tween and every particle system under the effect object.
    /// </summary>
    void OnBattleTurnChange(BattleTurnChangeEvent e)
    {
        if (_battleController.isRealtimePvp && !_battleController.context.replay)
        {
            _enemysTurnLabel.enabled = !e.playerTurn;
            _playersTurnLabel.enabled = e.playerTurn;
            _changeTurnParticle.SetActive(true);
            UITweener tweener = _changeTurnParticle.GetComponentInChildren<UITweener>();
            tweener.ResetToBeginning();
            tweener.PlayForward();
            ParticleSystem[] systems = _changeTurnParticle.GetComponentsInChildren<ParticleSystem>();
            foreach (var system in systems)
            {
                system.Play();
            }
        }
    }
    #endregion

    #region 法术tab

    [Header("法术Tab")]
    public UILabel _spellSpotLabel;
    public GameObject _spellTabRoot;
    public GameObject _spellItemPrefab;
    public UIGrid _spellTable;
    public HUDText _spellHudText;

    #endregion

    /// <summary>
    /// ResetAndUpdateAnchors snaps each widget to its anchor targets once. Every side's target is
    /// then cleared, so the widgets keep that position and no longer follow their targets.
    /// </summary>
    void ResetSkillAndSpellBackgroundAnchor()
    {
        _skillPanelBackgroundAnchor.ResetAndUpdateAnchors();
        _spellPanelBackgroundAnchor.ResetAndUpdateAnchors();
        _spellButtonAnchor.ResetAndUpdateAnchors();

        _skillPanelBackgroundAnchor.leftAnchor.target = null;
        _skillPanelBackgroundAnchor.rightAnchor.target = null;
        _skillPanelBackgroundAnchor.bottomAnchor.target = null;
        _skillPanelBackgroundAnchor.topAnchor.target = null;

        _spellPanelBackgroundAnchor.leftAnchor.target = null;
        _spellPanelBackgroundAnchor.rightAnchor.target = null;
        _spellPanelBackgroundAnchor.bottomAnchor.target = null;
        _spellPanelBackgroundAnchor.topAnchor.target = null;

        _spellButtonAnchor.leftAnchor.target = null;
        _spellButtonAnchor.rightAnchor.target = null;
        _spellButtonAnchor.bottomAnchor.target = null;
        _spellButtonAnchor.topAnchor.target = null;
    }
    public UIWidget _skillPanelBackgroundAnchor;
    public UIWidget _spellPanelBackgroundAnchor;
    public UIWidget _spellButtonAnchor;


    /// <summary>
    /// 刷新法术选择界面
    /// </summary>
    /// <returns></returns>
    private bool RefreshSpellTable()
    {
        // Returns false only when the context disallows spells, and that hides the spell tab.
        if (!_battleController.context.CouldUseSpell)
        {
            return false;
        }
        // 获取可用的法术道具
        List<ItemObj> list = GameLayer.ItemSystem.GetItemSingleListOfType(1, 107);
        int listCnt = list.Count;
        // An empty item list returns true, so the tab stays visible, but the grid is not rebuilt.
        if (listCnt == 0)
        {
            return true;
        }
        // Resizes the grid to listCnt children. Items are matched to list entries by position, and
        // inactive children are included in the lookup.
        _spellTable.transform.ResetListCount(_spellItemPrefab, 0.0f, listCnt);
        SpellItem[] spellItems = _spellTable.GetComponentsInChildren<SpellItem>(true);
        for (int i = 0; i < listCnt; ++i)
        {
            SpellItem spellItem = spellItems[i];
            spellItem.ResetSpellItem(list[i].itemData);
            // Selection is read back from the controller rather than toggled locally, so the item
            // shows whatever state the controller holds.
            spellItem.Select(BattleController.Instance.IsSpellBeenSelected(spellItem.SpellData.ID));
            // A click adds or removes the spell in the controller. It then refreshes the spell
            // button, the chosen/available spot text (for example 1/3) and the spell tip.
            spellItem.OnClickEvent = spell =>
            {
                if (spell.hasBeenSelect)
                {
                    _battleController.RemoveSpellData(spell.SpellData);
                    spell.Select(BattleController.Instance.IsSpellBeenSelected(spell.SpellData.ID));
                }
                else
                {
                    _battleController.AddSpellData(spell.SpellData, true, _spellHudText);
                    spell.Select(BattleController.Instance.IsSpellBeenSelected(spell.SpellData.ID));
                }
                controlWidget.ResetSpellButton();
                _spellSpotLabel.text = Localization.Format("alchemy_spell_spot_unit",
                    _battleController.ChosenSpot + "/" + _battleController.context.SpellSpot);
                UIManager.ShowSpellTip(spell.transform, spell.SpellData, 40f);
            };
        }
        controlWidget.ResetSpellButton();
        // Three columns across the widget's width minus 290 units; a width of 1190 gives 300 per
        // cell. The hero table uses the same formula.
        _spellTable.cellWidth = (GetComponent<UIWidget>().width - 290) / 3f;
        _spellTable.repositionNow = true;
        _spellTable.Reposition();
        _spellTable.GetComponent<UIScrollView>().ResetPosition();
        return true;
    }


    /// <summary>
    /// True for battle type 4, or for level type 11 when the battle type is not 7. In that case
    /// playData comes from the bounty quest data while a bounty quest is being played, and from the
    /// honor challenge data otherwise. It is null whenever false is returned.
    /// </summary>
    private bool IsPVEBattle(out PVEPlayData playData)
    {
        IPVEPeriodSystem pve = GameLayer.PVEPeriodSystem;
        BattleContext context = _battleController.context;
        bool pvp = context.battleType == 4;
        bool pve_ = context.currentLevelData != null && context.currentLevelData.type == 11
                    && context.battleType != 7;
        bool pverReward = pvp || pve_;
        playData = null;
        if (pverReward)
        {
            playData = pve.playingBountyQuest ? pve.bountyQuestPlayData : pve.honorChallengePlayData;
        }
        return pverReward;
    }


    /// <summary>
    /// Fills the hero table. Assist heroes come first as non-clickable cells, then the on-stage
    /// heroes in list order, then the rest sorted. It preselects on-stage mercenaries up to the
    /// available slots and trims onStageList to the number preselected. Finally it sets the start
    /// button and the spell tab.
    /// </summary>
    private void RefreshHeroTable()
    {
        _gameStartBtn.Enable(false);
        IMercenarySystem mercenarySystem = GameLayer.MercenarySystem;
        IPVEPeriodSystem pve = GameLayer.PVEPeriodSystem;

        byte battleType = _battleController.context.battleType;
        bool is5v5 = battleType == 7;

        List<BattleSelectionData> onStageList = _battleController.context.fightingOnstageList;

        PVEPlayData playData;
        bool pve_ = IsPVEBattle(out playData);

        // Arena battles (type 3) draw from the arena's chosen mercenaries instead of every owned
        // mercenary.
        List<MercenaryData> mercList = new List<MercenaryData>(GameLayer.MercenarySystem.MercenaryDict.Values);
        if (battleType == 3)
        {
            mercList = new List<MercenaryData>(GameLayer.ArenaSystem.roleArena.chooseMers);
        }

        // 获取上阵的武将数量;
        foreach (BattleSelectionData onStage in onStageList)
        {
            MercenaryData mdata;
            if (battleType == 3)
            {
                mdata = mercList.Find(mer => mer.BaseId == onStage.actorID);
            }
            else
            {
                mdata = GameLayer.MercenarySystem.GetMercenary(onStage.actorID);
            }
            // Takes on-stage heroes out of the pool so they are not listed twice; they are put
            // back at the front below.
            mercList.Remove(mdata);
        }
        mercList.Sort();

        // 先显示上场的;
        int cnt = onStageList.Count;
        if (cnt > 0)
        {
            // Walking backwards and inserting at index 0 keeps onStageList's order at the head.
            // With A and B on stage, B is inserted first and then A in front of it, giving A, B,
            // then the rest.
            for (int i = cnt - 1; i >= 0; --i)
            {
                MercenaryData mdata;
                if (battleType == 3)
                {
                    mdata = GameLayer.ArenaSystem.LookupMercenaryData(onStageList[i].actorID);
                }
                else
                {
                    mdata = GameLayer.MercenarySystem.GetMercenary(onStageList[i].actorID);
                }
                mercList.Insert(0, mdata);
            }
        }

        // 显示协助的英雄;
        BattleController bc = _battleController;
        // Mercenary slots left after assists: TeamMemberMax minus assistCnt.
        int actualMercenaryNum = BattleController.TeamMemberMax - bc.context.assistCnt;

        int actualFightMer = 0;
        foreach (BattleSelectionData selected in bc.context.assistFightOnStageList)
        {
            if (selected.isAssist)
            {
                GameObject cellObj = NGUITools.AddChild(_heroTable.gameObject, _heroCellPrefab);
                cellObj.AddComponent<UIDragScrollView>();

                HeroCell cell = cellObj.GetComponent<HeroCell>();
                cell.Reset(selected.data);
                cell.onCellClickEvent = OnHeroCellClick;
                cell.clickable = false;
                cell.RemoveLongPressEventListener(OnHeroCellLongPress);
                cell.AddLongPressEventListener(OnHeroCellLongPress);

                NGUITools.AddChild(cell.gameObject, _heroAssistTag); // add tag
            }
        }

        // The 5v5 type (7) uses taller rows and gives each cell an attribute bar.
        _heroTable.cellHeight = is5v5 ? 160 : 120;
        foreach (MercenaryData mer in mercList)
        {
            GameObject cellObj = NGUITools.AddChild(_heroTable.gameObject, _heroCellPrefab);
            cellObj.AddComponent<UIDragScrollView>();

            HeroCell cell = cellObj.GetComponent<HeroCell>();
            cell.Reset(mer);
            cell.onCellClickEvent = OnHeroCellClick;
            cell.clickable = true;
            cell.RemoveLongPressEventListener(OnHeroCellLongPress);
            cell.AddLongPressEventListener(OnHeroCellLongPress);

            if (is5v5)
            {
                HeroAttributeBar heroProperty;
                // Reuses an attribute bar the cell already has instead of adding a second one.
                if (cell.GetComponentInChildren<HeroAttributeBar>() == null)
                {
                    heroProperty = NGUITools.AddChild(cell.gameObject, heroAttributeBar).GetComponent<HeroAttributeBar>();
                }
                else
                {
                    heroProperty = cell.GetComponentInChildren<HeroAttributeBar>();
                }
                heroProperty.SetAttributeData(cell);
            }
            // Type 7 preselects nothing, so actualFightMer stays 0 and the trim below empties
            // onStageList.
            if (battleType == 7) continue;
            // 上场,并且未超过上限;
            foreach (BattleSelectionData onstage in onStageList)
            {
                // A mercenary matching an on-stage mercenary entry is handled while slots remain.
                // In PvE-style battles it is selected only if it meets the constraint, but it uses
                // up a slot either way.
                if (actualFightMer < actualMercenaryNum && onstage.isMercenary && onstage.actorID == mer.BaseId)
                {
                    if (pve_)
                    {
                        if (mercenarySystem.ConstraintSatisfied(onstage.data.BaseId, playData.constraint))
                        {
                            SelectHeroCell(cell, true);
                        }
                    }
                    else
                    {
                        SelectHeroCell(cell, true);
                    }

                    actualFightMer++;
                }
            }
        }
        // The start button depends only on whether the assist on-stage list has entries.
        _gameStartBtn.Enable(bc.context.assistFightOnStageList.Count > 0);

        // 实际人数没达到最大值时把多余的mer去掉
        int ccc = onStageList.Count;
        // Keeps the first actualFightMer entries by removing from the end. With 4 entries and 2
        // preselected, indices 3 and then 2 are removed.
        while (actualFightMer < ccc)
        {
            // 移除最后一个
            onStageList.RemoveAt(ccc - 1);
            ccc = onStageList.Count;
        }

        //法术分页
        bool isSpellTabRootActive = RefreshSpellTable();
        _spellTabRoot.SetActive(isSpellTabRootActive);
        if (isSpellTabRootActive)
        {
            _spellSpotLabel.text = Localization.Format("alchemy_spell_spot_unit",
                _battleController.ChosenSpot + "/" + _battleController.context.SpellSpot);
        }
        else
        {
            _spellSpotLabel.text = Localization.Format("alchemy_spell_spot_unit", "0/0");
        }

        // Same three-column width formula as the spell grid; resetting the scroll view shows the
        // table from its start.
        _heroTable.cellWidth = (GetComponent<UIWidget>().width - 290) / 3f;
        _heroTable.repositionNow = true;
        _heroTable.GetComponent<UIScrollView>().ResetPosition();

    }
}
