using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// A Player run (see PlayerRuns) of a new player who signs in by phone, names itself, enters the
/// game and plays the level's HUD.
/// </summary>
public sealed class LevelRuns : IDisposable
{
    const string P = "PrivateLoginUIBehavior/", H = "TowerDefenseGameUIBehavior/", Mode = "GameModeSettingUIBehavior/";

    static readonly string[] Script =
    {
        "type " + P + "PhoneLoginPanel/Phone 13900000002", "tap " + P + "PhoneLoginPanel/ReqCode",
        "type " + P + "PhoneLoginPanel/Code 123456", "tap " + P + "PhoneLoginPanel/Login",
        "tap " + P + "SetInfoPanel/Confirm", "tap " + P + "AutoLoginPanel/EnterGame",
        "# J21", "show", "drag 640 360 700 360", "show",
        "# J16", "tap " + H + "SetMode", "show", "tap " + Mode + "Container/Mode2", "tap " + Mode + "Set", "show",
    };

    readonly PlayerRuns runs = new PlayerRuns();
    readonly Lazy<string> output;

    public LevelRuns() => output = new Lazy<string>(() => runs.Play(runs.dataPath, Script));

    public List<string> Shows(string name) => PlayerRuns.Shows(output.Value, name);

    public void Dispose() => runs.Dispose();
}

// Issue 7: the level's jobs that need no waiting for waves, through the Player program.
public class LevelPlayerTests : IClassFixture<LevelRuns>
{
    readonly LevelRuns runs;

    public LevelPlayerTests(LevelRuns runs) => this.runs = runs;

    static Vector2 PowerSource(string show)
    {
        Match m = Regex.Match(show, @"\n    PowerSource at \((\d+), (\d+)\)");
        Assert.True(m.Success, show);
        return new Vector2(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
    }

    [Fact]
    public void J21_DraggingTheMap_MovesTheCameraWithTheFinger()
    {
        List<string> shows = runs.Shows("J21");
        Vector2 before = PowerSource(shows[0]), after = PowerSource(shows[1]);
        // 60 pixels to the right: the map follows the finger, the camera goes the other way
        Assert.True(after.x > before.x + 20, shows[1]);
        Assert.Equal(before.y, after.y);
        Assert.DoesNotContain("PutMenu", shows[1]);
    }

    [Fact]
    public void J16_ModeWindow_StartsTheLevelInTheChosenMode()
    {
        List<string> shows = runs.Shows("J16");
        Assert.Contains("toggle GameModeSettingUIBehavior/Container/Mode0 \"简单模式\" = on", shows[0]);
        Assert.Contains("toggle GameModeSettingUIBehavior/Container/Mode3 \"噩梦模式\" = off", shows[0]);
        // /setmode answers the mode's first level not passed; a mode adds its number of waves
        Assert.DoesNotContain("GameModeSettingUIBehavior", shows[1]);
        Assert.Contains("label  TowerDefenseGameUIBehavior/Mode: 地狱模式", shows[1]);
        Assert.Contains("label  TowerDefenseGameUIBehavior/Level: 1", shows[1]);
        Assert.Contains("label  TowerDefenseGameUIBehavior/BatchPanel/BatchIndex: 第1/22波", shows[1]);
    }
}

// Issue 7: the level's jobs that end a level, in the booted game with a game server of each test's own:
// the player logs in, names itself and enters through the login window; waves are cleared by killing.
[Collection(BootedGame.Collection)]
public class LevelServerTests : IDisposable
{
    const string Hud = "TowerDefenseGameUIBehavior/", Result = "GameResultUIBehavior/", Input = "InputBoxUIBehavior/";
    readonly GameServer.GameServerHost server;
    readonly string addr = LogicConst.sgame_addr;
    static TowerDefenseSceneManager Scene => Singleton<TowerDefenseSceneManager>.instance;

    public LevelServerTests(BootedGame game)
    {
        int port = PlayerRuns.FreePort();
        server = GameServer.GameServerHost.Start(port);
        LogicConst.sgame_addr = "http://127.0.0.1:" + port + "/sgame";
        GameLogic.OpenId = "level";
        GameLogic.OpenKey = "key";
        GameLogic.Logined = GameLogic.EnterGamed = false;
        GameLogic.gamesData = new ClientRoleGamesData();
        if (!UIBehavior.IsShow<PrivateLoginUIBehavior>()) UIBehavior.ShowUI<PrivateLoginUIBehavior>();
        PrivateLoginUIBehavior login = UIBehavior.Root.Find("PrivateLoginUIBehavior").GetComponent<PrivateLoginUIBehavior>();
        // its panels as a fresh start opens them
        login.gameObject.SetActive(false);
        login.gameObject.SetActive(true);
        login.Login();
        Run(0.5f);
        Cmd("tap PrivateLoginUIBehavior/SetInfoPanel/Confirm");
        Cmd("tap PrivateLoginUIBehavior/AutoLoginPanel/EnterGame");
        Assert.True(UIBehavior.IsShow<TowerDefenseGameUIBehavior>());
        Assert.Equal("1", Label(Hud + "Level"));
    }

