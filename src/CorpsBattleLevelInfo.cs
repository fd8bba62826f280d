/*
 * Fills a battle-point info box from a BattleLevelItem and starts that point's battle.
 * RefreshLevelInfo looks up one MonsterData per enemy entry. With three enemies it picks a boss
 * and moves it to the middle slot. It then fills one cell per enemy and shows the boss, or the
 * first monster, in the header. OnBattle and the per-frame Update read the stored item, so
 * RefreshLevelInfo has to run first.
 */
using System.Collections.Generic;
using UnityEngine;
using CProto;
using Assets.GameLogic.Data;

public class CorpsBattleLevelInfo : UIBoxBase
{
    public CellTable cellTable;
    public UI2DSprite monsterIconSprite;
    public UILabel _nameLabel;
    public UIWidget bossSprite;
    public UILabel levelLabel;
    public GameObject attrPrefab;

    private BattleLevelItem _levelItem;
    private CProto.CorpsBattlePointData _pointData
    {
        get { return _levelItem.BattlePointData;}
    }

    public UIDisableButton _battleBtn;

    public void RefreshLevelInfo(BattleLevelItem levelItem)
    {
        _levelItem = levelItem;
        List<MonsterData> monsters = new List<MonsterData>();
        // Enemy order follows m_szEnemyInfo; infoIndex records which entry each monster came from,
        // so the attribute bars below follow a reorder of monsters.
        int nCount = _pointData.m_szEnemyInfo_arraylen;
        int[] infoIndex = new int[nCount];
        for (int i = 0; i < nCount; ++i)
        {
            infoIndex[i] = i;
            monsters.Add(GameLayer.BattleSystem.GetMonsterDataByID(_pointData.m_szEnemyInfo[i].m_nEnemyId));
        }

        MonsterData boss = null;
        // Boss selection and reordering apply only to exactly three enemies; with any other count
        // the header falls back to monsters[0] below and bossSprite keeps its earlier state.
        if (monsters.Count == 3)
        {
            boss = monsters.Find(monster => monster.isBoss == 1);
            bossSprite.enabled = !(boss == null);
            // With no isBoss flag, the boss is the monster whose quality differs from a matching
            // pair and is higher, and bossSprite stays hidden; qualities 2,2,4 pick monsters[2],
            // while 3,3,3 or 2,4,4 leave the middle monster.
            if (boss == null)
            {
                int quality0 = monsters[0].quality;
                int quality1 = monsters[1].quality;
                int quality2 = monsters[2].quality;
                if (quality0 == quality1 && quality0 != quality2)
                {
                    if (quality2 > quality0)
                        boss = monsters[2];
                }
                else if (quality0 != quality1 && quality0 == quality2)
                {
                    if (quality1 > quality0)
                        boss = monsters[1];
                }

                if (boss == null)
                    boss = monsters[1];
            }

            // Swaps the boss into slot 1 together with its infoIndex entry; for 2,2,4 the monsters
            // become [m0,m2,m1] and infoIndex [0,2,1], so the middle cell's attribute bar still
            // reads enemy entry 2.
            int index = monsters.IndexOf(boss);
            if (index != 1)
            {
                MonsterData temp = monsters[1];
                int tempIndex = infoIndex[1];
                infoIndex[1] = infoIndex[index];
                infoIndex[index] = tempIndex;
                if (index == 0)
                {
                    monsters[0] = temp;
                    monsters[1] = boss;
                }
                else
                {
                    monsters[2] = temp;
                    monsters[1] = boss;
                }
            }
        }
        

        cellTable.SetCellCount(nCount);

        for (int i = 0; i < nCount; ++i)
        {
            HeroCell monCell = cellTable.GetCell(i).GetComponent<HeroCell>();
            monCell.Reset(monsters[i]);
            HeroAttributeBar attribyteBar;
            // Reuses the bar from an earlier refresh of this cell and instantiates attrPrefab only
            // the first time, so repeated refreshes do not stack bars.
            if (monCell.GetComponentInChildren<HeroAttributeBar>() == null)
            {
                attribyteBar = NGUITools.AddChild(monCell.gameObject, attrPrefab).GetComponent<HeroAttributeBar>();
            }
            else
            {
                attribyteBar = monCell.GetComponentInChildren<HeroAttributeBar>();
            }
            
            attribyteBar.SetAttributeData(monsters[i], _pointData.m_szEnemyInfo[infoIndex[i]]);

            // Measured once here and captured by the click handler, which anchors the monster tip
            // at the top centre of the cell as laid out at refresh time.
            Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(monCell.transform, true);
            monCell.onCellClickEvent = delegate(IconCell iconCell)
            {
                UIManager.ShowItemTip(monCell.transform.TransformPoint(new Vector3(bound.center.x, bound.max.y, 0)), (iconCell as HeroCell).MonData.ID, UITipItem.TIP.MONSTER);
            };
        }

        if (boss == null)
            boss = monsters[0];

        monsterIconSprite.sprite2D = ResourceMgr.Load<Sprite>("Images/IconMonster/" + boss.headIcon);
        _nameLabel.text = Localization.Get(boss.name);
        levelLabel.text = boss.level.ToString();
    }


    public void OnBattle()
    {
        // The start request goes out only while a challenge is available; the callback closes this
        // box, hides the map battle panel and records the point ID before BattleStart.
        if (GameLayer.CorpsSystem.challengeAvailable)
        {
            GameLayer.CorpsSystem.OnCorpsBattleStart(_levelItem.LevelData.ID, delegate
            {
                OnClose();
                CorpsMapController.Instance.battlePanel.Show(false);
                GameLayer.BattleSystem.battleType = 9;
                GameLayer.CorpsSystem.curBattlePointId = _levelItem.LevelData.ID;
                GameLayer.BattleSystem.BattleStart();
            });
        }
        else
        {
            UIManager.ShowConfirmBox(Localization.Get("corps_batteuseout_desc"), UIConfirmBox.ButtonType.YES);
            OnClose();
        }
    }

    private void Update()
    {
        // Re-evaluated every frame, so the button follows the item's attacking and ended flags and
        // the challenge availability without other notification.
        _battleBtn.Enable(!_levelItem.isAttacking && !_levelItem.isEnd && GameLayer.CorpsSystem.challengeAvailable);
    }
}
