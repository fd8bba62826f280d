/*
 * Plays a voice clip on the object's AudioSource and calls back once when playback ends:
 * ResetAudioPlayer sets the clip and its length, AudioPlay stores the callback and starts the
 * source, Update fires the callback, and AudioStopPlay cancels it.
 */
using System;
using UnityEngine;

/// <summary>
/// CG 对话的配音播放，播完时回调
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class CGAudioPlayer : MonoBehaviour
{
    private AudioSource _source;
    private Action _onFinished;

    public float audioLength { get; private set; }

    AudioSource source
    {
        get
        {
            if (!_source)
            {
                _source = GetComponent<AudioSource>();
            }
            return _source;
        }
    }

    public void ResetAudioPlayer(AudioClip clip)
    {
        source.clip = clip;
        // A null clip gives a length of 0.
        audioLength = clip ? clip.length : 0f;
    }

    public void AudioPlay(Action onFinished)
    {
        _onFinished = onFinished;
        source.Play();
    }

    public void AudioStopPlay()
    {
        // The callback is cleared before stopping, so a stopped clip never reports that it
        // finished.
        _onFinished = null;
        source.Stop();
    }

    // The end is noticed on the frame after the clip stops, never inside AudioPlay.
    void Update()
    {
        if (_onFinished != null && !source.isPlaying)
        {
            var onFinished = _onFinished;
            // The field is cleared before the call, so the callback can start another clip with a
            // new callback without having it wiped.
            _onFinished = null;
            onFinished();
        }
    }
}
