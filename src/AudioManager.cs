/*
 * Plays the game's background audio and its one-shot sound effects. Awake keeps a single
 * persistent copy, and Start picks a random music clip on the shared AudioSource. The transition
 * coroutines fade that source down, swap between music and the crowd loop, and fade it back up,
 * and backGroundSoundType tells the fades which target volume to use. The Play overloads create a
 * temporary GameObject with its own AudioSource for each effect. The SoundEffects overload fetches
 * the clip from the registered AudioLibrary and may queue a delayed crowd reaction chosen by
 * calcCrowdResponse.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Specific audio manager for Football Season, All Audio manager to play sound and other functions
/// </summary>
public class AudioManager : MonoBehaviour
{
    private enum MusicState { stopped, playing, paused };
    private enum BackgroundType { Music, Crowd };

    public float masterVolume;

    public AudioLibrary audioLibrary;

    private BackgroundType backGroundSoundType;
    /// <summary>
    /// Playback position saved by OnApplicationPause and updateBackgroundTime, and sought back to
    /// by fixBackgroundMusic and hardStartMusic.
    /// </summary>
    private float backgroundMusicTime;
    public AudioClip[] backgroundMusicClip;
    public AudioClip crowdAmbience;
    /// <summary>
    /// Starts as stopped; Start sets it to playing, and OnApplicationPause switches it between
    /// playing and paused.
    /// </summary>
    private MusicState backGroundMusicState = MusicState.stopped;

    /// <summary>
    /// Each volume is both a target level and a fade rate per second, so a fade from 0.18 to zero
    /// at 0.18 per second lasts about one second.
    /// </summary>
    private float musicVolume = 0.18f;
    private float crowdReactionVolume = 0.18f;
	private float crowdAmbientVolume = 0.18f;

    public void registerAudioLibrary(AudioLibrary currentLibrary)
    {
        audioLibrary = currentLibrary;
    }

    void Awake()
    {
        // If another object tagged AudioManager already exists, as when a scene with its own copy
        // loads beside the persistent one, this new copy removes its GameObject.
        if (GameObject.FindGameObjectsWithTag("AudioManager").Length > 1)
        {
            DestroyImmediate(this.gameObject);
        }
    }

    void Start()
    {
        backGroundMusicState = MusicState.playing;
        DontDestroyOnLoad(this.gameObject);
        GetComponent<AudioSource>().volume = musicVolume;
        // The integer Random.Range excludes its maximum, so the index runs from 0 to Length-1; the
        // array needs at least one clip.
        GetComponent<AudioSource>().clip = backgroundMusicClip[Random.Range(0, backgroundMusicClip.Length)];
        backGroundSoundType = BackgroundType.Music;
        GetComponent<AudioSource>().Play();
    }

    public IEnumerator transitionToMusic()
    {
        // Acts only while the crowd loop is loaded; if music is already on, the coroutine ends at
        // once.
        if (backGroundSoundType == BackgroundType.Crowd)
        {
            yield return StartCoroutine(fadeBackgroundDown());
            yield return new WaitForEndOfFrame();
            GetComponent<AudioSource>().clip = backgroundMusicClip[Random.Range(0, backgroundMusicClip.Length)];
            GetComponent<AudioSource>().Play();
            GetComponent<AudioSource>().volume = (musicVolume);
            // The type is switched before fadeBackgroundUp runs, so the fade reads the music
            // volume as its target.
            backGroundSoundType = BackgroundType.Music;
            yield return StartCoroutine(fadeBackgroundUp());
        }
    }

    public IEnumerator transitionToCrowd()
    {           
        yield return StartCoroutine(fadeBackgroundDown());
        yield return new WaitForEndOfFrame();
        GetComponent<AudioSource>().clip = crowdAmbience;
        GetComponent<AudioSource>().volume = (crowdAmbientVolume);
        GetComponent<AudioSource>().Play();
        // Set before fading up so that fadeBackgroundUp targets crowdAmbientVolume.
        backGroundSoundType = BackgroundType.Crowd;
        yield return StartCoroutine(fadeBackgroundUp());
    }

    IEnumerator fadeBackgroundDown()
    {
        // The rate is the current type's own volume, so a full fade lasts about one second
        // whatever that level is.
        float volumeAdj = musicVolume;
        if (backGroundSoundType == BackgroundType.Crowd)
        {
            volumeAdj = crowdAmbientVolume;
        }
        while (GetComponent<AudioSource>().volume > 0f)
        {
            GetComponent<AudioSource>().volume -= Time.deltaTime * volumeAdj;
            yield return new WaitForEndOfFrame();
        }
        // The last step can take the volume below zero, so it is set to exactly zero here.
        GetComponent<AudioSource>().volume = 0f;
    }

    IEnumerator fadeBackgroundUp()
    {
        float volumeAdj = musicVolume;
        if (backGroundSoundType == BackgroundType.Crowd)
        {
            volumeAdj = crowdAmbientVolume;
        }
        while (GetComponent<AudioSource>().volume < volumeAdj)
        {
            GetComponent<AudioSource>().volume += Time.deltaTime * volumeAdj;
            yield return new WaitForEndOfFrame();
        }
        GetComponent<AudioSource>().volume = volumeAdj;
    }

    /*
    * //MUSIC FUNCTIONS
    */

    void OnApplicationPause()
    {
        // This overload takes no pause flag, so every call toggles: the first saves the position
        // and stops, the next schedules a restart.
        if (backGroundMusicState == MusicState.playing)
        {
            backgroundMusicTime = GetComponent<AudioSource>().time;
            GetComponent<AudioSource>().Stop();

            backGroundMusicState = MusicState.paused;
        }
        else if (backGroundMusicState == MusicState.paused)
        {
            GetComponent<AudioSource>().Stop();
            // hardStartMusic waits one second of scaled time, then plays and seeks to the saved
            // position.
            StartCoroutine(hardStartMusic());
            backGroundMusicState = MusicState.playing;
        }
    }

    public void updateBackgroundTime()
    {
        backgroundMusicTime = GetComponent<AudioSource>().time;
    }

    /// <summary>
    /// Restarts the source from backgroundMusicTime when the state says playing but the source has
    /// stopped; Play comes before setting time.
    /// </summary>
    public void fixBackgroundMusic()
    {
        if (backGroundMusicState == MusicState.playing)
        {
            if (GetComponent<AudioSource>().isPlaying == false)
            {
                GetComponent<AudioSource>().Play();
                GetComponent<AudioSource>().time = backgroundMusicTime;
            }
        }

    }

    IEnumerator hardStartMusic()
    {
        yield return new WaitForSeconds(1.0f);
        GetComponent<AudioSource>().Play();
        GetComponent<AudioSource>().time = backgroundMusicTime;
        print("AUDIO PLAYING AND HARDSTART NOW : Clip Name = " + GetComponent<AudioSource>().clip.name + " " + GetComponent<AudioSource>().isPlaying);
    }

    void OnApplicationFocus()
    {
    }

    /*
     * //Audio Library Interface
     */

    public AudioSource playMusic(AudioLibrary.SoundEffects thisSound, int index)
    {
        return null;
    }

    public AudioSource Play(AudioLibrary.SoundEffects thisSound, int index, Vector3 thisPoint, float volume, float crowdDirection)
    {
        // Any non-zero crowdDirection queues a crowd reaction, while the effect itself always
        // plays at once from the library.
        if (crowdDirection != 0)
        {
			StartCoroutine (delayCrowd (calcCrowdResponse (thisSound, crowdDirection)));
        }

        return Play(
            audioLibrary.getSoundFX(thisSound, index),
            thisPoint,
            volume
        );
    }

    IEnumerator delayCrowd(AudioClip thisClip)
    {
        // The reaction follows the effect after 0.3 seconds. A null clip, meaning no reaction for
        // that effect or a distance under 20, plays nothing; other clips play at the origin at
        // crowdReactionVolume.
        yield return new WaitForSeconds(0.3f);
        if (thisClip != null)
        {
            Play(
                thisClip,
                Vector3.zero,
                crowdReactionVolume
            );
        }
    }

    public AudioClip calcCrowdResponse(AudioLibrary.SoundEffects thisSound, float crowdDirection)
    {

        AudioClip crowdResponseClip = null;

        // DefenderHit and Sacked give a disappointed crowd, TargetHit and BonusHit a cheer scaled
        // by distance, and HailMary the biggest cheer; other effects give null.
        switch (thisSound)
        {
            case AudioLibrary.SoundEffects.DefenderHit:

                crowdResponseClip = audioLibrary.getSoundFX(AudioLibrary.SoundEffects.CrowdDisappointed, -1);
                break;

            case AudioLibrary.SoundEffects.Sacked:

                crowdResponseClip = audioLibrary.getSoundFX(AudioLibrary.SoundEffects.CrowdDisappointed, -1);
                break;

            case AudioLibrary.SoundEffects.TargetHit:

                crowdResponseClip = calcCheerDistance(crowdDirection);
                break;

            case AudioLibrary.SoundEffects.BonusHit:

                crowdResponseClip = calcCheerDistance(crowdDirection);
                break;

            case AudioLibrary.SoundEffects.HailMary:

                crowdResponseClip = audioLibrary.getSoundFX(AudioLibrary.SoundEffects.CrowdCheer3, -1);
                break;

            default:
                break;
        }

        return crowdResponseClip;

    }

    /// <summary>
    /// Bands: under 20 gives no cheer, 20 up to 40 CrowdCheer1, 40 up to 50 CrowdCheer2, and 50 or
    /// more CrowdCheer3. For example, 45 gives CrowdCheer2. NaN fails every comparison and reaches
    /// the final null.
    /// </summary>
    public AudioClip calcCheerDistance(float thisDistance)
    {
        if (thisDistance < 20)
        {
            return null;
        }
        if (thisDistance >= 20f && thisDistance < 40f)
        {
            return audioLibrary.getSoundFX(AudioLibrary.SoundEffects.CrowdCheer1, -1);
        }
        if (thisDistance >= 40f && thisDistance < 50f)
        {
            return audioLibrary.getSoundFX(AudioLibrary.SoundEffects.CrowdCheer2, -1);
        }
        if (thisDistance >= 50f)
        {
            return audioLibrary.getSoundFX(AudioLibrary.SoundEffects.CrowdCheer3, -1);
        }
        return null;
    }

    /*
     * Plays an AudioClip at a given position in world space.
     */
    // Plays an AudioClip at a given position in world space.
    public AudioSource Play(AudioClip clip, Transform emitter)
    {
        return Play(clip, emitter, 1f, 1f);
    }

    public AudioSource Play(AudioClip clip, Transform emitter, float volume)
    {
        return Play(clip, emitter, volume, 1f);
    }

    /// <summary>
    /// The new object is parented to emitter so the sound follows it. The clip must not be null,
    /// since its name and length are read.
    /// </summary>
    public AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch)
    {
        //Create an empty game object
        GameObject go = new GameObject("Audio: " + clip.name);
        go.transform.position = emitter.position;
        go.transform.parent = emitter;

        //Create the source
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        // The temporary object is removed after clip.length seconds, the clip's duration at pitch
        // 1.
        Destroy(go, clip.length);
        return source;
    }

    public AudioSource Play(AudioClip clip, Vector3 point)
    {
        return Play(clip, point, 1.0f, 1f);
    }

    public AudioSource Play(AudioClip clip, Vector3 point, float volume)
    {
        return Play(clip, point, volume, 1f);
    }

    /// <summary>
    /// Unlike the Transform overloads, this object stays unparented at a fixed point; the distance
    /// range is set after Play starts.
    /// </summary>
    public AudioSource Play(AudioClip clip, Vector3 point, float volume, float pitch)
    {
        GameObject go = new GameObject("Audio: " + clip.name);
        go.transform.position = point;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        Destroy(go, clip.length);
        source.minDistance = 8f;
        source.maxDistance = 500f;
        return source;

    }
}
