/*
 * Asks a remote gate endpoint whether this client may enter the game and publishes the answer.
 * CheckForPassing starts a coroutine that checks connectivity, requests the configured URL with
 * the local version and last locale, and hands the reply to ParseDoorgodMsg, which fills the
 * public update, open, message and CDN properties and caches the CDN base in PlayerPrefs.
 * CheckSetting then shows an update dialog if one is needed, and CheckGameOpenSetting either
 * raises onDataReady or shows the closure message. Failures are reported through onError instead.
 * DoorgodLocal provides the same two URLs without any request, reading the CDN base cached under
 * "cdnurl".
 */
using UnityEngine;
using System;
using System.Linq;
using Assets.Core.Helper;

using System.Collections;
using Assets.Core;
using Assets.Core.DataManager;

public class Doorgod : MonoBehaviour, IDoorgod
{
    /// <summary>
    /// Reasons passed to onError: still no connectivity after a second check, a reply that
    /// ParseDoorgodMsg could not read, or a request that returned an error.
    /// </summary>
    public enum Error
    {
        NetworkNotReachable,
        DataParseError,
        NetworkError
    }

    public static Doorgod Instance { get; private set; }
    public bool updateAvailable { get; private set; }
    public bool forceUpdate { get; private set; }
    public string updateUrl { get; private set; }
    public bool gameOpen { get; private set; }
    public string message { get; private set; }
    public string cdnUrl { get; private set; }

    /// <summary>
    /// Appends the file name directly because ParseDoorgodMsg makes cdnUrl end with a slash. Before
    /// a successful parse cdnUrl is null, and the concatenation then yields only the file name.
    /// </summary>
    public string serverBundleVerUrl
    {
        get
        {
            return cdnUrl + "serverBundleVer.json";
        }
    }

    /// <summary>
    /// Raised at most once per check, and in place of the dialog flow.
    /// </summary>
    public System.Action<Doorgod.Error> onError;
    public System.Action onDataReady;

    void Awake()
    {
        // Only the first Doorgod to wake claims Instance; later copies still run but cannot be
        // reached through it.
        if (!Instance)
        {
            Instance = this;
        }
    }

    void OnDestroy()
    {
        // The guard keeps the destruction of a non-singleton copy from clearing the live instance.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// The check runs as a coroutine, so the object must be active. Each call starts an independent
    /// request.
    /// </summary>
    public void CheckForPassing()
    {
        StartCoroutine(RequestDataCoroutine());
    }

    IEnumerator RequestDataCoroutine()
    {
        // A single NotReachable reading gets one second of grace and is checked again, so a brief
        // drop does not fail the check at once.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return new WaitForSeconds(1.0f);
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                FireErrorEvent(Error.NetworkNotReachable);
                yield break;
            }
        }

        LocalGameCfg localGameCfg = ResourceMgr.Instance.localGameCfg;
        // Falls back to the bundled config locale when no LastLocale has been stored.
        string lastLocale = PlayerPrefs.GetString("LastLocale", ResourceMgr.Instance.localGameCfg.locale);

        string url = Assets.Core.Helper.DRAVEVANHelper.MakeRandomURLAvoidCache(localGameCfg.DoorgodUrl)
                    + "&ver=" + localGameCfg.version
                    + "&locale=" + lastLocale;
        WWW www = new WWW(url);
        yield return www;
        // Only a completed request is examined. An error string selects NetworkError; otherwise a
        // parse failure selects DataParseError.
        if (www.isDone)
        {
            if (www.error == null)
            {
                if (ParseDoorgodMsg(www.text))
                {
                    CheckSetting();
                }
                else
                {
                    FireErrorEvent(Error.DataParseError);
                }
            }
            else
            {
                FireErrorEvent(Error.NetworkError);
            }
        }

