/*
 * Switches a light and a set of objects on or off depending on whether the controlled transform is
 * inside any box zone. The check runs at most every 0.2 seconds and only after the position has
 * moved. Changes are applied only when the inside state flips.
 */
using UnityEngine;

public class LightTrigger : MonoBehaviour
{
	public Light light;
	public BoxCollider[] zones;
	public GameObject[] actives;

	private float _lastUpdateTime;
	private Vector3 _lastPos;
	/// <summary>
	/// Starts true, so a first check that finds the position outside turns everything off, while
	/// one that finds it inside changes nothing.
	/// </summary>
	private bool _lastState = true;

	void Update () 
	{
		if ((Time.time - _lastUpdateTime) < 0.2)
			return;

		_lastUpdateTime = Time.time;
		if (ControllerManager.CurControlTransform == null || ControllerManager.CurControlTransform.position.Equals(_lastPos))
			return;

		_lastPos = ControllerManager.CurControlTransform.position;
		bool current = false;
		foreach (var zone in zones)
		{
			// The position is taken into the zone's own space, where its box lies.
			Vector3 pos = zone.transform.InverseTransformPoint(_lastPos);
			Vector3 center = zone.center;
			Vector3 halfSize = zone.size / 2;
			// Only x and z are tested, so height is ignored, and a point exactly on an edge counts
			// as outside.
			if (pos.x > center.x - halfSize.x && pos.x < center.x + halfSize.x && pos.z > center.z - halfSize.z && pos.z < center.z + halfSize.z)
			{
				current = true;
				break;
			}
		}

		if (current != _lastState)
		{
			light.enabled = current;
			foreach (var go in actives)
			{
				go.SetActive(current);
			}

			_lastState = current;
		}
	}
}
