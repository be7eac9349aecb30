// Stands in for NGUI's layout and scrolling: UIGrid, UITable, UIScrollView, SpringPanel, UICenterOnChild and UIWrapContent.
// A scroll view moves its panel's transform and shifts the panel's clip offset the other way, so the clip region stays on
// screen while the content slides under it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    // Cells per row (or column for Vertical); 0 puts every child on one line.
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive;
    public bool keepWithinPanel;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;

    protected bool mReposition;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    protected virtual void Start() { Reposition(); }
    protected virtual void Update() { if (mReposition) Reposition(); }

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        NGUIMath.Sort(list, sorting == Sorting.Custom ? onCustomSort : NGUIMath.Comparison((int)sorting));
        return list;
    }

    public virtual void Reposition()
    {
        mReposition = false;
        List<Transform> list = GetChildList();
        int lines = 0, perLine = 0;
        for (int i = 0; i < list.Count; ++i)
        {
            int a = maxPerLine > 0 ? i % maxPerLine : i, b = maxPerLine > 0 ? i / maxPerLine : 0;
            lines = Mathf.Max(lines, b + 1);
            perLine = Mathf.Max(perLine, a + 1);
            float x = arrangement == Arrangement.Horizontal ? a * cellWidth : b * cellWidth;
            float y = arrangement == Arrangement.Horizontal ? -b * cellHeight : -a * cellHeight;
            list[i].localPosition = new Vector3(x, y, list[i].localPosition.z);
        }
        if (pivot != UIWidget.Pivot.TopLeft && list.Count > 0)
        {
            int cols = arrangement == Arrangement.Horizontal ? perLine : lines, rows = arrangement == Arrangement.Horizontal ? lines : perLine;
            int p = (int)pivot;
            Vector3 shift = new Vector3(-(p % 3) * 0.5f * (cols - 1) * cellWidth, (p / 3) * 0.5f * (rows - 1) * cellHeight, 0f);
            foreach (Transform t in list) t.localPosition += shift;
        }
        if (keepWithinPanel)
        {
            UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (sv != null) sv.RestrictWithinBounds(true);
        }
        if (onReposition != null) onReposition();
    }
}

public class UITable : UIWidgetContainer
{
    public enum Direction { Down, Up }

    // Items per row; 0 puts every child on one row. Each column is as wide and each row as high as its largest item.
    public int columns;
    public Direction direction = Direction.Down;
    public UIGrid.Sorting sorting = UIGrid.Sorting.None;
    public Vector2 padding = Vector2.zero;
    public bool hideInactive = true;
    public bool keepWithinPanel;
    public UIGrid.OnReposition onReposition;
    public Comparison<Transform> onCustomSort;

