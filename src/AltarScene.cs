/*
 * Sets up a summoning scene on load: Awake hides the HUD, clears widgets and fly resources, and
 * switches off the current main camera. It then starts a coroutine that, over several frames,
 * spawns the scene objects under this object and opens the TravellerBar screen with the scene
 * root. EnableParticle drives the effect and animator on those spawned objects, and LotteryFinish
 * stops them and notifies the bar controller. OnDestroy reverses the Awake changes unless test is
 * set.
 */
using UnityEngine;
using System.Collections;

public class AltarScene : MonoBehaviour
{
	public static AltarScene Instance;
    public GameObject  _sceneRoot;
    public AltarSceneObjects _sceneObjectsPrefab;
    public AltarSceneObjects sceneObjects { get; private set; }
    /// <summary>
    /// Camera that was main on entry, kept so OnDestroy can turn it back on.
    /// </summary>
    private Camera _preMainCamera;
    public bool test = true;
	void Awake()
	{
		Instance = this;
		UIManager.HUDRoot.SetActive(false);
		UIManager.RemoveAllWidgets();
		_preMainCamera = Camera.main;
		_preMainCamera.gameObject.SetActive(false);
		ResFlyManager.ClearFlyRes();
		StartCoroutine(SceneCoroutine());
	}

    private IEnumerator SceneCoroutine()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // sceneObjects stays null until this point, two frames after Awake, so EnableParticle and
        // LotteryFinish must not run before then.
        GameObject go = Instantiate(this._sceneObjectsPrefab.gameObject) as GameObject;
        go.transform.parent = this.transform;
        this.sceneObjects = go.GetComponent<AltarSceneObjects>();
        yield return new WaitForEndOfFrame();
        UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/TravellerBar");
        TravellerBarController.Instance.SceneRoot = _sceneRoot;
        yield return new WaitForEndOfFrame();
    }

    void Start()
    {
    }

	public void LotteryFinish()
	{
		EnableParticle(false);
		TravellerBarController.Instance.OnFinishSummon();
	}

	public void ResetPosition()
	{
	}

	public void EnableParticle(bool show,System.Action action = null)
	{
        if ((TravellerBarController.Instance != null))
        {
            // The back button is disabled on both show and hide calls.
            TravellerBarController.Instance.backBtn.enabled = false;
        }
        this.sceneObjects._animator.enabled = show;

        if (show)
        {
            // Deactivating and then reactivating restarts the particle systems from scratch.
            this.sceneObjects._particle.SetActive(false);
            this.sceneObjects._particle.SetActive(true);
            int height = UIManager.uiRoot.activeHeight;
            Vector3 pos = this.sceneObjects.particleEyes.localPosition;
            string deviceName = SystemInfo.deviceModel;
            // Eye height depends on the device: a model name containing iPad in any of these three
            // casings gets 47. Otherwise a UI root active height of 1100 or more gets 23, and
            // anything lower gets 35.39943.
            if (!string.IsNullOrEmpty(deviceName) && (deviceName.Contains("iPad") || deviceName.Contains("Ipad") || deviceName.Contains("ipad")))
            {
                pos.y = 47f;
            }
            else
            {
                if (height >= 1100)
                {
                    pos.y = 23f;
                }
                else
                {
                    pos.y = 35.39943f;
                }
            }
            this.sceneObjects.particleEyes.localPosition = pos;
        }

        if (show)
        {
            // A normalized time of 0 restarts the state from its start, even if it is already
            // playing.
            this.sceneObjects._animator.Play("texiao", -1, 0f);
            if (action != null)
            {
                if (BootScript.Instance != null)
                {
                    // The callback is delayed by the clip length, so it fires when the animation
                    // ends; without BootScript it runs at once.
                    BootScript.Instance.DelayAction(action, this.sceneObjects._animationClipLen, false);
                }
                else
                {
                    action();
                }
            }
        }
        else
        {
            // Hiding restores xiaoyuanpan to the rotation of xiaoyuanpanOrignal.
            this.sceneObjects.xiaoyuanpan.localRotation = this.sceneObjects.xiaoyuanpanOrignal.localRotation;
        }
    }

	public void CancelLottery()
	{
	}

	void OnDestroy()
	{
        // test defaults to true, and then the HUD, camp portal UI and saved camera are all left as
        // they are.
        if (test) return;
        if (UIManager.HUDRoot)
        {
            UIManager.HUDRoot.SetActive(true);
        }
        UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/UICampPortal");
        _preMainCamera.gameObject.SetActive(true);
	}
}
