// Stand-in for the JSONObject plug-in (Defective Studios): reads JSON, over System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
    // An object keeps its keys and values at matching indexes; an array has values only.
    public List<JSONObject> list;
    public List<string> keys;
    public string str;
    public float n;
    public long i;
    public bool b;

    // Text that doesn't parse gives an empty (null) object, as the plug-in's lenient parser does.
    public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        try
        {
            using var doc = JsonDocument.Parse((str ?? "").TrimStart('\uFEFF'), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            Read(doc.RootElement);
        }
        catch (JsonException) { }
    }

    JSONObject(JsonElement e) { Read(e); }

    void Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                list = new List<JSONObject>();
                keys = new List<string>();
                foreach (var p in e.EnumerateObject()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value)); }
                break;
            case JsonValueKind.Array:
                list = new List<JSONObject>();
                foreach (var v in e.EnumerateArray()) list.Add(new JSONObject(v));
                break;
            case JsonValueKind.String:
                str = e.GetString();
                break;
            case JsonValueKind.Number:
                n = (float)e.GetDouble();
                i = e.TryGetInt64(out long l) ? l : (long)e.GetDouble();
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                b = e.GetBoolean();
                break;
        }
    }

    public JSONObject this[int index] => list[index];

    public bool HasField(string name) => keys != null && keys.Contains(name);

    public JSONObject GetField(string name)
    {
        int k = keys == null ? -1 : keys.IndexOf(name);
        return k < 0 ? null : list[k];
    }
}
