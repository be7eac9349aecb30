// Stand-in for UnityEngine.Video.VideoPlayer: no decoder, so a reachable URL plays as a video of zero frames
// (prepareCompleted, then loopPointReached on the next frames); a missing file or empty URL raises errorReceived.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Video
{
	public enum VideoSource { VideoClip, Url }
	public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }
	public enum VideoAudioOutputMode { None, AudioSource, Direct, APIOnly }

	public sealed partial class VideoPlayer : Behaviour
	{
		public delegate void EventHandler(VideoPlayer source);
		public delegate void ErrorEventHandler(VideoPlayer source, string message);
		internal static readonly List<VideoPlayer> s_Playing = new List<VideoPlayer>();
		readonly Dictionary<ushort, AudioSource> m_Targets = new Dictionary<ushort, AudioSource>();
		bool m_Prepared, m_Playing, m_Seeking;

		public event EventHandler prepareCompleted, loopPointReached, seekCompleted;
		public event ErrorEventHandler errorReceived;

		public VideoSource source { get; set; }
		public VideoRenderMode renderMode { get; set; }
		public VideoAudioOutputMode audioOutputMode { get; set; }
		public string url { get; set; }
		public bool isLooping { get; set; }
		public bool isPlaying => m_Playing;
		public float frameRate => 0f;
		public ulong frameCount => 0;
		public long frame { get { return 0; } set { m_Seeking = true; Track(); } }
		public void SetTargetAudioSource(ushort trackIndex, AudioSource source) => m_Targets[trackIndex] = source;
		public AudioSource GetTargetAudioSource(ushort trackIndex) => m_Targets.TryGetValue(trackIndex, out AudioSource s) ? s : null;
		public void Play() { m_Playing = true; Track(); }
		public void Pause() { m_Playing = false; }
		public void Stop() { m_Playing = false; m_Prepared = false; s_Playing.Remove(this); }
		void Track() { if (!s_Playing.Contains(this)) s_Playing.Add(this); }

		internal static void Tick()
		{
			foreach (VideoPlayer v in s_Playing.ToArray())
			{
				if (v.m_Destroyed) { s_Playing.Remove(v); continue; }
				if (!v.m_Prepared)
				{
					string u = v.url ?? "";
					bool missing = u.Length == 0 || u.StartsWith("file://", StringComparison.OrdinalIgnoreCase) && !File.Exists(Uri.UnescapeDataString(u.Substring(7)));
					if (missing) { v.m_Playing = false; s_Playing.Remove(v); v.errorReceived?.Invoke(v, "Can't play movie [" + u + "]"); continue; }
					v.m_Prepared = true;
					v.prepareCompleted?.Invoke(v);
					continue;
				}
				if (v.m_Seeking) { v.m_Seeking = false; v.seekCompleted?.Invoke(v); continue; }
				if (!v.m_Playing) continue;
				if (!v.isLooping) { v.m_Playing = false; s_Playing.Remove(v); }
				v.loopPointReached?.Invoke(v);
			}
		}
	}
}
