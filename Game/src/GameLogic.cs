/*
 * Client gateway to the game server. Every request builds a JSON object carrying the openid (and
 * the sessionid once logged in), encrypts it with DES under desKey, posts it as the content query
 * parameter and hands the reply to _PaseResult. Login must run first, because it stores the
 * session id, diamonds, name and gamesData that every later call reads. Actions that start or
 * repeat a level first check isFree and the daily limits, and only past those limits ask the
 * player to confirm a diamond cost through CheckUseDiamond. After a successful reply the counters
 * and CurGameType, CurMode and CurLevel are updated locally, so later checks see the new state
 * without another login.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using hcore;
using SimpleJSON;

public class GameLogic
{
    static string desKey = "CHANGEME";//密钥

    public static string OpenId;
    public static string OpenKey;
    /// <summary>
    /// Set only by a successful Login and sent with every later request; it stays null until then.
    /// </summary>
    static string sessionId;

    /// <summary>
    /// Filled at Login and then changed by EndLevel, NextLevel, RechallengeLevel, RestartLevel and
    /// SetCurLevel; all free-play and daily-limit checks read it.
    /// </summary>
    public static ClientRoleGamesData gamesData = new ClientRoleGamesData();

    public static int ChallengeCountToday
    {
        get { return GetChallengeCountToday(CurGameType); }
    }
    public static int ChallengeCountLimit
    {
        get { return GetChallengeCountLimit(CurGameType); }
    }
    public static int GetChallengeCountToday(int gameType)
    {
        int count = 0;
        // A game with no entry yet counts as zero challenges, because TryGetValue leaves count at
        // its default.
        gamesData.gameChallengeCounts.TryGetValue(gameType, out count);
        return count;
    }
    public static int GetChallengeCountLimit(int gameType)
    {
        // Reads the daily challenge cap from the game's table row on each call.
        return Table_Game.getById(gameType).DailyChallengeCount;
    }

    public static int GetChallengedLevel(int gameType, int gameMode)
    {
        // Returns 0 when either the game or the mode has no entry, so in an unplayed mode only
        // level 0 counts as reached.
        int challengedLevel = 0;
        Dictionary<int, int> modes;
        if (gamesData.gameLevels.TryGetValue(gameType, out modes))
        {
            modes.TryGetValue(gameMode, out challengedLevel);
        }
        return challengedLevel;
    }
    /// <summary>
    /// CurGameType is set by EnterGame, and the mode and level come from the server's replies; most
    /// requests send CurGameType rather than taking a game parameter.
    /// </summary>
    public static int CurGameType;
    public static int CurMode;
    public static int CurLevel;
    public static bool Logined = false;
    public static bool EnterGamed = false;
    public static int Diamond;
    public static string Name = "";

    /// <summary>
    /// Shared reply handler. An empty reply is reported to errorcallback as "404" and handling
    /// stops there. Otherwise the error field of the JSON is read, and errorcallback, whenever
    /// non-null, is called with it, receiving an empty string on success; this is why callers pass
    /// their success callbacks here. resultcallback runs only when that string is empty, and it
    /// runs after errorcallback, so any state it writes is not yet visible inside errorcallback.
    /// </summary>
    static void _PaseResult(string result, Action<string> errorcallback, Action<JSONNode> resultcallback = null)
    {
        if (string.IsNullOrEmpty(result))
        {
            if (errorcallback != null)
                errorcallback("404");
            return;
        }
        var resultjson = JSON.Parse(result);
        string error = "";
        resultjson.GetChildValue(ref error, "error");
        if (errorcallback != null)
            errorcallback(error);
        if (string.IsNullOrEmpty(error) && resultcallback != null)
        {
            resultcallback(resultjson);
        }
    }

    public static void Login(Action<string> successcallback, Action<bool> callback)
    {
        JSONClass content = new JSONClass();
        content.Add("openid", new JSONData(OpenId));
        content.Add("openkey", new JSONData(OpenKey));
        // The encrypted payload is appended to the URL; every request below repeats this same
        // pattern.
        var contentString = DranetixHttpUtils.EncryptDES(content.ToString(), desKey);
        DranetixHttpUtils.PostHttp(LogicConst.sgame_addr + "/login?content=" + contentString, (result) =>
        {
            // successcallback receives the error string before the reply fields below are stored,
            // so it cannot rely on sessionId, Diamond or Name being updated yet.
            _PaseResult(result, successcallback, (resultjson) =>
            {
                //登录成功
                resultjson.GetChildValue(ref sessionId, "sessionid");
                resultjson.GetChildValue(ref Diamond, "diamond");
                resultjson.GetChildValue(ref Name, "name");
                string gameDataString = "";
                resultjson.GetChildValue(ref gameDataString, "gamesdata");
                // FromJson takes its target as a ref object, so the existing gamesData instance is
                // passed through an object variable.
                object tempValue = gamesData;
                Serializer.FromJson(gameDataString, typeof(ClientRoleGamesData), ref tempValue);
                Logined = true;
                // Receives true only when the server returned a non-empty name.
                callback(!string.IsNullOrEmpty(Name));
            });
        });
    }

    public static void EnterGame(int gameType, Action<string> successcallback)
    {
        // Kept as a deferred action so the same request can be sent at once or only after the
        // player confirms a diamond cost.
        Action enterGameCallback = () =>
        {
            JSONClass content = new JSONClass();
            content.Add("openid", new JSONData(OpenId));
            content.Add("sessionid", new JSONData(sessionId));
            content.Add("gametype", new JSONData(gameType));
            var contentString = DranetixHttpUtils.EncryptDES(content.ToString(), desKey);
            DranetixHttpUtils.PostHttp(LogicConst.sgame_addr + "/entergame?content=" + contentString, (result) =>
            {
                // CurGameType is switched as soon as any reply arrives, including an error reply,
                // while mode, level and diamonds change only on success.
                CurGameType = gameType;
                _PaseResult(result, successcallback, (resultjson) =>
                {
                    EnterGamed = true;
                    resultjson.GetChildValue(ref CurMode, "mode");
                    resultjson.GetChildValue(ref CurLevel, "level");
                    resultjson.GetChildValue(ref Diamond, "diamond");
                });
            });
        };

        Table_Game info = Table_Game.getById(gameType);
        int challengeCount = 0;
        gamesData.gameChallengeCounts.TryGetValue(gameType, out challengeCount);
        // Decision order: while isFree holds, no limits apply. Otherwise, reaching the daily
        // challenge cap asks for diamonds with notice #833, and below that cap, reaching
        // DailyGameCount asks with notice #866. Example: a challengeCount of 3 with a limit of 3
        // goes straight to the #833 prompt without checking the game count.
        if(isFree(gamesData, info))
        {
            enterGameCallback();
        }else
        {
            if (challengeCount >= GetChallengeCountLimit(gameType))
            {
                int cost = info.ChallengeUseDiamond;
                CheckUseDiamond(string.Format("#833#{0}", cost), cost, enterGameCallback);
            }
            else
            {
                int count = 0;
                gamesData.gameCounts.TryGetValue(gameType, out count);
                if (count >= info.DailyGameCount)
                {
                    int cost = info.ChallengeUseDiamond;
                    CheckUseDiamond(string.Format("#866#{0}", cost), cost, enterGameCallback);
                    return;
                }
                enterGameCallback();
            }
        }        
    }

    /// <summary>
    /// Free play depends on total progress, not on this game alone: the method adds up every level
    /// count of every mode of every game and compares the sum with info.FreeLevels. Example: levels
    /// {1:{0:2,1:1}, 2:{0:3}} sum to 6, so the player is free when FreeLevels is 10 and not free
    /// when it is 6.
    /// </summary>
    public static bool isFree(ClientRoleGamesData roleGamesData, Table_Game info)
    {
        int sum = 0;
        foreach (var kv in roleGamesData.gameLevels)
        {
            foreach (var kv1 in kv.Value)
            {
                sum += kv1.Value;
            }
        }
        return sum < info.FreeLevels;
    }

    /// <summary>
    /// Shows a confirm popup first. On confirm, a balance below the cost shows notice #98, passing
    /// cancalcallback to it, instead of calling callback. No diamonds are deducted here; Diamond is
    /// refreshed only from the server's reply to the action itself.
    /// </summary>
    public static void CheckUseDiamond(string notice, int diamond, Action callback, Action cancalcallback = null)
    {
        EventManager.DispatchEvent(new E_PopUpConfirm(notice, () =>
        {
            if (Diamond < diamond)
            {
                EventManager.DispatchEvent(new E_PopUpNotice("#98",cancalcallback));
                return;
            }
            callback();
        }, cancalcallback));
    }

    /// <summary>
    /// Reports a finished level with its time and two data values; data3 is always sent as 0. On
    /// success the local progress record is advanced as described below, and then callback receives
    /// evaluate, score, maxScore and maxRank in that order, which differs from the order they are
    /// read.
    /// </summary>
    public static void EndLevel(int second, int data1, int data2, Action<string> successcallback, Action<int, int, int, int> callback)
    {
        JSONClass content = new JSONClass();
        content.Add("openid", new JSONData(OpenId));
        content.Add("sessionid", new JSONData(sessionId));
        content.Add("gametype", new JSONData(CurGameType));
        content.Add("second", new JSONData(second));
        content.Add("data1", new JSONData(data1));
        content.Add("data2", new JSONData(data2));
        content.Add("data3", new JSONData(0));
        var contentString = DranetixHttpUtils.EncryptDES(content.ToString(), desKey);
        DranetixHttpUtils.PostHttp(LogicConst.sgame_addr + "/endlevel?content=" + contentString, (result) =>
        {
            _PaseResult(result, successcallback, (resultjson) =>
            {
                int score = 0;
                resultjson.GetChildValue(ref score, "score");
                int evaluate = 0;
                resultjson.GetChildValue(ref evaluate, "evaluate");
                int maxScore = 0;
                resultjson.GetChildValue(ref maxScore, "maxscore");
                int maxRank = 0;
                resultjson.GetChildValue(ref maxRank, "maxrank");

                //处理一下数据
                //关卡数据
                Dictionary<int, int> gameLevelDatas;
                // Progress only moves forward when the level just finished is the highest one
                // reached. Example: with mode 2 recorded at 4, finishing level 4 stores 5, while
                // finishing level 3 leaves it at 4.
                if(gamesData.gameLevels.TryGetValue(CurGameType, out gameLevelDatas))
                {
                    int challengedLevel;
                    if (gameLevelDatas.TryGetValue(CurMode, out challengedLevel))
                    {
                        if (CurLevel == challengedLevel)
                        {
                            gameLevelDatas[CurMode] = CurLevel + 1;
                        }
                    }
                    else if (challengedLevel == 0 && CurLevel == 0)
                    {
                        gameLevelDatas[CurMode] = 1;
                    }
                }
                else
                {
                    // A game with no record yet gets one that starts at 1 for the current mode,
                    // whatever CurLevel was.
                    gameLevelDatas = new Dictionary<int, int>();
                    gameLevelDatas[CurMode] = 1;
                    gamesData.gameLevels.Add(CurGameType, gameLevelDatas);
                }

                callback(evaluate, score, maxScore, maxRank);
            });
        });
    }

    /// <summary>
    /// Passed as the cancel action of the diamond prompts in NextLevel, RechallengeLevel,
    /// RestartLevel and SetCurLevel. It must be assigned before those run, because invoking a null
    /// Action throws.
    /// </summary>
    public static Action EndGameCallback;//点击从头开始后的销毁方法

    public static void NextLevel(Action<string> successcallback)
    {
        Action nextLevelCallback = () =>
        {
            JSONClass content = new JSONClass();
            content.Add("openid", new JSONData(OpenId));
            content.Add("sessionid", new JSONData(sessionId));
            content.Add("gametype", new JSONData(CurGameType));
            var contentString = DranetixHttpUtils.EncryptDES(content.ToString(), desKey);
            DranetixHttpUtils.PostHttp(LogicConst.sgame_addr + "/nextlevel?content=" + contentString, (result) =>
            {
                // Here the error callback does the work. On success it raises the reached level if
                // the player was on it, counts one more game and advances CurLevel, then reports
                // the error. Diamond from the reply is stored only after this callback has run.
                _PaseResult(result, (error) =>
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        // Compares against the reached level before CurLevel is incremented; a
                        // missing game entry is created first so the nested indexer cannot fail.
                        if (CurLevel == GetChallengedLevel(CurGameType, CurMode))
                        {
                            if (!gamesData.gameLevels.ContainsKey(CurGameType))
                            {
                                gamesData.gameLevels.Add(CurGameType, new Dictionary<int, int>());
                            }
                            gamesData.gameLevels[CurGameType][CurMode] = CurLevel + 1;
                        }
                        int count = 0;
                        gamesData.gameCounts.TryGetValue(CurGameType, out count);
                        gamesData.gameCounts[CurGameType] = count + 1;
                        CurLevel += 1;
                    }
                    successcallback(error);
                }, (resultjson) =>
                {
                    resultjson.GetChildValue(ref Diamond, "diamond");
                });
            });
        };

        Table_Game info = Table_Game.getById(CurGameType);
        int gameCount = 0;
        gamesData.gameCounts.TryGetValue(CurGameType, out gameCount);
        if(isFree(gamesData, info))
        {
            nextLevelCallback();
        }else
        {
            // Only the daily game count is checked here, not the challenge count.
            if (gameCount >= info.DailyGameCount)
            {   
                //免费到了
                int cost = info.ChallengeUseDiamond;
                CheckUseDiamond(string.Format("#866#{0}", cost), cost, nextLevelCallback, () =>
                {
                    EndGameCallback();
                });
                return;
            }
            nextLevelCallback();
        }
    }

    public static void RechallengeLevel(Action<string> successcallback)
    {
        Action rechallengeLevelCallback = () =>
        {
            JSONClass content = new JSONClass();
            content.Add("openid", new JSONData(OpenId));
            content.Add("sessionid", new JSONData(sessionId));
            content.Add("gametype", new JSONData(CurGameType));
            var contentString = DranetixHttpUtils.EncryptDES(content.ToString(), desKey);
            DranetixHttpUtils.PostHttp(LogicConst.sgame_addr + "/rechallengelevel?content=" + contentString, (result) =>
            {
                _PaseResult(result, (error) =>
                {
                    // Replaying the current level only increases gameCounts; neither the reached
                    // level nor CurLevel changes.
                    if (string.IsNullOrEmpty(error))
                    {
                        int count = 0;
                        gamesData.gameCounts.TryGetValue(CurGameType, out count);
                        gamesData.gameCounts[CurGameType] = count + 1;
                    }
                    successcallback(error);
                }, (resultjson) =>
                {
                    resultjson.GetChildValue(ref Diamond, "diamond");
                });
            });
        };

        Table_Game info = Table_Game.getById(CurGameType);
        int gameCount = 0;
        gamesData.gameCounts.TryGetValue(CurGameType, out gameCount);
        if(isFree(gamesData, info))
        {
            rechallengeLevelCallback();
        } else
        {
            if (gameCount >= info.DailyGameCount)
            {   
                //免费到了了
                int cost = info.ChallengeUseDiamond;
                CheckUseDiamond(string.Format("#866#{0}", cost), cost, rechallengeLevelCallback, () =>
                {
                    EndGameCallback();
                });
                return;
            }
            rechallengeLevelCallback();
        }
    }

    public static void RestartLevel(Action<string> successcallback)
    {
        Action restartLevelCallback = () =>
        {
            JSONClass content = new JSONClass();
            content.Add("openid", new JSONData(OpenId));
            content.Add("sessionid", new JSONData(sessionId));
            content.Add("gametype", new JSONData(CurGameType));
            var contentString = DranetixHttpUtils.EncryptDES(content.ToString(), desKey);
            DranetixHttpUtils.PostHttp(LogicConst.sgame_addr + "/restartlevel?content=" + contentString, (result) =>
            {
                _PaseResult(result, (error) =>
                {
                    // A restart costs one challenge and one game, so both counters increase on
                    // success.
                    if (string.IsNullOrEmpty(error))
                    {
                        int challengeCount = 0;
                        gamesData.gameChallengeCounts.TryGetValue(CurGameType, out challengeCount);
                        gamesData.gameChallengeCounts[CurGameType] = challengeCount + 1;
                        int count = 0;
                        gamesData.gameCounts.TryGetValue(CurGameType, out count);
                        gamesData.gameCounts[CurGameType] = count + 1;
                    }
                    successcallback(error);
                }, (resultjson) =>
                {
                    resultjson.GetChildValue(ref Diamond, "diamond");
                });
            });
        };

        Table_Game info = Table_Game.getById(CurGameType);
        int challengeCount = 0;
        gamesData.gameChallengeCounts.TryGetValue(CurGameType, out challengeCount);
        if (isFree(gamesData, info))
        {
            restartLevelCallback();   
        }else
        {
            // The challenge cap is checked before the game cap, so the #833 prompt takes
            // precedence when both are reached.
            if (challengeCount >= GetChallengeCountLimit(CurGameType))
            {
                //挑战到了
                int cost = info.ChallengeUseDiamond;
                CheckUseDiamond(string.Format("#833#{0}", cost), cost, restartLevelCallback, () =>
                {
                    EndGameCallback();
                });
                return;
            }
            int count = 0;
            gamesData.gameCounts.TryGetValue(CurGameType, out count);
            if (count >= info.DailyGameCount)
            {
                //总数到了
                int cost = info.ChallengeUseDiamond;
                CheckUseDiamond(string.Format("#866#{0}", cost), cost, restartLevelCallback, () =>
                {
                    EndGameCallback();
                });
                return;
            }
            restartLevelCallback();
        }
    }

    public static void SetCurLevel(int level, Action<string> successcallback)
    {
        // Rejects negative levels and levels beyond the one reached, with an on-screen notice,
        // before any request or diamond prompt.
        if (level < 0)
        {
            Utils.CenterNotice("该关卡不存在！");
            return;
        }
        if (level > GetChallengedLevel(CurGameType, CurMode))
        {
            Utils.CenterNotice("目标关卡还没闯到哦亲~！");
            return;
        }
        Action setLevelCallback = () =>
        {
            JSONClass content = new JSONClass();
            content.Add("openid", new JSONData(OpenId));
            content.Add("sessionid", new JSONData(sessionId));
            content.Add("gametype", new JSONData(CurGameType));
            content.Add("level", new JSONData(level));
            var contentString = DranetixHttpUtils.EncryptDES(content.ToString(), desKey);
            DranetixHttpUtils.PostHttp(LogicConst.sgame_addr + "/setcurlevel?content=" + contentString, (result) =>
            {
                _PaseResult(result, (error) =>
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        int challengeCount = 0;
                        gamesData.gameChallengeCounts.TryGetValue(CurGameType, out challengeCount);
                        gamesData.gameChallengeCounts[CurGameType] = challengeCount + 1;
                        int count = 0;
                        gamesData.gameCounts.TryGetValue(CurGameType, out count);
                        gamesData.gameCounts[CurGameType] = count + 1;
                        // As in RestartLevel, this costs one challenge and one game; CurLevel
                        // jumps to the chosen level only after the server accepts.
                        CurLevel = level;
                    }
                    successcallback(error);
                }, (resultjson) =>
                {
                    resultjson.GetChildValue(ref Diamond, "diamond");
                });
            });
        };
        Table_Game info = Table_Game.getById(CurGameType);
        int gameCount = 0;
        // gameCount here holds the challenge count and is compared with the challenge cap; the
        // game count is read separately below.
        gamesData.gameChallengeCounts.TryGetValue(CurGameType, out gameCount);
        if (isFree(gamesData, info))
        {
            setLevelCallback();
        }else
        {
            if (gameCount >= GetChallengeCountLimit(CurGameType))
            {
                //挑战到了
                int cost = info.ChallengeUseDiamond;
                CheckUseDiamond(string.Format("#833#{0}", cost), cost, setLevelCallback, () =>
                {
                    EndGameCallback();
                });
                return;
            }
            int count = 0;
            gamesData.gameCounts.TryGetValue(CurGameType, out count);
            if (count >= info.DailyGameCount)
            {
                //总数到了
                int cost = info.ChallengeUseDiamond;
                CheckUseDiamond(string.Format("#866#{0}", cost), cost, setLevelCallback, () =>
                {
                    EndGameCallback();
                });
                return;
            }
            setLevelCallback();
        }
    }

    /// <summary>
    /// Mode changes are not gated by isFree or any limit; the server replies with the level to
    /// resume in that mode, which becomes CurLevel.
    /// </summary>
    public static void SetMode(int mode, Action<string> successcallback, Action<int> callback)
    {
        JSONClass content = new JSONClass();
        content.Add("openid", new JSONData(OpenId));
        content.Add("sessionid", new JSONData(sessionId));
        content.Add("gametype", new JSONData(CurGameType));
        content.Add("mode", new JSONData(mode));
        var contentString = DranetixHttpUtils.EncryptDES(content.ToString(), desKey);
        DranetixHttpUtils.PostHttp(LogicConst.sgame_addr + "/setmode?content=" + contentString, (result) =>
        {
            _PaseResult(result, successcallback, (resultjson) =>
            {
                int level = 0;
                resultjson.GetChildValue(ref level, "level");
                CurMode = mode;
                CurLevel = level;
                callback(level);
            });
        });
    }

    public static void SetAccountInfo(string name, int gender, Action<string> successcallback)
    {
        JSONClass content = new JSONClass();
        content.Add("openid", new JSONData(OpenId));
        content.Add("sessionid", new JSONData(sessionId));
        content.Add("name", new JSONData(name));
        content.Add("gender", new JSONData(gender));
        var contentString = DranetixHttpUtils.EncryptDES(content.ToString(), desKey);
        DranetixHttpUtils.PostHttp(LogicConst.sgame_addr + "/setaccountinfo?content=" + contentString, (result) =>
        {
            // The whole result is handled in the error callback, since no reply fields are needed.
            _PaseResult(result, (error) =>
            {
                if (string.IsNullOrEmpty(error))
                {
                    Name = name;
                }
                successcallback(error);
            });
        });
    }

    /// <summary>
    /// Sends the chosen index for the current game; only the diamond balance is read back.
    /// </summary>
    public static void Assist(int index, Action<string> successcallback)
    {
        JSONClass content = new JSONClass();
        content.Add("openid", new JSONData(OpenId));
        content.Add("sessionid", new JSONData(sessionId));
        content.Add("gametype", new JSONData(CurGameType));
        content.Add("index", new JSONData(index));
        var contentString = DranetixHttpUtils.EncryptDES(content.ToString(), desKey);
        DranetixHttpUtils.PostHttp(LogicConst.sgame_addr + "/assist?content=" + contentString, (result) =>
        {
            _PaseResult(result, successcallback, (resultjson) =>
            {
                resultjson.GetChildValue(ref Diamond, "diamond");
            });
        });
    }

    //获取动态排行榜数据
    public static void LoadDynamicRank(int rankType, Action<string> successcallback, Action<List<DynamicRankFullPlayerData>> callback)
    {
        JSONClass content = new JSONClass();
        content.Add("openid", new JSONData(OpenId));
        content.Add("sessionid", new JSONData(sessionId));
        content.Add("ranktype", new JSONData(rankType));
        var contentString = DranetixHttpUtils.EncryptDES(content.ToString(), desKey);
        DranetixHttpUtils.PostHttp(LogicConst.sgame_addr + "/loadrank?content=" + contentString, (result) =>
        {
            _PaseResult(result, successcallback, (resultjson) =>
            {
                string ranksString = "";
                // The ranks arrive as a JSON string field, which is deserialized into a RankList
                // wrapper whose list is passed on.
                resultjson.GetChildValue(ref ranksString, "ranks");
                object tempValue = new RankList();
                Serializer.FromJson(ranksString, typeof(RankList), ref tempValue);
                callback(((RankList)tempValue).ranks);
            });
        });
    }
    public static void UseExchangeCode(string code, Action<string> successcallback, Action<int> callback)
    {
        // Sends only the openid, without a session; Diamond takes the new balance and callback
        // receives the amount added.
        JSONClass content = new JSONClass();
        content.Add("openid", new JSONData(OpenId));
        content.Add("code", new JSONData(code));
        var contentString = DranetixHttpUtils.EncryptDES(content.ToString(), desKey);
        DranetixHttpUtils.PostHttp(LogicConst.sgame_addr + "/useexchangecode?content=" + contentString, (result) =>
        {
            _PaseResult(result, successcallback, (resultjson) =>
            {
                resultjson.GetChildValue(ref Diamond, "diamond");
                int diamond = 0;
                resultjson.GetChildValue(ref diamond, "adddiamond");
                callback(diamond);
            });
        });
    }
}

/// <summary>
/// Wrapper that lets a list of rank entries be deserialized as one object.
/// </summary>
public class RankList
{
    [ProtoMember(1)]
    public List<DynamicRankFullPlayerData> ranks = new List<DynamicRankFullPlayerData>();

    public RankList()
    {}
    
    public RankList(List<DynamicRankFullPlayerData> ranks)
    {
        this.ranks = ranks;
    }
}
