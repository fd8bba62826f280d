/*
 * Singleton that starts scene loads and tracks their state. With the loading UI, LoadScene starts
 * an async load in a coroutine and hands the operation to the loading screen, which calls
 * OnLoadingFinished when done. That clears the flags and runs the queued one-shot callbacks.
 * Without the UI the scene loads synchronously, and the loading flags and callbacks stay
 * untouched.
 */
using UnityEngine;
using System.Collections;

public class SceneLoading : MonoBehaviour
{
    private static SceneLoading _inst;
    
    public string previousLoading
    {
        get;
        private set;
    }
    
    public string loadingName
    {
        get;
        private set;
    }
    
    public static SceneLoading inst
    {
        get
        {
            return SceneLoading._inst;
        }
    }
    
    public AsyncOperation currentLoading
    {
        get;
        private set;
    }
    
    public bool isLoading
    {
        get;
        private set;
    }
    
    public bool loginLoading
    {
        get;
        set;
    }
    
    private void Awake()
    {
        // Only the first instance becomes inst; later ones leave it in place.
        if (SceneLoading._inst == null)
        {
            SceneLoading._inst = this;
        }
    }
    
    public void LoadScene(string sceneName, bool showLoadingUI = true)
    {
        AudioManager.Instance.MuteMusic(true);
        this.previousLoading = Application.loadedLevelName;
        if (showLoadingUI)
        {
            ResFlyManager.ClearFlyRes();
            this.isLoading = true;
            this.loadingName = sceneName;
            // StartCoroutine runs StartLoading up to its first yield, so currentLoading is already
            // set when it is passed to the loading UI.
            base.StartCoroutine(this.StartLoading(sceneName));
            UIManager.ShowLoadingUI(this.currentLoading);
        }
        else
        {
            Application.LoadLevel(sceneName);
        }
    }
    private System.Action _onLoadingFinished;

    public void AddOnLoadingFinished(System.Action action)
    {
        _onLoadingFinished += action;
    }

    private IEnumerator StartLoading(string sceneName)
    {
        this.currentLoading = Application.LoadLevelAsync(sceneName);
        yield return this.currentLoading;
    }
    
    public void OnLoadingFinished()
    {
        this.isLoading = false;
        this.loginLoading = false;
        if (_onLoadingFinished != null)
        {
            _onLoadingFinished();
            _onLoadingFinished = null;
        }
    }
}
