/*
 * Drives the corps map scene: on Start it opens the full-screen map UI, resets every active area,
 * applies the current battle state once, and subscribes to corps system events that route through
 * OnCorpsChange into ShowBattleLevelUI. ShowBattleLevelUI opens or closes the battle list panel,
 * locks or frees vertical camera movement, and shows or hides the HUD and declaration overlays.
 * The first call switches the overlays directly, and later calls fade them through
 * EnableCorpsMap's alpha tweens. The _init and battleStart fields are shared between these methods
 * so that a repeated event carrying an unchanged battle state does nothing. InitCorpsMap is an
 * editor context-menu tool that builds the area HUDs from the data tables.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using Assets.Core.Helper;

public class CorpsMapController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no controller exists.
	/// </summary>
	public static CorpsMapController Instance;

    public GameObject mapAreaRoot;
    public GameObject hudPanel;
    public UICorpsBattleList battlePanel;
    public GameObject battleUIRoot;
    public GameObject mapDeclare;
	public UIFollowTarget followTarget;
    public CameraController cameraController;

    private bool _init;
    private bool _mStartCanMoveVertically;
    private bool battleStart;

    /// <summary>
    /// Maps an area id to its battle points and is exposed read-only through AareaLevelDic.
    /// </summary>
    private Dictionary<int, List<CorpsBattlePointData>> _areaLevelDic = new Dictionary<int, List<CorpsBattlePointData>>();

    public Dictionary<int, List<CorpsBattlePointData>> AareaLevelDic
    {
        get { return _areaLevelDic; }
    }


    /// <summary>
    /// Length in seconds of each overlay fade, and also the wait before the overlays are
    /// deactivated after a fade-out.
    /// </summary>
    private float duration = 3;

    void Awake()
    {
        // Keeps the inspector setting so that ShowBattleLevelUI toggles vertical movement only
        // when it was allowed at startup; the camera controller component also stays enabled only
        // in that case.
        _mStartCanMoveVertically = cameraController.canMoveVertically;
        cameraController.enabled = cameraController.canMoveVertically;
        Instance = this;

    }

    // Use this for initialization
    void Start()
    {
        UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/CorpsMapUI");

        // Without the includeInactive flag only active areas are returned, so inactive areas keep
        // their previous data.
        CorpsBattleArea[] areas = mapAreaRoot.GetComponentsInChildren<CorpsBattleArea>();
        foreach (var item in areas)
        {
            item.ResetAreaData();
        }

        // This first call always reaches ShowBattleLevelUI because _init is still false; the
        // subscriptions below handle later changes.
        OnCorpsChange();
        GameLayer.CorpsSystem.corpsAllChangeEvent += OnCorpsChange;
        GameLayer.CorpsSystem.corpsBattleOpenEvent += OnCorpsChange;

        AudioManager.Instance.PlayMusic(AudioGame.Instance.musicMap, 0, 1, 1);
    }

     
    void OnCorpsChange()
    {
        // Skips the call once the scene is initialised and the battle state has not changed. For
        // example, with _init true, battleStart true and corpsBattleStart still true, it returns
        // without restarting the fades.
        if (_init && battleStart == GameLayer.CorpsSystem.corpsBattleStart)
            return;
        ShowBattleLevelUI(GameLayer.CorpsSystem.corpsBattleStart);
    }

    void OnDestroy()
    {
        Instance = null;
        // The corps system is a long-lived object, so the handlers are removed here to stop events
        // reaching a destroyed controller.
        GameLayer.CorpsSystem.corpsAllChangeEvent -= OnCorpsChange;
        GameLayer.CorpsSystem.corpsBattleOpenEvent -= OnCorpsChange;
    }



    /// <summary>
    /// Editor tool: groups the points by areaId, then gives each child CorpsBattleArea, in
    /// hierarchy order, the area record at the same position in the key list, activates it, and
    /// spawns a CorpsAreaHud at its world position. Outside play mode the HUD panel is cleared
    /// using the editor flag.
    /// </summary>
    [ContextMenu("初始化兵团地图")]
    void InitCorpsMap()
    {
        DRAVEVANHelper.ClearAllChildren(hudPanel.transform, !Application.isPlaying);
        DataManager<CorpsBattleAreaData> areaData = new DataManager<CorpsBattleAreaData>();
        DataManager<CorpsBattlePointData> pointData = new DataManager<CorpsBattlePointData>();
        Dictionary<int, List<CorpsBattlePointData>> _areaLevelDic = new Dictionary<int, List<CorpsBattlePointData>>();
        areaData.Load("Data/CorpsBattleAreaData");
        pointData.Load("Data/CorpsBattlePointData");
        foreach (int item in areaData.Data.Keys)
        {
            List<CorpsBattlePointData> tmpList = new List<CorpsBattlePointData>();
            foreach (CorpsBattlePointData p in pointData.Data.Values)
            {
                if (p.areaId == item)
                {
                    tmpList.Add(p);
                }

            }
            _areaLevelDic.Add(item, tmpList);
        }

        // The index is 1-based. The nth area in the hierarchy gets kList[n-1] and also looks up
        // _areaLevelDic[n], so keys 1..n must exist or the lookup throws KeyNotFoundException.
        int index = 1;
        List<object> kList = null;

        areaData.GetKeyList(ref kList);
        CorpsBattleArea[] areas = mapAreaRoot.GetComponentsInChildren<CorpsBattleArea>(true);
        foreach (CorpsBattleArea area in areas)
        {
            area.battleAreaData = areaData.GetData((int)kList[index - 1]) as CorpsBattleAreaData;
            List<CorpsBattlePointData> tmp = _areaLevelDic[index];
            area.areaId = (int)kList[index - 1];
            area.gameObject.SetActive(true);

            CorpsAreaHud hud = NGUITools.AddChild(hudPanel, ResourceMgr.Load<GameObject>("Prefabs/CorpsAreaHud")).GetComponent<CorpsAreaHud>();
            hud.ResetAreaData(area);
            hud.transform.position = area.transform.position;
            index++;
        }


    }

    [ContextMenu("Open Corps Battle")]
    void ShowCorpsBattle()
    {

        ShowBattleLevelUI(true);
    }

    [ContextMenu("End Corps Battle")]
    void EndCorpsBattle()
    {
        ShowBattleLevelUI(false);
    }


    /// <summary>
    /// Records the new state first, so that OnCorpsChange can compare against it.
    /// </summary>
    public void ShowBattleLevelUI(bool show)
    {
        battleStart = show;

        // Calls Show only when the panel's state differs, resets the camera follow when the battle
        // UI closes, and blocks vertical camera movement while the battle UI is shown.
        Action showAction = () =>
        {
            if (battlePanel.showing != show)
                battlePanel.Show(show);

            if (!show)
            {
                followTarget.ResetCamera();
            }

            if (_mStartCanMoveVertically)
                cameraController.canMoveVertically = !show;
        };

        if (!_init)
        {
            // On the first call the overlays are switched with no fade and are visible only when
            // the battle UI is hidden.
            hudPanel.SetActive(!show);
            mapDeclare.SetActive(!show);
            showAction();
            _init = true;
            return;
        }

        // When showing, the overlays fade out and showAction runs after the delay. When hiding,
        // the panel closes at once and the overlays fade back in.
        if (show)
        {
            EnableCorpsMap(show, showAction);
        }
        else
        {
            showAction();
            EnableCorpsMap(show,()=> { });
        }
    }

    /// <summary>
    /// A hide value of true fades the overlays out. It reactivates them first when they must
    /// appear, then tweens every widget, including inactive ones.
    /// </summary>
    void EnableCorpsMap(bool hide, Action action)
    {
        if (!hide)
        {
            hudPanel.SetActive(true);
            mapDeclare.SetActive(true);
        }

        List<UIWidget> widgetList = new List<UIWidget>();
        widgetList.AddRange(hudPanel.GetComponentsInChildren<UIWidget>(true));
        widgetList.AddRange(mapDeclare.GetComponentsInChildren<UIWidget>(true));

        foreach (var item in widgetList)
        {
            // Forces the start alpha so that each fade begins from a known value even if an
            // earlier tween was cut off.
            item.alpha = hide ? 1 : 0;
        }

        if (hide)
        {
            foreach (var item in widgetList)
            {
                // AddMissingComponent reuses any existing TweenAlpha, so repeated calls retarget
                // one tween per widget instead of stacking new ones.
                TweenAlpha tween = NGUITools.AddMissingComponent<TweenAlpha>(item.gameObject);

                tween.from = 1;
                tween.to = 0;
                tween.delay = 0.2f;
                tween.style = UITweener.Style.Once;
                tween.duration = duration;

                tween.ResetToBeginning();
                tween.Play(true);
            }
        }
        else
        {
            foreach (var item in widgetList)
            {
                TweenAlpha tween = NGUITools.AddMissingComponent<TweenAlpha>(item.gameObject);

                tween.from = 0;
                tween.delay = 0.2f;
                tween.to = 1;
                tween.style = UITweener.Style.Once;
                tween.duration = duration;
                tween.ResetToBeginning();
                tween.Play(true);
            }
        }

        //delay and hide map ui
        if (hide)
        {
            // The action runs and the overlays are deactivated after duration seconds, measured
            // from the moment the tweens start.
            BootScript.Instance.DelayAction(() =>
            {
                // Unity's bool operator returns false for a destroyed object, so the callback
                // stops here if the scene was unloaded during the wait.
                if (!this)
                    return;//此时mapUI可能已被摧毁

                action();
                hudPanel.SetActive(false);
                mapDeclare.SetActive(false);
            }, duration);
        }
        else
        {
            action();
        }

    }

    /// <summary>
    /// Searches the battle panel's active BattleLevelItems for LevelData.ID equal to id. It returns
    /// the last match, or null if none matches.
    /// </summary>
    public Transform GetHistoryTransform(int id)
    {
        Transform t = null;
        BattleLevelItem[] items = battlePanel.GetComponentsInChildren<BattleLevelItem>();
        foreach (var item in items)
        {
            if (item.LevelData.ID == id)
            {
                t = item.transform;
            }
        }
        return t;
    }
	
}
