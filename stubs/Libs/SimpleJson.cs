// Stand-in for SimpleJson: JSON text to JsonObject / JsonArray / long / double / string / bool / null, and back.
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object> { }

    public class JsonArray : List<object> { }

    public static class SimpleJson
    {
        // Text that isn't JSON (the empty text too) throws SerializationException.
        public static object DeserializeObject(string json)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json ?? ""))
                    return Convert(doc.RootElement);
            }
            catch (JsonException e)
            {
                throw new SerializationException(e.Message, e);
            }
        }

        public static string SerializeObject(object obj)
        {
            return JsonSerializer.Serialize(obj);
        }

        private static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject o = new JsonObject();
                    foreach (JsonProperty p in e.EnumerateObject())
                        o[p.Name] = Convert(p.Value);
                    return o;
                case JsonValueKind.Array:
                    JsonArray a = new JsonArray();
                    foreach (JsonElement i in e.EnumerateArray())
                        a.Add(Convert(i));
                    return a;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
