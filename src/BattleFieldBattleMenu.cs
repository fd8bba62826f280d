/*
 * Tip panel that hides on timeout and runs the caller-assigned battleEvent when the battle button
 * is pressed.
 */
using UnityEngine;
using System;

public class BattleFieldBattleMenu : UITipBase
{
	public Action battleEvent;

	public UIFollowTarget followTarget;	

	private void Awake ()
	{
		hideType = HideType.TimeOut;
	}

	public new void Show (bool show)
	{
		base.Show (show);
	}
	
	public void OnBattle()
	{
		if (battleEvent != null) 
		{
			battleEvent();
		}
	}
	
	/// <summary>
	/// The empty override means the base positioning logic never runs.
	/// </summary>
	protected override void LocatePosition ()
	{
	}
}
