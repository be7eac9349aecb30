using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace hcore
{
    /// <summary>
    /// JSON form of the [ProtoMember] data classes: an object keyed by public field name, a Dictionary as an
    /// object keyed by its key as text, a List as an array, numbers and bools plain or quoted.
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// Fills <paramref name="value"/> (created when null) from <paramref name="json"/>; fields absent from
        /// the JSON, or null in it, keep their values. An empty json changes nothing.
        /// </summary>
        public static void FromJson(string json, Type type, ref object value)
        {
            if (string.IsNullOrEmpty(json))
                return;
            using (JsonDocument doc = JsonDocument.Parse(json))
                value = Read(doc.RootElement, type, value);
        }

        static object Read(JsonElement e, Type t, object old)
        {
            if (t == typeof(string))
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t.IsPrimitive)
                return Convert.ChangeType(e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText(), t, CultureInfo.InvariantCulture);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                Type[] args = t.GetGenericArguments();
                IDictionary dict = (IDictionary)Activator.CreateInstance(t);
                foreach (JsonProperty p in e.EnumerateObject())
                    dict[Convert.ChangeType(p.Name, args[0], CultureInfo.InvariantCulture)] = Read(p.Value, args[1], null);
                return dict;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement i in e.EnumerateArray())
                    list.Add(Read(i, t.GetGenericArguments()[0], null));
                return list;
            }
            object obj = old ?? Activator.CreateInstance(t);
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f = t.GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (f != null && p.Value.ValueKind != JsonValueKind.Null)
                    f.SetValue(obj, Read(p.Value, f.FieldType, f.GetValue(obj)));
            }
            return obj;
        }
    }
}
