// Stands in for NGUI's UICamera: turns touches into OnPress/OnSelect/OnDragStart/OnDrag/OnDragEnd/OnClick messages on the widget hit.
// Each frame the first UICamera reads Input.touches (set by the host before the frame) and runs every touch through
// ProcessTouch. The widget under a screen point is found by casting the camera's ray at the BoxColliders below a UIRoot;
// of the colliders hit, the one with the highest raycastDepth (panel depth * 1000 + widget depth) wins, and a point
// outside a clipping panel does not hit what that panel clips. Drag deltas are in screen pixels.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public int id;
        public Vector2 pos, lastPos, delta, totalDelta;
        public GameObject current, pressed, dragged;
        public bool dragStarted;
    }

    public delegate void VoidDelegate(GameObject go);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public static List<UICamera> list = new List<UICamera>();
    public static Camera currentCamera;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static GameObject hoveredObject;
    public static Vector2 lastEventPosition { get; set; }

    public static VoidDelegate onDragStart, onDragEnd;
    public static VectorDelegate onDrag;

    // Screen pixels a touch must travel before it counts as a drag (and no longer as a click).
    const float touchDragThreshold = 40f;

    static readonly Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();
    static GameObject mSelected;
    Camera mCam;

    public Camera cachedCamera { get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; } }

    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            GameObject old = mSelected;
            mSelected = value;
            if (old != null) Notify(old, "OnSelect", false);
            if (value != null) Notify(value, "OnSelect", true);
        }
    }

    // True while a touch is over a widget, or when the last touch event was.
    public static bool isOverUI
    {
        get
        {
            foreach (MouseOrTouch t in mTouches.Values) if (t.current != null) return true;
            return hoveredObject != null;
        }
    }

    void Awake()
    {
        if (!list.Contains(this)) list.Add(this);
        if (currentCamera == null) currentCamera = cachedCamera;
    }
    void OnDestroy() { list.Remove(this); }

    void Update()
    {
        if (list.Count == 0 || list[0] != this) return;
        foreach (Touch t in Input.touches) ProcessTouch(t.fingerId, t.position, t.phase);
    }

    public static bool IsPressed(GameObject go)
    {
        foreach (MouseOrTouch t in mTouches.Values) if (t.pressed == go) return true;
        return false;
    }

    public static bool Raycast(Vector3 inPos)
    {
        return RaycastObject(inPos, out _) != null;
    }

    static GameObject RaycastObject(Vector3 inPos, out UICamera cam)
    {
        cam = null;
        GameObject best = null;
        int bestDepth = int.MinValue, bestLevel = -1;
        foreach (UICamera uc in list)
        {
            Camera c = uc.cachedCamera;
            if (c == null || !uc.isActiveAndEnabled || !c.enabled) continue;
            Vector3 vp = c.ScreenToViewportPoint(inPos);
            if (vp.x < 0f || vp.x > 1f || vp.y < 0f || vp.y > 1f) continue;
            foreach (RaycastHit hit in Physics.RaycastAll(c.ScreenPointToRay(inPos), float.PositiveInfinity, c.eventMask))
            {
                GameObject go = hit.collider.gameObject;
                if (NGUITools.FindInParents<UIRoot>(go) == null || !IsVisible(go, hit.point)) continue;
                int depth = RaycastDepth(go), level = 0;
                for (Transform t = go.transform; t != null; t = t.parent) ++level;
                if (depth > bestDepth || depth == bestDepth && level > bestLevel)
                {
                    best = go; bestDepth = depth; bestLevel = level; cam = uc;
                }
            }
            if (best != null) break;
        }
        return best;
    }

    static bool IsVisible(GameObject go, Vector3 worldPos)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            UIPanel p = t.GetComponent<UIPanel>();
            if (p != null && !p.IsVisible(worldPos)) return false;
        }
        return true;
    }

    static int RaycastDepth(GameObject go)
    {
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null) return w.raycastDepth;
        int depth = int.MinValue;
        foreach (UIWidget cw in go.GetComponentsInChildren<UIWidget>()) depth = Mathf.Max(depth, cw.raycastDepth);
        if (depth != int.MinValue) return depth;
        UIPanel p = NGUITools.FindInParents<UIPanel>(go);
        return p != null ? p.depth * 1000 : 0;
    }

    // Sends a message to the object as NGUI does; a null obj calls the parameterless form.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
        else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    // The screen point at the centre of a widget's collider (or of the object), for tapping a widget by its object.
    public static Vector2 GetScreenPoint(GameObject go)
    {
        Camera c = list.Count > 0 ? list[0].cachedCamera : null;
        if (c == null || go == null) return Vector2.zero;
        Collider col = go.GetComponent<Collider>();
        Vector3 p = c.WorldToScreenPoint(col != null ? col.bounds.center : go.transform.position);
        return new Vector2(p.x, p.y);
    }

    // One step of one touch: Began presses what is under it, Moved drags it, Ended/Canceled releases it.
    public static void ProcessTouch(int fingerId, Vector2 pos, TouchPhase phase)
    {
        MouseOrTouch t;
        if (!mTouches.TryGetValue(fingerId, out t) || phase == TouchPhase.Began)
        {
            t = new MouseOrTouch { id = fingerId, pos = pos, lastPos = pos };
            mTouches[fingerId] = t;
        }
        t.lastPos = t.pos;
        t.pos = pos;
        t.delta = phase == TouchPhase.Began ? Vector2.zero : pos - t.lastPos;
        UICamera cam;
        t.current = RaycastObject(pos, out cam);
        hoveredObject = t.current;
        if (cam == null && list.Count > 0) cam = list[0];
        currentCamera = cam != null ? cam.cachedCamera : null;
        currentTouch = t;
        currentTouchID = fingerId;
        lastEventPosition = pos;

        if (phase == TouchPhase.Began)
        {
            t.pressed = t.current;
            t.dragged = null;
            t.dragStarted = false;
            t.totalDelta = Vector2.zero;
            if (t.pressed != null) Notify(t.pressed, "OnPress", true);
            selectedObject = t.pressed;
        }
        else if (phase == TouchPhase.Moved || phase == TouchPhase.Stationary)
        {
            if (t.delta != Vector2.zero && t.pressed != null)
            {
                t.totalDelta += t.delta;
                Vector2 delta = t.delta;
                if (!t.dragStarted && t.totalDelta.magnitude > touchDragThreshold)
                {
                    t.dragStarted = true;
                    t.dragged = t.pressed;
                    delta = t.totalDelta;
                    Notify(t.dragged, "OnDragStart", null);
                    if (onDragStart != null) onDragStart(t.dragged);
                }
                if (t.dragStarted)
                {
                    Notify(t.dragged, "OnDrag", delta);
                    if (onDrag != null) onDrag(t.dragged, delta);
                }
            }
        }
        else
        {
            mTouches.Remove(fingerId);
            if (t.pressed != null)
            {
                bool click = phase == TouchPhase.Ended && !t.dragStarted && t.current == t.pressed;
                Notify(t.pressed, "OnPress", false);
                if (t.dragStarted)
                {
                    Notify(t.dragged, "OnDragEnd", null);
                    if (onDragEnd != null) onDragEnd(t.dragged);
                }
                if (click) Notify(t.pressed, "OnClick", null);
            }
        }
        currentTouch = null;
        currentTouchID = -100;
    }
}
