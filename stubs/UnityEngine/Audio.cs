// Stand-in for Unity's audio (AudioSource, AudioListener, AudioClip): plays no sound, keeps what is playing.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;
		public float length => frequency > 0 ? samples / (float)frequency : 0;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time, minDistance = 1f, maxDistance = 500f, spatialBlend;
		public bool loop, mute, playOnAwake = true;
		public bool isPlaying { get; private set; }
		/// <summary>The clip last passed to PlayOneShot (stand-in record).</summary>
		public AudioClip lastOneShot { get; private set; }
		public void Play() { isPlaying = true; time = 0; }
		public void Stop() { isPlaying = false; time = 0; }
		public void Pause() => isPlaying = false;
		public void UnPause() => isPlaying = clip != null;
		/// <summary>
		/// Only records the clip; volumeScale is ignored and no sound plays, where Unity mixes the
		/// clip in on this source.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => lastOneShot = clip;
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
