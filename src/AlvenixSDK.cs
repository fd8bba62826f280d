/*
 * Connects the game to a native Alvenix layer through the current Unity activity, which it looks
 * up once and caches. Static calls (Login, Pay, OnChargeSuccess, OnEvent, ActiveApp) go out as
 * named Java method calls. Results come back into instance methods that take one string, and each
 * passes the result to the account or payment systems. The static entry points work at any time.
 * SendAccessTokenToAndroid needs a live instance, because Awake registers the component and
 * OnDestroy clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class AlvenixSDK : MonoBehaviour
{
	private static AndroidJavaObject _jo;
	static AlvenixOrderData _payData = null;
	static string accessToken = null;
	static string AlvenixUserID { get; set; }
	static string AlvenixPaySign { get; set; }
    /// <summary>
    /// Gets UnityPlayer.currentActivity on first use and reuses it afterwards.
    /// </summary>
    static AndroidJavaObject jo
    {
        get
        {
            if (_jo == null)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                _jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                return _jo;
            }
            return _jo;
        }
    }
    private static AlvenixSDK _inst;
    
    void Awake()
    {
        _inst = this;
    }

    void OnDestroy()
    {
        _inst = null;
        // Destroying the component also tells the native side to exit.
        SDKExit();
    }

	// call Login first
	// get AccessToken
	// send token to server check account
	
	void RequestAccessToken(string auto_code)
	{
		LoginManager.Login(4, auto_code, false);	
	}
	
	/// <summary>
	/// Static bridge into the instance; it needs Awake to have run and OnDestroy not yet to have
	/// cleared _inst.
	/// </summary>
	public static void SendAccessTokenToAndroid(string token)
	{
		_inst.AccessTokenReponse(token);
	}
	    
    /// <summary>
    /// 响应token请求
    /// </summary>
    /// <param name="token"></param>
    void AccessTokenReponse(string token)
    {
        jo.Call("AccessTokenResponse", token);
    }

    void LoginSuccess(string userId)
	{
		// Stored so PaySuccess can send it with the pay sign for receipt verification.
		AlvenixUserID = userId;
		AccountManager.RequestRoleInfo();
	}

    void PaySuccess(string paySign)
    {
    	AlvenixPaySign = paySign;
    	GameLayer.PaySystem.VerifyAlvenixReceipt(AlvenixUserID, AlvenixPaySign);
    }

    void PayFailed(string paySign)
    {
    	// Failure and cancel do the same thing: they only drop the lock screen and send nothing
    	// for verification.
    	GameLayer.PaySystem.HideLockScreenRequest();
    }

    void PayCancel(string paySign)
    {
    	GameLayer.PaySystem.HideLockScreenRequest();
    }

    void LoginSessionInvalied(string msg)
    {
    	AccountManager.GameReLogin();
    }

    void SwitchLogin(string auto_code)
    {
    	AccountManager.GameReLogin();
    }

    public static void Login ()
    {
        jo.Call("Login");
    }

    /// <summary>
    /// Keeps the order in _payData and passes six fields in the fixed order the native Pay method
    /// takes them.
    /// </summary>
    public static void Pay(AlvenixOrderData payData)
    {
        _payData = payData;
        jo.Call("Pay",
                _payData.amount,
                _payData.orderId,
                _payData.appUid,
                _payData.productName,
                _payData.payId,
                _payData.userName
                );
    }

    void SDKExit()
    {
    	jo.Call("doExit");
    }

	
	public static void OnChargeSuccess()
    {
        jo.Call("OnChargeSuccess");
    }

    public static void OnEvent(string eventId, Dictionary<string, object> parameters)
    {
    	// Only the event id is passed on.
    	jo.Call("UserEvent", eventId);
    }

    //谷歌渠道事件
    public static void FirstActiveApp()
    {
    	// A per-role flag set to "no" after the first call, so each role reports ActiveApp with
    	// its guid at most once.
    	string firstActive = LocalConfig.GetStringForRole ("first_active_app", string.Empty);
    	      
    	if(string.IsNullOrEmpty(firstActive))
    	{
    		LocalConfig.SetStringForRole ("first_active_app", "no");
    		string tempvalue = GameLayer.RoleSystem.guid.ToString();
    		jo.Call ("ActiveApp", tempvalue);
    	}
    }
    
    /// <summary>
    /// Unlike FirstActiveApp, this reports every time it is called.
    /// </summary>
    public static void ActiveApp()
    {
    	string tempvalue = GameLayer.RoleSystem.guid.ToString();
    	jo.Call ("ActiveApp", tempvalue);
    }
}
