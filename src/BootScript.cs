/*
 * Boots the game and then stays on as a global helper. Awake sets the static Instance, fixes the
 * frame rate, sleep mode and shader LOD, starts the platform monitor and begins login. OnDestroy
 * clears Instance, ends the monitor and saves LocalConfig. While the game layer is spawned,
 * FixedUpdate drives the network command system, and the map system only when connected. The
 * Delay* methods start coroutines on this object so that other classes, CampController among them,
 * can run callbacks after a time or a number of frames. Focus changes stamp a time that
 * LoseFocusBack measures against.
 */
using System;
using System.Collections;
using Assets.GameLogic.Data;
using UnityEngine;

public class BootScript : MonoBehaviour
{
    // Instance Fields
    private const string AppsFlyerKey = "YOUR_APPSFLYER_DEV_KEY_HERE";
    private const string AppsFlyerAppId = "YOUR_APPSFLYER_APP_ID_HERE";

    // Static Fields
    public static BootScript Instance;

    // Static Properties
    public static bool LoseFocusBack
    {
        // True while at most 5 real seconds have passed since the last focus change, gained or
        // lost. For example, if focus returns at 100 s, a read at 104 s gives true and a read at
        // 106 s gives false. It reads Instance, so it needs a live BootScript.
        get { return (Time.realtimeSinceStartup - Instance.loseFocusTime) <= 5; }
    }

    // Instance Fields
    private float loseFocusTime;

    // Public Fields
    public BootConfig bootConfig;

    public bool localRecordBattleForTest;
    public bool realtimePvpAuto;

    // Unity Methods
    private void Awake()
    {
        Instance = this;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Application.targetFrameRate = 30;
        // A vSyncCount of 0 turns vertical sync off; while it is on, Unity ignores
        // targetFrameRate.
        QualitySettings.vSyncCount = 0;

        // shadow LOD: 4 * 2 * 10 * 3
        Shader.globalMaximumLOD = 240;

        // Started here and ended in OnDestroy, so the two monitor calls pair over this object's
        // lifetime.
        StartTalkingData();

        AccountManager.GameStartLogin();
    }

    private void StartTalkingData()
    {
        PlatformMonitorTool.OnStart("YOUR_TALKINGDATA_APP_ID_HERE");
    }

    private void OnDestroy()
    {
        Instance = null;
        PlatformMonitorTool.OnEnd();
        LocalConfig.Save();
    }

    // Update is called once per frame
    private void FixedUpdate()
    {
        // Nothing runs until the game layer is spawned. The map system only updates on ticks where
        // the command system is still connected after its own update.
        if (GameLayer.spawned)
        {
            GameLayer.NetCmdSystem.Update();
            if (GameLayer.NetCmdSystem.IsConnected())
            {
                GameLayer.MapSystem.Update();
            }
        }
    }

    //系统时间的延时监测
    public IEnumerator DelaySystemTimeAction(System.Action action, float delayTime)
    {
        // Returns the started enumerator, so a caller can cancel the callback by passing it to
        // StopCoroutine on this object.
        var ienumerator = DelaySystemTimeActionCoroutine(action, delayTime);
        StartCoroutine(ienumerator);
        return ienumerator;
    }

    private IEnumerator DelaySystemTimeActionCoroutine(System.Action action, float delayTime)
    {
        DateTime startTime = DateTime.Now;
        DateTime curTime = startTime;

        // Uses DateTime.Now, the device wall clock, so changing the system time shortens or
        // stretches the wait. The loop exits on the first frame where now is past start plus
        // delay, so a delay of 0 still waits one frame.
        while (startTime.AddSeconds(delayTime) >= curTime)
        {
            yield return null; //global cycle
            curTime = DateTime.Now;
        }
        // A delegate whose Target is a MonoBehaviour runs only while that object is alive, because
        // Unity's bool conversion is false for destroyed objects. Null actions are dropped, and
        // any other target runs unconditionally.
        bool isBehaviour = action != null && action.Target is MonoBehaviour;
        MonoBehaviour behaviour = action != null ? action.Target as MonoBehaviour : null;
        if (action != null && (!isBehaviour || (isBehaviour && behaviour)))
        {
            action();
        }
    }

    public IEnumerator DelayAction(System.Action action, float delayTime, bool realTime = false)
    {
        var ienumerator = DelayActionCoroutine(action, delayTime, realTime);
        StartCoroutine(ienumerator);
        return ienumerator;
    }

