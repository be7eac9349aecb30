/*
 * Runs each EventDelegate in the handle list, in list order, whenever the action runs; an empty
 * list does nothing.
 */
using System.Collections.Generic;


public class EventDelegateHandle : ScriptAction
{
    public List<EventDelegate> handle = new List<EventDelegate>();

    protected override void RunImp()
    {
        foreach (EventDelegate evt in handle)
        {
            evt.Execute();
        }
    }

}
