/*
 * Restarts the assigned UITweener, or every UITweener on this GameObject when none is assigned.
 */
using UnityEngine;


public class ResetTweenAction : ScriptAction
{
    public UITweener tween;

    protected override void RunImp()
    {
        if (tween != null)
        {
            // Resetting before enabling makes the tween play from its start values instead of
            // resuming where it stopped.
            tween.ResetToBeginning();
            tween.enabled = true;
        }
        else
        {
            UITweener[] tweens = gameObject.GetComponents<UITweener>();
            foreach (UITweener t in tweens)
            {
                t.ResetToBeginning();
                t.enabled = true;
            }
        }
    }

}
