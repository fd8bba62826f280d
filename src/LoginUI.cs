/*
 * Drives startup from launch to login: optional resource preloading, a Doorgod pass check, asset
 * bundle caching with a progress bar, then SDK login, with manual login buttons on the account
 * panel. In bundle mode Start preloads, applies the previous locale and asks Doorgod; on a pass,
 * CacheAssetBundles registers the ResourceMgr callbacks and starts caching, and OnBundlesReady
 * applies the saved locale and logs in. Without bundles the saved locale is applied at once, and
 * Doorgod is asked only when configured. Failures offer a retry confirm box whose NO answer quits
 * the application.
 */
using UnityEngine;
using Assets.Core.ResMgr;
using System;

public class LoginUI : MonoBehaviour {
    public UIInput _accountInput;
    public GameObject _loginPanel;
    public GameObject _progressBarGo;
    public UILabel _checkingUpdateLabel;
    public UILabel _loadingLabel;
    public UIProgressBar _loadingProgressBar;

    private ResBundle _loadingResBundle;
    private int _curBundleCnt;
    private int _totalBundleCnt;
    private bool _downloading;

    /// <summary>
    /// Hides all widgets first, so only the checking label or the progress view appears as later
    /// steps enable them.
    /// </summary>
    void Start() {
        DeactiveWidgets();

        if (ResourceMgr.Instance.localGameCfg.usingBundle) {
            // A preload failure quits immediately with no retry.
            ResourceMgr.Instance.Preload(delegate(bool result) {
                if (result) {
                    // Before bundles are ready the LastLocale value is used; LanguageSettingUI
                    // stores the old locale there before switching, so the previous language stays
                    // in effect until OnBundlesReady applies Locale.
                    SetLastLocale();
                    AskDoorgodForPassing();
                } else {
                    Application.Quit();
                }
            });
        }
        else {
            SetLocale();
            if (ResourceMgr.Instance.localGameCfg.askDoorgod) {
                AskDoorgodForPassing();
            }
            else {
                LoginIfAuto();
            }
        }
    }

    private void AskDoorgodForPassing() {
        _checkingUpdateLabel.enabled = true;
        _checkingUpdateLabel.text = Localization.Get("warning_game_check");

        // Handlers are assigned, not added, so each retry replaces them instead of stacking
        // duplicates.
        Doorgod.Instance.onError = OnDoorgodError;
        Doorgod.Instance.onDataReady = OnDoorgodPass;

        Doorgod.Instance.CheckForPassing();
    }

