/*
 * Runs the camp scene. On Start it registers each enabled InteractiveUnit directly under
 * buildingRoot by unitID, shows the camp or realtime-PvP portal, refreshes all buildings and
 * subscribes to role sync and building upgrade events; OnDestroy removes those subscriptions. An
 * upgrade plays a timed particle at the building behind an interaction block and swaps in the new
 * model partway through. InteractiveUnit reads upgrading to ignore clicks and prompts during that
 * time. ShowBuilding moves the camera to the selected building and clicks it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using UnityEngine;

public class CampController:MonoBehaviour
{
    // Static Fields
    public static CampController Instance;

    // Instance Properties
    public bool upgrading
    {
        // True from the moment EnableBuildingUpgradeParticle(true) runs until it is called with
        // false.
        get { return buildingUpgrageParticle.activeInHierarchy; }
    }

    // Public Fields
    public Transform buildingRoot;

    public CameraController cameraController;
    public NpcInteractiveController npc;
    public GameObject buildingUpgrageParticle;
    public RandomResDrop resDropRoot;
    public int upgradingId;
    public float showBuildingDuration = 3.0f;
    public float buildingParticleTime = 6.2f;

    // Private Fields
    private Dictionary<int,InteractiveUnit> _interactiveUnitDict = new Dictionary<int, InteractiveUnit>();

    // Unity Methods
    void Awake()
    {
        Instance = this;
        cameraController = transform.GetComponentInChildren<CameraController>();

        EnableBuildingUpgradeParticle(false);
    }

    // Use this for initialization
    void Start ()
    {
        foreach (Transform building in buildingRoot)
        {
            var unit = building.GetComponent<InteractiveUnit>();
            if (unit && unit.enabled)
            {
                // Only direct children with an enabled InteractiveUnit are registered.
                // Dictionary.Add throws if two of them share a unitID.
                _interactiveUnitDict.Add(unit.unitID, unit);
            }
        }

        if (GameLayer.CampSystem.focus == CampFocusType.RealtimePvp)
        {
            // The RealtimePvp focus is consumed here, so the next camp load opens the normal
            // portal.
            GameLayer.CampSystem.focus = CampFocusType.None;
            UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/UIRealtimePvpPortalNew");
        }
        else
        {
            UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/UICampPortal");
        }
        UIManager.ShowRollingMessage();
        GameLayer.RollingMessage.Request();

        RefreshAllBuildings();

        // Subscribed after the first refresh. OnDestroy removes both handlers, so these systems
        // stop calling into the controller once it is gone.
        GameLayer.RoleSystem.roleInfoSyncEvent += RefreshAllBuildings;
        GameLayer.CampSystem.onBuildingUpgradeEvent += BuildingUpgrade;

        AudioManager.Instance.PlayMusic(AudioGame.Instance.musicCamp);
    }

    void OnDestroy()
    {
        Instance = null;
        GameLayer.RoleSystem.roleInfoSyncEvent -= RefreshAllBuildings;
        GameLayer.CampSystem.onBuildingUpgradeEvent -= BuildingUpgrade;

        if (UIManager.HUDRoot)
        {
            // InteractiveUnit.Reset adds the building prompts under HUDRoot, so they are cleared
            // here along with the camp.
            DRAVEVANHelper.ClearAllChildren(UIManager.HUDRoot.transform, false);
        }
    }

    void RefreshAllBuildings()
    {
        foreach (int unitID in _interactiveUnitDict.Keys)
        {
            RefreshBuilding(unitID);
        }
    }

    private void RefreshBuilding(int buildingID)
    {
        InteractiveUnit unit;
        if (_interactiveUnitDict.TryGetValue(buildingID, out unit))
        {
            unit.Reset();
        }
    }

    private void BuildingUpgrade(int buildingID)
    {
        // Timeline with the default values: wait one frame, then turn the particle and block on.
        // After showBuildingDuration (3.0 s) the building is refreshed, and a second delay of 6.2
        // - 3.0 = 3.2 s turns the particle off and shows guide 28, for 6.2 s in total. The indexer
        // throws if buildingID was not registered.
        BootScript.Instance.DelayActionForFrames(() =>
        {
            upgradingId = buildingID;

            //和RefreshBuilding一样，需要等一帧，非常奇怪
            var unit = _interactiveUnitDict[buildingID];
            buildingUpgrageParticle.transform.position = unit.transform.position;
            unit.buildingPrompt.ClearUpgradePrompt();

            EnableBuildingUpgradeParticle(true, () =>
            {
                UIManager.ShowInteractionBlock(true);
                BootScript.Instance.DelayAction(() =>
                {
                    EnableBuildingUpgradeParticle(false);
                    GameLayer.GuideSystem.ShowGuide(28, 0, unit.gameObject);
                }, buildingParticleTime - showBuildingDuration);

                // Refreshing here swaps in the new-level model while the particle is still playing
                // at the building.
                RefreshBuilding(buildingID);
            });
        });
    }

    public void PlayAlchemyBuildingUpgradeParticle()
    {
        // Same timed particle as BuildingUpgrade, but fixed on unit 12 and without a refresh or
        // guide. Throws if 12 was not registered.
        var unit = _interactiveUnitDict[12];
        buildingUpgrageParticle.transform.position = unit.transform.position;
        

        EnableBuildingUpgradeParticle(true, () =>
        {
            UIManager.ShowInteractionBlock(true);
            BootScript.Instance.DelayAction(() =>
            {
                EnableBuildingUpgradeParticle(false);
            }, buildingParticleTime - showBuildingDuration);
        });
    }

    public void ShowBuilding()
    {
        InteractiveUnit unit;
        // Does nothing when the selected unit is not a registered building. The click waits until
        // the camera has finished travelling.
        if (_interactiveUnitDict.TryGetValue(GameLayer.CampSystem.selectedUnit, out unit))
        {
            cameraController.TravelTo(unit.transform.position, () =>
            {
                StartCoroutine(ShowBuildingFunction(unit));
            }, true);
        }
    }

    /// <summary>
    /// Clicks once, then checks again on the next frame. The second ShowBuildingFunction call is
    /// started as a nested coroutine and waited on.
    /// </summary>
    private IEnumerator ShowBuildingFunction(InteractiveUnit unit)
    {
        unit.TriggerClick();

        //规避random互动按钮无所谓全局的姿势
        yield return 1;
        if (unit.ShouldGatherRes)
        {
            yield return StartCoroutine(ShowBuildingFunction(unit));
        }
    }

    private void EnableBuildingUpgradeParticle(bool active, Action action = null)
    {
        buildingUpgrageParticle.SetActive(active);
        UIManager.ShowInteractionBlock(active);
        if (active)
        {
            // DelayAction drops a null action, so the default call only waits.
            BootScript.Instance.DelayAction(action, showBuildingDuration);
        }
        else
        {
            InteractiveUnit selectedBuildingUnit;
            // The particle is inactive by now, so upgrading is false and ShowUpgradePrompt no
            // longer skips the building that was upgrading.
            if (_interactiveUnitDict.TryGetValue(GameLayer.CampSystem.selectedUnit, out selectedBuildingUnit))
            {
                //在upgrading中的building，显示下一个LVL的prompt.
                selectedBuildingUnit.ShowUpgradePrompt();
            }
        }
    }

    public InteractiveUnit GetBuildingUnit(int buildingID)
    {
        // Null for ids that were not registered in Start.
        return _interactiveUnitDict.ContainsKey(buildingID) ? _interactiveUnitDict[buildingID] : null;
    }

}
