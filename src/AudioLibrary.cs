using UnityEngine;
using System;

/// <summary>
/// Sound effect clips by effect, handed to AudioManager.
/// </summary>
public class AudioLibrary : MonoBehaviour
{
	public enum SoundEffects
	{
		DefenderHit,
		Sacked,
		TargetHit,
		BonusHit,
		HailMary,
		CrowdDisappointed,
		CrowdCheer1,
		CrowdCheer2,
		CrowdCheer3
	}

	[Serializable]
	public class SoundClips
	{
		public SoundEffects sound;
		public AudioClip[] clips;
	}

	public SoundClips[] sounds;

	/// <summary>
	/// The clip at index for the effect, or a random one of its clips when index is negative.
	/// Null when the effect has no clip there.
	/// </summary>
	public AudioClip getSoundFX(SoundEffects sound, int index)
	{
		if (sounds == null)
			return null;

		foreach (SoundClips entry in sounds)
		{
			if (entry == null || entry.sound != sound || entry.clips == null || entry.clips.Length == 0)
				continue;
			if (index < 0)
				return entry.clips[UnityEngine.Random.Range(0, entry.clips.Length)];
			return index < entry.clips.Length ? entry.clips[index] : null;
		}
		return null;
	}
}
