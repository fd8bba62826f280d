/*
 * Drives the pop-up action menu that hovers over a selected camp building. Show records the unit,
 * publishes its ID to UIBuildingPrompt.selectedUnitID, picks icons and visible buttons from the
 * building's base data, lays the buttons out with SetPosition, then opens the tip and runs guide
 * steps once its tween finishes. The info, upgrade, gather and shop handlers all read the same
 * _unit, so Show must run before any of them. For resource buildings the gather button tracks
 * ResourceSystem.resourceInfoChanged, and OnPreDismiss removes that subscription. The menu is a
 * lazily created singleton under the HUD root.
 */
using UnityEngine;
using Assets.Core.Helper;
using Assets.GameLogic.Data;

public class UIBuildingFunction : UITipBase {

    static UIBuildingFunction _inst;

    public GameObject infoButton;
    public BoxCollider gatherButton;
    public GameObject _shopBtn; //商店Btn
    public UILabel _upgradeLabel; //升级Label
    public UISprite _extensionSprite;//扩建Sprite

    public Transform[] Btns;
    public Vector3[] positions;

    public UISprite gatherSprite;
    public UISprite infoSprite;

    public UIWidget alchemySprite;

    InteractiveUnit _unit;

    /// <summary>
    /// Builds the menu from its prefab on first access, puts it on the HUD layer and leaves it
    /// inactive until Show opens it. A destroyed instance also compares false, so it is rebuilt.
    /// </summary>
    public static UIBuildingFunction Inst {
        get {
            if (!_inst) {
                GameObject go = NGUITools.AddChild(UIManager.HUDRoot, ResourceMgr.Load<GameObject>
                    ("Prefabs/UI/Camp/UIBuildingFunction"));
                _inst = go.GetComponent<UIBuildingFunction>();
                NGUITools.SetLayer(go, UIManager.HUDRoot.layer);
                go.SetActive(false);
            }

            return _inst;
        }
    }

    /// <summary>
    /// Btns[1] is the upgrade button, shown only when the building is marked upgradable and data
    /// exists for the next level, so a building at its top level hides it. Its visibility sets the
    /// delay of the Btns[2] and Btns[3] tweens (0.25 s with it, 0.15 s without). With the extra
    /// button and an upgrade, Btns[0..2] take positions[0..2] and any later button shares
    /// positions[2]; without an upgrade, Btns[0] moves to positions[3] and Btns[2] and Btns[3]
    /// share positions[4].
    /// </summary>
    void SetPosition(bool showExBtn) {
        var campSys = GameLayer.CampSystem;
        var buildingData = campSys.GetCampBuildingBaseData(_unit.unitID);
        bool canUpgrade = buildingData.upgradable == 1;
        if (canUpgrade) {
            var curLevel = campSys.GetBuildingLevel(_unit.unitID);
            canUpgrade = campSys.GetCampBuildingDataForLevel(_unit.unitID, curLevel + 1) != null;
        }
        Btns[1].gameObject.SetActive(canUpgrade);
        var delay = canUpgrade ? 0.25f : 0.15f;
        Btns[2].GetComponent<UITweener>().delay = delay;
        Btns[3].GetComponent<UITweener>().delay = delay;

        if (showExBtn) {
            if (canUpgrade) {
                int count = Btns.Length;
                for (int i = 0; i < count; i++) {
                    if (i > 2) {
                        Btns[i].localPosition = positions[2];
                    } else {
                        Btns[i].localPosition = positions[i];
                    }
                }
            } else {
                Btns[0].localPosition = positions[3];
                Btns[2].localPosition = positions[4];
                Btns[3].localPosition = positions[4];
            }
        } else {
            if (canUpgrade) {
                Btns[0].localPosition = positions[3];
                Btns[1].localPosition = positions[4];
            } else {
                Btns[0].localPosition = positions[1];
            }
        }
    }

