/*
 * Holds battle state behind a disposable contract: the current BattleContext, level and enemy
 * data, onstage and assist selection lists for both sides, invasion figures and monster drops. The
 * fighting side and the enemy side are filled through separate setters, and SendBattleResult
 * reports a win flag and a living count. Replays start from a context id, from a
 * Pack_BattleContext, or with no arguments.
 */
using Assets.GameLogic.Data;
using Battle.Data;
using CProto;
using System;
using System.Collections.Generic;

public interface IBattleSystem : IDisposable
{
	/// <summary>
	/// Declared as an event, so outside code can only add or remove handlers, unlike the settable
	/// Action properties of other systems.
	/// </summary>
	event Action onLevelBattleFinished;

	BattleContext battleContext
	{
		get;
		set;
	}

	string BackScene
	{
		get;
		set;
	}

	CampFocusType campFocus
	{
		get;
		set;
	}

	MapFocusType mapFocus
	{
		get;
		set;
	}

	bool CouldBeShare
	{
		get;
		set;
	}

	bool isFirstBattleShowFinished
	{
		get;
	}

	BattleTime.Scale accelerateSpeed
	{
		get;
		set;
	}

	byte battleType
	{
		get;
		set;
	}

	byte difficulty
	{
		get;
		set;
	}

	int currentLevelID
	{
		get;
		set;
	}

	MapLevelData currentLevelData
	{
		get;
	}

	DynamicMapLevelData currentLevelPoint
	{
		get;
		set;
	}

	EnemyData enemyData
	{
		get;
	}

	InvasionEnemyInfo currentInvasionEnemyInfo
	{
		get;
	}

	int expectedInvasionGold
	{
		get;
	}

	int expectedInvasionMaterial
	{
		get;
	}

	MercenarySyncData[] invasionEnemyMercenaries
	{
		get;
	}

	int battleCountWon
	{
		get;
	}

	DateTime invasionStartTime
	{
		get;
	}

	List<BattleSelectionData> fightingOnstageList
	{
		get;
	}

	/// <summary>
	/// Marked Obsolete, so any use raises a compiler warning.
	/// </summary>
	[Obsolete("这个协助功能现在已经没用了")]
	List<BattleSelectionData> fightingAssistList
	{
		get;
	}

	List<BattleSelectionData> enemyOnstageList
	{
		get;
	}

	List<BattleSelectionData> enemyAssistList
	{
		get;
	}

	/// <summary>
	/// Two nested int-keyed maps lead to DropItems.
	/// </summary>
	Dictionary<int, Dictionary<int, DropItems>> itemMonsterDroped
	{
		get;
	}

	BattleSceneData GetBattleDataByID(int id);

	MonsterData GetMonsterDataByID(int id);

	void InitSystem(RoleSyncData syncData);

	void RequestEnemyData(uint roleGuid, CONSTANT battleType, OnCmdComplete handler);

	void StartTestBattle(int id);

	void BattleStart();

	void PatrolStart(uint frequency);

	/// <summary>
	/// livingCntc is a byte, so it can hold only 0 to 255.
	/// </summary>
	void SendBattleResult(bool win, byte livingCntc);

	SkillActionData cloneSkillActionInfo(SkillActionData source);

	void AddBattleRecord(BattleRecData rec);

	void ClearBattleFieldMercenaryList();

	void SetFightEnemyMer(IEnumerable<MercenaryData> onStage, IEnumerable<MercenaryData> assist = null);

	void SetFightingMercenaryList(List<MercenaryData> onStage, List<MercenaryData> assist, bool save = false);

	void SetFightEnemyMonster(int[] monID);

	void ClearArenaFormation();

	void SetLastArenaBattleList();

	void FinishFirstBattleShow();

	void RequestInvasionEnemyInfo(int levelID, OnCmdComplete handler);

	/// <summary>
	/// isCorps and isShareBattle both default to false.
	/// </summary>
	void ReplayBattleWithContextId(uint guid, int battleType, uint contextId, bool isCorps = false, bool isShareBattle = false);

	void ReplayBattleWithData(Pack_BattleContext contextPack);

	void ReplayBattle();

	void RetainBattleContextData(uint guid, int battleType, Pack_BattleContext contextPack, bool isCorps = false, bool isShareBattle = false);

	void SetRealtimePvpOnstageList(IEnumerable<BattleSelectionData> onstageList);
}
