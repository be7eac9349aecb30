/*
 * Fits a camera's viewport to the screen rectangle between two marker transforms, as seen by a
 * source camera, and enables the camera only while the top-left marker is active.
 */
using UnityEngine;

public class SetViewPort : ScriptAction
{
	public Camera sourceCamera;

	public Transform topLeft;

	public Transform bottomRight;

	public Camera camera;

	/// <summary>
	/// If no source camera is set, uses the object named Camera-UI, then Camera.main.
	/// </summary>
	void Start()
	{
		if( sourceCamera == null )
		{
			GameObject sourceCameraGo = GameObject.Find( "Camera-UI" );
			if( sourceCameraGo != null )
			{
				sourceCamera = sourceCameraGo.GetComponent<Camera>();
			}
		}

		if( sourceCamera == null )
		{
			sourceCamera = Camera.main;
		}
	}

	protected override void RunImp()
	{
		if( topLeft != null && bottomRight != null )
		{
			if( topLeft.gameObject.activeInHierarchy == true )
			{
				Vector3 lt = sourceCamera.WorldToScreenPoint( topLeft.position );
				Vector3 rb = sourceCamera.WorldToScreenPoint( bottomRight.position );

				// On 800x600, corners (100,500) and (300,200) give rect (0.125, 0.333, 0.25, 0.5).
				Rect viewRect = new Rect( lt.x / Screen.width, rb.y / Screen.height, ( rb.x - lt.x ) / Screen.width, ( lt.y - rb.y ) / Screen.height );

				if( viewRect != camera.rect )
				{
					camera.rect = viewRect;
				}

				camera.enabled = true;
			}
			else
			{
				camera.enabled = false;
			}
		}
	}
}
