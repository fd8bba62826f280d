/*
 * Shows a resource building's upgrade panel: current level, next-level output and the leadership,
 * coin and crystal costs of the next level. While open it subscribes Refresh to role, resource and
 * map change events so the figures and the upgrade button stay current. The building shown is
 * always CampSystem.selectedUnit. A building with no next-level data gets a level-limit message
 * and a disabled button.
 */
using UnityEngine;
using Assets.Core.Helper;
using Assets.GameLogic.Data;

public class UIResourceHall : UIBoxBase {

    public UILabel titleLabel;
    public UILabel levelLabel;
    public UILabel buildingProductivityLabel;
    public UILabel hourLabel;
    public UISprite resSprite;
    public UILabel crystalLabel;
    public UISprite crystalSprite;
    public UILabel unlockLabel;
    public UILabel leadershipDescLabel;
    public UILabel coinDescLabel;
    public Transform content;
    public UILabel lockLabel;
    public UISprite backgroundSprite;
    public GameObject center;
    public UIDisableButton upgradeBtn;

    /// <summary>
    /// Subscribes only for resource buildings but unsubscribes on every close; removing a handler
    /// that was never added leaves the event unchanged.
    /// </summary>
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

    /// <summary>
    /// Each cost turns red and clears enableBtn when the player falls short, so one missing
    /// resource is enough to disable the button. For example, a 500-coin cost with 300 coins shows
    /// the coin figure in red and disables upgrading even if leadership and crystals suffice.
    /// </summary>
    private void Refresh() {
        var campSys = GameLayer.CampSystem;
        int id = campSys.selectedUnit;
        int level = campSys.GetBuildingLevel(id);
        var buildingData = campSys.GetCampBuildingBaseData(id);

        var resData = campSys.GetResBuildingData(id, level);
        var itemData = GameLayer.ItemSystem.GetItemData(resData.productID);
        var itemName = Localization.Get(itemData.name);
        titleLabel.text = "[223A86]" + Localization.Get(buildingData.name);
        levelLabel.text = level.ToString();
        hourLabel.text = "[ffde00]" + Localization.Get("Construction_Hour_Desc");
        var resourceSys = GameLayer.ResourceSystem;
        // Type 7 selects the coin icon, 8 the exp icon and 9 the diamond icon; any other value
        // leaves the previous sprite.
        if (buildingData.resLevelType == 7) resSprite.spriteName = "icon_coin";
        else if (buildingData.resLevelType == 8) resSprite.spriteName = "icon_exp";
        else if (buildingData.resLevelType == 9) resSprite.spriteName = "icon_diamond";

        // Null here means no data for the next level, which the else branch treats as the level
        // limit.
        var upgradeResData = campSys.GetCampBuildingDataForLevel(id, level + 1);
        if (upgradeResData != null) {
            lockLabel.gameObject.SetActive(false);
            center.gameObject.SetActive(true);
            var nextResBuildingData = campSys.GetResBuildingData(id, level + 1);
            buildingProductivityLabel.text = Localization.Format("desc_building_level_unlock", itemName, "[ffde00]" + nextResBuildingData.productivity);
            unlockLabel.text = Localization.Format("desc_building_levle_upgrade", Localization.Get(buildingData.name), level + 1);
            var roleSys = GameLayer.RoleSystem;
            string green = "[" + DRAVEVANHelper.ColorConvertCSS(Color.green) + "]";
            string red = "[" + DRAVEVANHelper.ColorConvertCSS(Color.red) + "]";
            bool enableBtn = true;
            if (upgradeResData.leadership != 0) {
                leadershipDescLabel.enabled = true;
                string desc = string.Empty;
                if (roleSys.leaderShip < upgradeResData.leadership) {
                    desc = red;
                    enableBtn = false;
                } else {
                    desc = green;
                }
                desc += Localization.Format("uiBuildingBuild_cond_leadership", upgradeResData.leadership);
                leadershipDescLabel.text = desc;
            } else {
                leadershipDescLabel.enabled = false;
            }
            if (upgradeResData.coin != 0) {
                coinDescLabel.enabled = true;
                string desc = string.Empty;
                if (roleSys.coin < upgradeResData.coin) {
                    desc = red;
                    enableBtn = false;
                } else {
                    desc = "[ffde00]";
                }
                desc += upgradeResData.coin;
                coinDescLabel.text = desc;
            } else {
                coinDescLabel.enabled = false;
            }
            if (upgradeResData.crystal != 0) {
                crystalLabel.enabled = true;
                crystalSprite.enabled = true;
                if (roleSys.tokenCoin >= upgradeResData.crystal) {
                    crystalLabel.text = "[ffde00]" + upgradeResData.crystal;
                } else {
                    crystalLabel.text = red + upgradeResData.crystal;
                    enableBtn = false;
                }
            } else {
                //不需要钻石就隐藏 
                crystalLabel.enabled = false;
                crystalSprite.enabled = false;
            }
            upgradeBtn.Enable(enableBtn);
        } else {
            lockLabel.gameObject.SetActive(true);
            center.gameObject.SetActive(false);
            lockLabel.text = "[ff2400]" + Localization.Get("desc_building_level_limit");
            upgradeBtn.Enable(false);
        }
        // Runs after labels are shown or hidden so the background fits the final content.
        Calculatebackground();
        return;
    }

    /// <summary>
    /// Fits the background to the content height plus 30 pixels of padding, e.g. content 270 high
    /// gives a background of 300.
    /// </summary>
    private void Calculatebackground() {
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(content.transform);

        backgroundSprite.height = (int)b.size.y + 30;
        return;
    }
    public void OnUpgradeBtn() {
        int unit = GameLayer.CampSystem.selectedUnit;
        // Refresh is passed as the callback so the panel updates once the upgrade request
        // completes.
        GameLayer.CampSystem.BuildingUpgrade(unit, Refresh).Start();
        return;
    }
}
