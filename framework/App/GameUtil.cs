using System;
using UnityEngine;

/// <summary>Client helpers the framework forwards to, and texture resizing.</summary>
public static class GameUtil
{
    /// <summary>Set by the client: world position and a screen-pixel lift to a UI position.</summary>
    public static Func<Vector3, float, Vector3> ScenePosToUIPosMethod;

    public static Vector3 ScenePosToUIPos(Vector3 pos, float heightRefix)
    {
        return ScenePosToUIPosMethod(pos, heightRefix);
    }

    /// <summary>A copy of src resized to width x height (nearest pixel).</summary>
    public static Texture2D CopyTexture(Texture2D src, int width, int height)
    {
        Color[] from = src.GetPixels(0, 0, src.width, src.height);
        Color[] to = new Color[width * height];
        for (int y = 0; y < height; y++)
        {
            int sy = y * src.height / height;
            for (int x = 0; x < width; x++)
            {
                to[y * width + x] = from[sy * src.width + x * src.width / width];
            }
        }
        Texture2D result = new Texture2D(width, height, src.format, false);
        result.SetPixels(to);
        result.Apply();
        return result;
    }
}

public static class TextureUtil
{
    /// <summary>
    /// tex scaled down, keeping its aspect, so it fits maxWidth x maxHeight (a limit of 0 is no
    /// limit); tex itself when it already fits.
    /// </summary>
    public static Texture2D RefixTexture(Texture2D tex, int maxWidth, int maxHeight)
    {
        float ratio = Math.Max(maxWidth > 0 ? (float)tex.width / maxWidth : 0f, maxHeight > 0 ? (float)tex.height / maxHeight : 0f);
        if (ratio <= 1f)
        {
            return tex;
        }
        return GameUtil.CopyTexture(tex, Math.Max(1, (int)(tex.width / ratio)), Math.Max(1, (int)(tex.height / ratio)));
    }
}

public static class TimeUtils
{
    /// <summary>Seconds as mm:ss, e.g. 125 gives "02:05".</summary>
    public static string GetMinuteStr(int seconds)
    {
        return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }
}
