/*
 * Keeps the top-bar player panel in step with the role and camp systems. Start subscribes refresh
 * handlers to their change events, and OnDestroy removes them. Each refresh reads current values
 * from GameLayer rather than holding copies. RefreshRoleInfo caches the level data for the current
 * leadership level in lvExpData, which RefreshLeaderShip and RefreshApLabel then read. The Add and
 * Show methods open recharge or popup UI, and three of them also log a click event tagged with the
 * leadership level.
 */
using UnityEngine;
using Assets.GameLogic.Data;

public class PlayerInfo:MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened panel.
    /// </summary>
    public static PlayerInfo Inst;
    public UISprite roleIconSprite;
    public UILabel leadershipLabel;
    public UILabel vipLabel;
    public GameObject vipContainer;
    public UILabel actionPointLabel;
    public UILabel coinLabel;
    public UILabel crystalLabel;
    public UISprite leaderShipExpSprite;
    public UILabel buildingResLabel;
    public UILabel ladderScoreLabel;

    /// <summary>
    /// 金币消耗飘出目标点
    /// </summary>
    public Transform coinFlyTrans;
    /// <summary>
    /// 水晶消耗飘出目标点
    /// </summary>
    public Transform crystalFlyTrans;
    /// <summary>
    /// 行动力消耗飘出目标点
    /// </summary>
    public Transform apFlyTrans;
    /// <summary>
    /// 统率消耗飘出目标点
    /// </summary>
    public Transform leaderFlyTrans;
    /// <summary>
    /// 据点资源点消耗飘出目标点
    /// </summary>
    public Transform resFlyTrans;

    /// <summary>
    /// May be null when GetPlayerLvExpData has no entry for the level, and both of its readers
    /// check for that.
    /// </summary>
    private PlayerLvlExpData lvExpData;

    void Awake()
    {
        Inst = this;
    }

	void Start () 
    {
        // Subscribing here and calling RefreshRoleInfo once fills every label at start, then keeps
        // them current on each role info change.
        GameLayer.RoleSystem.roleInfoChangeEvent += RefreshBuildingResLabel;
        RefreshRoleInfo();
        InvasionScore();
        GameLayer.RoleSystem.roleInfoChangeEvent += RefreshRoleInfo;
        GameLayer.CampSystem.onInvasionScoreChangeEvent += InvasionScore;
	}

    void InvasionScore()
    {
        ladderScoreLabel.text = GameLayer.CampSystem.invasionScore.ToString();
    }

    public void AddCoin()
    {
        // The static charge type is set before the box is shown, so it is already in place when
        // the shop opens.
        RMBShopController.chargeType = RMBShopController.RechargeType.Coin;
        UIManager.ShowRechargeShopBox();
    }

    public void AddActionPoint()
    {
        // The callback receives the created box and configures it for action point purchase, with
        // no extra data.
        UIManager.ShowBoughtMentionUI(delegate(BoughtMentionUI box)
        {
            box.ShowBoughtUI(ConsumeType.ACTIONPOINT, null);
        });
        // The event payload carries the leadership level as a string, for example "12".
        var evt = new System.Collections.Generic.Dictionary<string, object>();
        evt.Add("leadership", GameLayer.RoleSystem.leaderShip.ToString());
        PlatformMonitorTool.OnEvent("ClickAddAP", evt);
    }

    public void AddCrystal()
    {
        RMBShopController.chargeType = RMBShopController.RechargeType.Crystal;
        UIManager.ShowRechargeShopBox();
        var evt = new System.Collections.Generic.Dictionary<string, object>();
        evt.Add("leadership", GameLayer.RoleSystem.leaderShip.ToString());
        PlatformMonitorTool.OnEvent("ClickAddCrystal", evt);
    }

    public void OnAddBuildingRes()
    {
        RMBShopController.chargeType = RMBShopController.RechargeType.BuildingRes;
        UIManager.ShowRechargeShopBox();
    }

    public void ShowPlayerSetting()
    {
        UIManager.TogglePopupUI("UIPrefabs/PlayerSettingUI", null);
        var evt = new System.Collections.Generic.Dictionary<string, object>();
        evt.Add("leadership", GameLayer.RoleSystem.leaderShip.ToString());
        PlatformMonitorTool.OnEvent("ClickPlayerSet", evt);
    }

    void RefreshRoleInfo()
    {
        var roleSystem = GameLayer.RoleSystem;
        // Refreshing the cached level data first means RefreshLeaderShip and RefreshApLabel below
        // see the current level.
        lvExpData = roleSystem.GetPlayerLvExpData(roleSystem.leaderShip);
        string iconStr = Assets.Core.Helper.DRAVEVANHelper.GetRoleIconName(roleSystem.baseID);
        // A null icon name leaves the previous sprite in place.
        if (iconStr != null)
            roleIconSprite.spriteName = iconStr;
        vipLabel.text = roleSystem.vipLevel.ToString();
        // The VIP badge is hidden at VIP level 0.
        vipContainer.SetActive(roleSystem.vipLevel > 0);

        RefreshLeaderShip();
        RefreshCoinLabel();
        RefreshCrystalLabel();
        RefreshApLabel();
        RefreshBuildingResLabel();
    }

    void RefreshBuildingResLabel()
    {
        buildingResLabel.text = GameLayer.RoleSystem.buildingResCnt.ToString();
    }

    public void RefreshCoinLabel()
    {
        coinLabel.text = GameLayer.RoleSystem.coin.ToString();
    }

    public void RefreshCrystalLabel()
    {
        crystalLabel.text = GameLayer.RoleSystem.tokenCoin.ToString();
    }

    public void RefreshLeaderShip()
    {
        var roleSystem = GameLayer.RoleSystem;
        lvExpData = roleSystem.GetPlayerLvExpData(roleSystem.leaderShip);
        leadershipLabel.text = roleSystem.leaderShip.ToString();
        // Fill is exp over the level's required exp, for example 150 / 600 = 0.25. When no data
        // exists for the level, the bar shows full.
        leaderShipExpSprite.fillAmount = lvExpData == null ? 1 : (float)roleSystem.leaderShipExp / lvExpData.exp;
    }

    public void RefreshApLabel()
    {
        // Shows current over maximum, for example "40/120". Without data for the current level, it
        // falls back to the previous level's actionpointMax.
        actionPointLabel.text = GameLayer.RoleSystem.actionPoint + "/" + (lvExpData != null ? lvExpData.actionpointMax : 
            GameLayer.RoleSystem.GetPlayerLvExpData(GameLayer.RoleSystem.leaderShip - 1).actionpointMax);	
    }

    void OnDestroy()
    {
        var roleSystem = GameLayer.RoleSystem;
        // Removes exactly the three handlers Start added, so no events reach a destroyed panel.
        roleSystem.roleInfoChangeEvent -= RefreshRoleInfo;
        GameLayer.RoleSystem.roleInfoChangeEvent -= RefreshBuildingResLabel;
        GameLayer.CampSystem.onInvasionScoreChangeEvent -= InvasionScore;
    }
}
