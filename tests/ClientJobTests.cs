using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static BootedGame;

// The client jobs (J23-J39) from their starts in the booted game: events, public calls, taps.
[Collection(BootedGame.Collection)]
public class ClientJobTests
{
    /// <summary>
    /// Gives the tests access to the log lines the game has written since boot.
    /// </summary>
    readonly BootedGame game;
    /// <summary>
    /// xUnit creates a new class instance for every test, so each test gets its own folder under
    /// the temp path, named with a random file name.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "client_" + Path.GetRandomFileName());

    public ClientJobTests(BootedGame game)
    {
        this.game = game;
        Directory.CreateDirectory(dir);
    }

    static bool Shown<T>() where T : UIBehavior => UIBehavior.IsShow<T>();
    static string Text(string key) => StrDictionary.ParseStr(key);
    static string Toast => Shown<PopupNoticeUIBehavior>() ? Wnd<PopupNoticeUIBehavior>().MessageLabel.text : null;

    // a silent 8-bit mono WAV of the given length
    string Wav(string name, float seconds, int rate = 8000)
    {
        // One byte per sample for 8-bit mono; 3 seconds at 8000 Hz gives 24000 data bytes.
        int n = (int)(seconds * rate);
        var b = new List<byte>();
        // Writes v little-endian in size bytes, as RIFF headers require.
        void Int(int v, int size) { for (int i = 0; i < size; i++) b.Add((byte)(v >> (8 * i))); }
        // The RIFF size counts everything after its own field: 4 bytes for WAVE, 24 for the fmt
        // chunk and 8 for the data header, hence 36 + n.
        b.AddRange(Encoding.ASCII.GetBytes("RIFF")); Int(36 + n, 4); b.AddRange(Encoding.ASCII.GetBytes("WAVEfmt "));
        // fmt chunk: size 16, PCM format 1, one channel, the sample rate, a byte rate equal to the
        // rate (one byte per sample), block align 1 and 8 bits per sample.
        Int(16, 4); Int(1, 2); Int(1, 2); Int(rate, 4); Int(rate, 4); Int(1, 2); Int(8, 2);
        // 128 is the midpoint of unsigned 8-bit samples, so every sample is silence.
        b.AddRange(Encoding.ASCII.GetBytes("data")); Int(n, 4); b.AddRange(Enumerable.Repeat((byte)128, n));
        return Save(name, b.ToArray());
    }

    // silent MPEG-1 layer III frames (44.1 kHz mono, 1152 samples each)
    string Mp3(string name, int frames)
    {
        // Each frame is a 4-byte header followed by 100 zero bytes. 383 frames × 1152 samples /
        // 44100 Hz comes to about 10.005 s, which is the length the music test checks to one
        // decimal place.
        var b = new List<byte>();
        for (int i = 0; i < frames; i++) { b.AddRange(new byte[] { 0xFF, 0xFB, 0x10, 0xC0 }); b.AddRange(new byte[100]); }
        return Save(name, b.ToArray());
    }

