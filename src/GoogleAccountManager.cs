/*
 * Bridges Google sign-in and Google Play purchases to the Android activity. Each outgoing call
 * fetches the current activity from UnityPlayer and invokes a Java method on it by name, passing a
 * bool or a product id where needed. Sign-in is two-way: GoogleLogin stores a single static
 * callback, and FireGoogleLoginBack hands that callback the Google id when the Java side reports
 * back.
 */
using System;
using UnityEngine;

public class GoogleAccountManager
{
    //用作具体支付产品信息暂存   
	public static int amount;
	public static string orderID;
	public static string sig;
	public static string productID;
    static Action<string> GoogleLoginEvent;

    //登陆Google账户   
    public static void GoogleLogin(Action<string> loginEvent)
    {	
        // Stored before the Java call so an immediate callback finds it; a later GoogleLogin
        // replaces it.
        GoogleLoginEvent = loginEvent;
        var androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        androidJavaObject.Call("onGoogleSignIn");
    }

    public static void GoogleLogout()
    {
        var androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        androidJavaObject.Call("onGoogleSignOut");
    }

    //Android调用  
    public static void FireGoogleLoginBack(string googleId)
    {
        // A callback arriving before any GoogleLogin has run is ignored.
        if (GoogleLoginEvent != null)
        {
            GoogleLoginEvent(googleId);
        }
    }

	public static void GooglePlayVerifyResult(bool isOK){
		var androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		androidJavaObject.Call("OnPurchaseVerifyFinished",isOK);
	}

	public static void GooglePlayConfirm(bool isOK){
		var androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		androidJavaObject.Call("JustDoConsume",isOK);
	}

	public static void GooglePlayBuy(string productId){
		var androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		androidJavaObject.Call("buyProduct",productId);
	}
}
