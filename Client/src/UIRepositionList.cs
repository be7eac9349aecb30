/*
 * Lays out the active children of ObjRoot on the slot positions under PosRoot, as a ring starting
 * at _itemIndex. Every Refresh re-reads which objects are active and parks all of them at -10000,
 * -10000. It then moves one object into each slot, so any object left without a slot stays
 * off-screen. The item and page methods shift _itemIndex and refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRepositionList : MonoBehaviour 
{
	public Transform PosRoot;
	public Transform ObjRoot;
	public bool hideInactive=true;
    int _itemIndex;
    List<Transform> _listTransform = new List<Transform>();

	public void Reset()
	{
        _itemIndex = 0;
		Refresh();
	}

	public void Refresh()
	{
		RefreshShowed ();
		HideAll ();
		if(_listTransform.Count==0)
			return;
		Transform[] cs = Expand.GetChildrenOnly(PosRoot);
		for (int i = 0; i < cs.Length; i++)
		{
			if (i < _listTransform.Count)
			{
                cs[i].gameObject.SetActive(true);
				// Wraps once only; this holds because the index is kept within the list.
				int index=_itemIndex+i;
				if(index>=_listTransform.Count)
				{
					index-=_listTransform.Count;
				}
				// Only the position is copied from the slot; the object stays under ObjRoot. E.g.
				// 4 items, 3 slots and _itemIndex 2 place items 2, 3 and 0, leaving item 1 parked.
				_listTransform[index].localPosition=cs[i].localPosition;
			}
			else if (hideInactive)
			{
				cs[i].gameObject.SetActive(false);
			}

		}
	}

	public void OnNextItem()
	{
		_itemIndex ++;
		if(_itemIndex>=_listTransform.Count)
		{
			_itemIndex-=_listTransform.Count;
		}
		Refresh();
	}
	
	public void OnLastItem()
	{
		_itemIndex--;
		if(_itemIndex<0)
		{
			_itemIndex+=_listTransform.Count;
		}
		Refresh();
	}
	
	public void OnNextPage()
	{
		// A page is the number of position slots, which can be more than the items.
		_itemIndex+=Expand.GetChildrenOnly(PosRoot).Length;
		while(_listTransform.Count>0 && _itemIndex>=_listTransform.Count)
		{
			_itemIndex-=_listTransform.Count;
		}
		Refresh();
	}
	
	public void OnLastPage()
	{
		_itemIndex-=Expand.GetChildrenOnly(PosRoot).Length;
		while(_listTransform.Count>0 && _itemIndex<0)
		{
			_itemIndex+=_listTransform.Count;
		}
		Refresh();
	}


	void RefreshShowed()
	{
        _listTransform.Clear();
		Transform[] cs=Expand.GetChildrenOnly(ObjRoot);
		for (int i = 0; i < cs.Length; i++) 
		{
			if(cs[i].gameObject.activeSelf)
                _listTransform.Add(cs[i]);
		}
	}

	void HideAll()
	{
        for (int i = 0; i < _listTransform.Count; i ++)
		{
            _listTransform[i].localPosition = new Vector3(-10000, -10000);
		}
	}
}