    public void Show(InteractiveUnit unit) {
        _unit = unit;
        UIBuildingPrompt.selectedUnitID = _unit.unitID;
        var resourceSys = GameLayer.ResourceSystem;
        // Removed first so that calling Show again for another building never leaves the handler
        // added twice; it is added back below only for resource buildings.
        resourceSys.resourceInfoChanged -= UpdateGatherButton;
        var buildingData = GameLayer.CampSystem.GetCampBuildingBaseData(_unit.unitID);

        if (_unit.unitID == (int)EBuildingID.EBuildingID_PVE || _unit.unitID == (int)EBuildingID.EBuildingID_PVP) {
            _shopBtn.SetActive(true);
            SetPosition(true);
        } else {
            _shopBtn.SetActive(false);
            SetPosition(false);
        }

        bool isAlchemy = (_unit.unitID == (int)EBuildingID.EBuildingID_Alchemy);
        alchemySprite.gameObject.SetActive(isAlchemy);
        infoSprite.gameObject.SetActive(!isAlchemy);

        // Resource buildings show the produced item's icon on the gather button and refresh its
        // enabled state now and on every resource change.
        if (buildingData.isResBuilding != 0) {
            infoSprite.transform.localPosition = Vector3.up * 3;
            infoSprite.spriteName = "icon_building_info";
            infoButton.SetActive(true);

            var resData = GameLayer.CampSystem.GetResBuildingDataForCurrentLevel(_unit.unitID);
            var itemData = GameLayer.ItemSystem.GetItemData(resData.productID);
            gatherSprite.spriteName = itemData.icon;

            SetPosition(true);
            gatherButton.gameObject.SetActive(true);
            UpdateGatherButton();
            resourceSys.resourceInfoChanged += UpdateGatherButton;
        } else {
            infoSprite.transform.localPosition = Vector3.up * 2;
            infoButton.SetActive(true);
            gatherButton.gameObject.SetActive(false);
            SetPosition(_unit.unitID == (int)EBuildingID.EBuildingID_PVE || _unit.unitID == (int)EBuildingID.EBuildingID_PVP);
            if (_unit.unitID == (int)EBuildingID.EBuildingID_PVE) {
                infoSprite.spriteName = "info_pve";
            } else if (_unit.unitID == (int)EBuildingID.EBuildingID_PVP) {
                infoSprite.spriteName = "info_pvp";
            } else if (_unit.unitID == (int)EBuildingID.EBuildingID_Invasion) {
                infoSprite.spriteName = "info_invasion";
            }
        }
        infoSprite.MakePixelPerfect();
        // Opens the tip only after every widget is set, so it appears already configured.
        Show(true);

        // Guide steps wait for the opening tween so the guide points at infoButton once it has
        // reached its place; without a tween they run at once.
        var tween = GetComponentInChildren<UITweener>();
        if (tween != null) {
            tween.SetOnFinished(ShowGuide);
        } else {
            ShowGuide();
        }
    }

    private void ShowGuide() {
        GameLayer.GuideSystem.ShowGuide((int)EGuideList.EGuideList_insight, 1, infoButton);
        GameLayer.GuideSystem.ShowGuide((int)EGuideList.EGuideList_advancedResearch, 1, infoButton);
        GameLayer.GuideSystem.ShowGuide((int)EGuideList.EGuideList_PVPInfo, 1, infoButton);
    }

    /// <summary>
    /// With nothing to collect, the button's collider is disabled and the icon greyed; any positive
    /// count turns it back on in white.
    /// </summary>
    void UpdateGatherButton() {
        int num = GameLayer.ResourceSystem.GetNumberOfRes(_unit.unitID);
        gatherButton.enabled = num > 0;
        gatherSprite.color = num > 0 ? Color.white : Color.grey;
    }

