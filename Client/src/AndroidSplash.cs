/*
 * On start, posts through MainLogic a call to the native activity's HideSplash method.
 */
using UnityEngine;

public class AndroidSplash : MonoBehaviour {

	// Use this for initialization
	void Start () {
        MainLogic.Instance.Post(() =>
        {
            NativeBridge.activity.Call("HideSplash");
        });

    }
}
