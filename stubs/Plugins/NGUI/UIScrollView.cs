// Stands in for NGUI's layout and scrolling: UIGrid, UITable, UIScrollView, SpringPanel, UICenterOnChild and UIWrapContent.
// A scroll view moves its panel's transform and shifts the panel's clip offset the other way, so the clip region stays on
// screen while the content slides under it.
using System;
using System.Collections.Generic;
using UnityEngine;

// What UIGrid and UITable share: which children they lay out, and when.
public abstract class UILayoutContainer : UIWidgetContainer
{
    public bool hideInactive;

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
        return list;
    }

    public virtual void Reposition()
    {
        mReposition = false;
        Layout(GetChildList());
    }

    protected abstract void Layout(List<Transform> list);
}

/// <summary>
/// Children are placed at once in hierarchy order; NGUI's UIGrid can also sort them, animate them
/// into place and report onReposition.
/// </summary>
public class UIGrid : UILayoutContainer
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    // Cells per row (or column for Vertical); 0 puts every child on one line.
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    protected override void Layout(List<Transform> list)
    {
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
    }
}

/// <summary>
/// There is no padding, direction or sorting here, unlike NGUI's UITable.
/// </summary>
public class UITable : UILayoutContainer
{
    // Items per row, laid out downwards; 0 puts every child on one row. Each column is as wide and each row as high as its largest item.
    public int columns;

    public UITable() { hideInactive = true; }

    protected override void Layout(List<Transform> list)
    {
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
                list[i].localPosition = new Vector3(x - b.min.x, -y - b.max.y, list[i].localPosition.z);
                x += colWidth[col];
            }
            y += rowHeight[row];
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }
    public delegate void OnDragNotification();

    /// <summary>
    /// Only Horizontal and Vertical exist here, and a drag moves the content with no momentum or
    /// scroll wheel; NGUI's UIScrollView also offers Unrestricted and Custom movement, a drag
    /// effect and scroll bars.
    /// </summary>
    public Movement movement = Movement.Horizontal;
    public bool restrictWithinPanel = true;
    public OnDragNotification onDragFinished;
    public UICenterOnChild centerOnChild;

    UIPanel mPanel;
    bool mPressed, mDragged;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

    // The content's widgets, in the panel's space.
    public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

    public bool canMoveHorizontally { get { return movement == Movement.Horizontal; } }
    public bool canMoveVertically { get { return movement == Movement.Vertical; } }
    public virtual bool shouldMoveHorizontally { get { return canMoveHorizontally && bounds.size.x > panel.finalClipRegion.z; } }
    public virtual bool shouldMoveVertically { get { return canMoveVertically && bounds.size.y > panel.finalClipRegion.w; } }

    // Moves the content by a local offset, keeping the clip region in place on screen.
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 co = panel.clipOffset;
        panel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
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
        if (instant) { DisableSpring(); MoveRelative(offset); }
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
        // updateScrollbars is ignored, as this stub has no scroll bars; NGUI's UIScrollView
        // updates its bars when it is true.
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
        // The content always returns to its top-left here; NGUI's ResetPosition goes to the corner
        // set by the scroll view's contentPivot.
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
        else if (restrictWithinPanel) RestrictWithinBounds(false);
        if (mDragged && onDragFinished != null) onDragFinished();
    }

    // Moves with a touch drag (screen pixels); the content springs back inside the panel when let go.
    public void Drag(Vector2 delta)
    {
        if (!mPressed || !enabled) return;
        mDragged = true;
        Vector3 world = NGUIMath.ScreenToWorldDelta(UICamera.lastEventPosition, delta, transform.position);
        Vector3 local = transform.parent != null ? transform.parent.InverseTransformVector(world) : world;
        if (movement == Movement.Horizontal) local.y = 0f;
        else local.x = 0f;
        local.z = 0f;
        MoveRelative(local);
    }

    void OnPress(bool pressed) { Press(pressed); }
    void OnDrag(Vector2 delta) { Drag(delta); }
}

// Eases a panel's local position to a target, moving its clip offset the other way.
public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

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
        // No onFinished callback is raised when the spring stops, unlike NGUI's SpringPanel.
        if (done) enabled = false;
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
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

    UIScrollView mScrollView;

    void OnEnable()
    {
        if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (mScrollView != null) mScrollView.centerOnChild = this;
    }

    void Start() { Recenter(); }

    /// <summary>
    /// The nearest child is always chosen here; NGUI's UICenterOnChild can also move to the next or
    /// previous child when a drag passes its nextPageThreshold.
    /// </summary>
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
        SpringPanel.Begin(mScrollView.panel.cachedGameObject, pt.localPosition - offset, springStrength);
        if (onCenter != null) onCenter(closest.gameObject);
    }
}

// Keeps a few children laid out itemSize apart and moves the ones that leave the panel to the other end, reporting each move.
public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    public OnInitializeItem onInitializeItem;

    UIPanel mPanel;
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
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        mPanel = sv != null ? sv.panel : NGUITools.FindInParents<UIPanel>(gameObject);
        mHorizontal = sv != null && sv.movement == UIScrollView.Movement.Horizontal;
        mChildren.Clear();
        for (int i = 0; i < transform.childCount; ++i) mChildren.Add(transform.GetChild(i));
        for (int i = 0; i < mChildren.Count; ++i)
        {
            mChildren[i].localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
            UpdateItem(mChildren[i], i);
        }
    }

    /// <summary>
    /// Items wrap without end here; NGUI's UIWrapContent can stop wrapping at minIndex and maxIndex
    /// and cull items outside the panel.
    /// </summary>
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
