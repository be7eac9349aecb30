using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static BootedGame;

// Issue 7: the level's jobs that need no waiting for waves, through the Player program.
public class LevelPlayerTests : IClassFixture<PlayerRuns>
{
    readonly PlayerRuns runs;

    public LevelPlayerTests(PlayerRuns runs) => this.runs = runs;

    static Vector2 PowerSource(string show)
    {
        Match m = Regex.Match(show, @"\n    PowerSource at \((\d+), (\d+)\)");
        Assert.True(m.Success, show);
        return new Vector2(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
    }

    [Fact]
    public void J21_DraggingTheMap_MovesTheCameraWithTheFinger()
    {
        List<string> shows = runs.LevelShows("J21");
        Vector2 before = PowerSource(shows[0]), after = PowerSource(shows[1]);
        // 60 pixels to the right: the map follows the finger, the camera goes the other way
        Assert.True(after.x > before.x + 20, shows[1]);
        Assert.Equal(before.y, after.y);
        Assert.DoesNotContain("PutMenu", shows[1]);
    }

    [Fact]
    public void J16_ModeWindow_StartsTheLevelInTheChosenMode()
    {
        List<string> shows = runs.LevelShows("J16");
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

    public LevelServerTests(BootedGame game)
    {
        server = TestSupport.StartServer(out LogicConst.sgame_addr);
        GameLogic.OpenId = "level";
        GameLogic.OpenKey = "key";
        GameLogic.Logined = GameLogic.EnterGamed = false;
        GameLogic.gamesData = new ClientRoleGamesData();
        if (!UIBehavior.IsShow<PrivateLoginUIBehavior>()) UIBehavior.ShowUI<PrivateLoginUIBehavior>();
        PrivateLoginUIBehavior login = Wnd<PrivateLoginUIBehavior>();
        // its panels as a fresh start opens them
        login.gameObject.SetActive(false);
        login.gameObject.SetActive(true);
        // J27: the rotating waiting box turns while the login is out (on the local server that is within one step)
        login.Login();
        Assert.True(UIBehavior.IsShow<RotateWaitingBoxUIBehavior>());
        Run(0.5f);
        Assert.False(UIBehavior.IsShow<RotateWaitingBoxUIBehavior>());
        Tap("PrivateLoginUIBehavior/SetInfoPanel/Confirm");
        Tap("PrivateLoginUIBehavior/AutoLoginPanel/EnterGame");
        Assert.True(UIBehavior.IsShow<TowerDefenseGameUIBehavior>());
        Assert.Equal("1", Label(Hud + "Level"));
    }

    // back to the login scene of a fresh start, where the booted game starts
    public void Dispose()
    {
        UIBehavior.HideUI<GameRankUIBehavior>(true);
        UIBehavior.HideUI<GameResultUIBehavior>(true);
        LogicConst.sgame_addr = addr;
        GameLogic.Logined = GameLogic.EnterGamed = false;
        GameLogic.gamesData = new ClientRoleGamesData();
        BackToLogin();
        server.Stop();
    }

    static string Label(string path) => UIBehavior.Root.Find(path).GetComponent<UILabel>().text;

    // the first wave comes in, the waves are cleared and the attackers on the way killed: /endlevel answers
    static void Win()
    {
        Run(Const(703) + 1);
        SendAllWaves();
        Assert.NotEmpty(Attackers);
        foreach (TowerDefenseAttacker a in Attackers) a.Hurt(100000);
        Run(1);
        Assert.True(UIBehavior.IsShow<GameResultUIBehavior>());
    }

    static void SetLevel(int level)
    {
        Tap(Hud + "SetLevel");
        Cmd("type " + Input + "Input " + level);
        Tap(Input + "Confirm");
    }

    [Fact]
    public void J11_TappingAnAttacker_ShowsItsNameLevelHpSpeedAttackAndDefense()
    {
        RunUntil(30, () => Attackers.Any(Central));
        TowerDefenseAttacker target = Attackers.First(Central);
        TapAt(target);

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

        Tap(Result + "Success/NextLevel");
        Assert.False(UIBehavior.IsShow<GameResultUIBehavior>());
        Assert.Equal("2", Label(Hud + "Level"));
        Assert.Equal(1, GameLogic.CurLevel);

        Win();
        Tap(Result + "Success/ResetLevel");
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
        Tap(Hud + "Towers/Tower2");
        Run(Const(703) + 1);
        TowerDefenseSceneManager.Damage(Scene.powerSource.logicObject, Const(702));
        Run(0.5f);
        Assert.True(UIBehavior.IsShow<GameResultUIBehavior>());
        Assert.Equal("挑战失败", Label(Result + "Fail/Title"));

        Tap(Result + "Fail/RestartLevel");
        Assert.False(UIBehavior.IsShow<GameResultUIBehavior>());
        Assert.Equal("1", Label(Hud + "Level"));
        Assert.Empty(Attackers);
        Assert.Equal(Const(702), Hp(Scene.powerSource.logicObject));
        Assert.Equal(1, GameLogic.gamesData.gameChallengeCounts[7]);
        // the first tower's toggle is lit again, as its description shows
        Assert.Equal(new[] { true, false }, new[] { "Tower0", "Tower2" }.Select(t => UIBehavior.Root.Find(Hud + "Towers/" + t).GetComponent<UIToggle>().value));
        Assert.Equal(Table_DefenseTower.getById(0).GetDesc(), Label(Hud + "TowerDesc"));
        // the level plays again
        Run(Const(703) + 1);
        Assert.NotEmpty(Attackers);
    }

    [Fact]
    public void J15_SetLevel_ThroughTheInputBox_GoesBackToAPassedLevel()
    {
        Win();
        Tap(Result + "Success/NextLevel");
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
        Tap(Result + "Rank");
        Assert.True(UIBehavior.IsShow<GameRankUIBehavior>());
        Assert.Equal("剩余能源", Label("GameRankUIBehavior/Header/Data1"));
        Assert.Equal("用时(秒)", Label("GameRankUIBehavior/Header/Data2"));
        GameRankItem row = Assert.Single(UIBehavior.Root.Find("GameRankUIBehavior").GetComponentsInChildren<GameRankItem>());
        Assert.Equal(new[] { "1", GameLogic.Name, score, Const(702).ToString(), "100" },
            new[] { row.RankLabel, row.NameLabel, row.TotalScoreLabel, row.Data1Label, row.Data2Label }.Select(l => l.text));
        Assert.NotEqual("", GameLogic.Name);

        Tap("GameRankUIBehavior/Close");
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
            if (i > 0) Tap(Result + "Success/NextLevel");
            Win();
        }
        Tap(Result + "Success/ResetLevel");
        for (int i = 0; i < game.DailyChallengeCount; i++) SetLevel(2);
        Assert.False(UIBehavior.IsShow<MessageBoxUIBehavior>());
        Assert.Equal(diamonds.ToString(), Label(Hud + "Diamond"));

        SetLevel(1);
        Assert.Equal(StrDictionary.GetStr(833, game.ChallengeUseDiamond), Label("MessageBoxUIBehavior/Text"));
        Assert.Equal("2", Label(Hud + "Level"));
        Tap("MessageBoxUIBehavior/Buttons/Btn2");
        Assert.Equal("1", Label(Hud + "Level"));
        Assert.Equal((diamonds - game.ChallengeUseDiamond).ToString(), Label(Hud + "Diamond"));
    }
}
