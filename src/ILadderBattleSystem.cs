/*
 * Defines the disposable ladder battle contract: ladder info, rank and the chosen enemy, calls to
 * sync, start, reset, refresh and replay, and a settable change notification.
 */
using CProto;
using System;
using System.Collections.Generic;

public interface ILadderBattleSystem : IDisposable
{
	LadderBattleInfo ladderBattle
	{
		get;
	}

	uint enemyGuID
	{
		get;
	}

	LadderBattleEnemyData ladderBattleEnemyData
	{
		get;
	}

	DateTime fightTime
	{
		get;
	}

	Action LadderChangedEvent
	{
		get;
		set;
	}

	bool isLadderOpen
	{
		get;
	}

	int ladderRank
	{
		get;
	}

	/// <summary>
	/// Takes both lists by ref and returns a bool, and enemyID defaults to 0.
	/// </summary>
	bool GetEnemyList(ref List<MercenaryData> list, ref List<MercenaryData> assist, uint enemyID = 0);

	void LadderBattleOver(CMD_LADDER_BATTLE_FIGHT_VERIFYSC result);

	void SetLadderBattleEnemy(uint roleId);

	void RequestLadderBattleSync(OnCmdComplete handler = null);

	void LadderBattleFightStart(OnCmdComplete comAction);

	void LadderBattleResetCD();

	void LadderBattleAmountAdd(OnCmdComplete comAction = null);

	void LadderBattleRefreshEnemy();

	void LadderBattleReplay(LadderFightRecordData recordData);
}
