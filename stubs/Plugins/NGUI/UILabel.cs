// Stands in for NGUI's (modified) UILabel and the NGUIText helpers it uses: text with colour markup, no font and no drawing.
// Printed size model: a glyph is fontSize wide for CJK and full-width characters and half that otherwise; a line is fontSize high.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    // Hooks of this NGUI copy: a text "#<id>" is read from the string table, and colour tags are forced through ParseForceColorMethod.
    public static Func<int, string> GetDictByIdMethod;
    public static Func<string, string> ParseForceColorMethod;

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 20;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) ProcessText();
        }
    }

    protected override void Start()
    {
        ProcessText();
        base.Start();
    }

    public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Max(1, value); } }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set { mOverflow = value; ProcessText(); }
    }

    // The text as shown: a string-table reference resolved, colours forced, markup kept.
    public string processedText
    {
        get
        {
            string s = mText;
            int id;
            if (GetDictByIdMethod != null && s.Length > 1 && s[0] == '#' && int.TryParse(s.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out id))
                s = GetDictByIdMethod(id) ?? "";
            if (ParseForceColorMethod != null) s = ParseForceColorMethod(s);
            return s;
        }
    }

    // Fits the widget to the text as the overflow method says: ResizeFreely takes the text's size, ResizeHeight wraps at the width.
    public void ProcessText()
    {
        if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
        string[] lines = NGUIText.StripSymbols(processedText).Split('\n');
        if (mOverflow == Overflow.ResizeFreely)
        {
            float w = 0f;
            foreach (string l in lines) w = Mathf.Max(w, Measure(l));
            mWidth = Mathf.Max(2, Mathf.CeilToInt(w));
            mHeight = Mathf.Max(2, lines.Length * mFontSize);
        }
        else
        {
            int count = 0;
            foreach (string l in lines) count += Mathf.Max(1, Mathf.CeilToInt(Measure(l) / mWidth));
            mHeight = Mathf.Max(2, count * mFontSize);
        }
    }

    float Measure(string line)
    {
        float w = 0f;
        foreach (char c in line) w += c >= 0x2E80 ? mFontSize : mFontSize * 0.5f;
        return w;
    }
}

public static class NGUIText
{
    // "RRGGBB" at offset as a colour.
    public static Color ParseColor(string text, int offset = 0)
    {
        int r = int.Parse(text.Substring(offset, 2), NumberStyles.HexNumber);
        int g = int.Parse(text.Substring(offset + 2, 2), NumberStyles.HexNumber);
        int b = int.Parse(text.Substring(offset + 4, 2), NumberStyles.HexNumber);
        return new Color(r / 255f, g / 255f, b / 255f, 1f);
    }

    static readonly HashSet<string> mSymbols = new HashSet<string> { "-", "b", "/b", "i", "/i", "u", "/u", "s", "/s", "c", "/c", "sub", "/sub", "sup", "/sup", "/url" };

    // The text without markup: [RRGGBB], [RRGGBBAA], [-], [b], [c], [url=...] and their closers.
    public static string StripSymbols(string text)
    {
        if (string.IsNullOrEmpty(text)) return "";
        var sb = new StringBuilder();
        for (int i = 0; i < text.Length; ++i)
        {
            if (text[i] == '[')
            {
                int end = text.IndexOf(']', i + 1);
                if (end > i)
                {
                    string tag = text.Substring(i + 1, end - i - 1);
                    if (mSymbols.Contains(tag) || tag.StartsWith("url=") || IsHex(tag))
                    {
                        i = end;
                        continue;
                    }
                }
            }
            sb.Append(text[i]);
        }
        return sb.ToString();
    }

    static bool IsHex(string s)
    {
        if (s.Length != 6 && s.Length != 8) return false;
        foreach (char c in s) if (!Uri.IsHexDigit(c)) return false;
        return true;
    }
}
