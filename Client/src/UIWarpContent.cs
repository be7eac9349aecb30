/*
 * Shows only the children of this transform that lie within the enclosing panel's clip area
 * widened by ContentSize, along the scroll axis, and hides the rest. Start finds the parent panel
 * and its scroll view, records whether movement is horizontal and hooks onClipMove, so each clip
 * move reruns WrapContent; UIWarpContainer also calls it after repositioning. A child that is
 * being pressed keeps its current state.
 */
using UnityEngine;

public class UIWarpContent : MonoBehaviour
{
    UIPanel myPanel = null;
    UIScrollView myScrollView = null;

    public int ContentSize=100;
    Transform myTransform;

    bool isHorizontal = false;
    void Start()
    {
        myTransform = transform;
        myPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        myScrollView = myPanel.GetComponent<UIScrollView>();
        if (myScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            isHorizontal = true;
        }
        else if (myScrollView.movement == UIScrollView.Movement.Vertical)
        {
            isHorizontal = false;
        }
        myScrollView.GetComponent<UIPanel>().onClipMove = OnMove;
    }

    void OnMove(UIPanel panel)
    {
        WrapContent();
    }

    public void WrapContent()
    {
        // Before Start has run there is no panel, so earlier calls do nothing.
        if (myPanel == null)
            return;
        Vector3[] worldCorners = myPanel.worldCorners;

        // Moves the panel corners into this transform's local space; corner 0 and corner 2 are
        // opposite corners, and center is their midpoint.
        for (int i = 0; i < 4; ++i)
        {
            Vector3 v = worldCorners[i];
            v = myTransform.InverseTransformPoint(v);
            worldCorners[i] = v;
        }

        Vector3 center = Vector3.Lerp(worldCorners[0], worldCorners[2], 0.5f);

        if (isHorizontal)
        {
            // Example: with local corners at x -200 and 200 and ContentSize 100, a child stays
            // active while its adjusted distance lies between -300 and 300.
            float min = worldCorners[0].x - ContentSize;
            float max = worldCorners[2].x + ContentSize;
            for (int i = 0, imax = myTransform.childCount; i < imax; ++i)
            {
                Transform t = myTransform.GetChild(i);
                float distance = t.localPosition.x - center.x;
                // Corrects the distance by the clip offset less this transform's local position,
                // following the scrolled content.
                distance += myPanel.clipOffset.x - myTransform.localPosition.x;
                // A pressed child is not switched, so a press in progress is not cut off by hiding
                // the object.
                if (!UICamera.IsPressed(t.gameObject))
                {
                    NGUITools.SetActive(t.gameObject, distance > min && distance < max, false);
                }
            }
        }
        else
        {
            float min = worldCorners[0].y - ContentSize;
            float max = worldCorners[2].y + ContentSize;
            for (int i = 0, imax = myTransform.childCount; i < imax; ++i)
            {
                Transform t = myTransform.GetChild(i);
                float distance = t.localPosition.y - center.y;
                distance += myPanel.clipOffset.y - myTransform.localPosition.y;
                if (!UICamera.IsPressed(t.gameObject))
                {
                    NGUITools.SetActive(t.gameObject, distance > min && distance < max, false);
                }
            }
        }
        // Turned on after every pass, so a caller that cleared it has it restored at the next clip
        // move or reposition.
        myScrollView.restrictWithinPanel = true;
    }
}
