// Stand-in for the AppsFlyer Unity plug-in: every call does nothing.
public static class AppsFlyer
{
    public static void init(string devKey) { }
    public static void setIsDebug(bool isDebug) { }
    public static void setAppID(string appleAppId) { }
    public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod) { }
    public static string getAppsFlyerId() => "";
}
