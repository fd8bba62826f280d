/*
 * Plays music and sound effects by spawning a copy of audioHostPrefab under this object for each
 * sound and driving its AudioControl. Effects are tracked in a list and can overlap. Music is a
 * single current track in _music, and each new PlayMusic or PushMusic call terminates the previous
 * track first, while curMusic mirrors the latest track started. PushMusic saves the current
 * track's name on a stack, which PopMusic reloads by name from the music path. Clips come from
 * AudioGame keys, from paths under fixed prefixes loaded through ResourceMgr, or directly as
 * clips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 音频管理器
/// </summary>
public class AudioManager : MonoBehaviour 
{
	/// <summary>
	/// 单件实例 在编辑器中设空 以警示我们，对其赋值既不明智，也毫无卵用
	/// </summary>
	public static AudioManager Instance;
	public GameObject audioHostPrefab;//AudioHost预制

	static string _effectPrefix = "Audio/Effect/";
	static string _musicPrefix = "Audio/Music/";
	AudioControl _music;
	/// <summary>
	/// Static and assigned only when music starts. Terminate clears _music but leaves this pointing
	/// at the last track started.
	/// </summary>
	public static AudioControl curMusic;
	List<AudioControl> _effectList = new List<AudioControl>();
	/// <summary>
	/// Holds host object names, which PlaySound sets to the clip name; a popped entry is therefore
	/// reloaded as a music path.
	/// </summary>
	Stack<string> _musicStack = new Stack<string>();
	
	void Awake(){Instance = this;}
	void OnDestroy(){Instance = null;}

	/// <summary>
	/// 全局音频音量
	/// </summary>
	public float Volume {
		get {return AudioListener.volume;}
		set {AudioListener.volume = value;}
	}

	/// <summary>
	/// 屏蔽游戏音效
	/// </summary>
	public void MuteEffect(bool mute)
	{
		foreach (var effect in _effectList) {MuteSound(effect, mute);}
	}
	/// <summary>
	/// 屏蔽音乐
	/// </summary>
	public void MuteMusic(bool mute)
	{
		MuteSound(_music, mute);
	}

	/// <summary>
	/// 震动手机
	/// </summary>
	public void Vibrate()
	{
		Handheld.Vibrate();
	}

	/// <summary>
	/// 播放游戏基本音效
	/// </summary>
	/// <param name="effect">游戏音效键值</param>
	/// <param name="loop">标记循环标志</param>
	/// <param name="volume">音量</param>
	public AudioControl PlayEffect(AudioGame.EffectKey effect, bool loop = false, float volume = 1, float pitch = 1)
	{
		// Needs AudioGame.Instance to be set. Before its Start has run, the lookup yields no clip
		// and null is returned.
		AudioClip clip = AudioGame.Instance.GetEffect(effect);
		if (clip)
			return PlayEffect(clip, 0, loop, volume, pitch);
		return null;
	}
	/// <summary>
	/// 播放游戏专用音效
	/// </summary>
	/// <param name="effect">游戏音效键值</param>
	/// <param name="loop">标记循环标志</param>
	/// <param name="volume">音量</param>
	public AudioControl PlayEffect(string effect, bool loop = false, float volume = 1, float pitch = 1)
	{
		AudioClip clip = ResourceMgr.Load<AudioClip>(_effectPrefix + effect);
		if (clip != null)
			return PlayEffect(clip, 0, loop, volume, pitch);
		return null;
	}
	/// <summary>
	/// 播放特定Prefix音效
	/// </summary>
	/// <param name="effect">音效剪辑</param>
	/// <param name="delay">延迟播放时间</param>
	/// <param name="loop">标记循环标志</param>
	/// <param name="volume">音量</param>
	public AudioControl PlayEffect(AudioClip effect, float delay = 0, bool loop = false, float volume = 1, float pitch = 1) {
		AudioControl sound = PlaySound(effect);
		if (sound != null)
		{
			_effectList.Add (sound);
			
			sound.repeatable = loop;
			sound.Volume = volume;
			sound.Source.pitch = pitch;
			// Unity treats 0 as the highest AudioSource priority and 256 as the lowest, so effects
			// at 255 give way to music at 0.
			sound.Source.priority = 255;
			// The mute setting is sampled once here; later changes reach this sound only through
			// MuteEffect.
			sound.Source.mute = AudioGame.effectMute;
			sound.Play(delay);	
		}
		return sound;
	}

	/// <summary>
	/// 播放基本场景音乐，当前音乐被停止。
	/// </summary>
	/// <param name="music">音乐键值</param>
	/// <param name="delay">延迟播放时间</param>
	/// <param name="volume">音量</param>
	public void PlayMusic(AudioGame.MusicKey music, float delay = 0, float volume = 1, float pitch = 1)
	{
		AudioClip clip = AudioGame.Instance.GetMusic(music);
		// When the key has no clip, the current music keeps playing, because Terminate runs only
		// inside the clip overload; the string overload instead terminates before loading, so an
		// unknown name leaves silence.
		if (clip)
			PlayMusic(clip, delay, volume, pitch);
	}
	/// <summary>
	/// 播放专用场景音乐，当前音乐被停止。
	/// </summary>
	/// <param name="music">特定音乐名</param>
	/// <param name="delay">延迟播放时间</param>
	/// <param name="volume">音量</param>
	public void PlayMusic(string music, float delay = 0, float volume = 1, float pitch = 1)
	{
		Terminate(_music);
		AudioClip clip = ResourceMgr.Load<AudioClip>(_musicPrefix + music);
		if (clip != null)
		{
			_music = PlaySound(clip);
			if (_music != null)
			{
				_music.repeatable = true;
				_music.fadeEffect = true;
				_music.Volume = volume;
				_music.Source.pitch = pitch;
				_music.Source.priority = 0;
				_music.Source.mute = AudioGame.musicMute;
				_music.Play(delay);
				curMusic = _music;
			}
		}
	}
	/// <summary>
	/// 播放指定音乐剪辑，当前音乐被停止。
	/// </summary>
	/// <param name="music">音乐剪辑</param>
	/// <param name="delay">延迟播放时间</param>
	/// <param name="volume">音量</param>
	public void PlayMusic(AudioClip music, float delay = 0, float volume = 1, float pitch = 1)
	{
		Terminate(_music);
		if (music != null)
		{
			_music = PlaySound(music);
			if (_music != null)
			{
				_music.repeatable = true;
				_music.fadeEffect = true;
				_music.Volume = volume;
				_music.Source.pitch = pitch;
				_music.Source.priority = 0;
				_music.Source.mute = AudioGame.musicMute;
				_music.Play(delay);
				curMusic = _music;
			}
		}
	}
	/// <summary>
	/// 播放其他场景音乐，当前音乐压栈后被停止。
	/// </summary>
	/// <param name="music">音乐名</param>
	/// <param name="delay">延迟播放时间</param>
	/// <param name="volume">音量</param>
	public void PushMusic(string music, float delay = 0, float volume = 1, float pitch = 1)
	{
		if (_music) {
			// Only pushed while music is playing, so pushing over silence leaves nothing to pop
			// back to.
			_musicStack.Push(_music.name);
			Terminate(_music);
		}
		AudioClip clip = ResourceMgr.Load<AudioClip>(_musicPrefix + music);
		if (clip != null)
		{
			_music = PlaySound(clip);
			if (_music != null)
			{
				_music.repeatable = true;
				_music.fadeEffect = true;
				_music.Volume = volume;
				_music.Source.pitch = pitch;
				_music.Source.priority = 0;
				_music.Source.mute = AudioGame.musicMute;
				_music.Play(delay);
				curMusic = _music;
			}
		}
	}
	/// <summary>
	/// 弹出上一首场景音乐，当前音乐被停止。
	/// </summary>
	public void PopMusic()
	{
		Terminate(_music);
		if (_musicStack.Count > 0)
		{
			// Reloads by the stored name under the music prefix, so a track started from a key or
			// a clip that is not found at that path is not restored.
			PlayMusic(_musicStack.Pop());
		}
	}
	/// <summary>
	/// 强行停止播放场景音乐
	/// </summary>
	public void TerminateMusic()
	{
		Terminate(_music);
	}

	/// <summary>
	/// 停止音乐
	/// </summary>
	public void StopMusic()
	{
		// Acts on curMusic rather than _music, and clears neither.
		stopMusic(curMusic);
	}

	void stopMusic(AudioControl sound)
	{
		if(sound != null) sound.Dstop();
	}
	
	/// <summary>
	/// 强行停止播放所有音效
	/// </summary>
	public void TerminateEffects()
	{
		// Each pass removes the first entry through Terminate, which shrinks the list until it is
		// empty.
		while (_effectList.Count > 0) {Terminate(_effectList[0]);}
	}
	
	/// <summary>
	/// 强行停止某个声音
	/// </summary>
	/// <param name="sound">音频控件对象</param>
	public void Terminate(AudioControl sound)
	{
		if (sound != null)
		{
			// Music is checked before effects. A sound owned by neither is left untouched and is
			// not stopped.
			if (_music == sound)
			{
				_music = null;
				sound.Stop();
			}
			else if (_effectList.Remove(sound))
			{
				sound.Stop();
			}
		}
	}
	
	AudioControl PlaySound(AudioClip sound)
	{
		AudioControl sound_play = null;
		if (sound != null)
		{
			// Each call makes a new host object, parented under this manager and named after the
			// clip. Null is returned when the clip is null or the instance has no AudioControl.
			GameObject host = Instantiate(audioHostPrefab) as GameObject;
			if (host != null)
			{
				host.name = sound.name;
				host.transform.parent = transform;
				sound_play = host.GetComponent<AudioControl>();
				if(sound_play != null) 
					sound_play.Source.clip = sound;
			}
		}
		return sound_play;
	}

	void MuteSound(AudioControl sound, bool mute)
	{
		if (sound != null) {sound.Source.mute = mute;}
	}
}
