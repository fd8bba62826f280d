/*
 * Loading screen bound to one asynchronous scene load. Reset picks a background texture from the
 * scene being loaded, shows a random non-blank localized tip, holds scene activation and resets
 * the bar. Update then feeds load progress to a smoothed bar and releases activation once the
 * displayed bar reaches 0.4. When the load is done and the bar reads 1, it hides itself and
 * notifies SceneLoading.
 */
using UnityEngine;

public class LoadingController : MonoBehaviour
{
    private AsyncOperation _currentLoading;

    public Texture _loadingEnter;

    public Texture _loadingCamp;

    public Texture _loadingMap;

    public UITexture _loadingBG;
    public UISmoothProgressBar _progressBar;
    public UILabel _mentionLabel;

    public bool Enable
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            gameObject.SetActive(value);
        }
    }

    //重置数据
    public void Reset(AsyncOperation loadProcess)
    {
        // A null operation leaves the screen and its previous state untouched.
        if (loadProcess == null)
        {
            return;
        }
        _currentLoading = loadProcess;
        // Login loading takes priority over the scene name; other scene names keep the previous
        // texture.
        if (SceneLoading.inst.loginLoading)
        {
            _loadingBG.mainTexture = _loadingEnter;
        }
        else if (SceneLoading.inst.loadingName == "MapScene")
        {
            _loadingBG.mainTexture = _loadingMap;
        }
        else if (SceneLoading.inst.loadingName == "CampScene")
        {
            _loadingBG.mainTexture = _loadingCamp;
        }

        var loadingMentionData = GameLayer.RoleSystem.GetLoadingMentionByLevel();
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();

        // Blank tip keys are skipped. If all are blank, the tip label is left empty.
        foreach (var s in loadingMentionData.loadingTxt)
        {
            if (s.Trim() != string.Empty)
            {
                list.Add(s);
            }
        }

        if (list.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, list.Count);
            _mentionLabel.text = Localization.Get(list[index]);
        }
        else
        {
            _mentionLabel.text = string.Empty;
        }

        Enable = true;
        //强制直接暂停
        _currentLoading.allowSceneActivation = false;

        _progressBar.Reset(0.0f);

        Update();
    }

    private void Update()
    {
        _progressBar.value = _currentLoading.progress;

        // Activation waits until the bar shows at least 0.4, so the screen shows some progress
        // before the scene switches.
        if (_progressBar.realtimeValue >= 0.4f && !_currentLoading.allowSceneActivation)
        {
            _currentLoading.allowSceneActivation = true;
        }

        if (_currentLoading.isDone && Mathf.Approximately(_progressBar.realtimeValue, 1f))
        {
            Enable = false;
            SceneLoading.inst.OnLoadingFinished();
        }
    }
}
