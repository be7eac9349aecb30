public class PlayerBaseInfo
{
    // 性别, the value sent to and read from the game server
    public enum Sex
    {
        MALE = 1,
        FEMALE = 2,
    }
}
