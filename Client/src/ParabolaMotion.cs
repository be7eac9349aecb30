/*
 * Moves the object's local position under constant acceleration for a set time. Init stores
 * velocity, acceleration and duration, Go records the start time, and Update then steps the motion
 * each frame until fMotionTime has passed. If Init was given isObj true, Update does not move the
 * object.
 */
using UnityEngine;

public class ParabolaMotion : MonoBehaviour {

	//设置飞行初始速度
	Vector3 vecVelocity = new Vector3(0, 0, 0);
	//设置飞行加速度
	Vector3 vecAcceleration = new Vector3(0, 0, 0);
	//设置飞行初始时间
	float fBeginTime;
	//设置飞行时间
	float fMotionTime;
	//是否可以开始运动
	bool bIsGo = false;
	//是否由物体自身控制运动
	bool bIsObjMotion = false;
    Transform _transform;

	public bool Going {
		get {
			return bIsGo;
		}
	}

	// Use this for initialization
	void Awake () {
        _transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (bIsGo && !bIsObjMotion) {
			Play ();
		}
	}

	//初始化
	public void Init(Vector3 vecVelocity, Vector3 vecAcceleration, float fMotionTime, bool isObj = false) {
		this.vecVelocity = vecVelocity;
		this.vecAcceleration = vecAcceleration;
		this.fMotionTime = fMotionTime;
		this.bIsObjMotion = isObj;
	}

	//开始运动
	public void Go() {
		this.bIsGo = true;
		this.fBeginTime = Time.time;
	}

	//运动
	void Play() {

        if (_transform == null) {
            _transform = transform;
        }
		//判断运动飞行时间是否已经超过飞行时间
		if (Time.time - fBeginTime <= fMotionTime) {
			// Position moves by the velocity before it changes: with velocity (0,10,0),
			// acceleration (0,-20,0) and a 0.1 s frame, the object rises 1 and velocity becomes
			// (0,8,0).
			_transform.localPosition +=  vecVelocity * Time.deltaTime;
			vecVelocity += vecAcceleration * Time.deltaTime;
		} else {
			// Going then reports false; velocity keeps its last value, so calling Go again without
			// Init continues from it.
			bIsGo = false;
		}
	}
}
