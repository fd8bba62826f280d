/*
 * Fills one level entry of the boss tower panel. Locked entries show an unlock hint; unlocked ones
 * show the hard version's drops, boss portrait and action-point cost, and enable patrol once the
 * hard level has stars. ResetLevelInfo must run first, because every other member reads the level
 * data it stores. The two buttons open the hard level info or the patrol popup and then close the
 * enclosing tower UI.
 */
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BossTowerLevel : MonoBehaviour {
    public UILabel _lockLabel;
    public UI2DSprite _bossHeadSprite;
    public UILabel _levelApCostLabel;

    public UIGrid _grid;
    public ItemCell _dropItem;

    public GameObject _patrolBtn;

    public GameObject _activeRoot;

    private int _levelID;
    private DynamicMapLevelData _dynamicMapLevelData;
    private LevelPoint _levelPoint;

    private MapLevelData _mapLevelData {
        get {
            return this._dynamicMapLevelData.data;
        }
    }

    /// <summary>
    /// Looked up on every access from the hardLevel id of the normal level.
    /// </summary>
    private MapLevelData _hardLevelData {
        get {
            return GameLayer.MapSystem.GetLevelDataByID(this._mapLevelData.hardLevel);
        }
    }

    public void ResetLevelInfo(int levelId) {
        this._levelID = levelId;

        this._levelPoint = MainlandController.Ins.GetLevelPointById(this._levelID);
        this._dynamicMapLevelData = this._levelPoint.dynData;
        // Missing runtime data counts as locked, the same as an availability flag of 0.
        bool unavail = this._dynamicMapLevelData == null || this._dynamicMapLevelData.m_bAvail == 0;
        this._activeRoot.SetActive(!unavail);
        this._lockLabel.gameObject.SetActive(unavail);
        if (!unavail) {
            ResetItemDrop();
            ResetBossHeadSprite();
            var patrolBtn = this._patrolBtn.GetComponent<UIDisableButton>();
            // Patrol needs at least one star on hard difficulty, and the button is toggled only
            // when its state differs.
            var patrolEnable = (this._dynamicMapLevelData as DynamicMainMapLevelData).m_szStar[(int)DIFFICULTY_TYPE.HARD] > 0;
            if (patrolBtn.isEnabled != patrolEnable) {
                patrolBtn.Enable(patrolEnable);
            }

            var hardLevelData = this._hardLevelData;
            this._levelApCostLabel.text = hardLevelData.actionpoint.ToString();
        }
        else {
            var norLevelData = GameLayer.MapSystem.GetLevelDataByID(this._levelID);
            // The hint names the normal level, taken from static data because the runtime data may
            // be missing.
            this._lockLabel.text = Localization.Format("三星通关（{0}）后开启", Localization.Get(norLevelData.name));
        }
    }

    private void ResetBossHeadSprite() {
        var levelData = this._hardLevelData;
        var monsters = new List<MonsterData>();
        // Zero entries in the monster list are empty slots and are skipped.
        foreach (var monsterID in levelData.monster) {
            if (monsterID == 0) {
                continue;
            }

            var monsterData = GameLayer.BattleSystem.GetMonsterDataByID(monsterID);
            if (monsterData == null) {
                DRAVEVANDebug.Log("ERROR: Invalid monster ID:" + monsterID);
            }

            monsters.Add(monsterData);
        }
        // The portrait comes from whichever monster the extension picks as boss among the hard
        // level's monsters.
        var bossData = monsters.GetMapLevelMonsterBoss();

        this._bossHeadSprite.sprite2D = ResourceMgr.Load<Sprite>("Images/IconMonster/" + bossData.headIcon);
    }

    private void ResetItemDrop() {
        List<ItemData> dropList = null;
        var levelData = this._hardLevelData;
        var itemSystem = GameLayer.ItemSystem;
        // Non-positive item ids are dropped before lookup, so the grid gets one cell per real
        // drop.
        dropList = levelData.item
            .Where(item => item > 0)
            .Select(item => itemSystem.GetItemData(item))
            .ToList<ItemData>();

        var len = dropList.Count;
        DRAVEVANHelper.ResetListCount(this._grid.transform, this._dropItem.gameObject, 120, len, DRAVEVANHelper.ListDirection.LEFT, true);

        int i = 0;
        foreach (var item in dropList) {
            // Cells are filled in drop order; Reposition afterwards lays out the grid.
            ItemCell itemCell = this._grid.GetChild(i++).GetComponent<ItemCell>();
            itemCell.Reset(item);
            itemCell.showTips = true;
            itemCell.selectable = false;
        }

        this._grid.Reposition();
    }

    public void OnBattle() {
        UIManager.ShowPopupUI<LevelInfoUI>("UIPrefabs/LevelInfoUI",
            (ui) => {
                // Opens the info screen with the hard subtype, passing this level's runtime data.
                ui.Show(this._dynamicMapLevelData, (byte)LevelSubType.HardMap);
            });

        this.GetComponentInParent<BossTowerUI>().OnClose();
    }

    public void OnPatrol() {
        // The patrol popup reads its level from the battle system, so both values are set before
        // toggling it.
        GameLayer.BattleSystem.battleType = (byte)(DIFFICULTY_TYPE.PATROL);
        GameLayer.BattleSystem.currentLevelPoint = this._dynamicMapLevelData;
        UIManager.TogglePopupUI("UIPrefabs/Patrol", null);
        this.GetComponentInParent<BossTowerUI>().OnClose();
    }
}
