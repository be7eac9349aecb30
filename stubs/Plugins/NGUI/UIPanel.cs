// Stands in for NGUI's UIPanel and UIRoot: panel depth, alpha, clip region and offset, render queues; no draw calls are built.
// Screen model (as NGUI): UIRoot scales itself by 2 / activeHeight and the UI camera under it is orthographic with size 1,
// so the screen is activeHeight UI units high and a widget's collider lies under the pixels the widget covers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIPanel : UIRect
{
    public enum Clipping { None, SoftClip, ConstrainButDontClip }
    public delegate void OnClippingMoved(UIPanel panel);

    public static List<UIPanel> list = new List<UIPanel>();

    public OnClippingMoved onClipMove;

    [SerializeField] int mDepth;
    [SerializeField] float mAlpha = 1f;
    [SerializeField] Clipping mClipping = Clipping.None;
    // Clip region: centre x, y and width, height in the panel's space.
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset;
    [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);

    int mDrawCalls, mQueue = -1, mSentQueue = -1, mSentDrawCalls = -1, mSentCount = -1;
    static int mUpdateFrame = -1;
    static Type mMappingType;
    static bool mMappingLooked;

    public int depth { get { return mDepth; } set { mDepth = value; } }
    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public Clipping clipping { get { return mClipping; } set { mClipping = value; } }
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
    public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset == value) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    // The visible region in the panel's space: the clip region moved by the clip offset, or the whole screen.
    public Vector4 finalClipRegion
    {
        get
        {
            if (mClipping != Clipping.None) return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
            Vector3[] c = worldCorners;
            Vector3 a = transform.InverseTransformPoint(c[0]), b = transform.InverseTransformPoint(c[2]);
            return new Vector4((a.x + b.x) * 0.5f, (a.y + b.y) * 0.5f, Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
        }
    }

    public float width { get { return finalClipRegion.z; } }
    public float height { get { return finalClipRegion.w; } }

    // Corners bottom-left, top-left, top-right, bottom-right of the clip region, or of the camera's view when not clipping.
    public override Vector3[] worldCorners
    {
        get
        {
            if (mClipping != Clipping.None)
            {
                Vector4 r = finalClipRegion;
                float x0 = r.x - r.z * 0.5f, y0 = r.y - r.w * 0.5f, x1 = x0 + r.z, y1 = y0 + r.w;
                return new[] { transform.TransformPoint(x0, y0, 0f), transform.TransformPoint(x0, y1, 0f), transform.TransformPoint(x1, y1, 0f), transform.TransformPoint(x1, y0, 0f) };
            }
            Camera cam = UICamera.list.Count > 0 ? UICamera.list[0].cachedCamera : null;
            if (cam == null)
            {
                UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
                float h = root != null ? root.activeHeight : Screen.height, w = h * Screen.width / Screen.height;
                Transform rt = root != null ? root.transform : transform;
                return new[] { rt.TransformPoint(-w / 2, -h / 2, 0f), rt.TransformPoint(-w / 2, h / 2, 0f), rt.TransformPoint(w / 2, h / 2, 0f), rt.TransformPoint(w / 2, -h / 2, 0f) };
            }
            float z = cam.WorldToViewportPoint(transform.position).z;
            return new[] { cam.ViewportToWorldPoint(new Vector3(0f, 0f, z)), cam.ViewportToWorldPoint(new Vector3(0f, 1f, z)), cam.ViewportToWorldPoint(new Vector3(1f, 1f, z)), cam.ViewportToWorldPoint(new Vector3(1f, 0f, z)) };
        }
    }

    // Makes the clip region w x h centred on (x, y) of the panel's space.
    public void SetRect(float x, float y, float width, float height)
    {
        mClipRange = new Vector4(x, y, width, height);
    }

    public bool IsVisible(Vector3 worldPos)
    {
        if (mClipping == Clipping.None || mClipping == Clipping.ConstrainButDontClip) return true;
        Vector3 p = transform.InverseTransformPoint(worldPos);
        Vector4 r = finalClipRegion;
        return Mathf.Abs(p.x - r.x) <= r.z * 0.5f && Mathf.Abs(p.y - r.y) <= r.w * 0.5f;
    }

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void LateUpdate()
    {
        if (mUpdateFrame == Time.frameCount) return;
        mUpdateFrame = Time.frameCount;
        Refresh();
    }

    // Gives every panel its render queues in depth order and hands them to the panel's SetRenderQueue objects.
    public void Refresh()
    {
        var panels = new List<UIPanel>(list);
        panels.Sort((a, b) => a.mDepth.CompareTo(b.mDepth));
        int queue = 3000;
        foreach (UIPanel p in panels)
        {
            p.mDrawCalls = p.CountDrawCalls();
            p.mQueue = queue;
            queue += p.mDrawCalls;
            p.RefreshRenderQueues();
        }
    }

    // One draw call per distinct atlas, texture or label font among the panel's own widgets.
    int CountDrawCalls()
    {
        var materials = new HashSet<object>();
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            if (w.panel != this) continue;
            if (w is UISprite s && s.atlas != null) materials.Add(s.atlas);
            else if (w is UITexture t && t.mainTexture != null) materials.Add(t.mainTexture);
            else if (w is UILabel) materials.Add(typeof(UILabel));
        }
        return materials.Count;
    }

    // The client's PanelRenderQueueMapping/SetRenderQueue lived in NGUI's assembly in Unity; here they are reached by name.
    void RefreshRenderQueues()
    {
        if (!mMappingLooked)
        {
            mMappingLooked = true;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                if ((mMappingType = a.GetType("PanelRenderQueueMapping")) != null) break;
        }
        if (mMappingType == null) return;
        var srqs = mMappingType.GetMethod("GetRenderQueuesInPanel").Invoke(null, new object[] { this }) as IList;
        int count = srqs != null ? srqs.Count : 0;
        if (count == 0 || mQueue == mSentQueue && mDrawCalls == mSentDrawCalls && count == mSentCount) return;
        mSentQueue = mQueue; mSentDrawCalls = mDrawCalls; mSentCount = count;
        foreach (object srq in new ArrayList(srqs))
            srq.GetType().GetMethod("Refresh", new[] { typeof(int), typeof(int) }).Invoke(srq, new object[] { mQueue, mDrawCalls });
    }
}

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    public int manualHeight = 720;

    public int activeHeight { get { return manualHeight > 0 ? manualHeight : Screen.height; } }

    void Awake() { UpdateScale(); }
    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }
    void Update() { UpdateScale(); }

    public void UpdateScale()
    {
        float s = 2f / activeHeight;
        if (transform.localScale.x != s) transform.localScale = new Vector3(s, s, s);
    }
}
