using System;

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
