/*
 * Defines the disposable camp contract: building levels and upgrades, resource balls, mercenary
 * work assignments, and invasion defence with records and score. Building data is looked up by
 * building id, either for the current level or for a given one. Most requests report through an
 * optional OnCmdComplete handler, while BuildingUpgrade also returns IAsync steps.
 */
using Assets.GameLogic.Data;
using CProto;
using System;
using System.Collections.Generic;

public interface ICampSystem : IDisposable
{
	/// <summary>
	/// An event, so outside code can only subscribe or unsubscribe and cannot assign or raise it.
	/// </summary>
	event Action onInvasionWarningChanged;

	Action<int> onBuildingUpgradeEvent
	{
		get;
		set;
	}

	Action onResBallProduceEvent
	{
		get;
		set;
	}

	Action onInvasionScoreChangeEvent
	{
		get;
		set;
	}

	bool isFuncExpOpen
	{
		get;
	}

	bool isFuncSkillUpOpen
	{
		get;
	}

	List<MercenaryWorkData> workDataList
	{
		get;
	}

	List<int> workingBuildingIds
	{
		get;
	}

	List<int> buildingIds
	{
		get;
	}

	CampFocusType focus
	{
		get;
		set;
	}

	int selectedUnit
	{
		get;
		set;
	}

	List<ResBall> ballList
	{
		get;
		set;
	}

	/// <summary>
	/// Keyed by object, so a lookup matches only a key of the same boxed type; for example, boxed
	/// int 3 does not equal boxed long 3.
	/// </summary>
	Dictionary<object, CampBuildingBaseData> campBuildingBaseDict
	{
		get;
	}

	Dictionary<int, CampBuildingLevelData> randShopLevelDict
	{
		get;
	}

	int invasionScore
	{
		get;
	}

	int invasionDmgRate
	{
		get;
	}

	List<int> invasionDefenceMercenaries
	{
		get;
	}

	IList<InvFightRec> invasionFightRecords
	{
		get;
	}

	bool invasionWarning
	{
		get;
	}

	void InitSystem(RoleSyncData data);

	CampBuildingBaseData GetCampBuildingBaseData(int buildingID);

	CampBuildingLevelData GetCampBuildingDataForCurrentLevel(int buildingID);

	CampBuildingLevelData GetCampBuildingDataForLevel(int buildingID, int buildingLevel);

	int GetBuildingLevel(int buildingID);

	bool BuildingUpgradable(int buildingID);

	IEnumerator<IAsync> BuildingUpgrade(int buildingID, OnCmdComplete handler = null);

	/// <summary>
	/// paramIndex defaults to 0.
	/// </summary>
	int GetBuildingParam(int buildingId, int paramIndex = 0);

	List<CampBuildingLevelData> GetBuildingLevelDatasOrderedByLeadership(int buildingId);

	NpcInteractionData GetNpcInteractionData(int id);

	CampResourceBuildingData GetResBuildingDataForCurrentLevel(int buildingID);

	CampResourceBuildingData GetResBuildingData(int buildingID, int buildingLevel);

	void ResBallGether(int id, OnCmdComplete handler);

	BallData GetBallData(int id);

	void MerWorking(int merId, int buldingId, OnCmdComplete handler);

	/// <summary>
	/// id defaults to -1 when omitted.
	/// </summary>
	MercenaryWorkData GetMercenaryWorkData(int id = -1);

	void RemoveWorkData(int buildingId);

	/// <summary>
	/// Ids arrive as a uint array, with the count passed separately in merCount.
	/// </summary>
	void RequestInvasionDefSet(uint[] newMercenaries, int merCount, OnCmdComplete handler);

	void RequestInvasionDefRepair(OnCmdComplete handler);

	void FillInvasionTeam(int num);

	void RequestInvasionRecordReward(uint recordIndex, OnCmdComplete handler);

	void ClearInvasionWarning();

	void InsertInvasionRecord(InvFightRec rec);

	void InvasionBattleReplay(InvFightRec rec);

	void RequestInvasionScore();
}
