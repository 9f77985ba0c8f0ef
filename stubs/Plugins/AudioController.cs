// Stand-in for ClockStone Audio Toolkit's AudioController: plays no sound, keeps what would be playing.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Audio ids count as playing from Play until Stop (there are no clip lengths to end them); the current
/// music id counts as playing until StopMusic or another PlayMusic, and not while paused. Category volumes
/// default to 1. The state lives on the scene's AudioController; one is made if none exists.
/// </summary>
public class AudioController : MonoBehaviour
{
	static AudioController _instance;

	readonly HashSet<string> _playing = new HashSet<string>();
	readonly Dictionary<string, float> _categoryVolumes = new Dictionary<string, float>();
	string _music;
	bool _musicPaused;

	public static AudioController Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType(typeof(AudioController)) as AudioController;
			if (_instance == null)
				_instance = new GameObject("AudioController").AddComponent<AudioController>();
			return _instance;
		}
	}

	/// <summary>The newest AudioController becomes Instance and takes over the state of the previous one.</summary>
	void Awake()
	{
		if (_instance != null && _instance != this)
		{
			_playing.UnionWith(_instance._playing);
			foreach (KeyValuePair<string, float> kv in _instance._categoryVolumes)
				_categoryVolumes[kv.Key] = kv.Value;
			_music = _instance._music;
			_musicPaused = _instance._musicPaused;
		}
		_instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}

	public static void Play(string audioID) { Instance._playing.Add(audioID); }
	public static void Play(string audioID, Transform parentObj) { Play(audioID); }
	public static void Play(string audioID, Vector3 worldPosition) { Play(audioID); }
	public static void Play(string audioID, Vector3 worldPosition, Transform parentObj) { Play(audioID); }
	public static void Play(string audioID, float volume, float delay, float startTime) { Play(audioID); }

	public static void PlayMusic(string audioID) { PlayMusic(audioID, 1f, 0f); }

	public static void PlayMusic(string audioID, float volume, float delay)
	{
		Instance._music = audioID;
		_instance._musicPaused = false;
	}

	public static void Stop(string audioID) { Stop(audioID, 0f); }

	public static void Stop(string audioID, float fadeOutLength)
	{
		Instance._playing.Remove(audioID);
		if (_instance._music == audioID)
			StopMusic();
	}

	public static void StopMusic() { StopMusic(0f); }

	public static void StopMusic(float fadeOut)
	{
		Instance._music = null;
		_instance._musicPaused = false;
	}

	public static void PauseMusic(float fadeOut)
	{
		if (Instance._music != null)
			_instance._musicPaused = true;
	}

	public static void UnpauseMusic(float fadeIn) { Instance._musicPaused = false; }

	public static bool IsMusicPaused() { return Instance._musicPaused; }

	public static bool IsPlaying(string audioID)
	{
		AudioController a = Instance;
		return a._playing.Contains(audioID) || (audioID != null && audioID == a._music && !a._musicPaused);
	}

	public static void SetCategoryVolume(string name, float volume) { Instance._categoryVolumes[name] = volume; }

	public static float GetCategoryVolume(string name)
	{
		float volume;
		return Instance._categoryVolumes.TryGetValue(name, out volume) ? volume : 1f;
	}
}
