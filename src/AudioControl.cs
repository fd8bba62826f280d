/*
 * Plays the clip of a required AudioSource after an optional delay, then loops it, replays it
 * every repeatInterval seconds, or reports to AudioManager.Instance.Terminate after it ends. With
 * fadeEffect set, Update scales Volume by fadeIn from the scheduled start, or by fadeOut once Stop
 * is called. Stop destroys the object once the fade-out has run.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.Field)]
public class AudioAttribute : Attribute
{
	public readonly Enum key;
	
	public AudioAttribute(AudioGame.MusicKey key) : base() { this.key = key; }
	public AudioAttribute(AudioGame.EffectKey key) : base() { this.key = key; }
}

[RequireComponent(typeof(AudioSource))]
public class AudioControl : MonoBehaviour
{
	public bool repeatable;
	public float repeatInterval;
	public bool fadeEffect;
	public AnimationCurve fadeIn;
	public AnimationCurve fadeOut;
	private AudioSource _source;
	private float _startTime;
	private float _stopTime;
	private float _volume;
	
	public float Volume
	{
		set
		{
			_volume = value;
			
			if(_source)
				_source.volume = _volume;
		}
		get { return _volume; }
	}

	private void Awake()
	{
		_source = audio;
	}
	
	private void Start()
	{ }
	
	private void Update()
	{
		if(fadeEffect)
		{
			if(_startTime != 0)
				_source.volume = fadeIn.Evaluate(Time.realtimeSinceStartup - _startTime) * _volume;
			else if(_stopTime != 0)
				_source.volume = fadeOut.Evaluate(Time.realtimeSinceStartup - _stopTime) * _volume;
		}
	}
	
	public AudioSource Source
	{
		get { return _source; }
	}

	public void Play(float delay)
	{
		// Drops pending Play and Terminate calls so that a restart does not schedule them twice.
		CancelInvoke();
		
		if(delay == 0)
			Play();
		else
		{
			_source.Stop();
			
			Invoke("Play", delay);
		}
		
		_startTime = Time.realtimeSinceStartup + delay;
	}
	
	public void Stop()
	{
		// Waits until the last fadeOut key's time, so a curve ending at 1.5 keeps the object for
		// 1.5 seconds.
		float delay = fadeEffect ? (fadeOut.length != 0 ? fadeOut[fadeOut.length - 1].time : 0) : 0;
		
		Destroy(gameObject, delay);
		_startTime = 0;
		_stopTime = Time.realtimeSinceStartup;
	}
	
	public void Dstop()
	{
		Destroy(gameObject);
	}
	
	private void Play()
	{
		if(_source.clip != null)
		{
			if(!repeatable)
				Invoke("Terminate", _source.clip.length / _source.pitch + 0.5f);
			else if(repeatInterval == 0)
				_source.loop = true;
			else
			{
				_source.loop = false;
				
				Invoke("Play", _source.clip.length / _source.pitch + repeatInterval);
			}
		}
		
		_source.Play();
	}
	
	private void Terminate()
	{
		AudioManager.Instance.Terminate(this);
	}
}
