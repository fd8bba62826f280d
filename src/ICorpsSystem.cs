/*
 * Defines the disposable corps contract: membership, corps info, search and ranking, chat, and
 * corps battles over areas and points. Ten settable Action properties act as change notifications,
 * and most requests take an OnCmdComplete handler. Battle point data comes in two types with the
 * same name, one from Assets.GameLogic.Data and one from CProto, so each use is fully qualified.
 */
using Assets.GameLogic.Data;
using CProto;
using System;
using System.Collections.Generic;

public interface ICorpsSystem : IDisposable
{
	Action corpsAllChangeEvent
	{
		get;
		set;
	}

	Action corpsBelongChangeEvent
	{
		get;
		set;
	}

	Action corpsBaseChangeEvent
	{
		get;
		set;
	}

	Action corpsMemberChangeEvent
	{
		get;
		set;
	}

	Action corpsBattleChangeEvent
	{
		get;
		set;
	}

	Action corpsChatChangeEvent
	{
		get;
		set;
	}

	Action corpsJoinAgreeEvent
	{
		get;
		set;
	}

	Action corpsKickOutEvent
	{
		get;
		set;
	}

	Action corpsJoinRejectEvent
	{
		get;
		set;
	}

	Action corpsBattleOpenEvent
	{
		get;
		set;
	}

	Dictionary<int, List<Assets.GameLogic.Data.CorpsBattlePointData>> AreaBattlePointDic
	{
		get;
	}

	CorpsData currentCorps
	{
		get;
	}

	List<CorpsSearchData> corpsSearchList
	{
		get;
	}

	CorpsBattleFightData battleFightData
	{
		get;
	}

	List<CorpsSortlistData> corpsRankList
	{
		get;
	}

	CorpsBattleAreaData curBattleAreaData
	{
		get;
	}

	/// <summary>
	/// This is the CProto type, unlike the Assets.GameLogic.Data type that
	/// GetCorpsBattlePointDataById returns.
	/// </summary>
	CProto.CorpsBattlePointData curBattlePointData
	{
		get;
	}

	bool CorpsEnterLevelLimit
	{
		get;
	}

	bool CorpsBattleOpenLevelLimit
	{
		get;
	}

	bool challengeAvailable
	{
		get;
	}

	bool CorpsIconLevelLimit
	{
		get;
	}

	int openAreaId
	{
		get;
	}

	/// <summary>
	/// Settable, unlike the other battle fields here.
	/// </summary>
	int curBattlePointId
	{
		get;
		set;
	}

	int corpsPost
	{
		get;
	}

	string corpsName
	{
		get;
	}

	bool corpsBattleStart
	{
		get;
	}

	bool belongCorps
	{
		get;
	}

	bool obtainCorps
	{
		get;
	}

	int pointFightDuration
	{
		get;
	}

	DateTime CorpsPersonalBattleStartTime
	{
		get;
	}

	void InitSystem(RoleSyncData data);

	/// <summary>
	/// joinLimit is an int here but a CONSTANT in UpdateCorpsBaseInfo.
	/// </summary>
	void CreateCorps(int corpsIconId, CONSTANT joinCon, int joinLimit, string corpsName, string corpsDesc, OnCmdComplete hander);

	void UpdateCorpsBaseInfo(int corpsIconId, CONSTANT joinCon, CONSTANT joinLimit, string corpsDesc, OnCmdComplete handler);

	void UpdateCorpsPos(int guid, CONSTANT affairType, CONSTANT affairSub, OnCmdComplete handler = null);

	void GetCorpsBaseInfo(OnCmdComplete handler = null);

	void GetCorpsAllInfo(OnCmdComplete handler = null);

	/// <summary>
	/// searchFlag comes after the handler and has no default.
	/// </summary>
	void SearchCorps(string key, OnCmdComplete hander, byte searchFlag);

	void JoinCorps(string corpsName, OnCmdComplete handler, CONSTANT joinCon);

	int CorpsMember(int roleId, string corpsName);

	int GetRoleGuid();

	void CorpsBattleOpen(int areaId, OnCmdComplete handler);

	void GetCorpsRankList(OnCmdComplete handler);

	List<CorpsJoinCondData> GetCorpsJoinCons();

	List<Assets.GameLogic.Data.CorpsBattlePointData> GetCorpsBattlePointDatasByAreaId(int areaId);

	CorpsBattleAreaData GetBattleAreaDataById(int areaId);

	void GetCorpsBattleInfo(OnCmdComplete handler = null);

	void OnCorpsBattleStart(int pointId, OnCmdComplete handler);

	/// <summary>
	/// isOver is an int that defaults to 0.
	/// </summary>
	void OnCorpsFightChange(VerifyBattleRequest verifyBattleRequest, CorpsBattleEnemyData[] enemyDatas, OnCmdComplete handler, int isOver = 0);

	Assets.GameLogic.Data.CorpsBattlePointData GetCorpsBattlePointDataById(int id);

	/// <summary>
	/// Looks up by a uint challenger id together with an int point id.
	/// </summary>
	CorpsBattleChallengerData GetPointChallengerDataById(uint challengeId, int pointId);

	void OnCorpsBattlePrepare(OnCmdComplete handler);

	void SetCorpsMemberLastFightTime();

	void BattleReplay(CorpsBattleHisData hisData, bool couldBeShare);
}
