/*
 * Ordered key/value store for one script record: a dictionary serves lookups by key, and a
 * parallel key list keeps insertion order for access by index.
 */
using System;
using System.Collections.Generic;


public class rsqScriptParsingUnit {
	private Dictionary<string, string> m_lData;
	private List<string> m_lKey;
	
	// constructor
	public rsqScriptParsingUnit() {
		m_lData = new Dictionary<string, string>();
		m_lKey = new List<string>();
	}
	
	/// <summary>
	/// Splits on quotes, newlines and angle brackets, then takes the piece before each ":" piece as
	/// a key and the piece after it as its value. Example: \t"hp":"10" splits into \t, hp, :, 10,
	/// which gives hp=10. A duplicate key throws, and the rest of that line is skipped.
	/// </summary>
	public void AddLine(string str) {
		try{
			string[] delimiter = new string[]{"\"", "\n", "<", ">"};
			string[] strArray = str.Split(delimiter, System.StringSplitOptions.RemoveEmptyEntries);
			
			for(int i=0; i<strArray.Length; ++i)
			{
				if(strArray[i] == ":" && (i-1) >= 0){
					// Key !
					
					// find data
					if((i+1) < strArray.Length){
						m_lData.Add(strArray[i-1], strArray[i+1]);
					}else{
						m_lData.Add(strArray[i-1], string.Empty);
					}
					
					// record key for reordering
					m_lKey.Add(strArray[i-1]);
				}
			}
		}catch(Exception){
			// error skip
		}
	}
	
	// method - raw
	public void AddData(string key, string data) {
		// A duplicate key throws here, while AddLine swallows the same exception.
		m_lData.Add(key, data);
		m_lKey.Add(key);
	}
	
	public void Clear() {
		m_lData.Clear();
		m_lKey.Clear();
	}
	
	// method - subsidiary
	public int GetNumData() {
		return m_lKey.Count;
	}
	
	public bool IsContainData(string key) {
		return m_lData.ContainsKey(key);
	}
	
	public string GetData(string key) {
		if(m_lData.ContainsKey(key))
			return m_lData[key];
		
		return null;
	}
	
	public string GetData(int index) {
		return m_lData[m_lKey[index]];
	}
	
	public string GetKeyName(int index) {
		return m_lKey[index];
	}
}
