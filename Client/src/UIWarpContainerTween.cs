/*
 * Subscribes to the assigned tween, or the first UITweener here, to call Reposition on each active
 * UIWarpContainer at or below this object when the tween finishes.
 */
using UnityEngine;

public class UIWarpContainerTween : MonoBehaviour {

    public UITweener tween;
    void Awake() {

        if (tween == null) {
            tween = GetComponent<UITweener>();
        }
        tween.AddOnFinished(new EventDelegate.Callback(OnTweenFinished));
    }

    void OnTweenFinished() {
        var warps = GetComponentsInChildren<UIWarpContainer>();
        foreach (var warp in warps) {
            warp.Reposition();
        }
    }
}
