/*
 * Turns the Targets objects off while this object is farther than distance from the main camera
 * and on otherwise. The test runs from a TimerManager callback registered only while the component
 * is enabled, at most once per second.
 */
using UnityEngine;

public class CullByDistance : MonoBehaviour {

	Transform _transform;

	Transform MyTransform {
		get {
			if (_transform == null) {
				_transform = transform;
			}
			return _transform;
		}
	}

	Transform _camTrans;

	Transform CamTrans{
		get{
			if(_camTrans==null&&Camera.main!=null){
					_camTrans = Camera.main.transform;
			}
			return _camTrans;
		}
	}

	public float distance;

	public GameObject[] Targets;


	void OnEnable(){
		TimerManager.instance.AddUpdate (OnUpdate);
	}

	void OnDisable () {
		TimerManager.instance.RemoveUpdate (OnUpdate);
	}

	float _lastCheckTime;

	void OnUpdate () {
		if (Time.time - _lastCheckTime < 1f) {
			return;
		}
		_lastCheckTime = Time.time;
		Check ();
	}

	void Check(){
		// With no main camera the targets keep their last state.
		if (Camera.main == null) {
			return;
		}
		Vector3 vecDiff = MyTransform.position - CamTrans.position;
		// With distance 50, a camera 60 units away hides every target; at exactly 50 they stay
		// active.
		if (vecDiff.magnitude > distance) {
			foreach (GameObject go in Targets) {
				go.SetActive (false);
			}
		} else {
			foreach (GameObject go in Targets) {
				go.SetActive (true);
			}
		}
	}
}
