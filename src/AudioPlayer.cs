using UnityEngine;

/// <summary>
/// Plays a sound on its own object, which goes when the sound ends. UI clicks play at the effect
/// volume; a character voice (CV) at the voice volume, and a new voice stops the one playing.
/// </summary>
public class AudioPlayer : MonoBehaviour
{
    private static float mEffectVolume = 1f;
    private static AudioPlayer mVoice;

    private AudioSource mSource;

    public static void PlayUIClick(string path)
    {
        Play(AudioLoadMgr.I.LoadSync(path), mEffectVolume);
    }

    public static void PlayUIClick(AudioClip clip)
    {
        Play(clip, mEffectVolume);
    }

    public static AudioPlayer PlayCV(string path)
    {
        if (mVoice != null)
        {
            mVoice.SetVoiceDesrtoy();
        }
        mVoice = Play(AudioLoadMgr.I.LoadSync(path), LocalData.GetFloat(LocalDataType.VoiceVolume, 1f));
        return mVoice;
    }

    /// <summary>
    /// The game's code starts no background music, so there is none to fade out or turn down.
    /// </summary>
    public static void StopBGM(float fadeTime)
    {
    }

    public static void SetBGMusicVolume(float volume)
    {
    }

    public static void SetEffectVolume(float volume)
    {
        mEffectVolume = volume;
    }

    /// <summary>
    /// Stops this sound now.
    /// </summary>
    public void SetVoiceDesrtoy()
    {
        mSource.Stop();
        Destroy(gameObject);
    }

    private static AudioPlayer Play(AudioClip clip, float volume)
    {
        GameObject go = new GameObject("AudioPlayer");
        DontDestroyOnLoad(go);
        AudioPlayer player = go.AddComponent<AudioPlayer>();
        player.mSource = go.AddComponent<AudioSource>();
        player.mSource.clip = clip;
        player.mSource.volume = volume;
        player.mSource.Play();
        return player;
    }

    private void Update()
    {
        if (!mSource.isPlaying || mSource.clip == null || mSource.time >= mSource.clip.length)
        {
            Destroy(gameObject);
        }
    }
}
