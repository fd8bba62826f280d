/*
 * Drives one mainland map. It indexes the LevelPoint children of levelRoot by level ID, refreshes
 * each point from the map system's dynamic data, draws road curves between points, advances fog as
 * levels are beaten, and moves the camera to the target that focusTypeForTravel selects.
 * MapRootController instantiates the map prefab, assigns cameraController, and calls Reset, which
 * indexes the points once, subscribes RefreshPoint to level changes and refreshes everything.
 * OnDisable unsubscribes and releases the shared sign, and the static Ins refers to the live
 * instance between Awake and OnDestroy. The context menu builds an editor preview from static
 * data.
 */
using System;
using System.Linq;
using Assets.Core.DataManager;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using UnityEngine;
using System.Collections.Generic;

public class MainlandController : MonoBehaviour
{
    /// <summary>
    /// In play mode this is the map system's shared manager. In edit mode each access loads a new
    /// manager from Data/MapLevelData, so InitMap keeps the result in a local.
    /// </summary>
    private DataManager<MapLevelData> _mapLevelDataMgr
    {
        get
        {
            if (Application.isPlaying)
            {
                return GameLayer.MapSystem.mapLevelDataMgr;
            }
            else
            {
                var mgr = new DataManager<MapLevelData>();
                mgr.Load("Data/MapLevelData");
                return mgr;
            }
        }
    }
    public Transform levelRoot;

    public int mainlandID { get; private set; }
    /// <summary>
    /// Dictionary.Add throws if two children of levelRoot share a levelID.
    /// </summary>
    private Dictionary<int, LevelPoint> _levelDict = new Dictionary<int, LevelPoint>();
    /// <summary>
    /// Maps a boss tower ID to the sorted IDs of the levels whose belongBossTower names it, built
    /// from all static level data rather than only this map's points.
    /// </summary>
    private Dictionary<int, List<int>> _bossTowerDict = new Dictionary<int, List<int>>();
    public Dictionary<int, List<int>> BossTowerDict { get { return _bossTowerDict; } }

    /// <summary>
    /// Static so it outlives map instances. GetLevelPointByPointType reads it, and
    /// MapRootController.OnDestroy resets it to NONE.
    /// </summary>
    public static PointType pointType = PointType.NONE;

    public CameraController cameraController;
    public MapFocusType focusTypeForTravel { get; set; }

    private Camera cloudCamera;
    private Camera mainCamera;

    public static MainlandController Ins;

    public Transform mapRoadRoot;

    // 内部使用的初始化函数
    private void Init()
    {
        // Only direct children of levelRoot are indexed; children without a LevelPoint are
        // skipped.
        _levelDict.Clear();
        foreach (Transform child in levelRoot)
        {
            var lp = child.GetComponent<LevelPoint>();
            if (lp == null) continue;

            _levelDict.Add(lp.levelID, lp);
        }

        CollectBossTowerData();

        _inited = true;
    }

    // 将据点按照 belongBossTower 字段整理出dict
    private void CollectBossTowerData()
    {
        _bossTowerDict.Clear();
        var levelList = _mapLevelDataMgr.Data.Values.ToList();
        List<MapLevelData> bossTowerLevelList = null;

        // Levels with belongBossTower 0 are left out. Example: levels 305, 301 and 303 with tower
        // 7 produce the entry 7 -> [301, 303, 305] after sorting.
        bossTowerLevelList = levelList.Where(level => level.belongBossTower != 0).ToList();
        foreach (var level in bossTowerLevelList)
        {
            var bossTowerID = level.belongBossTower;
            if (!_bossTowerDict.ContainsKey(bossTowerID))
            {
                _bossTowerDict.Add(bossTowerID, new List<int>());
            }
            _bossTowerDict[bossTowerID].Add(level.ID);
        }
        foreach (var array in _bossTowerDict.Values)
        {
            array.Sort();
        }
    }

