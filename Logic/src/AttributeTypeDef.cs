//策划仅能配置，禁止改动类型
public struct AttributeTypeDef
{
    /// <summary>
    /// Key numbers are shared with the server and must not change; Die and Sex are stored as bytes.
    /// </summary>
    public static Dummy<int> CurHP = (int p) => { return 3; };
    public static Dummy<int> CurMp = (int p) => { return 4; };
    public static Dummy<int> CurSp = (int p) => { return 5; };
    public static Dummy<byte> Die = (byte p) => { return 33; };
    public static Dummy<int> Level = (int p) => { return 8; };
    public static Dummy<int> MaxMp = (int p) => { return 9; };
    public static Dummy<string> Name = (string p) => { return 100; };
    public static Dummy<byte> Sex = (byte p) => { return 101; };
    public static Dummy<int> StealthLevel = (int p) => { return 103; };
}
