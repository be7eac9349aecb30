/*
 * Turns a press and drag on a page into one page move on the DragPageController found among its
 * parents. OnPress records where and by which touch the press started. OnDrag compares the current
 * position of that touch with the start point and, once an axis passes DRAG_MIN, calls the
 * matching Move method. It then latches m_bMove, so the same press starts no further moves until
 * release. OnItemPress and OnItemDrag let other objects forward their input here.
 */
using UnityEngine;

public class DragPageItem : MonoBehaviour
{
    //类型DragPageController一样  
    public UIGrid m_ElemGrid;

    private DragPageController m_DragPage;
    /// <summary>
    /// -100 marks no tracked press; OnDrag ignores every touch id that differs from the stored one.
    /// </summary>
    private int m_PressedTouchID = -100;
    private Vector2 m_Press;

    private const float DRAG_MIN = 10.0f; // 默认最小响应滚动距离  
    private bool m_bMove = false;

    void Awake()
    {
        FindController();
    }

    void FindController()
    {
        m_DragPage = NGUITools.FindInParents<DragPageController>(gameObject);
    }

    void OnPress(bool press)
    {
        if (m_DragPage == null)
        {
            FindController();
        }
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
            m_bMove = false;
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (m_bMove)
        {
            return;
        }
        if (m_DragPage == null)
        {
            return;
        }

        if (UICamera.currentTouch == null)
        {
            return;
        }
        if (UICamera.currentTouchID != m_PressedTouchID)
        {
            return;
        }

        Vector2 currentPos = UICamera.currentTouch.pos;

        // A drag of 10 or more units to the right calls MoveRight, which shows the previous page.
        // A diagonal drag can call two Move methods in one event, and the controller ignores the
        // off-axis one.
        if (currentPos.x - m_Press.x >= DRAG_MIN)
        {
            m_DragPage.MoveRight();
            m_bMove = true;
        }

        if (m_Press.x - currentPos.x >= DRAG_MIN)
        {
            m_DragPage.MoveLeft();
            m_bMove = true;
        }

        if (currentPos.y - m_Press.y >= DRAG_MIN)
        {
            m_DragPage.MoveUp();
            m_bMove = true;
        }

        if (m_Press.y - currentPos.y >= DRAG_MIN)
        {
            m_DragPage.MoveDown();
            m_bMove = true;
        }


    }

    public void OnItemPress(bool press)
    {
        OnPress(press);
    }

    public void OnItemDrag(Vector2 delta)
    {
        OnDrag(delta);
    }
}
