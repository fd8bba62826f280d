/*
 * Shows the end-of-battle result panel for a win or a loss and drives what happens after it. A win
 * fills in coin and exp totals, animates each fighting hero's level bar, merges the monster drops
 * into a reward grid and starts the shared presentation object. Mercenary upgrade events that
 * arrive while the box exists are queued, then played one popup at a time once the role level-up
 * window is gone. The refight and back buttons close the box and load a scene chosen by battle
 * type.
 */
using UnityEngine;
using System.Collections;
using CProto;
using System.Collections.Generic;
using Assets.GameLogic.Data;
using System;

public class BattleResultUI : UIBoxBase
{
    public BattleResultPresentation _presentationPrefab;

    public GameObject winPanel;
    public GameObject lostPanel;
    public UILabel coinLabel;
    public UILabel expLabel;

    public HeroCell[] heroCells;
    public UIProgressBar[] progressBars;

    public UILabel[] heroExpLabels;
    public UISprite[] levelUpSprites;

    public CellTable cellTable;

    public UIDisableButton loseRefightButton;
    public UIDisableButton refightButton;

    public GameObject _continueButton;

    public Transform _resDrop;
    public GameObject _coinDrop;
    public GameObject _expDrop;
    public Transform _resDropTrans;

    public GameObject _mersRoot;

    private ProgressEffect _progressEffect;
    private BattleResultPresentation _presentation;
    /// <summary>
    /// Filled by the mercenary upgrade event and drained by ShowLevelUp; each popup's close
    /// callback dequeues the next, so the popups play in arrival order.
    /// </summary>
    private Queue<Action> _upActions = new Queue<Action>();
    /// <summary>
    /// Kept after ShowWin returns; ShowRewardItem reads these for the item and ticket rewards, so
    /// the public ShowWin stores a result before the private ShowWin runs.
    /// </summary>
    private CMD_LEVEL_BATTLE_VERIFYSC _levelResult;
    private CMD_PVEPERIOD_BATTLE_VERIFYSC _pveResult;

    /// <summary>
    /// Paired with the unsubscribe in OnDestroy so the mercenary system stops calling into a
    /// destroyed box.
    /// </summary>
    private void Awake()
    {
        var obj = GameLayer.MercenarySystem;
        obj.MerUpgradePerformanceEvent += OnMercenaryUpgrage;
    }



    private void OnDestroy()
    {
        var obj = GameLayer.MercenarySystem;
        obj.MerUpgradePerformanceEvent -= OnMercenaryUpgrage;
    }



    /// <summary>
    /// Shows the coin and exp icons only for positive amounts and hides the whole group when both
    /// are zero or less. When only one is shown, the container shifts so the lone icon sits
    /// centred: right by 116 for coin alone, left by 78 for exp alone.
    /// </summary>
    private void ResetResDrop(int coin, int exp)
    {
        bool coinFlag = coin > 0;
        bool expFlag = exp > 0;
        _coinDrop.SetActive(coinFlag);
        _expDrop.SetActive(expFlag);
        coinLabel.text = coin.ToString();
        expLabel.text = exp.ToString();
        _resDrop.gameObject.SetActive(expFlag || coinFlag);

        if(!coinFlag && !expFlag) {
            return;
        }

        // With both shown, the container keeps its current position.
        if(coinFlag && expFlag) {
            return;
        }
        if(coinFlag) {
            _resDropTrans.localPosition = Vector3.right * 116;
        } else {
            _resDropTrans.localPosition = Vector3.left * 78;
        }
    }



    public void ShowWin(ProtocolHead result)
    {
        RewardItem expItem = null;
        CMD_LEVEL_BATTLE_VERIFYSC levelMsg = result as CMD_LEVEL_BATTLE_VERIFYSC;

        if(levelMsg != null) {
            _levelResult = levelMsg;
            ShowWin(levelMsg.m_stVerifyData.m_bStar, levelMsg.m_nCoin, levelMsg.m_nExp, levelMsg.m_nMerExp, ref expItem);
            // Runs after the private ShowWin, so the plain numbers written here replace the tinted
            // label text set there.
            ResetResDrop(levelMsg.m_nCoin, levelMsg.m_nExp);
        }
        CMD_PVEPERIOD_BATTLE_VERIFYSC pveMsg = result as CMD_PVEPERIOD_BATTLE_VERIFYSC;
        if(pveMsg != null) {
            _pveResult = pveMsg;
            // A PVE win passes zero coin and exp; the exp shown is the count of the exp item
            // pulled out of the monster drops through the ref parameter.
            ShowWin(pveMsg.m_stVerifyData.m_bStar, 0, 0, 0, ref expItem);
            int expValue = expItem == null ? 0 : expItem.m_nNum;
            ResetResDrop(0 , expValue);
        }
        // A non-null result of any other type leaves the panel unfilled.
        if(result == null) {
            ShowWin(0, 0, 0, 0, ref expItem);
        }
    }



