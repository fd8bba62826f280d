/*
 * Defines the disposable drama contract: plot data lookup, sync and choice requests, drama
 * triggering by scene or by plot with an optional finish callback, and a reward item notification.
 */
using Assets.GameLogic.Data;
using CProto;
using System;

public interface IDramaSystem : IDisposable
{
	/// <summary>
	/// Write-only, since no getter is declared.
	/// </summary>
	bool canTriggerDrama
	{
		set;
	}

	void InitSystem(RoleSyncData data);

	Action<int, int> rewardItemEvent
	{
		get;
		set;
	}

	void GetOptionPayItemId(int groupID, out int itemID, out int itemCount);

	PlotData GetPlotDataById(int plotID);

	void SendOverFlag(int plotID);

	void RequestSync();

	void SendChoose(int plotID, int plotOpt, int itemID, int count, OnCmdComplete handler = null);

	void TriggerDramaSystem(int sceneID, Action onTriggerFinished = null);

	void TriggerDramaPlotID(PlotSceneID sceneID, int plotID, Action onTriggerFinished = null);

	bool IsDramaFinished(int plotID);
}