    string Png(string name, int w, int h)
    {
        // Only the size matters here; the texture's default pixels are encoded as they stand.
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

    // back to the table's tracks
    static void RestartMusic()
    {
        // PlayNext picks from the table again, and Run gives the clip time to load and start
        // before callers check it.
        LocalMusicManager.instance.PlayNext();
        Run(0.2f);
    }

    [Fact]
    public void MusicPlaysTheTableTracksAndFollowsPauseAndVolume()
    {
        LocalMusicManager music = LocalMusicManager.instance;
        AudioSource source = music.GetComponent<AudioSource>();
        RestartMusic();
        Assert.True(source.isPlaying);
        Assert.Contains(music.musicData, music.SystemMusicList);
        // Compared to one decimal place, because the table's length and the loaded clip's length
        // need not match exactly.
        Assert.Equal(music.musicData.length, source.clip.length, 1);

        Send(new E_PauseBGMusic());
        // The time is taken at the pause; it must still be the same a second later, which shows
        // the track is paused rather than running on.
        float paused = source.time;
        Run(1);
        Assert.False(source.isPlaying);
        Assert.Equal(paused, source.time);
        Send(new E_PlayBGMusic());
        Assert.True(source.isPlaying);
        // The system volume setting drives the player's source directly and is set back to 1 so
        // later tests hear full volume.
        SoundManager.Instance.SystemVolumn = 0.5f;
        Assert.Equal(0.5f, source.volume);
        SoundManager.Instance.SystemVolumn = 1f;

        // the next track starts as this one ends
        int changes = 0;
        music.OnMusicChanged += () => changes++;
        // Runs to the end of the clip plus a 0.2 s margin, so exactly one track change falls
        // inside the run and the new track is still near its start.
        Run(source.clip.length - source.time + 0.2f);
        Assert.Equal(1, changes);
        Assert.True(source.isPlaying && source.time < 1.5f);
        // Clearing the delegate stops the counter from running in later tests on the shared
        // manager.
        music.OnMusicChanged = null;
    }

    [Fact]
    public void MusicPlayModesAndTheEmptyTableFallback()
    {
        LocalMusicManager music = LocalMusicManager.instance;
        List<LocalMusicData> list = music.SystemMusicList;
        // Entering a scene puts the player back to a known state before the modes are forced
        // through private fields.
        Send(new E_EnterSceneComplete());
        // SetField writes the private field by reflection, so no setter logic runs.
        SetField(music, "_musicPlayType", LocalMusicManager.MusicPlayType.Sequence);
        var picked = new List<LocalMusicData>();
        for (int i = 0; i < 3; i++) { music.PlayNext(); picked.Add(music.musicData); }
        // The expected picks alternate between the first two entries, so sequence play steps
        // forward and wraps around.
        Assert.Equal(new[] { list[1], list[0], list[1] }, picked);
        SetField(music, "_musicPlayType", LocalMusicManager.MusicPlayType.LoopOne);
        music.PlayNext();
        // LoopOne keeps the current track, which is list[1] after the sequence above.
        Assert.Same(list[1], music.musicData);

        // entering a scene goes back to random play
        Send(new E_EnterSceneComplete());
        Assert.Equal(LocalMusicManager.MusicPlayType.Random, music.musicPlayType);

        // An empty table makes the player fall back to a clip named BGM on some audio source.
        SetField(music, "_systemMusicList", new List<LocalMusicData>());
        music.PlayNext();
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.clip != null && s.clip.name == "BGM");
        // The field is set back to null before RestartMusic, so the table list is not left empty
        // for later tests.
        SetField(music, "_systemMusicList", null);
        RestartMusic();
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
        // 383 frames decode to about 10.005 s, which rounds to the 10 s expected.
        Assert.Equal(10f, source.clip.length, 1);
        Assert.True(source.isPlaying);

        // Each failure shows its own toast: a missing file gives #506, bytes that do not decode
        // give #507, and a remote address that cannot be reached gives #579.
        music.PlayMusic(new LocalMusicData("missing", Path.Combine(dir, "none.mp3"), 1, 0));
        Run(0.2f);
        Assert.Equal(Text("#506"), Toast);
        music.PlayMusic(new LocalMusicData("ogg", Save("c.ogg", new byte[10]), 1, 0));
        Run(0.2f);
        Assert.Equal(Text("#507"), Toast);
        // Nothing listens on port 1 of the loopback address, so the connection is refused.
        music.PlayMusic(new LocalMusicData("remote", "http://127.0.0.1:1/d.ogg", 1, 2));
        Run(0.5f);
        Assert.Equal(Text("#579"), Toast);
        RestartMusic();

        // 16-bit stereo: a data chunk of two and a half frames, then a LIST chunk; two frames are read
        byte[] stereo = Encoding.ASCII.GetBytes("RIFF\0\0\0\0WAVEfmt ").Concat(new byte[] { 16, 0, 0, 0, 1, 0, 2, 0, 0x40, 0x1F, 0, 0, 0, 0x7D, 0, 0, 4, 0, 16, 0 })
            .Concat(Encoding.ASCII.GetBytes("data")).Concat(new byte[] { 10, 0, 0, 0, 0, 0x40, 0, 0xC0, 0, 0x20, 0, 0, 0, 0x40 })
            .Concat(Encoding.ASCII.GetBytes("LIST\x04\0\0\0abcd")).ToArray();
        // Block align is 4, so the 10 data bytes hold two full frames and a half frame that is
        // dropped. 0x4000/32768 = 0.5 and 0x2000 gives 0.25 on the left; 0xC000 gives -0.5 and 0
        // gives 0 on the right. The RIFF size is left at 0, and the trailing LIST chunk must not
        // be read as samples.
        var wav = new AudioUtils.WAV(stereo);
        Assert.Equal(new[] { 0.5f, 0.25f }, wav.LeftChannel);
        Assert.Equal(new[] { -0.5f, 0f }, wav.RightChannel);

        // the video player's bridge, which AudioUtils picks when asked to
        AudioUtils.UseVideoPlayerAudio = true;
        // The flag is switched on only for this call and cleared at once, so other tests get the
        // usual controller.
        AudioController video = AudioUtils.TryAddAudioController(new GameObject("Video"));
        AudioUtils.UseVideoPlayerAudio = false;
        var calls = new List<string>();
        video.endCallback = () => calls.Add("end");
        video.errorCallback = () => calls.Add("error");
        // a second play before the first ends: one prepare and one end; then one error
        video.PlayLocal(Wav("v.wav", 1));
        // This play replaces the one before it while it is still pending, so only its callback
        // ("play") and a single "end" are recorded.
        video.PlayLocal(Wav("v.wav", 1), () => calls.Add("play"));
        Run(0.2f);
        video.Close();
        // A missing file leads only to the error callback.
        video.PlayLocal(Path.Combine(dir, "none.wav"));
        Run(0.2f);
        Assert.Equal(new[] { "play", "end", "error" }, calls);
        Object.Destroy(video.gameObject);
    }

