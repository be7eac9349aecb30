using System.Collections.Generic;

public partial class PopUpMsgManager
{
    /// <summary>
    /// Shows the first queued message when none is on screen. A message that E_CheckShowPopupMsg
    /// holds back stays at the head of the queue and is asked about again on the next tick.
    /// </summary>
    private void UpdatePopupMsgs(LinkedList<ModuleEvent> msgs)
    {
        if (curPopupMsg != null || msgs.Count == 0)
            return;

        ModuleEvent evt = msgs.First.Value;
        E_CheckShowPopupMsg check = new E_CheckShowPopupMsg(evt);
        EventManager.DispatchEvent(check);
        if (!check.show)
            return;

        msgs.RemoveFirst();
        curPopupMsg = evt;
        m_PopupMsgEntries[evt.GetType()].ShowPopUp((E_PopUpBase)evt);
    }
}
