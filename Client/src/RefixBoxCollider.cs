/*
 * Each frame, sizes the collider to the widget's width and height.
 */
using UnityEngine;

public class RefixBoxCollider : MonoBehaviour
{
    public UIWidget Widget;
    public BoxCollider Collider;

    void Update()
    {
        Collider.size = new Vector2(Widget.width, Widget.height);
    }
}
