/*
 * Builds the hero selection screen shown before a battle. Every owned mercenary appears in a paged
 * list sorted by level, and up to three picks are shown as separate cells in onStageHeroGrid.
 * Selection lives in the grid itself: a chosen hero is an active child, and a removed one is
 * deactivated and later reused, while the matching list cell carries the selected flag. In PVE
 * battles, mercenaries failing the play's constraint are greyed out and made unclickable, and they
 * are dropped when the battle system's earlier on-stage list is restored. Each change reruns the
 * soulmate check over the on-stage heroes, and OnBattle passes those heroes to the battle system.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Helper;

public class ChooseHeroUI : UIBoxBase
{
    public CellPages heroPage;
    public UIGrid onStageHeroGrid;

    public GameObject heroCellPrefab;
    
    public GameObject _battleButtonGo;
	
    protected override void OnUIToggle(bool show)
    {
        if (show)
        {
            Reset();
        }
    }

    /// <summary>
    /// Rebuilds the screen from the mercenary and battle systems each time the box opens, so picks
    /// that never reached OnBattle are not kept.
    /// </summary>
    private void Reset()
    {
        //data prepare
        IMercenarySystem mercenarySystem = GameLayer.MercenarySystem;
        IPVEPeriodSystem periodSystem = GameLayer.PVEPeriodSystem;
        IBattleSystem battleSystem = GameLayer.BattleSystem;

        List<MercenaryData> heroList = new List<MercenaryData>();
        Dictionary<int, MercenaryData> mercDict = mercenarySystem.MercenaryDict;
        foreach (KeyValuePair<int, MercenaryData> pair in mercDict)
        {
            heroList.Add(pair.Value);
        }

        //from high level
		heroList.Sort( 
          delegate(MercenaryData a, MercenaryData b)  
		  {  return (a.Level == b.Level) ? 0: (a.Level < b.Level) ? 1: -1; }  
        );

        // A level of type 11 also counts as PVE even when battleType is something else.
        // pvePlayData is read only under this flag and stays null otherwise.
        bool isPVEBattle = battleSystem.battleType == BattleType.PVEPERIOD || battleSystem.currentLevelData.type == 11;
        PVEPlayData pvePlayData = null;
        if (isPVEBattle)
        {
            // While a bounty quest is being played its play data supplies the constraint;
            // otherwise the honor challenge data does.
            pvePlayData = periodSystem.playingBountyQuest ? periodSystem.bountyQuestPlayData : periodSystem.honorChallengePlayData;
        }
       

        //bottom rows
        heroPage.SetCellCount(heroList.Count);
        for (int i = 0; i < heroPage.CellCount; ++i)
        {
            HeroCell heroCell = heroPage.GetCell(i).GetComponent<HeroCell>();

            heroCell.Reset(heroList[i]);
            heroCell.IconSprite.color = Color.white;
            heroCell.BGSprite.enabled = true;
            heroCell.onCellClickEvent = OnHeroCellClick;
            heroCell.clickable = true;
            heroCell.onLongPressEvent = (IconCell iconCell) =>
            {
                UIManager.ShowFrontMsgBox<MerInfoBox>("UIPrefabs/FrontUI/MerInfoBox", (merInfoBox) =>
                {
                    merInfoBox.Show((iconCell as HeroCell).Data);
                });
            };
            NGUITools.AddMissingComponent<UIDragScrollView>(heroCell.gameObject);

            if (isPVEBattle)
            {
                // Only clickability and colour change here, so the hero still occupies its place
                // in the list.
                if (!mercenarySystem.ConstraintSatisfied(heroCell.Data.BaseId, pvePlayData.constraint))
                {
                    heroCell.clickable = false;
                    heroCell.IconSprite.color = Color.grey;
                }
            }            
        }

        // Hides the chosen cells left from an earlier opening so that AddNewChosenCell reuses them
        // instead of stacking new children.
        DRAVEVANHelper.SetChildrenActive(onStageHeroGrid.transform, false);
        List<BattleSelectionData> onstageList = battleSystem.fightingOnstageList;
        List<BattleSelectionData> assistList = battleSystem.fightingAssistList;
        //restore chosen ui
        onstageList.ForEach(data =>
        {
            if (isPVEBattle)
            {
                if (mercenarySystem.ConstraintSatisfied(data.data.BaseId, pvePlayData.constraint))
                {
                    AddNewChosenCell(onStageHeroGrid, data.data);
                }
            }
            else
            {
                AddNewChosenCell(onStageHeroGrid, data.data);     
            }
        });

        CheckSoulmate();
        
        // Orders on-stage cells by ascending BaseId, so with ids 112 and 30 the cell for 30 comes
        // first whatever the click order.
        Comparison<Transform> comparison = 
            (Transform a, Transform b) =>
            {
                return a.GetComponent<HeroCell>().Data.BaseId - b.GetComponent<HeroCell>().Data.BaseId;
            };
        onStageHeroGrid.sorting = UIGrid.Sorting.Custom;
        onStageHeroGrid.onCustomSort = comparison;
        onStageHeroGrid.repositionNow = true;
    }

    protected override void OnAnimationFinished(bool open)
    {
        if (open)
        {
            
        }
    }

    void OnHeroCellClick(IconCell iconCell)
    {
        HeroCell cell = iconCell as HeroCell;

        // Clicking a list hero that is already on stage removes it, just as clicking its on-stage
        // cell would.
        HeroCell chosenCell = GetChosenCell(cell);
        if (chosenCell)
        {
            OnChosenHeroClick(chosenCell);
            return;
        }

        // Once three heroes are on stage, further clicks on unchosen heroes do nothing.
        if (onStageHeroGrid.GetChildList().Count < 3)
        {
            AddNewChosenCell(onStageHeroGrid, cell.Data);
            CheckSoulmate();
        }
    }

    void OnChosenHeroClick(IconCell iconCell)
    {
        HeroCell cell = iconCell as HeroCell;

        // Clears the selection on the matching list cell, which GetHeroCell finds by comparing
        // data references.
        HeroCell heroCell = GetHeroCell(cell);
        heroCell.selected = false;
        heroCell.IconSprite.color = Color.white;

        // Deactivated, not destroyed, so the cell can be reused. The grid is found first, as an
        // inactive object finds no parent.
        UIGrid grid = cell.transform.GetComponentInParent<UIGrid>();
        cell.gameObject.SetActive(false);
        grid.Reposition();
        if (grid == onStageHeroGrid)
        {
            CheckSoulmate();
        }
    }

    /// <summary>
    /// Collects the data of the grid's child cells in grid order, which after the custom sort is
    /// ascending BaseId.
    /// </summary>
    List<MercenaryData> GetOnstageList()
    {
        List<MercenaryData> onstageList = new List<MercenaryData>();
        onStageHeroGrid.GetChildList().ForEach(tran =>
        {
            onstageList.Add(tran.GetComponent<HeroCell>().Data);
        });
        return onstageList;
    }

    /// <summary>
    /// Always returns a new empty list, so OnBattle sends no assist mercenaries.
    /// </summary>
    List<MercenaryData> GetAssistList()
    {
        List<MercenaryData> assistList = new List<MercenaryData>();
        return assistList;
    }

    /// <summary>
    /// Linear search of the list page for the cell holding the same data object. Returns null when
    /// none matches.
    /// </summary>
    HeroCell GetHeroCell(HeroCell chosenCell)
    {
        for (int i = 0; i < heroPage.CellCount; ++i)
        {
            HeroCell heroCell = heroPage.GetCell(i).GetComponent<HeroCell>();
            if (heroCell.Data == chosenCell.Data)
            {
                return heroCell;
            }
        }
        return null;
    }

    /// <summary>
    /// Looks only in onStageHeroGrid for a child holding the same data object, and returns null
    /// when the hero is not on stage.
    /// </summary>
    HeroCell GetChosenCell(HeroCell heroCell)
    {
        Func<UIGrid, HeroCell> func = (grid) =>
        {
            foreach (Transform tran in grid.GetChildList())
            {
                HeroCell chosen = tran.GetComponent<HeroCell>();
                if (chosen.Data == heroCell.Data)
                {
                    return chosen;
                }
            }
            return null;
        };
        HeroCell chosenCell = func(onStageHeroGrid);
        return chosenCell;
    }

    void AddNewChosenCell(UIGrid grid, MercenaryData data)
    {
        // Reuses the first inactive child if there is one and instantiates heroCellPrefab only
        // when there is none. A reused cell is moved back to the grid origin before the grid
        // repositions it.
        HeroCell cell = GetInactiveCell(grid);
        if (!cell)
        {
            cell = NGUITools.AddChild(grid.gameObject, heroCellPrefab).GetComponent<HeroCell>();
        }
        else
        {
            cell.gameObject.SetActive(true);
			cell.transform.localPosition = Vector3.zero;
        }
        cell.HLightSprite.enabled = false;
        cell.Reset(data);
        cell.onCellClickEvent = OnChosenHeroClick;

        // Only on-stage cells get a long press that shows the hero's soulmate description as a
        // tip.
        if (grid == onStageHeroGrid)
        {
            cell.onLongPressEvent = (iconCell) =>
            {
                UIManager.ShowTextTip(iconCell.transform, GameLayer.SkillSystem.GetSoulmateDesc((iconCell as HeroCell).Data.BaseId), UITipBase.HideType.LoseFocus);
            };
        }

        // The hero must also be in heroPage, which lists all owned mercenaries, or GetHeroCell
        // returns null here.
        HeroCell heroCell = GetHeroCell(cell);
        heroCell.selected = true;
        grid.repositionNow = true;
    }

    HeroCell GetInactiveCell(UIGrid grid)
    {
        // Walks every direct child of the grid's transform, inactive ones included, and returns
        // the first hidden one.
        foreach (Transform tran in grid.transform)
        {
            if (!tran.gameObject.activeInHierarchy)
            {
                return tran.GetComponent<HeroCell>();
            }
        }
        return null;
    }

    void CheckSoulmate()
    {
        List<MercenaryData> onStageList = GetOnstageList();
        // With nobody on stage there is nothing to compare, so the check is skipped.
        if(onStageList.Count < 1) return;

        for (int i = 0; i < onStageList.Count; ++i)
        {
            // Each on-stage hero is checked against the whole on-stage list, which includes
            // itself.
            MercenaryData.CheckSoulmate(onStageList[i], onStageList);
            HeroCell cell = onStageHeroGrid.GetChild(i).GetComponent<HeroCell>();
        }
    }

	public void OnBattle()
    {
        List<MercenaryData> onstageList = GetOnstageList();
        if (onstageList.Count == 0)
        {
            Debug.Log("choose hero");
            return;
        }

        // The assist list is always empty, and false is passed as the third argument, as in the
        // arena flow.
        GameLayer.BattleSystem.SetFightingMercenaryList(onstageList, GetAssistList(), false);
        GameLayer.BattleSystem.BattleStart();
    }
}
