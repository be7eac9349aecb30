using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The game booted once as the Player boots it (fresh data folder, no game server); its log is kept.
/// The process's statics allow one boot, so every test that needs the booted game shares this.
/// </summary>
public sealed class BootedGame
{
    public const string Collection = "Booted game";
    public readonly List<string> Log = new List<string>();

    public BootedGame()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "player_" + Path.GetRandomFileName());
        Application.logMessageReceived += (text, stack, type) => Log.Add(text);
        Player.Boot.Start();
    }
}

[CollectionDefinition(BootedGame.Collection)]
public class BootedGameCollection : ICollectionFixture<BootedGame> { }

// The client jobs of issue 8 (J23-J39) from their starts in the booted game: events, public calls, taps.
[Collection(BootedGame.Collection)]
public class ClientJobTests
{
    readonly BootedGame game;
    readonly string dir = Path.Combine(Path.GetTempPath(), "client_" + Path.GetRandomFileName());

    public ClientJobTests(BootedGame game)
    {
        this.game = game;
        Directory.CreateDirectory(dir);
    }

    static void Run(float seconds) => Player.Boot.Run(seconds);
    static void Send(ModuleEvent e) => EventManager.DispatchEvent(e);
    static bool Shown<T>() where T : UIBehavior => UIBehavior.IsShow<T>();
    static T Wnd<T>() where T : UIBehavior => UIBehavior.Root.Find(typeof(T).Name).GetComponent<T>();
    static string Text(string key) => StrDictionary.ParseStr(key);
    static string Toast => Shown<PopupNoticeUIBehavior>() ? Wnd<PopupNoticeUIBehavior>().MessageLabel.text : null;

    static string Tap(string path)
    {
        var output = new StringWriter();
        Player.Commands.Run("tap " + path, output);
        return output.ToString();
    }

    static void SetField(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    // a silent 8-bit mono WAV of the given length
    string Wav(string name, float seconds, int rate = 8000)
    {
        int n = (int)(seconds * rate);
        var b = new List<byte>();
        void Int(int v, int size) { for (int i = 0; i < size; i++) b.Add((byte)(v >> (8 * i))); }
        b.AddRange(Encoding.ASCII.GetBytes("RIFF")); Int(36 + n, 4); b.AddRange(Encoding.ASCII.GetBytes("WAVEfmt "));
        Int(16, 4); Int(1, 2); Int(1, 2); Int(rate, 4); Int(rate, 4); Int(1, 2); Int(8, 2);
        b.AddRange(Encoding.ASCII.GetBytes("data")); Int(n, 4); b.AddRange(Enumerable.Repeat((byte)128, n));
        return Save(name, b.ToArray());
    }

    // silent MPEG-1 layer III frames (44.1 kHz mono, 1152 samples each)
    string Mp3(string name, int frames)
    {
        var b = new List<byte>();
        for (int i = 0; i < frames; i++) { b.AddRange(new byte[] { 0xFF, 0xFB, 0x10, 0xC0 }); b.AddRange(new byte[100]); }
        return Save(name, b.ToArray());
    }

    string Png(string name, int w, int h)
    {
        var tex = new Texture2D(w, h);
        return Save(name, tex.EncodeToPNG());
    }

    string Save(string name, byte[] data)
    {
        string path = Path.Combine(dir, name);
        File.WriteAllBytes(path, data);
        return path;
    }

    // ---- J23 local music player

    [Fact]
    public void MusicPlaysTheTableTracksAndFollowsPauseAndVolume()
    {
        LocalMusicManager music = LocalMusicManager.instance;
        AudioSource source = music.GetComponent<AudioSource>();
        Run(0.2f);
        Assert.True(source.isPlaying);
        Assert.Contains(music.musicData, music.SystemMusicList);
        Assert.Equal(music.musicData.length, source.clip.length, 1);

        Send(new E_PauseBGMusic());
        float paused = source.time;
        Run(1);
        Assert.False(source.isPlaying);
        Assert.Equal(paused, source.time);
        Send(new E_PlayBGMusic());
        Assert.True(source.isPlaying);
        SoundManager.Instance.SystemVolumn = 0.5f;
        Assert.Equal(0.5f, source.volume);
        SoundManager.Instance.SystemVolumn = 1f;

        // the next track starts as this one ends
        int changes = 0;
        music.OnMusicChanged += () => changes++;
        Run(source.clip.length - source.time + 0.2f);
        Assert.Equal(1, changes);
        Assert.True(source.isPlaying && source.time < 1.5f);
        music.OnMusicChanged = null;
    }

    [Fact]
    public void MusicPlayModesAndTheEmptyTableFallback()
    {
        LocalMusicManager music = LocalMusicManager.instance;
        List<LocalMusicData> list = music.SystemMusicList;
        SetField(music, "_musicPlayType", LocalMusicManager.MusicPlayType.Sequence);
        var picked = new List<LocalMusicData>();
        for (int i = 0; i < 3; i++) { music.PlayNext(); picked.Add(music.musicData); }
        Assert.Equal(new[] { list[1], list[0], list[1] }, picked);
        SetField(music, "_musicPlayType", LocalMusicManager.MusicPlayType.LoopOne);
        music.PlayNext();
        Assert.Same(list[1], music.musicData);

        // entering a scene goes back to random play
        Send(new E_EnterSceneComplete());
        Assert.Equal(LocalMusicManager.MusicPlayType.Random, music.musicPlayType);

        SetField(music, "_systemMusicList", new List<LocalMusicData>());
        music.PlayNext();
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.clip != null && s.clip.name == "BGM");
        SetField(music, "_systemMusicList", null);
        music.PlayNext();
        Run(0.2f);
    }

    [Fact]
    public void MusicFromFilesAndTheNoticesOfBadOnes()
    {
        LocalMusicManager music = LocalMusicManager.instance;
        AudioSource source = music.GetComponent<AudioSource>();
        music.PlayMusic(new LocalMusicData("wav", Wav("a.wav", 3), 3, 0));
        Run(0.2f);
        Assert.Equal(3f, source.clip.length, 2);
        music.PlayMusic(new LocalMusicData("mp3", "file://" + Mp3("b.mp3", 383), 10, 2));
        Run(0.2f);
        Assert.Equal(10f, source.clip.length, 1);
        Assert.True(source.isPlaying);

        music.PlayMusic(new LocalMusicData("missing", Path.Combine(dir, "none.mp3"), 1, 0));
        Run(0.2f);
        Assert.Equal(Text("#506"), Toast);
        music.PlayMusic(new LocalMusicData("ogg", Save("c.ogg", new byte[10]), 1, 0));
        Run(0.2f);
        Assert.Equal(Text("#507"), Toast);
        music.PlayMusic(new LocalMusicData("remote", "http://127.0.0.1:1/d.ogg", 1, 2));
        Run(0.5f);
        Assert.Equal(Text("#579"), Toast);
        music.PlayNext();
        Run(3.5f);
    }
}
