/*
 * Keeps one music player alive across scene loads. Menu and game scenes call PlayMenu or PlayGame
 * to start a random clip from a random point with a volume fade-in, and Stop fades it out.
 * UpdateVolume pushes the saved music and sound settings into two mixer parameters. The first
 * Jukebox to wake becomes the static instance, and later copies destroy their own object.
 */
using System;
using Pixelplacement;
using UnityEngine;
using UnityEngine.Audio;

public class Jukebox : MonoBehaviour
{
    [Header("Music")]
    public AudioClip[] musicMenu;
    public AudioClip[] musicGame;

    [Header("Components")]
    public AudioMixer audioMixer;
    AudioSource audioSource;

    float musicVolume = 0.35f;

    public static Jukebox instance { get; private set; }

    void Awake ()
    {
        audioSource = GetComponent<AudioSource> ();
        // Starts silent so the first PlayMenu or PlayGame fade rises from zero.
        audioSource.volume = 0;

        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy (gameObject);
        }

        DontDestroyOnLoad (gameObject);
    }

    void Start ()
    {
        // Applies the saved settings once at startup; call UpdateVolume again whenever those
        // settings change.
        UpdateVolume ();
    }

    public void PlayMenu ()
    {
        Tween.Volume (audioSource, musicVolume, 2f, 0f, Tween.EaseInOutStrong);
        // Reseeds from the tick count so that each call picks a fresh clip and offset.
        UnityEngine.Random.seed = Environment.TickCount;
        audioSource.clip = musicMenu[UnityEngine.Random.Range (0, musicMenu.Length)];
        // Uses the float overload of Range, so the start offset can be any point from 0 up to the
        // clip length in seconds.
        audioSource.time = UnityEngine.Random.Range (0, audioSource.clip.length);
        audioSource.Play ();
    }

    public void PlayGame ()
    {
        Tween.Volume (audioSource, musicVolume, 2f, 0f, Tween.EaseInOutStrong);
        UnityEngine.Random.seed = Environment.TickCount;
        audioSource.clip = musicGame[UnityEngine.Random.Range (0, musicGame.Length)];
        audioSource.time = UnityEngine.Random.Range (0, audioSource.clip.length);
        audioSource.Play ();
    }

    public void Stop ()
    {
        // Only fades the volume to zero over 2 seconds; the clip is not stopped and keeps playing
        // silently.
        Tween.Volume (audioSource, 0f, 2f, 0f, Tween.EaseInOutStrong);
    }

    public void UpdateVolume ()
    {
        SetVolume ("volumeMusic", Saving.data.settingMusic);
        SetVolume ("volumeSound", Saving.data.settingSound);
    }

    void SetVolume(string _target, int _index)
    {
        // Indices outside 0 to 4 leave this at 1, and 1 is what reaches the mixer.
        float volume = 1f;

        switch (_index)
        {
            case 0:
                // Mathf.Log is the natural logarithm, so setting levels 0, 1, 2, 3 and 4 send
                // about -138.2, -27.7, -13.9, -5.8 and 0 to the mixer parameter.
                volume = Mathf.Log (0.001f) * 20;
                break;
            case 1:
                volume = Mathf.Log (0.25f) * 20;
                break;
            case 2:
                volume = Mathf.Log (0.5f) * 20;
                break;
            case 3:
                volume = Mathf.Log (0.75f) * 20;
                break;
            case 4:
                volume = Mathf.Log (1f) * 20;
                break;
        }

        audioMixer.SetFloat (_target, volume);
    }
}
