/*
 * Attaches one public integer, index, to a GameObject, with no behaviour.
 */
using UnityEngine;

public class Index : MonoBehaviour {

	public int index;
}