    /// <summary>
    /// Shows only the next queued popup; the rest wait until that popup closes.
    /// </summary>
    private void ShowLevelUp()
    {
        if(_upActions.Count > 0) {
            _upActions.Dequeue()();
        }
    }



    /// <summary>
    /// Only enqueues the popup, so nothing appears until ShowLevelUp is called after the win
    /// presentation.
    /// </summary>
    private void OnMercenaryUpgrage(UpgradeType upgradeType, List<string> attrList, int preLevel, MercenaryData merData)
    {
        Action upAction = () =>
        {
            UIManager.ShowFrontMsgBox<MercenaryUpgradePerformance>("UIPrefabs/FrontUI/UpgradePerformance",
            box =>
            {
                box.ShowUpgradePerformance(merData , upgradeType , attrList , preLevel);
                // Chains the queue: closing this popup opens the next one.
                box.OnCloseAction = ShowLevelUp;
            });
        };
        _upActions.Enqueue(upAction);
    }



    /// <summary>
    /// Adds the level's item reward and any ticket reward to the monster drops. An empty list hides
    /// the grid; otherwise one cell is made per entry.
    /// </summary>
    private void ShowRewardItem(List<RewardItem> itemList)
    {
        if(_levelResult != null && _levelResult.m_nItemID != 0) {
            RewardItem obj = new RewardItem();
            obj.m_nItemId = _levelResult.m_nItemID;
            obj.m_nNum = _levelResult.m_nItemNum;
            itemList.Add(obj);
        }

        // A PVE result's ticket count takes precedence over a level result's.
        int ticketNum = _pveResult != null ? _pveResult.m_nTicket : _levelResult != null ? _levelResult.m_nTicket : 0;
        bool ticketFlag = ticketNum > 0;
        if(ticketFlag) {
            RewardItem obj = new RewardItem();
            obj.m_nNum = ticketNum;
            obj.m_nItemId = (int)ItemID.CAMP_VIT;
            itemList.Add(obj);
        }

        if(itemList.Count == 0) {
            cellTable.gameObject.SetActive(false);
            return;
        }
        if(!cellTable.gameObject.activeInHierarchy) {
            cellTable.gameObject.SetActive(true);
        }
        cellTable.SetCellCount(itemList.Count);

        for(int i = 0; i < cellTable.CellCount; i++) {
            ItemCell itemCell = cellTable.GetCell(i).GetComponent<ItemCell>();
            ItemObj item = new ItemObj()
            {
                itemID = itemList[i].m_nItemId,
                itemNum = itemList[i].m_nNum
            };
            item.Reset();
            itemCell.Reset(item);
            string hintText = Localization.Get(itemCell.itemData.desc);
            NGUITools.AddMissingComponent<UIDragScrollView>(itemCell.gameObject);

            NGUITools.AddWidgetCollider(itemCell.gameObject, true);
            itemCell.showTips = true;
            itemCell.selectable = false;
        }
    }



