/*
 * Data classes for a role's per-game progress, with ProtoMember tags so they can be serialized.
 * The client copy, ClientRoleGamesData, is filled from JSON at login, and GameLogic then changes
 * it in place as levels and games are played. Each class has an empty constructor for
 * deserialization, a constructor that stores the given collections by reference, and clear() to
 * reset every value to zero or empty.
 */
using System.Collections.Generic;
using UnityEngine;
using hcore;

public class role_games_data
{
    public static void Init(){
    }
}

public class GameLevelData
{
    [ProtoMember(1)]
    public int score;
    [ProtoMember(2)]
    public int rewards;
    public GameLevelData()
    {}
    public GameLevelData(int score, int rewards)
    {
        this.score = score;
        this.rewards = rewards;
    }
    public void clear()
    {
        score = 0;
        rewards = 0;
    }
}

public class GameModeData
{
    /// <summary>
    /// ProtoMember numbers identify the fields in serialized data and need not follow declaration
    /// order; changing them would stop existing data from mapping to the same fields.
    /// </summary>
    [ProtoMember(2)]
    public int curLevel;
    [ProtoMember(1)]
    public List<GameLevelData> levels = new List<GameLevelData>();
    public GameModeData()
    {}
    public GameModeData(List<GameLevelData> levels, int curLevel)
    {
        this.levels = levels;
        this.curLevel = curLevel;
    }
    public void clear()
    {
        levels.Clear();
        curLevel = 0;
    }
}

public class GameData
{
    [ProtoMember(2)]
    public int curMode;
    [ProtoMember(3)]
    public int lastChallengeTime;
    [ProtoMember(4)]
    public int challengeCountToday;
    [ProtoMember(5)]
    public int gameCountToday;
    [ProtoMember(1)]
    public Dictionary<int, GameModeData> modes = new Dictionary<int, GameModeData>();
    public GameData()
    {}
    public GameData(Dictionary<int, GameModeData> modes, int curMode, int lastChallengeTime, int challengeCountToday, int gameCountToday)
    {
        this.modes = modes;
        this.curMode = curMode;
        this.lastChallengeTime = lastChallengeTime;
        this.challengeCountToday = challengeCountToday;
        this.gameCountToday = gameCountToday;
    }
    public void clear()
    {
        modes.Clear();
        curMode = 0;
        lastChallengeTime = 0;
        challengeCountToday = 0;
        gameCountToday = 0;
    }
}

/// <summary>
/// In gameLevels the outer key is the game id and the inner map goes from mode id to the highest
/// level reached; GameLogic.isFree adds up every inner value across all games.
/// </summary>
public class ClientRoleGamesData
{
    //gameid modeid levelcount
    [ProtoMember(1)]
    public Dictionary<int, Dictionary<int, int>> gameLevels = new Dictionary<int, Dictionary<int, int>>();
    //gameid cout
    [ProtoMember(2)]
    public Dictionary<int, int> gameChallengeCounts = new Dictionary<int, int>();
    /// <summary>
    /// Per game id, the number of games played; GameLogic compares it with the table's
    /// DailyGameCount before asking for diamonds.
    /// </summary>
    [ProtoMember(3)]
    public Dictionary<int, int> gameCounts = new Dictionary<int, int>();
    public ClientRoleGamesData()
    { }
    public ClientRoleGamesData(Dictionary<int, Dictionary<int, int>> gameLevels, Dictionary<int, int> gameChallengeCounts, Dictionary<int, int> gameCounts)
    {
        this.gameLevels = gameLevels;
        this.gameChallengeCounts = gameChallengeCounts;
        this.gameCounts = gameCounts;
    }
    public void clear()
    {
        gameLevels.Clear();
        gameChallengeCounts.Clear();
        gameCounts.Clear();
    }
}


public class RoleGamesData
{
    [ProtoMember(1)]
    public Dictionary<int, GameData> games = new Dictionary<int, GameData>();
    public RoleGamesData()
    { }
    public RoleGamesData(Dictionary<int, GameData> games)
    {
        this.games = games;
    }
    public void clear()
    {
        games.Clear();
    }
}
