/*
 * Asks an NGUI UITable to lay out its children again, and can also move inactive children back to
 * the table's origin.
 */
using System;
using UnityEngine;


public class RepositionTable : ScriptAction
{
    public UITable Table;

    public Boolean refixChildrenPosition;

    protected override void RunImp()
    {
        if (Table == null)
        {
            base.LogError("null Table!");
            return;
        }
        Table.repositionNow = true;
        // Only inactive children are moved to local zero; active children keep their positions
        // until the table lays them out.
        if (refixChildrenPosition)//将未激活的子节点归位
        {
            Transform t = Table.transform;

            for (int i = 0; i < t.childCount; ++i)
            {
                Transform c = t.GetChild(i);

                if (!NGUITools.GetActive(c.gameObject))
                {
                    c.localPosition = Vector3.zero;
                }
            }
        }
    }
}
