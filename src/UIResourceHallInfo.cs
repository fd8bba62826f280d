/*
 * Shows read-only details for the selected resource building: level, hourly output, the mercenary
 * work bonus and the list of captured map levels. Opening a resource building subscribes Refresh
 * to role, resource and map events and closing removes it, as the upgrade panel does. Refresh
 * selects the currency icon group and the output colour from resLevelType, then fills and
 * positions the optional mercenary and captured-level sections.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using System.Collections.Generic;
using Assets.Core.Helper;

public class UIResourceHallInfo : UIBoxBase
{
    public UILabel _constructionlevel;//建筑的等级
    public GameObject coinSprites = null;
    public GameObject expSprites = null;
    public GameObject diamondSprites = null;
    public UILabel constructionDescLabel;
    public UILabel rateLabel;
    public UILabel hourLabel;
    public UISprite resSprite;

    public UILabel merWorkDescLabel;
    public GameObject merWorkContainer;

    public GameObject resLevelContainer;
    public Vector3 resTopPosition;
    public Vector3 resBottomPosition;
    public Transform resLevelListRoot;

    protected override void OnUIToggle(bool open) {
        if (open) {
            var campSys = GameLayer.CampSystem;
            var buildingBaseData = campSys.GetCampBuildingBaseData(campSys.selectedUnit);
            if (buildingBaseData.isResBuilding != 0) {
                Refresh();
                GameLayer.RoleSystem.roleInfoChangeEvent += Refresh;
                GameLayer.ResourceSystem.resourceInfoChanged += Refresh;
                GameLayer.MapSystem.onMapInfoChanged += Refresh;
            }
        } else {
            GameLayer.RoleSystem.roleInfoChangeEvent -= Refresh;
            GameLayer.ResourceSystem.resourceInfoChanged -= Refresh;
            GameLayer.MapSystem.onMapInfoChanged -= Refresh;
        }
    }


    private void Refresh() {
        var campSys = GameLayer.CampSystem;
        var id = campSys.selectedUnit;
        var level = campSys.GetBuildingLevel(id);
        var buildingData = campSys.GetCampBuildingBaseData(id);
        _constructionlevel.text = level.ToString();

        var resData = campSys.GetResBuildingData(id, level);
        var itemData = GameLayer.ItemSystem.GetItemData(resData.productID);
        var itemName = Localization.Get(itemData.name);

        //已抢占的关卡
        var mapSys = GameLayer.MapSystem;
        List<int> captureLevelList = mapSys.GetCapturedLevelList(id);
        var capturedLevelCount = captureLevelList.Count;

        string iconStr = itemData.icon;

        // Exactly one group is shown for types 7, 8 and 9; any other type leaves the groups as
        // they were.
        if (buildingData.resLevelType == 7) {
            coinSprites.SetActive(true);
            expSprites.SetActive(false);
            diamondSprites.SetActive(false);
        } else if (buildingData.resLevelType == 8) {
            coinSprites.SetActive(false);
            expSprites.SetActive(true);
            diamondSprites.SetActive(false);
        } else if (buildingData.resLevelType == 9) {
            coinSprites.SetActive(false);
            expSprites.SetActive(false);
            diamondSprites.SetActive(true);
        }

        //根据数据修改界面值
        constructionDescLabel.text = Localization.Format("Construction_Levelinfo_desc", Localization.Get(buildingData.name), level);
        rateLabel.text = resData.productivity.ToString();
        hourLabel.text = Localization.Get("Construction_Hour_Desc");
        resSprite.spriteName = iconStr;

        // Type 7 shows the rate in yellow, every other type in light blue.
        if (buildingData.resLevelType == 7) {
            rateLabel.color = DRAVEVANHelper.ConvertRGBToColor(new Vector3(255, 222, 0));
            hourLabel.color = DRAVEVANHelper.ConvertRGBToColor(new Vector3(255, 222, 0));
        } else {
            rateLabel.color = DRAVEVANHelper.ConvertRGBToColor(new Vector3(78, 224, 255));
            hourLabel.color = DRAVEVANHelper.ConvertRGBToColor(new Vector3(78, 224, 255));
        }
        var hasMerWorkInfo = GameLayer.CampSystem.GetMercenaryWorkData(id) != null;
        merWorkContainer.SetActive(hasMerWorkInfo);
        if (hasMerWorkInfo) {
            // m_nRate is divided by 100 for display, so a stored 250 appears as 2.5.
            merWorkDescLabel.text = Localization.Format(
                "Construction_merworkrate_desc",
                GameLayer.CampSystem.GetMercenaryWorkData(GameLayer.CampSystem.selectedUnit).m_nRate / 100.0f
                );
        }

        // The captured-level block is hidden when no levels are captured.
        resLevelContainer.SetActive(capturedLevelCount > 0);
        if (capturedLevelCount > 0) {
            // Resizes the list to one child per captured level, 75 units apart going down, using
            // the first child as the template, so the list root must keep at least one child.
            DRAVEVANHelper.ResetListCount(resLevelListRoot, resLevelListRoot.GetChild(0).gameObject, 75,
                captureLevelList.Count, DRAVEVANHelper.ListDirection.DOWN, true);
            for (int i = 0; i < capturedLevelCount; i++) {
                // Fills in reverse, so the last entry of the captured list goes into the top row;
                // with three levels, row 0 gets index 2 and row 2 gets index 0.
                var index = capturedLevelCount - 1 - i;
                var levelData = mapSys.GetLevelDataByID(captureLevelList[index]);
                resLevelListRoot.GetChild(i).GetComponent<ResItem>().SetData(levelData, iconStr);
            }
            // Sits below the mercenary section when it is shown, otherwise moves up into its
            // place.
            if (hasMerWorkInfo) {
                resLevelContainer.transform.localPosition = resBottomPosition;
            } else {
                resLevelContainer.transform.localPosition = resTopPosition;
            }
        }
    }
    public override void OnClose() {
        base.OnClose();
    }
}
