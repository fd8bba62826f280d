/*
 * Runs the map screen. Start spawns the player header and function panel, subscribes to map and
 * corps events and starts EnterMapAsync; OnDestroy removes those same subscriptions. EnterMapAsync
 * reads one-shot flags from the map system, clears them at once, and plays the resulting camera
 * moves and level point animations one after another, with each yield waiting for its completion
 * callback. currentGuide picks the first active guide from possibleGuides, and the enter sequence
 * ends by moving the camera to that guide's level and triggering it.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Helper;
public partial class MapUI : MonoBehaviour
{
    #region Singleton
    [System.Obsolete("不要用UI的单例")]
    public static MapUI Instance;
    #endregion

    public GameObject chatButton;
    public GameObject chatUI;

    public UILabel lostLevelsLabel;
    public UIPrompt lostLevelsPrompt;

    public GameObject playerHeaderPrefab;
    public PlayerFunctionBehaviour _playerFunction;
    private PlayerFunctionBehaviour _playerFunctionInstance;

    #region Guide Buttons
    /// <summary>
    /// Maps a guide ID to the step checked for it; IDs not listed here use step 0. So guide 34
    /// counts as current at step 1, and every other guide at step 0.
    /// </summary>
    private Dictionary<int, int> _guideStepsDict = new Dictionary<int, int>()
    {
        {34,1},
    };
    /// <summary>
    /// These read from the panel created in Start, so they fail if read before Start has run.
    /// </summary>
    public GameObject _campBtnGo
    {
        get
        {
            return _playerFunctionInstance._campButtonGo;
        }
    }
    public GameObject _heroHallBtnGo
    {
        get
        {
            return _playerFunctionInstance._heroHallBtnGo;
        }
    }
    public GameObject _questBtnGo
    {
        get
        {
            return _playerFunctionInstance._questBtnGo;
        }
    }
    #endregion

    private void Awake()
	{
        // Set here and cleared in OnDestroy, so it is null whenever no map screen exists.
        Instance = this;
	}

    /// <summary>
    /// Listed in the component's inspector context menu; it drops the connection and then
    /// reconnects.
    /// </summary>
    [ContextMenu("try reconnect")]
    void TryReconnect()
    {
        GameLayer.NetCmdSystem.Disconnect();
        GameLayer.NetCmdSystem.Reconnect();
    }

    private void OnDestroy()
    {
        // Removes the same three handlers that Start adds, so a destroyed screen stops receiving
        // map and corps events.
        IMapSystem mapSys = GameLayer.MapSystem;
        mapSys.onMapInfoChanged -= RefreshUI;

        ICorpsSystem corpsSys = GameLayer.CorpsSystem;
        corpsSys.corpsBelongChangeEvent -= CorpsEvent;
        corpsSys.corpsAllChangeEvent -= CorpsEvent;

        Instance = null;
    }

    public void OnCorpsChat()
    {
        // With DontRequireReceiver, nothing fails if no component handles OnClick.
        chatUI.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    void CorpsEvent()
    {
        // The chat UI and button are visible only while the player belongs to a corps; this runs
        // at Start and on each corps change.
        chatUI.SetActive(GameLayer.CorpsSystem.obtainCorps);
        chatButton.SetActive(GameLayer.CorpsSystem.obtainCorps);
    }

    private void Start()
    {
        if (GameLayer.BattleSystem.currentLevelID == 2163 && GameLayer.MapSystem.availLevelChanged)
        {
            var levelPoint = GameLayer.MapSystem.GetDynamicMapLevel(3261);
            if (levelPoint == null)
                Debug.Break();
        }
        NGUITools.AddChild(gameObject, playerHeaderPrefab);

        UIWidget widget = NGUITools.AddMissingComponent<UIWidget>(gameObject);
        DRAVEVANHelper.SetWidgetFullScreen(widget, true);

        // Called once before subscribing, so chat visibility is correct from the start.
        CorpsEvent();
        IMapSystem mapSys = GameLayer.MapSystem;
        mapSys.onMapInfoChanged += RefreshUI;

        ICorpsSystem corpsSys = GameLayer.CorpsSystem;
        corpsSys.corpsBelongChangeEvent += CorpsEvent;
        corpsSys.corpsAllChangeEvent += CorpsEvent;

        // Created before RefreshUI and EnterMapAsync because the guide button properties read from
        // this panel.
        _playerFunctionInstance = NGUITools.AddChild(gameObject, _playerFunction.gameObject).GetComponent<PlayerFunctionBehaviour>();
        RefreshUI();
        EnterMapAsync().Start();
    }

    private void RefreshUI()
    {
        IMapSystem ms = GameLayer.MapSystem;
        string strRed = "[" + DRAVEVANHelper.ColorConvertCSS(Color.red) + "]";
        string strGreen = "[" + DRAVEVANHelper.ColorConvertCSS(Color.green) + "]";
        int numOfLevelCaptured = 0, numOfLevelVisible = 0;
        // On a mainland, only captured levels that belong to it count: levels [1,2,3] with
        // captured [2,3,9] give 2. Otherwise the whole captured list counts.
        if (ms.mainlandShowing)
        {
            var list = ms.resourceLevelListCaptured;
            int mainlandID = ms.currentMainlandID;
            var mainlandData = ms.GetMainlandDataByID(mainlandID);
            numOfLevelCaptured = mainlandData.level.Count(levelID=>list.Contains(levelID));
            numOfLevelVisible = ms.GetNumOfVisibleResLevelForMainLand(mainlandID);
            lostLevelsPrompt.Enable(ms.isThereResLevelLostInMainland(mainlandID));
        }
        else
        {
            numOfLevelCaptured = ms.resourceLevelListCaptured.Count;
            numOfLevelVisible = ms.GetNumOfVisibleResLevel();
            lostLevelsPrompt.Enable(ms.isThereResLevelLost());
        }

        lostLevelsLabel.text = numOfLevelCaptured + "/" + numOfLevelVisible;
        // Shown as captured/visible, for example "2/5"; the counter's parent is hidden when no
        // resource level is visible.
        lostLevelsLabel.transform.parent.gameObject.SetActive(numOfLevelVisible > 0);
    }

    public void OnShowLostLevelList()
    {
        UIManager.TogglePopupUI("UIPrefabs/UIResLevelsOccupied");
    }

    public void OnBackToWorldMap()
    {
        IMapSystem mapSys = GameLayer.MapSystem;
        // mainlandShowing is cleared only inside the sync callback, after the world map has been
        // shown.
        mapSys.RequestSyncWorldMap(() =>
        {
            MapRootController.Instance.ShowWorldMap();
            mapSys.mainlandShowing = false;
        });
    }

	public void OnBackToCamp()
	{
        GameLayer.MapSystem.focus = MapFocusType.None;
		SceneLoading.inst.LoadScene("CampScene", true);
	}

	public void OnQuest()
	{
        UIManager.TogglePopupUI("UIPrefabs/QuestUI");
	}

    public void OnMercenaryHall()
    {
        // The back scene is set before loading; the additive load keeps the map scene loaded
        // beneath the mercenary scene.
        MercenaryHall.scene = MercenaryHall.BackScene.MAP;
        Application.LoadLevelAdditive("MercenaryScene");
    }

    public void OnFeedback()
    {
        PlayerSetting.Feedback();
    }

    System.Collections.Generic.IEnumerator<IAsync> EnterMapAsync()
    {
        // Evaluated once, so the whole sequence uses this value even if the guide state changes
        // while it runs.
        bool showGuide = shouldShowGuide;
        IMapSystem mapSys = GameLayer.MapSystem;
        MainlandController mainlandController = MapRootController.Instance.mainlandController;
        CameraController cameraController = mainlandController.cameraController;

        bool availLevelChanged = mapSys.availLevelChanged;
        bool levelStarChanged = mapSys.levelStarChanged;
        bool doodadShouldDissmis = mapSys.doodadShouldDissmis;
        bool shouldShowFirstHard = mapSys.shouldShowFirstHard;
        bool shouldShowFirstPatrol = mapSys.shouldShowFirstPatrol;
        // Cleared right after being copied, so each set of flags plays its effects only once, even
        // if this screen is entered again.
        mapSys.availLevelChanged = false;
        mapSys.levelStarChanged = false;
        mapSys.doodadShouldDissmis = false;
        mapSys.shouldShowFirstHard = false;
        mapSys.shouldShowFirstPatrol = false;

        MapLevelData doodadMapLevel = mapSys.GetRecentDoodadMapLevel(mapSys.availableMainLevel);
        // A doodad counts as inspected once a role-scoped key "doodad" plus its level ID exists;
        // the code below writes "1" under that key after the tip is first shown.
        bool isDoodadInspected = doodadMapLevel != null && LocalConfig.HasKeyForRole(
            string.Format("doodad{0}", doodadMapLevel.ID));

        MapDoodad dismissDoodad = null;
        // The doodad on the level just fought is shown so it can be animated out below. Otherwise
        // an already inspected doodad is shown again, without its tip.
        if (doodadShouldDissmis)
        {
            dismissDoodad = MapDoodad.ShowDoodadOnLevelPoint(GameLayer.BattleSystem.currentLevelID);
            dismissDoodad.AnimIn(null);
        }
        else if (isDoodadInspected)
        {
            MapDoodad doodad = MapDoodad.ShowDoodadOnLevelPoint(doodadMapLevel.ID);
            doodad.AnimIn(null);
        }

        // Reopens chat by simulating a click when the map was entered for chat, the player has a
        // corps and no guide is pending.
        if (MapRootController.Instance.mainlandController.focusTypeForTravel == MapFocusType.Chat && !showGuide && GameLayer.CorpsSystem.obtainCorps)
        {
            chatButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
        // Refight path: TravelMap and the star change run without waiting because they get null
        // callbacks. Only the dismiss, the doodad exit and the raise are awaited, in that order.
        if (MapRootController.Instance.mainlandController.focusTypeForTravel == MapFocusType.Refight && !showGuide)
        {
            LevelPoint curLevelPoint = mainlandController.GetLevelPointById(GameLayer.BattleSystem.currentLevelID);
            mainlandController.TravelMap(null);
            if (levelStarChanged)
            {
                (curLevelPoint.HUD as LevelPointRepeatHUD).ShowStarStateChange(null);
            }
            if (availLevelChanged)
            {
                yield return new AsyncPrimitive((ac) =>
                {
                    curLevelPoint.Dismiss(ac);
                });
            }
            if (doodadShouldDissmis)
            {
                yield return new AsyncPrimitive((ac) =>
                {
                    dismissDoodad.AnimOut(ac);
                });
            }
            if (availLevelChanged)
            {
                LevelPoint availLevelPoint = mainlandController.GetLevelPointById(mapSys.availableMainLevel);
                yield return new AsyncPrimitive((ac) =>
                {
                    availLevelPoint.Raise(ac);
                });
            }
            // The tip for a newly reached doodad opens when its intro animation ends and is not
            // awaited here; its handler only removes itself when the tip hides.
            if (!isDoodadInspected && doodadMapLevel != null)
            {
                MapDoodad doodad = MapDoodad.ShowDoodadOnLevelPoint(doodadMapLevel.ID);
                doodad.AnimIn(() =>
                {
                    MapDoodadUI.ShowTip(doodad);
                    Action<bool> onShowFinished = null;
                    onShowFinished = (show) =>
                    {
                        if (!show)
                        {
                            MapDoodadUI.Inst.onShowFinished -= onShowFinished;
                        }
                    };
                    MapDoodadUI.Inst.onShowFinished += onShowFinished;
                });
                LocalConfig.SetStringForRole(string.Format("doodad{0}", doodadMapLevel.ID), "1");
            }
        }
        else
        {
            // The drama plays first unless a guide is pending, in which case this step completes
            // at once.
            yield return new AsyncPrimitive((ac) =>
            {
                if (!showGuide)
                {
                    ShowDrama(ac);
                }
                else
                {
                    ac();
                }
            });
            // Any post-battle change blocks input while the camera visits the fought level. It
            // then plays the dismiss, star change, battle menu and doodad exit, in that order.
            if (availLevelChanged || levelStarChanged || shouldShowFirstHard || shouldShowFirstPatrol || doodadShouldDissmis)
            {
                UIManager.ShowInteractionBlock(true);

                LevelPoint curLevelPoint = mainlandController.GetLevelPointById(GameLayer.BattleSystem.currentLevelID);
                yield return new AsyncPrimitive((ac) =>
                {
                    cameraController.TravelTo(curLevelPoint.transform.position, ac, false);
                });
                if (availLevelChanged)
                {
                    yield return new AsyncPrimitive((ac) =>
                    {
                        curLevelPoint.Dismiss(ac);
                    });
                }
                if (levelStarChanged)
                {
                    yield return new AsyncPrimitive((ac) =>
                    {
                        (curLevelPoint.HUD as LevelPointRepeatHUD).ShowStarStateChange(ac);
                    });
                }
                if (shouldShowFirstHard || shouldShowFirstPatrol)
                {
                    yield return new AsyncPrimitive((ac) =>
                    {
                        BattleMenu.ShowBattleMenu(curLevelPoint, ac);
                    });
                }
                if (doodadShouldDissmis)
                {
                    yield return new AsyncPrimitive((ac) =>
                    {
                        dismissDoodad.AnimOut(ac);
                    });
                }
                if (availLevelChanged)
                {
                    // When a new level opened and its doodad is uninspected, the camera visits the
                    // doodad. The sequence then waits until the tip reports that it has hidden
                    // (onShowFinished(false)) before moving on.
                    if (!isDoodadInspected && doodadMapLevel != null)
                    {
                        LevelPoint doodadPoint = mainlandController.GetLevelPointById(doodadMapLevel.ID);
                        yield return new AsyncPrimitive((ac) =>
                        {
                            cameraController.TravelTo(doodadPoint.transform.position, ac, false);
                        });
                        MapDoodad doodad = MapDoodad.ShowDoodadOnLevelPoint(doodadMapLevel.ID);
                        yield return new AsyncPrimitive((ac) =>
                        {
                            doodad.AnimIn(() =>
                            {
                                MapDoodadUI.ShowTip(doodad);
                                Action<bool> onShowFinished = null;
                                onShowFinished = (show) =>
                                {
                                    if (!show)
                                    {
                                        MapDoodadUI.Inst.onShowFinished -= onShowFinished;
                                        ac();
                                    }
                                };
                                MapDoodadUI.Inst.onShowFinished += onShowFinished;
                            });
                        });
                        LocalConfig.SetStringForRole(string.Format("doodad{0}", doodadMapLevel.ID), "1");
                    }
                    // Finally the camera travels to the newly available main level and raises its
                    // point.
                    LevelPoint availLevelPoint = mainlandController.GetLevelPointById(mapSys.availableMainLevel);
                    yield return new AsyncPrimitive((ac) =>
                    {
                        cameraController.TravelTo(availLevelPoint.transform.position, ac, false);
                    });
                    yield return new AsyncPrimitive((ac) =>
                    {
                        availLevelPoint.Raise(ac);
                    });
                }

                // Input is released only after every step above has completed.
                UIManager.ShowInteractionBlock(false);
            }
            else if (!showGuide)
            {
                // With no changes and no pending guide, a plain TravelMap is awaited.
                yield return new AsyncPrimitive((ac) =>
                    {
                        mainlandController.TravelMap(ac);
                    });
            }

        }

        if (showGuide)
        {
            // Argument 0 means the current guide. The result is null when that guide does not ask
            // for travel to a level, so the camera stays put.
            LevelPoint guideLevelPoint = GetGuideTravelTarget(0);
            if (guideLevelPoint != null)
            {
                UIManager.ShowInteractionBlock(true);
                yield return new AsyncPrimitive((ac) =>
                {
                    cameraController.TravelTo(guideLevelPoint.transform.position, ac, false);
                });
                UIManager.ShowInteractionBlock(false);
            }

            TriggerGuide();
        }
    }

    /// <summary>
    /// Order matters: currentGuide takes the first ID whose step is current, so earlier entries win
    /// when several match.
    /// </summary>
    private IEnumerable<int> possibleGuides
    {
        get
        {
            yield return 9;
            yield return 20;
            yield return 24;
            yield return 25;
            yield return 18;
            yield return 22;
            yield return 29;
            yield return 26;

            yield return 6;
            yield return 13;
            yield return 15;
            yield return 23;

            yield return 34;
            yield return 35;
            yield return 37;
            yield return 39;
        }
    }

    /// <summary>
    /// Returns 0, the int default, when no listed guide is at its step; shouldShowGuide relies on
    /// that.
    /// </summary>
    int currentGuide { get { return possibleGuides.FirstOrDefault(
                                    g => GameLayer.GuideSystem.IsCurrentGuideStep(g, _guideStepsDict.ContainsKey(g) ? _guideStepsDict[g] : 0)); } }
    bool shouldShowGuide { get { return currentGuide != 0; } }

    void TriggerGuide()
    {
        int guide = currentGuide;
        if (guide != 0)
        {
            GuideBaseData guideData = GameLayer.GuideSystem.GetGuideBaseData(guide);
            // A guide with condDramaFinished == 1 plays its drama plot first and is shown from the
            // plot's completion callback; the plot scene is chosen from mainlandShowing.
            if (guideData.condDramaFinished == 1)
            {
                GameLayer.DramaSystem.TriggerDramaPlotID(GameLayer.MapSystem.mainlandShowing ? PlotSceneID.WORLD_MAP : PlotSceneID.MAINLAND_MAP, guideData.dramaID, () =>
                    {
                        ShowGuide();
                    });
            }
            else
            {
                ShowGuide();
            }
        }
    }

    private void ShowGuide()
    {
        IGuideSystem guideSys = GameLayer.GuideSystem;
        // These button guides are passed to the guide system on every call, whatever the current
        // guide is.
        guideSys.ShowGuide(9, 0, _campBtnGo);
        guideSys.ShowGuide(18, 0, _heroHallBtnGo, null);
        guideSys.ShowGuide(20, 0, _questBtnGo, null);
        guideSys.ShowGuide(22, 0, _heroHallBtnGo, null);
        guideSys.ShowGuide(24, 0, _heroHallBtnGo, null);
        guideSys.ShowGuide(25, 0, _heroHallBtnGo, null);
        guideSys.ShowGuide(29, 0, _heroHallBtnGo, null);
        guideSys.ShowGuide(37, 0, _campBtnGo, null);
        guideSys.ShowGuide(39, 0, _campBtnGo, null);
        int guide = currentGuide;
        if (guide != 0)
        {
            // The current guide is anchored on a level point only when its data asks for travel.
            // The anchor is the HUD's collider rect, and the step comes from _guideStepsDict.
            LevelPoint travelTarget = GetGuideTravelTarget(guide);
            if (travelTarget)
            {
                int guideStep = 0;
                if (_guideStepsDict.ContainsKey(guide))
                {
                    guideStep = _guideStepsDict[guide];
                }
                guideSys.ShowGuide((int)guide, guideStep, travelTarget.HUD._colliderRect.gameObject);
            }
        }
    }

    private LevelPoint GetGuideTravelTarget(int guide = 0)
    {
        if (guide == 0)
            guide = currentGuide;
        LevelPoint levelPoint = null;
        GuideBaseData guideData = GameLayer.GuideSystem.GetGuideBaseData(guide);
        // Null when the guide has no data or travelToLevel is not 1.
        if (guideData != null)
            if (guideData.travelToLevel == 1)
                levelPoint = MapRootController.Instance.mainlandController.GetLevelPointById(guideData.levelID);
        return levelPoint;
    }

    private void ShowDrama(Action onDramaFinished)
    {
        if (GameLayer.MapSystem.mainlandShowing)
        {
            // With mainlandShowing set, the map preview prompt is triggered after the drama and
            // before the callback; otherwise the callback goes straight to the drama system.
            GameLayer.DramaSystem.TriggerDramaSystem((int)PlotSceneID.WORLD_MAP, () =>
                {
                    GameLayer.GamePreviewSystem.TriggerPromptScene(PreviewTriggerScene.Map, null);
                    onDramaFinished();
                });
        }
        else
        {
            GameLayer.DramaSystem.TriggerDramaSystem((int)PlotSceneID.MAINLAND_MAP, onDramaFinished);
        }
    }

    public void ShowCorps()
    {
        // Forwards to the function panel's guild handler, so it needs the panel that Start
        // created.
        _playerFunctionInstance.OnGuildClick();
    }
}
