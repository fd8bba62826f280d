/*
 * Runs the mercenary display scene. Awake registers the static Instance, hides the HUD and the
 * current main camera, clears the widgets and opens the portal UI one frame later; OnDestroy
 * restores the HUD and camera and clears Instance. ShowMercenary loads a mercenary's appearance
 * asynchronously under mercernaryRoot, either darkened when locked or playing an animation that
 * each click replays. AnimAppearing runs the black-to-colour transition. NotOwnerMerData holds
 * base config, a medal count and a full flag.
 */
using UnityEngine;
using Assets.GameLogic.Data;

public class NotOwnerMerData
{
    public MercenaryBaseData merInfo;
    
    public int medalNum;

    public bool isFull;
}

public class MercenaryHall : MonoBehaviour
{
	public enum BackScene
	{
		CAMP,
		MAP
	}

	public GameObject mercernaryRoot;

	public Camera mercenaryCamera;

	public static BackScene scene;

    public GameObject sceneRoot;
	
	public static MercenaryHall Instance = null;

    public bool inUiMercenaryInfo
    {
        get;
        set;
    }
	Camera _preMainCamera = null;
	void Awake ()
	{
		Instance = this;
		ResFlyManager.ClearFlyRes();
		if (UIManager.HUDRoot)
		{
			UIManager.HUDRoot.SetActive(false);
		}
		
		// The camera that was active before this scene is kept so OnDestroy can re-enable it.
		_preMainCamera = Camera.main;
		_preMainCamera.gameObject.SetActive (false);
		//Clear detail UI
		UIManager.RemoveAllWidgets();
		// The portal UI is opened one frame later, after RemoveAllWidgets has run.
		BootScript.Instance.DelayActionForFrames(()=>
		{
          	UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/UIMercenaryPortal");
        }, 1);
	}
	void OnDestroy ()
	{
		if (UIManager.HUDRoot)
		{
			UIManager.HUDRoot.SetActive(true);
		}
		
		if (_preMainCamera)
		{
			_preMainCamera.gameObject.SetActive(true);
		}

		Instance = null;
	}

    public void Quit()
    {
        DestroyImmediate(sceneRoot);
    }
	public void AnimAppearing(System.Action onFinished)
	{
		mercernaryRoot.GetComponentInChildren<Character>()._animator.enabled = true;
		// onFinished is added to the animation's event on each call, so handlers from earlier
		// calls stay subscribed.
		var parent = mercernaryRoot.transform.parent;
		//collect from animation
		parent.GetComponent<TarvenAnimation>().onColorfulFinished += onFinished;
		//turn on animation
		parent.GetComponent<Animator>().SetTrigger("BlackToColorful");
	}
	
	public void ShowMercenary(MercenaryBaseData data, bool locked = false)
	{
		//Clear current mercenary
		ClearAppearence();
		// Nothing is loaded for null data or an empty appearance path, which leaves the root
		// cleared.
		if (data != null && !string.IsNullOrEmpty(data.appearance))
		{
			//Load appearance from path
            ResourceMgr.LoadAsync<GameObject>(data.appearance, (asset) =>
			{
			    BootScript.Instance.DelayActionForFrames(()=>
			    {
                    // The loaded model is dropped if the info UI has been left in the meantime.
                    // The root is cleared again so that this load replaces any model an earlier
                    // load placed.
                    if (!inUiMercenaryInfo)
                        return;
                    ClearAppearence();
                    //Instantiate Appearance
                    GameObject go = Instantiate(asset) as GameObject;
                    //Parent Dress
                    go.transform.parent = mercernaryRoot.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localRotation = Quaternion.identity;
                    //Add mouse spin script
                    go.AddMissingComponent<SpinWithMouse>();
                    // The box collider gives the model a hit area for mouse spinning and for the
                    // click handler.
                    var collider = go.AddMissingComponent<BoxCollider>();
                    collider.center = new Vector3(0,1,0);
                    collider.size = new Vector3(2,2,0.5f);
			    	//Play attack automatically
			    	string anim = data.anim;
			    	//Set to default a
			    	if (string.IsNullOrEmpty(anim))
			    		anim = "Skill1";
			    	Character ch = go.GetComponent<Character>();
			    	ch.wontMove = true;
			    	Animator mercenaryAnim = mercernaryRoot.transform.parent.GetComponent<Animator>();
			    	//if locked play dark anim
			    	if (locked)
			    	{
			    		// Locked mercenaries are shown darkened, with no animation and no click
			    		// handler.
			    		ch._animator.StopPlayback();
                        mercenaryAnim.SetTrigger("GoIntoBlack");
                        mercenaryAnim.GetComponent<TarvenAnimation>().MakeBlack();
			    	}
			    	else
			    	{
                        mercenaryAnim.Play("ShakingLight");
			    		ch._animator.SetTrigger(anim);
			    		// Unlocked ones replay their animation on each click, using Skill1 when
			    		// the config gives none.
			    		UIEventListener.Get(go).onClick = (g) =>
			    		{
			    			Character gh = g.GetComponent<Character>();
			    			gh._animator.SetTrigger(anim);
			    		};
			    	}
                    //Set Layer
                    NGUITools.SetLayer(go, mercernaryRoot.layer);
                }, 1);
			});
		}
	}
	
	public void ClearAppearence()
	{
		//Detach equipments
		Assets.Core.Helper.DRAVEVANHelper.ClearAllChildren(mercernaryRoot.transform, false);
	}
}
