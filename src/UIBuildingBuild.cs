/*
 * Fills the build or upgrade box for the building selected in the camp system. On each open,
 * Refresh reads the current level and the next level's data. If there is no next level it shows
 * the limit message. Otherwise it shows the unlock text, a product preview for resource buildings,
 * and the leadership, coin, building-resource and crystal requirements. Any unmet requirement
 * turns red and clears the flag that enables the build button. The background then resizes to the
 * content, and the back button shifts depending on whether the build button shows.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Helper;

public class UIBuildingBuild : UIBoxBase {
    public UILabel constructionLabel;
    public UILabel titleLabel;
    public UILabel nextLevelLabel;
    public UILabel unlockLabel;
    public UILabel leadershipDescLabel;
    public UILabel coinCostLabel;
    public UILabel crystalCostLabel;
    public UILabel resCostLabel;
    public UISprite backgroundSprite;

    public GameObject center;
    public UIWidget content;

    public UILabel lockLabel;
    public GameObject resourceBuildingUnlock;
    public UILabel buildingProductivityLabel;
    public UILabel hourLabel;
    public UISprite resSprite;
    public UISprite crystalSprite;
    public UISprite resCostSprite;
    public UISprite coinCostSprite;

    public UILabel levelLabel;
    public UILabel levelUpLabel;

    string _originalSpriteName;
    public Transform levelInfo;
    public UIDisableButton buildBtn;

    public Transform backBtn;
    public Transform container;
    public Transform _resUnitTransform;
    public UIWidget[] _mAnchors;

    /// <summary>
    /// Background height as authored in Awake. Refresh restores it each time, so every layout
    /// starts from the same size.
    /// </summary>
    int _mStartHeight;
    /// <summary>
    /// Lines the productivity label wraps to; it is set to 0 for non-resource buildings. At the
    /// level limit it keeps its previous value.
    /// </summary>
    int resLabelLineCnt = 0;

    void Awake() {
        _mStartHeight = backgroundSprite.height;
    }

    protected override void OnAnimationFinished(bool open) {
        if(open) {
            // Once the open animation has finished, anchors are updated again and the guide is
            // pointed at the build button.
            this.BroadcastMessage("ResetAndUpdateAnchors",SendMessageOptions.DontRequireReceiver);
			GameLayer.GuideSystem.ShowGuide(27,1,buildBtn.gameObject);
        }
    }

    protected override void OnUIToggle(bool open) {
        if(open) {
            Refresh();
        }
    }

    private void Refresh() {
        backgroundSprite.height = _mStartHeight;
        foreach(var widget in _mAnchors) {
            widget.ResetAndUpdateAnchors();
        }

        ICampSystem _campSystem = GameLayer.CampSystem;
        // Level 0 means the building is not built yet, which switches the button text from upgrade
        // to build below.
        int unitId = GameLayer.CampSystem.selectedUnit;
        int level = _campSystem.GetBuildingLevel(unitId);

        levelLabel.text = level.ToString();

        CampBuildingBaseData campBaseData = _campSystem.GetCampBuildingBaseData(unitId);
        CampBuildingLevelData campLevelData = _campSystem.GetCampBuildingDataForLevel(unitId, level);
        titleLabel.text = Localization.Get(campBaseData.name);
        if(constructionLabel != null) { constructionLabel.text = Localization.Format("uiBuildingBuild_buildingname_desc",Localization.Get(campBaseData.name)); }
        unlockLabel.text = Localization.Format("uiBuildingBuild_unlock",Localization.Get(campLevelData.unLockDesc));
        nextLevelLabel.text = Localization.Format("desc_building_levle_upgrade",
            Localization.Get(campBaseData.name), level + 1);
        int nextLevel = level + 1;
        CampBuildingLevelData nextCampLevelData = _campSystem.GetCampBuildingDataForLevel(unitId, nextLevel);
        levelUpLabel.text = Localization.Get("btn_label_upgrade");
        // A null entry for level + 1 means the last level is reached. The cost area hides, the
        // limit text shows in red (ff2400) and the build button is hidden.
        if(nextCampLevelData == null) {
            center.SetActive(false);

            lockLabel.gameObject.SetActive(true);
            lockLabel.text = "[ff2400]" + Localization.Get("desc_building_level_limit");
            buildBtn.gameObject.SetActive(false);
        }
        else {
            center.SetActive(true);
            if(level == 0) {
                levelUpLabel.text = Localization.Get("btn_label_build");
            }
            else {
                levelUpLabel.text = Localization.Get("btn_label_upgrade");
            }
            // Resource buildings preview the next level's product and its productivity. Here the
            // unlock label stays enabled only when constructionLabel exists.
            if(campBaseData.isResBuilding != 0) {
                resourceBuildingUnlock.SetActive(true);
                unlockLabel.enabled = constructionLabel != null;

                CampResourceBuildingData resBuildingData = _campSystem.GetResBuildingData(unitId, nextLevel);
                ItemData resItemData = GameLayer.ItemSystem.GetItemData(resBuildingData.productID);
                var productname = Localization.Get(resItemData.name);
                hourLabel.text = Localization.Get("Construction_Hour_Desc");
                IResourceSystem resSystem = GameLayer.ResourceSystem;
                resSprite.spriteName = resItemData.icon;
                buildingProductivityLabel.text = Localization.Format("desc_building_level_unlock", productname, "[ffde00]" + resBuildingData.productivity);
                CalculateUILabelPosition();
            }
            else {
                resLabelLineCnt = 0;
                resourceBuildingUnlock.SetActive(false);
                unlockLabel.enabled = true;
               unlockLabel.text = Localization.Format("uiBuildingBuild_unlock",Localization.Get(campLevelData.unLockDesc));
            }

            lockLabel.gameObject.SetActive(false);

            var cssRed = "[" + DRAVEVANHelper.ColorConvertCSS(Color.red) + "]";
            var cssGreen = "[" + DRAVEVANHelper.ColorConvertCSS(Color.green) + "]";
            IRoleSystem _roleSystem = GameLayer.RoleSystem;
            // build starts true and each unmet requirement below clears it; the button is still
            // shown, but disabled. Example: leadership 5 needed with 3 owned turns that line red
            // and disables the button even if every cost is met.
            bool build = true;
            if(nextCampLevelData.leadership != 0) {
                leadershipDescLabel.enabled = true;
                string leadershipDesc = string.Empty;
                if(_roleSystem.leaderShip < nextCampLevelData.leadership) {
                    leadershipDesc = cssRed;
                    build = false;
                }
                else {
                    // Green shows only when the requirement is met.
                    leadershipDesc = cssGreen;
                }
                leadershipDesc += Localization.Format("uiBuildingBuild_cond_leadership",nextCampLevelData.leadership);
                leadershipDescLabel.text = leadershipDesc;
            }
            else {
                leadershipDescLabel.enabled = false;
            }


            // A zero cost hides the label, and the coin sprite then copies the label's enabled
            // state.
            if(nextCampLevelData.coin != 0) {
                coinCostLabel.enabled = true;
                string coinCamp = string.Empty;
                if(_roleSystem.coin < nextCampLevelData.coin) {
                    coinCamp = cssRed;
                    build = false;
                }
                else {
                    coinCamp = "[ffde00]";
                }
                coinCamp += nextCampLevelData.coin;
                coinCostLabel.text = coinCamp;
            }
            else {
                coinCostLabel.enabled = false;
            }
            coinCostSprite.enabled = coinCostLabel.enabled;


            if(nextCampLevelData.buildingRes != 0) {
                resCostLabel.enabled = true;
                string resCost = string.Empty;
                if(GameLayer.RoleSystem.buildingResCnt < nextCampLevelData.buildingRes) {
                    resCost = cssRed;
                    build = false;
                }
                else {
                    resCost = "[ffde00]";
                }
                resCost += nextCampLevelData.buildingRes;
                resCostLabel.text = resCost;
            }
            else {
                resCostLabel.enabled = false;
            }
            resCostSprite.enabled = resCostLabel.enabled;


            if(nextCampLevelData.crystal != 0) {
                string crystalCost = string.Empty;
                // The crystal cost is checked against tokenCoin.
                if(_roleSystem.tokenCoin < nextCampLevelData.crystal) {
                    crystalCost = cssRed;
                    build = false;
                }
                else {
                    crystalCost = "[ffde00]";
                }
                crystalCost += nextCampLevelData.crystal;
                crystalSprite.enabled = true;
                crystalCostLabel.enabled = true;
                crystalCostLabel.text = crystalCost;
            }
            else {
                crystalSprite.enabled = false;
                crystalCostLabel.enabled = false;
            }

            buildBtn.gameObject.SetActive(true);
            buildBtn.Enable(build);
        }

        Calculatebackground();
        // Read after both branches above. The back button sits at x 90 next to a visible build
        // button, or at x 0 when the level limit hid it.
        bool showBuildBtn = buildBtn.gameObject.activeInHierarchy;
        Vector3 anchorPoint = backBtn.localPosition;
        anchorPoint.x = showBuildBtn ? 90 : 0;
        backBtn.localPosition = anchorPoint;

        DRAVEVANHelper.ResetUIButton(backBtn,showBuildBtn);

        // The parent panel is marked dirty one frame later, so it rebuilds with this refresh's
        // widget changes.
        BootScript.Instance.DelayActionForFrames(() => {
            GetComponentInParent<UIPanel>().SetDirty();
        },1);
    }

    void Calculatebackground() {
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(content.transform);
        // Content height plus 30, adjusted by one line (fontSize + 2) for each wrapped line beyond
        // the first. Example: bounds 200, font 20 and 3 lines give 200 + 30 + 2 × 22 = 274. With 0
        // lines it gives 200 + 30 − 22 = 208.
        backgroundSprite.height = (int)bounds.size.y + 30 + (resLabelLineCnt - 1) * (buildingProductivityLabel.fontSize + 2);
    }

    void CalculateUILabelPosition() {
        DRAVEVANHelper.LocateTransPositionWithLabel(buildingProductivityLabel,_resUnitTransform,Vector3.zero);
        // Integer division, so a label 62 high with font size 20 counts as 3 lines.
        resLabelLineCnt = buildingProductivityLabel.height / buildingProductivityLabel.fontSize;
    }

    public void BuildBuilding() {
        ICampSystem _campSystem = GameLayer.CampSystem;
        // The box closes right after the upgrade is started, without waiting for any result.
        _campSystem.BuildingUpgrade(_campSystem.selectedUnit).Start();
        OnClose();
    }
}
