/*
 * Sets up the map scene. On Start it marks the mainland as showing, loads the current mainland's
 * map, opens either the realtime PvP portal or the map UI depending on focus, and starts the map
 * music. ShowMainlandMap reuses the existing MainlandController while its mainlandID still
 * matches. Otherwise it clears mainlandRoot and instantiates that mainland's prefab, and in both
 * cases it assigns the camera controller and calls Reset.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.DataManager;
using Assets.Core.Helper;

public class MapRootController : MonoBehaviour {

	public static MapRootController Instance;
	
	public CameraController cameraController;

    private void Awake()
	{
		Instance = this;
	}
	
    /// <summary>
    /// Clears the HUD root, where level point HUDs are created, and resets the static point type so
    /// the next map scene starts from NONE.
    /// </summary>
    private void OnDestroy()
    {
        Instance = null;
        if(UIManager.HUDRoot)
        {
            UIManager.HUDRoot.transform.ClearAllChildren();
        }
        MainlandController.pointType = PointType.NONE;
    }

	public GameObject mainlandRoot;
	
	public GameObject worldMapRoot;

	public MainlandController mainlandController { get; private set; }

    public WorldMapController worldMapController { get; set; }

    void Start()
    {
        var mapSystem = GameLayer.MapSystem;
        mapSystem.mainlandShowing = true;
        ShowMainlandMap();
        if (mapSystem.focus == MapFocusType.RealtimePvp)
        {
            mapSystem.focus = MapFocusType.None;
            UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/UIRealtimePvpPortalNew");
        }
        else
        {
            UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/MapUI");
        }

        AudioManager.Instance.PlayMusic(AudioGame.Instance.musicMap, 0, 1, 1);
    }

    public void ShowWorldMap()
    {
    }

    public void ShowMainlandMap()
    {
        var mapSystem = GameLayer.MapSystem;
        if (mainlandController == null || mainlandController.mainlandID != mapSystem.currentMainlandID)
        {
            mainlandRoot.transform.ClearAllChildren();

            var mainlandData = GameLayer.MapSystem.GetMainlandDataByID(mapSystem.currentMainlandID);
            var mapGameGo = NGUITools.AddChild(mainlandRoot, ResourceMgr.Load<GameObject>("MapPrefab/MainlandMap/" + mainlandData.prefab));
            mainlandController = mapGameGo.GetComponent<MainlandController>();
        }
        worldMapRoot.SetActive(false);
        mainlandRoot.SetActive(true);
        mainlandController.cameraController = cameraController;
        mainlandController.Reset();
    }
}
