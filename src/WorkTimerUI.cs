/*
 * Shows a countdown label that follows a WorkNpc until its building's mercenary work end time.
 * Update does nothing until ResetWorker has run. On expiry it clears the work data, refreshes the
 * manager and stops the NPC.
 */
using UnityEngine;
using Assets.Core.Helper;

public class WorkTimerUI : MonoBehaviour 
{
	public UILabel timeLabel;

	private WorkNpc _workNpc;
	private UIFollowTarget followtarget;
	private int _buildingId;
	private System.DateTime _nextTime;
	private bool _init;

	void Awake()
	{
		followtarget = NGUITools.AddMissingComponent<UIFollowTarget>(gameObject);
	}

	public void ResetWorker(WorkNpc workNpc)
	{
		followtarget.target = workNpc.transform;
		followtarget.offset = new Vector2(0, 70);
		followtarget.ResetCamera();
		followtarget.Update();

		_workNpc = workNpc;
		_buildingId = workNpc.buildingId;
		// m_uEndTime is read as seconds since the Unix epoch.
		_nextTime = new System.DateTime(1970,1,1).AddSeconds(GameLayer.CampSystem.GetMercenaryWorkData(_buildingId).m_uEndTime);
		_init = true;
	}

	void Update()
	{
		if (!_init) return;
		// The local clock is shifted by the server offset before the remaining time is taken.
		var restTime = _nextTime - System.DateTime.Now.AddSeconds(GameLayer.RoleSystem.timeSpanServer.TotalSeconds);
		if (restTime.TotalSeconds > 0)
		{
			timeLabel.text = DRAVEVANHelper.Time2String((int)restTime.TotalSeconds);
			// In the last second the end animation is requested; WorkNpc fires it only once.
			if (restTime.TotalSeconds <= 1)
			{
				_workNpc.OnStopAction();
			}
		}
		else
		{
			GameLayer.CampSystem.RemoveWorkData(_buildingId);
			WorkingMerManage.Ins.RefreshMerWorks();
			gameObject.SetActive(false);
			_workNpc.StopWorking();
		}
	}
}
