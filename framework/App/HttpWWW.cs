using System;
using UnityEngine;

/// <summary>
/// A pending web or file request. The client picks the engine class behind it through
/// CreateWWWMethod; callers poll isDone, then read error and the result.
/// </summary>
public abstract class HttpWWW
{
    public static Func<string, HttpWWW> CreateWWWMethod;

    public abstract bool isDone { get; }
    public abstract byte[] bytes { get; }
    public abstract string error { get; }
    public abstract string url { get; }
    public abstract string text { get; }
    public abstract Texture texture { get; }
    public abstract void LoadImageIntoTexture(Texture2D tex);
}
