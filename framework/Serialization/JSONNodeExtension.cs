using System;
using System.Globalization;
using SimpleJSON;

namespace hcore
{
    public static class JSONNodeExtension
    {
        /// <summary>
        /// Converts the child <paramref name="key"/> (a string, or a number/bool that may come quoted) to T.
        /// A missing key, or a null for a value type, leaves <paramref name="value"/> unchanged and returns false.
        /// </summary>
        public static bool GetChildValue<T>(this JSONNode node, ref T value, string key)
        {
            JSONNode child = node == null ? null : node[key];
            if (child == null)
                return false;
            string text = child.Value;
            if (typeof(T) == typeof(string))
                value = (T)(object)text;
            else if (text == null)
                return false;
            else
                value = (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            return true;
        }
    }
}
