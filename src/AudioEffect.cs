/*
 * Plays clip after the object is enabled, at the effect volume from settings. The clip starts once
 * delayTime has counted down in Update, or at once when the delay is zero. A position set through
 * SetAudioPos skips the delay and starts playback there. Disabling stops playback and restores the
 * delay, so each enable plays again.
 */
using UnityEngine;

public class AudioEffect : MonoBehaviour
{
    public AudioClip clip;
    public float delayTime;
    private AudioSource audioSource;

    private float _time;
    private float audioPos;
    // Use this for initialization
    void Awake()
    {
        if (!audioSource)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        // Saved before OnEnable can zero delayTime, so OnDisable can restore the configured delay.
        _time = delayTime;
    }

    private void OnEnable()
    {
        if (audioPos > 0.0f)
        {
            delayTime = 0.0f;
        }
        if (delayTime == 0)
        {
            if (!clip)
            {
                return;
            }

            audioSource.volume = Mathf.Clamp01(ModelMgr.GetInstance().GetModel<SettingDataModel>().EffectVolume);
			audioSource.clip = clip;
            audioSource.time = audioPos;
            audioSource.Play();
        }
    }

    void Update()
    {
        if (delayTime > 0)
        {
            delayTime -= Time.deltaTime;
            if (delayTime <= 0)
            {
                if (!clip)
                {
                    return;
                }

                audioSource.volume = Mathf.Clamp01(ModelMgr.GetInstance().GetModel<SettingDataModel>().EffectVolume);
                audioSource.clip = clip;
                audioSource.time = audioPos;
                audioSource.Play();
            }
        }
    }

    private void OnDisable()
    {
        audioSource.Stop();
        delayTime = _time;
        audioPos = 0.0f;
    }

    /// <summary>
    /// Before Awake there is no source yet. The time is stored, and enabling the object runs Awake
    /// and then OnEnable, which plays from that time. Later calls only seek forward within a clip
    /// that is already playing.
    /// </summary>
    public void SetAudioPos(float time)
    {
        if (!audioSource)
        {
            audioPos = time;
            if (!gameObject.activeSelf)
            {
                gameObject.SetActiveEx(true);
            }
            return;
        }
        if (audioSource.isPlaying && audioSource.time < time)
        {
            audioSource.time = time;
        }
    }
}