    // back to the login scene of a fresh start, where the booted game starts
    public void Dispose()
    {
        foreach (string button in new[] { "Btn1", "Btn2", "Btn3" })
            if (UIBehavior.IsShow<MessageBoxUIBehavior>()) Cmd("tap MessageBoxUIBehavior/Buttons/" + button);
        UIBehavior.HideUI<GameRankUIBehavior>(true);
        UIBehavior.HideUI<GameResultUIBehavior>(true);
        LogicConst.sgame_addr = addr;
        GameLogic.Logined = GameLogic.EnterGamed = false;
        GameLogic.gamesData = new ClientRoleGamesData();
        Singleton<GameSceneManager>.instance.ChangeScene(GameSceneManager.SceneType.LOGIN, Vector3f.zero, "");
        Run(1);
        server.Stop();
    }

    static void Run(float seconds) => Player.Boot.Run(seconds);
    static int Const(int id) => Table_Constant.getById(id).Value;
    static string Label(string path) => UIBehavior.Root.Find(path).GetComponent<UILabel>().text;
    static int Hp(LogicObject o) => o.GetComponent<Creature>().HP;
    static TowerDefenseAttacker[] Attackers => Object.FindObjectsOfType<TowerDefenseAttacker>();

    static void Cmd(string line)
    {
        var output = new StringWriter();
        Player.Commands.Run(line, output);
        Assert.DoesNotMatch("no open widget|landed on", output.ToString());
    }

    // the first wave comes in, the waves are cleared and the attackers on the way killed: /endlevel answers
    static void Win()
    {
        Run(Const(703) + 1);
        for (int i = 0; i < Scene.GetTotalBatchCount(); i++)
            while (Scene.GetAttackTowerBatch(i).towers.Count > 0) Scene.GetAttackTowerBatch(i).CreateTower();
        Assert.NotEmpty(Attackers);
        foreach (TowerDefenseAttacker a in Attackers) a.Hurt(100000);
        Run(1);
        Assert.True(UIBehavior.IsShow<GameResultUIBehavior>());
    }

    static void SetLevel(int level)
    {
        Cmd("tap " + Hud + "SetLevel");
        Cmd("type " + Input + "Input " + level);
        Cmd("tap " + Input + "Confirm");
    }

    [Fact]
    public void J11_TappingAnAttacker_ShowsItsNameLevelHpSpeedAttackAndDefense()
    {
        Camera cam = Camera.main;
        Func<TowerDefenseAttacker, Vector3> at = a => cam.WorldToScreenPoint(a.GetComponent<Collider>().bounds.center);
        Func<TowerDefenseAttacker, bool> central = a => { Vector3 p = at(a); return p.z > 0 && p.x > 300 && p.x < 950 && p.y > 200 && p.y < 520; };
        for (float t = 0; t < 30 && !Attackers.Any(central); t += 0.1f) EngineLoop.Step(0.1f);
        TowerDefenseAttacker target = Attackers.First(central);
        Vector3 p = at(target);
        Cmd(FormattableString.Invariant($"tapat {p.x} {p.y}"));

        Table_AttackTower info = Table_AttackTower.getById(target.towerInfo.Id);
        const string Bar = Hud + "AttackerBar/Root/";
        Assert.Equal(info.Name + "(" + target.level + "级)", Label(Bar + "Name"));
        Assert.Equal(info.Hp + "/" + info.Hp, Label(Bar + "HP"));
        Assert.Equal(info.MoveSpeed.ToString(), Label(Bar + "Speed"));
        Assert.Equal((info.Attack + TowerDefenseSceneManager.LevelAdd(info.AddAttackLevel_, target.level)).ToString(), Label(Bar + "Attack"));
        Assert.Equal((info.Defense + TowerDefenseSceneManager.LevelAdd(info.AddDefenseLevel_, target.level)).ToString(), Label(Bar + "Defense"));
        // the HP follows the hits
        target.Hurt(info.Hp / 2);
        Run(0.1f);
        Assert.Equal(Hp(target.logicObject) + "/" + info.Hp, Label(Bar + "HP"));
    }