    // ---- J24 loading screen, J30 help box over the HUD, J32 statistics of the start

    [Fact]
    public void LoadingScreenDuringSceneSwitchesAndHelpBoxPausesTheGame()
    {
        // These statistics are written while the game boots, before any test runs.
        Assert.Contains("Statistic: StartGame", game.Log);
        Assert.Contains("Statistic: LoadLocalResVer", game.Log);
        Assert.Contains("Statistic: ChangeLoginScene", game.Log);
        // The game type chosen here decides the loading label text that the next assertions
        // expect.
        GameLogic.CurGameType = 7;
        Singleton<GameSceneManager>.instance.ChangeScene(GameSceneManager.SceneType.L2_GAME, Vector3f.zero, "");
        LoadingUIBehavior loading = Wnd<LoadingUIBehavior>();
        Assert.True(Shown<LoadingUIBehavior>());
        Assert.Equal("塔防", loading.ProgressLabel.text);
        // One frame is enough to move the progress bar at least half way.
        Player.Boot.Frame();
        Assert.True(loading.SliderBar.value >= 0.5f);
        Run(0.5f);
        Assert.False(Shown<LoadingUIBehavior>());
        // The percentage text is reset once the loading window hides, ready for the next switch.
        Assert.Equal("0%", loading.SliderText.text);
        Assert.True(Shown<TowerDefenseGameUIBehavior>());
        OneMusicPlays();

        Send(new E_ShowHelpBox("Help", "#98"));
        Run(0.2f);
        // The help box stops game time while it is open, and closing it puts the time scale back
        // to 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(Text("#98"), Wnd<HelpBoxUIBehavior>().ContentLabel.text);
        // An empty title leaves the earlier title in place while the content is replaced.
        Send(new E_ShowHelpBox("", "more"));
        Assert.Equal("Help", Wnd<HelpBoxUIBehavior>().TitleLabel.text);
        Tap("HelpBoxUIBehavior/Close");
        Assert.False(Shown<HelpBoxUIBehavior>());
        Assert.Equal(1f, Time.timeScale);

        // The count is taken before the switch, so exactly one new ShowLoginPanel statistic is
        // expected for this return to the login scene.
        int before = game.Log.Count(l => l == "Statistic: ShowLoginPanel 1");
        Singleton<GameSceneManager>.instance.ChangeScene(GameSceneManager.SceneType.LOGIN, Vector3f.zero, "");
        Assert.True(Shown<LoadingUIBehavior>());
        Run(0.5f);
        Assert.False(Shown<LoadingUIBehavior>());
        Assert.True(Shown<PrivateLoginUIBehavior>());
        Assert.Equal(before + 1, game.Log.Count(l => l == "Statistic: ShowLoginPanel 1"));
        OneMusicPlays();
    }

