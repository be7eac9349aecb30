/*
 * Checks framework start-up pieces: table loading through TableManager, the [InitOnLoad] runner,
 * EventManager dispatch and removal, and stored login data and the client id. InitTestsOnLoad runs
 * its own [InitOnLoad] methods through InitOnLoadMethodManager and sets loaded only after that
 * call returns, so a throwing method leaves it unset and a later Init tries again. The
 * malformed-table test swaps Resources.RootPath, the current culture and a log listener. Its
 * finally block restores each one and reloads the tables, so later tests read the normal data.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using Xunit;

// A part of its own for the start-up rules: a marker like InitLogicOnLoad and two [InitOnLoad] methods.
public class InitTestsOnLoad
{
    /// <summary>
    /// Static and shared. fail starts true, so the first Init throws.
    /// </summary>
    public static bool loaded = false;
    public static int runs = 0;
    public static bool fail = true;

    public static void Init()
    {
        if (!loaded)
        {
            // An exception here leaves the next line unrun, so loaded stays false.
            InitOnLoadMethodManager.ProcessInitOnLoadMethods(typeof(InitTestsOnLoad));
            loaded = true;
        }
    }

    [InitOnLoad]
    static void Count()
    {
        runs++;
    }

    [InitOnLoad]
    static void MayThrow()
    {
        if (fail)
        {
            throw new InvalidOperationException("init failed");
        }
    }
}

public class LogicTests
{
    // J37
    [Fact]
    public void Tables_AllFourteenRegisteredAndLoadedFromFiles()
    {
        InitLogicOnLoad.Init(); // the Logic part's start-up, as GameManager runs it
        // InitLogicOnLoad registers 14 table configs before any table is loaded.
        Assert.Equal(14, TableManager.configs.Count);

        int calls = 0;
        TableManager.Init(() => calls++);

        // The completion callback has run exactly once by the time Init returns.
        Assert.Equal(1, calls);
        Table_Game game = Table_Game.getById(7);
        Assert.True(game.IsOpen);
        Assert.Equal(3, game.FreeLevels);
        Assert.Equal(4, game.getAssistUseDiamond_ByIndex(1));
        Assert.Equal(1.2f, Table_AttackTower.getById(2).MoveSpeed);
        Assert.True(Table_AttackTower.getById(2).InVisiable);
        Assert.Equal(10, Table_DefenseTower.getIdMap().Count);
        Assert.Equal(6, Table_RandomName.getListByType(3).Count);
        Assert.Empty(Table_RandomName.getListByType(4));
        Assert.True(Table_UIWnd.getById("PrivateLoginUIBehavior").HideMainCamera);
        Assert.True(Table_UIWnd.getById("TowerDefenseGameUIBehavior").IsSceneWnd);
        Assert.Equal("塔防", Table_Scene.getById(5).Name);
        Assert.Equal("出售（12）", StrDictionary.GetStr(855, 12));
        // a negative attack bonus (the Frost tower's stronger slow) reads as a slow
        Assert.Equal("升到2级：花费25，攻击+10", StrDictionary.GetStr(859, 2, 25, 10));
        Assert.Equal("升到2级：花费25，减速+10", StrDictionary.GetStr(859, 2, 25, -10));
        Assert.Equal("今日挑战次数已用完，该操作需要花费5钻石，是否继续？", StrDictionary.ParseStr("#833#5"));
    }

    [Fact]
    public void Tables_MalformedRowIsLoggedAndTheOthersLoad()
    {
        InitLogicOnLoad.Init();
        // Row 0 is valid. Row 1 has "many" for Hp and is logged and dropped. The blank and "#"
        // lines are skipped. Row 2 stops after InVisiable, so its later columns read as 0.
        string root = TestSupport.TempResources("AttackTower",
            "Id\tName\tHp\tMoveSpeed\tAttack\tDefense\tInVisiable\tA0\tA1\tD0\tD1\n" +
            "0\tSoldier\t100\t1.5\t10\t0\t0\t5\t10\t2\t4\n" +
            "1\tBroken\tmany\t2\t5\t0\t0\t3\t6\t1\t2\n" +
            "\n# comment\n" +
            "2\tGhost\t80\t1.2\t8\t0\t1\n");
        List<string> errors = new List<string>();
        hcore.LogSystemOutputDelegation log = (sender, type, msg) =>
        {
            if (type == hcore.Log_Type.Error && msg.Contains("AttackTower")) errors.Add(msg);
        };
        string oldRoot = Resources.RootPath;
        hcore.LogSystemBase.OnOutput += log;
        // a device whose numbers are written with a decimal comma
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        var comma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        try
        {
            Resources.RootPath = root;
            System.Globalization.CultureInfo.CurrentCulture = comma;
            TableManager.Init(() => { });

            Assert.Equal(1.5f, Table_AttackTower.getById(0).MoveSpeed);
            Assert.Null(Table_AttackTower.getById(1));
            Assert.Equal(0, Table_AttackTower.getById(2).getAddDefenseLevel_ByIndex(1));
            Assert.Equal(2, Table_AttackTower.getIdMap().Count);
            // Only the bad row produces an error, and exactly one message naming the file is
            // logged.
            Assert.Equal(new[] { "load ./ClientTables/AttackTower.txt :1failed!" }, errors);
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
            hcore.LogSystemBase.OnOutput -= log;
            Resources.RootPath = oldRoot;
            System.IO.Directory.Delete(root, true);
            // Reloads from the restored root, so later tests see the normal tables.
            TableManager.Init(() => { });
        }
    }

    [Fact]
    public void InitOnLoad_EachMethodOnce_AndAThrowingMethodLeavesTheFlagFalse()
    {
        Assert.Throws<InvalidOperationException>(() => InitTestsOnLoad.Init());
        Assert.False(InitTestsOnLoad.loaded);

        InitTestsOnLoad.fail = false;
        InitTestsOnLoad.Init();
        Assert.True(InitTestsOnLoad.loaded);

        // Four passes over the type leave runs at 1: the first Init, which threw, the second Init,
        // a third after loaded is cleared, and the direct call. So each [InitOnLoad] method runs
        // at most once.
        InitTestsOnLoad.loaded = false;
        InitTestsOnLoad.Init();
        InitOnLoadMethodManager.ProcessInitOnLoadMethods(typeof(InitTestsOnLoad));
        Assert.Equal(1, InitTestsOnLoad.runs);
    }

    /// <summary>
    /// Counts CountFlyCheck calls in this test instance only.
    /// </summary>
    int mFlyChecks;

    // A query event of the tests' own, so the booted game's handlers don't answer it.
    class E_TestQuery : ModuleEvent
    {
        public bool can = true;
        public E_TestQuery() : base(null) { }
    }

    void ObjectToPinch(E_TestQuery e)
    {
        e.can = false;
    }

    void CountFlyCheck(E_CheckIsInFlyState e)
    {
        mFlyChecks++;
    }

    [Fact]
    public void EventManager_QueryAnsweredByHandler_AndHandlerRemovedDuringDispatch()
    {
        // The handler answers the query by writing into the event object, so the dispatcher sees
        // the changed can.
        EventManager.RegisterEventHandler<E_TestQuery>(ObjectToPinch);
        E_TestQuery check = new E_TestQuery();
        EventManager.DispatchEvent(check);
        Assert.False(check.can);
        EventManager.RemoveEventHandler<E_TestQuery>(ObjectToPinch);
        check = new E_TestQuery();
        EventManager.DispatchEvent(check);
        Assert.True(check.can);

        // The first handler removes the second while the event is being dispatched.
        Action<E_CheckIsInFlyState> remover = e => EventManager.RemoveEventHandler<E_CheckIsInFlyState>(CountFlyCheck);
        EventManager.RegisterEventHandler(remover);
        EventManager.RegisterEventHandler<E_CheckIsInFlyState>(CountFlyCheck);
        EventManager.DispatchEvent(new E_CheckIsInFlyState());
        EventManager.DispatchEvent(new E_CheckIsInFlyState());
        EventManager.RemoveEventHandler(remover);
        Assert.Equal(0, mFlyChecks);
    }

    [Fact]
    public void PlayerPrefs_HistoryAccountAndClientIdAreStoredAndReadBack()
    {
        string oldDataPath = Application.persistentDataPath;
        string dataPath = TestSupport.TempResources();
        Application.persistentDataPath = dataPath;
        try
        {
            // A new empty data path has no stored account, so the recent account is null.
            Assert.Null(new PlayerLoginData().GetRecentAccount());

            new PlayerLoginData().AddHistoryAccount("openid-1", "key-1");
            // An empty openid is not stored, so the recent account stays openid-1 with its key.
            new PlayerLoginData().AddHistoryAccount("", "ignored");
            PlayerLoginData.UserInfo account = new PlayerLoginData().GetRecentAccount();
            Assert.Equal("openid-1", account.openid);
            Assert.Equal("key-1", account.openkey);

            // The id has 10 characters, the same value on a second read, and is kept in
            // PlayerPrefs under the key checked below.
            string clientId = PlayerData.ClientId;
            Assert.Equal(10, clientId.Length);
            Assert.Equal(clientId, PlayerData.ClientId);
            Assert.Equal(clientId, PlayerPrefs.GetString("TorratecClientId", ""));
        }
        finally
        {
            Application.persistentDataPath = oldDataPath;
            System.IO.Directory.Delete(dataPath, true);
        }
    }
}
