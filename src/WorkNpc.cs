/*
 * Drives a building's worker NPC. StartWorking plays the start trigger and replaces any timer with
 * a fresh WorkTimerUI bound to this NPC. OnStopAction fires the end trigger once per session, and
 * StopWorking destroys the timer and deactivates the NPC.
 */
using UnityEngine;

public class WorkNpc : MonoBehaviour 
{
	public WorkTimerUI timeUI;
	public int buildingId;

	private Animator _animator;
	private bool fireEndAction;
	private string workStartAction = "workStart";
	private string workEndAction = "workEnd";

	void Awake()
	{
		_animator = GetComponent<Animator>();
	}
	
	public void StartWorking()
	{
		fireEndAction = true;
		_animator.SetTrigger(workStartAction);
		if (timeUI != null)
		{
			Destroy(timeUI.gameObject);
		}
		timeUI = NGUITools.AddChild(UIManager.Inst.hudRoot, ResourceMgr.Load<GameObject>("UIPrefabs/WorkTimerUI")).GetComponent<WorkTimerUI>();
		timeUI.ResetWorker(this);
	}

	public void StopWorking()
	{
		if (timeUI != null)
		{
			Destroy(timeUI.gameObject);
		}
		timeUI = null;
		gameObject.SetActive(false);
	}

	public void OnStopAction()
	{
		if (fireEndAction)
		{
			_animator.SetTrigger(workEndAction);
			fireEndAction = false;
		}
	}
}
