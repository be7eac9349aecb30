/*
 * Rotates this object to share the main camera's orientation, so it faces the viewer like a
 * billboard; both transforms are cached on first use.
 */
using UnityEngine;

public class BillBoard : MonoBehaviour {

	Transform _billBoardTransform;

	public Transform BillBoardTransform {
		get {
			if (_billBoardTransform == null) {
				_billBoardTransform = transform;
			}
			return _billBoardTransform;
		}
	}

	Transform _mainCameraTransform;

	public Transform MainCameraTransform {
		get {
			if (_mainCameraTransform == null) {
				_mainCameraTransform = Camera.main.transform;
			}
			return _mainCameraTransform;
		}
	}

	void OnEnable(){
		Vector3 vecUp = MainCameraTransform.rotation*Vector3.up;
		// Looking along the camera's back vector, with the camera's up, sets forward opposite the
		// camera's; the 180 degree spin about local up then makes it match.
		BillBoardTransform.LookAt(BillBoardTransform.position+MainCameraTransform.rotation*Vector3.back,vecUp);
		BillBoardTransform.Rotate(Vector3.up*180);
	}

	/// <summary>
	/// LateUpdate runs after every Update, so the facing uses the camera's final rotation for the
	/// frame.
	/// </summary>
	void LateUpdate () {
		Vector3 vecUp = MainCameraTransform.rotation*Vector3.up;
		BillBoardTransform.LookAt(BillBoardTransform.position+MainCameraTransform.rotation*Vector3.back,vecUp);
		BillBoardTransform.Rotate(Vector3.up*180);
	}
}
