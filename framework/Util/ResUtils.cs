using UnityEngine;

public static class ResUtils
{
    /// <summary>
    /// Synchronous load from Resources; null when the asset is missing.
    /// </summary>
    public static T Load<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }
}
