/*
 * Pages through a list of child transforms in a loop, either horizontally or vertically. The Move
 * methods go through PlayMove. With MoveEffect on, PlayMove collects DragPageItem children on
 * first use and shifts the other pages by one full strip length when wrapping past either end. It
 * then starts an animation that Update advances at m_MoveSpeed until one page size is covered, and
 * then snaps every page into place around the new current page. With MoveEffect off, it jumps
 * directly through MoveToPage. delOnMoveStart fires as an animated move begins, and delOnMoveOver
 * fires whenever a page settles.
 */
using System.Collections.Generic;

using UnityEngine;

public class DragPageController : MonoBehaviour
{
    public enum MoveType
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Local units per second; the animated move lasts about m_PageSize / m_MoveSpeed seconds,
    /// about 1.1 s with the defaults.
    /// </summary>
    public float m_MoveSpeed = 500.0f;              //移动速度  
    /// <summary>
    /// Replaced in Awake by the UIGrid cell width or height when a grid sits on the same object.
    /// </summary>
    public float m_PageSize = 550.0f;               //页面大小  

    public MoveType m_MoveType;                     //移动类型  

    /// <summary>
    /// Index into m_PageItems, wrapped back into range after each step.
    /// </summary>
    private int m_CurPage = 0;                      //当前页面  
    private bool m_IsMove = false;                  //是否开始移动  
    private Vector3 m_MoveDir = Vector3.zero;       //移动方向  
    /// <summary>
    /// Distance covered by the running move; the move ends once this reaches m_PageSize.
    /// </summary>
    private float m_Distance = 0.0f;                //移动距离  
    /// <summary>
    /// True animates page changes; false makes PlayMove jump straight to the new page.
    /// </summary>
    private bool m_EffectMove = true;

    public bool MoveEffect
    {
        get { return m_EffectMove; }
        set { m_EffectMove = value; }
    }

    // 默认情况下子页面没有对应的角本，那就自动获取子对象，并且绑定相应角本
    // 如果使用动态加载出来的子对象，那么要遵循的原则是第一次创建要不要添加DragPageItem角本
    private bool m_AutoLinkItem = true;
    // 保存所有的页面  
    private List<Transform> m_PageItems = new List<Transform>();

    //回调
    public delegate void OnMoveOver(GameObject curPage);
    /// <summary>
    /// Called with the page that became current, after both animated and direct moves.
    /// </summary>
    public OnMoveOver delOnMoveOver;
    public delegate void OnMoveStart(GameObject curPage);
    /// <summary>
    /// Called with the page being left, only when an animated move starts.
    /// </summary>
    public OnMoveStart delOnMoveStart;

