// stand-in for LitJson's JsonData: a JSON value that is built up by Add (array) or by key (object)
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LitJson
{
    [JsonConverter(typeof(JsonDataConverter))]
    public class JsonData
    {
        object m_value; // null, a primitive, List<JsonData> or Dictionary<string, JsonData>

        public JsonData() {}
        public JsonData(object value) { m_value = value; }

        public int Add(object value)
        {
            // Add replaces a non-array value with a new array here; LitJson throws
            // InvalidOperationException.
            if (!(m_value is List<JsonData> list)) m_value = list = new List<JsonData>();
            list.Add(value as JsonData ?? new JsonData(value));
            return list.Count - 1;
        }

        /// <summary>
        /// Neither array nor object counts 0 here; LitJson throws InvalidOperationException.
        /// </summary>
        public int Count => m_value is List<JsonData> list ? list.Count : m_value is Dictionary<string, JsonData> dict ? dict.Count : 0;

        public JsonData this[int index] => ((List<JsonData>)m_value)[index];

        public JsonData this[string key]
        {
            get => ((Dictionary<string, JsonData>)m_value)[key];
            set
            {
                if (!(m_value is Dictionary<string, JsonData> dict)) m_value = dict = new Dictionary<string, JsonData>();
                dict[key] = value;
            }
        }

        public string ToJson() => JsonSerializer.Serialize(this, JsonMapper.Options);
        /// <summary>
        /// Objects and arrays print their JSON here; LitJson prints a fixed label.
        /// </summary>
        public override string ToString() => m_value is string s ? s : ToJson();

        internal static JsonData FromElement(JsonElement e)
        {
            JsonData d = new JsonData();
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = FromElement(p.Value); break;
                case JsonValueKind.Array: d.m_value = new List<JsonData>(); foreach (JsonElement x in e.EnumerateArray()) d.Add(FromElement(x)); break;
                case JsonValueKind.String: d.m_value = e.GetString(); break;
                case JsonValueKind.Number: d.m_value = e.TryGetInt32(out int i) ? i : e.TryGetInt64(out long l) ? l : (object)e.GetDouble(); break;
                case JsonValueKind.True: d.m_value = true; break;
                case JsonValueKind.False: d.m_value = false; break;
            }
            return d;
        }

        sealed class JsonDataConverter : JsonConverter<JsonData>
        {
            public override JsonData Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                using (JsonDocument doc = JsonDocument.ParseValue(ref reader)) return FromElement(doc.RootElement);
            }

            public override void Write(Utf8JsonWriter writer, JsonData value, JsonSerializerOptions options)
            {
                if (value.m_value == null) writer.WriteNullValue();
                else JsonSerializer.Serialize(writer, value.m_value, value.m_value.GetType(), options);
            }
        }
    }
}
