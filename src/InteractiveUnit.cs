/*
 * Drives one camp building. Reset, called by CampController, loads the model for the current
 * level, rebuilds a BoxCollider around it and attaches a HUD prompt anchored to Up and Down
 * points. Every frame, Update decides whether the prompt shows a badge: from the resource stock
 * for resource buildings, or from per-building rules otherwise. OnClick, also reached through
 * TriggerClick, routes to the build popup, a resource gather, the function panel or ShowInfo. It
 * reads CampController.Instance for the upgrade state and writes CampSystem.selectedUnit, which
 * the controller uses to find the building.
 */
using System;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using CProto;
using UnityEngine;

public class InteractiveUnit : MonoBehaviour
{
    public int unitID;

    // Private Fields
    UIBuildingPrompt _buildingPrompt;
    /// <summary>
    /// Loaded in Start. OnClick reads its upgradable flag.
    /// </summary>
    private Assets.GameLogic.Data.CampBuildingBaseData _buildingBaseData;
    /// <summary>
    /// Set by Update once the stock reaches the hint threshold, and cleared by Reset and by the
    /// gather callback in OnClick. While it is set, Update stops re-checking the stock.
    /// </summary>
    bool _shouldGatherRes;

    // Public Properties
    public UIBuildingPrompt buildingPrompt
    {
        get { return _buildingPrompt; }
    }

    // Properties
    public bool ShouldGatherRes
    {
        get { return _shouldGatherRes; }
    }

    // Unity Methods
    private void Start()
    {
        // Role info changes re-evaluate the upgrade prompt; OnDestroy removes the handler.
        GameLayer.RoleSystem.roleInfoChangeEvent += ShowUpgradePrompt;

        if (unitID == (int)CAMPBUILD.Mail)
        {
            GameLayer.MailSystem.ReqMailList();
        }

        _buildingBaseData = GameLayer.CampSystem.GetCampBuildingBaseData(unitID);
    }

    void OnDestroy()
    {
        GameLayer.RoleSystem.roleInfoChangeEvent -= ShowUpgradePrompt;
    }

    // Public Methods
    public void Reset()
    {
        var campBuildingData = GameLayer.CampSystem.GetCampBuildingDataForCurrentLevel(unitID);
        if (campBuildingData == null)
        {
            // With no data for the current level, the collider is removed and no model or prompt
            // is built.
            Destroy(collider);
            return;
        }

        // The prompt is created once, under HUDRoot on the HUD layer, and reused by later resets.
        if (!_buildingPrompt)
        {
            var uiBuildingPrompt = NGUITools.AddChild(UIManager.HUDRoot,
                ResourceMgr.Load<GameObject>("Prefabs/UI/Camp/UIBuildingPrompt"));
            NGUITools.SetLayer(uiBuildingPrompt, UIManager.HUDRoot.layer);

            _buildingPrompt = uiBuildingPrompt.GetComponent<UIBuildingPrompt>();
        }

        var building = ResourceMgr.Load<GameObject>("BuildingPrefab/" + campBuildingData.appearance);
        // A missing prefab returns before the old model is cleared, so the previous appearance
        // stays.
        if (!building)
        {
            return;
        }

        // Clearing the children also removes the previous Up and Down markers, which are recreated
        // below.
        DRAVEVANHelper.ClearAllChildren(this.transform, false);

        var newObject = Instantiate(building) as GameObject;
        var newTransform = newObject.transform;
        newTransform.parent = gameObject.transform;
        newTransform.localPosition = Vector3.zero;
        newTransform.localRotation = Quaternion.identity;

        NGUITools.SetLayer(newObject, gameObject.layer);

        // The clickable collider lives on this object. Its center is copied unscaled from the
        // model's box, and its size is scaled by the model's local scale: for example, size
        // (2,3,2) at scale 1.5 gives (3,4.5,3).
        var newCollider = NGUITools.AddMissingComponent<BoxCollider>(gameObject);
        var buildingCollider = newObject.collider as BoxCollider;
        if (buildingCollider)
        {
            newCollider.center = buildingCollider.center;
            var scale = buildingCollider.transform.localScale;
            newCollider.size = new Vector3
            (
                buildingCollider.size.x * scale.x,
                buildingCollider.size.y * scale.y,
                buildingCollider.size.z * scale.z
            );
        }
        else
        {
            // When the model has no box, a 10-unit cube is used instead.
            newCollider.size = Vector3.one * 10.0f;
        }
        // The model's own box is removed so that only the root collider remains.
        Destroy(buildingCollider);

        ShowUpgradePrompt();

        var campBuildOrigin = GameLayer.CampSystem.GetCampBuildingBaseData(unitID);
        // When its base data names an npc, the building shows it through the controller.
        if (!string.IsNullOrEmpty(campBuildOrigin.npc))
        {
            CampController.Instance.npc.ShowNpc(unitID);
        }

        var upObject = new GameObject("Up");
        upObject.transform.parent = transform;
        // Up sits at the top center of the collider's world bounds and Down at its center; the
        // prompt anchors to these two points.
        upObject.transform.position = newCollider.bounds.center + new Vector3(0, newCollider.bounds.extents.y, 0);

        var downObject = new GameObject("Down");
        downObject.transform.parent = transform;
        downObject.transform.position = newCollider.bounds.center;

        _buildingPrompt.Reset(this, upObject.transform, downObject.transform);

        // Reset clears the gather flag, and Update sets it again on a later frame if the stock
        // still meets the threshold.
        _shouldGatherRes = false;
    }

