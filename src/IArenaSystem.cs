/*
 * Defines the disposable arena contract: enemy mercenaries and name, rewards, arena state, and two
 * dictionaries keyed by baseId, one for chosen mercenaries and one for battle mercenaries. Each
 * dictionary has its own add, delete and clear methods, and GetBattleList returns a List of
 * MercenaryData.
 */
using CProto;
using System;
using System.Collections.Generic;

public interface IArenaSystem : IDisposable
{
	bool showParticle
	{
		get;
		set;
	}

	bool isOver
	{
		get;
	}

	bool arenaOpen
	{
		get;
	}

	bool arenaResult
	{
		get;
		set;
	}

	List<MercenaryData> enemyMers
	{
		get;
	}

	List<ArenaRewardItem> rewardItems
	{
		get;
	}

	string enemyName
	{
		get;
	}

	int arenaStat
	{
		get;
	}

	RoleArena roleArena
	{
		get;
	}

	void InitSystem(RoleSyncData data);

	int enemyBaseId
	{
		get;
	}

	MercenaryData LookupMercenaryData(int id);

	void ShowArenaUi();

	void RequestArenaJoin(int ticketType);

	/// <summary>
	/// The handler defaults to null when omitted.
	/// </summary>
	void RequestArenaSync(OnCmdComplete handler = null);

	void ArenaBattleStart();

	void ArenaRewardQuest();

	void ArenaReject();

	void ArenaOver(ArenaResult result);

	void ArenaRewardComplete();

	Dictionary<int, MercenaryData> chooseMers
	{
		get;
	}

	Dictionary<int, MercenaryData> battleMers
	{
		get;
	}

	void addChooseMers(int baseId, MercenaryData data);

	void delChooseMers(int baseId);

	void clearChooseMers();

	void ArenaChooseMers();

	void addBattleMers(int baseId, MercenaryData data);

	void delBattleMers(int baseId);

	void clearBattleMers();

	List<MercenaryData> GetBattleList();
}
