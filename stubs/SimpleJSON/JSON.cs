// Stand-in for SimpleJSON (SimpleJSON): parsing handed on to System.Text.Json; a missing entry or a JSON null is null.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Wrap(JsonNode.Parse(aJSON, null, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }));
        }
    }

    public class JSONNode
    {
        readonly JsonNode node;

        JSONNode(JsonNode node)
        {
            this.node = node;
        }

        internal static JSONNode Wrap(JsonNode node)
        {
            return node == null ? null : new JSONNode(node);
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                if (node is JsonArray array)
                {
                    return aIndex >= 0 && aIndex < array.Count ? Wrap(array[aIndex]) : null;
                }
                return node is JsonObject obj && aIndex >= 0 && aIndex < obj.Count ? Wrap(obj.GetAt(aIndex).Value) : null;
            }
        }

        public JSONNode this[string aKey]
        {
            // A missing key gives plain null here, while SimpleJSON gives a lazy-creator node that
            // only compares equal to null.
            get { return node is JsonObject obj && obj.TryGetPropertyValue(aKey, out var value) ? Wrap(value) : null; }
        }

        public string Value
        {
            get { return node is JsonValue value ? (value.TryGetValue(out string s) ? s : value.ToJsonString()) : ""; }
        }

        public static implicit operator string(JSONNode d)
        {
            return d?.Value;
        }
    }
}
