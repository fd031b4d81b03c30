/*
 * Wraps LitJson to convert objects to and from JSON text, keeping the last mapped string and a
 * reader over the last text given.
 */
using System;
using LitJson;

public class midetorJSON
{
	JsonReader	m_jsReader;
	JsonWriter	m_jsWriter;

	string m_strWriter;
	string m_strReader;

	public midetorJSON() {

		m_strWriter = string.Empty;
		m_strReader = string.Empty;
	}

	public void Clear() {
		if(m_jsReader != null) m_jsReader = null;
		if(m_jsWriter != null) m_jsWriter = null;
	}

	public void ClearWriter() {
		if(m_jsWriter != null) m_jsWriter = null;
	}

	public void ClearReader() {
		if(m_jsReader != null) m_jsReader = null;
	}

	public void AddData(string data) {
		JsonData jd = new JsonData();
		jd.Add(1);
		jd.Add("Data2");
		jd.Add(data);

		int iVar = 1;
		string strVar = "Data2";
		string strVar2 = data;

		try {

			// Each call replaces the writer and writes {"TestStruct":{"var1":1,"var2":"Data2"}};
			// any exception from the writer is swallowed.
			m_jsWriter = new JsonWriter();
			m_jsWriter.WriteObjectStart();

			// Object in object test
			m_jsWriter.WritePropertyName("TestStruct");
			m_jsWriter.WriteObjectStart();
			m_jsWriter.WritePropertyName("var1");
			m_jsWriter.Write(iVar);
			m_jsWriter.WritePropertyName("var2");
			m_jsWriter.Write(strVar);
			m_jsWriter.WriteObjectEnd();

			m_jsWriter.WriteObjectEnd();

		} catch(Exception) {
		}
	}

	/// <summary>
	/// Holds the result of the last MappingToJson call, or an empty string before any call.
	/// </summary>
	public string GetWriterString() {
		return m_strWriter; 
	}

	public void SetJSONText(string packedText) {
		m_strReader = packedText;

		if(m_jsReader != null)
			m_jsReader = null;

		m_jsReader = new JsonReader(m_strReader);
	}




	public string MappingToJson(object srcObject) {
		m_strWriter = JsonMapper.ToJson(srcObject);
		return m_strWriter;
	}

	public T MappingToObject<T>(string jsonData) {

		try {
			// Any parse or mapping failure yields default(T): null for reference types and zero
			// for numbers.
			return JsonMapper.ToObject<T>(jsonData);
		} catch(Exception) {
		}

		return default(T);
	}
}
