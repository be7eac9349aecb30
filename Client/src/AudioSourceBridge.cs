/*
 * Plays audio through a Unity AudioSource that is added to this object the first time any member
 * needs one, behind the AudioController surface. Clips come in asynchronously from a remote URL, a
 * local path or an asset bundle. Each load callback assigns the clip, stops the coroutines on this
 * behaviour, plays, runs the caller's callback and, when endCallback is set, starts a coroutine
 * that polls the playback time and raises endCallback near the end. Close stops playback and drops
 * the clip, so started turns false and length reads 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 适用于背景音乐等需要一直播放的大型音乐
/// </summary>
public class AudioSourceBridge : AudioController {

    public AudioSource audioSource;
    /// <summary>
    /// Every member goes through this getter, so an unassigned source is replaced by one added to
    /// this game object on first use.
    /// </summary>
    AudioSource _audioSource {
        get {
            if (audioSource == null) {
                audioSource = gameObject.AddComponent<AudioSource>();
            }
            return audioSource;
        }
    }


    public override bool isPlaying {
        get {
            return _audioSource.isPlaying;
        }
    }

    /// <summary>
    /// 时间长度
    /// </summary>
    /// <value>The length.</value>
    public override float length {
        get {
            if (_audioSource.clip == null) {
                return 0;
            }
            return _audioSource.clip.length;
        }
    }

    /// <summary>
    /// 当前时间
    /// </summary>
    /// <value>The time.</value>
    public override float time {
        get {
            return _audioSource.time;
        }
    }

    /// <summary>
    /// True as soon as a clip is assigned, whether or not it has played.
    /// </summary>
    public override bool started {
        get {
            return _audioSource.clip != null;
        }
    }

    public override bool loop {
        set {
            _audioSource.loop = value;
        }
    }

    public override float volumn {
        set {
            _audioSource.volume = value;
        }
    }

    #region API
    /// <summary>
    /// The clip, playback, callback and end watcher all run only after loading finishes; callback
    /// fires whether or not play is set. A new clip ends the watcher of the one before.
    /// </summary>
    public override void PlayFromRemote(string url, bool play=true, Action callback = null, bool cache = false) {
        AudioUtils.LoadRemoteAudio(url, (clip) => {
            _audioSource.clip = clip;
            StopAllCoroutines();
            if (play) {
                _audioSource.Play();
            }
            if (callback != null) callback();
            if (endCallback != null) {
                StartCoroutine(checkComplete());
            }
        });
    }
    public override void PlayLocal(string path, Action callback = null) {
        AudioUtils.LoadLocalAudio(path, (clip) => {
            _audioSource.clip = clip;
            StopAllCoroutines();
            Play();
            if (callback != null) callback();
            if (endCallback != null) {
                StartCoroutine(checkComplete());
            }
        });
    }
 
    public override void PlayBundle(string path, Action callback = null) {
        Singleton<AssetLoader>.instance.LoadAsset<AudioClip>(path, (clip) => {
            _audioSource.clip = clip;
            StopAllCoroutines();
            Play();
            if (callback != null) callback();
            if (endCallback != null) {
                StartCoroutine(checkComplete());
            }
        }, true);
    }

    /// <summary>
    /// Runs until time is within one second of length, polling once a second while more than two
    /// seconds remain and every frame after that. Example: a 60 s clip is checked each second until
    /// time passes 58, then each frame, and endCallback fires once time reaches 59.
    /// </summary>
    IEnumerator checkComplete() {
        while (time < length -1) {
            if (length - time > 2) {
                yield return new WaitForSeconds(1);
            }else {
                yield return null;
            }
        }
        // endCallback is read again here because it can be cleared while the coroutine waits.
        if (endCallback != null) {
            endCallback();
        }
    }

    public override void Play() {
        _audioSource.Play();
    }

    public override void Pause() {
        _audioSource.Pause();
    }

    public override void Stop() {
        _audioSource.Stop();
    }

    /// <summary>
    /// free memory, the device is occupied  after pause, so stop is necessary
    /// </summary>
    public override void Close() {
        _audioSource.Stop();
        // With no clip, started is false and length returns 0 until a new clip loads.
        _audioSource.clip = null;
    }

    /// <summary>
    /// seek to special time
    /// </summary>
    /// <param name="time"></param>
    /// <param name="callback"></param>
    public override void Seek(float time, Action callback) {
        // Sets the position directly and runs the callback at once, in the same call.
        _audioSource.time = time;
        if (callback != null) {
            callback();
        }
    }
    
    #endregion
}
