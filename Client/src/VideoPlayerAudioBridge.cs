/*
 * Implements AudioController on top of a Unity VideoPlayer, creating one with an AudioSource when
 * none is assigned or attached. Each play call sets the URL, clears the prepared flag and
 * subscribes the prepare, end and error handlers. Play and Pause calls made before preparation
 * finishes are held in _pausedOnPrepare and applied when prepareCompleted fires. The play, seek
 * and end callbacks are posted to MainLogic, while the error callback runs directly inside the
 * VideoPlayer event.
 */
using System;
using UnityEngine;
using UnityEngine.Video;

public class VideoPlayerAudioBridge : AudioController
{
	public VideoPlayer videoPlayer;

	private bool _started;

	private bool _pausedOnPrepare;

	private bool _videoPrepared;

	private Action _playcallback;

	private Action _seekCallback;

	public VideoPlayer vp
	{
		get
		{
			// The getter first looks for a VideoPlayer on the same object. Only when there is none
			// does it add one set up for URL playback without rendering, with audio track 0 sent
			// to a new AudioSource, which volumn later writes to.
			if (videoPlayer == null)
			{
				videoPlayer = base.gameObject.GetComponent<VideoPlayer>();
				if (videoPlayer == null)
				{
					videoPlayer = base.gameObject.AddComponent<VideoPlayer>();
					videoPlayer.source = VideoSource.Url;
					videoPlayer.renderMode = VideoRenderMode.APIOnly;
					videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
					AudioSource audioSource = base.gameObject.AddComponent<AudioSource>();
					videoPlayer.SetTargetAudioSource(0, audioSource);
				}
			}
			return videoPlayer;
		}
	}

	public override bool isPlaying => vp.isPlaying;

	public override float length
	{
		get
		{
			// frameRate is 0 until a clip is prepared, and returning 0 avoids dividing by it. For
			// example, 900 frames at 30 fps gives a length of 30 seconds.
			if (vp.frameRate == 0f)
			{
				return 0f;
			}
			return (float)vp.frameCount / vp.frameRate;
		}
	}

	public override float time
	{
		get
		{
			if (vp.frameRate == 0f)
			{
				return 0f;
			}
			// For example, frame 45 at 30 fps reports 1.5 seconds.
			return (float)vp.frame / vp.frameRate;
		}
	}

	public override bool started => _started;

	public override bool loop
	{
		set
		{
			vp.isLooping = value;
		}
	}

	public override float volumn
	{
		set
		{
			vp.GetTargetAudioSource(0).volume = value;
		}
	}

	public override void PlayFromRemote(string url, bool play = true, Action playcallback = null, bool cache = false)
	{
		// When play is false the clip still prepares, and prepareCompleted pauses it at once.
		_pausedOnPrepare = !play;
		_playcallback = playcallback;
		if (cache)
		{
			string cacheFile = Singleton<DownloadManager>.instance.GenerateCacheFileName(url, suffix: false, extension: ".mp4");
			if (!System.IO.File.Exists(cacheFile))
			{
				Singleton<DownloadManager>.instance.DownloadLocal(url, ".mp4");
			}
			else
			{
				url = "file://" + cacheFile;
			}
		}
		_started = true;
		_videoPrepared = false;
		vp.enabled = true;
		vp.url = url;
		// Each handler removes itself after its first event; one left from an earlier play is
		// taken off first, so each is added once.
		vp.prepareCompleted -= prepareCompleted;
		vp.loopPointReached -= OnVideoStopped;
		vp.errorReceived -= errorReceived;
		vp.prepareCompleted += prepareCompleted;
		vp.loopPointReached += OnVideoStopped;
		vp.errorReceived += errorReceived;
		vp.Play();
	}

	public override void PlayLocal(string path, Action playcallback = null)
	{
		_playcallback = playcallback;
		_started = true;
		_pausedOnPrepare = false;
		_videoPrepared = false;
		vp.enabled = true;
		vp.url = "file://" + path;
		vp.prepareCompleted -= prepareCompleted;
		vp.loopPointReached -= OnVideoStopped;
		vp.errorReceived -= errorReceived;
		vp.prepareCompleted += prepareCompleted;
		vp.loopPointReached += OnVideoStopped;
		vp.errorReceived += errorReceived;
		vp.Play();
	}

	public override void PlayBundle(string path, Action playcallback = null)
	{
	}

	public override void Play()
	{
		// Before preparation, Play only clears the pending pause; the player's earlier Play call
		// starts playback once it is prepared.
		if (_videoPrepared)
		{
			vp.Play();
		}
		else
		{
			_pausedOnPrepare = false;
		}
	}

	public override void Pause()
	{
		if (_videoPrepared)
		{
			vp.Pause();
		}
		else
		{
			// Remembered until prepareCompleted, which then pauses the prepared player.
			_pausedOnPrepare = true;
		}
	}

	public override void Stop()
	{
		// Unlike Close, Stop leaves the player enabled and started still true.
		vp.Stop();
	}

	public override void Close()
	{
		vp.Stop();
		vp.enabled = false;
		_started = false;
	}

	public override void Seek(float time, Action callback)
	{
		_seekCallback = callback;
		// The target frame is frameRate times time, truncated: 2.5 s at 30 fps seeks to frame 75.
		// Each call adds one handler, which removes itself on the next seekCompleted. Playback
		// always resumes after a seek.
		vp.Pause();
		vp.seekCompleted += seekCompleted;
		vp.frame = (long)(vp.frameRate * time);
		vp.Play();
	}

	private void prepareCompleted(VideoPlayer vp)
	{
		_videoPrepared = true;
		if (_pausedOnPrepare)
		{
			// _videoPrepared is already true here, so Pause goes straight to the player.
			Pause();
			_pausedOnPrepare = false;
		}
		// Fires once per play call; PlayFromRemote and PlayLocal subscribe it again.
		vp.prepareCompleted -= prepareCompleted;
		if (_playcallback != null)
		{
			MainLogic.Instance.Post(_playcallback);
		}
	}

	private void seekCompleted(VideoPlayer vp)
	{
		vp.seekCompleted -= seekCompleted;
		if (_seekCallback != null)
		{
			MainLogic.Instance.Post(_seekCallback);
		}
	}

	private void errorReceived(VideoPlayer vp, string message)
	{
		vp.errorReceived -= errorReceived;
		if (errorCallback != null)
		{
			// Runs directly on the VideoPlayer event, not through MainLogic.Post.
			errorCallback();
		}
	}

	public void OnVideoStopped(VideoPlayer source)
	{
		// Unsubscribes through the vp property rather than the source parameter. With looping on,
		// the end callback fires only at the first loop point.
		vp.loopPointReached -= OnVideoStopped;
		if (endCallback != null)
		{
			MainLogic.Instance.Post(endCallback);
		}
	}
}
