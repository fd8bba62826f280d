// Stand-in for the Google Play OBB Downloader plug-in: not on Android, no expansion file.
public static class GooglePlayDownloader
{
    public static bool RunningOnAndroid() => false;
    public static string GetExpansionFilePath() => null;
    public static string GetMainOBBPath(string expansionFilePath) => null;
    public static string GetPatchOBBPath(string expansionFilePath) => null;
    public static void FetchOBB() { }
}
