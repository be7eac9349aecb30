/*
 * Stores each drag delta in the public delta field and runs OnDraged on every drag event.
 */
using UnityEngine;

public class UIDragNotify : MonoBehaviour {

    public EventDelegate OnDraged;
    public Vector2 delta;
    protected void OnDrag(Vector2 delta)
    {
        this.delta = delta;
        if (OnDraged != null) OnDraged.Execute();
    }

}
