// Events of the logic part that ModuleEventDefine.cs does not list.

// 属性改变
public class E_AttrChanged : ModuleEvent
{
   public long objId;
   public int attrType;
   public E_AttrChanged(long objId, int attrType) :
       base(null)
   {
      this.objId = objId;
      this.attrType = attrType;
   }
}

// 死亡, dispatched on the dying logic object
public class E_Die : ModuleEvent
{
   public E_Die() :
       base(null) { }
}

// 程序停止
public class E_AppStoped : ModuleEvent
{
   public E_AppStoped() :
       base(null) { }
}

// 切换场景开始, step 0 then step 1
public class E_SwitchSceneStart : ModuleEvent
{
   public int step;
   public E_SwitchSceneStart(int step) :
       base(null) { this.step = step; }
}