    protected bool mReposition;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    protected virtual void Start() { Reposition(); }
    protected virtual void Update() { if (mReposition) Reposition(); }

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        NGUIMath.Sort(list, sorting == UIGrid.Sorting.Custom ? onCustomSort : NGUIMath.Comparison((int)sorting));
        return list;
    }

    public virtual void Reposition()
    {
        mReposition = false;
        List<Transform> list = GetChildList();
        int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
        var bounds = new Bounds[list.Count];
        var colWidth = new float[cols];
        var rowHeight = new float[(list.Count + cols - 1) / cols];
        for (int i = 0; i < list.Count; ++i)
        {
            bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i], list[i]);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].size.x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].size.y);
        }
        float y = 0f;
        for (int row = 0; row < rowHeight.Length; ++row)
        {
            float x = 0f;
            for (int col = 0; col < cols && row * cols + col < list.Count; ++col)
            {
                int i = row * cols + col;
                Bounds b = bounds[i];
                float py = direction == Direction.Down ? -y - padding.y - b.max.y : y + padding.y - b.min.y;
                list[i].localPosition = new Vector3(x + padding.x - b.min.x, py, list[i].localPosition.z);
                x += colWidth[col] + padding.x * 2f;
            }
            y += rowHeight[row] + padding.y * 2f;
        }
        if (keepWithinPanel)
        {
            UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (sv != null) sv.RestrictWithinBounds(true);
        }
        if (onReposition != null) onReposition();
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }
    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public bool restrictWithinPanel = true;
    public OnDragNotification onDragStarted, onDragFinished;
    public UICenterOnChild centerOnChild;

    UIPanel mPanel;
    bool mPressed, mDragged;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
    public bool isDragging { get { return mPressed && mDragged; } }

    // The content's widgets, in the panel's space.
    public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

    public virtual bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || movement == Movement.Custom && customMovement.x != 0f; } }
    public virtual bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted || movement == Movement.Custom && customMovement.y != 0f; } }
    public virtual bool shouldMoveHorizontally { get { return canMoveHorizontally && bounds.size.x > panel.finalClipRegion.z; } }
    public virtual bool shouldMoveVertically { get { return canMoveVertically && bounds.size.y > panel.finalClipRegion.w; } }

    // Moves the content by a local offset, keeping the clip region in place on screen.
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 co = panel.clipOffset;
        panel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
    }

    public void MoveAbsolute(Vector3 absolute)
    {
        Vector3 a = transform.InverseTransformPoint(absolute), b = transform.InverseTransformPoint(Vector3.zero);
        MoveRelative(a - b);
    }

    // The offset that brings the clip region inside the content (or the content to the region's top-left when smaller).
    Vector3 ConstrainOffset()
    {
        Bounds b = bounds;
        Vector4 r = panel.finalClipRegion;
        float cx0 = r.x - r.z * 0.5f, cx1 = r.x + r.z * 0.5f, cy0 = r.y - r.w * 0.5f, cy1 = r.y + r.w * 0.5f;
        float dx = 0f, dy = 0f;
        if (b.size.x <= r.z) dx = b.min.x - cx0;
        else if (cx0 < b.min.x) dx = b.min.x - cx0;
        else if (cx1 > b.max.x) dx = b.max.x - cx1;
        if (b.size.y <= r.w) dy = b.max.y - cy1;
        else if (cy1 > b.max.y) dy = b.max.y - cy1;
        else if (cy0 < b.min.y) dy = b.min.y - cy0;
        return new Vector3(canMoveHorizontally ? -dx : 0f, canMoveVertically ? -dy : 0f, 0f);
    }

    public bool RestrictWithinBounds(bool instant)
    {
        if (panel == null || transform.childCount == 0) return false;
        Vector3 offset = ConstrainOffset();
        if (offset.sqrMagnitude < 0.01f) return false;
        if (instant || dragEffect != DragEffect.MomentumAndSpring) { DisableSpring(); MoveRelative(offset); }
        else SpringPanel.Begin(panel.cachedGameObject, transform.localPosition + offset, 13f);
        return true;
    }

    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    // Places the clip region at x (0 left .. 1 right) and y (0 top .. 1 bottom) of the content, on the axes it moves.
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (panel == null) return;
        DisableSpring();
        Bounds b = bounds;
        Vector4 r = panel.finalClipRegion;
        float hw = r.z * 0.5f, hh = r.w * 0.5f;
        float cx = b.size.x > r.z ? Mathf.Lerp(b.min.x + hw, b.max.x - hw, x) : b.min.x + hw;
        float cy = b.size.y > r.w ? Mathf.Lerp(b.max.y - hh, b.min.y + hh, y) : b.max.y - hh;
        MoveRelative(new Vector3(canMoveHorizontally ? r.x - cx : 0f, canMoveVertically ? r.y - cy : 0f, 0f));
    }

    public void ResetPosition()
    {
        if (transform.childCount == 0) return;
        SetDragAmount(0f, 0f, false);
    }

    public void Press(bool pressed)
    {
        if (!enabled) return;
        if (pressed)
        {
            DisableSpring();
            mPressed = true;
            mDragged = false;
            return;
        }
        if (!mPressed) return;
        mPressed = false;
        if (centerOnChild != null) centerOnChild.Recenter();
        else if (restrictWithinPanel) RestrictWithinBounds(dragEffect == DragEffect.None);
        if (mDragged && onDragFinished != null) onDragFinished();
    }

    // Moves with a touch drag (screen pixels); without a spring back the content is held inside the panel.
    public void Drag(Vector2 delta)
    {
        if (!mPressed || !enabled) return;
        if (!mDragged)
        {
            mDragged = true;
            if (onDragStarted != null) onDragStarted();
        }
        Vector3 world = NGUIMath.ScreenToWorldDelta(UICamera.lastEventPosition, delta, transform.position);
        Vector3 local = transform.parent != null ? transform.parent.InverseTransformVector(world) : world;
        if (movement == Movement.Horizontal) local.y = 0f;
        else if (movement == Movement.Vertical) local.x = 0f;
        else if (movement == Movement.Custom) { local.x *= customMovement.x; local.y *= customMovement.y; }
        local.z = 0f;
        MoveRelative(local);
        if (restrictWithinPanel && dragEffect != DragEffect.MomentumAndSpring) RestrictWithinBounds(true);
    }

    void OnPress(bool pressed) { Press(pressed); }
    void OnDrag(Vector2 delta) { Drag(delta); }
}