        www.Dispose();
    }

    /// <summary>
    /// Any exception while reading the fields makes this return false. Properties assigned before
    /// the exception keep their new values.
    /// </summary>
    private bool ParseDoorgodMsg(string text)
    {
        JSONObject json = new JSONObject(text, -2, false, false);
        try
        {
            VersionDRAVEVAN loaclVer = ResourceMgr.Instance.localGameCfg.version;
            // Each pkgverlist entry is read as a pair: element 0 is a version string, and element
            // 1 is a number where 1 marks a forced update.
            var serverVers = from ver in json.GetField("pkgverlist").list
                             select new { ver = new VersionDRAVEVAN(ver[0].str), forceUpdate = ver[1].n == 1 };
            updateAvailable = false;
            forceUpdate = false;
            foreach (var server_ver in serverVers)
            {
                // Only entries that compare greater than the local version count. For example,
                // with local 1.2 and entries [1.3, 0] then [1.4, 1], the first sets
                // updateAvailable and the second sets forceUpdate, which stops the loop.
                if (server_ver.ver.CompareWithoutBuildVer(loaclVer) > 0)
                {
                    updateAvailable = true;
                    if (server_ver.forceUpdate)
                    {
                        forceUpdate = true;
                        break;
                    }
                }
            }

            updateUrl = json.GetField("updateurl").str;
            gameOpen = json.GetField("gameopen").n == 1;
            message = json.GetField("message").str;
            cdnUrl = json.GetField("cdnurl").str;
            // Normalised to a trailing slash so serverBundleVerUrl can append a file name, then
            // cached so DoorgodLocal can reuse it without a request.
            if(!cdnUrl.EndsWith("/"))
            {
                cdnUrl = cdnUrl + "/";
            }
            PlayerPrefs.SetString("cdnurl", cdnUrl);
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A forced update offers only a button that opens updateUrl and never continues. An optional
    /// update goes on to the open check only when the player declines.
    /// </summary>
    private void CheckSetting()
    {
        if (updateAvailable)
        {
            if (forceUpdate)
            {
                UIManager.ShowConfirmBox(Localization.Get("warning_game_version_old"), UIConfirmBox.ButtonType.YES, result =>
                {
                    Application.OpenURL(updateUrl);
                }, UIConfirmBox.ResultID.None, false, Localization.Get("btn_label_update"));
            }
            else
            {
                UIManager.ShowConfirmBox(Localization.Get("update_check"), UIConfirmBox.ButtonType.YESNO, result =>
                {
                    if (result == UIConfirmBox.ResultID.YES)
                    {
                        Application.OpenURL(updateUrl);
                    }
                    else
                    {
                        CheckGameOpenSetting();
                    }
                }, UIConfirmBox.ResultID.None, false, Localization.Get("btn_label_update"));
            }
        }
        else
        {
            CheckGameOpenSetting();
        }
    }

    private void CheckGameOpenSetting()
    {
        if (gameOpen)
        {
            if (onDataReady != null)
            {
                onDataReady();
            }
        }
        else
        {
            // When the game is closed, the server message is shown and confirming it triggers a
            // relogin, so onDataReady is not raised on this path.
            UIManager.ShowConfirmBox(message, UIConfirmBox.ButtonType.YES, result =>
            {
                AccountManager.GameReLogin();
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_reconnect"));
        }
    }

    private void FireErrorEvent(Error error)
    {
        if (onError != null)
        {
            onError(error);
        }
    }

}

/// <summary>
/// Reads the CDN base cached by Doorgod.ParseDoorgodMsg, so it holds no cached value until a reply
/// has been parsed on this device.
/// </summary>
public class DoorgodLocal : IDoorgod
{
    public string cdnUrl
    {
        get
        {
            return PlayerPrefs.GetString("cdnurl");
        }
    }

    public string serverBundleVerUrl
    {
        get
        {
            // Points to a file under the persistent data path rather than the CDN, and uses a
            // different file name from Doorgod's.
            return Application.persistentDataPath + "/serverBundlePath.json";
        }
    }
}
