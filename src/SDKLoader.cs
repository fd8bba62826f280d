using UnityEngine;

public class SDKLoader : MonoBehaviour
{
    void Awake()
    {
        // Store builds get SDKManager and the alvenix_google build gets AlvenixSDK. Store flags
        // are checked first, and any other build gets no SDK.
        if ( AccountManager.googlePlay || AccountManager.appstore )
        {
            this.ATTASDKLoader();
        }
        else if ( AccountManager.alvenix_google )
        {
            this.AlvenixSDKLoader();
        }         
    }

    void AlvenixSDKLoader()
    {
        var sdk = NGUITools.AddMissingComponent<AlvenixSDK> ( gameObject );
        // Names the object after the attached type, for example "AlvenixSDK".
        gameObject.name = sdk.GetType ().Name;
    }

    void ATTASDKLoader()
    {
        var sdk = NGUITools.AddMissingComponent<SDKManager> ( gameObject );
        gameObject.name = sdk.GetType ().Name;
    }
}
