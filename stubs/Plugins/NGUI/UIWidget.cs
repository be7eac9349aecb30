// Stands in for NGUI's UIRect, UIWidget, UIBasicSprite, UISprite, UITexture and UIAtlas: rectangles with size, pivot, depth,
// colour and anchors, and no drawing. A widget's rectangle lies around its transform by its pivot, in its own local space.
using System;
using System.Globalization;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    // A side anchored to a target: the side sits at `relative` (0 = left/bottom, 1 = right/top) of the target's rectangle, plus `absolute`.
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        // View value: "path, relative, absolute".
        public static object ParseViewValue(string text, Func<string, Type, object> resolve)
        {
            string[] parts = text.Trim('"').Split(',');
            var a = new AnchorPoint { target = resolve(parts[0].Trim(), typeof(Transform)) as Transform };
            if (parts.Length > 1) a.relative = float.Parse(parts[1].Trim(), CultureInfo.InvariantCulture);
            if (parts.Length > 2) a.absolute = int.Parse(parts[2].Trim(), CultureInfo.InvariantCulture);
            return a;
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(), rightAnchor = new AnchorPoint(), bottomAnchor = new AnchorPoint(), topAnchor = new AnchorPoint();

    public GameObject cachedGameObject { get { return gameObject; } }
    public Transform cachedTransform { get { return transform; } }
    public abstract float alpha { get; set; }
    public abstract Vector3[] worldCorners { get; }
    public bool isAnchored { get { return leftAnchor.target || rightAnchor.target || bottomAnchor.target || topAnchor.target; } }

    protected virtual void Start() { UpdateAnchors(); }

    /// <summary>
    /// Only reapplies the anchors in this stub, whereas NGUI first resets each anchor's cached
    /// target data.
    /// </summary>
    public void ResetAndUpdateAnchors() { UpdateAnchors(); }

    /// <summary>
    /// Anchors are applied only from Start or an explicit UpdateAnchors call in this stub, while
    /// NGUI's default update mode reapplies them every frame.
    /// </summary>
    public void UpdateAnchors() { if (isAnchored) OnAnchor(); }

    protected virtual void OnAnchor() { }

    // The target's rectangle (min x, min y, max x, max y) in the space of `relativeTo`; a plain transform is a point.
    protected static Vector4 GetRect(Transform target, Transform relativeTo)
    {
        UIRect r = target.GetComponent<UIRect>();
        Vector3[] c = r != null ? r.worldCorners : new[] { target.position, target.position, target.position, target.position };
        Vector3 a = relativeTo != null ? relativeTo.InverseTransformPoint(c[0]) : c[0];
        Vector3 b = relativeTo != null ? relativeTo.InverseTransformPoint(c[2]) : c[2];
        return new Vector4(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;

    public virtual int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
    public virtual int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    /// <summary>
    /// Searched up the parents on every read, and null when there is none; NGUI caches the panel
    /// and may create one for a started widget.
    /// </summary>
    public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }
    public int raycastDepth { get { UIPanel p = panel; return (p != null ? p.depth * 1000 : 0) + mDepth; } }

    // Where the pivot lies in the rectangle: (0,0) bottom-left to (1,1) top-right.
    public Vector2 pivotOffset
    {
        get
        {
            int i = (int)mPivot;
            return new Vector2(i % 3 * 0.5f, 1f - i / 3 * 0.5f);
        }
    }

    // Corners bottom-left, top-left, top-right, bottom-right.
    public Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; ++i) c[i] = transform.TransformPoint(c[i]);
            return c;
        }
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
    }

    // Places the rectangle at (x, y) = bottom-left corner in the parent's space, with the given size.
    public void SetRect(float x, float y, float w, float h)
    {
        Vector2 po = pivotOffset;
        mWidth = Mathf.Max(2, Mathf.RoundToInt(w));
        mHeight = Mathf.Max(2, Mathf.RoundToInt(h));
        transform.localPosition = new Vector3(x + po.x * mWidth, y + po.y * mHeight, transform.localPosition.z);
    }

    protected override void OnAnchor()
    {
        Transform parent = transform.parent;
        Vector3 pos = transform.localPosition;
        Vector2 po = pivotOffset;
        float left = pos.x - po.x * mWidth, bottom = pos.y - po.y * mHeight, right = left + mWidth, top = bottom + mHeight;
        if (leftAnchor.target) { Vector4 r = GetRect(leftAnchor.target, parent); left = Mathf.Lerp(r.x, r.z, leftAnchor.relative) + leftAnchor.absolute; }
        if (rightAnchor.target) { Vector4 r = GetRect(rightAnchor.target, parent); right = Mathf.Lerp(r.x, r.z, rightAnchor.relative) + rightAnchor.absolute; }
        if (bottomAnchor.target) { Vector4 r = GetRect(bottomAnchor.target, parent); bottom = Mathf.Lerp(r.y, r.w, bottomAnchor.relative) + bottomAnchor.absolute; }
        if (topAnchor.target) { Vector4 r = GetRect(topAnchor.target, parent); top = Mathf.Lerp(r.y, r.w, topAnchor.relative) + topAnchor.absolute; }
        SetRect(left, bottom, right - left, top - bottom);
    }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected Flip mFlip = Flip.Nothing;
    [SerializeField] protected float mFillAmount = 1f;

    public Type type { get { return mType; } set { mType = value; } }
    public Flip flip { get { return mFlip; } set { mFlip = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    // The widget takes the texture's own size.
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mTexture == null) return;
        width = mTexture.width;
        height = mTexture.height;
    }
}

// An atlas loaded from Resources/UI/Atlas/<name>; sprites are named by UISprite.spriteName, there is no art.
public class UIAtlas : MonoBehaviour
{
}
