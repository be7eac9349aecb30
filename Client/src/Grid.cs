/*
 * Places the children on a grid every frame, in edit mode as well as play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Grid : MonoBehaviour {

	public float width;

	public float height;

	public int columns = 1;

	void Update () {
		for (int i = 0; i < transform.childCount; ++i) {
			Transform child = transform.GetChild (i);
			// With columns 3, child 5 gets row 1 and column 2, so it sits at (width, 0, 2 *
			// height).
			int row = i / columns;
			int column = i % columns;
			child.localPosition = new Vector3 (width * row, 0, height * column);
		}
	}
}
