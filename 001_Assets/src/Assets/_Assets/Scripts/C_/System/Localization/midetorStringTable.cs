/*
 * Holds two key-to-text tables, one per language, filled from text assets and then read by key.
 * LoadTable fills the Korean table first and the English one second. Each pass loads an asset
 * through the shared resource loader, parses it with one reused script parser, replaces escape
 * markers, and stores the entries. GetText picks a table from the file system's current
 * localization setting.
 */
using UnityEngine;
using System.Collections.Generic;

public class midetorStringTable
{
	Dictionary<string,string>	m_lString_Kor;
	Dictionary<string,string>	m_lString_Eng;
	
	/// <summary>
	/// Both InitTable passes share this parser, and it is closed after each successful parse.
	/// </summary>
	midetorScript	m_script;
	
	private midetorStringTable()
	{
		m_lString_Kor = new Dictionary<string,string>(512);
		m_lString_Eng = new Dictionary<string,string>(512);
		m_script	  = new midetorScript();
	}
	
    private static midetorStringTable m_instance = new midetorStringTable();
    private static readonly object padlock = new object();

    public static midetorStringTable I
    {
		get 
		{
			lock (padlock) 
			{
				return m_instance;
			}
		} 
	}
	
	public void	LoadTable()
	{
		InitTable(LOCALIZATION_TYPE.KOREA);
		InitTable(LOCALIZATION_TYPE.US);
	}
	
	/// <summary>
	/// Any value other than KOREA uses the "eng" file and the English table.
	/// </summary>
	void InitTable(LOCALIZATION_TYPE local)
	{
		string szFilename = string.Empty;
		Dictionary<string,string>	lString = null;
		
		//	파일명 결정.
		if( local == LOCALIZATION_TYPE.KOREA )
		{
			szFilename	= "kor";
			lString		= m_lString_Kor;
		}
		else
		{
			szFilename	= "eng";
			lString		= m_lString_Eng;
		}
		
		try
		{
			
			//	마켓 Text.
			string szMarketName = "앱스토어";
			// The market text depends on both the build market and the language, and an unlisted
			// market gets a generic word.
			switch( midetorDefine.MARKET )
			{
			case TARGET_MARKET.iOS:
				if( local == LOCALIZATION_TYPE.KOREA )
					szMarketName = "앱스토어";
				else
					szMarketName = "App Store";
				break;
				
			case TARGET_MARKET.Android_SKT:
				if( local == LOCALIZATION_TYPE.KOREA )
					szMarketName = "T스토어";
				else
					szMarketName = "TStore";
				break;
				
			case TARGET_MARKET.Android_KT:
				if( local == LOCALIZATION_TYPE.KOREA )
					szMarketName = "올레마켓";
				else
					szMarketName = "Olleh Market";
				break;
				
			case TARGET_MARKET.Android_LGT:
				if( local == LOCALIZATION_TYPE.KOREA )
					szMarketName = "Oz스토어";
				else
					szMarketName = "Oz Store";
				break;
				
			case TARGET_MARKET.Android_Google:
				if( local == LOCALIZATION_TYPE.KOREA )
					szMarketName = "안드로이드 마켓";
				else
					szMarketName = "Android Market";
				break;
				
			default:
				if( local == LOCALIZATION_TYPE.KOREA )
					szMarketName = "마켓";
				else
					szMarketName = "Market";
				break;
			}
			
			
			//	파일 로드.
			if( midetorResource.I.Load("Data/rString_"+szFilename
									,(int)MIDETOR_RESOURCE_TYPE.ASSET, 0) == (int)RES_LOAD_RESULT.SUCCESS )
			{
				if( m_script.Load( (TextAsset)midetorResource.I.GetLoadObject() ) == (int)MIDETOR_SCRIPT_LOAD_RESULT.SUCCESS )
				{
					//	인코딩된 텍스트 데이터 파싱작업 수행.
					m_script.NextParse();
					
					int iMax	= m_script.GetNumParsedData();
					string szName	= string.Empty;
					string szKey	= string.Empty;
					
					for( int i=0; i<iMax; ++i )
					{
						szKey	= m_script.GetParsedData_Name(i);
						szName	= m_script.GetParsedData_Value(i);
						
						// If a key appears twice, the first value is kept and later ones are
						// skipped without error.
						if( lString.ContainsKey(szKey) == false )
						{
							//	Escape 판단법.
							szName = szName.Replace("[]","\n");
							// This runs after the line-break replacement, so "Get it at
							// [MARKET_NAME][]now" becomes the market name, then a newline, then
							// "now".
							szName = szName.Replace("[MARKET_NAME]", szMarketName);
							
							lString.Add(szKey, szName);
						}
					}
					
					m_script.Close();
				}
			}
		}
		catch( System.Exception )
		{
		}
	}
	
	
	/// <summary>
	/// Any setting other than KOR reads the English table. A missing key returns string.Empty, as
	/// does any key before LoadTable has run.
	/// </summary>
	public string GetText(string key)
	{
		if( midetorFileSystem.I.GetLocalization() == FILE_LOCALIZATION_TYPE.KOR )
		{
			if( m_lString_Kor.ContainsKey(key) == true )
				return m_lString_Kor[key];
		}
		else
		{
			if( m_lString_Eng.ContainsKey(key) == true )
				return m_lString_Eng[key];
		}
		
		return string.Empty;
	}
}
