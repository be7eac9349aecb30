/*
 * Sits on a page and turns diagonal drags into page flips on the nearest RotateController among
 * its parents. A press records the touch position and id, and drags from that same touch compare
 * the current position with it. Moving up and right by at least FIRELINTEDGE on both axes asks for
 * a positive flip, and down and left asks for a negative one.
 */
using UnityEngine;

public class RotateItem : MonoBehaviour
{
    private RotateController m_controller;

    private Vector2 m_pressPos;

    /// <summary>
    /// -100 marks that no press is being tracked.
    /// </summary>
    private int m_touchId = -100;

    const float FIRELINTEDGE = 10;

    Transform m_trans;

    void Awake()
    {
        FindController();

    }

    void FindController()
    {
        m_controller = NGUITools.FindInParents<RotateController>(gameObject);
    }

    void OnPress(bool press)
    {
        // Looks the controller up again if the Awake search found none.
        if (null == m_controller)
            FindController();

        if (press)
        {
            if (UICamera.currentTouch != null)
            {
                m_pressPos = UICamera.currentTouch.pos;
                m_touchId = UICamera.currentTouchID;
            }
        }
        else
        {
            m_touchId = -100;
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (m_controller == null)
            return;
        if (UICamera.currentTouch == null)
            return;
        if (UICamera.currentTouchID != m_touchId)
            return;

        Vector2 EndPos = UICamera.currentTouch.pos;

        // Both axes must pass the threshold, so a purely horizontal swipe does nothing. A press at
        // (100,100) dragged to (115,112) triggers a positive flip.
        if (EndPos.x - m_pressPos.x >= FIRELINTEDGE &&
            EndPos.y - m_pressPos.y >= FIRELINTEDGE)
        {
            m_controller.RotatePositive();
        }

        if (m_pressPos.x - EndPos.x >= FIRELINTEDGE &&
            m_pressPos.y - EndPos.y >= FIRELINTEDGE)
        {
            m_controller.RotateNegative();
        }
    }
}
