/*
 * Fills the existing child objects of this transform with listData entries, in order, through
 * initializeItem. Leftover children are hidden or kept, depending on hideInactive. Any attached
 * UITable or UIGrid is then asked to lay them out again.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIContainer : MonoBehaviour
{
    #region 一般容器
    public IList listData;
    public OnInitializeItem initializeItem;
    public OnFilterItem filterItem;
    public bool hideInactive = true;
    public UITable Table;
    public UIGrid Grid;
    int _itemIndex;
    /// <summary>
    /// After Refresh, this is the number of filled children: the smaller of the list length and the
    /// child count.
    /// </summary>
    public int CurItemIndex { get { return _itemIndex; } }

    public void Refresh()
    {
        _itemIndex = 0;
        Transform[] cs = Expand.GetChildrenOnly(transform);
        for (int i = 0; i < cs.Length; i++)
        {
            if (i < listData.Count)
            {
                cs[i].gameObject.SetActive(true);
                initializeItem(cs[i].gameObject, listData[i]);
                _itemIndex++;
            }
            else if (hideInactive)
            {
                cs[i].gameObject.SetActive(false);
            }
        }
        if (null != Table)
        {
            Table.Reposition();
        }
        if (null != Grid)
        {
            Grid.Reposition();
        }
    }
    #endregion

    #region 委托定义
    public delegate bool OnFilterItem(object data);

    public delegate void OnInitializeItem(GameObject go, object data);
    #endregion
}
