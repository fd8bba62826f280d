/*
 * Fills a resource-level info popup. The level's subtype maps to a resource building ID, and the
 * building data for the current level gives the product item, whose name and icon are shown with
 * the level's productivity.
 */
using UnityEngine;
using Assets.GameLogic.Data;

public class ResInfoUI : UIBoxBase
{
    public UILabel resName;
    public UILabel resDesc;
    public UILabel resProduce;
    public UISprite resSprite;
    public UILabel produceLabel;
    public UILabel rateLabel;

    public void ShowResInfo(MapLevelData _levelData)
    {
        string strDesc = "[FFC016]";
        int nResBuildingID = GameLayer.ResourceSystem.ResLevelTypeToBuildingID(_levelData.subtype);
        CampResourceBuildingData pResBuildingData = GameLayer.CampSystem.GetResBuildingDataForCurrentLevel(nResBuildingID);
        ItemData item = GameLayer.ItemSystem.GetItemData(pResBuildingData.productID);

        // The productivity number gets a color tag inside the formatted produce text.
        string strProduce = Localization.Format("map_res_produce_desc", Localization.Get(item.name), strDesc + _levelData.productivity);

        resSprite.spriteName = item.icon;
        resName.text = Localization.Get(_levelData.name);
        resDesc.text = Localization.Get(_levelData.desc);
        resProduce.text = strProduce;
        produceLabel.text = Localization.Get("Construction_Hour_Desc");
    }

}
