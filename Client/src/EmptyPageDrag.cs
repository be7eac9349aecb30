/*
 * Same drag test as DragPageItem, but aimed at a controller assigned in the inspector and with no
 * latch. Every drag event past DRAG_MIN from the press point asks for a move again. With an
 * animated controller the repeats are dropped only while the move runs.
 */
using UnityEngine;

public class EmptyPageDrag : MonoBehaviour
{
    public DragPageController m_DragPage;

    private int m_PressedTouchID = -100;
    private Vector2 m_Press;

    private const float DRAG_MIN = 10.0f; // 默认最小响应滚动距离  

    void OnPress(bool press)
    {
        if (press)
        {
            if (UICamera.currentTouch != null)
            {
                m_Press = UICamera.currentTouch.pos;
                m_PressedTouchID = UICamera.currentTouchID;
            }
        }
        else
        {
            m_PressedTouchID = -100;
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (UICamera.currentTouch == null)
        {
            return;
        }
        if (UICamera.currentTouchID != m_PressedTouchID)
        {
            return;
        }

        Vector2 currentPos = UICamera.currentTouch.pos;

        // Both offsets are measured from the press point, so once past 10 units each further drag
        // event repeats the call.
        if (currentPos.x - m_Press.x >= DRAG_MIN)
        {
            m_DragPage.MoveRight();
        }

        if (m_Press.x - currentPos.x >= DRAG_MIN)
        {
            m_DragPage.MoveLeft();
        }

        if (currentPos.y - m_Press.y >= DRAG_MIN)
        {
            m_DragPage.MoveUp();
        }

        if (m_Press.y - currentPos.y >= DRAG_MIN)
        {
            m_DragPage.MoveDown();
        }
    }
}
