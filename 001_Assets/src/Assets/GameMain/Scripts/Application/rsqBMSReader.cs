/*
 * Reads a BMS-style text chart line by line through rsqTextFile and keeps only lines that start
 * with '#'. Each kept line is split at a space or colon into a type and data; header values go
 * into fields and numbered channel lines become unparsed notes. Both Load overloads follow the
 * same path. On success they pass the start time, beats per bar and BPM to the shared
 * rsqTimeMgr.I, and getters expose the results.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class rsqBMSReader {
	
	// Load's result under the name midetorGameNoteManager compares with
	public enum RETURN { SUCCESS = rsqDefine.RETURN__OK }
	
	private string m_genre;
	private string m_title;
	private string m_artist;
	private float m_bpm;
	private int m_absoluteLevel;
	private int m_relativeLevel;
	private int m_nTotalNotes;
	private string m_titleImg;
	private float m_startTime;

	private int m_beatPerBar;
	
	private rsqTextFile m_file;

	private bool m_bLoad;

	private List<rsqNoteData_NonParsed> m_lNote_NonParsed;

	public rsqBMSReader() {
		m_lNote_NonParsed = new System.Collections.Generic.List<rsqNoteData_NonParsed>() ;
		m_file = new rsqTextFile();

		m_bLoad = false ;
		// Four beats per bar unless a #BEAT line overrides it.
		m_beatPerBar = 4 ;
	}
	

	/// <summary>
	/// Returns false if any step throws. Header fields are not reset, so a following Load
	/// overwrites only the values its own file contains.
	/// </summary>
	public bool Clear() {
		try {
			m_lNote_NonParsed.Clear() ;
			m_file.Close() ;
			m_bLoad = false ;
			GC.Collect() ;

			return true ;
		}
		catch (System.Exception) {
			return false;
		}
	}


	//BMS다큐멘트를 참조해서 파싱
	public int Load(string filePath, int fileSrcType, int filePackType) {
		string parseString;

		try {
			// Return codes are 1 for success, 2 when the file cannot be loaded, and 3 when loading
			// or parsing throws, including a bad number in int.Parse.
			int ret = m_file.Load(filePath, string.Empty, fileSrcType, filePackType) ;

			if(ret != 1) {
				return 2;
			}
			else {

				while(m_file.ParseNext() == true) {
					parseString = m_file.ParsedString;

					//#으로 시작할 때에만 파싱한다.
					if(parseString.Length > 0 && parseString.Substring(0, 1) == "#") {
						
						string strType;
						string strData;

						// The loop does not stop at the first separator: each space or colon
						// splits the line again. '#TITLE My Song' is passed as ('#TITLE', 'My
						// Song') and then as ('#TITLE My', 'Song'), and the longer type matches
						// nothing.
						for(int i=0; i<parseString.Length; i++) {
							if(parseString.Substring(i, 1) == " " || parseString.Substring(i, 1) == ":") {
								strType = parseString.Substring(0, i);
								strData = parseString.Substring(i+1);
							
								ProcessParsing(strType, strData);
							}
						}
					}
				}

				m_bLoad = true;
				m_file.Close();

				// The time manager is set up only after every line is read, so the order of header
				// lines in the file does not matter here.
				rsqTimeMgr.I.InitTimeMgr(m_startTime, m_beatPerBar, m_bpm);

				return 1;
			}


		}
		catch (System.Exception) {
			m_bLoad = false ;
			m_file.Close();

			return 3;
		}
	}


	//BMS다큐멘트를 참조해서 파싱
	public int Load(TextAsset textAsset) {
		string parseString;

		try {
			int ret = m_file.Load(textAsset) ;
			
			if(ret != 1) {
				return 2;
			}
			else {
				while(m_file.ParseNext() == true) {
					parseString = m_file.ParsedString;

					//#으로 시작할 때에만 파싱한다.
					if(parseString.Length > 0 && parseString.Substring(0, 1) == "#") {
					
						string strType;
						string strData;
						
						for(int i=0; i<parseString.Length; i++) {
							if(parseString.Substring(i, 1) == " " || parseString.Substring(i, 1) == ":") {
								strType = parseString.Substring(0, i);
								strData = parseString.Substring(i+1);
								
								ProcessParsing(strType, strData);
							}
						}
					}
				}
				
				m_bLoad = true;
				m_file.Close();
				
				rsqTimeMgr.I.InitTimeMgr(m_startTime, m_beatPerBar, m_bpm);
				
				return 1;
			}
			
			
		}
		catch (System.Exception) {
			m_bLoad = false ;
			m_file.Close();
			
			return 3;
		}
	}


	private void ProcessParsing(string strType, string strData) {
		if(strType == "#PLAYER") {
			//do nothing
		}
		else if(strType == "#GENRE") {
			m_genre = strData;
		}
		else if(strType == "#TITLE") {
			m_title = strData;
		}
		else if(strType == "#ARTIST") {
			m_artist = strData;
		}
		else if(strType == "#BPM") {
			m_bpm = int.Parse(strData);
		}
		else if(strType == "#BPMREAL") {
			// Adds a fraction in thousandths, so '#BPM 120' followed by '#BPMREAL 500' gives
			// 120.5. In the reverse order the fraction is lost because #BPM assigns.
			m_bpm += int.Parse(strData)/1000.0f;
		}
		else if(strType == "#BEAT") {
			m_beatPerBar = int.Parse(strData);
		}
		else if(strType == "#PLAYLEVEL") {
			m_absoluteLevel = int.Parse(strData);
		}
		else if(strType == "#RANK") {
			m_relativeLevel = int.Parse(strData);
		}
		else if(strType == "#TOTAL") {
			m_nTotalNotes = int.Parse(strData);
		}
		else if(strType == "#STAGEFILE") {
			m_titleImg = strData;
		}
		else if(strType == "#START") {
			// Divided by 1000, so '#START 1500' gives 1.5.
			m_startTime = int.Parse(strData)/1000.0f;
		}
		else {
			//wav. bmp, bpm은 파싱하지 않는다.
			if(strType.Substring(0, 4) == "#WAV") {
			}
			else if(strType.Substring(0, 4) == "#BMP") {
			}
			else if(strType.Substring(0, 4) == "#BPM") {
			}
			else {
				if(strType.Substring(1, 1) == "0" || 
				   strType.Substring(1, 1) == "1" ||
				   strType.Substring(1, 1) == "2" ||
				   strType.Substring(1, 1) == "3" ||
				   strType.Substring(1, 1) == "4" ||
				   strType.Substring(1, 1) == "5" ||
				   strType.Substring(1, 1) == "6" ||
				   strType.Substring(1, 1) == "7" ||
				   strType.Substring(1, 1) == "8" ||
				   strType.Substring(1, 1) == "9") {
					
					// Channel lines hold three digits of bar and then the channel, so '#00111'
					// gives bar 1, channel 11.
					string strBar = strType.Substring(1, 3);
					string strChannel = strType.Substring(4);
					
					m_lNote_NonParsed.Add(new rsqNoteData_NonParsed(int.Parse(strBar), int.Parse(strChannel), strData));
					
				}
			}
		}
	}
	
	public List<rsqNoteData_NonParsed> GetNoteList() {
		return m_lNote_NonParsed;
	}

	public rsqNoteData_NonParsed GetNote(int index) {
		return m_lNote_NonParsed[index];
	}
	
	public float GetInitBPM() {
		return m_bpm;
	}

	public int GetBeatPerBar() {
		return m_beatPerBar;
	}
	public string GetGenre() {
		return m_genre;
	}

	public string GetTitle() {
		return m_title;
	}

	public string GetArtist() {
		return m_artist;
	}

	public int GetAbsoulteLevel() {
		return m_absoluteLevel;
	}
	
	public int GetRelativeLevel() {
		return m_relativeLevel;
	}
	
	public int GetNumTotalNotes() {
		return m_nTotalNotes;
	}

	public int GetNoteListCount() {
		return m_lNote_NonParsed.Count;
	}

	public string GetTitleImgName() {
		return m_titleImg;
	}

	public float GetStartTime() {
		return m_startTime;
	}
	
	public bool IsLoad() {
		return m_bLoad;
	}

}