    private void Awake()
    {
        Ins = this;
        mainCamera = Camera.main;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Editor preview: creates an NGUI panel under this object, indexes the points, and gives each
    /// one a marker from static data, skipping IDs that have no data.
    /// </summary>
    [ContextMenu("预览地图")]
    private void InitMap()
    {
        var panelGo = new GameObject("Panel");
        // NGUITools.AddChild instantiates a copy of panelGo, so the temporary template is
        // destroyed right away and the copy keeps the UIPanel.
        mPanel = NGUITools.AddMissingComponent<UIPanel>(NGUITools.AddChild(gameObject, panelGo).gameObject);
        DestroyImmediate(panelGo);

        Init();

        var mapLevelDataMgr = _mapLevelDataMgr;
        foreach (var lp in _levelDict.Values)
        {
            var data = (MapLevelData)mapLevelDataMgr.GetData(lp.levelID);     // Unity3D 中此DLL解析有问题
            if (data == null) continue;

            lp.Reset(data, mPanel.transform, prefab);
        }
    }
    
    private UIPanel mPanel;
    
    public GameObject prefab;

    /// <summary>
    /// Indexing runs only on the first call. mainlandID is copied each time, which lets
    /// MapRootController tell whether this instance still matches the current mainland.
    /// </summary>
    public void Reset()
    {
        if (!_inited)
        {
            Init();
        }

        mainlandID = GameLayer.MapSystem.currentMainlandID;


        GameLayer.MapSystem.onLevelInfoChaned += RefreshPoint;
        Refresh();
    }

    /// <summary>
    /// Hides the shared sign first so that only a point chosen during this pass shows it, then
    /// resets each indexed point and redraws the roads.
    /// </summary>
    private void Refresh()
    {
        LevelPointSign.Show(false, null);
        foreach (var levelID in _levelDict.Keys)
        {
            RefreshPoint(levelID);
        }

        DrawMapRoad();
    }

    List<List<GameObject>> roadLines = new List<List<GameObject>>();

    /// <summary>
    /// Builds road lines from the current mainland's dynamic levels that have a point on this map.
    /// After sorting, a leading run of points with m_bAvail 2 and IDs up to the first repeat
    /// level's preLevel is dropped.
    /// </summary>
    private void DrawMapRoad()
    {
        roadLines.Clear();
        var mapSystem = GameLayer.MapSystem;
        var levelPoints = new List<LevelPoint>();
        var dict = mapSystem.GetDynLevelDictForMainland(mapSystem.currentMainlandID);
        foreach (var pair in dict)
        {
            var point = GetLevelPointById(pair.Value.m_nLevelID);
            if (point != null)
            {
                levelPoints.Add(point);
            }
        }

        /// 获取之前所有通过的关卡
        levelPoints.Sort(LevelPoint.SortLevelPoint);

        // Example: with preLevel 1004 and sorted IDs 1001, 1002 and 1003 at m_bAvail 2 followed by
        // 1004 at 1, points 1001 to 1003 are dropped and drawing begins at 1004.
        int repaetFirstLevelID = GameLayer.MapSystem.GetFirstRepeatLevel().preLevel;
        var overcomedLevels = new List<LevelPoint>();
        foreach (var level in levelPoints)
        {
            if (level.levelID > repaetFirstLevelID)
            {
                break;
            }

            if (level.dynData.m_bAvail == 2)
            {
                overcomedLevels.Add(level);
            }
            else
            {
                break;
            }
        }
        if (overcomedLevels.Count > 0)
        {
            foreach (var level in overcomedLevels)
            {
                levelPoints.Remove(level);
            }
        }

        /// 生成寻路节点
        Action<LevelPoint> setPath = (level) =>
                                     {
                                         var dynLevel = level.mapLevelData;
                                         var preLevelID = dynLevel.preLevel;

                                         // A segment from preLevel to this level is added only if
                                         // the preLevel point survived the trimming above.
                                         var pre = levelPoints.Find(h => h.levelID == preLevelID);
                                         if (pre == null)
                                         {
                                             return;
                                         }
                                         var list = new List<GameObject>();
                                         list.Add(pre.gameObject);
                                         list.Add(level.gameObject);
                                         roadLines.Add(list);
                                     };

        // Besides the pair segments, one extra line runs through the remaining points in sorted
        // order, excluding type 1, type 2 and subtype 13 levels. It is added last even when empty.
        var binaryLines = new List<GameObject>();
        foreach (var level in levelPoints)
        {
            setPath(level);
            if (level.mapLevelData.type == 1)
            {
                continue;
            }
            if (level.mapLevelData.type == 2)
            {
                continue;
            }
            if (level.mapLevelData.subtype == 13)
            {
                continue;
            }

            binaryLines.Add(level.gameObject);
        }
        roadLines.Add(binaryLines);

        // Child i of mapRoadRoot draws roadLines[i], using the first child as the template for the
        // list.
        mapRoadRoot.ResetListCount(mapRoadRoot.GetChild(0).gameObject, 0, roadLines.Count, DRAVEVANHelper.ListDirection.DOWN);
        for (int i = 0, max = roadLines.Count; i < max; i++)
        {
            var curveRenderer = mapRoadRoot.GetChild(i).GetComponent<CurveRenderer>();
            curveRenderer.controlPoints = roadLines[i];
            curveRenderer.DrawMapLine();
        }
    }

    /// <summary>
    /// Picks the camera target from focusTypeForTravel. Focus values without a branch move nothing
    /// and never invoke onTravelFinished.
    /// </summary>
    public void TravelMap(Action onTravelFinished = null)
    {
        LevelPoint headPoint = null;
        int availableMainLine = GameLayer.MapSystem.availableMainLevel;
        if (availableMainLine != 0)
        {
            headPoint = GetLevelPointById(availableMainLine);
        }

        // Linkfight returns early.
        if (focusTypeForTravel == MapFocusType.Linkfight)
        {
            TravalToFight(onTravelFinished);

            return;
        }

        // Goes to the head point if the last fought level is still the open main level. Otherwise
        // it goes to the next fight level's point, then falls back to the last fought point. If
        // none of these exists, the camera stays put and no callback runs.
        if (focusTypeForTravel == MapFocusType.LinkNextLevel)
        {
            var lastLevel = GameLayer.BattleSystem.currentLevelID;

            if  (headPoint != null && headPoint.levelID == lastLevel)
            {
                cameraController.TravelTo(headPoint.transform.position, onTravelFinished);
            }
            else
            {
                var nextLevelPoint = GetNextPoint();
                if (nextLevelPoint != null)
                {
                    cameraController.TravelTo(nextLevelPoint.transform.position, onTravelFinished);
                }
                else
                {
                    var currentPoint = GetLevelPointById(lastLevel);
                    if (currentPoint)
                        cameraController.TravelTo(currentPoint.transform.position, onTravelFinished);
                }
            }
        }
        else if (focusTypeForTravel == MapFocusType.LinkToLevel)
        {
            TravelToTarget(onTravelFinished);
        }
        else if (focusTypeForTravel == MapFocusType.Refight)
        {
            cameraController.TravelTo(GetLevelPointById(GameLayer.BattleSystem.currentLevelID).transform.position, onTravelFinished);
            // The popup is skipped while a guide is showing or pending. A resource level with
            // m_bResStatus 2 reopens battle info with the cached enemy data; any other level
            // reopens level info at the last difficulty.
            if (!GameLayer.GuideSystem.isGuideUIShowing && !GameLayer.GuideSystem.willShowGuide)
            {
                var battleSystem = GameLayer.BattleSystem;
                var dynLevelData = battleSystem.currentLevelPoint as DynamicResMapLevelData;
                if (dynLevelData != null && dynLevelData.m_bResStatus == 2)
                {
                    UIManager.ShowPopupUI<BattleInfoUI>("UIPrefabs/BattleInfoUI", (battleInfoUI) => {
                        battleInfoUI.Show(dynLevelData, battleSystem.enemyData);
                    });
                }
                else
                {
                    UIManager.ShowPopupUI<LevelInfoUI>("UIPrefabs/LevelInfoUI", (levelInfoUI) => {
                        levelInfoUI.Show(battleSystem.currentLevelPoint, battleSystem.difficulty);
                    });
                }

            }
        }
        else if (focusTypeForTravel == MapFocusType.None)
        {
            if (headPoint)
            {

                cameraController.TravelTo(headPoint.transform.position, onTravelFinished);

            }
            else
            {
                // Without an open main level, the camera goes to the last entry of
                // GetOvercomedLevels; it stays put if the list is empty.
                var overcomedLevels = GetOvercomedLevels();

                if (overcomedLevels.Count > 0)
                    cameraController.TravelTo(GetLevelPointById(overcomedLevels[overcomedLevels.Count - 1].levelID).transform.position, onTravelFinished);
            }
        }
        else if (focusTypeForTravel == MapFocusType.Invasion)
        {
            TravelToInvasionLevel(onTravelFinished);
        }
    }

    public void TravelToInvasionLevel(Action onTravelFinished = null)
    {
        DynamicMapLevelData dataLevel = null;
        // Only a non-null out value matters here. On arrival the point's OnClick is invoked by
        // message, so the usual click rules decide what opens.
        GameLayer.MapSystem.IsInvasionLevelOpen(out dataLevel);
        if (dataLevel != null)
        {
            var point = GetLevelPointById(dataLevel.m_nLevelID);

            cameraController.TravelTo(point.transform.position,
                () =>
                {
                    point.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    if (onTravelFinished != null) onTravelFinished();
                });
        }
    }

    /// <summary>
    /// The guide flags are captured before travel, so the arrival check uses the state at
    /// departure. The appended handler runs after onTravelFinished and opens the battle menu unless
    /// that point is the open main level.
    /// </summary>
    public void TravalToFight(Action onTravelFinished = null)
    {
        var mapSystem = GameLayer.MapSystem;
        var levelpoint = GetLevelPointById(mapSystem.LinkToPointID);
        bool guideShowing = GameLayer.GuideSystem.isGuideUIShowing;
        bool willShowGuide = GameLayer.GuideSystem.willShowGuide;
        cameraController.TravelTo(levelpoint.transform.position,
            onTravelFinished += () =>
            {
                if(!guideShowing && !willShowGuide)
                {
                    if (levelpoint.levelID != GameLayer.MapSystem.availableMainLevel)
                    {
                        BattleMenu.ShowBattleMenu(levelpoint);
                    }
                }
            });
    }
    /// <summary>
    /// 跳转到攻击目标
    /// </summary>
    public void TravelToTarget(Action onTravelFinished = null)
    {
        cameraController.TravelTo(GetLevelPointByPointType().transform.position, onTravelFinished);
    }

    /// <summary>
    /// Returns null when the map system gives no next level or when the next level has no point on
    /// this map.
    /// </summary>
    private LevelPoint GetNextPoint()
    {
        LevelPoint levelPoint = null;
        var nextLevel = GameLayer.MapSystem.GetNextFightLevel(GameLayer.BattleSystem.currentLevelPoint.m_nLevelID);
        if (nextLevel != null)
        {
            levelPoint = GetLevelPointById(nextLevel.ID);
        }
        return levelPoint;
    }

    /// <summary>
    /// Unknown IDs are ignored. For a level at m_bAvail 2, fog only moves forward: newestFOW keeps
    /// the highest index seen, and FOWManager gets that index minus one. Example: beating levels
    /// with fog 3 and then 2 sets index 2 once and ignores the second.
    /// </summary>
    private void RefreshPoint(int levelID)
    {
        LevelPoint lp = null;
        _levelDict.TryGetValue(levelID, out lp);
        if (!lp) return;
        var curLevelData = GameLayer.MapSystem.GetDynamicMapLevel(levelID);
        lp.Reset(curLevelData);
        if (curLevelData != null && curLevelData.m_bAvail == 2)
        {
            var mapLevelData = GameLayer.MapSystem.GetLevelDataByID(levelID);
            var nextLevelFOWIndex = mapLevelData.fog;
            if (nextLevelFOWIndex > newestFOW)
            {
                newestFOW = nextLevelFOWIndex;
                var fowMgr = GetComponent<FOWManager>();
                fowMgr.SetWithFOWIndex(nextLevelFOWIndex - 1);
            }
        }
    }

    private Transform FindNextRepeatPoint(int id)
    {
        Transform target = null;
        while (true)
        {
            var postLevelIds = GameLayer.MapSystem.GetLevelDataByID(id).postLevel;
            int levelID = postLevelIds[0];
            var mapLevelData = GameLayer.MapSystem.GetLevelDataByID(levelID);
            if (mapLevelData.subtype == 5)
            {
                target = _levelDict[levelID].transform;
                break;
            }
            id = levelID;
        }
        return target;
    }

    /// <summary>
    /// Starts at 0, so a fog value of 0 never reaches FOWManager.
    /// </summary>
    private int newestFOW = 0;
    private FogPoint _twnFog;

    private bool CheckCloudState(MapLevelData mapLevelData)
    {

        var mapSystem = GameLayer.MapSystem;
        int availableMainLevel = mapSystem.availableMainLevel;
        if (availableMainLevel == mapLevelData.ID
            && GameLayer.MapSystem.availLevelChanged)
        {
            return true;
        }

        return false;
    }

    public void PlayCloudTweener()
    {
        if (_twnFog == null) return;
        const float TweenDuration = 0.6f;
        var spriteRenderers = _twnFog.GetComponentsInChildren<SpriteRenderer>();

        var twnPos = NGUITools.AddMissingComponent<TweenPosition>(_twnFog.gameObject);
        twnPos.from = _twnFog.transform.localPosition;
        twnPos.delay = 0.5f;
        var normalized = _twnFog.transform.InverseTransformDirection((_twnFog.to.position - _twnFog.from.position).normalized);
        var distance = _twnFog.transform.InverseTransformVector(_twnFog.to.position - _twnFog.from.position).magnitude;
        twnPos.to = twnPos.from + normalized * distance;
        twnPos.duration = TweenDuration;
        twnPos.style = UITweener.Style.Once;
        twnPos.PlayForward();

        foreach (var spriteRenderer in spriteRenderers)
        {
            var twnAlp = NGUITools.AddMissingComponent<TweenAlpha>(spriteRenderer.gameObject);
            twnAlp.duration = TweenDuration;
            twnAlp.to = 0f;
            twnAlp.style = UITweener.Style.Once;
            twnAlp.PlayForward();
        }
        // 虽然有视差效果但都是单向运动无须回弹
        BootScript.Instance.DelayAction(() =>
                                        {
                                            _twnFog.gameObject.SetActive(false);
                                        }, TweenDuration, false);
    }

    // 所有已经击破的地点
    public List<LevelPoint> GetOvercomedLevels()
    {
        // Collects points at m_bAvail 1, plus subtype 5 levels at m_bAvail 2, and skips points
        // without dynamic data. The order follows dictionary enumeration, not level ID.
        var levels = new List<LevelPoint>();
        foreach (var lp in _levelDict.Values)
        {
            var dynLevel = GameLayer.MapSystem.GetDynamicMapLevel(lp.levelID);
            if (dynLevel == null) continue;

            var staticLevel = GameLayer.MapSystem.GetLevelDataByID(lp.levelID);

            if (dynLevel.m_bAvail == 1
                || (staticLevel.subtype == 5 && dynLevel.m_bAvail == 2))
            {

                levels.Add(lp);
            }
        }

        return levels;
    }

    void OnDestroy()
    {
        Ins = null;
    }

    /// <summary>
    /// Releases the shared sign and drops the level-change subscription, so a hidden map stops
    /// refreshing its points.
    /// </summary>
    void OnDisable()
    {
        LevelPointSign.Release();
        GameLayer.MapSystem.onLevelInfoChaned -= RefreshPoint;
    }

    public LevelPoint GetLevelPointById(int id)
    {
        LevelPoint point = null;
        _levelDict.TryGetValue(id, out point);
        return point;
    }

    /// <summary>
    /// COMMON and DIFFICULT target the first repeat level and RESOURCE targets the available
    /// resource level. Anything else targets the open main level, falling back to the first repeat
    /// level when that level has no point here.
    /// </summary>
    private LevelPoint GetLevelPointByPointType()
    {
        LevelPoint point = null;
        if (pointType == PointType.COMMON || pointType == PointType.DIFFICULT)         //大关
        {
            point = GetLevelPointById(GameLayer.MapSystem.GetFirstRepeatLevel().ID);
        }
        else if (pointType == PointType.RESOURCE)           //资源关
        {
            point = GetLevelPointById(GameLayer.MapSystem.GetAvailableResLevel().ID);
        }
        else
        {
            point = GetLevelPointById(GameLayer.MapSystem.availableMainLevel);
            if (point == null)
            {
                point = GetLevelPointById(GameLayer.MapSystem.GetFirstRepeatLevel().ID);
            }
        }
        return point;
    }

    /// <summary>
    /// Set by Init. Reset checks it so the dictionary is built once per instance, while InitMap
    /// rebuilds it on every run.
    /// </summary>
    private bool _inited = false;
}
