using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound effects, played once through the AudioSource of the scene that prepared them.
/// </summary>
public class Audio : MonoBehaviour
{
    static AudioSource source;
    static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip> ();

    public static void PrepareAudio (AudioSource _source, string _folder)
    {
        source = _source;

        foreach (AudioClip clip in Resources.LoadAll<AudioClip>(_folder))
        {
            clips[string.Format("{0}/{1}", _folder, clip.name)] = clip;
        }
    }

    public static void Play (string _path, float _pitch, float _volume)
    {
        // Nothing plays while no scene has prepared its source.
        if (source == null) return;

        source.pitch = _pitch;
        source.PlayOneShot(clips[_path], _volume);
    }

    /// <summary>
    /// Plays one of the comma-separated paths.
    /// </summary>
    public static void Play (string _paths, bool _randomPitch, float _volume)
    {
        string[] paths = _paths.Split(',');
        float pitch = _randomPitch ? Random.Range(0.9f, 1.1f) : 1f;

        Play(paths[Random.Range(0, paths.Length)].Trim(), pitch, _volume);
    }
}
