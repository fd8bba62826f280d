/*
 * Animates a UIProgressBar from a start value to a target value over half a second. Values above 1
 * wrap back into the bar so several fills can play in a row. FullEvent fires on each wrap, and
 * onFinished fires once at the end and is then cleared.
 */
using System;
using UnityEngine;

public class ProgressEffect : MonoBehaviour
{
	const float _time = 0.5f;
	public Action FullEvent;

	private UIProgressBar _mProgressBar;
	private AnimationCurve _curve;
	private float _targetVal;
	private float _startVal;
	private bool _mStart = false;

	public Action onFinished;

	private float _tickTime;
	
	// Use this for initialization
	void Awake () 
	{
		_mProgressBar = gameObject.GetComponent<UIProgressBar>();
		_curve = new AnimationCurve();
		// Keys sit at 0 and 0.5 s. Past the last key, Evaluate holds 1, which ends the run in
		// Update.
		var start = new Keyframe(0, 0);
		var end = new Keyframe(_time, 1);
		start.outTangent = 1;
		end.inTangent = 1;
		_curve.AddKey(start);
		_curve.AddKey(end);
	}

	public float value
	{
		get{ return _mProgressBar.value; }
	}
	
	private float lastVal;
	void Update()
	{
		if(_mStart)
		{
			_tickTime += Time.deltaTime;
			float scale = _curve.Evaluate(_tickTime);
			float val = Mathf.Lerp(_startVal, _targetVal, scale);
			if(val > 1)
			{
				// Example: going from 0.5 to 2.5, a val of 1.5 shows 0.5, fires FullEvent and sets
				// lastVal to 1. A later val of 2.2 fires again because its floor, 2, differs from
				// 1.
				bool call = lastVal == 0 || !Mathf.Approximately( lastVal, Mathf.Floor(val) ) ;
				lastVal = Mathf.Floor( val );
				val -= lastVal;

				if(FullEvent != null && call)
				{
					FullEvent();
				}
			}

			_mProgressBar.value = val;
			if(scale == 1)
			{
				this._mStart = false;
				if(onFinished != null)
				{
					onFinished();
					onFinished = null;
				}
			}
		}
	}

	public void SetProgressData(float startVal, float targetVal)
	{
		this._mStart = false;
		this._tickTime = 0;
		this._startVal = startVal;
		this._targetVal = targetVal;
		lastVal = 0;

		this._mStart = true;
	}
}
