using UnityEngine;

/// <summary>
/// Keeps this camera's viewport on the screen area between two markers, as seen by the source
/// camera.
/// </summary>
public class Viewport : MonoBehaviour
{
	public Camera sourceCamera;

	public Transform topLeft;

	public Transform bottomRight;

	private Camera _thisCamera;

	/// <summary>
	/// The source camera falls back to the object named Camera-UI, then to Camera.main.
	/// </summary>
	private void Start()
	{
		_thisCamera = base.GetComponent<Camera>();
		if (sourceCamera == null)
		{
			GameObject gameObject = GameObject.Find("Camera-UI");
			if (gameObject != null)
			{
				sourceCamera = gameObject.GetComponent<Camera>();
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
			Vector3 vector = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 vector2 = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Viewport y starts at the bottom, so bottomRight gives y. E.g. markers at (100,600)
			// and (500,200) on a 1000x800 screen give 0.1, 0.25, 0.4, 0.5.
			Rect rect = new Rect(vector.x / (float)Screen.width, vector2.y / (float)Screen.height, (vector2.x - vector.x) / (float)Screen.width, (vector.y - vector2.y) / (float)Screen.height);
			if (rect != _thisCamera.rect)
			{
				_thisCamera.rect = rect;
			}
		}
	}
}