    private IEnumerator DelayActionCoroutine(System.Action action, float delayTime, bool realTime)
    {
        // Real-time waits read Time.realtimeSinceStartup, which Time.timeScale does not affect.
        // WaitForSeconds in the else branch runs on scaled time, so at timeScale 0 it does not
        // finish.
        if (realTime)
        {
            //WaitForSeconds有问题，所以写了这一段代替。
            float startTime = Time.realtimeSinceStartup;
            float curTime = Time.realtimeSinceStartup;
            while (startTime + delayTime >= curTime)
            {
                yield return null; //global cycle
                curTime = Time.realtimeSinceStartup;
            }
        }
        else
        {
            yield return new WaitForSeconds(delayTime);
        }

        // Same destroyed-target check as in the wall-clock version.
        bool isBehaviour = action != null && action.Target is MonoBehaviour;
        MonoBehaviour behaviour = action != null ? action.Target as MonoBehaviour : null;
        if (action != null && (!isBehaviour || (isBehaviour && behaviour)))
        {
            action();
        }
    }

    public IEnumerator DelayActionForFrames(System.Action action, int waitFrameCnt = 1)
    {
        var ienumerator = WaitFrameCntCoroutine(action, waitFrameCnt);
        StartCoroutine(ienumerator);
        return ienumerator;
    }

    private IEnumerator WaitFrameCntCoroutine(System.Action action, int waitFrameCnt)
    {
        // Each pass waits for the end of one frame. With waitFrameCnt 0 or less there is no yield,
        // so StartCoroutine runs the action at once, inside DelayActionForFrames.
        for (int n = 0; n < waitFrameCnt; ++n)
        {
            yield return new WaitForEndOfFrame();
        }

        bool isBehaviour = action != null && action.Target is MonoBehaviour;
        MonoBehaviour behaviour = action != null ? action.Target as MonoBehaviour : null;
        if (action != null && (!isBehaviour || (isBehaviour && behaviour)))
        {
            action();
        }
    }

    //重新回到前台时
    private void OnApplicationFocus(bool focus)
    {
        // Losing focus also saves LocalConfig, so settings are on disk if the app is killed in the
        // background. Both branches stamp loseFocusTime.
        if (!focus)
        {
            loseFocusTime = Time.realtimeSinceStartup;
            LocalConfig.Save();
        }
        else
        {
            loseFocusTime = Time.realtimeSinceStartup;
        }
    }

    // Also execute when application close from editor
    private void OnApplicationQuit()
    {
        LocalConfig.Save();
    }

    private void GameFullScreen()
    {
        // Android only
        if (Application.platform == RuntimePlatform.Android)
        {
            // Each Java reference is disposed when its using block ends. view1 is kept outside a
            // using block because the runnable uses it later, on the UI thread.
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (
                    var androidActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")
                    )
                {
                    using (var view = androidActivity.Get<AndroidJavaObject>("mUnityPlayer"))
                    {
                        var view1 = view.Call<AndroidJavaObject>("getView");

                        int SYSTEM_UI_FLAG_LAYOUT_STABLE = 0x00000100;
                        int SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION = 0x00000200;
                        int SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN = 0x00000400;
                        int SYSTEM_UI_FLAG_HIDE_NAVIGATION = 0x00000002;
                        int SYSTEM_UI_FLAG_FULLSCREEN = 0x00000004;
                        int SYSTEM_UI_FLAG_IMMERSIVE_STICKY = 0x00001000;

                        // The OR of the six flags is 0x1706: 0x100 | 0x200 | 0x400 gives 0x700,
                        // adding 0x1000 gives 0x1700, and adding 0x2 and 0x4 gives 0x1706.
                        int flags = SYSTEM_UI_FLAG_LAYOUT_STABLE |
                                    SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION |
                                    SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN |
                                    SYSTEM_UI_FLAG_HIDE_NAVIGATION |
                                    SYSTEM_UI_FLAG_FULLSCREEN |
                                    SYSTEM_UI_FLAG_IMMERSIVE_STICKY;
                        // Android only allows setSystemUiVisibility on the UI thread, hence
                        // runOnUiThread.
                        androidActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                        {
                            view1.Call("setSystemUiVisibility", flags);
                        }));
                    }
                }
            }
        }
    }

    private void HandleAuthenticated(bool sucess)
    {
        if (sucess)
        {
            // On success the platform user id becomes the login id. On failure a localized retry
            // box with a single YES button and no callback is shown.
            LoginManager.LoginID = Social.localUser.id;
        }
        else
        {
            UIManager.ShowConfirmBox(Localization.Get("retry_gamecenter_confirm"), UIConfirmBox.ButtonType.YES,
                null, UIConfirmBox.ResultID.All, false);
        }
    }

    private void InitAppsFlyer()
    {
        AppsFlyer.init(AppsFlyerKey);

        // Enable on debug mode!
        AppsFlyer.setIsDebug(true);

        AppsFlyer.setAppID(AppsFlyerAppId);
        // The strings name the object and the methods that receive conversion data results. They
        // are matched by name at run time, not checked at compile time.
        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData",
            "didReceiveConversionDataWithError");

        print("AppsFlyerId = " + AppsFlyer.getAppsFlyerId());
    }
}
