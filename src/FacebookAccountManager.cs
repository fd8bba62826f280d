/*
 * Wraps the Facebook SDK sign-in. FBLogin stores one static callback, shows the network-waiting UI
 * and logs in with the email permission if no session exists, then queries the Graph API for the
 * user's name and email. On success the callback gets true, the user id and an account name. On
 * failure it gets false, the error text and an empty name. The waiting UI is hidden before each of
 * these results is reported, and a second FBLogin replaces the stored callback.
 */
using System;
using System.Collections.Generic;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using CProto;
using Assets.Core.Network;

public class FacebookAccountManager
{
    public delegate void FacebookLoginResultDelegate(bool loginSuc, string msg, string accountName);

    static FacebookLoginResultDelegate _onFacebookLoginResult;

    static void FBLogInOver(FBResult result)
    {
        // Success needs both no error and a non-empty user id; otherwise the error text, which may
        // be null, is passed as msg.
        if (result.Error == null && !string.IsNullOrEmpty(FB.UserId))
        {
            FBInitName((accountName) => {
                _onFacebookLoginResult(true, FB.UserId, accountName);
            });
        }
        else
        {
            UIManager.ShowNetWaitingUI(false);
            _onFacebookLoginResult(false, result.Error, string.Empty);
        }
    }
    static void FBInitOver()
    {
        if (!FB.IsLoggedIn)
        {
            // Asks for the email permission; the outcome continues in FBLogInOver.
            FB.Login("email", FBLogInOver);
        }
        else
        {

            FBInitName((accountName) =>
            {
                _onFacebookLoginResult(true, FB.UserId, accountName);
            });

        }
    }

    public static void FBLogin(FacebookLoginResultDelegate callback)
    {
        _onFacebookLoginResult = callback;
        UIManager.ShowNetWaitingUI(true);
        FBInitOver();
    }

    static void FBInitName(System.Action<string> action)
    {
		// Requests the name and email fields for the current user; the handler runs when the
		// response arrives.
		FB.API(FB.UserId + "?fields=name,email", Facebook.HttpMethod.GET, delegate(FBResult result) 
		{
			string jsonData = result.Text;
			Dictionary<string, object> obiects1 = Facebook.MiniJSON.Json.Deserialize(jsonData) as Dictionary<string, object>;  //获取数据
			// Text that does not parse to a dictionary reports failure through the stored login
			// callback rather than through action.
			if (obiects1 == null) {
				UIManager.ShowNetWaitingUI(false);
				_onFacebookLoginResult(false, result.Error, string.Empty);
				return;
			}
			string accountName;
			object emailObj;
			// The account name prefers the email, falls back to the name, and is empty if neither
			// field is present.
			if (obiects1.TryGetValue("email", out emailObj)) {
				accountName = emailObj.ToString();
			} else {
				object nameObj;
				if (obiects1.TryGetValue("name", out nameObj)) {
					accountName = nameObj.ToString();
				} else {
					accountName = string.Empty;
				}
			}
			UIManager.ShowNetWaitingUI(false);
			action(accountName);
		}, null);
    }
}
