using UnityEngine;

public class Rotate : MonoBehaviour {

	public float speed = 5.0f;
	// Update is called once per frame

	Transform _transform;

	void Start(){
		_transform = transform;
	}

	void Update () {
		// Turns about the local up axis at speed * 35 degrees a second; the default 5 gives 175.
		_transform.Rotate(Vector3.up * speed*Time.deltaTime*35);
	}
}
