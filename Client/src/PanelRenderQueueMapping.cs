/*
 * Keeps a static registry, shared by all callers, that maps each UIPanel to the SetRenderQueue
 * components added under it, so the components of one panel can be looked up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 由于ngui渲染面板的设置导致当rendererqueue挤压不正确表单值时需要对queue 进行矫正
/// </summary>
public class PanelRenderQueueMapping
{
    private static Dictionary<UIPanel, List<SetRenderQueue>> panelRenderQueues = new Dictionary<UIPanel, List<SetRenderQueue>>();

    public static void Add( UIPanel panel_ , SetRenderQueue srq_ )
    {
        if( panelRenderQueues.ContainsKey( panel_ ) )
        {
            // A component already listed for this panel is not added a second time.
            if( panelRenderQueues[ panel_ ].Contains( srq_ ) )
            {
                return;
            }
            
            panelRenderQueues[ panel_ ].Add( srq_ );
        }
        else
        {
            List<SetRenderQueue> newlist = new List<SetRenderQueue>() { srq_ };
            panelRenderQueues.Add( panel_, newlist );
        }
    }

    public static void Remove(UIPanel panel_, SetRenderQueue srq_)
    {
        if (panelRenderQueues.ContainsKey(panel_))
        {
            // The panel's entry stays even when its list empties, so a later lookup returns an
            // empty list, not null.
            panelRenderQueues[panel_].Remove(srq_);
        }
    }

    /// <summary>
    /// Returns the stored list itself, so callers see later Add and Remove calls; an unknown panel
    /// gives null.
    /// </summary>
    public static List<SetRenderQueue> GetRenderQueuesInPanel( UIPanel panel_ )
    {
        if (panelRenderQueues.ContainsKey(panel_))
        {
            return panelRenderQueues[panel_];
        }

        return null;
    }
}
