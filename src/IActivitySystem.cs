/*
 * Defines the activity contract: two settable change notifications, a post-shown flag, activity
 * counters, a uint-keyed info dictionary, and requests for the list, the data and rewards.
 */
using CProto;
using System;
using System.Collections.Generic;

public interface IActivitySystem
{
	Action OnActivityChangeEvent
	{
		get;
		set;
	}

	Action OnActivityDataChangeEvent
	{
		get;
		set;
	}

	bool GamePostShown
	{
		get;
		set;
	}

	int PostActivityID
	{
		get;
	}

	int FinishActivityCount
	{
		get;
	}

	/// <summary>
	/// Keyed by uint, while several methods here take an int id.
	/// </summary>
	IDictionary<uint, ActivityInfo> ActivityInfoDict
	{
		get;
	}

	bool RequestActivityExistFinish(int activityId);

	void RequestActivityList(OnCmdComplete handler = null);

	void ActivityReward(int activityId, int level, OnCmdComplete handler);

	void RequestActivityData();

	ActivityData GetActivityData(uint id);
}
