/*
 * Keeps one visible page among m_ChildPages and flips pages by rotating the current and target
 * pages about z together. A flip runs until the accumulated angle reaches m_RotateAngle. Then only
 * the target page stays active, its rotation is zeroed and delOnRotateOver receives it. Positive
 * and negative flips wrap around the list, and JumpPage switches pages at once. Requests are
 * ignored while a flip runs or when there is at most one page.
 */
using UnityEngine;
using System.Collections.Generic;

public class RotateController : MonoBehaviour
{
    public delegate void OnRotateOver(GameObject curPage);
    /// <summary>
    /// Receives the new current page's object after a finished flip or a jump.
    /// </summary>
    public OnRotateOver delOnRotateOver;

    /// <summary>
    /// Degrees per second.
    /// </summary>
    public float m_RotateSpeed = 200;
    public float m_RotateAngle = 90;
    //子对象
    public List<Transform> m_ChildPages;

    /// <summary>
    /// Sign of the per-frame rotation: -1 for positive flips, 1 for negative ones.
    /// </summary>
    int m_direction = -1;

    private bool m_isRotating = false;
    //起始页面
    private int m_curPage = 0;
    //要旋转到的页面
    private int m_targetPage = 0;

    //旋转过的角度
    private float m_rotatedAngle = 0;

    void Update()
    {
        //没启动动画旋转表示
        if (false == m_isRotating)
            return;
        //子对象个数超过一项的时候就有必要滚动了
        if (m_ChildPages.Count <= 1)
            return;

        // Not clamped, so the last frame can overshoot. The end step zeroes the new page's
        // rotation to cover this.
        m_rotatedAngle += m_RotateSpeed * Time.deltaTime;

        if (m_curPage >= 0 && m_curPage < m_ChildPages.Count)
            m_ChildPages[m_curPage].Rotate(Vector3.forward, m_direction * m_RotateSpeed * Time.deltaTime);

        if (m_targetPage >= 0 && m_targetPage < m_ChildPages.Count)
            m_ChildPages[m_targetPage].Rotate(Vector3.forward, m_direction * m_RotateSpeed * Time.deltaTime);

        // With speed 200 and angle 90, a flip takes about 0.45 s.
        if (m_rotatedAngle >= m_RotateAngle)
        {
            m_isRotating = false;
            m_rotatedAngle = 0;

            m_curPage = m_targetPage;
            m_targetPage = 0;

            if (m_curPage >= 0 && m_curPage < m_ChildPages.Count)
            {
                // Only the new page is straightened. The old page keeps its rotated state but is
                // hidden below.
                m_ChildPages[m_curPage].localRotation = Quaternion.Euler(0, 0, 0);

                for (int i = 0; i < m_ChildPages.Count; ++i)
                {
                    m_ChildPages[i].gameObject.SetActive(i == m_curPage);
                }

                if (null != delOnRotateOver)
                    delOnRotateOver(m_ChildPages[m_curPage].gameObject);
            }
        }
    }

    //往正方向旋转
    public void RotatePositive()
    {
        PlayRotate(true);
    }

    public void RotateNegative()
    {
        PlayRotate(false);
    }

    void PlayRotate(bool bPositive)
    {
        //子对象个数超过一项的时候就有必要滚动了
        if (m_ChildPages.Count <= 1)
            return;

        if (m_isRotating)
            return;

        if (bPositive)
        {
            // Wraps: with 3 pages, a positive flip from 2 goes to 0, and a negative flip from 0
            // goes to 2.
            m_targetPage = m_curPage + 1;
            if (m_targetPage >= m_ChildPages.Count)
                m_targetPage = 0;
            // Pre-rotated by the flip angle so that turning by -angle brings it to 0 while the
            // current page turns from 0 to -angle.
            m_ChildPages[m_targetPage].localRotation = Quaternion.Euler(0, 0, m_RotateAngle);
        }
        else
        {
            m_targetPage = m_curPage - 1;
            if (m_targetPage < 0)
                m_targetPage = m_ChildPages.Count - 1;
            m_ChildPages[m_targetPage].localRotation = Quaternion.Euler(0, 0, -1 * m_RotateAngle);
        }

        //将页面提前显示
        if (m_curPage >= 0 && m_curPage < m_ChildPages.Count)
            m_ChildPages[m_curPage].gameObject.SetActive(true);

        if (m_targetPage >= 0 && m_targetPage < m_ChildPages.Count)
            m_ChildPages[m_targetPage].gameObject.SetActive(true);

        m_rotatedAngle = 0;
        m_direction = bPositive ? -1 : 1;
        //开启翻页
        m_isRotating = true;
    }

    public void JumpPage(int nNewIndex)
    {
        // Out-of-range indices are ignored.
        if (nNewIndex < 0 || nNewIndex >= m_ChildPages.Count)
            return;

        m_curPage = nNewIndex;

        m_ChildPages[m_curPage].localRotation = Quaternion.Euler(0, 0, 0);

        for (int i = 0; i < m_ChildPages.Count; ++i)
        {
            m_ChildPages[i].gameObject.SetActive(i == m_curPage);
        }

        if (null != delOnRotateOver)
            delOnRotateOver(m_ChildPages[m_curPage].gameObject);
    }
}
