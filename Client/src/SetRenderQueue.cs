/*
 * Sets the render queue of every material on the renderers under this object, either to a fixed
 * value or just above or just below the draw-call range of the nearest parent UIPanel. When
 * enabled in a panel-relative mode, it finds that panel and registers with
 * PanelRenderQueueMapping, and it unregisters on disable. The two-argument Refresh works out the
 * target queue from a panel's start queue and draw-call count.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetRenderQueue : MonoBehaviour
{
    public SetRenderQueue()
    {
    }

    public int m_renderQueue;
    /// <summary>
    /// E_ABSTRACT applies m_renderQueue directly when enabled and never registers with a panel.
    /// </summary>
    public ENUM_RENDER_TYPE m_value_type = ENUM_RENDER_TYPE.E_HIGHER_THAN_PANEL;

    private UIPanel mParentPanel;
    public UIPanel Parent_panel
    {
        get { return mParentPanel; }
    }

    void OnEnable()
    {
        if (ENUM_RENDER_TYPE.E_ABSTRACT == m_value_type)
        {
            Refresh(m_renderQueue);
            return;
        }

        if (null == mParentPanel)
        {
            //dynamically created panel, the panel ready after Awake()
            mParentPanel = transform.GetComponentInParent<UIPanel>();
        }

        if (null != mParentPanel)
        {
            PanelRenderQueueMapping.Add(mParentPanel, this);
        }
    }

    void OnDisable()
    {
        if (ENUM_RENDER_TYPE.E_ABSTRACT != m_value_type && null != mParentPanel)
        {
            PanelRenderQueueMapping.Remove(mParentPanel, this);
        }
    }

    public void Refresh(int startRenderQueue_, int drawCallCount_)
    {
        // Example: a start of 3000 with 2 draw calls gives 3003 for higher and 2999 for lower. Any
        // other mode leaves the queue at 0.
        int higher = startRenderQueue_ + drawCallCount_ + 1;
        int lower = startRenderQueue_ - 1;
        int refreshRenderQueue = 0;
        if (ENUM_RENDER_TYPE.E_HIGHER_THAN_PANEL == m_value_type)
        {
            refreshRenderQueue = higher;
        }
        else if (ENUM_RENDER_TYPE.E_LOWER_THAN_PANEL == m_value_type)
        {
            refreshRenderQueue = lower;
        }

        Refresh(refreshRenderQueue);
    }

    void Refresh(int renderQueue)
    {
        Renderer[] components = GetComponentsInChildren<Renderer>();
        if (null == components || 0 == components.Length)
        {
            return;
        }

        foreach (Renderer render in components)
        {
            if (null == render || null == render.sharedMaterials || 0 == render.sharedMaterials.Length)
            {
                continue;
            }

            foreach (Material m in render.sharedMaterials)
            {
                if (null == m)
                {
                    continue;
                }

                // sharedMaterials are edited, so every object using the same material also gets
                // this queue.
                m.renderQueue = renderQueue;
            }
        }
    }
}
