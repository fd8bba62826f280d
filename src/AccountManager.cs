using System;
using UnityEngine;
using Assets.Core.Helper;



public class AccountManager : MonoBehaviour
{
    private static bool _init    = false;
    private static Platform _platform = Platform.Platform_StandaLone;
    private static LoginUI  _loginUI;       // 自己玩家的显示类


    public static Action onLoginFinish = null;   // google login 回调函数， 当某些情况下因为google account json的问题登录异常，需要重置登陆界面时使用

    public static Platform platform
    {
        get
        {
            if (_init)
            {
                return _platform;
            }
            _platform = Platform.Platform_StandaLone;

#if UNITY_EDITOR && EDITOR_ANDROID_PLATFORM 
            _platform = Platform.Platform_Itunes;
#else
            _platform = Platform.Platform_GooglePlay;
#endif
            _init     = true;

            return _platform;
        }
    }

    public static bool googlePlay
    {
        get { return platform == Platform.Platform_GooglePlay; }
    }

    public static bool appstore
    {
        get { return platform == Platform.Platform_Itunes; }
    }

    public static bool alvenix_google
    {
        get { return platform == Platform.Platform_GooglePlay_Alvenix; }
    }

    public static bool alvenix_appstore
    {
        get { return platform == Platform.Platform_ITunes_Alvenix; }
    }

    /// <summary>
    /// 通过平台sdk登陆
    /// </summary>
    public static void SDKLogin(LoginUI loginUI, Action loginFinish = null)
    {
        _loginUI = loginUI;
        if (ResourceMgr.Instance.localGameCfg.loginManually)
        {
            NoSDKLogin();
        }
        else if (googlePlay)
        {
            NoSDKLogin();
        }
        else if (appstore)
        {
            NoSDKLogin();
        }
        else if (alvenix_google)
        {
            AlvenixSDK.Login();
        }
        else if (alvenix_appstore)
        {
            NoSDKLogin();
        }
        else
        {
            NoSDKLogin();
        }

        onLoginFinish = loginFinish;
    }

    public static void AccessTokenVerify()
    {
        if (googlePlay)
        {
            RequestRoleInfo();
        }
        else if (appstore)
        {
            RequestRoleInfo();
        }
        else if (alvenix_google)
        {
            string str = DRAVEVANHelper.ConvertToString(GameLayer.RoleSystem.roleAccount[((int)LoginType.AlvenixGoogle)].m_szUID);
            AlvenixSDK.SendAccessTokenToAndroid(str);
        }
        else if (alvenix_appstore)
        {
            RequestRoleInfo();
        }
        else
        {
            RequestRoleInfo();
        }
    }

    private static void NoSDKLogin()
    {
        if (ResourceMgr.Instance.localGameCfg.loginManually)
        {
            _loginUI.ShowLoginPanel(true);
        }
        else
        {
            byte accountType = (byte)PlayerPrefs.GetInt("AccountType", 0);
            string loginID = PlayerPrefs.GetString("LoginID", DRAVEVANHelper.deviceUniqueIdentifier);

            LoginManager.Login(accountType, loginID, false);
        }
    }

    /// <summary>
    /// 游戏内切换账号
    /// </summary>
    public static void GameReLogin()
    {
        GameStartLogin();
    }

    /// <summary>
    /// 从登录页面登录
    /// </summary>
    public static void GameStartLogin()
    {
        Application.LoadLevel("PreloadScene");
    }

    /// <summary>
    /// 向服务器认证游戏账号是否有效
    /// </summary>
    public static void RequestRoleInfo()
    {
        GameLayer.RoleSystem.RequestRoleInfo();
    }
}
