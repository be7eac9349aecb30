/*
 * Declares the payload classes that modules exchange as ModuleEvent instances, covering camera,
 * movement and flying, pop-up menus, notices, waiting and input boxes, and the start, input and
 * result signals of several mini-game levels. Every constructor passes null to the ModuleEvent
 * base and only copies its arguments into public fields. Many classes are queries rather than
 * commands: a field such as result, can, enable or canMove starts with a default. That default is
 * the answer a reader gets unless something assigns the field after the event is built. Lists and
 * delegates are stored by reference, so later changes the sender makes to a passed list show up in
 * the event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Has no fields, so the type alone is the whole message; the same holds for every other event here
/// whose constructor takes no arguments and sets nothing.
/// </summary>
public class E_EquipChanged : ModuleEvent
{
   public E_EquipChanged() :
       base(null) { }
}
// 刷新镜头位置
public class E_RefixCameraPos : ModuleEvent
{
   public E_RefixCameraPos() :
       base(null) { }
}

// 开启/关闭相机控制器
public class E_EnableCameraController : ModuleEvent
{
   /// <summary>
   /// The true initializer never survives construction, because the only constructor always
   /// overwrites it with its argument.
   /// </summary>
   public bool enable = true;
   public E_EnableCameraController(bool enable) :
       base(null) { this.enable = enable; }
}

// 检查是否可以拉镜头
public class E_CheckCanPinchCamera : ModuleEvent
{
   /// <summary>
   /// Starts true, so pinching counts as allowed unless something sets it to false after the event
   /// is built.
   /// </summary>
   public bool can = true;
   public E_CheckCanPinchCamera() :
       base(null) { }
}

// 取得相机偏移量
public class E_GetCameraCenterOffset : ModuleEvent
{
   /// <summary>
   /// The constructor takes no offset, so this stays 0 until it is assigned after construction.
   /// </summary>
   public float offset = 0f;
   public E_GetCameraCenterOffset() :
       base(null) { }
}

public class E_GetFakeObjectSize : ModuleEvent
{
   /// <summary>
   /// Neither size field has an initializer and the constructor sets nothing, so both read 0 until
   /// assigned.
   /// </summary>
   public float width;
   public float height;
   public E_GetFakeObjectSize() :
       base(null) { }
}

public class E_GetFakeObjectAngle : ModuleEvent
{
   /// <summary>
   /// Two separate values, both 0 until assigned; the constructor fills neither.
   /// </summary>
   public float angle;
   public float cameraangle;
   public E_GetFakeObjectAngle() :
       base(null) { }
}

public class E_GetCameraScaleRange : ModuleEvent
{
   /// <summary>
   /// step has no initializer and starts at 0, while the range starts at 1 to 6, so an event nobody
   /// changes reads scaleMin 1 and scaleMax 6.
   /// </summary>
   public int step;

   public float scaleMin = 1f;
   public float scaleMax = 6.0f;
   public E_GetCameraScaleRange() :
       base(null) { }
}

// 骑宠
public class E_UnMounted : ModuleEvent
{
   public long objId;
   /// <summary>
   /// An omitted objId becomes -1, so E_UnMounted() and E_UnMounted(-1) carry the same value;
   /// E_Fly, E_UnFly and E_FinishUnFly follow the same rule.
   /// </summary>
   public E_UnMounted(long objId = -1) :
       base(null) { this.objId = objId; }
}

// 刷新动作,在上坐骑的时候必須給坐騎上的動畫
public class E_RefixAnimation : ModuleEvent
{
   public int animationId;
   /// <summary>
   /// The -1 initializer never survives construction: the constructor sets both fields to animId,
   /// so for animId 12 both read 12, and if they later differ one of them was reassigned.
   /// </summary>
   public int newAnimationId = -1;
   public E_RefixAnimation(int animId) :
       base(null)
   {
      this.animationId = animId;
      this.newAnimationId = animId;
   }
}

// 控制移动
// 开始摇杆控制
public class E_StartJoystickMove : ModuleEvent
{
   public E_StartJoystickMove() :
       base(null) { }
}

// 是否开启自动寻路
public class E_CheckEnableNavMesh : ModuleEvent
{
   /// <summary>
   /// Starts true with no constructor argument, so it only reads false if it is assigned after
   /// construction.
   /// </summary>
   public bool enable = true;
   public E_CheckEnableNavMesh() :
       base(null) { }
}

// 开始控制移动
public class E_StartControlMove : ModuleEvent
{
   /// <summary>
   /// Defaults to false both as an initializer and as an optional argument, so new
   /// E_StartControlMove() carries moveTo false.
   /// </summary>
   public bool moveTo = false;
   public E_StartControlMove(bool moveTo = false) :
       base(null) { this.moveTo = moveTo; }
}

// 计算寻路路径
public class E_GetMovePath : ModuleEvent
{
   /// <summary>
   /// calculate starts false and path starts null, and only obj and pos come from the constructor,
   /// so path stays null until something assigns it.
   /// </summary>
   public bool calculate = false;
   public Vector3[] path;
   public Transform obj;
   public Vector3 pos;
   public E_GetMovePath(Transform obj, Vector3 pos) :
       base(null)
   {
      this.obj = obj;
      this.pos = pos;
   }
}

// 开始移动
public class E_StartMove : ModuleEvent
{
   public E_StartMove() :
       base(null) { }
}

// 停止移动
public class E_StopMove : ModuleEvent
{
   public E_StopMove() :
       base(null) { }
}

// 暂停移动
public class E_PauseMove : ModuleEvent
{
   /// <summary>
   /// One event type carries both directions: E_PauseMove(true) and E_PauseMove(false) differ only
   /// in this flag.
   /// </summary>
   public bool pause;
   public E_PauseMove(bool pause) :
       base(null)
   {
      this.pause = pause;
   }
}

// 检测是否可以移动
public class E_CheckPlayerMoveController : ModuleEvent
{
   /// <summary>
   /// Starts true, as do the result fields of the next two checks, so movement counts as allowed
   /// unless the field is set to false.
   /// </summary>
   public bool result = true;
   public E_CheckPlayerMoveController() :
       base(null) { }
}

// 检测是否可以移动到某处
public class E_CheckPlayerMoveToController : ModuleEvent
{
   public bool result = true;
   public E_CheckPlayerMoveToController() :
       base(null) { }
}

public class E_CheckPlayerCameraController : ModuleEvent
{
   public bool result = true;
   public E_CheckPlayerCameraController() :
       base(null) { }
}

// 检查是否处于飞行状态
public class E_CheckIsInFlyState : ModuleEvent
{
   /// <summary>
   /// Starts false, so the object counts as not flying unless the field is set.
   /// </summary>
   public bool isFlying = false;
   public E_CheckIsInFlyState() :
       base(null) { }
}

// 飞行
public class E_Fly : ModuleEvent
{
   public long objId;
   public E_Fly(long objId = -1) :
       base(null) { this.objId = objId; }
}

// 检查是否可以飞行
public class E_CheckCanFly : ModuleEvent
{
   /// <summary>
   /// Starts true, as does result in E_CheckCanUnFly.
   /// </summary>
   public bool result = true;
   public E_CheckCanFly() :
       base(null) { }
}

// 准备降落
public class E_UnFly : ModuleEvent
{
   public long objId;
   public E_UnFly(long objId = -1) :
       base(null) { this.objId = objId; }
}

// 检查是否可以降落
public class E_CheckCanUnFly : ModuleEvent
{
   public bool result = true;
   public E_CheckCanUnFly() :
       base(null) { }
}


// 完成降落
public class E_FinishUnFly : ModuleEvent
{
   public long objId;
   public E_FinishUnFly(long objId = -1) :
       base(null) { this.objId = objId; }
}
  
// 右键弹出菜单
public class PopMenuItemInfo
{
   /// <summary>
   /// One entry of a pop-up menu, held in the menus lists of E_AddPopMenu and E_TargetAddPopMenu;
   /// it pairs a label with a parameterless click callback.
   /// </summary>
   public string m_BtnName;
   public PopMenuItemInfo.ItemOnClick m_DelClick;
   public PopMenuItemInfo(int btnNameId, ItemOnClick delClick)
   {
      // The numeric constructor stores the id as text behind a '#', so btnNameId 1024 gives
      // m_BtnName "#1024"; the string constructor stores its label unchanged.
      this.m_BtnName = "#" + btnNameId;
      this.m_DelClick = delClick;
   }

   public PopMenuItemInfo(string btnName, ItemOnClick delClick)
   {
      this.m_BtnName = btnName;
      this.m_DelClick = delClick;
   }

   /// <summary>
   /// Takes no arguments and returns nothing, so any data a click handler needs has to be captured
   /// by the delegate itself.
   /// </summary>
   public delegate void ItemOnClick();
}

public class E_AddPopMenu : ModuleEvent
{
   public LogicObject target;
   /// <summary>
   /// Each event gets its own new list, so entries can be added without a null check and are never
   /// shared between two events.
   /// </summary>
   public List<PopMenuItemInfo> menus = new List<PopMenuItemInfo>();
   public E_AddPopMenu(LogicObject target) :
       base(null) { this.target = target; }
   
}

public class E_TargetAddPopMenu : ModuleEvent
{
    /// <summary>
    /// Same per-event list as E_AddPopMenu, but this event carries no target object.
    /// </summary>
    public List<PopMenuItemInfo> menus = new List<PopMenuItemInfo>();
    public E_TargetAddPopMenu() :
        base(null) {}
    
}

// 检测其他功能占用移动
public class E_CheckIsMoving : ModuleEvent
{
   /// <summary>
   /// Starts false, so nothing counts as moving unless the field is set.
   /// </summary>
   public bool isMoving = false;
   public E_CheckIsMoving() :
       base(null) { }
}

public class E_CheckCanMoveOn : ModuleEvent
{
   public GameObject obj;
   /// <summary>
   /// Has no initializer and so starts false, the opposite of most checks here, which start true.
   /// </summary>
   public bool canMoveOn;
   public E_CheckCanMoveOn(GameObject obj) :
       base(null) { this.obj = obj; }
}

// 是否可以移动
public class E_CheckCanMove : ModuleEvent
{
   public bool canMove = true;
   public E_CheckCanMove() :
       base(null) { }
}

// 是否可以移动到
public class E_CheckCanMoveTo : ModuleEvent
{
   /// <summary>
   /// Uses Vector3f, while E_CheckCanControlMoveTo below uses Unity's Vector3, so the two events
   /// are not interchangeable.
   /// </summary>
   public Vector3f dstPos;
   public bool canMove = true;
   public E_CheckCanMoveTo(Vector3f dstPos) :
       base(null) { this.dstPos = dstPos; }
}

public class E_CheckCanControlMoveTo : ModuleEvent
{
   public Vector3 dstPos;
   public bool canMoveTo = true;
   public E_CheckCanControlMoveTo(Vector3 dstPos) :
       base(null) { this.dstPos = dstPos; }
}

// 获取移动层级
public class E_GetMoveLayer : ModuleEvent
{
   /// <summary>
   /// The caller supplies a starting value, so a reader that assigns nothing gets back exactly what
   /// the sender passed.
   /// </summary>
   public int layer;
   public E_GetMoveLayer(int layer) :
       base(null) { this.layer = layer; }
}

// 获取移动角速度
public class E_GetMoveAngularSpeed : ModuleEvent
{
   /// <summary>
   /// Reads 30000 if nothing changes it after construction.
   /// </summary>
   public float speed = 30000;
   public E_GetMoveAngularSpeed() :
       base(null) { }
}

// 计算头顶高度
public class E_CalHeadBoardHeight : ModuleEvent
{
   /// <summary>
   /// Starts at 0, as does height in E_CalHeadEffectHeight.
   /// </summary>
   public float height = 0;
   public E_CalHeadBoardHeight() :
       base(null)
   { }
}

// 计算头顶图标高度
public class E_CalHeadEffectHeight : ModuleEvent
{
   public float height = 0;
   public E_CalHeadEffectHeight() :
       base(null)
   { }
}

public class E_CheckCanUseSkill : ModuleEvent
{
   /// <summary>
   /// Starts true, so skill use counts as allowed unless the field is set to false.
   /// </summary>
   public bool canUseSkill = true;
   public E_CheckCanUseSkill() :
       base(null)
   { }
}

// 改变RoleEntity的大小
public class E_SetObjectScale : ModuleEvent 
{
   /// <summary>
   /// Copied without a range check, so 0 or a negative scale passes through unchanged.
   /// </summary>
   public float scale;
   public E_SetObjectScale(float scale):
       base(null)
   {
      this.scale = scale;
   }
}
// 是否显示HeadHpBoard
public class E_CheckShowHpBoard : ModuleEvent
{
   /// <summary>
   /// Has no initializer and starts false, unlike the other check events that start true.
   /// </summary>
   public bool show;
   public E_CheckShowHpBoard() :
       base(null)
   { }
}

// 进入隐身状态
public class E_EnterStealth : ModuleEvent
{
   /// <summary>
   /// Stored as given, with no clamping of the value.
   /// </summary>
   public float transparent;
   public E_EnterStealth(float transparent) :
       base(null)
   {
      this.transparent = transparent;
   }
}

// 离开隐身状态
public class E_LeaveStealth : ModuleEvent
{
   public E_LeaveStealth() :
       base(null) { }
}

// 模型修改
public class E_AvatarChange : ModuleEvent 
{
    /// <summary>
    /// Both references are stored as given, and the constructor checks neither for null.
    /// </summary>
    public LogicObject logicObject;
    public Avatar avatar;
    public E_AvatarChange(LogicObject logicObject, Avatar avatar):
       base(null)
    {
        this.logicObject = logicObject;
        this.avatar = avatar;
    }
}

// 桌球进入swm关卡
public class E_BilliardsLevelStart : ModuleEvent
{
   public bool startGame = false;
   /// <summary>
   /// Holds the caller's list itself, not a copy, so changes the sender makes to it later are
   /// visible through the event.
   /// </summary>
   public List<Vector3f> balls;
   public E_BilliardsLevelStart(List<Vector3f> balls, bool startGame) :
       base(null)
   { 
       this.startGame = startGame;
       this.balls = balls;
   }
}

// 弹跳进入swm关卡
public class E_BounceLevelStart : ModuleEvent
{
   public bool startGame = false;
   /// <summary>
   /// The three lists are stored by reference as given, and the constructor checks neither for null
   /// nor for equal length.
   /// </summary>
   public List<float> boxSizes;
   public List<float> boxPosX;
   public List<float> boxPosY;
   public E_BounceLevelStart(List<float> boxSizes, List<float> boxPosX, List<float> boxPosY , bool startGame) :
       base(null)
   {
       this.startGame = startGame;
       this.boxSizes = boxSizes;
       this.boxPosX = boxPosX;
       this.boxPosY = boxPosY;
   }
}

public class E_BounceForceChanged : ModuleEvent
{
   /// <summary>
   /// Carries a changing force value, while E_BounceStartJump below carries the force used for the
   /// jump itself.
   /// </summary>
   public float force;
   public E_BounceForceChanged(float force) :
       base(null)
   {
       this.force = force;
   }
}

public class E_BounceStartJump : ModuleEvent
{
   public float force;
   public E_BounceStartJump(float force) :
       base(null)
   {
       this.force = force;
   }
}

public class E_BounceJumpFailed : ModuleEvent
{
   /// <summary>
   /// This event and the next two carry no data; they are separate types so a handler can tell them
   /// apart by type alone.
   /// </summary>
   public E_BounceJumpFailed() :
       base(null)
   {
   }
}

public class E_BounceJumpToLast : ModuleEvent
{
   public E_BounceJumpToLast() :
       base(null)
   {
   }
}

public class E_BounceIngameFailed : ModuleEvent
{
   public E_BounceIngameFailed() :
       base(null)
   {
   }
}

// 球消除进入swm关卡
public class E_BallEliminateLevelStart : ModuleEvent
{
    /// <summary>
    /// Like the other level-start events, this carries the startGame flag from its constructor.
    /// </summary>
    public bool startGame = false;
    public E_BallEliminateLevelStart(bool startGame) :
        base(null)
    {
        this.startGame = startGame;
    }
}

public class E_BallEliminateForceChanged : ModuleEvent
{
    public float force; 
    public E_BallEliminateForceChanged(float force) :
        base(null)
    {
        this.force = force;
    }
}

public class E_OnBallEliminateRotateStick : ModuleEvent
{
    /// <summary>
    /// Carries a rotation delta, while E_OnBallEliminateSetStickDirection carries a direction value
    /// in dir.
    /// </summary>
    public float delta;
    public E_OnBallEliminateRotateStick(float delta) :
        base(null)
    {
        this.delta = delta;
    }
}

public class E_OnBallEliminateSetStickDirection : ModuleEvent
{
    public float dir;
    public E_OnBallEliminateSetStickDirection(float dir) :
        base(null)
    {
        this.dir = dir;
    }
}

public class E_OnBallEliminateHit : ModuleEvent
{
    public float force;
    public E_OnBallEliminateHit(float force) :
        base(null)
    {
        this.force = force;
    }
}

public class E_OnBallEliminateComplete : ModuleEvent
{
    public E_OnBallEliminateComplete() :
        base(null)
    {
    }
}


// 篮球进入swm关卡
public class E_BasketBallLevelStart : ModuleEvent
{
    /// <summary>
    /// Mirrors the other mini-game start events; the flag comes only from the constructor argument.
    /// </summary>
    public bool startGame = false;
    public E_BasketBallLevelStart(bool startGame) :
        base(null)
    {
        this.startGame = startGame;
    }
}

public class E_BasketBallForceChanged : ModuleEvent
{
    public float force;
    public E_BasketBallForceChanged(float force) :
        base(null)
    {
        this.force = force;
    }
}

public class E_BasketBallDirectionChanged : ModuleEvent
{
    public float direction;
    public E_BasketBallDirectionChanged(float direction) :
        base(null)
    {
        this.direction = direction;
    }
}

public class E_BasketBallStartShoot : ModuleEvent
{
    public float force;
    public E_BasketBallStartShoot(float force) :
        base(null)
    {
        this.force = force;
    }
}

public class E_BasketBallShootFailed : ModuleEvent
{
    public E_BasketBallShootFailed() :
        base(null)
    {

    }
}

public class E_BasketBallShootSuccess : ModuleEvent
{
    public E_BasketBallShootSuccess() :
        base(null)
    {

    }
}

public class E_BasketBallLevelEnd : ModuleEvent
{
    public E_BasketBallLevelEnd() :
        base(null)
    {

    }
}

// 弹跳对战进入swm关卡
public class E_BounceCombatLevelStart : ModuleEvent
{
    public bool startGame = false;
    public E_BounceCombatLevelStart(bool startGame) :
        base(null)
    {
        this.startGame = startGame;
    }
}

public class E_BounceCombatJumpForceChanged : ModuleEvent
{
    /// <summary>
    /// This and the next three events each carry one value, while E_BounceCombatStartJump and
    /// E_BounceCombatShoot carry force and direction together.
    /// </summary>
    public float force;
    public E_BounceCombatJumpForceChanged(float force) :
        base(null)
    {
        this.force = force;
    }
}

public class E_BounceCombatJumpDirectionChanged : ModuleEvent
{
    public float direction;
    public E_BounceCombatJumpDirectionChanged(float direction) :
        base(null)
    {
        this.direction = direction;
    }
}

public class E_BounceCombatShootForceChanged : ModuleEvent
{
    public float force;
    public E_BounceCombatShootForceChanged(float force) :
        base(null)
    {
        this.force = force;
    }
}

public class E_BounceCombatShootDirectionChanged : ModuleEvent
{
    public float direction;
    public E_BounceCombatShootDirectionChanged(float direction) :
        base(null)
    {
        this.direction = direction;
    }
}

public class E_BounceCombatStartJump : ModuleEvent
{
    public float force;
    public float direction;
    public E_BounceCombatStartJump(float force, float direction) :
        base(null)
    {
        this.force = force;
        this.direction = direction;
    }
}

public class E_BounceCombatShoot : ModuleEvent
{
    public float force;
    public float direction;
    public E_BounceCombatShoot(float force, float direction) :
        base(null)
    {
        this.force = force;
        this.direction = direction;
    }
}

public class E_BounceCombatMove : ModuleEvent
{
    /// <summary>
    /// The two flags are set independently, so the event can carry any of their four combinations.
    /// </summary>
    public bool move;
    public bool foward;
    public E_BounceCombatMove(bool move, bool foward) :
        base(null)
    {
        this.move = move;
        this.foward = foward;
    }
}

public class E_BounceCombatPlayerDie : ModuleEvent
{
    public E_BounceCombatPlayerDie():
        base(null)
    {
        
    }
}

public class E_BounceCombatEnemyDie : ModuleEvent
{
    public E_BounceCombatEnemyDie():
        base(null)
    {
        
    }
}

public class E_BounceCombatLevelEnd : ModuleEvent
{
    public E_BounceCombatLevelEnd():
        base(null)
    {

    }
}

public class E_BounceCombatShootTypeChanged : ModuleEvent
{
    /// <summary>
    /// Stored as an int without any range check.
    /// </summary>
    public int shootType;
    public E_BounceCombatShootTypeChanged(int shootType):
        base(null)
    {
        this.shootType = shootType;
    }
}
// 塔防进入swm关卡
public class E_TowerDefenseLevelStart : ModuleEvent
{
    public bool startGame = false;
    public E_TowerDefenseLevelStart(bool startGame) :
        base(null)
    {
        this.startGame = startGame;
    }
}

public class E_TowerDefenseShowPutMenu : ModuleEvent
{
    public bool show;
    public Transform target;
    /// <summary>
    /// target defaults to null, so E_TowerDefenseShowPutMenu(false) can be sent without a
    /// Transform.
    /// </summary>
    public E_TowerDefenseShowPutMenu(bool show, Transform target = null) :
        base(null)
    {
        this.show = show;
        this.target = target;
    }
}

public class E_TowerDefenseUseToolComplete : ModuleEvent
{
    public E_TowerDefenseUseToolComplete() :
        base(null)
    {

    }
}

public class E_TowerDefenseLevelFailed : ModuleEvent
{
    public E_TowerDefenseLevelFailed() :
        base(null)
    {
    }
}

public class E_TowerDefenseLevelSuccess : ModuleEvent
{
    public E_TowerDefenseLevelSuccess() :
        base(null)
    {
    }
} 
// 弹跳微惩版进入swm关卡
public class E_FastBounceLevelStart : ModuleEvent
{
   public bool startGame = false;
   /// <summary>
   /// Same shape as E_BounceLevelStart, but as a separate type it reaches separate handlers; the
   /// lists are again stored by reference with no checks.
   /// </summary>
   public List<float> boxSizes;
   public List<float> boxPosX;
   public List<float> boxPosY;
   public E_FastBounceLevelStart(List<float> boxSizes, List<float> boxPosX, List<float> boxPosY, bool startGame) :
       base(null)
   {
       this.startGame = startGame;
       this.boxSizes = boxSizes;
       this.boxPosX = boxPosX;
       this.boxPosY = boxPosY;
   }
}

public class E_FastBounceForceChanged : ModuleEvent
{
   public float force;
   public E_FastBounceForceChanged(float force) :
       base(null)
   {
       this.force = force;
   }
}

public class E_FastBounceStartJump : ModuleEvent
{
   public float force;
   public E_FastBounceStartJump(float force) :
       base(null)
   {
       this.force = force;
   }
}

public class E_FastBounceJumpFailed : ModuleEvent
{
   public E_FastBounceJumpFailed() :
       base(null)
   {
   }
}

public class E_FastBounceJumpToLast : ModuleEvent
{
   public E_FastBounceJumpToLast() :
       base(null)
   {
   }
}

public class E_FastBounceIngameFailed : ModuleEvent
{
   public E_FastBounceIngameFailed() :
       base(null)
   {
   }
}

// 跑酷swm关卡
public class E_RunLevelStart : ModuleEvent
{
   public bool startGame = false;
   public List<float> boxSizes;
   public List<float> boxPosX;
   public List<float> boxPosY;
   /// <summary>
   /// Adds an int list beside the three float lists; like them it is kept by reference and its
   /// length is not checked against the others.
   /// </summary>
   public List<int> boxDir;
   public E_RunLevelStart(List<float> boxSizes, List<float> boxPosX, List<float> boxPosY, List<int> boxDir, bool startGame) :
       base(null)
   {
       this.startGame = startGame;
       this.boxSizes = boxSizes;
       this.boxPosX = boxPosX;
       this.boxPosY = boxPosY;
       this.boxDir = boxDir;
   }
}

public class E_RunStartMove : ModuleEvent
{
   /// <summary>
   /// Stored as a plain int without validation, as is dir in E_CarRaceStartMove.
   /// </summary>
   public int dir;
   public E_RunStartMove(int dir) :
       base(null)
   {
       this.dir = dir;
   }
}

public class E_RunFailed : ModuleEvent
{
   public E_RunFailed() :
       base(null)
   {
   }
}

public class E_RunToLast : ModuleEvent
{
   public E_RunToLast() :
       base(null)
   {
   }
}

public class E_RunIngameFailed : ModuleEvent
{
   public E_RunIngameFailed() :
       base(null)
   {
   }
}

// 赛车进入swm关卡
public class E_CarRaceLevelStart : ModuleEvent
{
    public bool startGame = false;
    /// <summary>
    /// Keeps the caller's list, not a copy.
    /// </summary>
    public List<Vector3> pointPos;
    public E_CarRaceLevelStart(List<Vector3> pointPos, bool startGame) :
        base(null)
    {
        this.pointPos = pointPos;
        this.startGame = startGame;
    }
}

public class E_CarRaceStartMove : ModuleEvent
{
    public int dir;
    public E_CarRaceStartMove(int dir) :
        base(null)
    {
        this.dir = dir;
    }
}

public class E_CarRaceFailed : ModuleEvent
{
    public E_CarRaceFailed():
        base(null)
    {
    }
}

public class E_CarRaceToLast : ModuleEvent
{
    public E_CarRaceToLast():
        base(null)
    {

    }
}

public class E_CarRaceIngameFailed : ModuleEvent
{
    public E_CarRaceIngameFailed():
        base(null)
    {
    }
}

// 足球进入swm关卡
public class E_FootBallLevelStart : ModuleEvent
{
   /// <summary>
   /// Mirrors the basketball events field for field, as separate types.
   /// </summary>
   public bool startGame = false;
   public E_FootBallLevelStart(bool startGame) :
       base(null)
   {
       this.startGame = startGame;
   }
}

public class E_FootBallForceChanged : ModuleEvent
{
   public float force;
   public E_FootBallForceChanged(float force) :
       base(null)
   {
       this.force = force;
   }
}

public class E_FootBallDirectionChanged : ModuleEvent
{
   public float direction;
   public E_FootBallDirectionChanged(float direction) :
       base(null)
   {
       this.direction = direction;
   }
}

public class E_FootBallStartShoot : ModuleEvent
{
   public float force;
   public E_FootBallStartShoot(float force) :
       base(null)
   {
       this.force = force;
   }
}

public class E_FootBallShootFailed : ModuleEvent
{
   public E_FootBallShootFailed() :
       base(null)
   {

   }
}

public class E_FootBallShootSuccess : ModuleEvent
{
   public E_FootBallShootSuccess() :
       base(null)
   {

   }
}

public class E_FootBallLevelEnd : ModuleEvent
{
   public E_FootBallLevelEnd() :
       base(null)
   {

   }
}
//弹出通知
public class E_CenterNotice : ModuleEvent
{
   public string Content;
   public E_CenterNotice(string content) :
       base(null)
   {
    Content = content;
   }
}

//魔塔飘字
public class E_MagicTowerCenterNotice : ModuleEvent {
	/// <summary>
	/// Same shape as E_CenterNotice, but as a separate type it reaches separate handlers.
	/// </summary>
	public string Content;
	public E_MagicTowerCenterNotice(string content) : base(null) {
		Content = content;
	}
}

public class E_RollNotice : ModuleEvent
{
   public string Content;
   /// <summary>
   /// Defaults to 0 both as an initializer and as an optional argument.
   /// </summary>
   public int priority = 0;
   public E_RollNotice(string content, int priority = 0) :
       base(null)
   {
    this.Content = content;
    this.priority = priority;
   }
}

public class E_ShowWaitingBox : ModuleEvent
{
   public string Content;
   public E_ShowWaitingBox(string content) :
       base(null) { Content = content; }
   /// <summary>
   /// The string id is looked up through StrDictionary.GetStr inside the constructor, so the text
   /// is fixed when the event is built rather than when it is shown.
   /// </summary>
   public E_ShowWaitingBox(int strId) :
       base(null) { Content = StrDictionary.GetStr(strId); }
}

//旋转菊花 显示等待框 限时15秒
public class E_ShowRotateWaitingBox : ModuleEvent
{
   public int lifeTime;
   public string text;
   public E_ShowRotateWaitingBox(int lifeTime = 15,string text = "") :
        base(null) 
   {
        this.lifeTime = lifeTime;
        this.text = text;
   }
}
//旋转菊花 隐藏等待框 不限时
public class E_HideRotateWaitingBox : ModuleEvent
{

   public E_HideRotateWaitingBox() :
        base(null) {}

}

//旋转菊花 开关
public class E_SetShowRotateWaitingBox : ModuleEvent
{
   /// <summary>
   /// Defaults to false through both the initializer and the optional argument.
   /// </summary>
   public bool show = false;
   public E_SetShowRotateWaitingBox(bool show = false) :
        base(null) 
   {
        this.show = show;
   }

}

//弹出InputBox
public class E_ShowInputBox : ModuleEvent
{
   public string title;
   public string tips;
   public int maxLength;
   /// <summary>
   /// Receives the entered text; the cancel callback below defaults to null, so a box can be shown
   /// with no cancel handler.
   /// </summary>
   public Action<string> callback;
   public bool number;
   //取消按钮的回调
   public Action canclecallback;
         public E_ShowInputBox(string title, int maxLength, Action<string> callback,string tips = "", bool number =false, Action canclecallback = null) :
             base(null)
   {
     this.title = title;
     this.maxLength = maxLength;
     this.callback = callback;
     this.tips = tips;
     this.number = number;
     this.canclecallback=canclecallback;
   }
}

//弹出魔塔InputBox
public class E_ShowMagicTowerInputBox : ModuleEvent
{
	public string title;
	public string tips;
	public int maxLength;
	public Action<string> callback;
	public bool number;
	
	/// <summary>
	/// Same fields as E_ShowInputBox, except that there is no cancel callback.
	/// </summary>
	public E_ShowMagicTowerInputBox(string title, int maxLength, Action<string> callback,string tips = "", bool number =false) :
		base(null)
	{
		this.title = title;
		this.maxLength = maxLength;
		this.callback = callback;
		this.tips = tips;
		this.number = number;
	}
}

//关闭等待框
public class E_HideWaitingBox : ModuleEvent
{
   /// <summary>
   /// Defaults to false, so new E_HideWaitingBox() carries force false.
   /// </summary>
   public bool force = false;
         public E_HideWaitingBox(bool force = false) :
             base(null) { this.force = force; }
}

//能不能弹popup
public class E_CheckShowPopupMsg : ModuleEvent
{
   /// <summary>
   /// ev is the event whose pop-up is being asked about; show starts true, so the answer is yes
   /// unless the field is set to false.
   /// </summary>
   public ModuleEvent ev;
   public bool show = true;
   public E_CheckShowPopupMsg(ModuleEvent ev) :
       base(null) { this.ev = ev; }
}

//基础弹出框
public class E_PopUpBase : ModuleEvent
{
   public bool immediately;
   public Action OnCancel;
   public string Content;
   /// <summary>
   /// Each argument is stored as given, so OnCancel may be null.
   /// </summary>
   public E_PopUpBase(bool immediately, Action cancel, string content) :
       base(null)
   {
       this.immediately = immediately;
       this.OnCancel = cancel;
       this.Content = content;
   }
}
