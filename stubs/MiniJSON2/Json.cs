// Stand-in for the MiniJSON reader (MiniJSON2.Json); the parsing is done by System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON2
{
    public static class Json
    {
        // Objects become Dictionary<string, object>, arrays List<object>, numbers long or double;
        // text that is not JSON gives null.
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                // Text with anything after the first JSON value throws here and gives null, unlike
                // MiniJSON, which returns that first value and ignores the rest.
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    return ToObject(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        dict[property.Name] = ToObject(property.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (element.TryGetInt64(out l))
                    {
                        return l;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
