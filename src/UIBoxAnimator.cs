/*
 * Plays open and close animations on a UI box and reports when they end. SetUIAnimator attaches or
 * reuses the component and stores the direction and type. InitAni then builds tween components for
 * the chosen type, registers OnComplete on one of them, and calls BeginAni to play each listed
 * tween forwards or backwards. SCALING grows and fades in the box itself, FENCING slides the Top
 * and Bottom children named by the box's UIBoxBase, and NONE finishes at once. OnComplete runs the
 * stored callback, removes the tweens after a backward run, and one frame later marks child panels
 * dirty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIBoxAnimator : MonoBehaviour
{
	public enum AniType
	{
		SCALING = 0,
		FENCING,
		NONE
	}

	/// <summary>
	/// Callback run when the tween carrying OnComplete finishes. InitAni overwrites it, so
	/// AddCallBack only extends the current run.
	/// </summary>
	private Action _completeEvent;
	
	private Transform _transform;
	private TweenPosition posTweener;
	private TweenRotation rotationTweener;
	private TweenScale scaleTweener;
	private TweenAlpha alphaTweener;
	
	/// <summary>
	/// Tweens that BeginAni plays and DestroyTweener removes; the list is cleared and rebuilt by
	/// every InitAni call.
	/// </summary>
	private List<UITweener> _tweenList = new List<UITweener>();

	private Vector3 topPosition;
	private Vector3 bottomPosition;

	private Camera camera;

	private AniType _type;
	private bool _forward = false;

	void Awake()
	{
		camera = NGUITools.FindCameraForLayer(gameObject.layer);
		// Screen-pixel points of the viewport's top-left (0,1) and bottom-left (0,0) corners,
		// taken from the camera that renders this layer.
		topPosition = camera.ViewportToScreenPoint(new Vector3(0f, 1f, 0f));
		bottomPosition = camera.ViewportToScreenPoint(new Vector3(0f, 0f, 0f));
	}

	[ContextMenu("Debug")]
	public void Debug()
	{
		SetUIAnimator(this.transform, true, AniType.SCALING);
	}

	/// <summary>
	/// Returns null for a null target. Otherwise an animator already on the target is reused, and
	/// its direction must be stored before InitAni, because InitAni ends by calling BeginAni with
	/// _forward.
	/// </summary>
	public static UIBoxAnimator SetUIAnimator(Transform target, bool forward, AniType type = AniType.SCALING, Action comEvent = null)
	{
		if(target != null)
		{
			UIBoxAnimator _animator = target.gameObject.AddMissingComponent<UIBoxAnimator>();
			_animator._type = type;
			_animator._forward = forward;
			_animator.InitAni(comEvent, type);
			return _animator;
		}
		else
		{
			return null;
		}
	}

	public void AddCallBack(Action addEvent)
	{
		if(_completeEvent != null)
		{
			_completeEvent += addEvent;
		}
		else
		{
			_completeEvent = addEvent;
		}
	}

	public void InitAni(Action comEvent, AniType type)
	{
		_completeEvent = comEvent;
		_tweenList.Clear();

		switch (type)
		{
		case AniType.SCALING:
			
			// Only the scale tween gets OnComplete. The alpha tween has the same delay and
			// duration, so both end together.
			scaleTweener = gameObject.AddMissingComponent<TweenScale>();
			scaleTweener.from = new Vector3(0.8f, 0.8f);
			scaleTweener.to = Vector3.one;
			scaleTweener.duration = 0.1f;
			scaleTweener.delay = 0.01f;
			scaleTweener.SetOnFinished(OnComplete);
			scaleTweener.ResetToBeginning();

			_tweenList.Add(scaleTweener);
			scaleTweener.method = UITweener.Method.EaseIn;

			TweenAlpha _tweenAlpha = gameObject.AddMissingComponent<TweenAlpha>();
			_tweenAlpha.from = 0f;
			_tweenAlpha.to = 1f;
			_tweenAlpha.duration = 0.1f;
			_tweenAlpha.delay = 0.01f;
			_tweenAlpha.ResetToBeginning();
			_tweenList.Add(_tweenAlpha);
			_tweenAlpha.method = UITweener.Method.EaseIn;

			break;

		case AniType.FENCING:

			UIBoxBase _boxBase = transform.GetComponent<UIBoxBase>();
			if(_boxBase.Top)
			{
				//上下遮罩启动动画
				posTweener = _boxBase.Top.gameObject.AddMissingComponent<TweenPosition>();
				posTweener.enabled = false;
				Bounds _bounds = NGUIMath.CalculateRelativeWidgetBounds(_boxBase.Top);
				Vector3 _topStartPos = new Vector3(0, _bounds.size.y, 0);
				
				Vector3 _topEndPos = Vector3.zero;
				if(_boxBase.fenceTopToCenter)
				{
					_topEndPos = new Vector3(0, -_bounds.center.y, 0);
				}
				
				// Top's 0.3 s tween carries OnComplete and outlasts Bottom's 0.2 s one, so
				// completion fires after both bars have moved. Example: bounds height 200 and
				// center y 100 start Top at y 200 and, with fenceTopToCenter, end it at y -100.
				SetPositionTween(_topStartPos, _topEndPos, OnComplete, 0.3f, posTweener);
				_boxBase.Top.transform.position = _topStartPos;
				posTweener.method = UITweener.Method.EaseInOut;
				_tweenList.Add(posTweener);
			}
			if(_boxBase.Bottom)
			{
				TweenPosition bottomposTweener = _boxBase.Bottom.gameObject.AddMissingComponent<TweenPosition>();
				bottomposTweener.enabled = false;
				Bounds _bounds2 = NGUIMath.CalculateRelativeWidgetBounds(_boxBase.Bottom);
				Vector3 _bottomStartPos = new Vector3(0, -_bounds2.size.y, 0);
				
				Vector3 _bottomEndPos = Vector3.zero;
				if(_boxBase.fenceBottomToCenter)
				{
					_bottomEndPos = new Vector3(0, -_bounds2.center.y, 0);
				}
				
				SetPositionTween(_bottomStartPos, _bottomEndPos, null, 0.2f, bottomposTweener);
				bottomposTweener.method = UITweener.Method.EaseInOut;
				_tweenList.Add(bottomposTweener);
			}

			break;

		case AniType.NONE:
			// The tween list was just cleared, so BeginAni only plays the sound here; the callback
			// has already run synchronously.
			OnComplete();
			break;

		default:
			break;
		}


		BeginAni(_forward);
	}

	public void BeginAni(bool isforward)
	{
		if(_type == AniType.FENCING)
		{
			AudioManager.Instance.PlayEffect(AudioGame.Instance.effectIronChain);
		}
		else
		{
			AudioManager.Instance.PlayEffect(AudioGame.Instance.effectPopupUI);
		}

		for(int i=0; i<_tweenList.Count; i++)
		{
			UITweener _tweener = _tweenList[i];
			// A forward run starts each tween at its from value and a backward run at its to
			// value, so Play(false) runs the open animation in reverse.
			_tweener.tweenFactor = isforward ? 0 : 1;

			//为了播放关闭动画时避免出现等待
			if(!isforward)
			{
				_tweener.delay = 0;
			}

			_tweener.Play(isforward);
		}
	}

	void OnEnable()
	{
		
	}

	void OnComplete()
	{
		if(_completeEvent != null)
		{
			_completeEvent();
			// After a close animation the tween components are destroyed, so the next open builds
			// fresh ones; forward runs keep them.
			if(!_forward)
				DestroyTweener();
		}

		// Deferred by one frame through BootScript. Every active UIPanel under this box is then
		// marked dirty.
		BootScript.Instance.DelayActionForFrames(() => 
		{
			var allPanels = this.GetComponentsInChildren<UIPanel>();

			foreach(UIPanel _panel in allPanels)
			{
				//重新设置UIPanel保证本层级在Widget之前
				_panel.SetDirty();
			}
			
		}, 1);
	}

	void DestroyTweener()
	{
		foreach(UITweener childTween in _tweenList)
		{
			// Tweened transforms, including Top and Bottom after fencing, are put back at local
			// zero before their tween is removed.
			childTween.transform.localPosition = Vector3.zero;
			Destroy(childTween);
		}
		_tweenList.Clear();
	}

	/// <summary>
	/// Leaves the tween's finished handler untouched when CallBack is null.
	/// </summary>
	private void SetPositionTween(Vector3 From, Vector3 to, EventDelegate.Callback CallBack,float duration, TweenPosition tarTween, float delay = 0.01f)
	{
		tarTween.from = From;
		tarTween.to = to;
		tarTween.duration = duration;
		tarTween.delay = delay;
		if(CallBack != null)
		{
			tarTween.SetOnFinished(CallBack);
		}
	}

	private void SetRotationTween(Vector3 From, EventDelegate.Callback CallBack,float duration, float delay = 0.01f)
	{
		rotationTweener.from = From;
		rotationTweener.to = Vector3.zero;
		rotationTweener.duration = duration;
		rotationTweener.delay = delay;
		if(CallBack != null)
		{
			rotationTweener.SetOnFinished(CallBack);
		}
	}

	private void InitAnimation(EventDelegate.Callback CallBack)
	{
		UIBoxBase _boxBase = GetComponent<UIBoxBase>();
		// Copies the timing, curve, style and time-scale settings from the template tween that
		// UIAnimationManager gives for this box's style, then rewinds scaleTweener.
		TweenScale _tar = UIAnimationManager.ObtainAnimationByStyle(_boxBase.style);
		scaleTweener.from = _tar.from;
		scaleTweener.to = _tar.to;
		scaleTweener.style = _tar.style;
		scaleTweener.animationCurve = _tar.animationCurve;
		scaleTweener.duration = _tar.duration;
		scaleTweener.ignoreTimeScale = _tar.ignoreTimeScale;
		scaleTweener.delay = 0.01f;
		scaleTweener.ResetToBeginning();

		if(CallBack != null)
		{
			scaleTweener.SetOnFinished(CallBack);
		}
	}

	private void SetAlphaTween(float From, EventDelegate.Callback CallBack,float duration, float delay = 0.01f)
	{
		// Fades this object from From to full opacity on its TweenAlpha.
		alphaTweener = this.gameObject.AddMissingComponent<TweenAlpha>();
		alphaTweener.from = From;
		alphaTweener.to = 1;
		alphaTweener.duration = duration;
		alphaTweener.delay = delay;
		if(CallBack != null)
		{
			alphaTweener.SetOnFinished(CallBack);
		}
	}

}
