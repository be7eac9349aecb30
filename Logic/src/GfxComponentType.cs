/// <summary>
/// Members are implicitly numbered from 0, so inserting one shifts every later value; TOTAL_NUMBER
/// is the count, 27.
/// </summary>
public enum GfxComponentType
{
    AnimateGfx = 0,				                    // 动作动画的表现
    AttrOwnerGfx,			                        // 属性拥有者表现（头顶名字血条）
    DamageOwnerGfx,           	                    // 伤害表现
    EffectOwnerGfx,                                 // 特效表现
    EntityGfx,			                            // 实体表现
    EquipOwnerGfx,			                        // 装备拥有者（武器等的显示挂架）表现
    FlyableObjectGfx,                               // 飞行物表现
    MovableObjectGfx,			                    // 可移动物体的表现
    TeleMoveObjectGfx,                              // 可瞬移物体的表现
    NpcGfx,				                            // Npc表现
    CreatureGfx,                                    // 生物表现
    PassengerGfx,		                            // 乘客的表现
    PlayerGfx,			                            // 玩家的表现
    SkillOwnerGfx,                                  // 技能拥有者表现
    VehicleGfx,		                                // 载具表现
    HeadBoardOwnerGfx,                              // 名字板拥有者表现
    EditableObjectGfx,                              // 可编辑物体的表现
    FitmentGfx,                                     // 物表面装饰物的表现
    SnareGfx,
    StealthObjGfx,
    InteractorGfx,
    InteractObjGfx,
    SingleActorGfx,
    DoubleActorGfx,
    PetGfx,
    BounceCombatIngamePlayerGfx,    // 蹦蹦乐对战界面主角光
    BillBoardGfx, //告示牌
    /// <summary>
    /// Must stay last to keep the count correct.
    /// </summary>
    TOTAL_NUMBER    
}
