/*
 * Activates each target transform only while it is closer than distance to the main camera. The
 * test runs at most every 0.3 seconds from a TimerManager callback registered while enabled. If
 * Targets is empty, the first test fills it from the mesh renderers in this object's children.
 */
using UnityEngine;

public class CullChildrenByDistance : MonoBehaviour {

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

	public Transform[] Targets;

	void OnEnable(){
		TimerManager.instance.AddUpdate (OnUpdate);
	}
	void OnDisable () {
		TimerManager.instance.RemoveUpdate (OnUpdate);
	}

	float _lastCheckTime;

	void OnUpdate () {
		if (Time.time - _lastCheckTime < 0.3) {
			return;
		}
		_lastCheckTime = Time.time;
		Check ();
	}

	void Check ()
	{
		if (Camera.main == null) {
			return;
		}

		// If no child has a renderer the array stays empty, so this search repeats on every test.
		if (Targets.Length == 0) {
			MeshRenderer[] list = GetComponentsInChildren<MeshRenderer> ();
			Targets = new Transform[list.Length];
			Transform selfTransform = transform;
			for (int i = 0; i < list.Length; i++) {
				Targets [i] = list [i].transform;
				// Clearing this object's own entry keeps it from deactivating itself, which would
				// also stop its tests; null entries are skipped below.
				if (Targets [i] == selfTransform) {
					Targets [i] = null;
				}
			}
		}
		foreach (var go in Targets) {
			if(go != null){
				go.gameObject.SetActive((go.position - CamTrans.position).magnitude < distance);
			}
		}
	}
}
