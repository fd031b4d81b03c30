/*
 * Turns chart data read by rsqBMSReader into sorted, timed gameplay data, then answers time-based
 * queries while a song plays. Parse decodes each channel's sub-bar slots into notes, long notes,
 * countdown/end events and flow values. SortList then sorts them, precomputes arrival times, links
 * nearby flip notes into continued groups, and derives colour and axis timelines from the flow
 * values. During play, InitNoteIndex resets the cursors, and the per-frame methods (flow, colour,
 * axis, bar param, continued flip) move cached indices forward or back from the previous call
 * instead of searching the whole list again. Most time conversions go through the rsqTimeMgr.I
 * singleton, so it must already hold this chart's timing.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class rsqNoteList
{
	// Parse's result under the name midetorGameNoteManager compares with
	public enum RETURN { SUCCESS = rsqDefine.RETURN__OK }

	/**
	 *  +-------------+
	 *  + Constructor +
	 *  +-------------+
	 */
	public rsqNoteList() {
		m_lNote = new List<rsqNoteData>();
		m_lNote_Long = new List<rsqNoteData_Long>();
		m_lFlow = new List<rsqNoteData_MusicFlow>();
		m_lFlowColor = new List<rsqNoteData_MusicColor>();
		m_lFlowAxis = new List<rsqNoteData_MusicAxis>();
		
		m_lContinuedFlip = new List<rsqNoteData_ContinuedNotes>();
		m_lContinuedFlipMappingMeta = new Dictionary<rsqNoteData, rsqNoteData_ContinuedNotes>();
		m_lContinuedFlip_Updated = new List<rsqNoteData_ContinuedNotes>();

		m_bLoad = false;
		// Start with placeholder timing so m_barPerSecond has a value before Parse: 1 bpm with 4
		// beats gives 1/240 bars per second.
		m_bpm = 1f;
		m_barPerSecond = m_bpm / 4d / 60d;
		m_startTime = 0f;
	}

	/**
	 *  +-----------+
	 *  + Method    +
	 *  +-----------+
	 */

	// Custom Compose Comparison - Notedata
	public static System.Comparison<rsqNoteData> SortNotesIncreasing = delegate(rsqNoteData a, rsqNoteData b) { 
		// Orders notes by absolute bar position (bar plus sub-bar fraction), which SortList and
		// the flip linking depend on.
		if (a.GetTotalBar() < b.GetTotalBar()) return (-1); return 1; 
	};

	// Custom Compose Comparison - Notedata_Long
	public static System.Comparison<rsqNoteData_Long> SortLongNoteIncreasing = delegate(rsqNoteData_Long a, rsqNoteData_Long b) { 
		if (a.GetTotalBar_Head() < b.GetTotalBar_Head()) return (-1); return 1; 
	};
	
	// Custom Compose Comparison - Flow
	public static System.Comparison<rsqNoteData_MusicFlow> SortFlowNoteIncreasing = delegate(rsqNoteData_MusicFlow a, rsqNoteData_MusicFlow b) { 
		if (a.EVENT_TIME < b.EVENT_TIME) return (-1); return 1; 
	};


	/// <summary>
	/// Returns 2 if the reader holds nothing, 1 on success and 0 if any exception is thrown while
	/// decoding. On both the 1 and the 0 path the reader's data is cleared, so Parse cannot be run
	/// twice on the same reader.
	/// </summary>
	public int Parse(rsqBMSReader pBms)
	{
		// The flow list and its cursor are reset before the load check, so a failed call still
		// leaves no stale flow events.
		m_lFlow.Clear();
		m_iFlow_PrevChecked = 0;
		if (!pBms.IsLoad())
		{
			// No Data
			return 2;
		}

		m_bpm = pBms.GetInitBPM();
		// Bars per second is bpm divided by beats per bar, divided by 60; for example 120 bpm with
		// 4 beats per bar gives 0.5 bars per second.
		m_barPerSecond = (double)m_bpm / (double)pBms.GetBeatPerBar() / 60d;
		m_startTime = pBms.GetStartTime();

		int data;
		int nData;

		// Holds at most one open long-note head per key 0-7. A second type-6 slot on the same key
		// closes it, and a head still open at the end of the data is never added.
		rsqNoteData[] pSlideStart = new rsqNoteData[8];
		for(int i=0; i<8; ++i)
		{
			pSlideStart[i] = null;
		}

		try
		{
			m_lNote.Clear();
			m_lNote_Long.Clear();

			for(int i=0; i<pBms.GetNoteListCount(); ++i)
			{
				if (pBms.GetNote(i).GetChannel() > 0)
				{
					// Valid Channel
					NOTE_TYPE noteType = ParseNoteType(pBms.GetNote(i).GetChannel());
					if (noteType != NOTE_TYPE.NONE)
					{
						List<string> lsData = GetSubBarData(pBms.GetNote(i).GetData());
						nData = lsData.Count;

						// Key index is the units digit minus one: channel 13 gives key 2, and
						// channels 21 and 31 both give key 0.
						int key = pBms.GetNote(i).GetChannel() % 10 - 1;
						int channel = pBms.GetNote(i).GetChannel();
						int bar = pBms.GetNote(i).GetBarID();

						// Slot j of nData is the sub-bar position; the note's bar fraction is
						// j/nData, for example slot 3 of 8 is 3/8 into the bar.
						for(int j=0; j<nData; ++j)
						{
							data = rsqFunc.HexStringToInt(lsData[j]);
							int iSubBar = j;

							// A zero slot means nothing is placed there.
							if (data > 0)
							{
								switch(noteType)
								{
								case NOTE_TYPE.EVENT:
									AddNote_Event(channel, bar, iSubBar, nData, data);
									break;
								case NOTE_TYPE.NORMAL_NOTE :
								case NOTE_TYPE.DOUBLE_1P_NOTE :
								case NOTE_TYPE.DOUBLE_2P_NOTE :
									// Packed slot value: the low 4 bits are the note type, the
									// next bits give keyTone, and the value divided by 4096 gives
									// soundID (both taken mod 255). For example 4660 gives type 4
									// (flip, direction 3), keyTone 291 % 255 = 36 and soundID 1.
									int type = data % 16;
									int keyTone = (data / 16) % 255;
									int soundID = (data / 16 / 16 / 16) % 255;
									switch (type)
									{
									case 0 : break;
									case 1 : AddNote_MainNote(key, bar, iSubBar, nData, keyTone, soundID); break;
									case 2 : AddNote_Flip(key, bar, iSubBar, nData, keyTone, soundID, 1); break;
									case 3 : AddNote_Flip(key, bar, iSubBar, nData, keyTone, soundID, 2); break;
									case 4 : AddNote_Flip(key, bar, iSubBar, nData, keyTone, soundID, 3); break;
									case 5 : AddNote_Flip(key, bar, iSubBar, nData, keyTone, soundID, 4); break;
									case 6 :
										// Long Note
										if (pSlideStart[key] == null)
										{
											// Data Container : START
											pSlideStart[key] = new rsqNoteData(NOTE_TYPE.LONG_NOTE, key, bar, iSubBar, nData, keyTone, soundID, 0);
										}
										else
										{
											// Data Container : END
											pSlideStart[key].SetLongNoteEnd(bar, iSubBar, nData);
											AddNote_LongNote(pSlideStart[key]);
											pSlideStart[key] = null;
										}
										break;
									}
									break;
								}
							}
						}
					}
				}
			}

			// Sorting must come first: SortList fills in the arrival times that flip linking
			// reads, and the flow timelines are built there.
			SortList();
			CalculateScoreToClear();

			// Clear Original Data
			pBms.Clear();
			return 1;
		}
		catch(System.Exception)
		{
			// Error render : Put data Failed.
			pBms.Clear();
			return 0;
		}
	}

	/// <summary>
	/// Splits a channel string on '!', CR and LF. Each chunk's first digit is the width of each
	/// slot, and the rest is cut into pieces of that width. For example "2AB01" gives "AB" and
	/// "01". A remainder shorter than the width makes Substring throw, and Parse's catch turns that
	/// into 0.
	/// </summary>
	private List<string> GetSubBarData(string strData)
	{
		List<string> lsData = new List<string>();

		char[] charSeparators = new char[] { '!', '\r', '\n' };
		string[] subStrData = strData.Split(charSeparators, System.StringSplitOptions.RemoveEmptyEntries);

		for(int i=0; i<subStrData.Length; ++i)
		{
			int len = int.Parse(subStrData[i].Substring(0, 1));
			string data = subStrData[i].Substring(1);

			for(int j=0; j<data.Length; j+=len)
			{
				lsData.Add(data.Substring(j, len));
			}
		}

		return lsData;
	}

	public void InitNoteIndex()
	{
		// Resets all playback cursors. A note list that is empty at this point is marked ended at
		// once, so callers that check IsNoteEnd never index it.
		m_iNote = 0;
		m_iNote_Long = 0;
		m_bNoteEnd = false;
		m_bNoteEnd_Long = false;
		if (m_lNote.Count == 0) m_bNoteEnd = true;
		if (m_lNote_Long.Count == 0) m_bNoteEnd_Long = true;
		m_iFlow_PrevChecked = 0;
		m_iFlowColor_PrevChecked = 0;
		m_iFlowAxis_PrevChecked = 0;
		m_iContinuedFlip_Next = 0;
		
		m_tCurBar = (float)rsqTimeMgr.I.GetNoteTime(m_iBar_PrevChecked);
		m_tNextBar = (float)rsqTimeMgr.I.GetNoteTime(m_iBar_PrevChecked+1);
		m_barParam = 0f;
		m_iBar_PrevChecked = 0;
	}

	public int NextNote()
	{
		// After the last note the cursor is left at Count, so check IsNoteEnd before calling
		// GetCurrentNote or GetCurrentNoteTime.
		m_iNote += 1;
		if (m_iNote >= m_lNote.Count) { m_bNoteEnd = true; return 0; }
		return 1;
	}

	public int NextLongNote()
	{
		m_iNote_Long += 1;
		if (m_iNote_Long >= m_lNote_Long.Count) { m_bNoteEnd_Long = true; return 0; }
		return 1;
	}

	public bool IsNoteEnd() { return m_bNoteEnd; }
	public bool IsNoteEnd_Long() { return m_bNoteEnd_Long; }
	
	private void AddNote_Event(int channel, int iBar, int iSubBar, int nSubBar, int data)
	{
		// Channel 1 values 10-14 set the end time and the countdown times, and the event note is
		// then also kept in m_lNote. Offset is the gap between the last two countdown marks.
		rsqNoteData pData = new rsqNoteData(iBar, iSubBar, nSubBar, data);
		if (channel == 1)
		{
			if (data == 10) { m_endTime = GetNoteTime(pData); }
			else if (data == 11) { m_tCountDown_3 = GetNoteTime(pData); }
			else if (data == 12) { m_tCountDown_2 = GetNoteTime(pData); }
			else if (data == 13) { m_tCountDown_1 = GetNoteTime(pData); }
			else if (data == 14) { m_tCountDown_0 = GetNoteTime(pData); m_tCountDown_Offset = m_tCountDown_0 - m_tCountDown_1; m_bCountDown = true; }
		
			m_lNote.Add(pData);
		}
		else if (channel == 2)
		{
			// Hidden Rule Of Flow
			int flow = data % 16;
			m_lFlow.Add(new rsqNoteData_MusicFlow(flow, GetNoteTime(pData)));
		}
		else if (channel == 3)
		{

		}
	}

	private void AddNote_MainNote(int key, int iBar, int iSubBar, int nSubBar, int keyTone, int noteEventType)
	{
		// The sound ID is passed in the slot the constructor's parameter names noteEventType.
		m_lNote.Add(new rsqNoteData(NOTE_TYPE.NORMAL_NOTE, key, iBar, iSubBar, nSubBar, keyTone, noteEventType, 0));
	}

	private void AddNote_Flip(int key, int iBar, int iSubBar, int nSubBar, int keyTone, int noteEventType, int flipDirection)
	{
		m_lNote.Add(new rsqNoteData(NOTE_TYPE.FLIP_NOTE, key, iBar, iSubBar, nSubBar, keyTone, noteEventType, flipDirection));
	}

	private void AddNote_LongNote(rsqNoteData completedLongNote)
	{
		m_lNote.Add(completedLongNote);
	}

	private void AddNote_TimeLine(int iBar)
	{
		m_lNote.Add(new rsqNoteData(iBar));
	}
	
	
	/// <summary>
	/// Only the units ranges 11-19, 21-29 and 31-39 give playable notes; 20, 30 and 40 or above
	/// give NONE and are skipped by Parse. Parse never passes channel 0 or below.
	/// </summary>
	private NOTE_TYPE ParseNoteType(int channel)
	{
		// Event
		if (channel <= 10) { return NOTE_TYPE.EVENT; }
		// Normal
		else if ((11 <= channel) && (channel <= 19)) { return NOTE_TYPE.NORMAL_NOTE; }
		// Double - 1P
		else if ((21 <= channel) && (channel <= 29)) { return NOTE_TYPE.DOUBLE_1P_NOTE; }
		// Double - 2P
		else if ((31 <= channel) && (channel <= 39)) { return NOTE_TYPE.DOUBLE_2P_NOTE; }
		// Error
		return NOTE_TYPE.NONE;
	}

	private void SortList()
	{
		// Sort Notes - Bar <<
		m_lNote.Sort(SortNotesIncreasing);

		// Arrival times are cached here, after sorting, for the linking step below and for
		// GetCurrentNoteTime_PreCalculated.
		for(int i=0; i<m_lNote.Count; ++i) { m_lNote[i].PreCalculateTime(); }

		m_lContinuedFlip_Updated.Clear();
		m_lContinuedFlip.Clear();
		m_lContinuedFlipMappingMeta.Clear();
		// Flips are visited in time order, so each one links only to an earlier note.
		for(int i=0; i<m_lNote.Count; ++i)
		{
			if (m_lNote[i].GetNoteType() == NOTE_TYPE.FLIP_NOTE) LinkContinuedFlipGroup(i);
		}
		m_iContinuedFlip_Next = 0;

		// Sort Flow
		if (m_lFlow.Count > 2)
		{
			m_lFlow.Sort(SortFlowNoteIncreasing);
		}
		else
		{
			// Random Data
			m_lFlow.Clear();
			m_lFlow.Add(new rsqNoteData_MusicFlow(5, 0f));
			for(int i=0; i<100; ++i)
			{
				m_lFlow.Add(new rsqNoteData_MusicFlow(Random.Range(0, 10), i * 3));
			}
			m_lFlow.Sort(SortFlowNoteIncreasing);
		}

		// Calculate Flow Delta
		m_lFlow[0].SetDelta(0);
		for(int i=1; i<m_lFlow.Count; ++i)
		{
			m_lFlow[i].SetDelta(m_lFlow[i].FLOW - m_lFlow[i-1].FLOW);
		}

		// Init (Start Point)
		m_lFlowColor.Add(new rsqNoteData_MusicColor(0, m_lFlow[0].EVENT_TIME));
		m_lFlowAxis.Add(new rsqNoteData_MusicAxis(new Vector3(1f, 0, 0), m_lFlow[0].EVENT_TIME));
		
		// Color / Axis interval of notes
		int prev_Delta = 0;
		int nCountTurn_Color = 0;
		int iTurn_Color = 0;

		int nCountTurn_Axis = 20;
		int iTurn_Axis = 0;
		int bothSide = 0;
		for(int i=1; i<m_lFlow.Count; ++i)
		{
			//--- Color ---

			// Color Count
			nCountTurn_Color += Mathf.Abs(m_lFlow[i].FLOW_DELTA) + 1;
			while(nCountTurn_Color >= 8)
			{
				nCountTurn_Color -= 8;
			}

			iTurn_Color++;
			if (iTurn_Color > 0)
			{
				iTurn_Color = 0;
				m_lFlowColor.Add(new rsqNoteData_MusicColor(nCountTurn_Color, m_lFlow[i].EVENT_TIME));
			}


			//--- Axis ---
			// Axis Count
			iTurn_Axis += Mathf.Abs(m_lFlow[i].FLOW_DELTA) + 1;
			while(iTurn_Axis > nCountTurn_Axis)
			{
				iTurn_Axis -= nCountTurn_Axis;
			}
			
			// An axis entry is added only on every second sign change of the delta; a zero delta
			// counts as no change.
			if (prev_Delta * (m_lFlow[i].FLOW_DELTA) < 0)
			{
				bothSide++;
				if (bothSide > 1)
				{
					bothSide = 0;
					// The turn is mapped onto a full circle scaled by 10. For example turn 5 of 20
					// gives radian pi/2, so x = 10, y ≈ 0 and z ≈ 0. The following check stops the
					// axis from ever being exactly zero.
					float radian = (float)((double)iTurn_Axis / (double)nCountTurn_Axis * System.Math.PI * 2d);
					float x = Mathf.Sin(radian) * 10f;
					float y = Mathf.Cos(radian) * 10f;
					float z = -Mathf.Sin(2f * radian) * 10f;
					if (x == 0 && y == 0 && z == 0) { x = 1; }
					m_lFlowAxis.Add(new rsqNoteData_MusicAxis(new Vector3(x, y,	z), m_lFlow[i].EVENT_TIME));
				}
			}

			// Flow Previous Data
			prev_Delta = m_lFlow[i].FLOW_DELTA;
		}
	}

	/// <summary>
	/// The clear target is the EXCELLENT score for each normal and flip note, plus that score for
	/// each 1/16 bar a long note spans (truncated). The total is then floored to hundreds. For
	/// example a long note from bar 2.0 to 2.5 counts 8 times, and a total of 12345 becomes 12300.
	/// </summary>
	private void CalculateScoreToClear()
	{
		m_scoreToClear = 0;
		int addedScore = rsqGameData.I.GetAddedScore(HIT_RESULT.EXCELLENT);

		for(int i=0; i<m_lNote.Count; ++i)
		{
			NOTE_TYPE noteType = m_lNote[i].GetNoteType();

			switch(noteType)
			{
			case NOTE_TYPE.NORMAL_NOTE : m_scoreToClear += addedScore; break;
			case NOTE_TYPE.FLIP_NOTE : m_scoreToClear += addedScore; break;
			case NOTE_TYPE.LONG_NOTE :
				// 16th for a bar
				float start = (float)m_lNote[i].GetTotalBar();
				float end = (float)m_lNote[i].GetTotalBar_End();
				m_scoreToClear += (int)((end - start) * 16f) * addedScore;
				break;
			}
		}

		m_scoreToClear = (m_scoreToClear / 100) * 100;	// Floor
	}


	// Link FLIP NOTE
	private void LinkContinuedFlipGroup(int index)
	{
		rsqNoteData curData = m_lNote[index];
		for(int i=index-1; i>=0; --i)
		{
			float diffTime = curData.GetArriveTime() - m_lNote[i].GetArriveTime();
			if (diffTime > (float)rsqTimeMgr.I.GetCurrentSecPerBar() / 4f * 2.2f && m_lNote[i].GetNoteType() != NOTE_TYPE.LONG_NOTE)
				return;

			if ((m_lNote[i].GetNoteType() == NOTE_TYPE.FLIP_NOTE) && (m_lNote[i].GetColorGroup() == curData.GetColorGroup()))
			{
				if ((diffTime < (float)rsqTimeMgr.I.GetCurrentSecPerBar() / 4f * 1.2f) &&
				    (IsLinkedKey(m_lNote[i].GetKey(), curData.GetKey(), m_lNote[i].GetFlipDirection())))
				{
					// Is it Link with Previous !
					// CASE1> Previous Link
					if (m_lContinuedFlipMappingMeta.ContainsKey(m_lNote[i]))
					{
						float startTime = curData.GetArriveTime();
						float endTime = startTime + (float)rsqTimeMgr.I.GetCurrentSecPerBar() / 4f;

						// Joining an existing group adds an entry from the previous key to this
						// key, lasting one quarter-bar, and maps this note to the same group so a
						// later flip can extend the chain.
						m_lContinuedFlipMappingMeta[m_lNote[i]].AddContinuedNote(startTime, endTime, m_lNote[i].GetKey(), curData.GetKey());

						m_lContinuedFlipMappingMeta.Add(curData, m_lContinuedFlipMappingMeta[m_lNote[i]]);
					}
					// CASE2> New Instance
					else
					{
						float preArriveTime = m_lNote[i].GetArriveTime();
						float preEndTime = preArriveTime + (float)rsqTimeMgr.I.GetCurrentSecPerBar() / 4f;

						// A new group starts fading in half a bar before the earlier note arrives.
						// Its first entry has from-key -1, since nothing comes before it.
						float tStart = preArriveTime - (float)rsqTimeMgr.I.GetCurrentSecPerBar() / 2f;		// - two score
						float curArriveTime = curData.GetArriveTime();
						float curEndTime = curArriveTime + (float)rsqTimeMgr.I.GetCurrentSecPerBar() / 4f;

						rsqNoteData_ContinuedNotes cNotes = new rsqNoteData_ContinuedNotes(tStart, curData.GetColorGroup());
						cNotes.AddContinuedNote(preArriveTime, preEndTime, -1, m_lNote[i].GetKey());
						cNotes.AddContinuedNote(curArriveTime, curEndTime, m_lNote[i].GetKey(), curData.GetKey());

						m_lContinuedFlip.Add(cNotes);
						m_lContinuedFlipMappingMeta.Add(m_lNote[i], cNotes);
						m_lContinuedFlipMappingMeta.Add(curData, cNotes);
					}

					return;
				}
			}
		}
	}

	/// <summary>
	/// Keys work as a grid of two rows, 0-3 and 4-7, with no wrap at row ends. The earlier note's
	/// direction 2 steps one key up, direction 4 one key down, direction 3 moves from key k to k+4,
	/// and direction 1 moves from k+4 to k.
	/// </summary>
	private bool IsLinkedKey(int prevKey, int curKey, int prevFlipDirection)
	{
		switch(curKey)
		{
		case 0:
			if ((prevKey == 1 && prevFlipDirection == 4) || (prevKey == 4 && prevFlipDirection == 1)) return true;
			break;
		case 1:
			if ((prevKey == 0 && prevFlipDirection == 2) || 
			    (prevKey == 2 && prevFlipDirection == 4) || (prevKey == 5 && prevFlipDirection == 1)) return true;
			break;
		case 2:
			if ((prevKey == 1 && prevFlipDirection == 2) ||
			     (prevKey == 3 && prevFlipDirection == 4) || (prevKey == 6 && prevFlipDirection == 1)) return true;
			break;
		case 3:
			if ((prevKey == 2 && prevFlipDirection == 2) || (prevKey == 7 && prevFlipDirection == 1)) return true;
			break;
		case 4:
			if ((prevKey == 5 && prevFlipDirection == 4) || (prevKey == 0 && prevFlipDirection == 3)) return true;
			break;
		case 5:
			if ((prevKey == 4 && prevFlipDirection == 2) ||
			    (prevKey == 6 && prevFlipDirection == 4) || (prevKey == 1 && prevFlipDirection == 3)) return true;
			break;
		case 6:
			if ((prevKey == 5 && prevFlipDirection == 2) ||
			    (prevKey == 7 && prevFlipDirection == 4) || (prevKey == 2 && prevFlipDirection == 3)) return true;
			break;
		case 7:
			if ((prevKey == 6 && prevFlipDirection == 2) || (prevKey == 3 && prevFlipDirection == 3)) return true;
			break;
		}
		return false;
	}




	/**
	 *  +------------+
	 *  + Operation  +
	 *  +------------+
	 */
	// Id File
	public bool IsLoad() { return m_bLoad; }

	// For pre-calculated note data
	public float GetBPM() { return m_bpm; }

	public List<rsqNoteData> GetNoteList() { return m_lNote; }
	public int GetNumNotes() { return m_lNote.Count; }
	public rsqNoteData GetNote(int i) { return m_lNote[i]; }
	public rsqNoteData GetCurrentNote() { return m_lNote[m_iNote]; }
	/// <summary>
	/// Converts the note's absolute bar position to seconds through the time manager on every call,
	/// unlike the cached arrival time below.
	/// </summary>
	public float GetNoteTime(int i) { return (float)rsqTimeMgr.I.GetNoteTime((float)m_lNote[i].GetTotalBar()); }
	public float GetNoteTime(rsqNoteData note) { return (float)rsqTimeMgr.I.GetNoteTime((float)note.GetTotalBar()); }
	public float GetCurrentNoteTime() { return (float)rsqTimeMgr.I.GetNoteTime((float)m_lNote[m_iNote].GetTotalBar()); }
	// For pure playing
	public float GetCurrentNoteTime_PreCalculated() { return m_lNote[m_iNote].GetArriveTime(); }
	public int GetCurrentBar() { return m_lNote[m_iNote].GetBar(); }
	
	public int GetScoreToClear() { return m_scoreToClear; }
	
	public List<rsqNoteData_Long> GetLongNoteList() { return m_lNote_Long; }
	public int GetNumLongNotes() { return m_lNote_Long.Count; }
	public rsqNoteData_Long GetLongNote(int i) { return m_lNote_Long[i]; }
	public rsqNoteData_Long GetCurrentLongNote() { return m_lNote_Long[m_iNote_Long]; }
	public float GetLongNoteTime_Head(int i) { return (float)rsqTimeMgr.I.GetNoteTime((float)m_lNote_Long[i].GetTotalBar_Head()); }
	public float GetCurrentLongNoteTime_Head() { return (float)rsqTimeMgr.I.GetNoteTime((float)m_lNote_Long[m_iNote_Long].GetTotalBar_Head()); }
	public float GetLongNoteTime_Tail(int i) { return (float)rsqTimeMgr.I.GetNoteTime((float)m_lNote_Long[i].GetTotalBar_Tail()); }
	public float GetCurrentLongNoteTime_Tail() { return (float)rsqTimeMgr.I.GetNoteTime((float)m_lNote_Long[m_iNote_Long].GetTotalBar_Tail()); }
	
	public float GetEndTime() { return m_endTime; }
	
	public float GetCountDownTime_3() { return m_tCountDown_3; }
	public float GetCountDownTime_2() { return m_tCountDown_2; }
	public float GetCountDownTime_1() { return m_tCountDown_1; }
	public float GetCountDownTime_0() { return m_tCountDown_0; }
	public float GetCountDownTimeOffset() { return m_tCountDown_Offset; }
	public bool IsCountDownEvent() { return m_bCountDown; }
	
	/// <summary>
	/// Returns the flow delta (not the raw flow) at tPlay, interpolated between the two events
	/// around it. The search starts at the cursor left by the previous call and moves one step per
	/// recursion, so it is cheap when tPlay changes a little each frame. A time exactly on an event
	/// steps back to the earlier pair, and a time before the first event returns the first delta.
	/// </summary>
	public float GetCurrentFlow__Data(float tPlay)
	{
		if (m_lFlow.Count < 2) { return 5f; }
		if ((m_iFlow_PrevChecked < m_lFlow.Count) && (m_iFlow_PrevChecked >= 0))
		{
			if (m_lFlow[m_iFlow_PrevChecked].EVENT_TIME < tPlay)
			{
				if (m_iFlow_PrevChecked+1 < m_lFlow.Count)
				{
					if (tPlay < m_lFlow[m_iFlow_PrevChecked+1].EVENT_TIME)
					{
						float data_Pre = m_lFlow[m_iFlow_PrevChecked].FLOW_DELTA;
						float data_Next = m_lFlow[m_iFlow_PrevChecked+1].FLOW_DELTA;
						float time_Cur = tPlay - m_lFlow[m_iFlow_PrevChecked].EVENT_TIME;
						float time_Pre2Next = m_lFlow[m_iFlow_PrevChecked+1].EVENT_TIME - m_lFlow[m_iFlow_PrevChecked].EVENT_TIME;
						return rsqFunc.Interpolation(data_Pre, data_Next, time_Cur, time_Pre2Next);
					}
					else
					{
						m_iFlow_PrevChecked++;
						return GetCurrentFlow__Data(tPlay);
					}
				}
				else
				{
					// It is last event.
					return m_lFlow[m_iFlow_PrevChecked].FLOW_DELTA;
				}
			}
			else
			{
				if (m_iFlow_PrevChecked == 0) { return m_lFlow[0].FLOW_DELTA; }
				m_iFlow_PrevChecked--;
				return GetCurrentFlow__Data(tPlay);
			}
		}
		return m_lFlow[m_lFlow.Count-1].FLOW_DELTA;
	}

	/// <summary>
	/// Moves the colour cursor to the last entry whose time is at or before tPlay; it changes no
	/// colour itself. Read the result through GetCurrentFlow__Color and GetNextFlow__Color.
	/// Stepping back stops at index 0 without checking it again, and any exception is swallowed,
	/// leaving the cursor where it was.
	/// </summary>
	public void CalculateFlowColor(float tPlay)
	{
		try
		{
		if (m_lFlowColor.Count < 2) {
			m_iFlowColor_PrevChecked = 0;
			return;
		}
		if (m_iFlowColor_PrevChecked < m_lFlowColor.Count)
		{
			if (m_lFlowColor[m_iFlowColor_PrevChecked].EVENT_TIME <= tPlay)
			{
				if (m_iFlowColor_PrevChecked+1 < m_lFlowColor.Count)
				{
					if (tPlay < m_lFlowColor[m_iFlowColor_PrevChecked+1].EVENT_TIME)
					{
						return;
					}
					else
					{
						m_iFlowColor_PrevChecked++;
						CalculateFlowColor(tPlay);
					}
				}
				else
				{
					// It is last event.
					return;
				}
			}
			else
			{
				m_iFlowColor_PrevChecked--;
				if (m_iFlowColor_PrevChecked > 0)
				{
					CalculateFlowColor(tPlay);
				}
				else
				{
					m_iFlowColor_PrevChecked = 0;
				}
			}
		}
		else
		{
			m_iFlowColor_PrevChecked = m_lFlowColor.Count - 1;
		}
		}
		catch (System.Exception)
		{
		}
	}
	public int GetCurrentFlow__Color() { return m_lFlowColor[m_iFlowColor_PrevChecked].COLOR_INDEX; }
	/// <summary>
	/// At the last entry this returns the current colour, so callers blending toward the next
	/// colour see no change.
	/// </summary>
	public int GetNextFlow__Color()
	{
		if (m_iFlowColor_PrevChecked + 1 < m_lFlowColor.Count)
		{
			return m_lFlowColor[m_iFlowColor_PrevChecked+1].COLOR_INDEX;
		}
		return  m_lFlowColor[m_iFlowColor_PrevChecked].COLOR_INDEX;
	}
	
	/// <summary>
	/// Works like GetCurrentFlow__Data, but interpolates the axis vectors. If the list is empty,
	/// the first line throws.
	/// </summary>
	public Vector3 GetCurrentFlow__Axis(float tPlay)
	{
		if (m_lFlowAxis.Count < 2) { return m_lFlowAxis[0].AXIS; }
		if ((m_iFlowAxis_PrevChecked < m_lFlowAxis.Count) && (m_iFlowAxis_PrevChecked >= 0))
		{
			if (m_lFlowAxis[m_iFlowAxis_PrevChecked].EVENT_TIME < tPlay)
			{
				if (m_iFlowAxis_PrevChecked+1 < m_lFlowAxis.Count)
				{
					if (tPlay < m_lFlowAxis[m_iFlowAxis_PrevChecked+1].EVENT_TIME)
					{
						Vector3 data_Pre = m_lFlowAxis[m_iFlowAxis_PrevChecked].AXIS;
						Vector3 data_Next = m_lFlowAxis[m_iFlowAxis_PrevChecked+1].AXIS;
						float time_Cur = tPlay - m_lFlowAxis[m_iFlowAxis_PrevChecked].EVENT_TIME;
						float time_Pre2Next = m_lFlowAxis[m_iFlowAxis_PrevChecked+1].EVENT_TIME - m_lFlowAxis[m_iFlowAxis_PrevChecked].EVENT_TIME;
						return rsqFunc.Interpolation(data_Pre, data_Next, time_Cur, time_Pre2Next);
					}
					else
					{
						m_iFlowAxis_PrevChecked++;
						return GetCurrentFlow__Axis(tPlay);
					}
				}
				else
				{
					// It is last event.
					return m_lFlowAxis[m_iFlowAxis_PrevChecked].AXIS;
				}
			}
			else
			{
				if (m_iFlowAxis_PrevChecked == 0) { return m_lFlowAxis[0].AXIS; }
				m_iFlowAxis_PrevChecked--;
				return GetCurrentFlow__Axis(tPlay);
			}
		}
		return m_lFlowAxis[m_lFlowAxis.Count-1].AXIS;
	}

	float m_tCurBar = 0f;
	float m_tNextBar = 1f;
	float m_barParam = 0f;
	int m_iBar_PrevChecked = 0;


	/// <summary>
	/// Sets m_barParam to the fraction of the current bar elapsed. For example bar start 4 s, next
	/// bar 6 s and tPlay 5 give 0.5. Only one bar is advanced per call, so a jump over several bars
	/// leaves the value above 1 until later calls catch up.
	/// </summary>
	public void CalculateBarParam(float tPlay)
	{
		if (tPlay < m_tCurBar)
		{
			m_barParam = 0f;
		}
		else
		if (tPlay < m_tNextBar)
		{
			m_barParam = (tPlay - m_tCurBar) / (m_tNextBar - m_tCurBar);
		}
		else
		{
			m_iBar_PrevChecked++;
			m_tCurBar = (float)rsqTimeMgr.I.GetNoteTime(m_iBar_PrevChecked);
			m_tNextBar = (float)rsqTimeMgr.I.GetNoteTime(m_iBar_PrevChecked + 1);
			m_barParam = (tPlay - m_tCurBar) / (m_tNextBar - m_tCurBar);
		}
	}
	
	/// <summary>
	/// Gives a pulse at bar boundaries: 1 at the bar start falling to 0 by 30% of the bar, 0
	/// through 90%, then rising back to 1 by the bar's end.
	/// </summary>
	public float GetCurrentBarNearParam()
	{
		if (m_barParam < 0f) { return 0f; }
		else if (m_barParam < 0.3f)
		{
			return rsqFunc.Interpolation_Acc(1f, 0f, m_barParam, 0.3f, 1f);
		}
		else if (m_barParam < 0.9f) { return 0f; }
		else if (m_barParam < 1f)
		{
			return rsqFunc.Interpolation_Acc(0f, 1f, m_barParam - 0.9f, 0.1f, 1f);
		}
		return 1f;
	}
	
	public float GetCurrentBarNearParam_PerBeat()
	{
		if (m_barParam < 0f) { return 0f; }
		// Scales the bar fraction to beats and wraps it into (0,1]. For example 0.5 of a 4-beat
		// bar gives 2.0, which wraps to 1.0, so exactly on a beat this returns 1.
		float barParam = m_barParam * (float)rsqTimeMgr.I.GetBeatPerBar();
		while(barParam > 1f) { barParam--; }
		
		if (barParam < 0.4f)
		{
			return rsqFunc.Interpolation_Acc(1f, 0f, barParam, 0.4f, -1f);
		}
		else if (barParam < 0.8f) { return 0f; }
		else if (barParam < 1f)
		{
			return rsqFunc.Interpolation_Acc(0f, 1f, barParam - 0.8f, 0.2f, 1f);
		}
		return 1f;
	}


	/// <summary>
	/// Each frame, moves continued-flip groups whose start time has passed into the active list,
	/// then drives key tints and connect-line values from them. Lines are reset before this and
	/// completed after, so only values set this frame remain. Groups past their last end are marked
	/// and removed at the end.
	/// </summary>
	public void CalculateContinuedFlip(float tPlay, rsqGameTotalSystem gameBase)
	{
		// Release deprecated events
		if (m_iContinuedFlip_Next < m_lContinuedFlip.Count)
		{
			// Release stops at the first group in list order whose start time has not passed.
			while (tPlay > m_lContinuedFlip[m_iContinuedFlip_Next].GetStartTime())
			{
				m_lContinuedFlip_Updated.Add(m_lContinuedFlip[m_iContinuedFlip_Next]);
				m_iContinuedFlip_Next++;
				if (m_iContinuedFlip_Next >= m_lContinuedFlip.Count) break;
			}
		}

		foreach(rsqSquareRenderLine renderLine in gameBase.SYS_MAP.u_pNoteRender_ConnectLine)
		{
			renderLine.InitLineValue();
		}
		foreach(rsqNoteData_ContinuedNotes cNote in m_lContinuedFlip_Updated)
		{
			if (tPlay > cNote.GetLastEnd())
			{
				cNote.SetEnd();
				continue;
			}

			// Before the first arrival every key and line in the group fades in together, with
			// alpha going from 0 at m_tStart to 1 at first arrival; each key and line is set only
			// once.
			if (tPlay < cNote.m_tFirstArrive)
			{
				bool[] isUpdated = new bool[8];
				bool[] isLineUpdated = new bool[10];
				for(int i=0; i<8; ++i) { isUpdated[i] = false;}
				for(int i=0; i<10; ++i) { isLineUpdated[i] = false;}

				float alpha = rsqFunc.Interpolation(0f, 1f, (tPlay - cNote.m_tStart), (cNote.m_tFirstArrive - cNote.m_tStart));
				
				if (alpha > 0f)
				{
					for(int i=0; i<cNote.m_lContinuedNote.Count; ++i)
					{
						if (!isUpdated[cNote.m_lContinuedNote[i].m_key])
						{
							gameBase.SYS_INPUT.SetTintColor(cNote.m_lContinuedNote[i].m_key, alpha, cNote.GetColorIndex());
							isUpdated[cNote.m_lContinuedNote[i].m_key] = true;
						}
						
						CUBE_CONNECT_LINE_TYPE lineType = cNote.m_lContinuedNote[i].GetLineType();
						if (lineType != CUBE_CONNECT_LINE_TYPE.NUM && !isLineUpdated[(int)lineType])
						{
							gameBase.SYS_MAP.u_pNoteRender_ConnectLine[(int)lineType].SetLineValue(alpha);
							isLineUpdated[(int)lineType] = true;
						}
					}
				}

				continue;
			}

			// After the first arrival each key and line takes the highest value among its entries:
			// 1 before that entry arrives, falling from 1 to 0 up to its end, and -1 after. Only
			// values above 0.1 are applied.
			float[] cubeValue = new float[8];
			float[] lineValue = new float[10];
			float curValue;
			for(int i=0; i<8; ++i) { cubeValue[i] = -1f;}
			for(int i=0; i<10; ++i) { lineValue[i] = -1f;}

			// Set Cube Value
			for(int i=0; i<cNote.m_lContinuedNote.Count; ++i)
			{
				int key = cNote.m_lContinuedNote[i].m_key;
				CUBE_CONNECT_LINE_TYPE lineType = cNote.m_lContinuedNote[i].GetLineType();

				if (tPlay < cNote.m_lContinuedNote[i].m_tArrive)
				{
					curValue = 1f;
					if (cubeValue[key] < curValue) cubeValue[key] = curValue;
					if (lineType != CUBE_CONNECT_LINE_TYPE.NUM && lineValue[(int)lineType] < curValue) lineValue[(int)lineType] = curValue;
				}
				else
				if (tPlay < cNote.m_lContinuedNote[i].m_tEnd)
				{
					curValue = rsqFunc.Interpolation(1f, 0f, (tPlay - cNote.m_lContinuedNote[i].m_tArrive), (cNote.m_lContinuedNote[i].m_tEnd - cNote.m_lContinuedNote[i].m_tArrive));
					if (cubeValue[key] < curValue) cubeValue[key] = curValue;
					if (lineType != CUBE_CONNECT_LINE_TYPE.NUM && lineValue[(int)lineType] < curValue) lineValue[(int)lineType] = curValue;
				}
				else
				{
					curValue = -1;
					if (cubeValue[key] < curValue) cubeValue[key] = curValue;
					if (lineType != CUBE_CONNECT_LINE_TYPE.NUM && lineValue[(int)lineType] < curValue) lineValue[(int)lineType] = curValue;
				}
			}

			// Setting Value
			for(int i=0; i<8; ++i)
			{
				if (cubeValue[i] > 0.1f) 
				{
					gameBase.SYS_INPUT.SetTintColor(i, cubeValue[i], cNote.GetColorIndex());
				}
				
			}
			for(int i=0; i<10; ++i)
			{
				if (lineValue[i] > 0.1f) 
				{
					gameBase.SYS_MAP.u_pNoteRender_ConnectLine[i].SetLineValue(lineValue[i]);
				}
			}
		}

		// update deprecated note
		m_lContinuedFlip_Updated.RemoveAll(delegate(rsqNoteData_ContinuedNotes cNotes)
		                              	   { return cNotes.IsEnd(); } );

		foreach(rsqSquareRenderLine renderLine in gameBase.SYS_MAP.u_pNoteRender_ConnectLine)
		{
			renderLine.CompleteLineValue();
		}
	}


	/**
	 *  +--------+
	 *  + Member +
	 *  +--------+
	 */
	// Note File
	private List<rsqNoteData> m_lNote;
	private List<rsqNoteData_Long> m_lNote_Long;
	private bool m_bLoad;	// load result

	// Playing Note
	private int m_iNote;		// current note index
	private int m_iNote_Long;
	private bool m_bNoteEnd;
	private bool m_bNoteEnd_Long;
	
	// For send note event at the right time
	private float m_bpm;			// per 1 Bar
	/// <summary>
	/// Set in Parse, but not read in the code shown here.
	/// </summary>
	private double m_barPerSecond;	// per 1 second, which means second per note-bar
	private float m_startTime;	// offset of Music SYnc

	private float m_endTime = 100f;

	private float m_tCountDown_3;
	private float m_tCountDown_2;
	private float m_tCountDown_1;
	private float m_tCountDown_0;
	private float m_tCountDown_Offset;
	private bool m_bCountDown;
	
	// Music Flow
	private List<rsqNoteData_MusicFlow> m_lFlow;
	/// <summary>
	/// Cursor reused between frames by GetCurrentFlow__Data; Parse and InitNoteIndex reset it to 0.
	/// </summary>
	private int m_iFlow_PrevChecked;

	// Music Flow Color
	private List<rsqNoteData_MusicColor> m_lFlowColor;
	private int m_iFlowColor_PrevChecked;

	// Music Flow Axis
	private List<rsqNoteData_MusicAxis> m_lFlowAxis;
	private int m_iFlowAxis_PrevChecked;

	// Continued Flip
	private List<rsqNoteData_ContinuedNotes> m_lContinuedFlip;
	/// <summary>
	/// Maps every linked flip note to its group, so a later flip can join the group of the note it
	/// follows.
	/// </summary>
	private Dictionary<rsqNoteData, rsqNoteData_ContinuedNotes> m_lContinuedFlipMappingMeta;
	/// <summary>
	/// Groups whose start time has passed and that have not yet ended; CalculateContinuedFlip
	/// updates this list each frame.
	/// </summary>
	private List<rsqNoteData_ContinuedNotes> m_lContinuedFlip_Updated;
	/// <summary>
	/// Index of the next group in m_lContinuedFlip not yet moved to the active list.
	/// </summary>
	private int m_iContinuedFlip_Next;

	// Score Calculation
	private int m_scoreToClear;
}
