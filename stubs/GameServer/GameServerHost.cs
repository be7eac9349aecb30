// Plain stand-in for the game server at LogicConst.sgame_addr: HTTP host, DES content, settings and the Game table.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Serves http://127.0.0.1:PORT/sgame/&lt;endpoint&gt;?content=&lt;DES(json)&gt; (any method) on one
    /// background thread, one request at a time. Settings: env GAME_SERVER_DESKEY (default
    /// "CHANGEME"), GAME_SERVER_DIAMONDS (starting balance, default 100), GAME_SERVER_CODES
    /// ("CODE=diamonds,..."), UNITY_RESOURCES (the Resources folder holding Table/Game.txt).
    /// </summary>
    public class GameServerHost : IDisposable
    {
        HttpListener _listener;
        Thread _thread;
        GameService _service;
        byte[] _desKey;

        public static GameServerHost Start(int port)
        {
            var host = new GameServerHost();
            host._desKey = Encoding.UTF8.GetBytes(Setting("GAME_SERVER_DESKEY", "CHANGEME"))[..8];
            host._service = new GameService(LoadGameTable(), int.Parse(Setting("GAME_SERVER_DIAMONDS", "100"), CultureInfo.InvariantCulture),
                ParseCodes(Setting("GAME_SERVER_CODES", "GIFT100=100,GIFT50=50")));
            host._listener = new HttpListener();
            host._listener.Prefixes.Add("http://127.0.0.1:" + port + "/sgame/");
            host._listener.Start();
            host._thread = new Thread(host.Serve) { IsBackground = true, Name = "GameServer" };
            host._thread.Start();
            return host;
        }

        public void Stop()
        {
            if (_listener == null)
                return;
            _listener.Close();
            _listener = null;
            _thread.Join();
        }

        public void Dispose()
        {
            Stop();
        }

        public static void Main()
        {
            int port = int.Parse(Setting("GAME_SERVER_PORT", "8661"), CultureInfo.InvariantCulture);
            var done = new ManualResetEventSlim();
            using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; done.Set(); });
            using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; done.Set(); });
            using (Start(port))
            {
                Console.WriteLine("Game server on http://127.0.0.1:" + port + "/sgame (Ctrl+C to stop)");
                done.Wait();
            }
        }

        void Serve()
        {
            var listener = _listener;
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; } // closed by Stop
                string path = ctx.Request.Url.AbsolutePath.TrimEnd('/');
                string endpoint = path.Substring(path.LastIndexOf('/') + 1);
                object answer;
                try
                {
                    JsonElement request;
                    answer = TryReadContent(ctx.Request.Url.Query, out request) ? _service.Handle(endpoint, request) : GameService.Error("101");
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("GameServer /" + endpoint + ": " + e);
                    answer = GameService.Error("500");
                }
                if (answer == null)
                {
                    ctx.Response.StatusCode = 404;
                    answer = GameService.Error("404");
                }
                byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer, GameService.Json));
                try
                {
                    ctx.Response.ContentType = "application/json; charset=utf-8";
                    ctx.Response.ContentLength64 = body.Length;
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
                catch (Exception) { } // the client went away
            }
        }

        // Query `content` = Uri-escaped Base64 of DES-CBC/PKCS7 (key = IV = first 8 bytes of the key string) of JSON.
        bool TryReadContent(string query, out JsonElement request)
        {
            request = default;
            foreach (string pair in query.TrimStart('?').Split('&'))
            {
                if (!pair.StartsWith("content="))
                    continue;
                try
                {
                    using var des = DES.Create();
                    des.Key = _desKey;
                    byte[] plain = des.DecryptCbc(Convert.FromBase64String(Uri.UnescapeDataString(pair.Substring(8))), _desKey, PaddingMode.PKCS7);
                    using var doc = JsonDocument.Parse(plain);
                    request = doc.RootElement.Clone();
                    return request.ValueKind == JsonValueKind.Object;
                }
                catch (Exception) { return false; }
            }
            return false;
        }

        static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        static Dictionary<string, int> ParseCodes(string text)
        {
            var codes = new Dictionary<string, int>();
            foreach (string item in text.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                string[] kv = item.Split('=');
                codes[kv[0].Trim()] = int.Parse(kv[1], CultureInfo.InvariantCulture);
            }
            return codes;
        }

        // Resources root as the engine finds it: env UNITY_RESOURCES, else the first folder up from the
        // program, then from the current directory, with Resources/Table or Resources/UI.
        static string ResourcesRoot()
        {
            string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
            if (!string.IsNullOrEmpty(env))
                return env;
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string res = Path.Combine(dir.FullName, "Resources");
                    if (Directory.Exists(Path.Combine(res, "Table")) || Directory.Exists(Path.Combine(res, "UI")))
                        return res;
                }
            }
            throw new DirectoryNotFoundException("GameServer: no Resources folder (set UNITY_RESOURCES)");
        }

        // Table/Game.txt rows by Id, the columns Table_Game.Load reads: 5 FreeLevels, 6 DailyChallengeCount,
        // 7 DailyGameCount, 9 ChallengeUseDiamond, 12-14 AssistUseDiamond_.
        static Dictionary<int, GameRow> LoadGameTable()
        {
            string file = Path.Combine(ResourcesRoot(), "Table", "Game.txt");
            if (!File.Exists(file))
                throw new FileNotFoundException("GameServer needs the Game table", file);
            var rows = new Dictionary<int, GameRow>();
            string[] lines = File.ReadAllLines(file, Encoding.UTF8);
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim() == "" || lines[i].StartsWith("#"))
                    continue;
                var cells = new List<string>(lines[i].TrimEnd('\r').Split('\t'));
                while (cells.Count < 25)
                    cells.Add("");
                Func<int, int> num = c => cells[c] == "" ? 0 : int.Parse(cells[c], CultureInfo.InvariantCulture);
                rows[num(0)] = new GameRow
                {
                    FreeLevels = num(5), DailyChallengeCount = num(6), DailyGameCount = num(7), ChallengeUseDiamond = num(9),
                    AssistUseDiamond = new[] { num(12), num(13), num(14) },
                };
            }
            return rows;
        }
    }

    public class GameRow
    {
        public int FreeLevels, DailyChallengeCount, DailyGameCount, ChallengeUseDiamond;
        public int[] AssistUseDiamond;
    }
}
