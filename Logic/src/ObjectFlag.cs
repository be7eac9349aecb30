/// <summary>
/// Numeric codes for object flags, one client object kind and scene ids.
/// </summary>
public enum ObjectFlag
{
    Player = 0,             // 玩家
    OF_Die = 0x01,          // 死亡
    OF_Movable = 0x02,      // 可移动

    /// <summary>
    /// Takes 3 implicitly, one past OF_Movable.
    /// </summary>
    TOTAL_NUMBER,
}

/*
 * 客户端物件类型区分
 * */
public enum ClientObjectFlag
{
    MainPlayer = 3,		    // 主角
}

public enum SceneId
{
    Login = 1,
    MainCity = 2,
    Game = 5,
    Bounce = 6,
    FastBounce = 7,
    Run = 8,
    CarRace = 9,
    BasketBall = 10,
    FootBall = 11,
}
