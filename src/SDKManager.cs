/*
 * Handles store-build callbacks: Google sign-in, Google Play purchase steps and Facebook
 * activation. A purchase needs SetSignature and SetProductID before VerifySignData, which sends
 * the stored product id and signature with the signed data. Facebook's ActivateApp runs after init
 * and again on each resume after the first.
 */
using System;
using Facebook.MiniJSON;
using UnityEngine;
using UnityEngine;

public class SDKManager : MonoBehaviour
{
	private string _signature;
	private string _pID;
	private string _orderID;
	private bool _firstPause = true;

    void SetSignature(string sig)
	{
		_signature = sig;
	}
	
	public void GoogleSignInSuc(string str)
	{
		GoogleAccountManager.FireGoogleLoginBack(str);
	}
    /// <summary>
    /// 购买成功
    /// </summary>
    /// <param name="productId"></param>
    public void SetProductID(string productId)
    {
    	GameLayer.PaySystem.HideLockScreenRequest();
    	_pID = productId;
    }

    void VerifySignData(string signData)
    {
    	GameLayer.PaySystem.SendGooglePlayOrder(_pID, signData, _signature);
    }
    void ConsumeProduct(string dummy)
    {
    	GameLayer.PaySystem.SendGooglePlayConsume();
    }

    void Start ()
	{
		FB.Init(new Facebook.InitDelegate(FB.ActivateApp));
	}
	
	/// <summary>
	/// The first resume is skipped because Start's FB.Init callback already activates the app.
	/// Later resumes reactivate it.
	/// </summary>
	private void OnApplicationPause(bool pause)
    {
		// need always ActivateApp
		if (!pause && _firstPause)
		{
			_firstPause = false;
			return;
		}
		if (!pause)
		{
			SDKManager.FBEvent(() => FB.ActivateApp());
		}
    }
	
	/// <summary>
	/// Runs the action only after FB has initialized; before that it is dropped, not queued.
	/// </summary>
	public static void FBEvent(System.Action action)
	{
		if(FB.IsInitialized)
		{
			action();
		}
	}
}
