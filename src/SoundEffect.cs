/*
 * Plays sounds configured in the inspector through AudioManager and stops them again. SoundEffect
 * starts every entry of sounds either on each enable or once in Start, keeps the returned
 * AudioControl on the entry, and on disable terminates the entries flagged terminateWhenDisable.
 * UIPlaySoundCustom reacts to UI event messages. When its chosen trigger fires, it plays a keyed
 * or custom clip as an effect or as music.
 */
using System;
using UnityEngine;

public class SoundEffect : MonoBehaviour
{
	[Serializable]
	public class SoundStruct
	{
		public AudioClip audioClip;
		public bool loop;
		public float delay;
		public bool terminateWhenDisable;

		public float volume = 1f;

		public float pitch = 1f;

		/// <summary>
		/// Null when AudioManager could not start the clip; OnDisable's check then skips the entry.
		/// </summary>
		public AudioControl audioControl { get; set; }
	}

	public bool executeOnEnable;
	public SoundStruct[] sounds;

	void OnEnable()
	{
		if (executeOnEnable && AudioManager.Instance != null && sounds != null)
		{
			foreach (var v in sounds)
			{
				var audioControl = AudioManager.Instance.PlayEffect(v.audioClip, v.delay, v.loop, v.volume, v.pitch);
				v.audioControl = audioControl;
			}
		}
	}

	void Start()
	{
		// With executeOnEnable off the sounds play only once, since Start runs once, but OnDisable
		// can still terminate them.
		if (!executeOnEnable && AudioManager.Instance != null && sounds != null)
		{
			foreach (var v in sounds)
			{
				var audioControl = AudioManager.Instance.PlayEffect(v.audioClip, v.delay, v.loop, v.volume, v.pitch);
				v.audioControl = audioControl;
			}
		}
	}

	void OnDisable()
	{
		if (sounds != null)
		{
			foreach (var v in sounds)
			{
				if (v.terminateWhenDisable && v.audioControl)
				{
					if (AudioManager.Instance != null)
					{
						AudioManager.Instance.Terminate(v.audioControl);
					}
					else
					{
						v.audioControl.Stop();
					}
				}
			}
		}
	}
}




public class UIPlaySoundCustom : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		Custom,
		OnEnable,
		OnDisable
	}

	public Trigger trigger;

	[RangeAttribute(0f, 1f)]
	public float volume = 1f;

	[RangeAttribute(0f, 2f)]
	public float pitch = 1f;

	[HideInInspector] public AudioGame.MusicKey musicKey;

	[HideInInspector] public bool playEffect = true;

	[HideInInspector] public bool useCustomAudio;
	[HideInInspector] public AudioClip customAudio;
	
	[HideInInspector] public AudioGame.EffectKey effectKey = AudioGame.EffectKey.通用UI点击;

	/// <summary>
	/// Shared by the hover and press handlers to drop repeated calls that carry the same state.
	/// </summary>
	private bool mIsOver = false;

	bool canPlay
	{
		get
		{
			if (!enabled) return false;
			var btn = GetComponent<UIButton>();
			// A component without UIButton can always play; with one, a disabled button blocks the
			// sound.
			return btn == null || btn.isEnabled;
		}
	}

	void OnEnable()
	{
		// Enable, disable and Play bypass canPlay, so they play even on a disabled button.
		if (trigger == Trigger.OnEnable) PlayAudio();
	}

	void OnDisable()
	{
		if (trigger == Trigger.OnDisable) PlayAudio();
	}

	void OnHover(bool isOver)
	{
		if (trigger == Trigger.OnMouseOver)
		{
			if (mIsOver == isOver) return;
			mIsOver = isOver;
		}

		if (canPlay && (isOver && trigger == Trigger.OnMouseOver || !isOver && trigger == Trigger.OnMouseOut))
		{
			PlayAudio();
		}
	}

	void OnPress(bool isPressed)
	{
		if (trigger == Trigger.OnPress)
		{
			// The repeat check applies only to the OnPress trigger, so OnRelease plays on every
			// release call.
			if (mIsOver == isPressed) return;
			mIsOver = isPressed;
		}

		if (canPlay && (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease))
		{
			PlayAudio();
		}
	}

	void OnClick()
	{
		if (canPlay && trigger == Trigger.OnClick)
		{
			PlayAudio();
		}
	}

	void OnSelect(bool isSelected)
	{
		// Deselection always forwards. Selection forwards only under the controller scheme, where
		// it acts like hovering.
		if (canPlay && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
		{
			OnHover(isSelected);
		}
	}

	public void Play()
	{
		PlayAudio();
	}

	void PlayAudio()
	{
		if (useCustomAudio)
		{
			if (playEffect)
			{
				AudioManager.Instance.PlayEffect(customAudio, 0f, false, volume, pitch);
			}
			else
			{
				// Playing custom audio as music replaces whatever music is current.
				AudioManager.Instance.PlayMusic(customAudio, 0f, volume, pitch);
			}
		}
		else
		{
			if (playEffect)
			{
				AudioManager.Instance.PlayEffect(effectKey, false, volume, pitch);
			}
			else
			{
				AudioManager.Instance.PlayMusic(musicKey, 0f, volume, pitch);
			}
		}
	}
}
