// Stand-in for JSONObject (the small JSON class from the Unity asset store): a JSON value as a tree.
// It hands on to System.Text.Json: text is parsed with JsonDocument and printed with Utf8JsonWriter.
// Text that is not JSON gives a NULL object (no fields), as an empty answer would.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    /// <summary>The value of a STRING.</summary>
    public string str;
    /// <summary>The value of a NUMBER.</summary>
    public double n;
    bool b;
    /// <summary>The members of an OBJECT (in order, named by keys) or the items of an ARRAY.</summary>
    public List<JSONObject> list = new List<JSONObject>();
    readonly List<string> keys = new List<string>();

    public JSONObject() { }
    public JSONObject(Type t) { type = t; }

    public JSONObject(string text)
    {
        JsonDocument doc;
        try { doc = JsonDocument.Parse(text ?? string.Empty); }
        catch (JsonException) { return; }
        using (doc) Read(doc.RootElement);
    }

    void Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    var child = new JSONObject();
                    child.Read(p.Value);
                    keys.Add(p.Name);
                    list.Add(child);
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (JsonElement item in e.EnumerateArray())
                {
                    var child = new JSONObject();
                    child.Read(item);
                    list.Add(child);
                }
                break;
            case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
            case JsonValueKind.Number: type = Type.NUMBER; n = e.GetDouble(); break;
            case JsonValueKind.True: type = Type.BOOL; b = true; break;
            case JsonValueKind.False: type = Type.BOOL; b = false; break;
            default: type = Type.NULL; break;
        }
    }

    /// <summary>The member of that name, or null when there is none.</summary>
    public JSONObject GetField(string name)
    {
        int i = type == Type.OBJECT ? keys.IndexOf(name) : -1;
        return i < 0 ? null : list[i];
    }

    public void AddField(string name, int value)
    {
        if (type == Type.NULL) type = Type.OBJECT;
        keys.Add(name);
        list.Add(new JSONObject(Type.NUMBER) { n = value });
    }

    public override string ToString()
    {
        using (var ms = new MemoryStream())
        {
            using (var w = new Utf8JsonWriter(ms)) Write(w);
            return Encoding.UTF8.GetString(ms.ToArray());
        }
    }

    void Write(Utf8JsonWriter w)
    {
        switch (type)
        {
            case Type.OBJECT:
                w.WriteStartObject();
                for (int i = 0; i < list.Count; i++) { w.WritePropertyName(keys[i]); list[i].Write(w); }
                w.WriteEndObject();
                break;
            case Type.ARRAY:
                w.WriteStartArray();
                foreach (JSONObject item in list) item.Write(w);
                w.WriteEndArray();
                break;
            case Type.STRING: w.WriteStringValue(str); break;
            case Type.NUMBER: w.WriteNumberValue(n); break;
            case Type.BOOL: w.WriteBooleanValue(b); break;
            default: w.WriteNullValue(); break;
        }
    }
}
