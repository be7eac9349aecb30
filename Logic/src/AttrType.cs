using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Values are sparse, so this enum cannot be used as a dense array index.
/// </summary>
public enum AttributeType
{
    CurHp = 3,  // 当前气血
    CurMp = 4,  // 当前法力
    CurSp = 5,  // 当前精力

    Level = 8,  // 等级
    MaxMp = 9,
    Die = 33,
}


/// <summary>
/// Values run from 0 without gaps, so COMBATATTR_MAXNUM works out to 22 and can size a per-stat
/// array.
/// </summary>
public enum CombatAttrType
{
    MaxHP = 0,					//最大生命
    MaxMP = 1,					//最大真气值
    MaxSP = 2,					//最大精力

    HAttack = 3,				//物理攻击
    HDefense = 4,				//物理防御
    MAttack = 5,				//法术攻击
    MDefense = 6,				//法术防御
    SAttack = 7,				//远程攻击
    SDefense = 8,				//远程防御
    Agility = 9,				//灵巧

    AttackSpeed = 10,			//攻击速度
    MoveSpeed = 11,			    //移动速度

    CharmAttack = 12,           //魅惑攻击
    DizzyAttack = 13,		    //眩晕攻击
    HaltAttack = 14,			//定身攻击

    CharmDefense = 15,          //魅惑防御
    DizzyDefense = 16,		    //眩晕防御
    HaltDefense = 17,			//定身防御

    HpRecover = 18,					//生命值恢复
    MpRecover = 19,					//真气值恢复

    DamageIncValue = 20, //伤害绝对增值
    DamageDecValue = 21, //伤害绝对减值

    /// <summary>
    /// Takes the value after DamageDecValue (21 + 1 = 22); new stats must go above this entry.
    /// </summary>
    COMBATATTR_MAXNUM,			// 战斗属性最大个数
}

/// <summary>
/// 属性的接口扩展 
/// </summary>
public enum AttributeExtType
{
    Name = 100,             // 名称

    Sex = 101,              // 性别

    Race = 102,             // 种族

    StealthLevel = 103,            // 隐身等级
}
