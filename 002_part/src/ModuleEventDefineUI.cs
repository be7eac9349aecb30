// Events that the framework's scene, sound and input managers dispatch and ModuleEventDefine.cs
// does not list.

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
