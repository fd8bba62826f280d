/*
 * Passes game telemetry to the TalkingDataGA and TDGA* classes, picking a branch on each call from
 * store flags that the private properties read from AccountManager at every access. The
 * googlePlay/appstore test comes first, so it takes precedence if an alvenix flag is also set. In
 * most methods the two non-empty branches make the same calls. They differ in OnStart's channel
 * string, OnChargeSuccess, OnPurchaseEvent, FirstActiveApp and ActiveApp. OnPurchase skips the
 * flag test entirely, and OnUse has no body.
 */
using Assets.Core;
using System.Collections.Generic;

/// <summary>
/// Sends analytics and publisher events to the SDKs matching the current store build. In every
/// method the alvenix_appstore branch does nothing.
/// </summary>
public class PlatformMonitorTool
{
    static Platform platform { get { return AccountManager.platform; } }
    static bool googlePlay { get { return AccountManager.googlePlay; } }
    static bool appstore { get { return AccountManager.appstore; } }
    static bool alvenix_google { get { return AccountManager.alvenix_google; } }
    static bool alvenix_appstore { get { return AccountManager.alvenix_appstore; } }
    public static string GetDeviceId()
    {
        // Stays empty when no flag is set or when only alvenix_appstore is set.
        string deviceId = string.Empty;
        if (googlePlay || appstore)
        {
            deviceId = TalkingDataGA.GetDeviceId();
        }
        else if (alvenix_google)
        {
            deviceId = TalkingDataGA.GetDeviceId();
        }
        else if (alvenix_appstore)
        {

        }
        return deviceId;
    }

    public static void OnStart(string appID)
    {
        if (googlePlay || appstore)
        {
            // GooglePlay whenever googlePlay is true, even if appstore is also true; APPStore
            // otherwise.
            var platforms = googlePlay ? "GooglePlay" : "APPStore";
            TalkingDataGA.OnStart(appID, platforms);
        }
        else if (alvenix_google)
        {
            TalkingDataGA.OnStart(appID, "AlvenixGooglePlay");
        }
        else if (alvenix_appstore)
        {

        }
    }

    public static void OnEnd()
    {
        if (googlePlay || appstore)
        {
            TalkingDataGA.OnEnd();
        }
        else if (alvenix_google)
        {
            TalkingDataGA.OnEnd();
        }
        else if (alvenix_appstore)
        {

        }
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        if (googlePlay || appstore)
        {
            TalkingDataGA.OnEvent(actionId, parameters);
        }
        else if (alvenix_google)
        {
            TalkingDataGA.OnEvent(actionId, parameters);
        }
        else if (alvenix_appstore)
        {

        }
    }

    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType,
        double virtualCurrencyAmount, string paymentType)
    {
        if (googlePlay || appstore)
        {
            // The order id, product id, real and virtual amounts, currency type and payment type
            // pass through unchanged.
            TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
        }
        else if (alvenix_google)
        {
            TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
        }
        else if (alvenix_appstore)
        {

        }
    }

    public static void OnChargeSuccess(string orderId)
    {
        if (googlePlay || appstore)
        {
            TDGAVirtualCurrency.OnChargeSuccess(orderId);
        }
        else if (alvenix_google)
        {
            // The Alvenix Google build notifies the publisher SDK before TalkingData.
            AlvenixSDK.OnChargeSuccess();
            TDGAVirtualCurrency.OnChargeSuccess(orderId);
        }
        else if (alvenix_appstore)
        {

        }
    }

    public static void OnReward(double virtualCurrencyAmount, string reason)
    {
        if (googlePlay || appstore)
        {
            TDGAVirtualCurrency.OnReward(virtualCurrencyAmount, reason);
        }
        else if (alvenix_google)
        {
            TDGAVirtualCurrency.OnReward(virtualCurrencyAmount, reason);
        }
        else if (alvenix_appstore)
        {

        }
    }

    public static void OnPurchaseEvent(float worth)
    {
        if (googlePlay || appstore)
        {
            SDKManager.FBEvent(
                () =>
                {
                    // The purchase is logged with the currency fixed as CNY and no extra
                    // parameters. It is wrapped in an action handed to SDKManager.FBEvent rather
                    // than called here.
                    FB.AppEvents.LogPurchase(worth, "CNY", null);
                }
                );
        }
        else if (alvenix_google)
        {
        }
        else if (alvenix_appstore)
        {

        }

    }

    public static void SetAccount(int level, string guid, int accountType = -1, string accountName = null)
    {
        // The account setup is built once so both active branches do the same thing. A level or
        // accountType of -1, or an empty accountName, leaves that field unset; level has no
        // default, so callers pass -1 to skip it.
        var action = new System.Action(
            () =>
            {
                TDGAAccount account = TDGAAccount.SetAccount(guid);
                if (level != -1)
                {
                    account.SetLevel(level);
                }
                if (accountType != -1)
                {
                    // The int is cast to the SDK's AccountType enum, so it must match one of that
                    // enum's numeric values.
                    account.SetAccountType((AccountType)accountType);
                }
                if (!string.IsNullOrEmpty(accountName))
                {
                    account.SetAccountName(accountName);
                }
            }
        );

        if (googlePlay || appstore)
        {
            action();
        }
        else if (alvenix_google)
        {
            action();
        }
        else if (alvenix_appstore)
        {

        }

    }

    public static void OnBegin(string missionId)
    {
        if (googlePlay || appstore)
        {
            // The mission calls in this and the next two methods pass the mission id, and for
            // OnFailed the cause, through unchanged in both active branches.
            TDGAMission.OnBegin(missionId);
        }
        else if (alvenix_google)
        {
            TDGAMission.OnBegin(missionId);
        }
        else if (alvenix_appstore)
        {

        }

    }

    public static void OnCompleted(string missionId)
    {
        if (googlePlay || appstore)
        {
            TDGAMission.OnCompleted(missionId);
        }
        else if (alvenix_google)
        {
            TDGAMission.OnCompleted(missionId);
        }
        else if (alvenix_appstore)
        {

        }

    }

    public static void OnFailed(string missionId, string failedCause)
    {
        if (googlePlay || appstore)
        {
            TDGAMission.OnFailed(missionId, failedCause);
        }
        else if (alvenix_google)
        {
            TDGAMission.OnFailed(missionId, failedCause);
        }
        else if (alvenix_appstore)
        {

        }

    }

    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        // No build check here: the call goes to TDGAItem in every build.
        TDGAItem.OnPurchase(item, itemNumber, priceInVirtualCurrency);
    }

    public static void OnUse(string item, int itemNumber)
    {
    }

    public static void FirstActiveApp()
    {
        if (googlePlay || appstore)
        {
        }
        else if (alvenix_google)
        {
            // Only the alvenix_google build reports first activation; the other branches do
            // nothing.
            AlvenixSDK.FirstActiveApp();
        }
        else if (alvenix_appstore)
        {

        }

    }

    public static void ActiveApp()
    {
        if (googlePlay || appstore)
        {
        }
        else if (alvenix_google)
        {
            // As with FirstActiveApp, only alvenix_google sends this.
            AlvenixSDK.ActiveApp();
        }
        else if (alvenix_appstore)
        {

        }
    }

}
