// stand-in for LitJson's JsonReader: holds the JSON text it was made from
namespace LitJson
{
    public class JsonReader
    {
        readonly string m_json;

        public JsonReader(string json) { m_json = json; }

        public override string ToString() => m_json;
    }
}
