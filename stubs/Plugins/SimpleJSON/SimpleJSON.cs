// Replacement for the SimpleJSON library (JSONNode/JSONClass/JSONArray/JSONData), parsing and writing through System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument doc = JsonDocument.Parse(aJSON))
                return JSONNode.From(doc.RootElement);
        }
    }

    /// <summary>
    /// Only the key indexer and Value exist in this stub; SimpleJSON's JSONNode also has an int
    /// indexer, setters and the AsInt, AsFloat and AsBool conversions.
    /// </summary>
    public abstract class JSONNode
    {
        // A missing key gives null, as SimpleJSON's lazy node compares equal to null.
        public virtual JSONNode this[string aKey] { get { return null; } }
        public virtual string Value { get { return ""; } }

        internal abstract void Write(Utf8JsonWriter w);

        public override string ToString()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    Write(w);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        internal static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass c = new JSONClass();
                    foreach (JsonProperty p in e.EnumerateObject())
                        c.Add(p.Name, From(p.Value));
                    return c;
                case JsonValueKind.Array:
                    JSONArray a = new JSONArray();
                    foreach (JsonElement i in e.EnumerateArray())
                        a.m_List.Add(From(i));
                    return a;
                case JsonValueKind.String:
                    return new JSONData(e.GetString());
                case JsonValueKind.Null:
                    return new JSONData((string)null);
                default:
                    return new JSONData(e.GetRawText());
            }
        }
    }

    public class JSONClass : JSONNode
    {
        Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get { JSONNode n; return m_Dict.TryGetValue(aKey, out n) ? n : null; }
        }

        public void Add(string aKey, JSONNode aItem)
        {
            m_Dict[aKey] = aItem;
        }

        internal override void Write(Utf8JsonWriter w)
        {
            w.WriteStartObject();
            foreach (KeyValuePair<string, JSONNode> kv in m_Dict)
            {
                w.WritePropertyName(kv.Key);
                kv.Value.Write(w);
            }
            w.WriteEndObject();
        }
    }

    public class JSONArray : JSONNode
    {
        internal List<JSONNode> m_List = new List<JSONNode>();

        internal override void Write(Utf8JsonWriter w)
        {
            w.WriteStartArray();
            foreach (JSONNode n in m_List)
                n.Write(w);
            w.WriteEndArray();
        }
    }

    // A scalar kept as text; written as a JSON string (numbers quoted, as SimpleJSON does), null as null.
    public class JSONData : JSONNode
    {
        string m_Data;

        public JSONData(string aData) { m_Data = aData; }
        public JSONData(int aData) { m_Data = aData.ToString(); }

        public override string Value { get { return m_Data; } }

        internal override void Write(Utf8JsonWriter w)
        {
            w.WriteStringValue(m_Data);
        }
    }
}
