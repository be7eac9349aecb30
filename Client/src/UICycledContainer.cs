/*
 * Shows a list in a fixed set of child slots as a ring: slot i shows item _itemIndex + i, wrapping
 * past the end back to the start. Refresh builds _listWillShow from listData, filtered when
 * filterItem is set, and redraws. The item and page methods move _itemIndex and redraw. Refresh
 * must run before CurFirstItem or any move method, since they all read _listWillShow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UICycledContainer : MonoBehaviour
{
    #region 首位相连的循环容器
    public IList listData;
    public OnInitializeItem initializeItem;
    public OnFilterItem filterItem;
    public bool hideInactive = true;

    int _itemIndex;
    List<object> _listWillShow;

    /// <summary>
    /// Gives the item shown in the first slot.
    /// </summary>
    public object CurFirstItem
    {
        get
        {
            var realIndex = _itemIndex;
            if (realIndex >= _listWillShow.Count)
                realIndex -= _listWillShow.Count;
            return _listWillShow[realIndex];
        }
    }
    public int CurIndex { get { return _itemIndex; } }

    public void Reset()
    {
        _itemIndex = 0;
        Refresh();
    }

    public void Refresh()
    {
        if (filterItem != null)
        {
            _listWillShow = new List<object>();
            foreach (var item in listData)
            {
                if (filterItem(item))
                    _listWillShow.Add(item);
            }
        }
        else
        {
            // Without a filter, listData itself is used, so it must be a List<object> or this cast
            // throws InvalidCastException.
            _listWillShow = (List<object>)listData;
        }

        Transform[] cs = Expand.GetChildrenOnly(transform);
        for (int i = 0; i < cs.Length; i++)
        {
            if (i < _listWillShow.Count)
            {
                cs[i].gameObject.SetActive(true);
                // One wrap is enough because _itemIndex and i each stay below the count; e.g. 5
                // items, 3 slots and _itemIndex 4 show items 4, 0 and 1.
                int index = _itemIndex + i;
                if (index >= _listWillShow.Count)
                    index -= _listWillShow.Count;
                initializeItem(cs[i].gameObject, _listWillShow[index]);
            }
            else if (hideInactive)
            {
                cs[i].gameObject.SetActive(false);
            }

        }
    }

    public void OnNextItem()
    {
        _itemIndex++;
        if (_itemIndex >= _listWillShow.Count)
        {
            _itemIndex -= _listWillShow.Count;
        }
        Refresh();
    }

    public void OnLastItem()
    {
        _itemIndex--;
        if (_itemIndex < 0)
        {
            _itemIndex += _listWillShow.Count;
        }
        Refresh();
    }

    public void OnNextPage()
    {
        // A page can be longer than the list, so the index wraps until it is back in range.
        _itemIndex += Expand.GetChildrenOnly(transform).Length;
        while (_listWillShow.Count > 0 && _itemIndex >= _listWillShow.Count)
        {
            _itemIndex -= _listWillShow.Count;
        }
        Refresh();
    }

    public void OnLastPage()
    {
        // E.g. 5 items, 3 slots and _itemIndex 1: 1 - 3 = -2, which wraps to 3.
        _itemIndex -= Expand.GetChildrenOnly(transform).Length;
        while (_listWillShow.Count > 0 && _itemIndex < 0)
        {
            _itemIndex += _listWillShow.Count;
        }
        Refresh();
    }
    #endregion

    #region 委托定义
    public delegate bool OnFilterItem(object data);

    public delegate void OnInitializeItem(GameObject go, object data);
    #endregion
}
