/*
 * Reads and writes key/value script files in the document path one record at a time, from a stream
 * file or from a plain TextAsset. A file's first line holds a per-file key passed through
 * rsqSecurity with the PUBLIC key type. Open reads or writes that line and installs the key as the
 * private key, and every later line goes through the PRIVATE key type. A record is a run of lines
 * ending in a ">>==" line: NextParse gathers one into the shared parsing unit for the
 * GetParsedData accessors. To write, AddParsingData fills the unit and WriteParsingUnit emits it.
 */
using System;
using System.IO;

using UnityEngine;


public class rsqScript {
	private FileStream m_fileStream;
	private StreamReader m_fileReader;
	private StreamWriter m_fileWriter;

	private bool m_bRead;
	
	private string m_strParsed;
	private rsqScriptParsingUnit m_parsedUnit;
	
	/// <summary>
	/// Replaced on each Open: read back from the file's first line when reading, or taken as a new
	/// key from rsqSecurity when writing.
	/// </summary>
	private string m_fileKey;
	
	// for sequenced file using
	private TextAsset m_textAsset;
	/// <summary>
	/// Chooses the source that NextLine and IsEnd use: the split TextAsset lines when true, the
	/// file reader otherwise.
	/// </summary>
	private bool m_bLoadTextAsset;
	private string[] m_pAssetText;
	private int m_iAssetText;
	
	private bool m_bLoadAndSaveFileKey;
	
	// constructor
	public rsqScript() {
		m_fileStream = null;
		m_fileReader = null;
		m_fileWriter = null;
		m_textAsset = null;
		
		m_bRead = false;
		
		m_parsedUnit = new rsqScriptParsingUnit();
		
		m_fileKey = "1234567890";
		
		m_bLoadAndSaveFileKey = false;
	}
	
	/// <summary>
	/// Returns 1 on success, or 2 after Close when the file or its key line fails. Write mode uses
	/// FileMode.Create, which truncates an existing file.
	/// </summary>
	public int Open(string scriptName, bool bRead) {
		try{
			m_bLoadTextAsset = false;
			
			// File Open or File Create
			if(bRead == true){
				m_fileStream = new FileStream(rsqApplication.I.DocumentPath + "/" + scriptName, FileMode.Open, FileAccess.Read);
				m_fileReader = new StreamReader(m_fileStream, System.Text.Encoding.UTF8);
				m_fileReader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);

				m_bRead = true;
				
				m_bLoadAndSaveFileKey = false;
				// An empty file has no key line, so no private key is made and IsEnd is already
				// true.
				if(IsEnd() == false){
					m_fileKey = rsqSecurity.I.Decrypt(m_fileReader.ReadLine(), rsqSecurity.SECURITY_KEY_TYPE.PUBLIC);
					m_bLoadAndSaveFileKey = true;
					rsqSecurity.I.MakeKey_PrivateKey(m_fileKey);
				}
			} else {
				m_fileStream = new FileStream(rsqApplication.I.DocumentPath + "/" + scriptName, FileMode.Create, FileAccess.Write);
				m_fileWriter = new StreamWriter(m_fileStream, System.Text.Encoding.UTF8);
				
				m_bRead = false;

				m_bLoadAndSaveFileKey = false;
				// The new key is written first with the public key type, and only then installed
				// as the private key for the records that follow.
				m_fileKey = rsqSecurity.I.GetNewPrivateKey();
				m_fileWriter.WriteLine(rsqSecurity.I.Encrypt(m_fileKey, rsqSecurity.SECURITY_KEY_TYPE.PUBLIC));
				rsqSecurity.I.MakeKey_PrivateKey(m_fileKey);

				m_bLoadAndSaveFileKey = true;
			}
		}catch(Exception){
			// system error
			Close();
			return 2;
		}
		
