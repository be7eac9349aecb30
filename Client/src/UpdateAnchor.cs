/*
 * Makes an NGUI UIRect recompute its anchors at once, and only logs when none is assigned.
 */
using UnityEngine;


public class UpdateAnchor : ScriptAction
{
    public UIRect Rect;

    protected override void RunImp()
    {
        if (Rect == null)
        {
            base.LogError("null Rect!");
            return;
        }
        Rect.UpdateAnchors();
    }
}
