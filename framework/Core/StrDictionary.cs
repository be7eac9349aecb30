using System.Globalization;

/// <summary>
/// Texts of the StrDictionary table by id.
/// </summary>
public static class StrDictionary
{
    /// <summary>
    /// The text of id with {0}.. filled from args; "" (and a log line) for an unknown id.
    /// </summary>
    public static string GetStr(int id, params object[] args)
    {
        Table_StrDictionary row = Table_StrDictionary.getById(id);
        if (row == null)
        {
            hcore.LogSystem<LogicLog>.Error("StrDictionary: no text " + id);
            return "";
        }
        if (args.Length == 0)
        {
            return row.Content;
        }
        return string.Format(CultureInfo.InvariantCulture, row.Content, args);
    }

    /// <summary>
    /// "#id" gives the text of id, "#id#a#b" the text filled with a, b; any other text comes back
    /// unchanged.
    /// </summary>
    public static string ParseStr(string text)
    {
        int id;
        if (string.IsNullOrEmpty(text) || text[0] != '#')
        {
            return text;
        }
        string[] parts = text.Substring(1).Split('#');
        if (!int.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out id))
        {
            return text;
        }
        object[] args = new object[parts.Length - 1];
        System.Array.Copy(parts, 1, args, 0, args.Length);
        return GetStr(id, args);
    }
}
