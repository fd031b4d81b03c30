/*
 * Holds one chart note or event as a bar position, a whole bar plus a sub-bar fraction, with an
 * optional end position for long notes and some type-specific values. Separate constructors fill
 * different field sets for general events, timeline markers, legacy notes and copies.
 * PreCalculateTime turns both bar positions into arrive times through the shared rsqTimeMgr.I, so
 * its result depends on that manager's state at call time.
 */
using UnityEngine;

//================== rsqNoteData

public class rsqNoteData {

	private NOTE_TYPE m_type;
	
	private int m_key;
	
	private int m_iBar;
	private int m_iSubBar;
	private int m_nSubBar;
	
	private int m_iBar_End;
	private int m_iSubBar_End;
	private int m_nSubBar_End;

	private float m_tArrive;
	private float m_tArriveEnd;

	private int m_subData = -1;
	private int m_flipDirection = -1;
		
	//note의 속성이 Event일 때 사용하는 것. 0~7까지 virtualMapIndex를 넣을 수도 있고, 배경/스킬 인덱스를 넣을수도 있고..
	private int m_value;
	private NOTE_EVENT_TYPE m_noteEventType;
	/// <summary>
	/// Raw event-type number from the legacy constructor, kept even when it matches no
	/// NOTE_EVENT_TYPE case.
	/// </summary>
	private int m_iColorGroup;
	private int m_iKeyTone;

	//general event
	public rsqNoteData(int _iBar, int _iSubBar, int _nSubBar, int _value) {
		m_type = NOTE_TYPE.EVENT;
		
		m_iBar = _iBar;
		m_iSubBar = _iSubBar;
		m_nSubBar = _nSubBar;

		m_value = _value;

		m_key = 0;
		m_iKeyTone = 0;
		m_subData = -1;
		m_flipDirection = -1;

		m_noteEventType = NOTE_EVENT_TYPE.NONE;
		m_iColorGroup = 0;
	}

	//timeline event
	public rsqNoteData(int _iBar) {
		// A timeline marker sits at the start of its bar: sub index 0 of 1 gives a total bar equal
		// to the bar.
		m_type = NOTE_TYPE.TIMELINE;
		
		m_iBar = _iBar;
		m_iSubBar = 0;
		m_nSubBar = 1;
		
		m_value = 0;

		m_key = 0;
		m_iKeyTone = 0;
		m_subData = -1;
		m_flipDirection = -1;

		m_noteEventType = NOTE_EVENT_TYPE.NONE;
		m_iColorGroup = 0;
	}

	//legacy event
	public rsqNoteData(NOTE_TYPE _type, int _key, int _iBar, int _iSubBar, int _nSubBar, int _iKeyTone, int _noteEventType, int _subData) {
		m_type = _type;

		m_key = _key;

		m_iBar = _iBar;
		m_iSubBar = _iSubBar; 
		m_nSubBar = _nSubBar;

		m_iKeyTone = _iKeyTone;
		m_subData = _subData;

		// The legacy path also stores the key tone as the event value.
		m_value = m_iKeyTone;
		m_flipDirection = -1;
		m_iColorGroup = _noteEventType;

		// Values 0 to 4 map to event types; any other number leaves m_noteEventType at the enum's
		// default.
		switch(_noteEventType) {
		case 0:
			m_noteEventType = NOTE_EVENT_TYPE.NONE;
			break ;
		case 1:
			m_noteEventType = NOTE_EVENT_TYPE.EFFECT_PARTICLE;
			break ;
		case 2:
			m_noteEventType = NOTE_EVENT_TYPE.EFFECT_BG;
			break ;
		case 3:
			m_noteEventType = NOTE_EVENT_TYPE.HP_CHARGE;
			break ;
		case 4:
			m_noteEventType = NOTE_EVENT_TYPE.CLIMAX;
			break ;
		}


		if(m_type == NOTE_TYPE.NORMAL_NOTE){

		}
		else if(m_type == NOTE_TYPE.FLIP_NOTE) {
			// Flip notes take their direction from the sub data; other types keep -1.
			m_flipDirection = m_subData;
		}
	}

	//deep copy
	public rsqNoteData(rsqNoteData note) {
		m_type = note.GetNoteType();

		m_key = note.GetKey();

		m_iBar = note.GetBar();
		m_iSubBar = note.GetSubBarIndex();
		m_nSubBar = note.GetNumSubBar();

		m_iKeyTone = note.GetKeyTone();
		m_subData = note.GetSubData();
		m_value = note.GetEventValue();
		m_flipDirection = note.GetFlipDirection();
		SetLongNoteEnd(note.GetBar_End(), note.GetSubBarIndex_End(), note.GetNumSubBar_End());

		m_iColorGroup = note.GetColorGroup();
		m_noteEventType = note.GetNoteEventType();

	}

	/// <summary>
	/// Leaves every field at its default, including both sub counts at zero.
	/// </summary>
	public rsqNoteData() { 

	}

	/// <summary>
	/// End fields are set only here and by the copy constructor; the other constructors leave them
	/// at zero.
	/// </summary>
	public void SetLongNoteEnd(int _iBar, int _iSubBar, int _nSubBar) {
		m_iBar_End = _iBar;
		m_iSubBar_End = _iSubBar; 
		m_nSubBar_End = _nSubBar;
	}


	public void PreCalculateTime() {
		m_tArrive = (float)rsqTimeMgr.I.GetNoteTime((float)GetTotalBar());
		m_tArriveEnd = (float)rsqTimeMgr.I.GetNoteTime((float)GetTotalBar_End());
	}




	//get functions
	public NOTE_TYPE GetNoteType() { return m_type; }

	public int GetKey() { return m_key; }
	public int GetBar() { return m_iBar; }
	public int GetSubBarIndex() { return m_iSubBar; }
	public int GetNumSubBar() { return m_nSubBar; }
	/// <summary>
	/// Fraction within the bar: sub index 1 of 4 gives 0.25, so bar 3 has a total bar of 3.25. A
	/// sub count of zero makes the double division give infinity or NaN.
	/// </summary>
	public double GetSubBar() { return (double) m_iSubBar/(double) m_nSubBar; }
	public double GetTotalBar() { return m_iBar + GetSubBar(); }
	
	public int GetBar_End() { return m_iBar_End; }
	public int GetSubBarIndex_End() { return m_iSubBar_End; }
	public int GetNumSubBar_End() { return m_nSubBar_End; }
	public double GetSubBar_End() { return (double) m_iSubBar_End/(double) m_nSubBar_End; }
	public double GetTotalBar_End() { return m_iBar_End + GetSubBar_End(); }

	public  int GetEventValue() { return m_value; }
	public int GetSubData() { return m_subData; }
	public int GetKeyTone() { return m_iKeyTone; }
	public int GetFlipDirection() { return m_flipDirection; }
	public NOTE_EVENT_TYPE GetNoteEventType() { return m_noteEventType; }
	public int GetColorGroup() { return m_iColorGroup; }

	public void SetEventVar(int eventVar) {  m_iKeyTone = eventVar; }
	public void SetFlipDirection(int direction) {  m_subData = direction; }

	public float GetArriveTime() { return m_tArrive; }
	public float GetArriveEndTime() { return m_tArriveEnd; }

}
