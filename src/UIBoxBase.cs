/*
 * Base for UI boxes that are shown and hidden with optional animations. Show blocks input and sets
 * up side effects such as the black background and the role-info subscription. It then hands a
 * completion action to ShowUIAnimation, which either runs it at once or passes it to
 * UIBoxAnimator. When that action runs, OnBoxAnimationFinished lifts the input block, calls the
 * OnAnimationFinished hook, and then either adds a collider or deactivates the object. Subclasses
 * react through OnUIToggle, OnAnimationFinished and OnRoleInfoSynced.
 */
using UnityEngine;
using System;

public class UIBoxBase : MonoBehaviour
{
	public enum BoxType
	{
		PopupUI = 0,
		FrontUI,
		Dialog,
	}

	public enum HideType
	{
		Manual,
		LoseFocus,
		TimeOut,
	}

	private bool _showing;

	public PlotSceneID plotSceneType = PlotSceneID.NONE;

	public bool autoBlackBG = true;

	public Transform Top;
	public Transform Bottom;

	public UIAnimationManager.UIAnimationStyle style;

	public UIBoxAnimator.AniType ComeUpAniType = UIBoxAnimator.AniType.NONE;
	public UIBoxAnimator.AniType FadeAwayAniType = UIBoxAnimator.AniType.NONE;

	public BoxType boxType;
	public bool keepInFront;
	public bool keepInStack;
	public HideType hideType;

	public bool fenceTopToCenter;
	public bool fenceBottomToCenter;

	public bool showing
	{
		get
		{
			return _showing;
		}
	}

	/// <summary>
	/// When the box is already in the requested state, both callbacks run at once, callBackInstant
	/// first, and nothing else changes.
	/// </summary>
	public void Show(bool show = true, Action action = null, Action callBackInstant = null)
	{
		if (_showing == show)
		{
			if (callBackInstant != null)
			{
				callBackInstant();
			}
			if (action != null)
			{
				action();
			}
			return;
		}

		UIManager.ShowInteractionBlock(true);

		// Runs OnBoxAnimationFinished before the caller's action, so the box is already
		// deactivated or clickable by the time action runs.
		Action CompleteEvent = () => 
		{
			OnBoxAnimationFinished(show);
		};
		CompleteEvent += action;

		if(!show)
		{
			if (GameLayer.spawned)
			{
				GameLayer.RoleSystem.roleInfoSyncEvent -= OnRoleInfoSynced;
			}
			OnUIToggle(false);

			if(UIManager.showBlackBG)
			{
				UIManager.RemoveBlackBG(this.transform);
			}
		}
		else
		{
			// Activated before the animation starts so its tweens can play.
			gameObject.SetActive(true);
			OnUIToggle(true);
			
			if(UIManager.showBlackBG && autoBlackBG)
			{
				UIManager.AddBlackBG(this.transform);
			}
			
			if (GameLayer.spawned)
			{
				// Removing the handler before adding it keeps a single subscription even if
				// Show(true) runs again.
				GameLayer.RoleSystem.roleInfoSyncEvent -= OnRoleInfoSynced;
				GameLayer.RoleSystem.roleInfoSyncEvent += OnRoleInfoSynced;
			}
		}

		ShowUIAnimation(show, CompleteEvent);

		// Set only after the animation has started, so ShowUIAnimation still sees showing as true
		// while a close is being set up. With NONE the completion has already run by this point,
		// so action runs before callBackInstant.
		_showing = show;
		if (callBackInstant != null)
		{
			callBackInstant();
		}
	}

	//可以传委托要运行的方法
	private void ShowUIAnimation(bool show, Action callBack)
	{
		if((show && ComeUpAniType == UIBoxAnimator.AniType.NONE) || (!show && FadeAwayAniType == UIBoxAnimator.AniType.NONE))
		{
			if(callBack != null)
				callBack();
			return;
		}

		if(show)
		{
			UIBoxAnimator.SetUIAnimator(transform, show, ComeUpAniType, callBack);
		}
		else
		{
			if(showing)
				UIBoxAnimator.SetUIAnimator(transform, show, FadeAwayAniType, callBack);
			else
				UIManager.ShowInteractionBlock(false);
		}
	}

	protected virtual void OnRoleInfoSynced()
	{
		if (!this)
		{
		}
	}

	protected virtual void OnUIToggle(bool open)
	{
		
	}

	private void OnBoxAnimationFinished(bool open)
	{
		UIManager.ShowInteractionBlock(false);
		OnAnimationFinished(open);
		if (open)
		{
			if (boxType == BoxType.PopupUI)
			{
		 		GameLayer.DramaSystem.TriggerDramaSystem((int)plotSceneType, null);
			}
			
			// Gives the box a collider so NGUI can deliver OnClick to it.
			NGUITools.AddWidgetCollider(gameObject);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	protected virtual void OnAnimationFinished(bool open)
	{
		
	}

	//预留动画机制
	public void AddCallBack(Action addEvent)
	{
		UIBoxAnimator _animator = gameObject.GetComponent<UIBoxAnimator>();
		// With no animator or no close animation, the action runs now; otherwise it joins the
		// animator's current completion callback.
		if(_animator == null || FadeAwayAniType == UIBoxAnimator.AniType.NONE)
		{
			addEvent();
			return;
		}
		_animator.AddCallBack(addEvent);
	}

	#region On Callback

	public virtual void OnClose()
	{
		// Popup and front boxes close through UIManager; other types hide directly.
		if (showing)
		{
			if (boxType == BoxType.PopupUI)
			{
				UIManager.TogglePopupUI(this);
			}
			else if (boxType == BoxType.FrontUI)
			{
				UIManager.ToggleFrontUI(this);
			}
			else
			{
				Show(false);
			}
		}
	}

	private void OnClick()
	{
		if (hideType == HideType.LoseFocus)
		{
			OnClose();
		}
	}
	#endregion
}
