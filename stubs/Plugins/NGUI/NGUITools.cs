// Stands in for NGUI's helpers NGUITools, NGUIMath and RealTime.
using UnityEngine;

public static class NGUITools
{
    static AudioSource mSource;

    public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f); }

    // Plays a clip on one kept sound object.
    public static AudioSource PlaySound(AudioClip clip, float volume)
    {
        if (clip == null || volume <= 0.01f) return null;
        if (mSource == null)
        {
            var go = new GameObject("NGUI Sound");
            UnityEngine.Object.DontDestroyOnLoad(go);
            mSource = go.AddComponent<AudioSource>();
            mSource.playOnAwake = false;
        }
        mSource.clip = clip;
        mSource.volume = volume;
        mSource.Play();
        return mSource;
    }

    // The first T on the object or a parent, active or not.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }

    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (go != null && go.activeSelf != state) go.SetActive(state);
    }
}

public static class NGUIMath
{
    // The box around every active widget under `content`, in the space of `relativeTo`.
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        bool any = false;
        var b = new Bounds();
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
            foreach (Vector3 c in w.worldCorners)
            {
                Vector3 p = relativeTo.InverseTransformPoint(c);
                if (!any) { b = new Bounds(p, Vector3.zero); any = true; }
                else b.Encapsulate(p);
            }
        return any ? b : new Bounds(relativeTo.InverseTransformPoint(content.position), Vector3.zero);
    }

    // The world movement that a screen movement makes at the depth of a world point, seen by the UI camera.
    public static Vector3 ScreenToWorldDelta(Vector2 screenPos, Vector2 screenDelta, Vector3 atWorld)
    {
        Camera cam = UICamera.currentCamera != null ? UICamera.currentCamera : UICamera.list.Count > 0 ? UICamera.list[0].cachedCamera : null;
        if (cam == null) return Vector3.zero;
        float z = cam.WorldToScreenPoint(atWorld).z;
        Vector3 a = cam.ScreenToWorldPoint(new Vector3(screenPos.x - screenDelta.x, screenPos.y - screenDelta.y, z));
        Vector3 b = cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, z));
        return b - a;
    }
}

// NGUI's clock that ignores the time scale.
public class RealTime : MonoBehaviour
{
    public static float time { get { return Time.unscaledTime; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
