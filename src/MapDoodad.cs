using UnityEngine;
using System.Collections;
using System;
using Assets.GameLogic.Data;
using Attr = Assets.Core.Helper.DRAVEVANHelper;

/// <summary>
/// Shows one animated character doodad over a level point. ShowDoodadOnLevelPoint looks up the
/// level's doodad data, creates the singleton once, and makes it follow the level point. Reset
/// builds the character and click tip. AnimIn plays the second sprite animation backwards with the
/// tween, then starts the first animation as idle. AnimOut plays the second animation forwards,
/// reverses the tween, and hides the object. Reset must run before the animation calls, and the
/// character needs at least two sprite animations.
/// </summary>
public class MapDoodad : MonoBehaviour
{
    /// <summary>
    /// Inst is set only by ShowDoodadOnLevelPoint; this class has no Awake registration.
    /// </summary>
    public static MapDoodad Inst { get; private set; }

    public float spriteAnimationScale = 1;

    public float oldrabbiDuration = 0.5f;

	public GameObject root;

	public GameObject oldRabbiPrefab;

	public GameObject femaleRabbiPrefab;

    public GameObject fighterPrefab;

    public float yOffset { get { return _yOffset; } }
    public float xOffset { get { return _xOffset; } }
    public Assets.GameLogic.Data.MapDoodadData data
    {
        get;
        private set;
    }

    private float _yOffset;
    private float _xOffset;
    private UIPlayTween tweener;

    private UI2DSpriteAnimation[] spriteAnimations;
    private int animationType;

    GameObject go;

    void Awake()
    {
        tweener = gameObject.GetComponentInChildren<UIPlayTween>();
    }

    public void Reset(Assets.GameLogic.Data.MapDoodadData data)
    {
        this.data = data;

		// The old character is deactivated before Destroy, so it vanishes at once even though
		// Unity destroys it at frame end.
		if(go != null)
		{
			go.SetActive(false);
			Destroy(go);
			go = null;
		}
		// icon 0 builds the fighter with offsets y 5, x 2. icon 1 builds the female with y 20, x
		// 3. Any other value builds the old one with y 12, x 3.
		if (data.icon == 0)
		{
            go = NGUITools.AddChild(root, fighterPrefab);
            _yOffset = 1f * 5;
            _xOffset = 1f * 2;
        }
        else if (data.icon == 1)
		{
			go = NGUITools.AddChild(root, femaleRabbiPrefab);
			_yOffset = 4f * 5;
			_xOffset = 1f * 3;
		}
        else
		{
			go = NGUITools.AddChild(root, oldRabbiPrefab);
			_yOffset = 2.4f*5;
			_xOffset = 1.5f*2;
		}
		go.transform.localScale = Vector3.one * spriteAnimationScale;
		// Only animationType 2 gets the paused idle loop in AnimIn, even though higher icons also
		// use the old prefab.
		animationType = data.icon;

		spriteAnimations = go.GetComponents<UI2DSpriteAnimation>();
        // All animations start disabled, so nothing plays until AnimIn.
        foreach (UI2DSpriteAnimation a in spriteAnimations)
        {
            a.enabled = false;
        }

		// off set
		Vector3 offset = new Vector3(data.offsetX, data.offsetY, 0);
		root.transform.localPosition = offset;
		
        // fullfill click event
	    UIEventListener.Get(root).onClick = g =>
	    {
	        MapDoodadUI.ShowTip(this);
	    };
        // make sure to stop all coroutines
	    StopAllCoroutines();
    }

    public void AnimIn(Action callBack = null)
    {
        if (callBack != null)
        {
            // A negative frame rate plays the animation backwards for the entrance; AnimOut makes
            // it positive again.
            spriteAnimations[1].framesPerSecond = -Mathf.Abs(spriteAnimations[1].framesPerSecond);
            spriteAnimations[1].Play();
            tweener.Play(true);
        }
        else
        {
            // 无动画直接显示
            UI2DSprite sprite = tweener.GetComponent<UI2DSprite>();
            Color tmp = sprite.color;
            tmp.a = 1;
            sprite.color = tmp;
        }

        // 同时播放地编精灵动画
        StartCoroutine(SpriteAnimationInOut(spriteAnimations[1], () =>
        {
            spriteAnimations[0].enabled = true;
            spriteAnimations[0].Play();
            if (animationType == 2)
            {
                StartCoroutine(OldRabbiAnimation(spriteAnimations[0]));
            }
            if (callBack != null)
            {
                callBack();
            }
        }));
    }

    /// <summary>
    /// Waits for the idle animation to end, pauses for oldrabbiDuration seconds, replays it, and
    /// starts a fresh copy for the next cycle. With 0.5, each play is followed by a half-second
    /// rest. Only StopAllCoroutines ends the loop.
    /// </summary>
    IEnumerator OldRabbiAnimation(UI2DSpriteAnimation animation)
    {
        while (animation.isPlaying)
        {
            yield return null;
        }
        animation.Pause();
        yield return new WaitForSeconds(oldrabbiDuration);
        animation.Play();
        StartCoroutine(OldRabbiAnimation(animation));
    }

    /// <summary>
    /// Polls once per frame and runs the action on the first frame the animation is not playing.
    /// </summary>
    IEnumerator SpriteAnimationInOut(UI2DSpriteAnimation animation, Action action)
    {
        while (animation.isPlaying)
        {
            yield return null;
        }
        action();
    }

    public void AnimOut(Action callBack = null)
    {
		// 无论如何都是把动画暂停掉
		spriteAnimations[0].enabled = false;
		StopAllCoroutines();
		// 反向播放，动画结束后执行
		spriteAnimations[1].framesPerSecond = Mathf.Abs(spriteAnimations[1].framesPerSecond);
		spriteAnimations[1].Play();
        tweener.Play(false);
        StartCoroutine(SpriteAnimationInOut(spriteAnimations[1], () =>
	    {
			// The whole doodad is hidden after the exit; ShowDoodadOnLevelPoint reactivates it.
			this.gameObject.SetActive (false);
	        if (callBack != null)
	        {
	            callBack();
	        }
	    }));
    }

    public static MapDoodad ShowDoodadOnLevelPoint(int levelID)
    {
        Assets.GameLogic.Data.MapLevelData data = GameLayer.MapSystem.GetLevelDataByID(levelID);
		LevelPoint levelpoint = MapRootController.Instance.mainlandController.GetLevelPointById(levelID);
        // Returns null when the level data, the level point, or the doodad data is missing.
        if (data == null || !levelpoint) return null;

		Assets.GameLogic.Data.MapDoodadData doodadData = GameLayer.MapSystem.GetDoodadData(data.doodad);
		if (doodadData == null) return null;

		// The prefab is chosen by the first call's doodad prefab name. Later calls reuse that
		// instance whatever prefab their data names.
		if (!Inst)
		{
			var tmp = ResourceMgr.Load<GameObject>("Prefabs/UI/Map/MapDoodad/" + doodadData.prefab);
			GameObject go = UnityEngine.Object.Instantiate(tmp) as GameObject;
			go.transform.parent = UIManager.Inst.hudRoot.transform;
			Inst = go.GetComponent<MapDoodad>();
		}
        Inst.gameObject.SetActive(true);

        // fullfill target
        UIFollowTarget followTarget = NGUITools.AddMissingComponent<UIFollowTarget>(Inst.gameObject);
        followTarget.target = levelpoint.transform;
        followTarget.ResetCamera();
        followTarget.Update();

        Inst.Reset(doodadData);
        
        // change layer
        Attr.SetLayerRecursively(Inst.gameObject, 5);

        return Inst;
    }
}
