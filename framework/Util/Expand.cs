using System.Collections.Generic;
using UnityEngine;

/// <summary>Small helpers and extensions for engine objects and lists.</summary>
public static class Expand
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

    /// <summary>
    /// Returns the items of l in a random order drawn from r (Fisher-Yates on a copy).
    /// </summary>
    public static List<T> RandomSort<T>(List<T> l, System.Random r)
    {
        List<T> result = new List<T>(l);
        for (int i = result.Count - 1; i > 0; i--)
        {
            int j = r.Next(i + 1);
            T tmp = result[i];
            result[i] = result[j];
            result[j] = tmp;
        }
        return result;
    }
}