// Eases a panel's local position to a target, moving its clip offset the other way.
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPanel current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    UIPanel mPanel;

    void Update()
    {
        if (mPanel == null) mPanel = GetComponent<UIPanel>();
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * RealTime.deltaTime));
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done) after = target;
        transform.localPosition = after;
        if (mPanel != null)
        {
            Vector3 moved = after - before;
            Vector2 co = mPanel.clipOffset;
            mPanel.clipOffset = new Vector2(co.x - moved.x, co.y - moved.y);
        }
        if (!done) return;
        enabled = false;
        if (onFinished == null) return;
        current = this;
        try { onFinished(); }
        finally { current = null; }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

// When the scroll view is let go, springs the child nearest the panel's centre to the centre.
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public OnCenterCallback onCenter;
    public SpringPanel.OnFinished onFinished;

    UIScrollView mScrollView;
    GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    void OnEnable()
    {
        if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (mScrollView != null) mScrollView.centerOnChild = this;
    }

    void Start() { Recenter(); }

    public void Recenter()
    {
        if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (mScrollView == null || mScrollView.panel == null) return;
        Vector3[] corners = mScrollView.panel.worldCorners;
        Vector3 center = (corners[0] + corners[2]) * 0.5f;
        Transform closest = null;
        float best = float.MaxValue;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            float d = (t.position - center).sqrMagnitude;
            if (d < best) { best = d; closest = t; }
        }
        if (closest == null) return;
        Transform pt = mScrollView.panel.cachedTransform;
        Vector3 offset = pt.InverseTransformPoint(closest.position) - pt.InverseTransformPoint(center);
        if (!mScrollView.canMoveHorizontally) offset.x = 0f;
        if (!mScrollView.canMoveVertically) offset.y = 0f;
        offset.z = 0f;
        SpringPanel.Begin(mScrollView.panel.cachedGameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
        mCenteredObject = closest.gameObject;
        if (onCenter != null) onCenter(mCenteredObject);
    }
}

// Keeps a few children laid out itemSize apart and moves the ones that leave the panel to the other end, reporting each move.
public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    // Allowed real indices when minIndex < maxIndex; any index otherwise.
    public int minIndex, maxIndex;
    public OnInitializeItem onInitializeItem;

    UIPanel mPanel;
    UIScrollView mScroll;
    bool mHorizontal;
    readonly List<Transform> mChildren = new List<Transform>();

    protected virtual void Start()
    {
        SortBasedOnScrollMovement();
        WrapContent();
        if (mPanel != null) mPanel.onClipMove = OnMove;
    }

    protected virtual void OnMove(UIPanel panel) { if (enabled) WrapContent(); }

    public void SortBasedOnScrollMovement()
    {
        mScroll = NGUITools.FindInParents<UIScrollView>(gameObject);
        mPanel = mScroll != null ? mScroll.panel : NGUITools.FindInParents<UIPanel>(gameObject);
        mHorizontal = mScroll != null && mScroll.movement == UIScrollView.Movement.Horizontal;
        mChildren.Clear();
        for (int i = 0; i < transform.childCount; ++i) mChildren.Add(transform.GetChild(i));
        for (int i = 0; i < mChildren.Count; ++i)
        {
            mChildren[i].localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
            UpdateItem(mChildren[i], i);
        }
    }

    public void WrapContent()
    {
        if (mPanel == null || mChildren.Count == 0) return;
        float extents = itemSize * mChildren.Count * 0.5f;
        Vector3[] corners = mPanel.worldCorners;
        Vector3 center = (transform.InverseTransformPoint(corners[0]) + transform.InverseTransformPoint(corners[2])) * 0.5f;
        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            Vector3 pos = t.localPosition;
            float distance = mHorizontal ? pos.x - center.x : pos.y - center.y;
            float shift = distance < -extents ? extents * 2f : distance > extents ? -extents * 2f : 0f;
            if (shift == 0f) continue;
            if (mHorizontal) pos.x += shift; else pos.y += shift;
            int realIndex = Mathf.RoundToInt((mHorizontal ? pos.x : pos.y) / itemSize);
            if (minIndex < maxIndex && (realIndex < minIndex || realIndex > maxIndex)) continue;
            t.localPosition = pos;
            UpdateItem(t, i);
        }
    }

    protected virtual void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem == null) return;
        int realIndex = Mathf.RoundToInt((mHorizontal ? item.localPosition.x : item.localPosition.y) / itemSize);
        onInitializeItem(item.gameObject, index, realIndex);
    }
}
