using System;

// Events of the logic part and the framework that ModuleEventDefine.cs does not list.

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

// 切换场景结束, CurSceneId is already the new scene
public class E_SwitchSceneEnd : ModuleEvent
{
   public E_SwitchSceneEnd() :
       base(null) { }
}

// 进入场景完成, after E_SwitchSceneEnd and the scene's music
public class E_EnterSceneComplete : ModuleEvent
{
   public E_EnterSceneComplete() :
       base(null) { }
}

// 加载界面, show or hide it with a progress in 0..1 that may creep up to maxProgress
public class E_ShowLoadingUI : ModuleEvent
{
   public bool show;
   public float progress;
   public float maxProgress;
   public string text;
   public E_ShowLoadingUI(bool show, float progress, float maxProgress, string text) :
       base(null)
   {
      this.show = show;
      this.progress = progress;
      this.maxProgress = maxProgress;
      this.text = text;
   }
}

// 系统音量改变
public class E_SystemVolumnChanged : ModuleEvent
{
   public float volumn;
   public E_SystemVolumnChanged(float volumn) :
       base(null) { this.volumn = volumn; }
}

// 检查是否可以选中场景物体
public class E_CheckCanSelectObject : ModuleEvent
{
   /// <summary>
   /// Query event: handlers may set can to false, and it stays true if nobody objects.
   /// </summary>
   public bool can = true;
   public E_CheckCanSelectObject() :
       base(null) { }
}

// Pop-up events: PopUpMsgManager queues each one as an E_PopUpBase and calls OnCancel when it
// drops a queued one, so callers always hear back.

// Confirm box: ok and cancel
public class E_PopUpConfirm : E_PopUpBase
{
   public Action OnOk;
   public E_PopUpConfirm(string content, Action ok, Action cancel) :
       base(false, cancel, content)
   {
       this.OnOk = ok;
   }
}

// Notice box; its callback also answers a notice dropped from the queue
public class E_PopUpNotice : E_PopUpBase
{
   public Action Callback;
   public E_PopUpNotice(string content, Action callback = null, bool immediately = false) :
       base(immediately, callback, content)
   {
       this.Callback = callback;
   }
}

// Count-down confirm: cancels when the count runs out
public class E_PopUpCountDownConfirm : E_PopUpBase
{
   public Action OnOk;
   public int Count;
   public E_PopUpCountDownConfirm(string content, int count, Action ok, Action cancel) :
       base(false, cancel, content)
   {
       this.Count = count;
       this.OnOk = ok;
   }
}

// Count-down request: refuses when the count runs out
public class E_PopUpCountDownRequest : E_PopUpBase
{
   public Action OnAccept;
   public int Count;
   public E_PopUpCountDownRequest(string content, int count, Action accept, Action refuse) :
       base(false, refuse, content)
   {
       this.Count = count;
       this.OnAccept = accept;
   }
}

// Confirm box of the magic-tower windows
public class E_MagicTowerPopUpConfirm : E_PopUpBase
{
   public Action OnOk;
   public E_MagicTowerPopUpConfirm(string content, Action ok, Action cancel) :
       base(false, cancel, content)
   {
       this.OnOk = ok;
   }
}

// Toast (PopupNoticeUIBehavior)
public class E_PopUpNotice2 : ModuleEvent
{
   public string content;
   public E_PopUpNotice2(string content) :
       base(null)
   {
       this.content = content;
   }
}
