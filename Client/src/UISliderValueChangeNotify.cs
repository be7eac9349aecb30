/*
 * Forwards slider changes to onChange with a delay: the slider's own change event only raises a
 * flag, and Update reports once the value differs from the last reported one. While a mouse button
 * or touch is held, reports come at most every 0.3 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISliderValueChangeNotify : MonoBehaviour {

    public UISlider slider;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private float value;
    private bool notify;
    private float time;
    
    void Awake() {
        slider.onChange.Add(new EventDelegate(()=> {
            notify = true;
        }));
    }
    void OnEnable() {
        value = slider.value;
        notify = false;
    }
	// Update is called once per frame
	void Update () {
        if (!notify) return;
        var inputHeld = false;
        for (int i = 0; i < 3; i++) {
            if (Input.GetMouseButton(i)) {
                inputHeld = true;
            }
        }
        if (Input.touchCount > 0) {
            inputHeld = true;
        }
        // Example: while dragging, with a report at 10.0 s, the change is held back at 10.2 s and
        // reported at 10.35 s.
        if (inputHeld && Time.time - time < 0.3) {
            return;
        }
        if (value != slider.value) {
            value = slider.value;
            notify = false;
            time = Time.time;
            EventDelegate.Execute(onChange);
        }
	}
}
