// Stand-in for Unity's MP3 import: an MPEG audio clip gets its rate, channels and length from its frames (read with NLayer).
using System;
using System.IO;

namespace UnityEngine
{
	public partial class AudioClip
	{
		// clip keeps only its name when the data is not MPEG audio
		internal static AudioClip FromMpeg(byte[] data, AudioClip clip)
		{
			if (data == null || data.Length == 0) return clip;
			try
			{
				using var mp3 = new NLayer.MpegFile(new MemoryStream(data));
				clip.frequency = mp3.SampleRate;
				clip.channels = mp3.Channels;
				clip.samples = (int)Math.Round(mp3.Duration.TotalSeconds * mp3.SampleRate);
			}
			catch (InvalidDataException) { }
			return clip;
		}
	}
}