    // J13: score and rank from /endlevel, then /nextlevel and /rechallengelevel restart the HUD's level
    [Fact]
    public void J13_ClearingTheWaves_ShowsScoreAndRank_ThenNextLevelAndReplay()
    {
        Win();
        // all the power source left: HP percent 100, less the seconds taken
        Assert.Equal("evaluate_5", UIBehavior.Root.Find(Result + "Success/Evaluate").GetComponent<UISprite>().spriteName);
        Assert.InRange(int.Parse(Label(Result + "Success/Score")), 100 * 100 + 1000 - 10, 100 * 100 + 1000 - Const(703));
        Assert.Equal(Label(Result + "Success/Score"), Label(Result + "Success/HistoryScore"));
        Assert.Equal("1", Label(Result + "Success/Rank"));

        Cmd("tap " + Result + "Success/NextLevel");
        Assert.False(UIBehavior.IsShow<GameResultUIBehavior>());
        Assert.Equal("2", Label(Hud + "Level"));
        Assert.Equal(1, GameLogic.CurLevel);

        Win();
        Cmd("tap " + Result + "Success/ResetLevel");
        Assert.False(UIBehavior.IsShow<GameResultUIBehavior>());
        Assert.Equal("2", Label(Hud + "Level"));
        Assert.Empty(Attackers);
        Assert.Equal(Const(702), Hp(Scene.powerSource.logicObject));
        Assert.Equal(2, GameLogic.gamesData.gameCounts[7]);
    }

    // J14: the fail window's retry (/restartlevel); its exit: LevelTests
    [Fact]
    public void J14_LosingThePowerSource_ThenRetry_RestartsTheLevel()
    {
        Run(Const(703) + 1);
        TowerDefenseSceneManager.Damage(Scene.powerSource.logicObject, Const(702));
        Run(0.5f);
        Assert.True(UIBehavior.IsShow<GameResultUIBehavior>());
        Assert.Equal("挑战失败", Label(Result + "Fail/Title"));

        Cmd("tap " + Result + "Fail/RestartLevel");
        Assert.False(UIBehavior.IsShow<GameResultUIBehavior>());
        Assert.Equal("1", Label(Hud + "Level"));
        Assert.Empty(Attackers);
        Assert.Equal(Const(702), Hp(Scene.powerSource.logicObject));
        Assert.Equal(1, GameLogic.gamesData.gameChallengeCounts[7]);
        // the level plays again
        Run(Const(703) + 1);
        Assert.NotEmpty(Attackers);
    }

    [Fact]
    public void J15_SetLevel_ThroughTheInputBox_GoesBackToAPassedLevel()
    {
        Win();
        Cmd("tap " + Result + "Success/NextLevel");
        Assert.Equal("2", Label(Hud + "Level"));
        SetLevel(1);
        Assert.False(UIBehavior.IsShow<InputBoxUIBehavior>());
        Assert.Equal("1", Label(Hud + "Level"));
        Assert.Equal(0, GameLogic.CurLevel);
    }

    // J17: /loadrank of the level just won
    [Fact]
    public void J17_RankWindow_FromTheResultWindow_ListsThePlayersBestScore()
    {
        Win();
        string score = Label(Result + "Success/Score");
        Cmd("tap " + Result + "Rank");
        Assert.True(UIBehavior.IsShow<GameRankUIBehavior>());
        Assert.Equal("剩余能源", Label("GameRankUIBehavior/Header/Data1"));
        Assert.Equal("用时(秒)", Label("GameRankUIBehavior/Header/Data2"));
        GameRankItem row = Assert.Single(UIBehavior.Root.Find("GameRankUIBehavior").GetComponentsInChildren<GameRankItem>());
        Assert.Equal(new[] { "1", GameLogic.Name, score, Const(702).ToString(), "100" },
            new[] { row.RankLabel, row.NameLabel, row.TotalScoreLabel, row.Data1Label, row.Data2Label }.Select(l => l.text));
        Assert.NotEqual("", GameLogic.Name);

        Cmd("tap GameRankUIBehavior/Close");
        Assert.False(UIBehavior.IsShow<GameRankUIBehavior>());
        Assert.True(UIBehavior.IsShow<GameResultUIBehavior>());
    }

    // J18: past FreeLevels passed levels, the day's challenges (DailyChallengeCount) are free, then cost diamonds
    [Fact]
    public void J18_PayGate_AsksForDiamondsWhenTheFreeLevelsAreUsedUp()
    {
        Table_Game game = Table_Game.getById(7);
        int diamonds = GameLogic.Diamond;
        for (int i = 0; i < game.FreeLevels; i++)
        {
            if (i > 0) Cmd("tap " + Result + "Success/NextLevel");
            Win();
        }
        Cmd("tap " + Result + "Success/ResetLevel");
        for (int i = 0; i < game.DailyChallengeCount; i++) SetLevel(2);
        Assert.False(UIBehavior.IsShow<MessageBoxUIBehavior>());
        Assert.Equal(diamonds.ToString(), Label(Hud + "Diamond"));

        SetLevel(1);
        Assert.Equal(StrDictionary.GetStr(833, game.ChallengeUseDiamond), Label("MessageBoxUIBehavior/Text"));
        Assert.Equal("2", Label(Hud + "Level"));
        Cmd("tap MessageBoxUIBehavior/Buttons/Btn2");
        Assert.Equal("1", Label(Hud + "Level"));
        Assert.Equal((diamonds - game.ChallengeUseDiamond).ToString(), Label(Hud + "Diamond"));
    }
}
