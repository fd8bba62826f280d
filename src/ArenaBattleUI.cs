/*
 * Drives the arena pre-battle screen. When shown, it clears the arena system's battle selection,
 * fills six hero cells from the role's chosen mercenaries, shows the enemy's name, icon and three
 * mercenaries, and draws three empty battle slots. Clicking a hero cell toggles it into or out of
 * GameLayer.ArenaSystem's battle set, capped at three, and every change rebuilds the slots from
 * that set through RefreshBattle. OnBattle hands the selected list and the enemy team to the
 * battle system and starts the fight.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Helper;

public class ArenaBattleUI : UIBoxBase
{
	public CellTable enemyTable;
	public CellTable battleTable;
	public CellTable heroTable;
	public UIDisableButton battleBtn;
	public UILabel chooseLab;
	public UILabel enemyLab;
	public UISprite enemySpt;
	
	/// <summary>
	/// Empties all three battle slots and sets the enemy portrait. RefreshBattle calls this first
	/// so that slots left from a larger earlier selection are cleared.
	/// </summary>
	private void initBattle()
	{
		battleTable.SetCellCount(3);
		for (int i = 0; i < 3; ++i)
		{
			HeroCell heroCell = battleTable.GetCell(i).GetComponent<HeroCell>();
			heroCell.Reset((MonsterData)null);
			heroCell.SelectTag.enabled = false;
		}
		enemySpt.spriteName = DRAVEVANHelper.GetRoleIconName(GameLayer.ArenaSystem.enemyBaseId);
	}

	private void showEnemy()
	{
		enemyLab.text = Localization.Get("arena_battle_explain_02_desc") + ":" + GameLayer.ArenaSystem.enemyName;
		List<MercenaryData> enemyMers = GameLayer.ArenaSystem.enemyMers;
		// Enemy cells are filled only when exactly three mercenaries are present. With any other
		// count, enemyTable is left as it was.
		if(enemyMers.Count == 3)
		{
			enemyTable.SetCellCount(3);
			int i = 0;
			foreach(MercenaryData merData in enemyMers)
			{
				HeroCell heroCell = enemyTable.GetCell(i).GetComponent<HeroCell>();
				heroCell.Reset(merData);
				heroCell.SelectTag.enabled = false;
				i++;
			}
		}
	}
	
	private void RefreshBattle()
	{
		initBattle();
		// The battle button needs at least one selected mercenary. Slots are then filled in the
		// dictionary's enumeration order, so with two selected the third slot stays empty from
		// initBattle.
		int size = GameLayer.ArenaSystem.battleMers.Count;
		if(size >= 1)
			battleBtn.Enable(true);
		else
			battleBtn.Enable(false);
		if (size <= 0)
		{
			return;
		}
		
		int i = 0;
		foreach(MercenaryData data in GameLayer.ArenaSystem.battleMers.Values)
		{
			HeroCell heroCell = battleTable.GetCell(i).GetComponent<HeroCell>();
			heroCell.Reset(data);
			heroCell.SelectTag.enabled = false;
			i++;
		}
	}
	
	private bool isChooseCell(HeroCell cell)
	{
		return cell.selected;
	}

	private void enableChooseCell(HeroCell cell)
	{
		cell.selected = false;
		cell.SelectTag.enabled = false;
	}

	private void OnHeroCellClick(IconCell iconCell)
	{
		HeroCell cell = iconCell as HeroCell;
		
		if (isChooseCell(cell))
		{
			enableChooseCell(cell);
			GameLayer.ArenaSystem.delBattleMers(cell.Data.BaseId);
			RefreshBattle();
		}
		else
		{
			// A fourth pick is refused before any state changes, so the cell stays unselected.
			if(GameLayer.ArenaSystem.battleMers.Count >= 3)
			{
				return;
			}
			cell.selected = true;
			cell.SelectTag.enabled = true;
			GameLayer.ArenaSystem.addBattleMers(cell.Data.BaseId, cell.Data);
			RefreshBattle();
		}
	}

	private void Reset()
	{
		GameLayer.ArenaSystem.clearBattleMers();
		initBattle();
		chooseLab.text = Localization.Get("arena_battle_explain_01_desc");
		RoleArena roleArena = GameLayer.ArenaSystem.roleArena;
		// The hero table, enemy team and slots are built only when the role has exactly six chosen
		// mercenaries. Otherwise only the label and the empty slots are set.
		if (roleArena.chooseMersLen == 6)
		{
			heroTable.SetCellCount(6);
			for (int i = 0; i < 6; ++i)
			{
				HeroCell heroCell = heroTable.GetCell(i).GetComponent<HeroCell>();
				heroCell.Reset(roleArena.chooseMers[i]);
				heroCell.SelectTag.enabled = false;
				heroCell.onCellClickEvent = OnHeroCellClick;
			}
			showEnemy();
			RefreshBattle();
		}
	}
	
	protected override void OnUIToggle(bool show)
	{
		if (show)
		{
			Reset();
		}
	}
	
	public void OnBattle()
	{
		List<MercenaryData> battleList = GameLayer.ArenaSystem.GetBattleList();
		if (battleList.Count == 0)
		{
			Debug.Log("choose hero");
			return;
		}
		
		GameLayer.BattleSystem.currentLevelID = GlobalConf.GetValue(CProto.CONSTANT.PLAYERATT_SKILLPOINTS);
		GameLayer.BattleSystem.SetFightEnemyMer(GameLayer.ArenaSystem.enemyMers, null);
		GameLayer.BattleSystem.battleType = BattleType.ArenaAttack;
		GameLayer.BattleSystem.SetFightingMercenaryList(battleList, null, false);
		GameLayer.BattleSystem.BattleStart();
	}

	public override void OnClose()
	{
	}
}
