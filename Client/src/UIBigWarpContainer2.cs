/*
 * Pages a long data list through a base warp container, handing it at most MaxPerPage items at a
 * time, starting at _overIndex. Setting listData copies the collection into _dataList. Refresh
 * applies the filter, rewinds to the first page, installs a drag-end handler and shows that page.
 * Each drag past an end moves _overIndex one page forward or back and calls RefreshImp, which
 * keeps the data, the window offset and the base container's listData in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIBigWarpContainer2 : UIWarpContainer
{
    private List<object> _dataList;
    private int _overIndex = 0;
    private int MaxPerLine
    {
        get
        {
            if (ItemTable != null)
                return ItemTable.columns;
            return ItemGrid.maxPerLine;
        }

    }
    /// <summary>
    /// One page holds 100 lines, so with 4 columns the window is 400 items.
    /// </summary>
    private int MaxPerPage
    {
        get { return MaxPerLine * 100; }
    }
    public ICollection listData
    {
        get
        {
            return _listData;
        }
        set
        {
            _listData = value;
            _dataList = new List<object>();
            foreach (var item in value)
            {
                _dataList.Add(item);
            }
        }
    }


    void OnEnable()
    {
        base.OnEnable();
        if (null != ItemGrid)
            ItemGrid.hideInactive = false;
        else if (null != ItemTable)
            ItemTable.hideInactive = false;
    }

    /// <summary>
    /// Copies the slice from _overIndex up to the page size or the end of the list; e.g. with 950
    /// items, a page of 400 and offset 800, it gives items 800 to 949.
    /// </summary>
    private void RefreshImp()
    {
        List<object> ls = new List<object>();
        for (int i = _overIndex; i < _overIndex + MaxPerPage && i < _dataList.Count; i++)
        {
            ls.Add(_dataList[i]);
        }
        base.listData = ls;
        base.Refresh();
    }

    public void Refresh()
    {
        _overIndex = 0;
        if (filterItem != null)
        {
            List<object> tempList = new List<object>();
            foreach (object _data in _dataList)
            {
                if (filterItem == null || filterItem(_data))
                {
                    tempList.Add(_data);
                }
            }
            // The filtered list replaces _dataList, so all later pages come from filtered data
            // only.
            _dataList = tempList;
        }
        DragEndCallback = delegate(bool next)
        {
            if (next)
            {
                // Stops on the last page: with 950 items and 400 per page, offset 800 plus 400
                // reaches 950, so the offset stays put.
                if (_dataList.Count>0&& _overIndex + MaxPerPage >= _dataList.Count)
                    return;
                _overIndex += MaxPerPage;
                Debug.Log("drag next:"+_overIndex);
            }
            else
            {
                if (_overIndex == 0)
                    return;
                _overIndex -= MaxPerPage;
                Debug.Log("drag last:" + _overIndex);
            }

            RefreshImp();
            // After going back, the view is set to the far end of the previous page, so the items
            // shown are the ones just before the page that was left.
            if (!next)
            {
                if (ItemScrollView.shouldMoveHorizontally)
                {
                    ItemScrollView.SetDragAmount(1, 0, false);
                }
                if (ItemScrollView.shouldMoveVertically)
                {
                    ItemScrollView.SetDragAmount(0, 1, false);
                }
            }
            return;
        };
        RefreshImp();
    }
}
