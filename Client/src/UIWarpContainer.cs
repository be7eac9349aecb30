/*
 * Builds an NGUI list from listData by creating or reusing copies of ItemPrefab under ItemGrid or
 * ItemTable. Callers fill each item through initializeItem and can skip data with filterItem.
 * Refresh clears the current children into ItemCache, takes one item per accepted entry, parks
 * unused pooled items under a separate root, then repositions. Reposition is put off until
 * OnEnable when the object is inactive. When the scroll view finishes a drag, DragEndCallback
 * reports reaching either end of the list, and with AutoAlign the panel springs to a whole cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 网格无限循环列表
/// </summary>
public class UIWarpContainer : MonoBehaviour
{
    public delegate bool OnFilterItem(object data);
    public delegate void OnInitializeItem(GameObject go, object data);

    public GameObject ItemPrefab;
    public UIGrid ItemGrid;
    public UITable ItemTable;
    public UIScrollView ItemScrollView;
    public UIWarpContent WarpContent;
    /// <summary>
    /// Enumerated by Refresh; OnDragFinished reads its Count.
    /// </summary>
    protected ICollection _listData;
    public ICollection listData
    {
        get
        {
            return _listData;
        }
        set
        {
            _listData = value;
        }
    }

    public OnInitializeItem initializeItem;
    /// <summary>
    /// Returning false skips that entry in Refresh.
    /// </summary>
    public OnFilterItem filterItem;
    public Action<bool> DragEndCallback;
    public bool AutoAlign;

    /// <summary>
    /// Pool of freed items; CreateItem takes from the front and Instantiate runs only when it is
    /// empty.
    /// </summary>
    List<GameObject> ItemCache = new List<GameObject>();

    Transform m_freeItemRoot = null;
    /// <summary>
    /// Made on first use as a new object under the same parent as the grid, or else the table, so
    /// parked items are not children of the container and are left out of its layout.
    /// </summary>
    protected Transform FreeItemRoot {
        get {
            if (m_freeItemRoot == null) {
                var go = new GameObject();
                m_freeItemRoot = go.transform;
                if (ItemGrid != null) {
                    m_freeItemRoot.parent = ItemGrid.transform.parent;
                } else if (ItemTable != null) {
                    m_freeItemRoot.parent = ItemTable.transform.parent;
                }   
            }
            return m_freeItemRoot;
        }
    }
    Transform m_containerTransform;
    public Transform ContainerTransform {

        get {
            if (m_containerTransform == null) {
                if (ItemTable != null) {
                    m_containerTransform = ItemTable.transform;
                } else {
                    m_containerTransform = ItemGrid.transform;
                }
            }
            return m_containerTransform;
        }
    }

    GameObject m_firstObj = null;
    public GameObject FirstObj {
        get {
            return m_firstObj;
        }
    }

    /// <summary>
    /// Number of items created by the last Refresh; OnDragFinished uses it to work out the content
    /// length.
    /// </summary>
    int m_curItemIndex = 0;
    public int CurItemIndex {
        get {
            return m_curItemIndex;
        }
    }
    public List<Transform> Children {
        get {
            if (ItemGrid != null) {
                return ItemGrid.GetChildList();
            } else if (ItemTable != null) {
                return ItemTable.GetChildList();

            }
            return null;
        }
    }    

    #region 初始化

    protected void Awake ()
    {
        if (ItemScrollView&& ItemScrollView.panel != null&&ItemScrollView.panel.clipSoftness==Vector2.zero)
        {
            ItemScrollView.panel.clipSoftness=new Vector2(1,1);
        }
        Prepare();
	}

    protected void OnEnable() {
        if (ItemGrid != null) {
            // Children hidden by Clear or UIWarpContent are then left out of the layout.
            ItemGrid.hideInactive = true;
        } else if(ItemTable != null) {
            ItemTable.hideInactive = true;
        }
        // Catches up on a Reposition requested while the object was inactive.
        if (m_isDirtyReposition) {
            RepositionImp();
            m_isDirtyReposition = false;
        }
    }

    bool m_isDirtyReposition = false;

    private void Prepare()
    {
        if (ItemPrefab != null)
        {
            // The prefab sits under this container, inactive, so it is not laid out as an item,
            // and copies made from it start inactive until Refresh activates them.
            ItemPrefab.transform.parent = transform;
            ItemPrefab.SetActive(false);
        }
        if (ItemScrollView)
        {
            // Assignment replaces any other handler on the scroll view; Prepare runs in Awake and
            // again in each Refresh.
            ItemScrollView.onDragFinished = OnDragFinished;
        }
    }

    /// <summary>
    /// Children with a Flag component are kept as they are. In the grid branch the prefab goes back
    /// under this object; every other child is hidden, pooled and detached, and stays in the pool
    /// for CreateItem.
    /// </summary>
    public void Clear() {
        if (ItemGrid != null) {
            var list = Expand.GetChildrenOnly(ItemGrid.transform);
            foreach (var item in list) {
                if (item.GetComponent<Flag>() != null) {
                    continue;
                }
                if (IsPrefabItem(item.gameObject)) {
                    item.gameObject.transform.parent = this.transform;
                    item.gameObject.SetActive(false);
                } else {
                    item.gameObject.SetActive(false);
                    FreeItem(item.gameObject);
                    item.parent = null;
                }
            }
        } else if(ItemTable != null) {
            var list = Expand.GetChildrenOnly(ItemTable.transform);
            foreach (var item in list) {
                if (item.GetComponent<Flag>() != null) {
                    continue;
                }
                item.gameObject.SetActive(false);
                FreeItem(item.gameObject);
                item.parent = null;
            }
        }
    }

    public void Refresh()
    {
        Prepare();
        Clear();
        m_firstObj = null;
        m_curItemIndex = 0;
        // With no data, no items are built and the whole pool is parked.
        if (listData == null)
        {
            FreeAllItems();
            return;
        }
        foreach (var data in listData)
        {
            if (filterItem != null && !filterItem(data))
                continue;
            var go = CreateItem(data);
            if (ItemGrid != null) {
                go.transform.parent = ItemGrid.transform;
            } else if (ItemTable != null) {
                go.transform.parent = ItemTable.transform;
            }
            go.SetActive(true);
            try
            {   
                // An exception from initializeItem is logged and the loop goes on with the next
                // entry.
                initializeItem(go, data);
            }catch(Exception e) {
                hcore.LogSystem<GameLog>.Error("{0}", e);
            }
            if (m_firstObj == null)
                m_firstObj = go;
            ++m_curItemIndex;

            Expand.Reset(go.transform);
        }

        // Pooled items not reused this round stay in ItemCache, inactive, under FreeItemRoot.
        FreeAllItems();

        Reposition();
    }  

    /// <summary>
    /// The layout runs first, so the scroll view reset and the visibility pass in WrapContent see
    /// the new positions.
    /// </summary>
    void RepositionImp() {
        if (ItemGrid != null) {
            ItemGrid.Reposition();
        }else if(ItemTable != null) {
            ItemTable.Reposition();
        }
        if (ItemScrollView != null) {
            ItemScrollView.ResetPosition();
        }
        if (WarpContent != null) {
            WarpContent.WrapContent();
        }
    }

    public void Reposition() {
        if (gameObject.activeInHierarchy) {
            RepositionImp();
        } else {
            m_isDirtyReposition = true;
        }
    }
    
    /// <summary>
    /// Destroys the object at once; it does not go back into the pool.
    /// </summary>
    public void RemoveItem(GameObject item)
    {
        GameObject.DestroyImmediate(item);
    }
    #endregion

    #region 排列,手动调整排序后,一定要将scrollview的restrictWithinPanel设为false
    /// <summary>
    /// Does nothing unless this component is enabled and both a scroll view and a grid are set.
    /// </summary>
    void OnDragFinished()
    {
        if (!enabled)
            return;
        if (ItemScrollView == null)
            return;
        if (ItemGrid == null)
            return;
        if (DragEndCallback != null)
        {
            // End checks run only for more than 10 entries and a positive maxPerLine. Vertical
            // example: cellHeight 100, 40 items, 4 per line and panel height 500 give 100*40/4-500
            // = 500, so clipOffset.y at or below -500 reports true and at or above 0 reports
            // false; horizontal compares clipOffset.x the same way with cellWidth and width.
            if(listData.Count > 10 && ItemGrid.maxPerLine > 0)
            if (ItemScrollView.movement == UIScrollView.Movement.Vertical)
            {
                //分页变化时也发出callback
                if (ItemScrollView.panel.clipOffset.y <= -(ItemGrid.cellHeight * m_curItemIndex / ItemGrid.maxPerLine - ItemScrollView.panel.height))
                    DragEndCallback(true);
                else if (ItemScrollView.panel.clipOffset.y >= 0)
                    DragEndCallback(false);
            }
            else if (ItemScrollView.movement == UIScrollView.Movement.Horizontal)
            {
                //分页变化时也发出callback
                if (ItemScrollView.panel.clipOffset.x >= (ItemGrid.cellWidth * m_curItemIndex / ItemGrid.maxPerLine - ItemScrollView.panel.width))
                    DragEndCallback(true);
                else if(ItemScrollView.panel.clipOffset.x <= 0)
                    DragEndCallback(false);
            }
        }

        if (!AutoAlign)
            return;
        var t = ItemScrollView.panel.cachedTransform;
        if (ItemScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            // Example: cellWidth 100 and x offset 230 give a remainder of 30, so the panel springs
            // back by 30; offset -70 gives -70, counted as 30 from -100, so it springs to -100.
            int x = (int)t.localPosition.x % (int)ItemGrid.cellWidth;
            if (x < 0)
                x += (int)ItemGrid.cellWidth;
            if (x != 0)
            {
                // A remainder under half a cell springs back to the lower boundary, otherwise
                // forward to the next one.
                if (x < (int)ItemGrid.cellWidth / 2)
                {
                    SpringPanel.Begin(ItemScrollView.panel.cachedGameObject, t.localPosition - new Vector3(x, 0, 0), 8);
                }
                else
                {
                    SpringPanel.Begin(ItemScrollView.panel.cachedGameObject, t.localPosition + new Vector3((int)ItemGrid.cellWidth - x, 0, 0), 8);
                }
            }
        }
        else if (ItemScrollView.movement == UIScrollView.Movement.Vertical)
        {
            // Same snapping on y with cellHeight. Example: cellHeight 80 and y 130 give 50, which
            // is not under 40, so the panel springs by 30 to 160.
            int y = (int)t.localPosition.y % (int)ItemGrid.cellHeight;
            if (y < 0)
                y += (int)ItemGrid.cellHeight;
            if (y != 0)
            {
                if (y < (int)ItemGrid.cellHeight / 2)
                {
                    SpringPanel.Begin(ItemScrollView.panel.cachedGameObject, t.localPosition - new Vector3(0, y, 0), 8);
                }
                else
                {
                    SpringPanel.Begin(ItemScrollView.panel.cachedGameObject, t.localPosition + new Vector3(0,(int)ItemGrid.cellHeight - y, 0), 8);
                }
            }
        }
    }
    #endregion

    #region 容器

    /// <summary>
    /// The oldest pooled item is reused first; it may still be inactive and unparented, and Refresh
    /// sets its parent and activates it.
    /// </summary>
    protected virtual GameObject CreateItem(object data)
    {
        GameObject newObj;
        if (ItemCache.Count == 0)
        {
            newObj = Instantiate(ItemPrefab);
        }
        else
        {
            newObj = ItemCache[0];
            ItemCache.RemoveAt(0);
        }
        return newObj;
    }
    /// <summary>
    /// Only records the item; callers hide and detach it.
    /// </summary>
    protected virtual void FreeItem(GameObject obj)
    {
        ItemCache.Add(obj);
    }
    protected virtual void FreeAllItems()
    {
        foreach (var item in ItemCache)
        {
            item.transform.parent = FreeItemRoot;
        }
    }
    protected virtual bool IsPrefabItem(GameObject obj) {
        return obj == ItemPrefab;
    }
    #endregion
}
