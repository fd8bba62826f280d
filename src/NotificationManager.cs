/*
 * Schedules local device notifications when the app is paused and cancels them when it resumes,
 * through static calls into a Java plugin class. On pause it works out when action points will
 * refill and when the free coin and crystal altar draws return. It also sets two daily repeating
 * reminders, at 12:00 and 17:00. Each time goes to NotifyLocalMsg, which turns an absolute time
 * into a delay in seconds. The plugin handle is only created on pause, so every Send and Cancel
 * method does nothing until a pause has happened, including the cancel made from Awake.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using System;

public class NotificationManager : MonoBehaviour
{
	private static int _timeZone ;
	
	private static AndroidJavaClass pluginClass;
	private static string fullClassName = "com.lordabex.notify.UnityNotificationManager";
	private static string mainActivityClassName = "cn.lordabex.hnr.B5GooglePlayApi";

	public static int timeZone{ // 以 unix 时间戳为准的服务器发送过来的时间戳差多少小时
		set{_timeZone = value;}
		get{ return _timeZone;}
	}

	
	void Awake()
	{
		CleanNotification();
	}
	
	DateTime _dateTimeNow{
		get{ return DateTime.Now;}
	}
	
	/// <summary>
	/// Returns true only when free draws remain and the next free time is still ahead. interval is
	/// written whenever draws remain, even if that time has passed, and is left unchanged when none
	/// remain.
	/// </summary>
	bool CoinFree(ref float interval){ // 返回当前时间距离下次金币免费祭祭还有多久。
		
		int leftNum = GameLayer.TravellerSystem._coinFreeLeftNum;
		if(leftNum == 0)
			return false;
		
		DateTime dateTime = GameLayer.TravellerSystem._coinFreeTime;
		
		interval = (float)(dateTime - _dateTimeNow).TotalSeconds;
		
		return dateTime > _dateTimeNow;
	}

    bool CrystalFree(ref float interval)
    {				// 返回当前时间距离下次钻石免费祭祭还有多久。
		int leftNum = GameLayer.TravellerSystem._crystalFreeLeftNum;
		if(leftNum == 0)
			return false;
		
		DateTime dateTime = GameLayer.TravellerSystem._crystalFreeTime;
		
		interval = (float)(dateTime - _dateTimeNow).TotalSeconds;
		
		return dateTime > _dateTimeNow;
    }
	
	/// <summary>
	/// With the default ignoreTimeZone the result is local now plus addSeconds; otherwise the role
	/// system's timeZone is added in hours. Every call in this class uses the default.
	/// </summary>
	private static DateTime GetTime(uint addSeconds, bool ignoreTimeZone = true)
	{
		if(ignoreTimeZone)
			return DateTime.Now.AddSeconds(addSeconds);
		
		return DateTime.Now.AddSeconds(addSeconds).AddHours(GameLayer.RoleSystem.timeZone);
		
	}
	
	void OnApplicationPause(bool paused)
	{
		if(!GameLayer.roleInfoInited)
			return;
		
		if (paused) {
			pluginClass = new AndroidJavaClass(fullClassName);

			PlayerLvlExpData lvlExp = GameLayer.RoleSystem.GetPlayerLvExpData(GameLayer.RoleSystem.leaderShip);
			// If there is no level data for the current leadership, the previous level's data
			// supplies both the cap and, below, the restore speed.
			int maxActionPoint = lvlExp!=null ? lvlExp.actionpointMax : GameLayer.RoleSystem.GetPlayerLvExpData(GameLayer.RoleSystem.leaderShip - 1).actionpointMax;
			bool haveRequestFull = GameLayer.RoleSystem.actionPoint < maxActionPoint;
			if(haveRequestFull)
			{
				// The product is multiplied by 60, so restoreSpd counts minutes per point:
				// restoreSpd 5 with 30 of 50 points gives 5 * 20 * 60 = 6000 seconds.
				uint intervalSecond = (uint)((lvlExp != null ? lvlExp : GameLayer.RoleSystem.GetPlayerLvExpData(GameLayer.RoleSystem.leaderShip - 1)).restoreSpd * (maxActionPoint - GameLayer.RoleSystem.actionPoint) * 60);
				DateTime alarmTime = GetTime(intervalSecond);
				NotifyLocalMsg(1, Localization.Get("notification_actionpoint_full"), alarmTime);
			}
			
			// The same variable is reused for the crystal check; CrystalFree overwrites it
			// whenever crystal draws remain, and the later time check drops any time that is not
			// in the future.
			float leftSecondsInt =0;
			
			if(CoinFree(ref leftSecondsInt))
			{
				DateTime dateTime = GetTime((uint)Mathf.FloorToInt(leftSecondsInt));
				if(dateTime > System.DateTime.Now)
				{
					NotifyLocalMsg(2, Localization.Get("notification_altar_coin"), dateTime);
				}
			}
			if(CrystalFree(ref leftSecondsInt))
			{
				DateTime dateTime = GetTime((uint)Mathf.FloorToInt(leftSecondsInt));
				if(dateTime > System.DateTime.Now)
				{
					NotifyLocalMsg(3, Localization.Get("notification_altar_crystal"), dateTime);
				}
			}

            DateTime now = DateTime.Now;
            //每日12点重复推送
            DateTime repeatTime = new DateTime(now.Year, now.Month, now.Day, 12, 0, 0);
            if (repeatTime <= DateTime.Now)
            {
                repeatTime = repeatTime.AddHours(24);
            }
            NotifyLocalMsg(4, Localization.Get("notification_actionpoint_gain"), repeatTime, true);

            repeatTime = new DateTime(now.Year, now.Month, now.Day, 17, 0, 0);
            if (repeatTime <= DateTime.Now)
            {
                repeatTime = repeatTime.AddHours(24);
            }
            NotifyLocalMsg(5, Localization.Get("notification_actionpoint_gain"), repeatTime, true);

        }
		else {
			// On resume every scheduled notification is cancelled, so these alerts only fire while
			// the app stays in the background.
			CleanNotification();
		}
	}
	
	void NotifyLocalMsg(int id,string msgContent ,DateTime alarmTime, bool repeat = false)
	{
		string appName = Localization.Get("notification_appname");
		// The delay is measured from a fresh DateTime.Now and truncated to whole seconds by the
		// long casts.
		TimeSpan interval = alarmTime - System.DateTime.Now;
		if(repeat)
		{
			// 24 * 60 * 60 = 86400 seconds, one day between repeats.
			SendRepeatingNotification(id, (long)interval.TotalSeconds, 24 * 60 * 60, appName, msgContent);
		}
		else
		{
			SendNotification(id, interval, appName, msgContent);
		}
	}
	
	static void CleanNotification()
	{
		CancelAllNotifications();
	}

	public static void SendNotification (int id, TimeSpan delay,string title, string message)
	{
		SendNotification(id, (long)delay.TotalSeconds, title, message);
	}

	public static void SendNotification (int id, long delay,string title, string message)
	{
		// pluginClass stays null until the first pause after role info is loaded, so any call
		// before that is silently dropped.
		if (pluginClass != null)
			pluginClass.CallStatic("SetNotification", id, delay, title, message);
	}

	public static void SendRepeatingNotification (int id, long delay, long repeatTime, string title, string message)
	{
		if (pluginClass != null)
			pluginClass.CallStatic("SetRepeatingNotification", id, delay, title, message, repeatTime);
	}
	
	public static void CancelNotification(int id)
	{
		if (pluginClass != null)
			pluginClass.CallStatic("CancelNotification", id);
	}
	
	public static void CancelAllNotifications()
	{
		if (pluginClass != null)
			pluginClass.CallStatic("CancelAll");
	}
}