    public void ShowUpgradePrompt()
    {
        //建筑升级的时候不检查可升级的小tips
        if (CampController.Instance.upgrading && CampController.Instance.upgradingId == unitID)
        {
            return;
        }

        if (_buildingPrompt)
        {
            var campSystem = GameLayer.CampSystem;
            var buildingLevel = campSystem.GetBuildingLevel(unitID);
            if (campSystem.BuildingUpgradable(unitID))
            {
                // The argument is true when the building is not built yet, meaning its level is
                // below 1.
                _buildingPrompt.ShowUpgradePrompt(buildingLevel < 1);
            }
            else
            {
                _buildingPrompt.ClearUpgradePrompt();
            }
        }
    }

    void Update()
    {
        var campSystem = GameLayer.CampSystem;
        var campBuildingOriginData = campSystem.GetCampBuildingBaseData(unitID);
        if (campBuildingOriginData.isResBuilding != 0)
        {
            //资源矿
            var buildingLevel = campSystem.GetBuildingLevel(unitID);
            // Stock is checked only while the building is built and not already flagged. For
            // example, with hintNum 100 and 120 stored, the flag is set and the prompt is shown
            // once.
            if (buildingLevel > 0 && !_shouldGatherRes)
            {
                var campBuildingData = campSystem.GetResBuildingDataForCurrentLevel(unitID);
                var numberOfRes = GameLayer.ResourceSystem.GetNumberOfRes(unitID);
                if (numberOfRes >= campBuildingData.hintNum)
                {
                    _shouldGatherRes = true;
                    _buildingPrompt.ShowResPrompt(true);
                }
            }
        }
        else
        {
            bool canVisit = false;
            //普通建筑
            if (campBuildingOriginData.ID == (int)CProto.CAMPBUILD.Skill)
            {
                canVisit = GameLayer.RoleSystem.skillUpOpen
                    && GameLayer.RoleSystem.skillPoint == GameLayer.CampSystem.GetBuildingParam((int)CProto.CAMPBUILD.Skill, 0);
            }
            else if (campBuildingOriginData.ID == (int)CProto.CAMPBUILD.Hall)
            {
                float time;
                // The role-scoped value holds seconds since 1970. With no key the time is 0, so
                // the date is already past and the hall counts as visitable.
                if (LocalConfig.HasKeyForRole("shopfreshtime"))
                {
                    time = float.Parse(LocalConfig.GetStringForRole("shopfreshtime", string.Empty));
                }
                else
                {
                    time = 0;
                }
                DateTime nextFreeDate = new DateTime(1970, 1, 1).AddSeconds(time);
                // Local now is shifted by the server time offset before the comparison; zero or
                // negative remaining time means the stored time has passed.
                TimeSpan remainTime = nextFreeDate - DateTime.Now.AddSeconds(GameLayer.RoleSystem.timeSpanServer.TotalSeconds);
                canVisit = remainTime.TotalSeconds <= 0;
            }
            else if (campBuildingOriginData.ID == 4)
            {
                canVisit = GameLayer.TravellerSystem.GetHasFreeChance() == 1;
            }
            else if (campBuildingOriginData.ID == (int)CProto.CAMPBUILD.Mail)
            {
                canVisit = GameLayer.MailSystem.HasUnreadMail();
            }
            else if (campBuildingOriginData.ID == (int)CProto.CAMPBUILD.ElementalRift)
            {
                canVisit = GameLayer.PVEPeriodSystem.isOpen
                    && GameLayer.PVEPeriodSystem.bountyQuestRemainTimes == 0
                    && GameLayer.PVEPeriodSystem.honorChallengeRemainTimes == 0
                    && GameLayer.PVEPeriodSystem.BQNextTime == 0;
                // Otherwise the rift is visitable if either mode still has attempts left and its
                // next time has passed, with each time computed the same way as the hall's.
                if (!canVisit)
                {
                    bool hasNewBQ;
                    if (GameLayer.PVEPeriodSystem.bountyQuestRemainTimes > 0)
                    {
                        DateTime nextFreeDate = new DateTime(1970, 1, 1).AddSeconds(GameLayer.PVEPeriodSystem.BQNextTime);
                        TimeSpan remainTime = nextFreeDate - DateTime.Now.AddSeconds(GameLayer.RoleSystem.timeSpanServer.TotalSeconds);
                        hasNewBQ = remainTime.TotalSeconds <= 0;
                    }
                    else
                    {
                        hasNewBQ = false;
                    }

                    bool hashNewHoner;
                    if (GameLayer.PVEPeriodSystem.honorChallengeRemainTimes > 0)
                    {
                        DateTime nextFreeDate = new DateTime(1970, 1, 1).AddSeconds(GameLayer.PVEPeriodSystem.HCNextTime);
                        TimeSpan remainTime = nextFreeDate - DateTime.Now.AddSeconds(GameLayer.RoleSystem.timeSpanServer.TotalSeconds);
                        hashNewHoner = remainTime.TotalSeconds <= 0;
                    }
                    else
                    {
                        hashNewHoner = false;
                    }

                    canVisit = hasNewBQ || hashNewHoner;
                }
            }
            else if (campBuildingOriginData.ID == (int)CProto.CAMPBUILD.Arena)
            {
                if (!canVisit)
                {
                    // The arena counts when it is open, arenaStat is 0, and at least one of coin,
                    // token coin or the count of item 1070001 meets its configured need.
                    if (GameLayer.ArenaSystem.arenaOpen)
                    {
                        int challengeTokenNeed = GlobalConf.GetValue(CONSTANT.Version);
                        int tokenItemNeed = GlobalConf.GetValue(CONSTANT.OBJMERCENARY);
                        int missionItemNeed = GlobalConf.GetValue(CONSTANT.OBJMONSTER);
                        canVisit = GameLayer.ArenaSystem.arenaStat == 0
                            && (GameLayer.RoleSystem.coin >= challengeTokenNeed
                                || GameLayer.RoleSystem.tokenCoin >= tokenItemNeed
                                || GameLayer.ItemSystem.GetItemObjNum(1070001) >= missionItemNeed);
                    }

                    // Failing that, an open battlefield whose zone has not started also counts.
                    if (!canVisit)
                    {
                        if (GameLayer.BattleFieldSystem.isOpen 
                            && GameLayer.BattleFieldSystem.isOpen 
                            && !GameLayer.BattleFieldSystem.battleFieldData.battleZoneStart)
                        {
                            canVisit = true;
                        }
                    }
                }
            }

            // Resource buildings never reach this line, so their prompt is only set by the stock
            // check above.
            if (_buildingPrompt)
            {
                _buildingPrompt.ShowResPrompt(canVisit);
            }
        }
    }

