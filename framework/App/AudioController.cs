using System;
using UnityEngine;

/// <summary>
/// A music player component (AudioSource or video player based). endCallback is raised when a
/// track ends, errorCallback when it cannot be played.
/// </summary>
public abstract class AudioController : MonoBehaviour
{
    public Action endCallback;
    public Action errorCallback;

    public abstract bool isPlaying { get; }
    /// <summary>Length of the track in seconds.</summary>
    public abstract float length { get; }
    /// <summary>Play position in seconds.</summary>
    public abstract float time { get; }
    /// <summary>True once a track has been given.</summary>
    public abstract bool started { get; }
    public abstract bool loop { set; }
    public abstract float volumn { set; }

    public abstract void PlayFromRemote(string url, bool play = true, Action callback = null, bool cache = false);
    public abstract void PlayLocal(string path, Action callback = null);
    public abstract void PlayBundle(string path, Action callback = null);
    public abstract void Play();
    public abstract void Pause();
    public abstract void Stop();
    /// <summary>Stops and frees the track.</summary>
    public abstract void Close();
    public abstract void Seek(float time, Action callback);
}
