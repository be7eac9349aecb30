//策划仅能配置，禁止改动类型
public struct AttributeTypeDef
{
    /// <summary>
    /// Each field is a typed key: the lambda ignores p and returns the attribute's enum number, so
    /// Packet.Get/Set use T as the stored value type and the returned int as the slot.
    /// </summary>
    public static Dummy<int> CurHP = (int p) => { return (int)AttributeType.CurHp; };
    public static Dummy<int> CurMp = (int p) => { return (int)AttributeType.CurMp; };
    public static Dummy<int> CurSp = (int p) => { return (int)AttributeType.CurSp; };
    public static Dummy<byte> Die = (byte p) => { return (int)AttributeType.Die; };
    public static Dummy<int> Level = (int p) => { return (int)AttributeType.Level; };
    public static Dummy<int> MaxMp = (int p) => { return (int)AttributeType.MaxMp; };
    /// <summary>
    /// Name, Sex and StealthLevel take their numbers from AttributeExtType, not AttributeType.
    /// </summary>
    public static Dummy<string> Name = (string p) => { return (int)AttributeExtType.Name; };
    public static Dummy<byte> Sex = (byte p) => { return (int)AttributeExtType.Sex; };
    public static Dummy<int> StealthLevel = (int p) => { return (int)AttributeExtType.StealthLevel; };
}
