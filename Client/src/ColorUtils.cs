/*
 * Maps enum values to colors from a hex table, parsing each entry on first request and caching the
 * Color, and wraps text in NGUI color tags.
 */
using System.Collections.Generic;
using UnityEngine;


public class ColorUtils
{
    static System.String[] colorArray =
    {
        "6e1aff","ff22b9","0000ff","ff0000"
    };
    static Dictionary<ColorEnum, Color> dic = new Dictionary<ColorEnum, Color>();
    public enum ColorEnum
    {
        Male = 0,
        Female = 1,
        /// <summary>
        /// Male1 and Female1 reuse 0 and 1, so they share colors and cache entries with Male and
        /// Female; no named member reaches the last two strings.
        /// </summary>
        Male1 = 0,
        Female1 = 1
    }

    public static Color GetColor(ColorEnum ColType)
    {
        if (!dic.ContainsKey(ColType))
            dic.Add(ColType, NGUIText.ParseColor(colorArray[(int)ColType]));
        return dic[ColType];
    }

    public static string GetColorStr(ColorEnum ColType)
    {
        return colorArray[(int)ColType];
    }

    /// <summary>
    /// For example, ("Hi", "ff0000") gives "[ff0000]Hi[-]".
    /// </summary>
    public static string SetColorFlag(string text, string color = "FFFFFF")
    {
        return "[" + color + "]" + text + "[-]";
    }
}
