using UnityEngine;

//具有Logic, Gfx组件类型的实体，(客户)必备组件类型
public enum ComponentType
{
    AIObject = 0,				                    // 负责服务端同步
    Animate,				                        // 图形动画
    AttrOwner,				                        // 属性拥有者
    CombatOwner,			                        // 战斗拥有者
    DamageOwner,			                        // 伤害拥有者
    Entity,					                        // 实体的逻辑控制
    EquipOwner,				                        // 装备拥有者
    FlyableObject,                                  // 飞行物
    ImpactOwner,			                        // 效果拥有者
    MovableObject,			                        // 可移动物体
    TeleMoveObject,                                 // 可瞬移物体
    NavMeshAgent,					                // a*寻路
    Npc,					                        // Npc
	SceneObj,				                        // 场景对象
	Passenger,				                        // 乘客
	PassiveSkillOwner,		                        // 被动技能拥有者
    Player,					                        // 玩家
    ScenePlayer,										//场景玩家
	SkillOwner,				                        // 技能拥有者
	SkillSelector,			                        // 技能选择
    ThreatOwner,                                    // 仇恨管理器	
	Vehicle,				                        // 载具
	VehicleOwner,			                        // 载具拥有者
    ViewOwner,                                      //视野拥有者
    AvatarOwner,                                    // 角色Avatar组合
    DeathOwner,                                     // 死亡表现
    ObjScript,                                      // 寻路
    Snare,                                         // 捕捉物
    PowerOwner,                                     // 战力拥有者
    DamageCalculater,						      	// 伤害计算
    AttrSource,                                     // 属性来源
    Creature,                                       // 生物
    SpecialObj,                                        // 特殊对象
    AttrRecovery,                                         // 属性自动回复

    CampOwner,                  // 阵营拥有者
    EffectOwner,                // 特效拥有者

    StealthObj,                 //可隐身物体    
    Summoner,                   //召唤拥有者（主人）    
    SummonerOwner,              //召唤物    
    Pet,                         //宠物    
    PetOwner,                    //宠物拥有者    
    DropOwner,                 //掉落物拥有者
    Interactor,                // 交互物拥有者
    InteractObj,

    SingleActor, //单人角色
    DoubleActor, //双人角色

    WeaponOwner, //武器拥有者

    RoomActor,//房间角色
    BillBoard, //布告牌
    IngamePlayer, //游戏中玩家
    MagicTowerPlayer, //魔塔中玩家
    Weapon,		//武器
    BounceCombatIngamePlayer, // 蹦蹦乐对战模式中的IngamePlayer
    EditableObject,           // 可编辑物编组件
    Fitment,                  // 可编辑物编中的物表面装饰物组件

    /// <summary>
    /// Equals the count of members above it, so it must remain the final entry.
    /// </summary>
    TOTAL_NUMBER,
}
