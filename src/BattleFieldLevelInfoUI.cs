/*
 * Fills a popup with the enemy lineup of one battlefield point and starts the fight for that
 * point. ShowPointData stores the chosen zone level, empties the cell table, then branches on the
 * point's enemy type. Monster lineups are built from monster records looked up by id, with a boss
 * picked from among them. Mercenary lineups come from the point's cast list and its enemy-role
 * fields. In both branches each cell gets an attribute bar fed with the point's enemy status list,
 * and OnBattle depends on ShowPointData having run first because pointData reads through the
 * stored zone level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using CProto;
using Assets.Core.Helper;
using System.Text;
using Assets.GameLogic.Data;


public class BattleFieldLevelInfoUI : UIBoxBase
{

	#region Inspector
	public UISprite _headSprite;
	public UILabel  _nameLabel;
    public CellTable cellTable;
    public UILabel levelLabel;
    public UILabel enemyCombatLabel;
    public GameObject combatGameobject;
    public UIWidget bossSprite;
    public UI2DSprite monsterIconSprite;

    public GameObject attrPrefab;
    public UITable headPropertyLayout;
	#endregion

    /// <summary>
    /// Set only by ShowPointData; pointData dereferences it, so every other method here needs
    /// ShowPointData to have run on this instance first.
    /// </summary>
    BattleZoneLevel _zoneLevel;
    BattleFieldPointData pointData { get { return _zoneLevel.pointData; } }

    /// <summary>
    /// The cell width as authored, captured once in Awake, so each ShowPointData can restore it or
    /// widen it by 8 without the widening adding up over repeated calls.
    /// </summary>
    int enemyWidth;
    void Awake()
    {
        enemyWidth = cellTable.CellSizeX;
    }

	public void ShowPointData(BattleZoneLevel zoneLevel)
	{
        _zoneLevel = zoneLevel;
        // The old cells are cleared and detached before the table is refilled for the new point.
        cellTable.transform.ClearAllChildren();
        cellTable.transform.DetachChildren();
		if (pointData.data.m_nEnemyType == (int)MentionEnemyType.MONSTER)
        {
            cellTable.CellSizeX = enemyWidth;
            ShowMonsterEnemy();
            monsterIconSprite.enabled = true;
            _headSprite.enabled = false;
        }
        else 
        {
            cellTable.CellSizeX = enemyWidth + 8;
            ShowMercenaryEnemy();
            monsterIconSprite.enabled = false;
            _headSprite.enabled = true;
        }
        // Runs after the branch has swapped which head sprite is enabled, so the header layout is
        // rebuilt around the visible content.
        headPropertyLayout.Reposition();
	}

    void ShowMonsterEnemy()
    {
        // Monster points have no combat score to show, so that block is hidden; the mercenary
        // branch turns it back on.
        combatGameobject.SetActive(false);
        List<MonsterData> monDatas = new List<MonsterData>();
        // Lookups keep the id order, so index i in the loop below pairs each monster record with
        // cell i.
        foreach (int id in pointData.data.m_szEnemyMonId) 
        {
            MonsterData data = GameLayer.BattleSystem.GetMonsterDataByID(id);
            monDatas.Add(data);
        }
        // bossData is dereferenced below without a null check; the boss badge is only enabled when
        // the chosen record has a nonzero isBoss.
        MonsterData bossData = DRAVEVANHelper.GetMapLevelMonsterBoss(monDatas);
        bossSprite.enabled = bossData.isBoss != 0;

        int cellCount = monDatas.Count;
        cellTable.SetCellCount(cellCount);
        Transform bossTrans = null;
        for (int i = 0; i < cellCount; i++)
        {
            var monCell = cellTable.GetCell(i).GetComponent<HeroCell>();
            monCell.Reset(monDatas[i]);
            HeroAttributeBar attrBar;
            // A reused cell may already carry a bar from an earlier fill, so the prefab is
            // instantiated only when none is found; otherwise bars would stack on the same cell.
            if(monCell.GetComponentInChildren<HeroAttributeBar>() == null)
            {
                attrBar = NGUITools.AddChild(monCell.gameObject, attrPrefab).GetComponent<HeroAttributeBar>();
            }
            else
            {
                attrBar = monCell.GetComponentInChildren<HeroAttributeBar>();
            }
            // The same status list applies to every cell, but it is rebuilt as a fresh list on
            // each pass of the loop.
            var changes = pointData.data.m_listEnmeyStatus.Select(e=>new AttrChangeMerData(e)).ToList();
            attrBar.SetAttributeData(monCell, changes);
            // Bounds are measured once at setup and captured by the click handler, which anchors
            // the tip at the cell's top-centre, converted to world space.
            var bound = NGUIMath.CalculateRelativeWidgetBounds(monCell.transform, true);
            monCell.onCellClickEvent = delegate(IconCell iconCell)
            {
				UIManager.ShowItemTip(monCell.transform.TransformPoint(new Vector3(bound.center.x, bound.max.y, 0)), (iconCell as HeroCell).MonData.ID, UITipItem.TIP.MONSTER);
            };

            // A reference comparison finds the boss's own cell. If no cell matches, bossTrans
            // stays null when it is read at the end.
            if (bossData != null && bossData == monDatas[i])
            {
                bossTrans = monCell.transform;
            }
        }

        monsterIconSprite.sprite2D = ResourceMgr.Load<Sprite>("Images/IconMonster/" + bossData.headIcon);
        _nameLabel.text = Localization.Get(bossData.name);
        levelLabel.text = bossData.level.ToString();
        bossSprite.transform.position = bossTrans.position;
        // After snapping to the boss cell's world position, the badge is offset 40 right and 40
        // down in its parent's local units.
        bossSprite.transform.localPosition += new Vector3(40, -40, 0);
    }

    void ShowMercenaryEnemy()
    {
        bossSprite.enabled = false;
        combatGameobject.SetActive(true);
        var data = pointData.data;
        _headSprite.spriteName = DRAVEVANHelper.GetRoleIconName(data.m_nEnemyRoleBaseId);
        // The role name arrives as raw bytes. It is decoded as UTF-8 and then used as the
        // localization key.
        _nameLabel.text = Localization.Get(Encoding.UTF8.GetString(data.m_szEnemyRoleName));
        levelLabel.text = data.m_nEnemyRoleLV.ToString();
        enemyCombatLabel.text = data.m_nEnemyScore.ToString();

        // Cells come from the point's mercenary cast, and its length sets the cell count.
        var heroDatas = pointData.m_listMersCast;
        cellTable.SetCellCount(heroDatas.Length);
        for (int i = 0, length = heroDatas.Length; i < length; i++)
        {
            var heroCell = cellTable.GetCell(i).GetComponent<HeroCell>();
            heroCell.Reset(heroDatas[i]);
            HeroAttributeBar attrBar;
            if(heroCell.GetComponentInChildren<HeroAttributeBar>() == null)
            {
                attrBar = NGUITools.AddChild(heroCell.gameObject, attrPrefab).GetComponent<HeroAttributeBar>();
            }
            else
            {
                attrBar = heroCell.GetComponentInChildren<HeroAttributeBar>();
            }
            var changes = pointData.data.m_listEnmeyStatus.Select(e=>new AttrChangeMerData(e)).ToList();
            attrBar.SetAttributeData(heroCell, changes);
        }
    }

	public void OnBattle()
	{
		// The order matters: the battle type and the current point are set first, because the
		// level id on the next lines is derived from that current point.
		GameLayer.BattleSystem.battleType = BattleType.BattleField;
		GameLayer.BattleFieldSystem.currentBattlePointData = pointData;
        var currentPoint = GameLayer.BattleFieldSystem.currentBattlePointData;
        GameLayer.BattleSystem.currentLevelID = GameLayer.BattleFieldSystem.GetFieldMathData(currentPoint.data.m_nId).mapLevelId;
        // BattleStart is passed as a callback, so the battle begins only when the field system
        // invokes it.
        GameLayer.BattleFieldSystem.OnBattleStart( delegate() {
            	GameLayer.BattleSystem.BattleStart();
        });
	}
}
