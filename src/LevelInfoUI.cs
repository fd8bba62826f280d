/*
 * Fills a level-detail popup from map level data and starts the battle from it. Either Show
 * overload records the level ID, difficulty and, for map points, the level point. ShowContent then
 * rebuilds the labels, monster cells, boss badges and reward cells from that stored state. The
 * map-point overload also lights the star sprites, OnAnimationFinished registers the battle button
 * with the guide system once the popup has opened, and OnBattleBtnClick passes the same stored
 * state to the battle system before starting the fight.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Assets.GameLogic.Data;

public class LevelInfoUI : UIBoxBase
{
	public UILabel nameLabel;
	public UILabel descLabel;
    public UILabel actionPointLabel;

    public GameObject starRoot;
    public UISprite[] stars;
    /// <summary>
    /// Extra boss badge copies, cloned from bossSpriteTran when a level has more than one boss;
    /// ShowContent destroys them on the next rebuild.
    /// </summary>
    private List<GameObject> _bossSpriteList = new List<GameObject>();
    public Transform bossSpriteTran;

    public CellTable monsterTable;
	public CellTable itemTable;
    public GameObject _battleButtonGo;
    public UIWidget _descBGWidget;

    /// <summary>
    /// Null when the popup was opened by level ID; then Refresh does nothing and the battle is
    /// started by ID instead of by point.
    /// </summary>
    private DynamicMapLevelData _levelPoint;

    private int _levelID;
    private byte _difficulty;

    private GameObject hardChooseSprite = null;
	public void Show(DynamicMapLevelData levelPoint, byte difficulty)
    {
        int levelID = levelPoint.m_nLevelID;
        // On difficulty 1 the hard variant is shown when its data exists: a level 100 whose
        // hardLevel is 200 displays 200, but stays 100 if no data is found for 200.
        if (difficulty == 1)
        {
            int hardLevelID = GameLayer.MapSystem.GetLevelDataByID(levelID).hardLevel;
            if (GameLayer.MapSystem.GetLevelDataByID(hardLevelID) != null)
            {
                levelID = hardLevelID;
            }
        }

        _levelPoint = levelPoint;
        _difficulty = difficulty;
        _levelID = levelID;
        ShowContent();

        // Only main-map points carry stars, indexed by difficulty; any other point counts as zero
        // stars.
        DynamicMainMapLevelData mainMapLevel = _levelPoint as DynamicMainMapLevelData;
        byte star = mainMapLevel == null ? (byte)0 : mainMapLevel.m_szStar[_difficulty];
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].spriteName = _difficulty == 1 ? "star" : "star_pink";
            // With star = 2 and three sprites, the first two are shown and the third is hidden.
            stars[i].enabled = i < star;
        }
    }

	public void Show(int levelID, int ap = 6, CProto.CONSTANT levelDifficult = CProto.CONSTANT.OBJNONE)
	{
        // Clearing the point makes OnBattleBtnClick start the battle through currentLevelID.
        _levelPoint = null;
        _difficulty = (byte)levelDifficult;
        _levelID = levelID;
        ShowContent();
        // Written after ShowContent, so the caller's ap replaces the cost that ShowContent took
        // from the level data.
        actionPointLabel.text = "[9aad40]" + ap;
	}

    protected override void OnAnimationFinished(bool open)
    {
        hardChooseSprite = bossSpriteTran.gameObject;
        if (open)
        {
            IGuideSystem sys = GameLayer.GuideSystem;
            sys.AddGuideParam(6, 1, _battleButtonGo);
            sys.AddGuideParam(13, 1, _battleButtonGo);
            sys.AddGuideParam(15, 1, _battleButtonGo);
            sys.AddGuideParam(23, 1, _battleButtonGo);
            sys.AddGuideParam(34, 2, _battleButtonGo, null);

            // Guide 26 is only registered for difficulty 1.
            if (_difficulty == 1)
            {
                sys.AddGuideParam(26, 2, _battleButtonGo);
            }

            sys.ShowGuideInParams();
        }
    }

    private void ShowContent()
    {
        MapLevelData levelData = GameLayer.MapSystem.GetLevelDataByID(_levelID);
        nameLabel.text = Localization.Get(levelData.name);
        actionPointLabel.text = "[9aad40]" + levelData.actionpoint;
        descLabel.text = "[e5e08f]" + Localization.Get(levelData.desc);

        // Removes the badge copies left from the previous display; the original badge is reused by
        // hiding it below.
        for (int i = 0; i < _bossSpriteList.Count; i++)
        {
            GameObject.Destroy(_bossSpriteList[i]);
        }

        UIWidget bossWidget = bossSpriteTran.GetComponent<UIWidget>();
        bossWidget.enabled = false;

        IBattleSystem bs = GameLayer.BattleSystem;
        // Zero IDs are empty slots and are dropped. The query is lazy and is enumerated three
        // times below: once to size the table and once per loop.
        IEnumerable<int> monIDs = levelData.monster.Where(id => id > 0);
        this.monsterTable.SetCellCount(monIDs.Count());
        int cellIdx = 0;

        // Shared by both loops below: cellIdx is captured, so each call takes the next cell in
        // order. Boss cells are scaled by 1.2 and get a badge. The first boss re-enables and uses
        // bossSpriteTran itself; every later boss gets a clone kept in _bossSpriteList.
        System.Action<MonsterData> showMonster = (monData) =>
            {
                HeroCell monCell = monsterTable.GetCell(cellIdx++).GetComponent<HeroCell>();
                monCell.Reset(monData);
                // Bounds are taken once here, so the tip appears above the top centre of the cell
                // as it was laid out at this point.
                Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(monCell.transform, true);
                monCell.onCellClickEvent = (iconCell) =>
                {
                    UIManager.ShowItemTip(monCell.transform.TransformPoint(
                        new Vector3(bound.center.x, bound.max.y, 0f)),
                        (iconCell as HeroCell).MonData.ID, UITipItem.TIP.MONSTER);
                };
                monCell.transform.localScale = Vector3.one;
                if (monData.isBoss != 0)
                {
                    monCell.transform.localScale *= 1.2f;
                    Transform tmpTrans;
                    if (bossWidget.enabled)
                    {
                        GameObject go = NGUITools.AddChild(bossSpriteTran.parent.gameObject, bossWidget.gameObject);
                        _bossSpriteList.Add(go);
                        tmpTrans = go.transform;
                    }
                    else
                    {
                        bossWidget.enabled = true;
                        tmpTrans = bossSpriteTran;
                    }
                    // The badge is placed on the cell in world space, then shifted 40 units right
                    // and 40 down in local space.
                    tmpTrans.position = monCell.transform.position;
                    tmpTrans.localPosition += new Vector3(40f, -40f, 0f);
                }
            };
        // Non-bosses are placed first and bosses second, so bosses take the last cells. Monsters
        // [0, 11, 12(boss), 0] give two cells, with 11 in cell 0 and 12 in cell 1.
        foreach (int monID in monIDs)
        {
            MonsterData monData = bs.GetMonsterDataByID(monID);
            if (monData.isBoss == 0)
            {
                showMonster(monData);
            }
        }
        foreach (int monID in monIDs)
        {
            MonsterData monData = bs.GetMonsterDataByID(monID);
            if (monData.isBoss != 0)
            {
                showMonster(monData);
            }
        }

        IEnumerable<ItemData> itemsData = null;
        IItemSystem itemSystem = GameLayer.ItemSystem;

        //pve 时段战斗 奖励显示
        if(GameLayer.BattleSystem.battleType == 4)
        {
            IPVEPeriodSystem pveSys = GameLayer.PVEPeriodSystem;
            itemsData = pveSys.GetTodayItemListToDisplay(pveSys.levelChosen, pveSys.playingBountyQuest);
        }
        else
            itemsData = levelData.item.Where(item => item > 0).Select(item => itemSystem.GetItemData(item) );

        itemTable.SetCellCount(itemsData.Count());
        int itemCellIdx = 0;
        foreach (ItemData data in itemsData)
        {
            ItemCell itemCell = itemTable.GetCell(itemCellIdx++).GetComponent<ItemCell>();
            itemCell.Reset(data);
            itemCell.showTips = true;
            itemCell.selectable = false;
        }

        // Subtype 5 shows the star row and sets the description background's top anchor to -59;
        // other subtypes hide the stars and use 30.
        if (levelData.subtype == 5)
        {
            starRoot.SetActive(true);
            _descBGWidget.topAnchor.absolute = -59;
        }
        else
        {
            starRoot.SetActive(false);
            _descBGWidget.topAnchor.absolute = 30;
        }
        // The anchor change only takes effect after ResetAnchors, for the background and then for
        // the label.
        _descBGWidget.ResetAnchors();
        descLabel.ResetAnchors();
    }

    private void Refresh()
    {
        if (_levelPoint != null)
        {
            Show(_levelPoint, _difficulty);
        }
    }

    public void OnBattleBtnClick()
    {
        MapLevelData levelData = GameLayer.MapSystem.GetLevelDataByID(_levelID);
        // The check uses the cost of _levelID, which is the hard variant when Show chose one.
        if (GameLayer.RoleSystem.actionPoint < levelData.actionpoint)
        {
            UIManager.ShowLackActionPointBox();
            return;
        }
        IBattleSystem bs = GameLayer.BattleSystem;
        bs.difficulty = _difficulty;
        if (_levelPoint != null)
        {
            bs.currentLevelPoint = _levelPoint;
        }
        else
        {
            bs.currentLevelID = _levelID;
        }
        // The popup is closed before BattleStart is called.
        OnClose();
        GameLayer.BattleSystem.BattleStart();
    }
}