    private void OnDoorgodError(Doorgod.Error error) {
        string msgId = string.Empty;
        if (error == Doorgod.Error.NetworkNotReachable) {
            msgId = "warning_network_not_reachable";
        }
        else if (error == Doorgod.Error.DataParseError) {
            msgId = "warning_data_parse_error";
        }
        else if (error == Doorgod.Error.NetworkError) {
            msgId = "warning_network_error";
        }

        msgId = Localization.Get(msgId);
        UIManager.ShowConfirmBox(msgId, UIConfirmBox.ButtonType.YESNO, delegate(UIConfirmBox.ResultID result) {
            if (result == UIConfirmBox.ResultID.YES) {
                AskDoorgodForPassing();
            }
            else {
                Application.Quit();
            }
        }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_retry"), null);
    }

    private void OnDoorgodPass() {
        _checkingUpdateLabel.enabled = false;

        if (ResourceMgr.Instance.localGameCfg.usingBundle) {
            CacheAssetBundles();
            ShowLoginPanel(false);
        }
        else {
            LoginIfAuto();
        }
    }

    void CacheAssetBundles() {
        ResourceMgr mgr = ResourceMgr.Instance;
        // As with Doorgod, plain assignment lets RetryCaching call this again without doubling the
        // callbacks.
        mgr.onNetVerListInitError = OnNetVerListInitError;
        mgr.onBundleLoadError = OnBundleLoadError;
        mgr.onBundleTimeOut = OnBundleTimeout;
        mgr.onPreDownload = OnPreDownloadBundles;
        mgr.onProgress = OnResBundleProgress;
        mgr.onBundlesReady = OnBundlesReady;

        mgr.StartBundleCaching();
    }

    private void OnNetVerListInitError() {
        string msg = Localization.Get("warning_reslist_failed_fetch");
        RetryCaching(msg);
    }

    private void OnBundleLoadError(ResBundle bundle) {
        string msg = Localization.Get("warning_res_download_error");
        RetryCaching(msg);
    }

    private void OnBundleTimeout(ResBundle bundle) {
        string msg = Localization.Get("warning_download_timeout");
        RetryCaching(msg);
    }

    /// <summary>
    /// Only records state and sets the label; Update reads the stored bundle each frame to move the
    /// bar. Step is 1-based, so step 1 resets the bar.
    /// </summary>
    private void OnResBundleProgress(ResBundle bundle, int step, int total, bool downloading) {
        _loadingResBundle = bundle;
        _curBundleCnt = step;
        _totalBundleCnt = total;
        _downloading = downloading;
        if (step == 1) {
            _loadingProgressBar.value = 0f;
        }

        if (downloading) {
            _loadingLabel.text = Localization.Format("warning_downloading", step, total);
        }
        else {
            _loadingLabel.text = Localization.Get("warning_gamein");
        }
    }

    /// <summary>
    /// On a carrier data network this returns false and leaves the go-ahead to the confirm box: YES
    /// calls AllowDownloading, NO quits. Any other reachability returns true without asking.
    /// </summary>
    private bool OnPreDownloadBundles() {
        bool allowDownloading = true;
        string msg = null;
        if ( Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ) {
            allowDownloading = false;
            msg = Localization.Get("warning_no_wifi_download");
        }

        if (!allowDownloading) {
            UIManager.ShowConfirmBox(msg, UIConfirmBox.ButtonType.YESNO, delegate(UIConfirmBox.ResultID result) {
                if (result == UIConfirmBox.ResultID.YES) {
                    ResourceMgr.Instance.AllowDownloading();
                }
                else {
                    Application.Quit();
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_download"), null);
        }

        return allowDownloading;
    }

    /// <summary>
    /// Clearing the bundle stops Update from driving the bar.
    /// </summary>
    private void OnBundlesReady() {
        _loadingResBundle = null;

        _loadingLabel.text = string.Empty;
        SetLocale();

        LoginIfAuto();
    }

    /// <summary>
    /// Each startup path that does not quit ends here.
    /// </summary>
    private void LoginIfAuto() {
        GameLayer.Spawn();
        AccountManager.SDKLogin(this, null);
    }

    private void SetLastLocale() {
        string locale = PlayerPrefs.GetString("LastLocale");
        PlayerSetting.SetLocale (locale);
    }

    /// <summary>
    /// Applies the chosen locale and copies it to LastLocale, so the next bundle-mode launch starts
    /// in it.
    /// </summary>
    private void SetLocale() {
        string locale = PlayerPrefs.GetString ("Locale");
        PlayerSetting.SetLocale (locale);
        PlayerPrefs.SetString ("LastLocale", locale);
    }

    void RetryCaching(string msg) {
        UIManager.ShowConfirmBox(msg, UIConfirmBox.ButtonType.YESNO, delegate(UIConfirmBox.ResultID result) {
            if(result == UIConfirmBox.ResultID.YES) {
                CacheAssetBundles();
            }
            else {
                Application.Quit();
            }
        }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_retry"), null);
    }

    void Update() {
        if (_loadingResBundle != null) {
            // While downloading, the bar shows the current bundle's own progress; otherwise it
            // shows overall progress, so step 3 of 4 at 0.5 gives (0.5 + 3 - 1) / 4 = 0.625.
            if (_downloading) {
                _loadingProgressBar.value = _loadingResBundle.progress;
            } else {
                _loadingProgressBar.value = (_loadingResBundle.progress + _curBundleCnt - 1f) / _totalBundleCnt;
            }
        }
    }

    public void ShowLoginPanel(bool showLoginOrProgress) {
        if (showLoginOrProgress) {
            _loginPanel.SetActive(true);
            _progressBarGo.SetActive(false);
            // GetInt returns 0 when the key is missing, which shows the placeholder instead of an
            // id.
            int accountId = PlayerPrefs.GetInt("accountId");
            if (accountId == 0) {
                _accountInput.label.text = "input accountId";
            }
            else {
                _accountInput.value = Convert.ToString(accountId);
            }
        }
        else {
            _loginPanel.SetActive(false);
            _progressBarGo.SetActive(true);
            _loadingLabel.enabled = true;
            _loadingLabel.text = string.Empty;
            _loadingProgressBar.value = 0f;
        }
    }

    void DeactiveWidgets() {
        _loginPanel.SetActive(false);
        _progressBarGo.SetActive(false);
        _loadingLabel.enabled = false;
        _checkingUpdateLabel.enabled = false;
    }

    /// <summary>
    /// Only text that parses as an unsigned integer logs in; the raw text goes to Login and the
    /// parsed value is saved for next time. The cast to int wraps values above int.MaxValue, so
    /// 3000000000 is stored as -1294967296.
    /// </summary>
    public void OnSubmit() {
        uint accountId = 0;
        if (uint.TryParse(_accountInput.value, out accountId)) {
            LoginManager.Login(0, _accountInput.value, false);
            PlayerPrefs.SetInt("accountId", (int)accountId);
        }
    }

    /// <summary>
    /// Same as OnSubmit, except the third Login argument is true.
    /// </summary>
    public void OnTopLevelLogin() {
        uint accountId = 0;
        if (uint.TryParse(_accountInput.value, out accountId)) {
            LoginManager.Login(0, _accountInput.value, true);
            PlayerPrefs.SetInt("accountId", (int)accountId);
        }
    }

    public void OnPadLogin() {
        LoginManager.Login(0, null, false);
    }

    public void FBLogin() {
        // Success logs in with type 2 and passes the message string; failure offers a retry that
        // calls FBLogin again, or quits.
        FacebookAccountManager.FBLogin((suc, msg, accountName) => {
            if (suc) {
                LoginManager.Login(2, msg, false);
            }
            else {
                UIManager.ShowConfirmBox(Localization.Get("warning_facebook_login_error"), UIConfirmBox.ButtonType.YESNO, (boxResult) => {
                    if (boxResult == UIConfirmBox.ResultID.YES) {
                        FBLogin();
                    }
                    else {
                        Application.Quit();
                    }
                }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_relogin"), null);
            }
        });
    }
}
