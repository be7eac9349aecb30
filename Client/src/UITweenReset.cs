/*
 * On disable, rewinds the assigned tween, or each UITweener on this object when none is assigned,
 * and re-enables it.
 */
using UnityEngine;

public class UITweenReset : MonoBehaviour {

    public UITweener tween;

    void OnDisable() {
        if (tween != null) {
            tween.ResetToBeginning();
            tween.enabled = true;
            return;
        }
        var tweens = gameObject.GetComponents<UITweener>();
        foreach (var t in tweens) {
            t.ResetToBeginning();
            t.enabled = true;
        }
    }
}
