/*
 * Tilts this transform slightly with the device gyroscope. Start wraps it in a new "camParent"
 * object, so the gyro rotation becomes a local rotation. Update damps the attitude and snaps back
 * to the last accepted angle when the view turns too far.
 */
using UnityEngine;


public class gero : MonoBehaviour {
	private bool  gyroBool;
	private Gyroscope  gyro;
	private Quaternion rotFix;
	private Vector3 originAngle;
	
	void Start () {
		
		
		Transform originalParent = transform.parent;
		GameObject camParent = new GameObject("camParent");
		camParent.transform.position = transform.position;
		transform.parent = camParent.transform;
		camParent.transform.parent = originalParent;
		
		
		gyroBool = SystemInfo.supportsGyroscope;
		
		if(gyroBool){
			gyro = Input.gyro;
			gyro.enabled = true;
			
			if(Screen.orientation == ScreenOrientation.LandscapeLeft){
				
				camParent.transform.eulerAngles = new Vector3(0,0,0);
			}
		}else{
			Debug.Log("NO GYRO");
		}
		
		
		originAngle = transform.eulerAngles;
		
	}
	void Update () {
	
		if(gyroBool){
			rotFix = gyro.attitude;
			// Scaling by -0.15 damps and inverts the tilt, so an x component of 0.2 becomes -0.03.
			// The z component is dropped.
			rotFix.x *= -0.15f;
			rotFix.y *= -0.15f;
			rotFix.z *= 0;
			
			Vector3 currAngle = rotFix.eulerAngles;
			transform.localRotation = rotFix;
			
			Vector3 gerProj = new Vector3(transform.forward.x, 0, transform.forward.z);
			// Forward projected onto the horizontal plane may be at most 20 degrees off. The
			// vertical check below allows 10.
			if(Vector3.Angle(Vector3.forward, gerProj) > 20){
				transform.localRotation = Quaternion.Euler(originAngle);
				currAngle = originAngle;
			}
			gerProj = new Vector3(0, transform.forward.y, transform.forward.z);
			if(Vector3.Angle(Vector3.forward, gerProj) > 10){
				transform.localRotation = Quaternion.Euler(originAngle);
				currAngle =originAngle;
			}
			originAngle = currAngle;
			
			
		}
		
	}
}
