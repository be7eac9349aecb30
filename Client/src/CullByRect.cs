/*
 * Hides the Targets objects while the main camera stands inside the horizontal footprint of the
 * box collider Rect, and shows them otherwise, testing every frame.
 */
using UnityEngine;

public class CullByRect : MonoBehaviour {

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

	public BoxCollider Rect;

	void Update () {
		Check ();
	}

	void Check(){
		if (Camera.main == null) {
			return;
		}
		// The box is taken as axis-aligned in world space: this position plus the collider's
		// centre, half its size, with no rotation or scale applied.
		Vector3 vecBoxPos = MyTransform.position+Rect.center;
		Vector3 vecHalfSize = Rect.size/2;
		Vector3 vecCameraPos = CamTrans.position;
		// Only x and z are compared, so camera height does not matter; the bounds are strict, so a
		// camera exactly on an edge counts as outside.
		if (vecCameraPos.x > vecBoxPos.x - vecHalfSize.x && vecCameraPos.x < vecBoxPos.x + vecHalfSize.x 
			&& vecCameraPos.z > vecBoxPos.z - vecHalfSize.z && vecCameraPos.z < vecBoxPos.z + vecHalfSize.z) {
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
