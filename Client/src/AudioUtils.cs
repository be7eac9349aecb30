/*
 * Loads audio clips from a URL or a local file through coroutines run on NativeBridge.instance.
 * Each decoded clip goes to a callback, or a notice code is shown when loading fails. The clip
 * type for remote audio is picked from the URL's ending. A nested WAV class parses 16-bit PCM
 * bytes into per-channel float arrays, which OnWavLoaded turns into a mono AudioClip.
 * TryAddAudioController picks one of two bridge components by a static flag.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;
using hcore;

public class AudioUtils
{
    /// <summary>
    /// Read on every call of TryAddAudioController, so changing it affects only controllers added
    /// afterwards.
    /// </summary>
    public static bool UseVideoPlayerAudio = false;
    public static AudioController TryAddAudioController(GameObject obj)
    {
        if (UseVideoPlayerAudio)
            return obj.TryAddComponent<VideoPlayerAudioBridge>();
        else
            return obj.TryAddComponent<AudioSourceBridge>();
    }

    public static void LoadRemoteAudio(string url, Action<AudioClip> callback)
    {
        NativeBridge.instance.StartCoroutine(LoadRemoteAudioImp(url, callback));
    }

    static IEnumerator LoadRemoteAudioImp(string url, Action<AudioClip> callback)
    {
        WWW www = new WWW(url);
        LogSystem<GameLog>.Debug(www.url);
        yield return www;
        // An error is only logged; the code still tries to build a clip, and a null result below
        // ends the coroutine without calling back.
        if (!string.IsNullOrEmpty(www.error))
            LogSystem<GameLog>.Debug(www.error);
        AudioClip audio = null;
        // The match is case-sensitive, so any ending other than a lowercase .mp3 or .wav leaves
        // audio null; both types are requested as a 3D, streamed clip.
        if (url.EndsWith(".mp3"))
            audio = www.GetAudioClip(true, true, AudioType.MPEG);
        else if (url.EndsWith(".wav"))
            audio = www.GetAudioClip(true, true, AudioType.WAV);

        if (audio == null)
        {
            Utils.PopUpNotice("#579");
            yield break;
        }
        if (callback != null)
            callback(audio);
    }

    public static void LoadLocalAudio(string fileName, Action<AudioClip> callback)
    {
        NativeBridge.instance.StartCoroutine(WaitLoadLocalAudio(fileName, callback));
    }

    static IEnumerator WaitLoadLocalAudio(string fileName, Action<AudioClip> callback)
    {
        WWW www = new WWW(BasePlatform.instance.GetLocalUrl(fileName));
        yield return www;
        // The clip is checked before the file ending, so an unreadable file gets notice #506 even
        // if its name ends in neither .mp3 nor .wav.
        if (www.GetAudioClip() == null)
        {
            Utils.PopUpNotice("#506");
            yield break;
        }
        if (fileName.EndsWith(".mp3") || fileName.EndsWith(".wav"))
            callback(www.GetAudioClip());
        else
        {
            Utils.PopUpNotice("#507");
        }
            

    }

    /// <summary>
    /// Builds a single-channel clip from the left channel only, so a stereo file loses its right
    /// channel; length and rate come from the parsed header.
    /// </summary>
    static void OnWavLoaded(byte[] wavdata, Action<AudioClip> callback)
    {
        var wav = new WAV(wavdata);
        Debug.Log(wav);
        var clip = AudioClip.Create("testSound", wav.SampleCount, 1, wav.Frequency, false, false);
        clip.SetData(wav.LeftChannel, 0);
        callback(clip);
    }

    /// <summary>
    /// WAV file to AudioClip converter
    /// </summary>
    public class WAV
    {
        private float[] leftChannel;
        private float[] rightChannel;
        private int channelCount;
        private int sampleCount;
        private int frequency;
        /// <summary>
        /// Reads a little-endian signed 16-bit sample and scales it to about -1..1: bytes 0x00,
        /// 0x80 give -32768 and -1.0, and 0xFF, 0x7F give 32767 and just under 1.
        /// </summary>
        private static float bytesToFloat(byte firstByte, byte secondByte)
        {
            short s = (short)((secondByte << 8) | firstByte);
            return s / 32768.0f;
        }

        /// <summary>
        /// Assembles four bytes from offset in little-endian order, e.g. 0x44, 0xAC, 0x00, 0x00
        /// give 44100.
        /// </summary>
        private static int bytesToInt(byte[] bytes, int offset = 0)
        {
            int value = 0;
            for (int i = 0; i < 4; i++)
            {
                value |= bytes[offset + i] << (i * 8);
            }
            return value;
        }

        private static Byte[] GetBytes(string filename)
        {
            return File.ReadAllBytes(filename);
        }

        public float[] LeftChannel
        {
            get
            {
                return this.leftChannel;
            }
            internal set
            {
                leftChannel = value;
            }
        }

        public float[] RightChannel
        {
            get
            {
                return this.rightChannel;
            }
            internal set
            {
                this.rightChannel = value;
            }
        }

        public int ChannelCount
        {
            get
            {
                return this.channelCount;
            }
            internal set
            {
                this.channelCount = value;
            }
        }

        public int SampleCount
        {
            get
            {
                return this.sampleCount;
            }
            internal set
            {
                this.sampleCount = value;
            }

        }

        public int Frequency
        {
            get
            {
                return this.frequency;
            }
            internal set
            {
                this.frequency = value;
            }

        }

        public WAV(string filename) : this(GetBytes(filename)) {}

        public WAV(Byte[] wav)
        {

            // Determine if mono or stereo
            this.ChannelCount = wav[22];     // Forget byte 23 as 99.999% of WAVs are 1 or 2 channels

            // Get the frequency
            this.Frequency = bytesToInt(wav, 24);

            // Get past all the other sub chunks to get to the data subchunk:
            int pos = 12;   // First Subchunk ID from 12 to 16

            // Keep iterating until we find the data chunk (i.e. 64 61 74 61 ...... (i.e. 100 97 116 97 in decimal))
            while (!(wav[pos] == 100 && wav[pos + 1] == 97 && wav[pos + 2] == 116 && wav[pos + 3] == 97))
            {
                // Each chunk is a 4-byte ID, a 4-byte little-endian size and its body; a chunk of
                // size 16 at 12 moves pos to 16 + 4 + 16 = 36.
                pos += 4;
                int chunkSize = wav[pos] + wav[pos + 1] * 256 + wav[pos + 2] * 65536 + wav[pos + 3] * 16777216;
                pos += 4 + chunkSize;
            }
            // The data chunk's size follows its ID; skipping the ID and size leaves pos at the
            // first sample.
            int dataSize = bytesToInt(wav, pos + 4);
            pos += 8;

            // Pos is now positioned to start of actual sound data.
            this.SampleCount = dataSize / 2;     // 2 bytes per sample (16 bit sound mono)
            // Counts frames, not bytes: 4000 data bytes are 2000 mono samples, or 1000 stereo
            // frames.
            if (ChannelCount == 2) SampleCount /= 2;        // 4 bytes per sample (16 bit stereo)

            // Allocate memory (right will be null if only mono sound)
            LeftChannel = new float[SampleCount];
            if (ChannelCount == 2) RightChannel = new float[SampleCount];
            else RightChannel = null;

            // Write to float array/s; only whole frames of the data chunk are read, and chunks after
            // it are left out.
            int i = 0;
            // Samples are interleaved, so in stereo each frame reads left then right and pos
            // advances 4 bytes per frame.
            while (i < SampleCount)
            {
                LeftChannel[i] = bytesToFloat(wav[pos], wav[pos + 1]);
                pos += 2;
                if (ChannelCount == 2)
                {
                    RightChannel[i] = bytesToFloat(wav[pos], wav[pos + 1]);
                    pos += 2;
                }
                i++;
            }
        }

        public override string ToString()
        {
            return string.Format("[WAV: LeftChannel={0}, RightChannel={1}, ChannelCount={2}, SampleCount={3}, Frequency={4}]", LeftChannel, RightChannel, ChannelCount, SampleCount, Frequency);
        }
    }
}