    /// <summary>
    /// m_MoveType is read only here to pick the cell size, so it must already be set on the
    /// component.
    /// </summary>
    void Awake()
    {
        UIGrid mgrid = GetComponent<UIGrid>();
        if (null != mgrid)
        {
            if (m_MoveType == MoveType.Horizontal)
            {
                m_PageSize = mgrid.cellWidth;
            }
            if (m_MoveType == MoveType.Vertical)
            {
                m_PageSize = mgrid.cellHeight;
            }
        }
    }
    void Update()
    {
        if (!m_IsMove)
        {
            return;
        }
        if (m_PageItems.Count <= 0)
        {
            return;
        }

        // The last frame can overshoot the page size by up to one frame's step; the snap below
        // removes the overshoot.
        m_Distance += m_MoveSpeed * Time.deltaTime;

        for (int i = 0; i < m_PageItems.Count; i++)
        {
            m_PageItems[i].localPosition += m_MoveDir * m_MoveSpeed * Time.deltaTime;
        }

        if (m_Distance >= m_PageSize)
        {
            m_IsMove = false;
            m_Distance = 0.0f;
            // Right or down means the previous page: with 3 pages, page 0 becomes -1 and wraps to
            // 2.
            if (m_MoveDir == Vector3.right || m_MoveDir == Vector3.down)
            {
                m_CurPage -= 1;
                if (m_CurPage < 0)
                {
                    m_CurPage += m_PageItems.Count;
                }
                if (0 <= m_CurPage && m_CurPage < m_PageItems.Count)
                {
                    m_PageItems[m_CurPage].localPosition = Vector3.zero;

                    for (int i = 0; i < m_PageItems.Count; i++)
                    {
                        // Horizontally page i sits at x = (i - cur) * size; vertically at y = (cur
                        // - i) * size. With cur 1 and size 550, page 0 is at -550 and page 2 at
                        // +550 horizontally.
                        m_PageItems[i].localPosition = m_MoveType == MoveType.Horizontal ? new Vector3((i - m_CurPage) * m_PageSize, 0.0f, 0.0f) : new Vector3(0.0f, (m_CurPage - i) * m_PageSize, 0.0f);
                    }

                    // delegate 
                    MoveOver();
                }
            }
            // Left or up means the next page: with 3 pages, page 2 becomes 3 and wraps to 0.
            if (m_MoveDir == Vector3.left || m_MoveDir == Vector3.up)
            {
                m_CurPage += 1;
                if (m_CurPage >= m_PageItems.Count)
                {
                    m_CurPage -= m_PageItems.Count;
                }
                if (0 <= m_CurPage && m_CurPage < m_PageItems.Count)
                {
                    m_PageItems[m_CurPage].localPosition = Vector3.zero;

                    for (int i = 0; i < m_PageItems.Count; i++)
                    {
                        m_PageItems[i].localPosition = m_MoveType == MoveType.Horizontal ? new Vector3((i - m_CurPage) * m_PageSize, 0.0f, 0.0f) : new Vector3(0.0f, (m_CurPage - i) * m_PageSize, 0.0f);
                    }

                    // delegate 
                    MoveOver();
                }
            }
        }
    }

    /// <summary>
    /// Wraps by a single list length, so only -Count..2*Count-1 maps to a page: with 3 pages -1
    /// gives 2 and 3 gives 0. It places the pages at once and fires delOnMoveOver, and does nothing
    /// with an empty list.
    /// </summary>
    public void MoveToPage(int nPage)
    {
        m_CurPage = nPage;
        if (m_CurPage < 0)
        {
            m_CurPage += m_PageItems.Count;
        }
        if (m_CurPage >= m_PageItems.Count)
        {
            m_CurPage -= m_PageItems.Count;
        }
        if (0 <= m_CurPage && m_CurPage < m_PageItems.Count)
        {
            m_PageItems[m_CurPage].localPosition = Vector3.zero;

            for (int i = 0; i < m_PageItems.Count; i++)
            {
                m_PageItems[i].localPosition = m_MoveType == MoveType.Horizontal ? new Vector3((i - m_CurPage) * m_PageSize, 0.0f, 0.0f) : new Vector3(0.0f, (m_CurPage - i) * m_PageSize, 0.0f);
            }
            // delegate 
            MoveOver();
        }
    }

    // **************** 外部调用Move系列接口 *****************//
    // **************** 外部调用Move系列接口 *****************//

    public void MoveLeft()
    {
        // Each Move method ignores the directions that do not match m_MoveType.
        if (m_MoveType == MoveType.Vertical)
        {
            return;
        }
        PlayMove(Vector3.left);
    }

    public void MoveRight()
    {
        if (m_MoveType == MoveType.Vertical)
        {
            return;
        }
        PlayMove(Vector3.right);
    }

    public void MoveUp()
    {
        if (m_MoveType == MoveType.Horizontal)
        {
            return;
        }
        PlayMove(Vector3.up);
    }

    public void MoveDown()
    {
        if (m_MoveType == MoveType.Horizontal)
        {
            return;
        }
        PlayMove(Vector3.down);
    }

