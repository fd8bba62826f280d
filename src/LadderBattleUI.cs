/*
 * Drives the ladder battle panel: remaining fight count, score, three enemy slots, the fight
 * cooldown, and the actions to battle, reset the cooldown, buy attempts, open the record list and
 * refresh enemies. Opening reads the refresh cost, runs Refresh, starts a coroutine that
 * re-evaluates the cooldown every second and subscribes Refresh to the ladder system's change
 * event. Closing stops that coroutine and unsubscribes. The chosen enemy lives in the ladder
 * system, and RefreshEnemyChoose mirrors it onto the cells, falling back to the first cell when
 * none matches.
 */
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using CProto;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LadderBattleUI : UIBoxBase
{
    public static LadderBattleUI Instance;
    
    public UILabel fightNum;
    
    public UILabel cd;
    
    public UILabel score;
    
    public UILabel refreshCostLabel;
    
    public UIDisableButton battleButton;
    
    public UIDisableButton resetButton;
    
    public CellTable cellTable;
    
    public LadderEnemyInfoTip enemyTipInfo;
    
    public GameObject timeContainer;
    
    public GameObject addContainer;
    
    /// <summary>
    /// Refresh price, read from GlobalConf each time the panel opens and compared against the held
    /// item count in OnRefreshEnemy.
    /// </summary>
    private int _coinCost;
    
    /// <summary>
    /// Handle of the running cooldown coroutine, kept so the close path can stop exactly that
    /// routine.
    /// </summary>
    private IEnumerator _fightCDRoutine;
    
    private void Awake()
    {
        LadderBattleUI.Instance = this;
    }
    
    private void OnDestroy()
    {
        LadderBattleUI.Instance = null;
    }
    
    /// <summary>
    /// Also exposed as a context-menu entry for sending the sync request by hand.
    /// </summary>
    [ContextMenu("request")]
    private void RequestLadderInfo()
    {
        GameLayer.LadderBattleSystem.RequestLadderBattleSync(null);
    }
    
    private void Refresh()
    {
        this.RefreshFightNum();
        this.refreshCostLabel.text = this._coinCost.ToString();
        this.score.text = GameLayer.LadderBattleSystem.ladderBattle.score.ToString();
        if (GameLayer.LadderBattleSystem.ladderBattle.enemys == null)
        {
            this.cellTable.SetCellCount(0);
        }
        else
        {
            // The slot count is fixed at three whenever the enemy array exists, even when fewer
            // enemies are present.
            this.cellTable.SetCellCount(3);
            string empty = string.Empty;
            for (int i = 0; i < 3; i++)
            {
                LadderEnemyCell component = this.cellTable.GetCell(i).GetComponent<LadderEnemyCell>();
                // Indices below enemysLen read enemys[i]. Cells past that are reset with null data.
                if (i < GameLayer.LadderBattleSystem.ladderBattle.enemysLen)
                {
                    LadderBattleEnemyData data = GameLayer.LadderBattleSystem.ladderBattle.enemys[i];
                    component.Reset(data);
                    empty = empty + "|" + data.m_dwGUID;
                }
                else
                {
                    component.Reset(null);
                    component.IconSprite.color = Color.white;
                }
                component.IconSprite.color = Color.white;
                // Assigning first replaces handlers left by earlier Refresh calls, then the tip
                // handler is added, so each click selects the enemy and then shows its info tip.
                component.onCellClickEvent = new Action<IconCell>(this.OnEnemyCellClick);
                component.onCellClickEvent += delegate(IconCell hero)
                {
                    enemyTipInfo.ShowEnemyInfo(hero as LadderEnemyCell);
                };
            }
            this.RefreshEnemyChoose();
            this.UpdateLadderCD();
        }
    }
    
    private void RefreshEnemyChoose()
    {
        uint num = 3u;
        bool flag = false;
        for (int i = 0; i < num; i++)
        {
            LadderEnemyCell component = this.cellTable.GetCell(i).GetComponent<LadderEnemyCell>();
            // The non-zero check keeps a zero stored enemy GUID from matching any cell.
            if (component.Guid == GameLayer.LadderBattleSystem.enemyGuID && component.Guid != 0u)
            {
                component.SelectTag.enabled = true;
                component.HLightSprite.enabled = true;
                GameLayer.LadderBattleSystem.SetLadderBattleEnemy(component.Guid);
                flag = true;
            }
            else
            {
                component.SelectTag.enabled = false;
                component.HLightSprite.enabled = false;
            }
        }
        // With no match, the first cell is highlighted and whatever Guid it holds is stored as the
        // chosen enemy.
        if (!flag)
        {
            LadderEnemyCell component2 = this.cellTable.GetCell(0).GetComponent<LadderEnemyCell>();
            component2.SelectTag.enabled = true;
            component2.HLightSprite.enabled = true;
            GameLayer.LadderBattleSystem.SetLadderBattleEnemy(component2.Guid);
        }
    }
    
    private void OnEnemyCellClick(IconCell iconCell)
    {
        LadderEnemyCell ladderEnemyCell = iconCell as LadderEnemyCell;
        // Clicking the already-selected cell does nothing; otherwise the choice is stored first so
        // RefreshEnemyChoose finds and highlights it.
        if (!this.isChooseCell(ladderEnemyCell))
        {
            GameLayer.LadderBattleSystem.SetLadderBattleEnemy(ladderEnemyCell.Guid);
            this.RefreshEnemyChoose();
        }
    }
    
    /// <summary>
    /// Endless loop; it ends only when OnUIToggle(false) stops it through the stored handle.
    /// </summary>
    private IEnumerator ShowFightCD()
    {
        while (true)
        {
            this.UpdateLadderCD();
            yield return new WaitForSeconds(1f);
        }
    }
    
    /// <summary>
    /// Compares the ladder system's fightTime with the local clock. Once it has passed, battle is
    /// enabled only if attempts remain and reset is off. While it is pending, battle is off, and
    /// reset and the countdown show only with attempts left. Example: 90.4 seconds remaining passes
    /// 90 to Time2String.
    /// </summary>
    private void UpdateLadderCD()
    {
        DateTime dateTime = DateTime.Now;
        TimeSpan timeSpan = GameLayer.LadderBattleSystem.fightTime - dateTime;
        double totalSeconds = timeSpan.TotalSeconds;
        if (totalSeconds <= 0.0)
        {
            if (GameLayer.LadderBattleSystem.ladderBattle.leftNum > 0)
            {
                this.battleButton.Enable(true);
            }
            else
            {
                this.battleButton.Enable(false);
            }
            this.resetButton.Enable(false);
            this.timeContainer.SetActive(false);
        }
        else
        {
            this.battleButton.Enable(false);
            this.resetButton.Enable(GameLayer.LadderBattleSystem.ladderBattle.leftNum > 0);
            string text = DRAVEVANHelper.Time2String(Convert.ToInt32(totalSeconds));
            this.cd.text = text;
            this.timeContainer.SetActive(GameLayer.LadderBattleSystem.ladderBattle.leftNum > 0);
        }
    }
    
    private bool isChooseCell(LadderEnemyCell cell)
    {
        return cell.Guid == GameLayer.LadderBattleSystem.enemyGuID;
    }
    
    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            this._coinCost = GlobalConf.GetValue(CONSTANT.MAX_RESOURCE_MAP_MAINLAND_LEVEL_NUM);
            this.Refresh();
            this._fightCDRoutine = this.ShowFightCD();
            base.StartCoroutine(this._fightCDRoutine);
            ILadderBattleSystem ladderBattleSystem = GameLayer.LadderBattleSystem;
            // Paired with the removal on close; without it each reopen would add another Refresh
            // subscription.
            ladderBattleSystem.LadderChangedEvent += this.Refresh;
        }
        else
        {
            if (this._fightCDRoutine != null)
            {
                base.StopCoroutine(this._fightCDRoutine);
                this._fightCDRoutine = null;
            }
            ILadderBattleSystem ladderBattleSystem = GameLayer.LadderBattleSystem;
            ladderBattleSystem.LadderChangedEvent -= this.Refresh;
        }
    }
    
    public void RefreshFightNum()
    {
        // Shows remaining attempts over a cap read from the camp building parameters, for example
        // 3/5; the add-attempts container appears only at zero.
        this.fightNum.text = GameLayer.LadderBattleSystem.ladderBattle.leftNum + "/" + GameLayer.CampSystem.GetBuildingParam(7, 1);
        this.addContainer.SetActive(GameLayer.LadderBattleSystem.ladderBattle.leftNum == 0);
    }
    
    public void OnBattle()
    {
        List<MercenaryData> list = new List<MercenaryData>();
        List<MercenaryData> list2 = new List<MercenaryData>();
        // Requests the two mercenary lists with a GUID argument of 0. Only on success does it
        // configure the battle system, hide this panel and start the battle.
        bool enemyList = GameLayer.LadderBattleSystem.GetEnemyList(ref list, ref list2, 0u);
        if (enemyList)
        {
            GameLayer.BattleSystem.battleType = 5;
            GameLayer.BattleSystem.currentLevelID = GlobalConf.GetValue(CONSTANT.PLAYERATT_SKILLPOINTS);
            GameLayer.BattleSystem.SetFightEnemyMer(list, list2);
            base.Show(false, null, null);
            GameLayer.BattleSystem.BattleStart();
        }
    }
    
    public void OnResetCD()
    {
        // Gated by a VIP privilege check; on YES the reset request is sent only if the role can
        // afford the cost shown in the box.
        if (GameLayer.RoleSystem.VipPrivilegeLimit(2, true))
        {
            IRoleSystem rs = GameLayer.RoleSystem;
            string content = Localization.Format("ladder_resetcd_desc", new object[]
            {
                GlobalConf.GetValue(CONSTANT.ITEM_TYPE_SOLVENT)
            });
            UIManager.ShowConfirmBox(content, UIConfirmBox.ButtonType.YESNO, delegate(UIConfirmBox.ResultID result)
            {
                if (result == UIConfirmBox.ResultID.YES && rs.CostEnough(GlobalConf.GetValue(CONSTANT.ITEM_TYPE_RUNEPIECE), GlobalConf.GetValue(CONSTANT.ITEM_TYPE_SOLVENT), true))
                {
                    GameLayer.LadderBattleSystem.LadderBattleResetCD();
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_ladderrefresh"), null);
        }
    }
    
    public void OnAmountAdd()
    {
        UIManager.ShowBoughtMentionUI(delegate(BoughtMentionUI box)
        {
            box.ShowBoughtUI(ConsumeType.Ladder, null);
        });
    }
    
    public void OnRecord()
    {
        // Finds the record box among PVPPlayUI's children, inactive ones included, and shows the
        // first; at least one must exist.
        PVPPlayUI.Instance.GetComponentsInChildren<LadderBattleRecordUI>(true)[0].Show();
    }
    
    public void OnRefreshEnemy()
    {
        // Compares the held count of the configured item with _coinCost. When short, the item's
        // type picks which lack-of-resource box opens, and other types show nothing.
        int value = GlobalConf.GetValue(CONSTANT.Guide_UpgradeHonor);
        int itemObjNum = GameLayer.ItemSystem.GetItemObjNum(value);
        if (this._coinCost <= itemObjNum)
        {
            GameLayer.LadderBattleSystem.LadderBattleRefreshEnemy();
        }
        else
        {
            ItemData itemData = GameLayer.ItemSystem.GetItemData(value);
            if (itemData.type == 101)
            {
                UIManager.ShowLackCoinBox(null);
            }
            else if (itemData.type == 104)
            {
                UIManager.ShowLackDiamondBox(null);
            }
            else if (itemData.type == 106)
            {
                UIManager.ShowLackBuildingResBox(null);
            }
        }
    }
}
