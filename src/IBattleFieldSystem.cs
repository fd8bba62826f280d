/*
 * Defines the disposable battlefield contract: reward and reset notifications, reset counts, buff,
 * buff group and match data, and lookups by id. Start, reset, reward and end verification are
 * requests that answer through OnCmdComplete or typed Action handlers.
 */
using Assets.GameLogic.Data;
using CProto;
using System;
using System.Collections.Generic;

public interface IBattleFieldSystem : IDisposable
{
	Action<int> rewardEvent
	{
		get;
		set;
	}

	Action resetEvent
	{
		get;
		set;
	}

	bool hasBattleMer
	{
		get;
	}

	bool availLevelChanged
	{
		// Both readable and settable, unlike the other flags here.
		get;
		set;
	}

	bool CrystalReset
	{
		get;
	}

	BattleFieldPointData currentBattlePointData
	{
		get;
		set;
	}

	int resetLeftNum
	{
		get;
	}

	bool isOpen
	{
		get;
	}

	List<BattleFieldBuffData> battleFieldBuffList
	{
		get;
	}

	List<BattlefieldMatchData> battlefieldMatchData
	{
		get;
	}

	List<BattleFieldBuffGroupData> battleFieldBuffGroupData
	{
		get;
	}

	BattleFieldData battleFieldData
	{
		get;
	}

	void InitSystem(RoleSyncData data);

	BattleFieldPointData GetBattleFieldPointData(int id);

	BattleFieldBuffGroupData GetBuffGroupDataById(int id);

	BattlefieldMatchData GetFieldMathData(int id);

	BattlefieldMatchData GetRandomBuffFieldMathData();

	int GetBattleFieldResetNumMax();

	int GetBattleFieldCrystalFreeResetTimes();

	/// <summary>
	/// Takes a typed fight-over callback as well as an OnCmdComplete handler.
	/// </summary>
	void OnBattleEndVertify(VerifyBattleRequest vertifyData, Action<CMD_BATTLE_FIELD_FIGHT_OVERSC> handle, OnCmdComplete handler);

	void ResetBattleField(OnCmdComplete handler);

	void OnBattleStart(OnCmdComplete handler);

	void GainReward(int levelId, Action<TrBarRewardItem[]> handler);

	void ReportBattleBegin(int[] merIds, OnCmdComplete handler);
}