    /// <summary>
    /// The menu closes before the chosen screen opens. IDs 6 and 7 first request a sync and open
    /// their popup inside the callback, so the screen is built from fresh server data; IDs not
    /// listed open the popup named by the building's uiName.
    /// </summary>
    public void ShowInfo() {
        Show(false);
        var buildingBaseData = GameLayer.CampSystem.GetCampBuildingBaseData(_unit.unitID);
        if (_unit.unitID == 1) {
            MercenaryHall.scene = MercenaryHall.BackScene.CAMP;
            Application.LoadLevelAdditive("MercenaryScene");
        } else if (_unit.unitID == 4) {
            Application.LoadLevelAdditive("AltarScene");
        } else if (_unit.unitID >= 8 && _unit.unitID <= 10) {
            UIManager.ShowPopupUI<UIBoxBase>("UIPrefabs/UIResourceHallInfo", box => { });

        } else if (_unit.unitID == 6) {
            //这里有协议协议需要特殊处理
            GameLayer.PVEPeriodSystem.RequestInfoSync(() => {
                UIManager.TogglePopupUI<PVEPeriodUI>("UIPrefabs/" + buildingBaseData.uiName, box => { });
            }).Start();
        } else if (_unit.unitID == 7) {
            GameLayer.LadderBattleSystem.RequestLadderBattleSync(() => {
                UIManager.TogglePopupUI<PVPPlayUI>("UIPrefabs/" + buildingBaseData.uiName, box => { });
            });
        } else {
            UIManager.TogglePopupUI("UIPrefabs/" + buildingBaseData.uiName);
        }
    }

    public void ShowUpgrade() {
        // Pending resources are collected before the upgrade screen opens.
        if (_unit.ShouldGatherRes || GameLayer.ResourceSystem.GetNumberOfRes(_unit.unitID) > 0) {
            GatherRes();
        }
        Show(false);
        if (_unit.unitID == (int)EBuildingID.EBuildingID_Alchemy) {
            UIManager.ShowFrontMsgBox<AlchemyUpgradeMention>("UIPrefabs/FrontUI/AlchemyUpgradeMention", null);
        } else {
            UIManager.TogglePopupUI("UIPrefabs/UIBuildingBuild");
        }
    }

    /// <summary>
    /// Only resource buildings gather. The lambda captures resCount, which is assigned just after
    /// the request starts, so the fly-out effect uses the count read at that point when the
    /// callback runs.
    /// </summary>
    public void GatherRes() {
        var buildingData = GameLayer.CampSystem.GetCampBuildingBaseData(_unit.unitID);
        if (buildingData.isResBuilding != 0) {
            var resCount = 0;
            GameLayer.RoleSystem.notifyDelay = true;
            GameLayer.ResourceSystem.GatherResource(_unit.unitID, () => {
                var data = GameLayer.CampSystem.GetResBuildingDataForCurrentLevel(_unit.unitID);
                DRAVEVANHelper.AddFly(gatherSprite.gameObject, GameLayer.ItemSystem.GetItemData(data.productID),
                   resCount, null);
                Show(false);
            }).Start();
            resCount = GameLayer.ResourceSystem.GetNumberOfRes(_unit.unitID);
        }
    }

    /// <summary>
    /// Follows the unit's transform, offset by the negative bounds centre so the menu sits centred
    /// over the building. Update is called directly so the position is right on the first frame
    /// rather than the next.
    /// </summary>
    protected override void LocatePosition() {
        UIFollowTarget followTarget = gameObject.AddMissingComponent<UIFollowTarget>();
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
        followTarget.offset.x = -bounds.center.x;
        followTarget.target = _unit.transform;
        followTarget.ResetCamera();
        followTarget.Update();
    }

    protected override void OnPreDismiss() {
        var resourceSys = GameLayer.ResourceSystem;
        resourceSys.resourceInfoChanged -= UpdateGatherButton;
    }

    /// <summary>
    /// ID 6 opens the shared shop on the PVE shop type; every other building reaching here opens
    /// the League type.
    /// </summary>
    public void OpenShop() {
        if (_unit.unitID == 6) {
            UIManager.ShowPopupUI<CommonShopUI>("UIPrefabs/CommonShop", commonShopUI => {
                commonShopUI.Show((int)EShopType.EShopType_PVE);
            });
        } else {
            UIManager.ShowPopupUI<CommonShopUI>("UIPrefabs/CommonShop", commonShopUI => {
                commonShopUI.Show((int)EShopType.EShopType_League);
            });
        }
    }
}
