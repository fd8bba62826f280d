/*
 * Replays a UI2DSpriteAnimation from its first frame over and over, waiting _repeatingInterval
 * seconds after each run ends. Playback starts in Start, or once scene loading finishes. The
 * AnimationWorking coroutine polls isPlaying each frame to detect the end.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UI2DSpriteAnimation))]
public class RepeatingSpriteAnimation : MonoBehaviour
{
	UI2DSpriteAnimation _2dAnimation;

	public float _repeatingInterval = 1;

	bool _isPlaying { get { return _2dAnimation.isPlaying; } }

	void Start()
	{
		_2dAnimation = GetComponent<UI2DSpriteAnimation>();

		if (SceneLoading.inst.isLoading)
		{
			SceneLoading.inst.AddOnLoadingFinished(() =>
				{
					// The destroyed-object check makes the deferred callback do nothing if this
					// component was removed during loading.
					if (!this)
						return;
					Play();
					StartCoroutine("AnimationWorking");
				});
		}
		else
		{
			Play();
			StartCoroutine("AnimationWorking");
		}

	}

	void OnDestroy()
	{
		StopCoroutine("AnimationWorking");
	}

	void Play()
	{
		_2dAnimation.ResetToBeginning();
		_2dAnimation.Play();
	}

	IEnumerator AnimationWorking()
	{
		while (true)
		{
			if (_isPlaying)
			{
				yield return null;
			}
			if (!_isPlaying)
			{
				// The interval counts from when the run ends, so with 1 second the animation
				// restarts one second after its last frame.
				yield return new WaitForSeconds(_repeatingInterval);
			}
			else
			{
				yield return null;
				continue;
			}
            
			
            Play();
			yield return null;
		}
	}

}
