/*
 * Main screen for real-time PvP: it shows ranking, season and daily kill-score progress, edits the
 * saved formations and starts matchmaking. Start restores the last formation tab from per-role
 * local config and disables the main camera, then registers for system events that re-run
 * RefreshFormations and RefreshScores; OnDestroy undoes both and stores the index again. Each
 * formation is edited in three working lists (first stage, second stage, scrolls), which are
 * loaded from the PvP system by RefreshFormations. SaveCurrentFormation writes those lists back
 * before the tab changes and when the choice panel closes. The temp lists only hold the system's
 * copy for comparison.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using CProto;

public class UIRealtimePvpPortalNew : MonoBehaviour
{
    private const string LASTFORMATIONINDEXKEY = "LASTFORMATIONINDEXKEY";

    // Ranking
    public UILabel _championLevelLabel;
    public UILabel _championLevelBoxLabel;
    public UISprite _championLevelSprite;
    // Season
    public UILabel _seasonScoreLabel;
    public UITexture _seasonBoxTexture;
    public UILabel _seasonTimeRemainingLabel;
    // Daily
    public UILabel _killScoreLabel;
    public GameObject _killScoreLabelRoot;
    public UILabel _dailyRewardTimeLabel;
    public UILabel _dailyRewardFinishedLabel;
    public UILabel _dailyRewardClickToRetrieveLabel;
    // Formation
    public UITable _formationTable;
    public List<MagicCrystalCell> _magicCrystallCells = new List<MagicCrystalCell>();
    public List<UIToggle> _tabs = new List<UIToggle>();
    public List<UIToggle> _topTabs = new List<UIToggle>();
    // Nav buttons
    public GameObject _interactionBlock;
    public TweenPlayer _tweenPlayer;
    public GameObject _topTabRoot;
    // Choice panel
    public HerosAndSpellsChoicePanel _choicePanel;

    public Transform _killScoreBox;
    public RealtimePvpKillScoreFly _killScoreFly;
    public UIDisableButton _disBtn;

    /// <summary>
    /// Main camera that was active when the portal opened; it is disabled here and re-enabled in
    /// OnDestroy.
    /// </summary>
    private Camera _lastCamera;
    /// <summary>
    /// Formation slot being shown and edited; it is also the index into _tabs and _topTabs.
    /// </summary>
    private int _currentFormationIndex;
    /// <summary>
    /// Working copy of the shown formation. RefreshFormations expects 3 hero ids per stage and 2
    /// scroll ids. A 0 marks an empty slot, and the choice panel edits these lists in place.
    /// </summary>
    private List<int> _firstStageFormation = new List<int>();
    private List<int> _secondStageFormation = new List<int>();
    private List<int> _scrollFormation = new List<int>();
    /// <summary>
    /// Scratch lists filled from the PvP system so that the working lists can be compared with what
    /// is stored.
    /// </summary>
    private List<int> _tempFirstStageFormation = new List<int>();
    private List<int> _tempSecondStageFormation = new List<int>();
    private List<int> _tempScrollFormation = new List<int>();
    private bool _choicePanelOnShow;
    private bool _choicePanelInited;
    /// <summary>
    /// Kill score gained in the last battle that has not been animated yet. The daily widgets
    /// subtract it until the fly animation finishes.
    /// </summary>
    private int _killScoreChange;

    // Use this for initialization
    void Start()
    {
        // Runs before the guards below, so the button state is set even if Start returns early.
        _disBtn.Enable(!_choicePanelOnShow);
        // With fewer than three hero group children or two crystal cells, Start returns here.
        // Events are then never registered, the camera stays on and no formation is loaded.
        if (_formationTable.transform.childCount < 3)
            return;
        if (_magicCrystallCells.Count < 2)
            return;
        _currentFormationIndex = 0;
        string lastIndex = LocalConfig.GetStringForRole(LASTFORMATIONINDEXKEY, "0");
        // If the stored text does not parse, TryParse sets the out value to 0, so the first tab is
        // used.
        int.TryParse(lastIndex, out _currentFormationIndex);
        if (_currentFormationIndex < _tabs.Count)
        {
            // An index that is out of range for _tabs selects no tab. The top tab is set one frame
            // later, presumably so the lower tab is in place first.
            _tabs[_currentFormationIndex].value = true;
            BootScript.Instance.DelayActionForFrames(() => _topTabs[_currentFormationIndex].value = true, 1);
        }
        // Read before RefreshScores so the first daily display leaves out the new points until
        // CheckAndFlyKillScore's animation lands.
        _killScoreChange = GameLayer.RealtimePVPSystem.lastBattleKillScoreChange;
        CheckAndFlyKillScore();
        RefreshScores();
        RegisterEvents();
        CheckForLastSeasonReward();
        if (!GameLayer.RealtimePVPSystem.battleHistoryRequested)
        {
            GameLayer.RealtimePVPSystem.RequestBattleHistory();
        }
        // The main camera is switched off while this screen is up and restored in OnDestroy.
        _lastCamera = Camera.main;
        if (_lastCamera)
        {
            _lastCamera.enabled = false;
        }
    }

    void CheckForLastSeasonReward()
    {
        // Also called through OnNewSeasonEvent, so the reward popup can appear while the portal is
        // open.
        if (GameLayer.RealtimePVPSystem.seasonRewardRemained)
        {
            UIManager.TogglePopupUI("UIPrefabs/UIRealtimePvpSeasonReward", null);
        }
    }

    void OnDestroy()
    {
        UnregisterEvents();
        // The index is saved even if Start returned early, so the next open restores it.
        LocalConfig.SetStringForRole(LASTFORMATIONINDEXKEY, _currentFormationIndex.ToString());
        if (_lastCamera)
        {
            _lastCamera.enabled = true;
        }
    }

    public void OnMatchClick()
    {
        if (!GameLayer.RealtimePVPSystem.IsRealtimePvpOpen)
        {
            int openLevel = GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_PVP_OPEN_LEADERSHIP_LEVEL);
            UIManager.ShowConfirmBox(Localization.Format("warning_realtimePvp_not_open", openLevel),
                UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All, false);
            return;
        }
        if (!GameLayer.RealtimePVPSystem.isInOpeningTime)
        {
            UIManager.ShowConfirmBox(Localization.Get("warning_realtimepvp_not_in_right_time"), UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All, false);
            return;
        }
        // Matching checks the stored formation, not the working lists, so unsaved panel edits do
        // not count here.
        GameLayer.RealtimePVPSystem.GetFirstStageFormation(_currentFormationIndex, _tempFirstStageFormation);
        GameLayer.RealtimePVPSystem.GetSecondStageFormation(_currentFormationIndex, _tempSecondStageFormation);
        // Matching is refused if any stored hero id in either stage resolves to no mercenary.
        if (_tempFirstStageFormation.Any(id => GameLayer.MercenarySystem.GetMercenary(id) == null) ||
            _tempSecondStageFormation.Any(id => GameLayer.MercenarySystem.GetMercenary(id) == null))
        {
            UIManager.ShowConfirmBox(Localization.Get("warning_realtime_pvp_matching_member_count"),
                UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All, false);
            return;
        }
        GameLayer.RealtimePVPSystem.RequestMatching(_currentFormationIndex);
        UIManager.TogglePopupUI("UIPrefabs/FrontUI/UIRealtimePvpMatching", null);
    }

    public void OnEditClick()
    {
        // Only opens the panel. Closing goes through OnChoicePanelCloseClick, which the panel
        // calls back.
        if (!_choicePanelOnShow)
        {
            _choicePanelOnShow = true;
            _interactionBlock.SetActive(true);
            _tweenPlayer.PlayForward();
            // The panel is built once, on its first opening, and after that only its selection is
            // reset.
            if (!_choicePanelInited)
            {
                InitChoicePanel();
            }
            RefreshChoicePanel();
        }
        // The top tabs are hidden while editing, so the formation cannot be switched under the
        // open panel.
        _topTabRoot.SetActive(!_choicePanelOnShow);
        _disBtn.Enable(!_choicePanelOnShow);
    }

    public void OnRuleClick()
    {
        UIManager.TogglePopupUI("UIPrefabs/UIRealtimePvpRule", null);
    }

    public void OnRankClick()
    {
        // The rank popup opens only from the callback, after the season rank request has answered.
        GameLayer.RealtimePVPSystem.RequestSeasonRank(delegate
        {
            UIManager.TogglePopupUI("UIPrefabs/UIRealtimePvpRank", null);
        });
    }

    public void OnHistoryClick()
    {
        UIManager.TogglePopupUI("UIPrefabs/UIRealtimePvpBattleHistory", null);
    }

    public void OnTopTabClick()
    {
        int index = _topTabs.IndexOf(UIToggle.current);
        // Toggles report both switching off and switching on, so only the one becoming active is
        // handled.
        if (index >= 0 && UIToggle.current.value)
        {
            _currentFormationIndex = index;
            RefreshFormations();
            // One frame later the matching lower tab gets a click, so both tab rows show the same
            // formation.
            BootScript.Instance.DelayActionForFrames(() => _tabs[_currentFormationIndex].SendMessage("OnClick", SendMessageOptions.DontRequireReceiver), 1);
        }
    }

    public void OnTabClick()
    {
        int index = _tabs.IndexOf(UIToggle.current);
        if (index >= 0 && UIToggle.current.value)
        {
            // Saving must come before the index changes, because SaveCurrentFormation writes to
            // _currentFormationIndex.
            SaveCurrentFormation();
            _currentFormationIndex = index;
            RefreshFormations();
        }
    }

    public void OnCloseClick()
    {
        // Goes back to the camp portal when a CampController exists, otherwise to the map.
        string tarUI = CampController.Instance ? "UIPrefabs/FullScreenUI/UICampPortal" : "UIPrefabs/FullScreenUI/MapUI";
        UIManager.ShowFullScreenUI(tarUI);
    }

    public void OnChampionLevelOnClick(Transform dt)
    {
        var tooltip = Localization.Get("warning_championlevel_label");
        UIManager.ShowPvpSeasonRewardTip(dt, tooltip);
    }

    public void OnSeasonScoreClick()
    {
        int curRewardLevel = GameLayer.RealtimePVPSystem.seasonRewardLevel;
        var dt = GameLayer.RealtimePVPSystem.GetRealtimePvpSeasonRewardByLevel(curRewardLevel);
        var tooltip = Localization.Get(dt.rewardTip);
        UIManager.ShowPvpSeasonRewardTip(_seasonBoxTexture.cachedTransform, tooltip);
    }

    void Update()
    {
        // The season countdown text is read from the system every frame.
        _seasonTimeRemainingLabel.text = GameLayer.RealtimePVPSystem.seasonEndText;
    }

    public void OnDailyRewardBoxClick(Transform dt)
    {
        var rpvp = GameLayer.RealtimePVPSystem;
        // The reward is claimed only when not all rewards are taken, no wait is running and
        // killScore has reached killScoreMax. Every other case shows the same tooltip. The raw
        // killScore is used here, without subtracting _killScoreChange.
        if (!rpvp.allDailyRewardGot)
        {
            if (!rpvp.dailyRewardWaiting)
            {
                if (rpvp.killScore >= rpvp.killScoreMax)
                {
                    rpvp.GetDailyReward();
                }
                else
                {
                    var tooltip = Localization.Get("warning_dailyreward_label");
                    UIManager.ShowPvpSeasonRewardTip(dt, tooltip);
                }
            }
            else
            {
                var tooltip = Localization.Get("warning_dailyreward_label");
                UIManager.ShowPvpSeasonRewardTip(dt, tooltip);
            }
        }
        else
        {
            var tooltip = Localization.Get("warning_dailyreward_label");
            UIManager.ShowPvpSeasonRewardTip(dt, tooltip);
        }
    }

    #region Choice panel

    /// <summary>
    /// Works as a toggle. A hero already in the first stage, then the second, is removed. Otherwise
    /// it goes into the first empty slot of stage one, then stage two. If both stages are full,
    /// nothing changes.
    /// </summary>
    void OnHeroChoiceClick(MercenaryData merData)
    {
        if (UnsetHeroInFormation(true, merData))
            return;
        if (UnsetHeroInFormation(false, merData))
            return;
        if (SetHeroInFormation(true, merData))
            return;
        if (SetHeroInFormation(false, merData))
            return;
    }

    /// <summary>
    /// Removes the scroll if it is already chosen. Otherwise SetScrollInFormation tries to add it
    /// and shows a bubble when there is no free slot or not enough points.
    /// </summary>
    void OnSpellChoiceClick(Assets.GameLogic.Data.SpellData spellData)
    {
        if (UnsetScrollInFormation(spellData))
            return;
        if (SetScrollInFormation(spellData))
            return;
    }

    void OnChoicePanelCloseClick()
    {
        _choicePanelOnShow = false;
        _interactionBlock.SetActive(false);
        _tweenPlayer.PlayReverse();
        // The edits are saved before the top tabs come back, and the top tab for this formation is
        // selected again.
        SaveCurrentFormation();
        _disBtn.Enable(!_choicePanelOnShow);
        _topTabRoot.SetActive(true);
        _topTabs[_currentFormationIndex].value = true;
    }

    void SaveCurrentFormation()
    {
        // Loads the stored formation into the temp lists to compare it with the working lists.
        GameLayer.RealtimePVPSystem.GetFirstStageFormation(_currentFormationIndex, _tempFirstStageFormation);
        GameLayer.RealtimePVPSystem.GetSecondStageFormation(_currentFormationIndex, _tempSecondStageFormation);
        GameLayer.RealtimePVPSystem.GetChoosenScrolls(_currentFormationIndex, _tempScrollFormation);
        // Differing counts mean the working lists were never filled by RefreshFormations, for
        // example when the sizes were wrong. Nothing is written then.
        if (_firstStageFormation.Count != _tempFirstStageFormation.Count ||
            _secondStageFormation.Count != _tempSecondStageFormation.Count ||
            _scrollFormation.Count != _tempScrollFormation.Count)
            return;
        // SetFormation runs only if some slot differs, so switching tabs without edits sends no
        // update.
        if (!_tempFirstStageFormation.SequenceEqual(_firstStageFormation) ||
            !_tempSecondStageFormation.SequenceEqual(_secondStageFormation) ||
            !_tempScrollFormation.SequenceEqual(_scrollFormation))
        {
            GameLayer.RealtimePVPSystem.SetFormation(_currentFormationIndex, _firstStageFormation, _secondStageFormation, _scrollFormation);
        }
    }

    #endregion

    #region Refreshing

    void RegisterEvents()
    {
        EventManager.Instance.AddListener<RealtimePvpFormationUpdateEvent>(OnRealtimePvpFormationUpdate);
        EventManager.Instance.AddListener<RealtimePvpScoreDataChangeEvent>(OnRealtimePvpScoreChange);
        EventManager.Instance.AddListener<RealtimePvpDailyRewardGotEvent>(OnRealtimePvpDailyRewardGot);
        GameLayer.RealtimePVPSystem.OnNewSeasonEvent += CheckForLastSeasonReward;
    }

    void UnregisterEvents()
    {
        EventManager.Instance.RemoveListener<RealtimePvpFormationUpdateEvent>(OnRealtimePvpFormationUpdate);
        EventManager.Instance.RemoveListener<RealtimePvpScoreDataChangeEvent>(OnRealtimePvpScoreChange);
        EventManager.Instance.RemoveListener<RealtimePvpDailyRewardGotEvent>(OnRealtimePvpDailyRewardGot);
        GameLayer.RealtimePVPSystem.OnNewSeasonEvent -= CheckForLastSeasonReward;
    }

    void OnRealtimePvpFormationUpdate(RealtimePvpFormationUpdateEvent e)
    {
        // Updates for other formation slots are ignored, because only the current one is shown.
        if (e.formationIndex == _currentFormationIndex)
        {
            RefreshFormations();
        }
    }

    void OnRealtimePvpScoreChange(RealtimePvpScoreDataChangeEvent e)
    {
        RefreshScores();
    }

    void OnRealtimePvpDailyRewardGot(RealtimePvpDailyRewardGotEvent e)
    {
        // The kill reward popup gets the rewards carried by the event once it is shown.
        UIManager.ShowPopupUI<UIRealtimePvpKillReward>("UIPrefabs/UIRealtimePvpKillReward", (ui) => ui.ShowKillReward(e.rewards));
    }

    void RefreshFormations()
    {
        GameLayer.RealtimePVPSystem.GetFirstStageFormation(_currentFormationIndex, _firstStageFormation);
        GameLayer.RealtimePVPSystem.GetSecondStageFormation(_currentFormationIndex, _secondStageFormation);
        GameLayer.RealtimePVPSystem.GetChoosenScrolls(_currentFormationIndex, _scrollFormation);
        // Unless the sizes are exactly 3, 3 and 2, the widgets are left as they were and the lists
        // keep whatever was loaded.
        if (_firstStageFormation.Count != 3)
            return;
        if (_secondStageFormation.Count != 3)
            return;
        if (_scrollFormation.Count != 2)
            return;
        var tabTrans = _formationTable.transform;
        for (int i = 0; i < 3; i++)
        {
            var group = tabTrans.GetChild(i).GetComponent<RealtimePvpHeroGroup>();
            var firstMerData = GameLayer.MercenarySystem.GetMercenary(_firstStageFormation[i]);
            var secondMerData = GameLayer.MercenarySystem.GetMercenary(_secondStageFormation[i]);
            if (firstMerData == null)
            {
                // An id with no mercenary becomes 0 in the working list. The list then differs
                // from the stored one, so the next SaveCurrentFormation writes the cleared slot
                // back.
                _firstStageFormation[i] = 0;
            }
            if (secondMerData == null)
            {
                _secondStageFormation[i] = 0;
            }
            // Child i of the formation table is the hero group for slot i in both stage lists.
            group.SetHeroGroup(i, firstMerData, secondMerData);
        }
        for (int i = 0; i < 2; i++)
        {
            var crystal = _magicCrystallCells[i];
            var spellData = GameLayer.AlchemySystem.GetSpellDataById(_scrollFormation[i]);
            // A scroll with no spell data, or with 0 copies in the inventory, clears its slot. The
            // crystal is still given the spellData that was looked up.
            if (spellData == null || GameLayer.ItemSystem.GetItemObjNum(spellData.itemId) == 0)
            {
                _scrollFormation[i] = 0;
            }
            crystal.SetItem(spellData);
        }

        // Keeps the panel's highlights in step when the formation changes while the panel is open.
        if (_choicePanelOnShow)
        {
            RefreshChoicePanel();
        }
    }

    void InitChoicePanel()
    {
        _choicePanelInited = true;
        var mers = GameLayer.MercenarySystem.MercenaryDict.Values.ToList();
        // Sorted with the default comparison of MercenaryData.
        mers.Sort();
        var scrollItems = GameLayer.ItemSystem.GetItemSingleListOfType((int)ItemType.RUNE, (int)EdibleSubType.E_SpellScroll);
        var scrolls = scrollItems.Select(itemObj => GameLayer.AlchemySystem.GetSpellDataById(itemObj.itemData.spellId));
        // The same config value is the spell point limit checked in SetScrollInFormation.
        int maxCount = GlobalConf.GetValue(CONSTANT.ITEM_TYPE_CORPSTICKET);
        _choicePanel.Init(mers, scrolls, maxCount, OnHeroChoiceClick, OnSpellChoiceClick, OnChoicePanelCloseClick);
    }

    void RefreshChoicePanel()
    {
        if (_choicePanelInited)
        {
            // Zeros are empty slots, so only real ids are marked as selected in the panel.
            var heroIds = _firstStageFormation.Where(id => id > 0).Concat(_secondStageFormation.Where(id => id > 0));
            var scrollIds = _scrollFormation.Where(id => id > 0);
            _choicePanel.ResetSelected(heroIds, scrollIds);
        }
    }

    bool UnsetHeroInFormation(bool firstStage, MercenaryData merData)
    {
        var curFormation = firstStage ? _firstStageFormation : _secondStageFormation;
        // The list position is also the child index of the hero group in _formationTable, so only
        // that group's widget is cleared.
        var index = curFormation.IndexOf(merData.BaseId);
        if (index >= 0)
        {
            curFormation[index] = 0;
            _choicePanel.SelectHero(merData.BaseId, false);
            var tabTrans = _formationTable.transform.GetChild(index);
            var group = tabTrans.GetComponent<RealtimePvpHeroGroup>();
            if (firstStage)
            {
                group.SetFirst((MercenaryData)null);
            }
            else
            {
                group.SetSecond((MercenaryData)null);
            }
            return true;
        }
        return false;
    }

    bool SetHeroInFormation(bool firstStage, MercenaryData merData)
    {
        var curFormation = firstStage ? _firstStageFormation : _secondStageFormation;
        // Takes the first empty (0) slot. Slot order is the same as the hero group child order.
        var index = curFormation.IndexOf(0);
        if (index >= 0)
        {
            curFormation[index] = merData.BaseId;
            _choicePanel.SelectHero(merData.BaseId, true);
            var tabTrans = _formationTable.transform.GetChild(index);
            var group = tabTrans.GetComponent<RealtimePvpHeroGroup>();
            if (firstStage)
            {
                group.SetFirst(merData);
            }
            else
            {
                group.SetSecond(merData);
            }
            return true;
        }
        return false;
    }

    bool UnsetScrollInFormation(Assets.GameLogic.Data.SpellData spellData)
    {
        var index = _scrollFormation.IndexOf(spellData.ID);
        if (index >= 0)
        {
            _scrollFormation[index] = 0;
            _choicePanel.SelectSpell(spellData.ID, false);
            var crystal = _magicCrystallCells[index];
            crystal.SetItem(null);
            return true;
        }
        return false;
    }

    bool SetScrollInFormation(Assets.GameLogic.Data.SpellData spellData)
    {
        var index = _scrollFormation.IndexOf(0);
        if (index >= 0)
        {
            int max = GlobalConf.GetValue(CONSTANT.ITEM_TYPE_CORPSTICKET);
            // Adds up the spot cost of the current scrolls, where ids with no spell data count 0.
            // For example, with a limit of 5 and 3 points already used, a scroll costing 3 gives 6
            // > 5 and is refused.
            int totalPoint = _scrollFormation.Select(id => GameLayer.AlchemySystem.GetSpellDataById(id)).Sum(data => data != null ? data.spot : 0);
            if (totalPoint + spellData.spot > max)
            {
                UIManager.ShowBubbleWidget(Localization.Get("alchemy_spell_spot_notenough_desc"), Color.red);
                return false;
            }
            _scrollFormation[index] = spellData.ID;
            _choicePanel.SelectSpell(spellData.ID, true);
            var crystal = _magicCrystallCells[index];
            crystal.SetItem(spellData);
            return true;
        }
        else
        {
            // Reached only when both scroll slots are already filled.
            UIManager.ShowBubbleWidget(Localization.Get("alchemy_spell_full_desc"), Color.red);
        }
        return false;
    }

    void RefreshScores()
    {
        IRealtimePVPSystem rPvpSys = GameLayer.RealtimePVPSystem;
        // Ranking
        _championLevelLabel.text = rPvpSys.seasonLittleLevel.ToString();
        // With no level data, the sprite name is set to empty instead of failing.
        var little_level = rPvpSys.GetSeasonLittleLevelData(rPvpSys.seasonLittleLevel);
        _championLevelSprite.spriteName = little_level != null ? little_level.icon : string.Empty;
        // Season
        int seasonRewardLevel = rPvpSys.seasonRewardLevel;
        // The box label shows one less than the reward level and is hidden at level 1 or below.
        // For example, level 3 shows "2" and level 1 shows nothing.
        _championLevelBoxLabel.enabled = seasonRewardLevel > 1;
        _championLevelBoxLabel.text = (seasonRewardLevel - 1).ToString();
        // The reward box image path is built from the reward level number.
        _seasonBoxTexture.mainTexture = ResourceMgr.Load<Sprite>("Images/RealtimePvp/realtimePvpRewardBox_" + seasonRewardLevel).texture;
        _seasonScoreLabel.text = rPvpSys.seasonScore.ToString();
        _seasonTimeRemainingLabel.text = rPvpSys.seasonEndText;
        // Daily
        RefreshDailyRewardWidgets();
    }

    void RefreshDailyRewardWidgets()
    {
        // Stopping by name first means a second refresh never leaves two countdowns running.
        StopCoroutine("UpdateDailyRewardTimeRemainig");
        IRealtimePVPSystem rPvpSys = GameLayer.RealtimePVPSystem;
        // All four widgets are hidden, then exactly one state is shown: all claimed, waiting,
        // claimable, or progress.
        _dailyRewardTimeLabel.enabled = false;
        _killScoreLabelRoot.SetActive(false);
        _dailyRewardClickToRetrieveLabel.enabled = false;
        _dailyRewardFinishedLabel.enabled = false;
        if (rPvpSys.allDailyRewardGot)
        {
            _dailyRewardFinishedLabel.enabled = true;
        }
        else if (rPvpSys.dailyRewardWaiting)
        {
            _dailyRewardTimeLabel.enabled = true;
            StartCoroutine("UpdateDailyRewardTimeRemainig");
        }
        else
        {
            // Points still flying are left out. With killScore 8, _killScoreChange 3 and max 10,
            // this shows "5/10" until the fly finishes, then "8/10".
            int killScore = rPvpSys.killScore - _killScoreChange;
            if (killScore >= rPvpSys.killScoreMax)
            {
                _dailyRewardClickToRetrieveLabel.enabled = true;
            }
            else
            {
                _killScoreLabelRoot.SetActive(true);
                _killScoreLabel.text = string.Concat(killScore, "/", rPvpSys.killScoreMax);
            }
        }
    }

    System.Collections.IEnumerator UpdateDailyRewardTimeRemainig()
    {
        // The label is rebuilt only when the remaining time value changes, not on every frame.
        int lastTime = 0;
        IRealtimePVPSystem rPvpSys = GameLayer.RealtimePVPSystem;
        while (rPvpSys.dailyRewardTimeRemaining > 0)
        {
            var timeRemaining = rPvpSys.dailyRewardTimeRemaining;
            if (lastTime != timeRemaining)
            {
                _dailyRewardTimeLabel.text = Localization.Format("label_realtimepvp_dailyreward_countdown", Assets.Core.Helper.DRAVEVANHelper.Time2String(timeRemaining));
                lastTime = timeRemaining;
            }
            yield return null;
        }
        // When the countdown reaches 0, the widgets are rebuilt from the current system state.
        RefreshDailyRewardWidgets();
    }

    #endregion

    void CheckAndFlyKillScore()
    {
        // The fly object stays hidden unless there is a positive change to animate.
        _killScoreFly.gameObject.SetActive(false);
        if (_killScoreChange > 0)
        {
            System.Action act = delegate
            {
                _killScoreFly.gameObject.SetActive(true);
                _killScoreFly.Fly(_killScoreChange, _killScoreBox,
                    delegate
                    {
                        // Only when the animation lands is the subtraction removed and the full
                        // score shown.
                        _killScoreChange = 0;
                        RefreshDailyRewardWidgets();
                    }
                );
            };
            // During a scene load, the animation waits until loading has finished.
            if (SceneLoading.inst.isLoading)
            {
                SceneLoading.inst.AddOnLoadingFinished(act);
            }
            else
            {
                act();
            }
            // The system's value is cleared at once so the same change does not replay the next
            // time the portal opens. The local copy keeps the value for the pending animation.
            GameLayer.RealtimePVPSystem.ResetLastBattleKillScoreChange();
        }
    }
}
