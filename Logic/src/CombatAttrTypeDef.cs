//策划仅能配置，禁止改动类型
public struct CombatAttrTypeDef
{
    /// <summary>
    /// The Dummy type ties each key to its value type; the number returned is the key.
    /// </summary>
    public static Dummy<int> MaxHP = (int p) => { return (int)CombatAttrType.MaxHP; };
    /// <summary>
    /// This key comes from CombatAttrType.MaxMP and is read from CombatAttrs by Creature.MaxMP. It
    /// differs from AttributeTypeDef.MaxMp, which comes from AttributeType.
    /// </summary>
    public static Dummy<int> MaxMp = (int p) => { return (int)CombatAttrType.MaxMP; };
    public static Dummy<int> MaxSp = (int p) => { return (int)CombatAttrType.MaxSP; };
    public static Dummy<int> MoveSpeed = (int p) => { return (int)CombatAttrType.MoveSpeed; };//移动速度
    public static Dummy<int> HAttack = (int p) => { return (int)CombatAttrType.HAttack; };//物攻
    public static Dummy<int> HDefense = (int p) => { return (int)CombatAttrType.HDefense; };//物防
    public static Dummy<int> MAttack = (int p) => { return (int)CombatAttrType.MAttack; };//魔攻
    public static Dummy<int> MDefense = (int p) => { return (int)CombatAttrType.MDefense; };//魔防
    public static Dummy<int> SAttack = (int p) => { return (int)CombatAttrType.SAttack; };
    public static Dummy<int> SDefense = (int p) => { return (int)CombatAttrType.SDefense; };
    public static Dummy<int> Agility = (int p) => { return (int)CombatAttrType.Agility; };

    /// <summary>
    /// The charm pair is set like the other keys but is left out of isPowerAttr below.
    /// </summary>
    public static Dummy<int> CharmAttack = (int p) => { return (int)CombatAttrType.CharmAttack; };//诱惑
    public static Dummy<int> CharmDefense = (int p) => { return (int)CombatAttrType.CharmDefense; };//诱惑防御

    /// <summary>
    /// 是否是战力类型的
    /// </summary>
    /// <param name="combatAttrType"></param>
    /// <returns></returns>
    public static bool isPowerAttr(int combatAttrType)
    {
        // The switch takes a raw int, so any value, including one outside the enum, falls to
        // default and gives false.
        switch (combatAttrType)
        {
            // The stacked cases share one true result. HpRecover, MpRecover, DamageIncValue and
            // DamageDecValue count here even though this struct has no Dummy for them. MaxMP,
            // MoveSpeed and both charm keys are not listed, so they give false.
            case (int)CombatAttrType.MaxHP:
            case (int)CombatAttrType.MaxSP:
            case (int)CombatAttrType.HpRecover:
            case (int)CombatAttrType.MpRecover:
            case (int)CombatAttrType.HAttack:
            case (int)CombatAttrType.HDefense:
            case (int)CombatAttrType.MAttack:
            case (int)CombatAttrType.MDefense:
            case (int)CombatAttrType.SAttack:
            case (int)CombatAttrType.SDefense:
            case (int)CombatAttrType.Agility:
            case (int)CombatAttrType.DamageIncValue:
            case (int)CombatAttrType.DamageDecValue:
                {
                    return true;
                }
            default:
                return false;
        }
    }
}
