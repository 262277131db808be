// Stand-in for the JSONObject asset: the members that LocalizationText.cs calls. Parsing is handed on
// to System.Text.Json; ToString gives the node's JSON text (strings with their quotes).
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public class JSONObject
{
    static readonly JsonSerializerOptions TextOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    readonly JsonNode node;

    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();

    public JSONObject(string str) : this(JsonNode.Parse(str)) { }

    JSONObject(JsonNode node)
    {
        this.node = node;
        if (node is JsonObject obj)
            foreach (KeyValuePair<string, JsonNode> p in obj) { keys.Add(p.Key); list.Add(new JSONObject(p.Value)); }
        else if (node is JsonArray arr)
            foreach (JsonNode item in arr) list.Add(new JSONObject(item));
    }

    public JSONObject this[int index] { get { return list[index]; } }

    public JSONObject this[string key]
    {
        get
        {
            int i = keys.IndexOf(key);
            return i < 0 ? null : list[i];
        }
    }

    public override string ToString() { return node == null ? "null" : node.ToJsonString(TextOptions); }
}
