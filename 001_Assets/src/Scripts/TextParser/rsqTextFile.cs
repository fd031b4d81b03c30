/*
 * Line reader over a text asset. Load either fetches the asset through rsqResource, from Resources
 * or an asset bundle, or takes one directly, and splits it into non-empty lines. ParseNext then
 * steps through those lines and exposes the current one as a string, a decimal int, or a value
 * from rsqFunc.HexStringToInt.
 */
using System;

using UnityEngine;


public class rsqTextFile {
	private string m_parserData;
	
	private bool m_bLoad;
	private string m_fileName;
	private string m_pathName;
	
	private TextAsset m_textAsset;
	
	private int m_iParse;
	private int m_iParseSize;
	
	private string[] m_pParsedText;
	private int m_iParsedText;
	
	// constructor
	public rsqTextFile() : base() {
	}
	
	// function
	public int Load(string fileName, string packName, int fileSrcType, int filePackType) {
		// Return codes: 1 loaded, 2 the rsqResource load failed, 3 unsupported source or pack type
		// or an exception, 4 a single file from the documents folder, which is not supported. Text
		// loaded earlier is closed first.
		if(m_bLoad) {
			Close();
		}
		
		try{
			if(fileSrcType == 1){
				// resource
				if(filePackType == 0) {
					if(rsqResource.I.Load(fileName, fileSrcType, filePackType) != 1){
						Close();
						return 2;
					}
				}else if(filePackType == 1){
					if(rsqResource.I.LoadAssetBundle(fileName, packName, fileSrcType) != 1){
						Close();
						return 2;
					}
				}else{
					return 3;
				}
			}else if(fileSrcType == 0){
				// documents
				if(filePackType == 0){
					// not support file type
					return 4;
				}else if(filePackType == 1){
					if(rsqResource.I.LoadAssetBundle(fileName, packName, fileSrcType) != 1){
						Close();
						return 2;
					}
				}else{
					return 3;
				}
			}else{
				return 3;
			}
			
			
			// initializing after text tag file loaded
			m_textAsset = (TextAsset)rsqResource.I.GetLoadObject();
			m_iParse = 0;
			
			string[] delimiter = new string[]{"\n"};
			m_pParsedText = m_textAsset.text.Split(delimiter, System.StringSplitOptions.RemoveEmptyEntries);
			
			m_iParsedText = 0;

			// pass
			m_bLoad = true;
		}catch(Exception){
			Close();
			return 3;
		}
		
		return 1;
	}
	
	public int Load(TextAsset orgTextAsset) {
		if(m_bLoad) {
			Close();
		}
		
		try{
			
			// initializing after text tag file loaded
			m_textAsset = orgTextAsset;
			m_iParse = 0;
			
			string[] delimiter = new string[]{"\n"};
			m_pParsedText = m_textAsset.text.Split(delimiter, System.StringSplitOptions.RemoveEmptyEntries);
			
			m_iParsedText = 0;
			
			// pass
			m_bLoad = true;
		}catch(Exception){
			Close();
			return 3;
		}
		
		return 1;
	}
	
	public void Close() {
		// Also unloads an asset that the caller passed to Load(TextAsset).
		Resources.UnloadAsset(m_textAsset);
		m_textAsset = null;
		
		m_pParsedText = null;
		
		m_bLoad = false;
	}
	
	/// <summary>
	/// Returns false once all lines are used; ParsedString keeps the line from the last successful
	/// call.
	/// </summary>
	public bool ParseNext() {
		if(m_iParsedText >= m_pParsedText.Length) return false;
		
		m_parserData = m_pParsedText[m_iParsedText++];
		
		return true;
	}

	#region all character parser - prev method
	/// <summary>
	/// Scans from m_iParse to the next newline and returns that slice, or the rest of the text if
	/// no newline is left; m_iParseSize records the slice length.
	/// </summary>
	private string ParseTextAsset() {
		for(int i=m_iParse; i<m_textAsset.text.Length; ++i){
			if(m_textAsset.text.Substring(i, 1) == "\n"){
				m_iParseSize = i-m_iParse;
				return m_textAsset.text.Substring(m_iParse, m_iParseSize);
			}
		}
		
		m_iParseSize = m_textAsset.text.Length - m_iParse;
		return m_textAsset.text.Substring(m_iParse);
	}
	#endregion
	
	public bool IsParseEnd() {
		return m_iParsedText >= m_pParsedText.Length;
	}

	#region get - function
	public string ParsedString {
		get {
			return m_parserData;
		}
	}
	
	public int ParsedInt {
		get {
			// Throws if the current line is not a decimal integer.
			return Int32.Parse(m_parserData);
		}
	}
	
	public int ParsedHex {
		get {
			return rsqFunc.HexStringToInt(m_parserData);
		}
	}
	#endregion

	#region is - function
	public bool IsParseData(string _keyword) {
		if(m_parserData == _keyword){
			return true;
		}
		return false;
	}
	#endregion
}