    /// <summary>
    /// Builds the win view from the star count, coin, leadership exp and the exp granted to each
    /// hero, and returns the monster-dropped exp item through expItem.
    /// </summary>
    private void ShowWin(byte star, int coin, int leadershipExp, int merExp, ref RewardItem expItem)
    {
        // Created lazily and reused; only this path attaches the guide listener fired when the win
        // presentation finishes.
        if(!_presentation) {
            var obj = NGUITools.AddChild(gameObject, _presentationPrefab.gameObject);
            _presentation = obj.GetComponent<BattleResultPresentation>();

            _presentation.onWinPresented.RemoveAllListeners();
            _presentation.onWinPresented.AddListener(() => GameLayer.GuideSystem.ShowGuide(8, 0, _continueButton));
        }

        var battle = GameLayer.BattleSystem;
        hideType = HideType.Manual;
        MapLevelData data = GameLayer.MapSystem.GetLevelDataByID(battle.currentLevelID);

        coinLabel.text = "[fffca1]" + coin;
        expLabel.text = "[fffca1]" + leadershipExp;

        List<BattleSelectionData> actorList = battle.battleContext.fightingOnstageList;
        // Heroes past the number of cells are not shown; with no fighting heroes the mercenary
        // area is hidden.
        int cellCount = Mathf.Min(actorList.Count, heroCells.Length);
        _mersRoot.SetActive(cellCount > 0);
        for(int i = 0; i < cellCount; i++) {
            int aExp = merExp;

            int oldLevel = actorList[i].data.Level;
            // A hero past the table's last level is measured against that level.
            RoleLvlExpData roleLvlExpData = GameLayer.MercenarySystem.GetRoleLvlExpData(oldLevel) ?? GameLayer.MercenarySystem.GetRoleLvlExpData(oldLevel - 1);
            RoleLvlExpData nextLvlExpData;
            int curExp = actorList[i].data.Exp + aExp;
            float toValue;
            int maxlevel;
            // Sets the cap for this hero's new level to the leadership level, or one above it when
            // the added leadership exp exceeds the looked-up level's exp.
            if(leadershipExp + GameLayer.RoleSystem.leaderShipExp > roleLvlExpData.exp) {
                maxlevel = GameLayer.RoleSystem.leaderShip + 1;
            } else {
                maxlevel = GameLayer.RoleSystem.leaderShip;
            }

            // Spends curExp level by level. Example: level 3 with 80 exp gains 50, level 3 needs
            // 100 and level 4 needs 200, cap 5: 130 reaches level 4 with 30 left, and 30/200 gives
            // toValue 0.15.
            while(true) {
                nextLvlExpData = GameLayer.MercenarySystem.GetRoleLvlExpData(oldLevel);
                if(nextLvlExpData == null || curExp >= nextLvlExpData.exp) {
                    oldLevel++;
                    // No data for this level means no further level exists, so the bar is shown
                    // full.
                    if(nextLvlExpData == null) {
                        oldLevel--;
                        toValue = 1;
                        break;
                    } else if(oldLevel > maxlevel) {
                        oldLevel--;
                        toValue = 1;
                        var n = actorList[i].data.Exp + 1 == roleLvlExpData.exp ? 0 : (aExp - (curExp - nextLvlExpData.exp + 1));
                        aExp = n;
                        break;
                    } else {
                        curExp -= nextLvlExpData.exp;
                    }
                } else {
                    toValue = curExp / (float)nextLvlExpData.exp;
                    break;
                }
            }

            heroCells[i].Reset(actorList[i].data);
            heroCells[i].CountLabel.color = Color.white;
            heroCells[i].CountLabel.text = oldLevel.ToString();

            // The bar starts from the hero's exp before the battle, relative to its original
            // level.
            progressBars[i].value = actorList[i].data.Exp / (float)roleLvlExpData.exp;

            _progressEffect = progressBars[i].gameObject.AddComponent<ProgressEffect>();
            // The target exceeds 1 by one for each level gained; in the first example the bar
            // animates from 0.8 to 1.15.
            _progressEffect.SetProgressData(progressBars[i].value, toValue + (oldLevel - actorList[i].data.Level));

            heroExpLabels[i].text = "EXP+" + aExp;
            levelUpSprites[i].enabled = oldLevel > actorList[i].data.Level;
        }

        // Hides the slots past the actor count; when there are more actors than cells this loop
        // does not run.
        for(int i = actorList.Count; i < heroCells.Length; i++) {
            heroCells[i].transform.parent.gameObject.SetActive(false);
        }

        List<RewardItem> itemList = new List<RewardItem>();
        var items = battle.itemMonsterDroped;
        foreach(var item in items) {
            // Only drop entries whose key is below battleCountWon are counted.
            if(item.Key >= battle.battleCountWon)
                continue;

            foreach(DropItems roll in item.Value.Values) {
                foreach(RewardItem reward in roll) {
                    var rewardItem = reward;
                    if(rewardItem.m_nNum <= 0) {
                        continue;
                    }

                    // Merges drops by item id. RewardItem is a reference type, so the summed count
                    // is written into the first drop entry for that id.
                    var curItem = itemList.Find(i => i.m_nItemId == rewardItem.m_nItemId);
                    if(curItem == null) {
                        itemList.Add(rewardItem);
                    } else {
                        curItem.m_nNum += rewardItem.m_nNum;
                    }
                }
            }
        }

        // The exp item is taken out of the grid and reported through expItem instead.
        expItem = itemList.Find(item => item.m_nItemId == (int)ItemID.CAMP_EXP50);
        if(expItem != null) {
            itemList.Remove(expItem);
        }

        ShowRewardItem(itemList);
        refightButton.Enable(data.subtype == (int)LevelSubType.RepeatedLevel);
        // Upgrade popups start 2.5 seconds later, and only once the role level-up window has
        // closed.
        BootScript.Instance.DelayAction(() => StartCoroutine(YieldWaitRoleUP(ShowLevelUp)), 2.5f, false);
        _presentation.SetWidgets(winPanel.transform, lostPanel.transform);
        // Only repeated levels show earned stars, with the extra flag off on the Difficult elite
        // level.
        if(data.subtype == (int)LevelSubType.RepeatedLevel) {
            _presentation.ShowWin(true, star, battle.difficulty != (int)EliteLevelType.Difficult);
        } else {
            _presentation.ShowWin(true, 0, false);
        }
    }



