/*
 * Attaches one public integer, value, to a GameObject, with no behaviour.
 */
using UnityEngine;

public class Flag : MonoBehaviour {

	public int value;
}