    // the music player's track is the one background music: the scene starts none over it
    static void OneMusicPlays() =>
        Assert.Equal(new[] { LocalMusicManager.instance.GetComponent<AudioSource>() }, Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying));

    // ---- J27 waiting box, rotating waiting box, operation lock, progress bar

    [Fact]
    public void WaitingBoxesOperationLockAndProgressBar()
    {
        // A number is taken as a string table id and shows the same text as "#98".
        Send(new E_ShowWaitingBox(98));
        WaitingBoxUIBehavior box = Wnd<WaitingBoxUIBehavior>();
        Assert.Equal(Text("#98"), box.MessageLabel.text);
        // An empty message keeps the window shown but hides its visible root.
        Send(new E_ShowWaitingBox(""));
        Assert.True(Shown<WaitingBoxUIBehavior>() && !box.ObjRoot.activeSelf);
        Send(new E_HideWaitingBox());
        Assert.False(Shown<WaitingBoxUIBehavior>());

        Send(new E_ShowRotateWaitingBox(1, "wait"));
        Assert.Equal("wait", Wnd<RotateWaitingBoxUIBehavior>().DescLabel.text);
        // With 1 as its first argument, the rotating box closes by itself within 1.2 s.
        Run(1.2f);
        Assert.False(Shown<RotateWaitingBoxUIBehavior>());

        // the lock takes the touches meant for the window under it, until it is lifted or runs out
        Send(new E_DisableUIOperation(5));
        // The tap command writes where the touch landed, which shows the lock's mask caught it
        // instead of the login button.
        var output = new StringWriter();
        Player.Commands.Run("tap PrivateLoginUIBehavior/PhoneLoginPanel/Login", output);
        Assert.Contains("landed on DisableOperationUIBehavior/Mask", output.ToString());
        Send(new E_EnableUIOperation());
        Assert.False(Shown<DisableOperationUIBehavior>());
        // A lock of 1 runs out by itself before 1.2 s pass.
        Send(new E_DisableUIOperation(1));
        Run(1.2f);
        Assert.False(Shown<DisableOperationUIBehavior>());

        bool over = false;
        Send(new E_ShowProgressBar(1, 1f, "drain", () => over = true));
        ProgressBarUIBehavior bar = Wnd<ProgressBarUIBehavior>();
        Run(0.5f);
        // Half way through the one-second bar, the fill is near 0.5, and the range allows for
        // frame steps.
        Assert.InRange(bar.m_Progress.fillAmount, 0.3f, 0.7f);
        Assert.Equal("drain", bar.m_TextLabel.text);
        // The bar has run past its one second; the end callback has fired and the bar has hidden
        // itself.
        Run(0.7f);
        Assert.True(over);
        Assert.False(Shown<ProgressBarUIBehavior>());
        Send(new E_ShowProgressBar(0, 5f, "fill"));
        // Hiding ends the bar before its 5 s are over, and no callback was given.
        Send(new E_HideProgressBar());
        Assert.False(Shown<ProgressBarUIBehavior>());
    }

    // ---- J29 roll notice

    [Fact]
    public void RollNoticeServesTheHighestPriorityFirstAndHidesWhenEmpty()
    {
        // A lower number means a higher priority: "first" starts at once, "high" (0) comes before
        // "low" (4), and "ignored" (5) is never shown.
        Send(new E_RollNotice("first", 3));
        Send(new E_RollNotice("low", 4));
        Send(new E_RollNotice("high", 0));
        Send(new E_RollNotice("ignored", 5));
        RollNoticeUIBehavior roll = Wnd<RollNoticeUIBehavior>();
        Assert.True(roll.BackGround.activeSelf);
        var seen = new List<string>();
        // The 2000-frame cap ends the loop even if the board never hides.
        for (int i = 0; i < 2000 && roll.BackGround.activeSelf; i++)
        {
            // Records each text once, when it first appears.
            if (seen.LastOrDefault() != roll.objNoticeLables.text) seen.Add(roll.objNoticeLables.text);
            Player.Boot.Frame();
        }
        Assert.Equal(new[] { "first", "high", "low" }, seen);
        // When the queue is empty, the label is cleared and the background hidden.
        Assert.Equal("", roll.objNoticeLables.text);
    }

    // ---- J30 notice window, toast, protocol window

    [Fact]
    public void NoticeToastAndProtocolWindows()
    {
        Send(new E_ShowNoticeWnd("Title", "#98"));
        NoticeUIBehavior notice = Wnd<NoticeUIBehavior>();
        Assert.Equal(new[] { "Title", Text("#98") }, new[] { notice.TitleLabel.text, notice.TextLabel.text });
        Tap("NoticeUIBehavior/Close");
        Assert.False(Shown<NoticeUIBehavior>());

        Send(new E_ShowProtocalWnd("agreement"));
        Assert.Equal("agreement", Wnd<ProtocalWndUIBehavior>().ContentLabel.text);
        Tap("ProtocalWndUIBehavior/Close");
        Assert.False(Shown<ProtocalWndUIBehavior>());

        // a new toast takes the place of the one shown and starts its time again; it fades and closes
        Utils.PopUpNotice("#504");
        // Two seconds into the first toast, a new one replaces it.
        Run(2f);
        Send(new E_PopUpNotice2("#505"));
        Assert.Equal(Text("#505"), Toast);
        Run(2f);
        // Two seconds later the second toast is still shown, so its time started again when it
        // replaced the first; it is gone 3.5 s after its own show.
        Assert.Equal(Text("#505"), Toast);
        Run(1.5f);
        Assert.Null(Toast);
    }

    // ---- J31 debug information and log box

    [Fact]
    public void DebugLogBoxShowsAndClearsTheLog()
    {
        // The debug menu root starts hidden; the button handler opens it before the log box is
        // used.
        Assert.False(DebugInfo.instance.RootObj.activeSelf);
        DebugInfo.instance.OnBtnShowMenus();
        hcore.LogSystem<GameLog>.Info("debug line");
        DebugLogBoxUIBehavior.Show();
        Assert.Contains("debug line", Wnd<DebugLogBoxUIBehavior>().LogLabel.text);
        Tap("DebugLogBoxUIBehavior/Clear");
        Assert.Equal("", Wnd<DebugLogBoxUIBehavior>().LogLabel.text);
        // Clearing empties the stored log as well as the label.
        Assert.Equal("", DebugLogBoxUIBehavior.GetLog(100));
        Tap("DebugLogBoxUIBehavior/Close");
        Assert.False(Shown<DebugLogBoxUIBehavior>());
    }

    // ---- J32 exception reports and log upload

    [Fact]
    public void ExceptionsAreReportedAndLogsUploaded()
    {
        // The exception in posted work is caught and reported as a StatisticMessage log line
        // instead of ending the run.
        MainLogic.Instance.Post(() => throw new InvalidOperationException("broken work"));
        Run(0.1f);
        Assert.Contains(game.Log, l => l.StartsWith("StatisticMessage: System.InvalidOperationException: broken work"));

        int port = TestSupport.FreePort();
        using var http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        http.Start();
        // Answers the first request only and returns its method and raw body for the assertion.
        var received = http.GetContextAsync().ContinueWith(t =>
        {
            string body = new StreamReader(t.Result.Request.InputStream).ReadToEnd();
            t.Result.Response.Close();
            return t.Result.Request.HttpMethod + " " + body;
        });
        NativeBridge.instance.StartCoroutine(LogModule.SendLog("http://127.0.0.1:" + port + "/log", "a b&c"));
        // Waits up to 10 s for the upload, since it runs off the game loop.
        Assert.True(received.Wait(10000));
        // The body is exactly data= followed by the log text, with the space and & left as they
        // are.
        Assert.Equal("POST data=a b&c", received.Result);
    }

    // ---- J33 native bridge: splash, clipboard, file picker, picture tools

    [Fact]
    public void NativeBridgePicksFilesAndCopiesText()
    {
        // The splash is not shown in this run.
        Assert.False(AndroidDevice.SplashShown);
        NativeBridge.instance.CopyTextToClipboard("copied");
        Assert.Equal("copied", AndroidDevice.Clipboard);

        Texture picture = null;
        int waits = 0;
        // Counts the rotating waiting box events raised while the picture loads: exactly one is
        // expected, and the box is hidden by the time the load is done.
        Action<E_ShowRotateWaitingBox> onWait = e => waits++;
        EventManager.RegisterEventHandler(onWait);
        UploadFileUtil.LoadPicture((Texture t) => picture = t);
        Assert.Equal("image", AndroidDevice.ChooserType);
        // Choose answers the open chooser and returns true because a pick was pending.
        Assert.True(AndroidDevice.Choose(Png("p.png", 40, 30)));
        Run(0.3f);
        EventManager.RemoveEventHandler(onWait);
        Assert.Equal((40, 30, 1), (picture.width, picture.height, waits));
        Assert.False(Shown<RotateWaitingBoxUIBehavior>());

        string video = "";
        UploadFileUtil.LoadVideo(path => video = path);
        // Choosing null cancels: toast #504 appears and the video callback is never run. A second
        // Choose returns false because nothing is pending any more.
        Assert.True(AndroidDevice.Choose(null));
        Run(0.1f);
        Assert.Equal(Text("#504"), Toast);
        Assert.Equal("", video);
        Assert.False(AndroidDevice.Choose(null));

        // a picked file that is no image: notice #505 and no picture
        picture = null;
        // This overload's callback also receives bytes and a string; a file that is not an image
        // reaches no picture and shows toast #505.
        UploadFileUtil.LoadPicture((Texture t, byte[] b, string f) => picture = t);
        Assert.True(AndroidDevice.Choose(Save("bad.png", new byte[10])));
        Run(0.3f);
        Assert.Null(picture);
        Assert.Equal(Text("#505"), Toast);
        // from a web address as well
        int port = TestSupport.FreePort();
        using var http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        http.Start();
        // The listener answers one request with 10 zero bytes, which download but are no image, so
        // the texture stays null.
        http.GetContextAsync().ContinueWith(t => { t.Result.Response.OutputStream.Write(new byte[10]); t.Result.Response.Close(); });
        HttpWWW www = HttpWWW.CreateWWWMethod("http://127.0.0.1:" + port + "/p.png");
        Assert.True(GameLogicTests.StepUntil(() => www.isDone));
        Assert.Equal(10, www.bytes.Length);
        Assert.Null(www.texture);
    }

    [Fact]
    public void PictureToolsCropAndZoom()
    {
        var panel = new GameObject("Cut");
        panel.transform.SetParent(UIBehavior.Root, false);
        TextureCutPanel cut = panel.AddComponent<TextureCutPanel>();
        cut.Texture = new GameObject("Texture").AddComponent<UITexture>();
        cut.CutSprite = new GameObject("Frame").AddComponent<UISprite>();
        cut.CutSprite.gameObject.AddComponent<BoxCollider>();
        cut.LimitPanel = new GameObject("Limit").AddComponent<UIWidget>();
        foreach (UIWidget w in new UIWidget[] { cut.Texture, cut.CutSprite, cut.LimitPanel }) w.transform.SetParent(panel.transform, false);
        // An 800x400 source fitted into the 200x200 limit becomes 200x100, and the cut frame grows
        // to the shorter side, 100x100.
        cut.LimitPanel.width = cut.LimitPanel.height = 200;
        cut.CutSprite.width = cut.CutSprite.height = 50;
        var source = new Texture2D(800, 400);
        cut.SetTexture(source);
        Assert.Equal((200, 100, 100, 100), (cut.Texture.width, cut.Texture.height, cut.CutSprite.width, cut.CutSprite.height));
        // The frame is clamped to the texture: (200 - 100) / 2 = 50 is the furthest it can move
        // right.
        cut.OnCutDrag(new Vector2(500, 0));
        Assert.Equal(50f, cut.CutSprite.transform.localPosition.x);
        var jpg = new Texture2D(2, 2);
        // Cut returns encoded image bytes of the size asked for.
        Assert.True(jpg.LoadImage(cut.Cut(100, 100)));
        Assert.Equal((100, 100), (jpg.width, jpg.height));

        // the viewer zooms with two fingers while it is shown
        var view = new GameObject("Viewer");
        view.transform.SetParent(UIBehavior.Root, false);
        UIFreeTexture free = view.AddComponent<UIFreeTexture>();
        free.Texture = new GameObject("Texture").AddComponent<UITexture>();
        free.Texture.transform.SetParent(view.transform, false);
        free.LimitPanel = view.AddComponent<UIPanel>();
        free.LimitPanel.clipping = UIPanel.Clipping.SoftClip;
        free.LimitPanel.baseClipRegion = new Vector4(0, 0, 400, 300);
        // The 800x400 source is fitted to the 400-wide clip region.
        free.Show(source);
        Assert.Equal(400, free.Texture.width);
        // The fingers spread from 100 to 300 apart around the point, which zooms the texture past
        // its fitted width.
        Pinch(new Vector2(540, 360), 100, 300);
        Assert.True(free.Texture.width > 400);
        Object.Destroy(panel);
        Object.Destroy(view);
        // Run lets the destroys take effect before the touch setting is checked.
        Run(0.1f);
        Assert.False(TouchManager.EnableSingleTouch);
    }

    // two fingers spreading apart around a point, from one gap to another
    static void Pinch(Vector2 at, float from, float to)
    {
        for (int i = 0; i <= 10; i++)
        {
            // Each finger sits half the gap from the centre; with from 100, the first step puts
            // them 50 either side.
            float gap = Mathf.Lerp(from, to, i / 10f) / 2;
            // Only the first of the 11 frames begins the touches, and the rest move them.
            TouchPhase phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
            Input.touches = new[]
            {
                new Touch { fingerId = 0, position = at - new Vector2(gap, 0), phase = phase },
                new Touch { fingerId = 1, position = at + new Vector2(gap, 0), phase = phase },
            };
            Player.Boot.Frame();
        }
        // Clearing the touches and stepping one more frame ends the gesture.
        Input.touches = null;
        Player.Boot.Frame();
    }

    // ---- J34 icons

    [Fact]
    public void IconsTakeTheLatestRequestOfASlot()
    {
        UITexture slot = new GameObject("Icon").AddComponent<UITexture>();
        slot.width = 64;
        IconUtils.SetTexture("file://" + Png("a.png", 20, 20), slot);
        // Both loads finish, but only the later request for the slot is applied (b.png, 32x16).
        IconUtils.SetTexture("file://" + Png("b.png", 32, 16), slot);
        Run(0.3f);
        Assert.Equal((32, 16), (slot.mainTexture.width, slot.mainTexture.height));

        // a scene switch drops what is still on its way
        IconUtils.SetTextureRefixSize("file://" + Png("c.png", 100, 50), 50, 50, slot);
        // The scene switch drops the pending load, and the slot is left with no texture.
        Send(new E_SwitchSceneStart(1));
        Run(0.3f);
        Assert.Null(slot.mainTexture);
        IconUtils.SetTextureRefixSize("file://" + Png("c.png", 100, 50), 50, 50, slot);
        Run(0.3f);
        // A 100x50 image fitted into 50x50 keeps its aspect ratio: 50x25.
        Assert.Equal((50, 25), (slot.width, slot.height));

        UISprite vip = new GameObject("Vip").AddComponent<UISprite>();
        // VIP level 3 gives sprite v_3 in CommonAtlas.
        IconUtils.SetVipIcon(vip, 3);
        Assert.Equal(("CommonAtlas", "v_3"), (vip.atlas.name, vip.spriteName));
        IconUtils.SetAtlas(vip, "CommonAtlas", "vip_2");
        IconUtils.SetIcon(slot, "missing");
        Run(0.1f);
        // SetAtlas takes effect at once. An icon name that resolves to nothing leaves the slot's
        // texture null.
        Assert.Equal("vip_2", vip.spriteName);
        Assert.Null(slot.mainTexture);
        Object.Destroy(slot.gameObject);
        Object.Destroy(vip.gameObject);
    }

    // ---- J35 head boards

    [Fact]
    public void HeadBoardsFollowTheirCreature()
    {
        // The board is placed through the camera tagged MainCamera, so one is created here and
        // destroyed at the end.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        LogicObject obj = LogicObjectManager.instance.CreateLogicObject();
        AttrOwner attrs = obj.AddComponent<AttrOwner>();
        obj.AddComponent<Creature>();
        attrs.Attrs.Set(AttributeTypeDef.Name, "Wolf");
        attrs.CombatAttrs.Set(CombatAttrTypeDef.MaxHP, 100);
        attrs.Attrs.Set(AttributeTypeDef.CurHP, 100);
        var owner = new GameObject("Wolf");
        owner.transform.position = new Vector3(0, 0, 10);
        owner.AddComponent<HeadBoardOwnerGfx>().logicObject = obj;
        // The board is created during the frames after the owner gets its logic object.
        Run(0.1f);
        var board = (HeadBoardImp)owner.GetComponent<HeadBoardOwnerGfx>().headBoard;
        Assert.Equal(("Wolf", "100/100"), (board.NameLabel.text, board.HpText.text));
        Vector3 at = board.transform.position;
        owner.transform.position = new Vector3(-3, 0, 10);
        attrs.SetAttr(AttributeTypeDef.CurHP, 25);
        Run(0.1f);
        // Moving the owner left on screen moves the board left, since the board follows its
        // creature.
        Assert.True(board.transform.position.x < at.x);
        // 25 of 100 HP gives the text 25/100 and a fill of 0.25.
        Assert.Equal(("25/100", 0.25f), (board.HpText.text, board.HpPic.fillAmount));

        // hidden under a window with a blurred background
        Send(new E_ShowNoticeWnd("t", "c"));
        // A window with a blurred background hides the board, and closing it shows the board
        // again.
        Assert.False(board.gameObject.activeInHierarchy);
        Tap("NoticeUIBehavior/Close");
        Assert.True(board.gameObject.activeInHierarchy);

        obj.DispatchEvent(new E_Die());
        // The death event hides only the HP bar.
        Assert.False(board.HpBar.activeSelf);
        Object.Destroy(owner);
        Object.Destroy(camera.gameObject);
        Run(0.1f);
        // The board is destroyed with its owner. Unity's overloaded == is used because a destroyed
        // object is not a C# null.
        Assert.True(board == null);
    }

    // ---- J38 window hooks

    class CountAction : ScriptAction
    {
        /// <summary>
        /// Counts how many times the show or hide hook runs this action.
        /// </summary>
        public int runs;
        protected override void RunImp() { runs++; }
    }

    [Fact]
    public void WindowHooksSoundsShowParamsActionsAndMainCamera()
    {
        Send(new E_ShowNoticeWnd("t", "c"));
        NoticeUIBehavior notice = Wnd<NoticeUIBehavior>();
        // Two click handlers are expected on the close button.
        Assert.Equal(2, notice.transform.Find("Close").GetComponent<UIButton>().onClick.Count);
        Assert.Equal("toggle", UIBehavior.Root.Find("PrivateLoginUIBehavior/SetInfoPanel/Male").GetComponent<UIPlaySound>().audioClip.name);
        var bound = new GameObject("Bound");
        bound.transform.SetParent(notice.transform, false);
        UILabelVariable variable = bound.AddComponent<UILabelVariable>();
        variable.Label = bound.AddComponent<UILabel>();
        // Maps the show parameter named text to the label variable, so the notice's content ends
        // up in the label.
        bound.AddComponent<OnShowUIParams>().showParams = new[] { new OnShowUIParams.ShowParam { name = "text", variable = variable } };
        CountAction shown = bound.AddComponent<CountAction>(), hidden = bound.AddComponent<CountAction>();
        bound.AddComponent<OnShowUIAction>().Actions = new ScriptAction[] { shown };
        bound.AddComponent<OnHideUIAction>().Actions = new ScriptAction[] { hidden };
        Send(new E_ShowNoticeWnd("t", "bound text"));
        // Showing the notice again fills the label and runs the show action once.
        Assert.Equal(("bound text", 1), (variable.Label.text, shown.runs));
        Tap("NoticeUIBehavior/Close");
        // Closing plays the click clip through the NGUI Sound object and runs the hide action
        // once.
        Assert.Equal("click", GameObject.Find("NGUI Sound").GetComponent<AudioSource>().clip.name);
        Assert.Equal(1, hidden.runs);
        Object.Destroy(bound);

        // windows whose UIWnd row says so hide the main camera while they are on top
        var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // The login window's UIWnd row hides the main camera. The notice on top turns it back on,
        // and closing the notice turns it off again.
        UIBehavior.ShowUI<PrivateLoginUIBehavior>();
        Assert.False(camera.enabled);
        UIBehavior.ShowUIByName("NoticeUIBehavior", "t", "c");
        Assert.True(camera.enabled);
        Tap("NoticeUIBehavior/Close");
        Assert.False(camera.enabled);
        Object.Destroy(camera.gameObject);

        // the checks: the login window is over the whole screen and is not a scene window
        var overUI = new E_CheckOverUI(UICamera.GetScreenPoint(GameObject.Find("UI Root/PrivateLoginUIBehavior/PhoneLoginPanel/Login")));
        // The check events are answered by filling in their own fields, which are read after Send
        // returns.
        var pinch = new E_CheckCanPinchCamera();
        Send(overUI);
        Send(pinch);
        Assert.True(overUI.over);
        Assert.False(pinch.can);
    }

    // ---- J39 touch and joystick

    [Fact]
    public void TouchesBecomeGesturesUnlessOneFingerStartsOnAWidget()
    {
        var taps = new List<Vector2>();
        var drags = new List<Vector2>();
        float pinched = 0;
        Action<Vector2> onTap = taps.Add;
        TouchManager.DragHandler onDrag = (state, delta) => drags.Add(delta);
        TouchManager.PinchHandler onPinch = (state, delta) => pinched += delta;
        TouchManager.On_Tap += onTap;
        TouchManager.On_Drag += onDrag;
        TouchManager.On_Pinch += onPinch;
        // A tap at (20, 20) and a 100-pixel drag along x are on empty screen and become gestures;
        // the tap on the login button becomes none.
        Cmd("tapat 20 20");
        Cmd("drag 100 100 200 100");
        Tap("PrivateLoginUIBehavior/PhoneLoginPanel/Login");
        // with two fingers down every touch counts, though the first starts on the code input
        Assert.True(UICamera.Raycast(new Vector3(590, 360)));
        // At the start the left finger is at 640 - 50 = 590, which lies over a widget, yet with
        // two fingers down the pinch still counts.
        Pinch(new Vector2(640, 360), 100, 300);
        TouchManager.On_Tap -= onTap;
        TouchManager.On_Drag -= onDrag;
        TouchManager.On_Pinch -= onPinch;
        Assert.Equal(new[] { new Vector2(20, 20) }, taps);
        Assert.Equal(100f, drags.Sum(d => d.x), 1);
        // The gap grows by 200 pixels, and the reported pinch total is expected between 150 and
        // 200.
        Assert.InRange(pinched, 150f, 200f);
    }

    [Fact]
    public void JoystickShowsOnItsEventsAndReportsTheKnob()
    {
        // hidden under a window with a blurred background, shown again when it closes
        JoystickManagerImp manager = Object.FindObjectOfType<JoystickManagerImp>();
        // A window with a blurred background hides the joystick, and closing it shows the joystick
        // again.
        Send(new E_ShowNoticeWnd("t", "c"));
        Assert.False(manager.IsShow);
        Tap("NoticeUIBehavior/Close");
        Assert.True(manager.IsShow);
        var moves = new List<string>();
        JoystickManager.On_MoveStart = v => moves.Add("start");
        Vector2 moved = Vector2.zero;
        JoystickManager.On_Move = v => { moves.Add("move"); moved = v; };
        JoystickManager.On_MoveEnd = () => moves.Add("end");
        GameObject knob = manager._joystick.gameObject;
        knob.SendMessage("OnPress", true);
        // A drag of (300, 400) is 500 long in direction (0.6, 0.8). The knob is clamped to length
        // 100, giving (60, 80), and On_Move gets the direction.
        knob.SendMessage("OnDrag", new Vector2(300, 400));
        Assert.Equal((60f, 80f, 0.6f, 0.8f), (Mathf.Round(manager.Move.x), Mathf.Round(manager.Move.y), Mathf.Round(moved.x * 10) / 10, Mathf.Round(moved.y * 10) / 10));
        knob.SendMessage("OnPress", false);
        Assert.Equal(new[] { "start", "move", "end" }, moves);
        // Releasing ends the move and clears the moved flag.
        Assert.False(JoystickManager.IsJoystickMoved);
        Send(new E_HideJoyStick());
        Assert.False(manager.IsShow);
        // The static delegates are cleared so they do not fire in later tests.
        JoystickManager.On_MoveStart = JoystickManager.On_Move = null;
        JoystickManager.On_MoveEnd = null;
    }
}
