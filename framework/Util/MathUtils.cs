using UnityEngine;

public static class MathUtils
{
    /// <summary>
    /// Grows r to take in the point (x, y); a zero Rect at the origin is the empty start.
    /// </summary>
    public static void Expand(ref Rect r, float x, float y)
    {
        float xMin = Mathf.Min(r.xMin, x), xMax = Mathf.Max(r.xMax, x);
        float yMin = Mathf.Min(r.yMin, y), yMax = Mathf.Max(r.yMax, y);
        r = new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
    }

    /// <summary>
    /// Length on the ground plane: y is ignored.
    /// </summary>
    public static float HorizenLength(Vector3 v)
    {
        return Mathf.Sqrt(v.x * v.x + v.z * v.z);
    }
}