    public void TriggerClick()
    {
        // Lets CampController run the same click path without any input.
        OnClick();
    }

    private void OnClick()
    {
        AudioManager.Instance.PlayEffect(AudioGame.Instance.effectBuildingClick);

        //如果点击时正在升级，效果和点击对话framgment面板的mask一样，会影响节点控制的传送，因为传送结束后面板是升级完成的面板。
        if (CampController.Instance.upgrading == true)
        {
            return;
        }

        var campSystem = GameLayer.CampSystem;
        // selectedUnit is set before branching, so later CampController calls act on this
        // building.
        campSystem.selectedUnit = unitID;
        int buildingLevel = campSystem.GetBuildingLevel(unitID);
        if (buildingLevel < 1)
        {//未建造

            UIManager.TogglePopupUI("UIPrefabs/UIBuildingBuild");
        }
        else if (_shouldGatherRes)
        {//可收获?
            //在此建筑上能触发升级引导的时候，必须先显示升级引导。其他时候不显示引导，先收获GatherRes
            GameLayer.RoleSystem.notifyDelay = true;

            int resCount = 0;
            // The callback reads resCount when it runs, not now. It passes AddFly the count
            // assigned after Start(), as long as it runs after this method returns.
            GameLayer.ResourceSystem.GatherResource(unitID, delegate
            {
                _buildingPrompt.ShowResPrompt(false);
                _shouldGatherRes = false;
                var campResourceBuildingData = campSystem.GetResBuildingDataForCurrentLevel(unitID);

                DRAVEVANHelper.AddFly(_buildingPrompt.resPrompt,GameLayer.ItemSystem.GetItemData(campResourceBuildingData.productID),resCount);
            }).Start();

            resCount = GameLayer.ResourceSystem.GetNumberOfRes(unitID);
        }
        else
        {//清打经验和远征是特殊的，必须通过点开得到战斗入口

            // && binds tighter than ||. The result is true when the base data is not upgradable
            // (LadderBranch and ElementalRift excepted), or when the building is none of the five
            // listed ids and has no data for the next level. For example, LadderBranch at max
            // level gives false and opens the function panel.
            bool unupgradalbe = _buildingBaseData.upgradable == 0 && unitID !=(int)CAMPBUILD.LadderBranch && unitID!= (int)CAMPBUILD.ElementalRift
                || unitID != (int)CAMPBUILD.PlayingField 
                && unitID != (int)CAMPBUILD.GuildMassacre
                && unitID != (int)CAMPBUILD.BossBattle
                && unitID != (int)CAMPBUILD.LadderBranch
                && unitID != (int)CAMPBUILD.ElementalRift
                && campSystem.GetCampBuildingDataForLevel(unitID, buildingLevel + 1) == null;

            if (unupgradalbe )
            { 
                // A building that is not upgradeable here skips the function panel and opens its
                // own screen.
                ShowInfo();
            }
            else
            { 
                UIBuildingFunction.Inst.Show(this);
            }
        }
    }