		return 1;
	}
	
	/// <summary>
	/// TextAsset lines are used as they are, with no decryption, and the split drops empty lines. A
	/// null asset throws inside the try and returns 2.
	/// </summary>
	public int Load(TextAsset textAsset) {
		try{
			m_bLoadTextAsset = true;
			m_textAsset = textAsset;
			m_iAssetText = 0;
			string[] delimiter = new string[]{"\n"};
			m_pAssetText = m_textAsset.text.Split(delimiter, System.StringSplitOptions.RemoveEmptyEntries);
		}catch(Exception){
			// system error
			Close();
			return 2;
		}

		return 1;
	}
	
	public void Close() {
		if(m_fileWriter != null){ m_fileWriter.Close(); m_fileWriter = null; }

		if(m_fileReader != null){ m_fileReader.Close(); m_fileReader = null; }

		if(m_fileStream != null){ m_fileStream.Close(); m_fileStream = null; }
		
		if(m_textAsset != null){ Resources.UnloadAsset(m_textAsset); m_textAsset = null; }
		
		m_bLoadTextAsset = false;
		m_pAssetText = null;
		m_iAssetText = 0;
		

		// Runs on every Close, even when nothing was open: releases the private key and unloads
		// unused assets.
		rsqResource.I.UnloadUnUsed();
		rsqSecurity.I.ReleasePrivateKey();
	}

	#region get - function
	public bool IsReadMode() {
		return m_bRead;
	}
	#endregion
	
	// file function
	public string NextLine(){
		// Past the end of the asset lines, the method keeps returning the last line instead of
		// throwing.
		if(m_bLoadTextAsset == true){
			if(m_iAssetText >= m_pAssetText.Length) return m_pAssetText[m_pAssetText.Length-1];
			return m_pAssetText[m_iAssetText++];
		}
		
		// File lines are decrypted with the private key that Open installed.
		return rsqSecurity.I.Decrypt(m_fileReader.ReadLine(), rsqSecurity.SECURITY_KEY_TYPE.PRIVATE);
	}
		
	/// <summary>
	/// Clears the unit, then adds non-empty lines until a "&gt;&gt;==" line or the end. The marker
	/// is consumed but not stored. The method returns true in every case, so callers find the end
	/// through IsEnd.
	/// </summary>
	public bool NextParse(){
		m_parsedUnit.Clear();
		
		while(IsEnd() == false){
			string strLine = NextLine();
			
			if(strLine == ">>==") break;
			
			if(strLine.Length > 0){
				m_parsedUnit.AddLine(strLine);
			}
		}
		
		return true;
	}
	
	public string GetParsedData(string key, string initData) {
		if(m_parsedUnit.IsContainData(key)){
			return m_parsedUnit.GetData(key);
		}
		
		return initData;
	}

	/// <summary>
	/// initData is used only when the key is missing; a value that is not numeric makes Int32.Parse
	/// throw.
	/// </summary>
	public int GetParsedData_Int(string key, int initData) {
		if(m_parsedUnit.IsContainData(key)){
			return Int32.Parse(m_parsedUnit.GetData(key));
		}
		
		return initData;
	}
	
	public float GetParsedData_Float(string key, float initData) {
		if(m_parsedUnit.IsContainData(key)){
			return float.Parse(m_parsedUnit.GetData(key));
		}
		
		return initData;
	}
	
	/// <summary>
	/// "0" reads as false and any other integer as true, which matches the "1" and "0" written by
	/// the bool AddParsingData.
	/// </summary>
	public bool GetParsedData_Bool(string key, bool initData) {
		if(m_parsedUnit.IsContainData(key)){
			if(Int32.Parse(m_parsedUnit.GetData(key)) == 0) return false;
			return true;
		}
		
		return initData;
	}
	
	/// <summary>
	/// The value must be comma-separated. A wrong number of parts or a part that does not parse
	/// gives Vector2.zero, not initData. Example: "1.5,2" gives (1.5, 2), while "1,2,3" gives zero.
	/// </summary>
	public Vector2 GetParsedData_Vector2(string key, Vector2 initData) {
		if(m_parsedUnit.IsContainData(key)){
			string orgData = m_parsedUnit.GetData(key);
			string[] delimeter = new string[]{","};
			string[] arrDatas = orgData.Split(delimeter, System.StringSplitOptions.RemoveEmptyEntries);
			if(arrDatas.Length != 2) return Vector2.zero;
			
			try{
				return new Vector2(float.Parse(arrDatas[0]), float.Parse(arrDatas[1]));
			}catch(System.Exception){
				// error return
				return Vector2.zero;
			}
		}
		
		return initData;
	}
	
	/// <summary>
	/// Same rule as the Vector2 form, but with exactly three parts.
	/// </summary>
	public Vector3 GetParsedData_Vector3(string key, Vector3 initData) {
		if(m_parsedUnit.IsContainData(key)){
			string orgData = m_parsedUnit.GetData(key);
			string[] delimeter = new string[]{","};
			string[] arrDatas = orgData.Split(delimeter, System.StringSplitOptions.RemoveEmptyEntries);
			if(arrDatas.Length != 3) return Vector3.zero;
			
			try{
				return new Vector3(float.Parse(arrDatas[0]), float.Parse(arrDatas[1]), float.Parse(arrDatas[2]));
			}catch(System.Exception){
				// error return
				return Vector3.zero;
			}
		}
		
		return initData;
	}
	
	public Vector4 GetParsedData_Vector4(string key, Vector4 initData) {
		if(m_parsedUnit.IsContainData(key)){
			string orgData = m_parsedUnit.GetData(key);
			string[] delimeter = new string[]{","};
			string[] arrDatas = orgData.Split(delimeter, System.StringSplitOptions.RemoveEmptyEntries);
			if(arrDatas.Length != 4) return Vector4.zero;
			
			try{
				return new Vector4(float.Parse(arrDatas[0]), float.Parse(arrDatas[1]), float.Parse(arrDatas[2]), float.Parse(arrDatas[3]));
			}catch(System.Exception){
				// error return
				return Vector4.zero;
			}
		}
		
		return initData;
	}
	
	
	public int GetNumParsedData() {
		return m_parsedUnit.GetNumData();
	}
	
	/// <summary>
	/// An index at or past the count gives an empty string.
	/// </summary>
	public string GetParsedData_Name(int index) {
		if(index >= m_parsedUnit.GetNumData()) return string.Empty;
		return m_parsedUnit.GetKeyName(index);
	}
	
	public string GetParsedData_Value(int index) {
		if(index >= m_parsedUnit.GetNumData()) return string.Empty;
		return m_parsedUnit.GetData(index);
	}
	
	public bool IsEnd(){
		if(m_bLoadTextAsset == true) return m_iAssetText >= m_pAssetText.Length;
		// For files, a Peek result of zero or below counts as the end.
		return (m_fileReader.Peek() <= 0);
	}
	
	public void WriteLine(string str){
		m_fileWriter.WriteLine(str);
	}
	
	public void ClearParsingUnit() {
		m_parsedUnit.Clear();
	}
	
	public void AddParsingData(string key, string data) {
		m_parsedUnit.AddData(key, data);
	}
	
	/// <summary>
	/// Empty data is stored as EmptyText instead.
	/// </summary>
	public void AddParsingData(string key, string data, string EmptyText) {
		if(data.Length > 0) {
			m_parsedUnit.AddData(key, data);
		}else{
			m_parsedUnit.AddData(key, EmptyText);
		}
	}
	
	public void AddParsingData(string key, bool data) {
		if(data == true){
			m_parsedUnit.AddData(key, "1");
		}else{
			m_parsedUnit.AddData(key, "0");
		}
	}
	
	public void AddParsingData(string key, int data) {
		m_parsedUnit.AddData(key, "" + data);
	}
	
	/// <summary>
	/// The number is formatted with the current culture and read back by float.Parse, which also
	/// uses the current culture.
	/// </summary>
	public void AddParsingData(string key, float data) {
		m_parsedUnit.AddData(key, "" + data);
	}
	
	/// <summary>
	/// Each pair becomes a line \t"key":"value" passed through the PRIVATE Encrypt, followed by an
	/// encrypted "&gt;&gt;==" line. On the reading side, AddLine splits on the quotes to get the
	/// key and value back.
	/// </summary>
	public void WriteParsingUnit() {
		for(int i=0; i<m_parsedUnit.GetNumData(); ++i){
			m_fileWriter.WriteLine(rsqSecurity.I.Encrypt("\t\"" + m_parsedUnit.GetKeyName(i) + "\":\""
				+ m_parsedUnit.GetData(i) + "\"", rsqSecurity.SECURITY_KEY_TYPE.PRIVATE));
		}
		m_fileWriter.WriteLine(rsqSecurity.I.Encrypt(">>==", rsqSecurity.SECURITY_KEY_TYPE.PRIVATE));
	}
	
	public void Flush() {
		m_fileWriter.Flush();
	}
}