    /// <summary>
    /// Polls once per frame until no role level-up window exists, then runs the action.
    /// </summary>
    private IEnumerator YieldWaitRoleUP(Action action)
    {
        while(RoleLevelUPUI.Instance != null) {
            yield return null;
        }
        action();
    }
    



    /// <summary>
    /// Creates the presentation if needed, without the guide listener, and shows the loss panel.
    /// </summary>
    public void ShowLost()
    {
        if(!_presentation) {
            var obj = NGUITools.AddChild(gameObject, _presentationPrefab.gameObject);
            _presentation = obj.GetComponent<BattleResultPresentation>();
        }

        hideType = HideType.Manual;
        loseRefightButton.Enable(false);
        var battle = GameLayer.BattleSystem;
        MapLevelData data = GameLayer.MapSystem.GetLevelDataByID(battle.currentLevelID);

        // Refight is offered for test battles, repeated levels, daily levels whose point has
        // m_bAvail 1, and contest maps whose resource status is not 1.
        if(battle.battleType == (byte)BattleType.TestLevel || data.subtype == (int)LevelSubType.RepeatedLevel
            || (data.subtype == (int)LevelSubType.Daily && battle.currentLevelPoint != null && battle.currentLevelPoint.m_bAvail == 1)
            || (data.type == (int)MapType.ContestMap && battle.currentLevelPoint != null && ((battle.currentLevelPoint as DynamicResMapLevelData).m_bResStatus != 1))) {
            loseRefightButton.Enable(true);
        }

        _presentation.SetWidgets(winPanel.transform, lostPanel.transform);
        _presentation.ShowLost(false);
    }



    public void OnRefightClick()
    {
        // Closes the box first; a test battle restarts in place, and every other type returns to
        // the map focused on refighting.
        OnClose();
        var btype = GameLayer.BattleSystem.battleType;
        if(btype == (int)BattleType.TestLevel) {
            GameLayer.BattleSystem.StartTestBattle(GameLayer.BattleSystem.currentLevelID);
            return;
        }
        var map = GameLayer.MapSystem;
        map.focus = MapFocusType.Refight;
        SceneLoading.inst.LoadScene("MapScene", true);
    }



    public void OnBackClick()
    {
        OnClose();
        var btype = GameLayer.BattleSystem.battleType;
        // PVE period and test battles return to camp, battlefield and corps battles to their own
        // scenes, and all other types to the map focused on the next level.
        if(btype == (int)BattleType.PVEPERIOD || btype == (int)BattleType.TestLevel) {
            SceneLoading.inst.LoadScene("CampScene", true);
            return;
        } else if(btype == (int)BattleType.BattleField) {
            SceneLoading.inst.LoadScene("BattleFieldScene", true);
            return;
        } else if(btype == (int)BattleType.CorpsBattle) { 
            SceneLoading.inst.LoadScene("CorpsBattleScene", true);
            return;
        }

        GameLayer.MapSystem.focus = MapFocusType.LinkNextLevel;
        SceneLoading.inst.LoadScene("MapScene", true);
    }
}