    public void ShowInfo()
    {
        var campBuildingBaseData = GameLayer.CampSystem.GetCampBuildingBaseData(unitID);

        if (unitID == (int)CProto.CAMPBUILD.EquipPromote)
        {
            MercenaryHall.scene = MercenaryHall.BackScene.CAMP;
            // The scene is loaded additively, so the camp stays loaded underneath.
            Application.LoadLevelAdditive("MercenaryScene");
        }
        else if ( unitID == (int)CProto.CAMPBUILD.Swap )
        {
            Application.LoadLevelAdditive("AltarScene");
        }
        else if (unitID == (int)CProto.CAMPBUILD.Economy
            || unitID == (int)CProto.CAMPBUILD.Armory
            || unitID == (int)CProto.CAMPBUILD.SkillBook)
        {
            UIManager.ShowPopupUI<UIBoxBase>("UIPrefabs/UIResourceHallInfo", delegate(UIBoxBase box) { });
        }
        else if (unitID == (int)CProto.CAMPBUILD.ElementalRift)
        {
            // The rift panel opens only after its info request completes.
            GameLayer.PVEPeriodSystem.RequestInfoSync(() =>
            {
                UIManager.TogglePopupUI<PVEPeriodUI>("UIPrefabs/" + campBuildingBaseData.uiName, delegate (PVEPeriodUI box) { });
            }).Start();
        }
        else if (unitID == (int)CAMPBUILD.LadderBranch)
        {
            GameLayer.LadderBattleSystem.RequestLadderBattleSync(() =>
            {
                UIManager.TogglePopupUI<PVPPlayUI>("UIPrefabs/" + campBuildingBaseData.uiName, delegate (PVPPlayUI box) { });
            });
        }
        else if (unitID == (int)CAMPBUILD.PlayingField)
        {
            UIManager.TogglePopupUI<PVPPlayUI>("UIPrefabs/" + campBuildingBaseData.uiName, delegate (PVPPlayUI box) { });
        }
        else
        {
            // Any other building opens the popup named by uiName in its base data.
            UIManager.TogglePopupUI("UIPrefabs/" + campBuildingBaseData.uiName);
        }
    }
}
