//策划仅能配置，禁止改动类型
public struct CombatAttrTypeDef
{
    /// <summary>
    /// The Dummy type ties each key to its value type; the number returned is the key.
    /// </summary>
    public static Dummy<int> MaxHP = (int p) => { return 0; };
    public static Dummy<int> MaxMp = (int p) => { return 1; };
    public static Dummy<int> MaxSp = (int p) => { return 2; };
    public static Dummy<int> MoveSpeed = (int p) => { return 11; };//移动速度
    public static Dummy<int> HAttack = (int p) => { return 3; };//物攻
    public static Dummy<int> HDefense = (int p) => { return 4; };//物防
    public static Dummy<int> MAttack = (int p) => { return 5; };//魔攻
    public static Dummy<int> MDefense = (int p) => { return 6; };//魔防
    public static Dummy<int> SAttack = (int p) => { return 7; };
    public static Dummy<int> SDefense = (int p) => { return 8; };
    public static Dummy<int> Agility = (int p) => { return 9; };

    public static Dummy<int> CharmAttack = (int p) => { return 12; };//诱惑
    public static Dummy<int> CharmDefense = (int p) => { return 15; };//诱惑防御

    /// <summary>
    /// 是否是战力类型的
    /// </summary>
    /// <param name="combatAttrType"></param>
    /// <returns></returns>
    public static bool isPowerAttr(int combatAttrType)
    {
        // A fixed set of key numbers counted as power attributes; 1 (MaxMp), 11 and 12 are not in
        // it.
        switch (combatAttrType)
        {
            case 0:
            case 2:
            case 18:
            case 19:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 20:
            case 21:
                {
                    return true;
                }
            default:
                return false;
        }
    }
}
