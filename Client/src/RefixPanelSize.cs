/*
 * On Awake, sizes the panel to the screen along each flagged axis, keeping its current size on the
 * other.
 */
using UnityEngine;

public class RefixPanelSize : MonoBehaviour
{
    public UIPanel Panel;
    public bool width = true;
    public bool height = true;

    void Awake()
    {
        float w = Panel.width;
        if (width)
            w = UIManager.ScreenWidth;


        float h = Panel.height;
        if (height)
            h = UIManager.ScreenHeight;

        Panel.SetRect(0, 0, w, h);
    }
}
