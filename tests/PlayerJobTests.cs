/*
 * Runs the Player program end to end from scripted console sessions and checks the screens it
 * prints. PlayerRuns is shared through xUnit's class fixture, so the server starts once and each
 * script runs at most once, in its own process, with its whole output kept. PlayerJobTests cuts
 * that output at the "# name" markers into the blocks printed by each show, then asserts on the
 * widget lines in them. The second start needs the first start's data folder, so it forces the
 * first run; the level run uses its own folder. Disposing the fixture stops the server and deletes
 * both folders.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The game server stand-in on a free port, and the Player program run as a person runs it: a fresh
/// process fed typed lines on standard input, its data in a folder of its own; `show` prints the screen.
/// The first start plays the login screen into the game; the second start runs on the same folder;
/// the level run is a new player's, in a folder of its own, who enters the game and plays the level's HUD.
/// </summary>
public sealed class PlayerRuns : IDisposable
{
    /// <summary>
    /// Window prefixes that the scripts join with panel and widget names to build the paths the
    /// type, tap, slide and submit commands address.
    /// </summary>
    const string P = "PrivateLoginUIBehavior/", H = "TowerDefenseGameUIBehavior/", Box = "MessageBoxUIBehavior/Buttons/", Input = "InputBoxUIBehavior/", Mode = "GameModeSettingUIBehavior/";

    /// <summary>
    /// Lines starting with "# " are part markers that Shows searches for, and every show after a
    /// marker belongs to that part. In J1 code the first show comes right after the request, then
    /// "wait 3" and "wait 27" place the next two at 3 and 30 seconds. In J26 the text "a1b2c3d4e5"
    /// is typed into the input box so its digit filter and length limit can be checked.
    /// </summary>
    static readonly string[] FirstStart =
    {
        "# boot", "show",
        "# J1 bad phone", "type " + P + "PhoneLoginPanel/Phone 12345", "tap " + P + "PhoneLoginPanel/ReqCode", "show",
        "# J1 code", "type " + P + "PhoneLoginPanel/Phone 13900000001", "tap " + P + "PhoneLoginPanel/ReqCode", "show", "wait 3", "show", "wait 27", "show",
        "# J3", "type " + P + "PhoneLoginPanel/Code 123456", "tap " + P + "PhoneLoginPanel/Login", "show",
        "# J4", "tap " + P + "SetInfoPanel/Female", "show", "tap " + P + "SetInfoPanel/Random", "show",
        "type " + P + "SetInfoPanel/Name Tester", "tap " + P + "SetInfoPanel/Confirm", "show",
        "# J5 open", "tap " + P + "AutoLoginPanel/Setting", "show",
        "# J20", "slide " + P + "SettingPanel/Volume 0.3", "show",
        "# J19", "type " + P + "SettingPanel/ExchangeCode GIFT100", "tap " + P + "SettingPanel/UseCode", "wait 1", "show",
        "type " + P + "SettingPanel/ExchangeCode NOPE", "tap " + P + "SettingPanel/UseCode", "show", "tap " + Box + "Btn1", "show",
        "# J5 close", "tap " + P + "SettingPanel/Back", "show",
        "# J6", "tap " + P + "AutoLoginPanel/EnterGame", "show",
        "# J25", "tap " + H + "ToolPanel/Tool0", "show", "tap " + Box + "Btn1", "show",
        "tap " + H + "ToolPanel/Tool0", "tap " + Box + "Btn2", "show", "tap " + H + "AddDiamond", "show", "tap " + Box + "Btn1", "show",
        "# J26", "tap " + H + "SetLevel", "show", "type " + Input + "Input a1b2c3d4e5", "show", "tap " + Input + "Cancel", "show",
        "tap " + H + "SetLevel", "show", "type " + Input + "Input 0", "tap " + Input + "Confirm", "show",
        "# J28", "tap " + H + "SetLevel", "type " + Input + "Input 2", "submit " + Input + "Input", "show", "wait 6", "show",
    };

    /// <summary>
    /// Has no login steps, because it relies on the account FirstStart left in the same folder; its
    /// J2 part gives two shows, the screen on start and the settings panel.
    /// </summary>
    static readonly string[] SecondStart = { "# J2", "show", "tap " + P + "AutoLoginPanel/Setting", "show" };

    /// <summary>
    /// Signs in a second phone number from an empty folder, so code, profile and enter-game run
    /// with no show before the first marker; only parts J21 and J16 are read.
    /// </summary>
    static readonly string[] LevelRun =
    {
        "type " + P + "PhoneLoginPanel/Phone 13900000002", "tap " + P + "PhoneLoginPanel/ReqCode",
        "type " + P + "PhoneLoginPanel/Code 123456", "tap " + P + "PhoneLoginPanel/Login",
        "tap " + P + "SetInfoPanel/Confirm", "tap " + P + "AutoLoginPanel/EnterGame",
        "# J21", "show", "drag 640 360 700 360", "show",
        "# J16", "tap " + H + "SetMode", "show", "tap " + Mode + "Container/Mode2", "tap " + Mode + "Set", "show",
    };

    readonly GameServer.GameServerHost server;
    readonly string url;
    /// <summary>
    /// A random name per fixture, so parallel or leftover runs never share data; the level run uses
    /// the same name with "_level" appended.
    /// </summary>
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "player_" + Path.GetRandomFileName());
    /// <summary>
    /// Each holds one script's full output; Lazy runs a script only when a test first asks for it,
    /// and later tests reuse the same text.
    /// </summary>
    readonly Lazy<string> first, second, level;

    public PlayerRuns()
    {
        // The url is passed to every Player process as GAME_SERVER_URL.
        server = TestSupport.StartServer(out url);
        Directory.CreateDirectory(dataPath);
        first = new Lazy<string>(() => Play(dataPath, FirstStart));
        // Reading first.Value before playing makes sure the first start has written its data to
        // dataPath, whatever order the tests run in; its value is discarded.
        second = new Lazy<string>(() => { var unused = first.Value; return Play(dataPath, SecondStart); });
        // The folder is created inside the lambda, so it exists only if a level test runs; Dispose
        // deletes it only when it exists.
        level = new Lazy<string>(() => Play(Directory.CreateDirectory(dataPath + "_level").FullName, LevelRun));
    }

    public void Dispose()
    {
        server.Stop();
        // Deletes recursively, and skips a folder that was never created.
        foreach (string dir in new[] { dataPath, dataPath + "_level" })
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    /// <summary>
    /// What `show` printed in the marked part ("# name") of a start, one block per show. A tap that
    /// misses its widget fails here.
    /// </summary>
    public List<string> Shows(string name, bool secondStart = false) => Shows(secondStart ? second.Value : first.Value, name);

    /// <summary>
    /// Same slicing as Shows, over the level run's output.
    /// </summary>
    public List<string> LevelShows(string name) => Shows(level.Value, name);

    static List<string> Shows(string output, string name)
    {
        // Lines starting with "> " are treated as echoed commands, so a marker shows up as "> #
        // name" on its own line. The trailing "\n" stops a name such as "J2" from matching the
        // start of a longer one such as "J20".
        int start = output.IndexOf("> # " + name + "\n", StringComparison.Ordinal);
        Assert.True(start >= 0, "no part " + name + " in:\n" + output);
        // The part runs up to the next marker or to the end of the output; searching from start +
        // 4 skips this marker's own "> # ".
        int end = output.IndexOf("> # ", start + 4, StringComparison.Ordinal);
        string part = end < 0 ? output.Substring(start) : output.Substring(start, end - start);
        // The check covers the whole part, so a command that failed anywhere in it fails every
        // test that reads this part, not just the show that follows it.
        Assert.DoesNotMatch("no open widget|landed on|unknown command", part);
        var shows = new List<string>();
        bool inShow = false;
        foreach (string line in part.Split('\n'))
        {
            // Every "> " line ends the current block, and only "> show" opens a new empty one, so
            // output after tap, type or wait lines is dropped. For example, "> show", two lines,
            // "> tap …", one line gives one block of two lines.
            if (line.StartsWith("> ")) { inShow = line == "> show"; if (inShow) shows.Add(""); }
            else if (inShow) shows[^1] += line + "\n";
        }
        return shows;
    }

    /// <summary>Runs the Player on the lines, then quits; returns what it printed.</summary>
    string Play(string data, IEnumerable<string> lines)
    {
        // Uses the host named by DOTNET_HOST_PATH when the test host sets it, and otherwise
        // "dotnet" from PATH.
        var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            StandardOutputEncoding = Encoding.UTF8,
        };
        // Player.dll is expected next to the test assembly.
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
        start.Environment["GAME_SERVER_URL"] = url;
        start.Environment["UNITY_DATA_PATH"] = data;
        start.Environment.Remove("LOGIN_VERIFY_CODE"); // the sign-in code is the default one
        using Process p = Process.Start(start);
        // Both streams are drained asynchronously before any input is written, so a full pipe
        // cannot stall the child while the test waits on it.
        var output = p.StandardOutput.ReadToEndAsync();
        var log = p.StandardError.ReadToEndAsync();
        // Sends the whole script in one write with quit appended; closing stdin afterwards means
        // the Player also sees end of input.
        p.StandardInput.Write(string.Join("\n", lines) + "\nquit\n");
        p.StandardInput.Close();
        // Two-minute limit. On timeout the whole process tree is killed, and whatever stdout was
        // read goes into the exception.
        if (!p.WaitForExit(120000))
        {
            p.Kill(true);
            throw new TimeoutException("the Player did not end:\n" + output.Result);
        }
        // A nonzero exit reports stderr, while stdout stays in the returned text.
        Assert.True(p.ExitCode == 0, "the Player failed:\n" + log.Result);
        // Turns CRLF into LF so the "\n" searches in Shows match on every platform.
        return output.Result.Replace("\r\n", "\n");
    }
}

// Issue 6: the jobs as a player plays them, through the Player program (see PlayerRuns).
public class PlayerJobTests : IClassFixture<PlayerRuns>
{
    readonly PlayerRuns runs;

    public PlayerJobTests(PlayerRuns runs) => this.runs = runs;

    /// <summary>
    /// Takes the text after "path = " up to the next quote or line end, skipping an optional
    /// opening quote, so an input's "Tester" and a toggle's on both come back bare; it returns ""
    /// when path is not found. The path is escaped, so a caption can be part of it.
    /// </summary>
    static string Value(string show, string path) => Regex.Match(show, Regex.Escape(path) + @" = ""?([^""\n]*)").Groups[1].Value;

    // the RandomName table's names of a type (1 surnames, 2 female and 3 male given names)
    static List<string> Names(int type) => File.ReadLines(Path.Combine(Resources.RootPath, "Table", "RandomName.txt")).Skip(1)
        .Select(l => l.Split('\t')).Where(c => c[0] == type.ToString()).Select(c => c[2]).ToList();

    /// <summary>
    /// True when the name is some surname followed by exactly one given name of givenType; every
    /// surname that is a prefix is tried, so a name that only begins with a valid pair fails.
    /// </summary>
    static bool IsName(string name, int givenType) => Names(1).Any(s => name.StartsWith(s) && Names(givenType).Contains(name.Substring(s.Length)));

    [Fact]
    public void Boot_TablesLoadAndTheLoginWindowOpens()
    {
        // The boot part has one show: the first screen before any input.
        string show = runs.Shows("boot")[0];
        Assert.StartsWith("[window] PrivateLoginUIBehavior\n", show);
        Assert.Contains("input  PrivateLoginUIBehavior/PhoneLoginPanel/Phone = \"\"", show);
        // the resend button's caption is StrDictionary row 501
        Assert.Contains("button PrivateLoginUIBehavior/PhoneLoginPanel/ReqCode \"获取登录码\"", show);
        Assert.DoesNotContain("AutoLoginPanel", show);
    }

    [Fact]
    public void J1_PhoneLogin_BadNumberNoticeThenCodeCountdownAndLogin()
    {
        Assert.Contains("label  PrivateLoginUIBehavior/Notice: 手机号格式错误", runs.Shows("J1 bad phone")[0]);
        List<string> code = runs.Shows("J1 code");
        Assert.Contains("label  PrivateLoginUIBehavior/Notice: 短信登录码发送成功", code[0]);
        // The caption counts down: 29 at the show right after the request, 26 after wait 3 (29 −
        // 3), and the plain caption again after 27 more seconds.
        Assert.Equal("\"29\"", Regex.Match(code[0], "ReqCode (.*)").Groups[1].Value);
        Assert.Equal("\"26\"", Regex.Match(code[1], "ReqCode (.*)").Groups[1].Value);
        Assert.Equal("\"获取登录码\"", Regex.Match(code[2], "ReqCode (.*)").Groups[1].Value);
        // the game server answered the login: the phone panel made way
        string login = runs.Shows("J3")[0];
        Assert.DoesNotContain("PhoneLoginPanel", login);
        Assert.DoesNotContain("MessageBoxUIBehavior", login);
    }

    [Fact]
    public void J2_SecondStart_RefreshesTheStoredAccountAndLogsIn()
    {
        // The first J2 show is the screen right after restart, before the Setting tap.
        string show = runs.Shows("J2", secondStart: true)[0];
        Assert.Contains("button PrivateLoginUIBehavior/AutoLoginPanel/EnterGame \"进入游戏\"", show);
        Assert.Contains("button PrivateLoginUIBehavior/AutoLoginPanel/Setting", show);
        Assert.DoesNotMatch("PhoneLoginPanel|SetInfoPanel|MessageBoxUIBehavior", show);
    }

    [Fact]
    public void J3_FirstLoginWithoutName_OpensTheProfilePanelWithARandomName()
    {
        string show = runs.Shows("J3")[0];
        // Right after login the male option is on, so the random name must use type 3 given names.
        Assert.True(IsName(Value(show, "SetInfoPanel/Name"), 3), show);
        Assert.Equal("on", Value(show, "SetInfoPanel/Male \"男\""));
        Assert.DoesNotContain("AutoLoginPanel", show);
    }

    [Fact]
    public void J4_RandomNameFollowsGender_ThenTheNameIsSet()
    {
        List<string> shows = runs.Shows("J4");
        // shows[0] comes after tapping Female and shows[1] after Random, and both must hold female
        // given names; shows[2] comes after Confirm.
        Assert.True(IsName(Value(shows[0], "SetInfoPanel/Name"), 2), shows[0]);
        Assert.Equal("on", Value(shows[0], "SetInfoPanel/Female \"女\""));
        Assert.True(IsName(Value(shows[1], "SetInfoPanel/Name"), 2), shows[1]);
        Assert.Contains("AutoLoginPanel/EnterGame", shows[2]);
        Assert.DoesNotContain("SetInfoPanel", shows[2]);
        // the server keeps the name: the second start shows it
        Assert.Contains("label  PrivateLoginUIBehavior/SettingPanel/Name: Tester", runs.Shows("J2", secondStart: true)[1]);
    }

    [Fact]
    public void J5_SettingsPanel_OpensWithTheNameAndCloses()
    {
        string open = runs.Shows("J5 open")[0];
        Assert.Contains("label  PrivateLoginUIBehavior/SettingPanel/Name: Tester", open);
        Assert.Contains("button PrivateLoginUIBehavior/SettingPanel/Back", open);
        Assert.DoesNotContain("AutoLoginPanel", open);
        string closed = runs.Shows("J5 close")[0];
        Assert.Contains("button PrivateLoginUIBehavior/AutoLoginPanel/Setting", closed);
        Assert.DoesNotContain("SettingPanel", closed);
    }

    [Fact]
    public void J19_ExchangeCode_AddsDiamondsWithACentreNotice_ABadOneShowsTheErrorBox()
    {
        // shows[0] is taken one second after the good code, shows[1] shows the error box for NOPE,
        // and shows[2] comes after its Btn1 is pressed.
        List<string> shows = runs.Shows("J19");
        Assert.Contains("label  CenterNoticeUIBehavior/Notice1/Label: 使用成功，您获得了100钻石！", shows[0]);
        Assert.Contains("label  MessageBoxUIBehavior/Text: 使用失败，兑换码已经使用或兑换码错误！错误码：", shows[1]);
        Assert.DoesNotContain("MessageBoxUIBehavior", shows[2]);
        // 100 to start with, 100 from the code
        Assert.Contains("label  TowerDefenseGameUIBehavior/Diamond: 200", runs.Shows("J6")[0]);
    }

    [Fact]
    public void J20_VolumeSlider_SetsTheSystemVolumeKeptForTheNextStart()
    {
        // Before the slide the volume reads 1.00; the slide to 0.3 prints with two decimals.
        Assert.Contains("slider PrivateLoginUIBehavior/SettingPanel/Volume = 1.00", runs.Shows("J5 open")[0]);
        Assert.Contains("slider PrivateLoginUIBehavior/SettingPanel/Volume = 0.30", runs.Shows("J20")[0]);
        // the window reads the slider from SoundManager when it opens
        Assert.Contains("slider PrivateLoginUIBehavior/SettingPanel/Volume = 0.30", runs.Shows("J2", secondStart: true)[1]);
    }

    [Fact]
    public void J6_EnterGame_SwitchesToTheLevelSceneAndOpensTheHud()
    {
        string show = runs.Shows("J6")[0];
        Assert.DoesNotContain("PrivateLoginUIBehavior", show);
        Assert.DoesNotContain("LoadingUIBehavior", show);
        Assert.Contains("[window] TowerDefenseGameUIBehavior", show);
        Assert.Contains("label  TowerDefenseGameUIBehavior/Level: 1", show);
        Assert.Contains("[level]", show);
        // Matches the name as a whole indented line of the level section, not as part of a longer
        // line.
        Assert.Contains("\n  L2_GAME\n", show);
    }

    [Fact]
    public void J25_ConfirmAndNoticeBoxes_OneAfterAnother_RunTheirButtonsCallbacks()
    {
        // Shows in order: the confirm box after the first Tool0 tap, after Cancel, after Tool0
        // then OK, the AddDiamond notice box, and after its button.
        List<string> shows = runs.Shows("J25");
        Assert.Contains("label  MessageBoxUIBehavior/Text: 该操作需要花费2钻石，是否继续？（下次不再提示）", shows[0]);
        Assert.Contains("button MessageBoxUIBehavior/Buttons/Btn1 \"取消\"", shows[0]);
        Assert.Contains("button MessageBoxUIBehavior/Buttons/Btn2 \"确定\"", shows[0]);
        // cancel: the tool is not taken
        Assert.DoesNotContain("MessageBoxUIBehavior", shows[1]);
        Assert.Contains("toggle TowerDefenseGameUIBehavior/ToolPanel/Tool0 \"初级弹道导弹\" = off", shows[1]);
        // OK: the tool is bought
        Assert.Contains("toggle TowerDefenseGameUIBehavior/ToolPanel/Tool0 \"初级弹道导弹\" = on", shows[2]);
        // 198 is the 200 from J6 minus the 2-diamond cost.
        Assert.Contains("label  TowerDefenseGameUIBehavior/Diamond: 198", shows[2]);
        // a notice has one button
        Assert.Contains("label  MessageBoxUIBehavior/Text: 请打开设置界面输入礼包码获得钻石！", shows[3]);
        Assert.Contains("button MessageBoxUIBehavior/Buttons/Btn1 \"确定\"", shows[3]);
        Assert.DoesNotContain("Btn2", shows[3]);
        Assert.DoesNotContain("MessageBoxUIBehavior", shows[4]);
    }

    [Fact]
    public void J26_InputBox_KeepsDigitsUpToItsLength_CancelsOrHandsTheTextOver()
    {
        List<string> shows = runs.Shows("J26");
        Assert.Contains("label  InputBoxUIBehavior/Title: 输入", shows[0]);
        // Of the digits 1 2 3 4 5 in the typed text, four are kept and the letters are dropped.
        Assert.Equal("1234", Value(shows[1], "InputBoxUIBehavior/Input"));
        Assert.DoesNotContain("InputBoxUIBehavior", shows[2]);
        // After Cancel no notice appears, so the HUD's handler was not called.
        Assert.DoesNotContain("CenterNoticeUIBehavior/Notice1/Label", shows[2]);
        Assert.Contains("input  InputBoxUIBehavior/Input = \"\"", shows[3]);
        // OK hands "0" to the HUD, which answers there is no level 0
        Assert.DoesNotContain("InputBoxUIBehavior", shows[4]);
        Assert.Contains("label  CenterNoticeUIBehavior/Notice1/Label: 该关卡不存在！", shows[4]);
    }

    [Fact]
    public void J28_CentreNotices_StackNewestBelowAndGoAfterFiveSeconds()
    {
        List<string> shows = runs.Shows("J28");
        // shows[0] is taken right after submitting 2, with J26's notice still on top as Notice0
        // and the new one below it as Notice1; shows[1] comes six seconds later, past five
        // seconds, when none are left.
        Assert.Contains("label  CenterNoticeUIBehavior/Notice0/Label: 该关卡不存在！\n" +
                        "  label  CenterNoticeUIBehavior/Notice1/Label: 目标关卡还没闯到哦亲~！", shows[0]);
        Assert.DoesNotContain("CenterNoticeUIBehavior/Notice", shows[1]);
    }
}
