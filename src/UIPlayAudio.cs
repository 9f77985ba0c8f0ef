using UnityEngine;

/// <summary>
/// Plays one audio id for a UI element, after an optional delay.
/// </summary>
public class UIPlayAudio : MonoBehaviour
{
	public string audioID;
	public float volume = 1f;
	public float delay;

	public void Play()
	{
		AudioController.Play(audioID, volume, delay, 0f);
	}
}
