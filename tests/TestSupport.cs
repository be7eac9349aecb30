using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestSupport
{
    /// <summary>
    /// A fresh folder; as a Resources root it holds only the given tables (name, text).
    /// </summary>
    public static string TempResources(params string[] nameAndText)
    {
        string root = Path.Combine(Path.GetTempPath(), "res_" + Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(root, "Table"));
        for (int i = 0; i < nameAndText.Length; i += 2)
        {
            File.WriteAllText(Path.Combine(root, "Table", nameAndText[i] + ".txt"), nameAndText[i + 1]);
        }
        return root;
    }

    // the level of a seed as TowerDefenseUtils generates it
    public static void GenerateLevel(int seed, out List<Vector3> boxes, out List<List<bool>> cells, out Rect range, out Vector3 power)
    {
        boxes = new List<Vector3>();
        cells = new List<List<bool>>();
        range = new Rect();
        power = Vector3.zero;
        TowerDefenseUtils.GenerateLevel(new System.Random(seed), boxes, cells, ref range, ref power);
    }

    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>The game server stand-in on a free port; url is its /sgame address.</summary>
    public static GameServer.GameServerHost StartServer(out string url)
    {
        int port = FreePort();
        url = "http://127.0.0.1:" + port + "/sgame";
        return GameServer.GameServerHost.Start(port);
    }
}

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

    // helpers of the tests in the booted game (using static BootedGame)
    public static void Run(float seconds) => Player.Boot.Run(seconds);
    public static void Send(ModuleEvent e) => EventManager.DispatchEvent(e);
    public static T Wnd<T>() where T : UIBehavior => UIBehavior.Root.Find(typeof(T).Name).GetComponent<T>();
    public static int Const(int id) => Table_Constant.getById(id).Value;
    public static int Hp(LogicObject o) => o.GetComponent<Creature>().HP;
    public static TowerDefenseSceneManager Scene => Singleton<TowerDefenseSceneManager>.instance;
    public static TowerDefenseAttacker[] Attackers => Object.FindObjectsOfType<TowerDefenseAttacker>();
    public static void Tap(string path) => Cmd("tap " + path);
    public static void SetField(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    static Vector3 ScreenPoint(Component c) => Camera.main.WorldToScreenPoint(c.GetComponent<Collider>().bounds.center);
    // well inside the screen, away from the HUD's bars
    public static bool Central(Component c) { Vector3 p = ScreenPoint(c); return p.z > 0 && p.x > 300 && p.x < 950 && p.y > 200 && p.y < 520; }
    public static void TapAt(Component c) { Vector3 p = ScreenPoint(c); Cmd(FormattableString.Invariant($"tapat {p.x} {p.y}")); }

    // every wave's attackers out at once
    public static void SendAllWaves()
    {
        for (int i = 0; i < Scene.GetTotalBatchCount(); i++)
            while (Scene.GetAttackTowerBatch(i).towers.Count > 0) Scene.GetAttackTowerBatch(i).CreateTower();
    }

    // long waits in steps of a tenth of a second
    public static void RunUntil(float seconds, Func<bool> done)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f) EngineLoop.Step(0.1f);
    }

    // a line typed to the Player; a tap that misses its widget fails
    public static void Cmd(string line)
    {
        var output = new StringWriter();
        Player.Commands.Run(line, output);
        Assert.DoesNotMatch("no open widget|landed on", output.ToString());
    }

    // notices answered and back to the login scene, where the booted game starts
    public static void BackToLogin()
    {
        foreach (string button in new[] { "Btn1", "Btn2", "Btn3" })
            if (UIBehavior.IsShow<MessageBoxUIBehavior>()) Tap("MessageBoxUIBehavior/Buttons/" + button);
        Singleton<GameSceneManager>.instance.ChangeScene(GameSceneManager.SceneType.LOGIN, Vector3f.zero, "");
        Run(1);
    }
}

[CollectionDefinition(BootedGame.Collection)]
public class BootedGameCollection : ICollectionFixture<BootedGame> { }
