/*
 * Drives the client's GameLogic requests end to end against a game server hosted inside the test
 * process. GameServerFixture starts that host once for the class, points LogicConst.sgame_addr at
 * it and loads the tables. Each GameLogicTests instance resets the engine loop and records
 * confirm, notice and centre-notice events in one list. Requests report through an error callback,
 * and answers are posted to the loop thread, so the helpers step the loop until the callback fires
 * or a wall-clock limit passes. GameLogic keeps its state in statics, so Login resets every field
 * the tests read before each account logs in.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using FrameWork;
using UnityEngine;
using Xunit;

// The game-server stand-in in-process on a free port, LogicConst.sgame_addr pointed at it, tables loaded.
public class GameServerFixture : IDisposable
{
    readonly GameServer.GameServerHost host;
    /// <summary>
    /// Captured by the field initializer, before the constructor overwrites sgame_addr, so Dispose
    /// can put the previous address back.
    /// </summary>
    readonly string oldAddr = LogicConst.sgame_addr;

    public GameServerFixture()
    {
        // StartServer writes the chosen address straight into the static field through its out
        // parameter.
        host = TestSupport.StartServer(out LogicConst.sgame_addr);
        InitLogicOnLoad.Init(); // the Logic part's start-up, as GameManager runs it
        TableManager.Init(() => { });
    }

    public void Dispose()
    {
        // The address is restored before the host stops, so code that runs later never sees an
        // address with no server behind it.
        LogicConst.sgame_addr = oldAddr;
        host.Stop();
    }
}

public class GameLogicTests : IClassFixture<GameServerFixture>, IDisposable
{
    /// <summary>
    /// Every request below uses this game type, and game holds its table row, which supplies the
    /// pay-gate numbers FreeLevels, DailyChallengeCount, DailyGameCount and ChallengeUseDiamond.
    /// </summary>
    const int GameType = 7;
    readonly Table_Game game = Table_Game.getById(GameType);
    readonly List<ModuleEvent> events = new List<ModuleEvent>();
    /// <summary>
    /// The handlers are kept in fields so that Dispose removes exactly the delegate instances that
    /// were registered.
    /// </summary>
    readonly Action<E_PopUpConfirm> onConfirm;
    readonly Action<E_PopUpNotice> onNotice;
    readonly Action<E_CenterNotice> onCenter;

    public GameLogicTests(GameServerFixture server)
    {
        EngineLoop.Reset();
        var unused = MainLogic.Instance; // made on the loop thread, before any answer is posted to it
        onConfirm = events.Add;
        onNotice = events.Add;
        onCenter = events.Add;
        // All three event types land in the same list in arrival order, so a test can index into
        // it, for example events[1] for the notice that follows a confirm.
        EventManager.RegisterEventHandler(onConfirm);
        EventManager.RegisterEventHandler(onNotice);
        EventManager.RegisterEventHandler(onCenter);
    }

    public void Dispose()
    {
        EventManager.RemoveEventHandler(onConfirm);
        EventManager.RemoveEventHandler(onNotice);
        EventManager.RemoveEventHandler(onCenter);
    }

    // Steps the player loop until done() holds; false after the bounded wait.
    internal static bool StepUntil(Func<bool> done, double seconds = 10)
    {
        // The limit is measured in real time, while each pass advances the loop by 0.02 s of game
        // time and sleeps 2 ms so that server replies have time to arrive.
        var sw = Stopwatch.StartNew();
        while (!done())
        {
            if (sw.Elapsed.TotalSeconds > seconds)
                return false;
            EngineLoop.Step(0.02f);
            Thread.Sleep(2);
        }
        return true;
    }

    // Runs one request and returns its error ("" on success).
    static string Call(Action<Action<string>> request)
    {
        // The error starts as null and success is reported as "", so null alone means no answer
        // has come yet.
        string error = null;
        request(e => error = e);
        Assert.True(StepUntil(() => error != null), "no answer");
        return error;
    }

    // Nothing arrives within a short wait: the request was never sent.
    static void AssertNoAnswer(Action<Action<string>> request)
    {
        bool answered = false;
        request(e => answered = true);
        // A request refused on the client never calls back, so the 0.5 s window runs out and
        // StepUntil returns false.
        Assert.False(StepUntil(() => answered, 0.5));
    }

    // A fresh client state, logged in as openid; returns the login's "has a name" answer.
    static bool Login(string openid)
    {
        // The static client state is reset first, so the values checked after Login come only from
        // the server's answer.
        GameLogic.OpenId = openid;
        GameLogic.OpenKey = "key";
        GameLogic.gamesData = new ClientRoleGamesData();
        GameLogic.Logined = GameLogic.EnterGamed = false;
        GameLogic.Diamond = GameLogic.CurGameType = GameLogic.CurMode = GameLogic.CurLevel = 0;
        GameLogic.Name = "";
        bool? hasName = null;
        // Login reports through two callbacks, the error and then whether the account has a name,
        // and the second may arrive after the first, so it is waited for separately.
        Assert.Equal("", Call(cb => GameLogic.Login(cb, b => hasName = b)));
        Assert.True(StepUntil(() => hasName != null));
        return hasName.Value;
    }

    /// <summary>
    /// A random openid gives a new account on the server each time, so its levels and counts start
    /// empty.
    /// </summary>
    static void NewPlayer() => Login("p" + Guid.NewGuid().ToString("N"));

    static void Enter()
    {
        Assert.Equal("", Call(cb => GameLogic.EnterGame(GameType, cb)));
    }

    static int[] EndLevel(int second, int hp, int percent)
    {
        int[] r = null;
        // The four results are packed in the order evaluate, score, maxScore, maxRank, and later
        // tests index them that way.
        Assert.Equal("", Call(cb => GameLogic.EndLevel(second, hp, percent, cb, (evaluate, score, maxScore, maxRank) => r = new[] { evaluate, score, maxScore, maxRank })));
        Assert.True(StepUntil(() => r != null));
        return r;
    }

    [Fact]
    public void J3_Login_FillsAccountAndGamesData_AndAnEmptyNameAsksForTheProfile()
    {
        string openid = "p" + Guid.NewGuid().ToString("N");
        Assert.False(Login(openid));
        Assert.True(GameLogic.Logined);
        Assert.Equal(100, GameLogic.Diamond);
        Assert.Equal("", GameLogic.Name);
        Assert.Empty(GameLogic.gamesData.gameLevels);

        Enter();
        EndLevel(100, 500, 90);
        Assert.Equal("", Call(GameLogic.RestartLevel));

        // Logging in again clears the local state, so level 1 reached in mode 0, one challenge and
        // one game below can only have been read back from the server.
        Login(openid);
        Assert.Equal(1, GameLogic.gamesData.gameLevels[GameType][0]);
        Assert.Equal(1, GameLogic.gamesData.gameChallengeCounts[GameType]);
        Assert.Equal(1, GameLogic.gamesData.gameCounts[GameType]);
    }

    [Fact]
    public void J13_EndLevel_ThenNextLevelAndRechallenge()
    {
        NewPlayer();
        Enter();
        int[] first = EndLevel(60, 500, 80);
        Assert.InRange(first[0], 0, 5);
        Assert.True(first[1] > 0);
        Assert.Equal(first[1], first[2]);
        Assert.True(first[3] >= 0);
        Assert.Equal(1, GameLogic.GetChallengedLevel(GameType, 0));

        // a worse run keeps the best score
        int[] second = EndLevel(300, 100, 10);
        Assert.True(second[1] < first[1]);
        Assert.Equal(first[1], second[2]);
        Assert.Equal(1, GameLogic.GetChallengedLevel(GameType, 0));

        // NextLevel moves to level 1 without counting a game, while RechallengeLevel counts one,
        // raising gameCounts from 1 to 2.
        Assert.Equal("", Call(GameLogic.NextLevel));
        Assert.Equal(1, GameLogic.CurLevel);
        Assert.Equal(1, GameLogic.gamesData.gameCounts[GameType]);

        Assert.Equal("", Call(GameLogic.RechallengeLevel));
        Assert.Equal(1, GameLogic.CurLevel);
        Assert.Equal(2, GameLogic.gamesData.gameCounts[GameType]);
    }

    [Fact]
    public void J15_SetCurLevel_GoesBackToAReachedLevel_AndRefusesOthersWithoutSending()
    {
        NewPlayer();
        Enter();
        EndLevel(60, 500, 80);
        Assert.Equal("", Call(GameLogic.NextLevel));

        // Both are checked on the client: -1 does not exist, and 2 is beyond the level 1 reached
        // by passing level 0. The two centre notices arrive in that order and nothing is sent.
        AssertNoAnswer(cb => GameLogic.SetCurLevel(-1, cb));
        AssertNoAnswer(cb => GameLogic.SetCurLevel(2, cb));
        Assert.Equal(new[] { "该关卡不存在！", "目标关卡还没闯到哦亲~！" }, events.OfType<E_CenterNotice>().Select(e => e.Content));
        Assert.Equal(1, GameLogic.CurLevel);

        // Going back to a reached level is sent and counts both a challenge and a game.
        Assert.Equal("", Call(cb => GameLogic.SetCurLevel(0, cb)));
        Assert.Equal(0, GameLogic.CurLevel);
        Assert.Equal(1, GameLogic.ChallengeCountToday);
        Assert.Equal(2, GameLogic.gamesData.gameCounts[GameType]);
    }

    [Fact]
    public void J16_SetMode_StartsAtTheModesFirstLevelNotPassed()
    {
        NewPlayer();
        Enter();
        EndLevel(60, 500, 80);

        int level = -1;
        // Mode 2 has nothing passed, so it starts at level 0. Mode 0 has level 0 passed, so it
        // resumes at level 1 and CurLevel follows.
        Assert.Equal("", Call(cb => GameLogic.SetMode(2, cb, l => level = l)));
        Assert.Equal(0, level);
        Assert.Equal(2, GameLogic.CurMode);

        Assert.Equal("", Call(cb => GameLogic.SetMode(0, cb, l => level = l)));
        Assert.Equal(1, level);
        Assert.Equal(0, GameLogic.CurMode);
        Assert.Equal(1, GameLogic.CurLevel);
    }

    [Fact]
    public void J18_PayGate_FreeUnderFreeLevels_ThenAsksForDiamonds()
    {
        NewPlayer();
        int cost = game.ChallengeUseDiamond;
        Enter(); // free: nothing passed yet
        Assert.Empty(events);

        // Marks FreeLevels as passed in mode 0 and uses up the day's challenges, so entering now
        // needs the player to confirm paying cost diamonds and sends nothing until then.
        GameLogic.gamesData.gameLevels[GameType] = new Dictionary<int, int> { { 0, game.FreeLevels } };
        GameLogic.gamesData.gameChallengeCounts[GameType] = game.DailyChallengeCount;
        AssertNoAnswer(cb => GameLogic.EnterGame(GameType, cb));
        Assert.Equal("#833#" + cost, Assert.IsType<E_PopUpConfirm>(Assert.Single(events)).Content);

        events.Clear();
        // With challenges left but the daily game count used up, a different confirm text appears,
        // again with the cost appended.
        GameLogic.gamesData.gameChallengeCounts[GameType] = 0;
        GameLogic.gamesData.gameCounts[GameType] = game.DailyGameCount;
        string error = null;
        GameLogic.EnterGame(GameType, e => error = e);
        var confirm = Assert.IsType<E_PopUpConfirm>(Assert.Single(events));
        Assert.Equal("#866#" + cost, confirm.Content);

        // not enough diamonds: #98 and nothing sent
        GameLogic.Diamond = cost - 1;
        confirm.OnOk();
        Assert.Equal("#98", Assert.IsType<E_PopUpNotice>(events[1]).Content);
        Assert.False(StepUntil(() => error != null, 0.5));

        // enough: confirming sends it
        GameLogic.Diamond = cost;
        // The same confirm object can be accepted again, and with exactly cost diamonds the
        // request goes out and succeeds.
        confirm.OnOk();
        Assert.True(StepUntil(() => error != null));
        Assert.Equal("", error);
    }
}