    public void AddPageItem(Transform page)
    {
        // List order is page order. Pages added by hand also stop the automatic DragPageItem
        // search, which runs only while the list is empty.
        m_PageItems.Add(page);
    }
    public void ClearPageItem()
    {
        m_PageItems.Clear();
        // Resets the index but does not move any transform.
        m_CurPage = 0;
    }
    public GameObject GetPageItem(string szName)
    {
        // Returns the first page whose name matches, or null.
        for (int i = 0; i < m_PageItems.Count; i++)
        {
            if (m_PageItems[i].name == szName)
            {
                return m_PageItems[i].gameObject;
            }
        }
        return null;
    }
    // **************** 外部调用Move系列接口 *****************//
    // **************** 外部调用Move系列接口 *****************//

    private void PlayMove(Vector3 direction)
    {
        // Move requests made while an animation is running are dropped.
        if (m_IsMove)
        {
            return;
        }

        if (m_EffectMove)
        {
            //获取所有的页面  
            if (m_AutoLinkItem && m_PageItems.Count == 0)
            {
                DragPageItem[] pageItems = GetComponentsInChildren<DragPageItem>();
                m_PageItems.Clear();
                for (int i = 0; i < pageItems.Length; i++)
                {
                    m_PageItems.Add(pageItems[i].transform);
                }
            }

            // With fewer than two pages there is nothing to animate to.
            if (m_PageItems.Count <= 1)
            {
                return;
            }

            //方便处理，复制子页面  
            if (m_CurPage == 0)
            {
                // Going back from page 0 moves every other page one strip length toward the far
                // side. With 3 horizontal pages of 550, pages 1 and 2 move from 550 and 1100 to
                // -1100 and -550, so page 2 sits just left of page 0 and slides in.
                if (direction == Vector3.right || direction == Vector3.down)
                {
                    float delta = m_PageItems.Count * m_PageSize;
                    for (int i = 0; i < m_PageItems.Count; i++)
                    {
                        if (i != m_CurPage)
                        {
                            m_PageItems[i].localPosition -= m_MoveType == MoveType.Horizontal ? new Vector3(delta, 0.0f, 0.0f) : new Vector3(0.0f, -delta, 0.0f);
                        }
                    }
                }
            }
            if (m_CurPage == m_PageItems.Count - 1)
            {
                // Going forward from the last page does the mirror shift. With 3 horizontal pages
                // of 550 and current page 2, pages 0 and 1 move from -1100 and -550 to 550 and
                // 1100, so page 0 slides in from the right.
                if (direction == Vector3.left || direction == Vector3.up)
                {
                    float delta = m_PageItems.Count * m_PageSize;
                    for (int i = 0; i < m_PageItems.Count; i++)
                    {
                        if (i != m_CurPage)
                        {
                            m_PageItems[i].localPosition += m_MoveType == MoveType.Horizontal ? new Vector3(delta, 0.0f, 0.0f) : new Vector3(0.0f, -delta, 0.0f);
                        }
                    }
                }
            }
            m_IsMove = true;
            m_MoveDir = direction;
            // After the first animated move, the list is never gathered from children again.
            m_AutoLinkItem = false;

            // delegate 
            if (null != delOnMoveStart)
            {
                if (0 <= m_CurPage && m_CurPage < m_PageItems.Count)
                {
                    delOnMoveStart(m_PageItems[m_CurPage].gameObject);
                }
            }
        }
        else if (m_MoveType == MoveType.Horizontal)
        {
            // With no animation, left or up goes to the next page and right or down to the
            // previous, through MoveToPage.
            if (direction == Vector3.left)
            {
                MoveToPage(m_CurPage + 1);
            }
            if (direction == Vector3.right)
            {
                MoveToPage(m_CurPage - 1);
            }
        }
        else
        {
            if (direction == Vector3.up)
            {
                MoveToPage(m_CurPage + 1);
            }
            if (direction == Vector3.down)
            {
                MoveToPage(m_CurPage - 1);
            }
        }
    }
    void MoveOver()
    {
        if (null != delOnMoveOver)
        {
            // Skips the callback when the list is empty.
            if (0 <= m_CurPage && m_CurPage < m_PageItems.Count)
            {
                delOnMoveOver(m_PageItems[m_CurPage].gameObject);
            }
        }
    }
}
