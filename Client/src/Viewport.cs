/*
 * Each frame, fits this object's camera viewport to the screen rectangle spanned by two marker
 * transforms as seen by a source camera. That camera defaults to the object named Camera-UI and
 * then to the main camera.
 */
using UnityEngine;

public class Viewport : MonoBehaviour
{
	public Camera sourceCamera;

	public Transform topLeft;

	public Transform bottomRight;

	private Camera _thisCamera;

	private void Start()
	{
		_thisCamera = base.GetComponent<Camera>();
		if (sourceCamera == null)
		{
			GameObject cameraObject = GameObject.Find("Camera-UI");
			if (cameraObject != null)
			{
				sourceCamera = cameraObject.GetComponent<Camera>();
			}
		}
		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	private void LateUpdate()
	{
		if (topLeft != null && bottomRight != null && topLeft.gameObject.activeInHierarchy)
		{
			Vector3 topLeftScreen = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 bottomRightScreen = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// x comes from the top-left marker and y from the bottom-right one, since screen y
			// grows upward. For example, on a 1000x500 screen with markers at (100,400) and
			// (600,150), the rect is (0.1, 0.3, 0.5, 0.5).
			Rect rect = new Rect(topLeftScreen.x / Screen.width, bottomRightScreen.y / Screen.height, (bottomRightScreen.x - topLeftScreen.x) / Screen.width, (topLeftScreen.y - bottomRightScreen.y) / Screen.height);
			// The rect is assigned only when it changes.
			if (rect != _thisCamera.rect)
			{
				_thisCamera.rect = rect;
			}
		}
	}
}
