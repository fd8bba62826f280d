/*
 * Gates the game on Android expansion (OBB) files. Awake jumps straight to BootScene when the main
 * OBB is found. Otherwise OnGUI draws a centered prompt to download the file or, once it is
 * present, to continue. Off Android, or without external storage, it only shows a message with a
 * Quit button.
 */
using UnityEngine;

public class FirstScene : MonoBehaviour
{
    // Unity Methods
    private void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (GooglePlayDownloader.RunningOnAndroid())
        {
            string expPath = GooglePlayDownloader.GetExpansionFilePath();
            var mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            var patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
            // With the main file present no UI is needed; the patch path is not required to
            // continue.
            if (mainPath != null)
            {
                Application.LoadLevel("BootScene");
                Destroy(gameObject);
            }
        }
    }

    // Use this for initialization
    private void Start () { }

    private void OnGUI()
    {
        DrawContent();
    }

    private void DrawContent()
    {
        GUIStyle labelStyle = GUI.skin.GetStyle("Label");
        // GetStyle returns the skin's own style object, so the centering applies to every label
        // drawn with this skin.
        labelStyle.alignment = TextAnchor.MiddleCenter;

        if (!GooglePlayDownloader.RunningOnAndroid())
        {
            GUI.Label(GetCenterRect(400, 50, -50), "Use GooglePlayDownloader only on Android device!", labelStyle);
            GUI.Button(GetCenterRect(150, 80, 20), "Quit");
            return;
        }

        string expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expPath == null)
        {
            GUI.Label(GetCenterRect(400, 50, -50), "External storage is not available!", labelStyle);
            if (GUI.Button(GetCenterRect(150, 80, 20), "Quit"))
            {
                Application.Quit();
            }
        }
        else
        {
            var mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            var patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
            // The paths are read again on every OnGUI call, so the label changes to Continue as
            // soon as the main file appears.
            if (mainPath == null)
            {
                GUI.Label(GetCenterRect(400, 50, -50), "Download Data File", labelStyle);
                if (GUI.Button(GetCenterRect(150, 80, 20), "Download"))
                {
                    GooglePlayDownloader.FetchOBB();
                }
            }
            else
            {
                GUI.Label(GetCenterRect(400, 50, -50), "Data File's Ready", labelStyle);
                if (GUI.Button(GetCenterRect(150, 80, 20), "Continue"))
                {
                    Application.LoadLevel("BootScene");
                    Destroy(gameObject);
                }
            }
        }
    }

    //实现屏幕居中的Rect的工具
    private static Rect GetCenterRect(float width, float height, float offset)
    {
        // Centers a box on screen and shifts it down by offset. For example, on a 1280x720 screen
        // the 400x50 label with offset -50 lands at x 440 and y 285.
        return new Rect(
                (Screen.width - width) / 2,
                (Screen.height - height) / 2 + offset,
                width,
                height);
    }

    // Update is called once per frame
    private void Update () { }
}
