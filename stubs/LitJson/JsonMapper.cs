// stand-in for LitJson's JsonMapper: maps public fields and properties to and from JSON through System.Text.Json
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LitJson
{
    public static class JsonMapper
    {
        // public fields as well as properties; enums as numbers; unknown keys skipped; missing keys keep the defaults
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            Converters = { new PlainObjectConverter() },
        };

        public static string ToJson(object obj)
        {
            if (obj == null) return "null";
            return JsonSerializer.Serialize(obj, obj.GetType(), Options);
        }

        /// <summary>
        /// Numbers written as strings are read into number fields here, whereas LitJson's ToObject
        /// throws when a string meets an int field.
        /// </summary>
        public static T ToObject<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }

        // a field typed object gets a number as int, long or double, a string, a bool, or JsonData for an object or array
        sealed class PlainObjectConverter : JsonConverter<object>
        {
            public override object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                switch (reader.TokenType)
                {
                    case JsonTokenType.Null: return null;
                    case JsonTokenType.True: return true;
                    case JsonTokenType.False: return false;
                    case JsonTokenType.String: return reader.GetString();
                    case JsonTokenType.Number:
                        if (reader.TryGetInt32(out int i)) return i;
                        if (reader.TryGetInt64(out long l)) return l;
                        return reader.GetDouble();
                    default:
                        using (JsonDocument doc = JsonDocument.ParseValue(ref reader)) return JsonData.FromElement(doc.RootElement);
                }
            }

            public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
            {
                if (value.GetType() == typeof(object)) { writer.WriteStartObject(); writer.WriteEndObject(); }
                else JsonSerializer.Serialize(writer, value, value.GetType(), options);
            }
        }
    }
}
