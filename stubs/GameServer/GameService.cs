// Plain stand-in for the game server at LogicConst.sgame_addr: per-player state and the rules of the 12 endpoints.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameServer
{
    /// <summary>
    /// Answers what GameLogic reads, from state in memory. Error codes: "101" content not
    /// decryptable, "102" unknown player or wrong session, "103" bad argument, "104" unknown or used
    /// exchange code, "98" not enough diamonds (the client's #98 notice), "404" unknown endpoint.
    /// </summary>
    public class GameService
    {
        class Player
        {
            public string Session;
            public int Diamond;
            public string Name = "";
            public byte Gender;
            public DateTime Day;
            public Dictionary<int, Dictionary<int, int>> Levels = new Dictionary<int, Dictionary<int, int>>(); // game -> mode -> levels passed
            public Dictionary<int, int> Challenges = new Dictionary<int, int>(); // game -> today's challenges
            public Dictionary<int, int> Counts = new Dictionary<int, int>(); // game -> today's games
            public Dictionary<int, int> Mode = new Dictionary<int, int>(); // game -> current mode
            public Dictionary<int, int> Level = new Dictionary<int, int>(); // game -> current level (0-based)
            public HashSet<string> UsedCodes = new HashSet<string>();
        }

        class RankEntry
        {
            public string Uuid;
            public int Score = -1, Data1, Data2;
            public long Time;
        }

        const int RankLimit = 1000;
        static readonly string[] Endpoints = { "login", "useexchangecode", "setaccountinfo", "loadrank",
            "entergame", "endlevel", "nextlevel", "rechallengelevel", "restartlevel", "setcurlevel", "setmode", "assist" };
        // Plain UTF-8 text in answers (names stay readable), so a plain JSON reader needs no \u escapes.
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        readonly Dictionary<int, GameRow> _games;
        readonly int _startDiamonds;
        readonly Dictionary<string, int> _codes;
        readonly Dictionary<string, Player> _players = new Dictionary<string, Player>();
        readonly Dictionary<int, List<RankEntry>> _ranks = new Dictionary<int, List<RankEntry>>();

        public GameService(Dictionary<int, GameRow> games, int startDiamonds, Dictionary<string, int> codes)
        {
            _games = games;
            _startDiamonds = startDiamonds;
            _codes = codes;
        }

        public static Dictionary<string, object> Error(string code)
        {
            return new Dictionary<string, object> { { "error", code } };
        }

        /// <summary>The answer for one endpoint, or null when the endpoint is unknown.</summary>
        public Dictionary<string, object> Handle(string endpoint, JsonElement req)
        {
            if (Array.IndexOf(Endpoints, endpoint) < 0)
                return null;
            string openid = Str(req, "openid");
            Player p;
            _players.TryGetValue(openid, out p);
            if (endpoint == "login")
            {
                if (openid == "")
                    return Error("103");
                if (p == null)
                    _players[openid] = p = new Player { Diamond = _startDiamonds };
                p.Session = Guid.NewGuid().ToString("N");
                NewDay(p);
                var gamesdata = new { gameLevels = p.Levels, gameChallengeCounts = p.Challenges, gameCounts = p.Counts };
                return Answer("sessionid", p.Session, "diamond", p.Diamond, "name", p.Name, "gamesdata", JsonSerializer.Serialize(gamesdata, Json));
            }
            if (endpoint == "useexchangecode")
            {
                // The client sends no session here: a player who has logged in once is enough.
                if (p == null)
                    return Error("102");
                string code = Str(req, "code").Trim();
                int add;
                if (!_codes.TryGetValue(code, out add) || !p.UsedCodes.Add(code))
                    return Error("104");
                p.Diamond += add;
                return Answer("diamond", p.Diamond, "adddiamond", add);
            }
            if (p == null || p.Session != Str(req, "sessionid"))
                return Error("102");
            NewDay(p);
            if (endpoint == "setaccountinfo")
            {
                string name = Str(req, "name");
                if (name == "")
                    return Error("103");
                p.Name = name;
                p.Gender = (byte)Int(req, "gender");
                return Answer();
            }
            if (endpoint == "loadrank")
            {
                List<RankEntry> list;
                _ranks.TryGetValue(Int(req, "ranktype"), out list);
                var ranks = (list ?? new List<RankEntry>()).Take(RankLimit).Select(e => new
                {
                    uuid = e.Uuid, name = _players[e.Uuid].Name, sex = _players[e.Uuid].Gender, score = e.Score,
                    time = e.Time, data1 = e.Data1, data2 = e.Data2, subType = (byte)0,
                }).ToList();
                return Answer("ranks", JsonSerializer.Serialize(new { ranks }, Json));
            }

            int g = Int(req, "gametype");
            GameRow row;
            if (!_games.TryGetValue(g, out row))
                return Error("103");
            if (!p.Levels.ContainsKey(g))
                p.Levels[g] = new Dictionary<int, int>();
            Dictionary<int, int> passed = p.Levels[g];
            int mode = Get(p.Mode, g), level = Get(p.Level, g);
            switch (endpoint)
            {
                case "entergame":
                    if (!Pay(p, Cost(p, g, row, true)))
                        return Error("98");
                    return Answer("mode", mode, "level", level, "diamond", p.Diamond);
                case "endlevel":
                {
                    int second = Int(req, "second"), data1 = Int(req, "data1"), data2 = Int(req, "data2");
                    // Score: HP percent first, quicker wins break ties; evaluate 0..5 by HP percent.
                    int score = data2 * 100 + Math.Max(0, 1000 - second);
                    int evaluate = Math.Clamp(data2 / 20, 0, 5);
                    if (level == Get(passed, mode))
                        passed[mode] = level + 1;
                    int ranktype = g * 10000000 + mode * 1000000 + level;
                    if (!_ranks.ContainsKey(ranktype))
                        _ranks[ranktype] = new List<RankEntry>();
                    List<RankEntry> list = _ranks[ranktype];
                    RankEntry mine = list.Find(e => e.Uuid == openid);
                    if (mine == null)
                        list.Add(mine = new RankEntry { Uuid = openid });
                    if (score > mine.Score)
                    {
                        mine.Score = score;
                        mine.Time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                        mine.Data1 = data1;
                        mine.Data2 = data2;
                        list.Sort((a, b) => a.Score != b.Score ? b.Score.CompareTo(a.Score)
                            : a.Time != b.Time ? a.Time.CompareTo(b.Time) : string.CompareOrdinal(a.Uuid, b.Uuid));
                    }
                    int pos = list.IndexOf(mine);
                    return Answer("score", score, "evaluate", evaluate, "maxscore", mine.Score, "maxrank", pos < RankLimit ? pos : -1);
                }
                case "nextlevel":
                    if (!Pay(p, Cost(p, g, row, false)))
                        return Error("98");
                    if (level == Get(passed, mode))
                        passed[mode] = level + 1;
                    p.Counts[g] = Get(p.Counts, g) + 1;
                    p.Level[g] = level + 1;
                    return Answer("diamond", p.Diamond);
                case "rechallengelevel":
                    if (!Pay(p, Cost(p, g, row, false)))
                        return Error("98");
                    p.Counts[g] = Get(p.Counts, g) + 1;
                    return Answer("diamond", p.Diamond);
                case "restartlevel":
                case "setcurlevel":
                {
                    int target = endpoint == "setcurlevel" ? Int(req, "level") : level;
                    if (target < 0 || target > Get(passed, mode))
                        return Error("103");
                    if (!Pay(p, Cost(p, g, row, true)))
                        return Error("98");
                    p.Challenges[g] = Get(p.Challenges, g) + 1;
                    p.Counts[g] = Get(p.Counts, g) + 1;
                    p.Level[g] = target;
                    return Answer("diamond", p.Diamond);
                }
                case "setmode":
                {
                    // Modes are one digit of the rank type; the new mode starts at its first level not passed.
                    int newMode = Int(req, "mode");
                    if (newMode < 0 || newMode > 9)
                        return Error("103");
                    p.Mode[g] = newMode;
                    p.Level[g] = Get(passed, newMode);
                    return Answer("level", p.Level[g]);
                }
                case "assist":
                {
                    int index = Int(req, "index");
                    if (index < 0 || index >= row.AssistUseDiamond.Length)
                        return Error("103");
                    if (!Pay(p, row.AssistUseDiamond[index]))
                        return Error("98");
                    return Answer("diamond", p.Diamond);
                }
            }
            return null;
        }

        // GameLogic's gate: free while the levels passed in all games stay under FreeLevels; otherwise
        // ChallengeUseDiamond once today's challenges (entry, restart, set level) or today's games reach the limit.
        static int Cost(Player p, int g, GameRow row, bool challenge)
        {
            if (p.Levels.Values.Sum(modes => modes.Values.Sum()) < row.FreeLevels)
                return 0;
            if (challenge && Get(p.Challenges, g) >= row.DailyChallengeCount)
                return row.ChallengeUseDiamond;
            return Get(p.Counts, g) >= row.DailyGameCount ? row.ChallengeUseDiamond : 0;
        }

        static bool Pay(Player p, int cost)
        {
            if (p.Diamond < cost)
                return false;
            p.Diamond -= cost;
            return true;
        }

        // Today's counts start again each local day.
        static void NewDay(Player p)
        {
            if (p.Day == DateTime.Today)
                return;
            p.Day = DateTime.Today;
            p.Challenges.Clear();
            p.Counts.Clear();
        }

        static int Get(Dictionary<int, int> map, int key)
        {
            int value;
            map.TryGetValue(key, out value);
            return value;
        }

        static Dictionary<string, object> Answer(params object[] pairs)
        {
            var answer = new Dictionary<string, object>();
            for (int i = 0; i < pairs.Length; i += 2)
                answer[(string)pairs[i]] = pairs[i + 1];
            return answer;
        }

        // Numbers may come quoted (SimpleJSON writes numbers as strings): take both.
        static string Str(JsonElement o, string key)
        {
            JsonElement v;
            if (!o.TryGetProperty(key, out v) || v.ValueKind == JsonValueKind.Null)
                return "";
            return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
        }

        static int Int(JsonElement o, string key)
        {
            int n;
            int.TryParse(Str(o, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out n);
            return n;
        }
    }
}
