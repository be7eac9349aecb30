using System;
using UnityEngine;

// Events that only the client part dispatches or handles and ModuleEventDefine.cs does not list.

// Check whether a drag may move the camera
public class E_CheckCanDragCamera : ModuleEvent
{
   /// <summary>
   /// Query event: handlers may set canDrag to false, and it stays true if nobody objects.
   /// </summary>
   public bool canDrag = true;
   public E_CheckCanDragCamera() :
       base(null) { }
}

// Check whether a screen position is over the UI
public class E_CheckOverUI : ModuleEvent
{
   public Vector3 pos;
   /// <summary>Query event: handlers set over to true when pos hits the UI.</summary>
   public bool over = false;
   public E_CheckOverUI(Vector3 pos) :
       base(null) { this.pos = pos; }
}

// Block UI operation for lifeTime seconds
public class E_DisableUIOperation : ModuleEvent
{
   public int lifeTime;
   public E_DisableUIOperation(int lifeTime) :
       base(null) { this.lifeTime = lifeTime; }
}

// Show the joystick
public class E_ShowJoyStick : ModuleEvent
{
   public E_ShowJoyStick() :
       base(null) { }
}

// Hide the joystick
public class E_HideJoyStick : ModuleEvent
{
   public E_HideJoyStick() :
       base(null) { }
}

// Timed progress bar: type 0 fills, type 1 drains, over _ProgressTime seconds
public class E_ShowProgressBar : ModuleEvent
{
   public int _ProgressType;
   public float _ProgressTime;
   public string _ProgressText;
   public Action _delProgressOver;
   public E_ShowProgressBar(int type, float time, string text, Action over = null) :
       base(null)
   {
      this._ProgressType = type;
      this._ProgressTime = time;
      this._ProgressText = text;
      this._delProgressOver = over;
   }
}

// Hide the progress bar
public class E_HideProgressBar : ModuleEvent
{
   public E_HideProgressBar() :
       base(null) { }
}

// System playback takes over: pause the background music
public class E_PauseBGMusic : ModuleEvent
{
   public E_PauseBGMusic() :
       base(null) { }
}

// Resume the background music
public class E_PlayBGMusic : ModuleEvent
{
   public E_PlayBGMusic() :
       base(null) { }
}

// Help box; an empty title keeps the previous one
public class E_ShowHelpBox : ModuleEvent
{
   public string Title;
   public string Content;
   public E_ShowHelpBox(string title, string content) :
       base(null)
   {
      this.Title = title;
      this.Content = content;
   }
}

// Magic tower help box
public class E_ShowMagicTowerHelpBox : ModuleEvent
{
   public string Title;
   public string Content;
   public E_ShowMagicTowerHelpBox(string title, string content) :
       base(null)
   {
      this.Title = title;
      this.Content = content;
   }
}

// Notice window
public class E_ShowNoticeWnd : ModuleEvent
{
   public string Title;
   public string Content;
   public E_ShowNoticeWnd(string title, string content) :
       base(null)
   {
      this.Title = title;
      this.Content = content;
   }
}

// Protocol (user agreement) window
public class E_ShowProtocalWnd : ModuleEvent
{
   public string Content;
   public E_ShowProtocalWnd(string content) :
       base(null) { this.Content = content; }
}

// Stop handling errors and going on
public class E_StopContinueHandleError : ModuleEvent
{
   public E_StopContinueHandleError() :
       base(null) { }
}

// Allow UI operation again (ends E_DisableUIOperation before its lifeTime)
public class E_EnableUIOperation : ModuleEvent
{
   public E_EnableUIOperation() :
       base(null) { }
}
