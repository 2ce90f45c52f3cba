/*
 * Keeps one background-music object that fades between a loud source and a quiet source when sound
 * is turned on or off. The static accessor builds it on first use from the "Background Music"
 * resource and keeps it across scene loads. Start picks a random clip for each of the two sources
 * and runs a first fade. EnableSound stores the flag and calls UpdateSound, which replaces any
 * running fades with two new tweens that start from the current volumes. A third source plays
 * one-shot cues.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundAudioController : MonoBehaviour
{
    public AudioSource DefaultAudioSource;

    public AudioSource AudioSource;
    public AudioClip[] LoudAudioClip;

    public AudioSource SilentAudioSource;
    public AudioClip[] SilentAudioClip;
    public float TingSoundDelay;

    public AudioClip TingAudioClip;
    public AudioClip ReadyAudioClip;

    /// <summary>
    /// Single instance, set only by Init; the accessor i calls Init when it is still null.
    /// </summary>
    static BackgroundAudioController _i;

    public float VolumeUpDuration;
    public AnimationCurve VolumeUpCurve;

    public float VolumeDownDuration;
    public AnimationCurve VolumeDownCurve;

    TweenAction TweenAction;
    TweenAction TweenSilentAction;

    /// <summary>
    /// Sets the fade direction in UpdateSound: true sends the loud source to 0.7 and the quiet one
    /// to 0, false sends the loud one to 0 and the quiet one to 0.2.
    /// </summary>
    bool Enable = true;

    void Start()
    {
        AudioSource.volume = 1f;
        AudioSource.Stop();
        AudioSource.clip = LoudAudioClip[Random.Range(0, LoudAudioClip.Length)];
        AudioSource.Play();

        SilentAudioSource.volume = 0f;
        SilentAudioSource.Stop();
        SilentAudioSource.clip = SilentAudioClip[Random.Range(0, SilentAudioClip.Length)];
        SilentAudioSource.Play();

        // The loud source starts at 1 and the quiet one at 0, so with Enable true the first fade
        // brings them to 0.7 and 0 over 0.3 seconds.
        UpdateSound(0.3f);
    }

    public static BackgroundAudioController i
    {
        get
        {
            if (_i == null)
            {
                Init();
            }

            return _i;
        }
    }

    public static void Init()
    {
        if (_i == null)
        {
            // Does nothing once an instance exists, so repeated calls keep a single object.
            _i = Instantiate<BackgroundAudioController>(Resources.Load<BackgroundAudioController>("Background Music"));
            DontDestroyOnLoad(_i.gameObject);

        }
    }

    public void EnableSound(bool Enable)
    {
        this.Enable = Enable;
        // Enabling uses the up duration and curve, disabling the down pair.
        UpdateSound(Enable ? VolumeUpDuration : VolumeDownDuration, Enable? VolumeUpCurve : VolumeDownCurve);

    }

    void UpdateSound(float _duration = 0.3f, AnimationCurve curve = null)
    {
        // The previous fades are removed so two fades don't set the same volume.
        if (this.TweenAction != null)
        {
            Destroy(this.TweenAction);
        }
        if (TweenSilentAction != null)
        {
            Destroy(TweenSilentAction);
        }


        float duration = _duration;
        float volumeTo = 0;
        float SilentVolumeTo = 0.2f;
        if (Enable)
        {
            volumeTo = 0.7f;
            SilentVolumeTo = 0;
        }
        else
        {
            volumeTo = 0f;
            SilentVolumeTo = 0.2f;
        }

        // Start volumes are captured once per call, so each tween lerps from the volume at that
        // moment; e.g. loud at 0.35 fading to 0 gives 0.175 at tween value 0.5.
        float currentVolume = AudioSource.volume;
        float currentVolumeSilent = SilentAudioSource.volume;
        // Both tweens run a 0 to 1 value over the same duration and are set to ignore time scale.
        this.TweenAction = TweenAction.addTweenAction(this.gameObject, (value) =>
        {
            AudioSource.volume = Mathf.Lerp(currentVolume, volumeTo, value);
        }, new Vector2(0, 1), duration, curve)
            .ignoreTimeScale(true);
        TweenAction.clampDeltaTime = 0.03f;

        TweenSilentAction = TweenAction.addTweenAction(this.gameObject, (value) =>
        {
            SilentAudioSource.volume = Mathf.Lerp(currentVolumeSilent, SilentVolumeTo, value);
        }, new Vector2(0, 1), duration, curve)
        .ignoreTimeScale(true);
        TweenSilentAction.clampDeltaTime = 0.03f;

    }

    public void PlayTing()
    {
        DefaultAudioSource.PlayOneShot(TingAudioClip);
    }

    public void PlayReady()
    {
        DefaultAudioSource.PlayOneShot(ReadyAudioClip);
    }
}
