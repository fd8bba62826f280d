/*
 * Moves a queue marker along a row with its TweenPosition. Move stores the layout values and
 * tweens the marker left to a slot derived from index and step. For a step of 0 or less it goes
 * through PrepareDisappeare instead, which leaves a falling copy behind through MultipleActor and,
 * one frame later, re-enters the marker from the right end.
 */
using System;
using UnityEngine;

public class CharacterActionTweener : MonoBehaviour
{
	private TweenPosition _positionTweener;
	private TweenScale _scaleTweener;

	private UIPlayTween _flyTween;

	private int _index;

	public GameObject _indicator;

	private Transform _cacheTrans;

	private Vector3 _rightPosition = new Vector3(305f, 0f, 0f);

	private float _flyDist = 50f;

	private float _moveDist = 61f;
	
	/// <summary>
	/// Replaces only the y of the tween target and keeps x and z, so the next replay lands on the
	/// new row.
	/// </summary>
	public void ResetTweenerDest(float y)
	{
		Vector3 _originalPosition = _positionTweener.to;
		_originalPosition.y = y;
		_positionTweener.to = _originalPosition;
		
	}

	private void Awake()
	{
		
		_cacheTrans = transform;

		_positionTweener = this.GetComponent<TweenPosition>();

		_scaleTweener = this.GetComponent<TweenScale>();

		_flyTween = this.GetComponent<UIPlayTween>();

	}

	public void Move(int step, Vector3 rightPos, float flyDist, float moveDist, int index, int extensionDist = 0)
	{
		_rightPosition = rightPos;

		_flyDist = flyDist;

		_moveDist = moveDist;
	
		_index = index;

		if(step <= 0)
		{
			PrepareDisappeare(Mathf.Abs(step));
			return;
		}

		_positionTweener.from = _cacheTrans.localPosition;

		Vector3 dest = _cacheTrans.localPosition;
		
		// Example: index 5, step 2 and no extension give x = (5 - 2 - 1) * 50 = 100. An extension
		// of 20 gives 80, sets y to 0 and plays the scale tween.
		dest.x = (_index - step - 1) * 50 - extensionDist;

		if(extensionDist != 0)
		{
			dest.y = 0f;
		}

		_positionTweener.to = dest;

		_positionTweener.ResetToBeginning();

		_indicator.SetActive(true);
		
		if(extensionDist != 0)
		{
			ActorBigTweener();
		}

		_positionTweener.PlayForward();
	}

	/// <summary>
	/// Move is then called with step 1 and index 9 - step, so a step of 0 lands at x = (9 - 0 - 1 -
	/// 1) * 50 = 350.
	/// </summary>
	private void PrepareDisappeare(int step)
	{
		MultipleActor();

		BootScript.Instance.DelayActionForFrames(() => {

			var pos = _rightPosition;

			pos.y = _cacheTrans.localPosition.y;

			_cacheTrans.localPosition = pos;

			_cacheTrans.localScale = Vector3.one;

			Move(1, _rightPosition, _flyDist, _moveDist, 9 - step);

		}, 1);
	}
	
	public void ActorBigTweener()
	{
		_scaleTweener.ResetToBeginning();
		_scaleTweener.SetOnFinished(new EventDelegate.Callback(()=>{
			
			_indicator.SetActive(false);
		}));

		_scaleTweener.PlayForward();
	}

	public void MultipleActor()
	{
		_indicator.SetActive(false);

		var parrentTrans = _cacheTrans.parent;

		CharacterActionTweener newActor = NGUITools.AddChild(parrentTrans.gameObject, this.gameObject).GetComponent<CharacterActionTweener>();

		newActor.transform.localPosition = _cacheTrans.localPosition;
		newActor.transform.localScale = _cacheTrans.localScale;
		
		newActor._indicator.SetActive(false);

		newActor._flyDist = _flyDist;

		newActor.gameObject.SetActive(true);

		newActor.ActorFlyAway();

	}
	
	public void ActorFlyAway()
	{
		// The added tween starts disabled and runs from the current position to _flyDist below it,
		// so it starts only through _flyTween. The copy is destroyed 0.7 s later, after the 0.5 s
		// tween.
		TweenPosition tp = this.gameObject.AddComponent<TweenPosition>();
		tp.tweenGroup = 1;
		tp.duration = 0.5f;
		
		tp.enabled = false;

		tp.from = _cacheTrans.localPosition;
		
		tp.to = _cacheTrans.localPosition + Vector3.down * _flyDist;
		
		BootScript.Instance.DelayAction(() => 
		{
			UnityEngine.Object.Destroy(this.gameObject);
			
		}, 0.7f, true);
		
		_flyTween.Play(true);
	}
}
