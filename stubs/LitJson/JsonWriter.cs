// stand-in for LitJson's JsonWriter: writes JSON step by step; ToString gives the text written so far
using System.IO;
using System.Text;
using System.Text.Json;

namespace LitJson
{
    public class JsonWriter
    {
        readonly MemoryStream m_stream = new MemoryStream();
        readonly Utf8JsonWriter m_writer;

        public JsonWriter() { m_writer = new Utf8JsonWriter(m_stream); }

        public void WriteObjectStart() => m_writer.WriteStartObject();
        public void WriteObjectEnd() => m_writer.WriteEndObject();
        public void WriteArrayStart() => m_writer.WriteStartArray();
        public void WriteArrayEnd() => m_writer.WriteEndArray();
        public void WritePropertyName(string name) => m_writer.WritePropertyName(name);
        /// <summary>
        /// Only int and string values here; LitJson's JsonWriter also writes bool, long, double and
        /// decimal.
        /// </summary>
        public void Write(int value) => m_writer.WriteNumberValue(value);
        public void Write(string value) { if (value == null) m_writer.WriteNullValue(); else m_writer.WriteStringValue(value); }

        public override string ToString()
        {
            m_writer.Flush();
            return Encoding.UTF8.GetString(m_stream.ToArray());
        }
    }
}
