using UnityEngine;

/// <summary>Small helpers and extensions for engine objects and lists.</summary>
public static partial class Expand
{
    /// <summary>True when o is set and not destroyed.</summary>
    public static bool IsValid(this UnityEngine.Object o)
    {
        return o != null;
    }

    /// <summary>The T on go, added first when it has none.</summary>
    public static T TryAddComponent<T>(this GameObject go) where T : Component
    {
        T c = go.GetComponent<T>();
        if (c == null)
        {
            c = go.AddComponent<T>();
        }
        return c;
    }

    /// <summary>The direct children of t, without t.</summary>
    public static Transform[] GetChildrenOnly(Transform t)
    {
        Transform[] children = new Transform[t.childCount];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = t.GetChild(i);
        }
        return children;
    }

    /// <summary>A clone of prefab named name, placed under parent with a reset local transform.</summary>
    public static GameObject InstantiateObject(GameObject prefab, Transform parent, string name)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        go.name = name;
        go.transform.parent = parent;
        Reset(go.transform);
        return go;
    }

    /// <summary>Zero local position and rotation, unit local scale.</summary>
    public static void Reset(Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    /// <summary>Puts child under parent with a reset local transform.</summary>
    public static void SetParent(GameObject child, GameObject parent)
    {
        child.transform.parent = parent.transform;
        Reset(child.transform);
    }
}
