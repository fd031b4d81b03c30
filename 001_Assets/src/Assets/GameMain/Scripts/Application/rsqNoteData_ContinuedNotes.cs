/*
 * Groups continued-note units that share a start time and colour index. It tracks the earliest
 * arrive and the latest end over all added units and turns a play time into a weight per key or
 * per key pair. Callers add units with AddContinuedNote, test the time window with IsInTime, and
 * can flag the group with SetEnd and read the flag back with IsEnd.
 */
using UnityEngine;
using System.Collections.Generic;

public class rsqNoteData_ContinuedNotes {

	public float m_tStart;
	public float m_tFirstArrive;
	public float m_tLastEnd;
	public int m_iColor;

	public List<rsqNoteData_ContinuedNoteUnit> m_lContinuedNote = new List<rsqNoteData_ContinuedNoteUnit>();
	private bool m_bEnd;


	public void AddContinuedNote(float _tArrive, float _tEnd, int _prevKey, int _key) {
		m_lContinuedNote.Add(new rsqNoteData_ContinuedNoteUnit(_tArrive, _tEnd, _prevKey, _key));
		
		if(_tEnd > m_tLastEnd) {
			m_tLastEnd = _tEnd;
		}
		
		// A negative m_tFirstArrive means no unit has been added yet; the constructor sets it to
		// -1.
		if(m_tFirstArrive < 0) {
			m_tFirstArrive = _tArrive;
		}
		else {
			if(_tArrive < m_tFirstArrive) {
				m_tFirstArrive = _tArrive;
			}
		}
	}

	public rsqNoteData_ContinuedNotes(float _tStart, int _iColor) {
		m_tStart = _tStart;
		m_tFirstArrive = -1;
		// The last end starts at the start time, and both bounds in IsInTime are strict, so
		// IsInTime is false until a unit that ends later is added.
		m_tLastEnd = m_tStart;
		m_iColor = _iColor;
	}



	public float GetStartTime() { return m_tStart; }
	public float GetLastEnd() { return m_tLastEnd; }
	public int GetColorIndex() { return m_iColor; }


	public bool IsInTime(float tPlay) { 
		return  tPlay > m_tStart && tPlay < m_tLastEnd;
	}


	/// <summary>
	/// Takes the largest weight over units with this key. Before the group's first arrive it ramps
	/// from 0 toward 1 over the span from start to first arrive. It then holds 1 until this unit
	/// arrives, ramps from 1 toward 0 until the unit ends, and gives -1 after that. With no
	/// matching unit the result stays -1.
	/// </summary>
	public float GetInterpolatedEvent(float tPlay, int key) {

		float result = -1;
		float temp = -1;

		for(int i=0; i<m_lContinuedNote.Count; i++) {
			if(m_lContinuedNote[i].m_key == key) {
				if(tPlay < m_tFirstArrive) {
					temp = rsqFunc.Interpolation_Acc(0, 1, tPlay-m_tStart, m_tFirstArrive-m_tStart, -1);
					if(result < temp) {
						result = temp;
					}
				}
				else if(tPlay < m_lContinuedNote[i].m_tArrive) {
					temp = 1;
					if(result < temp) {
						result = temp;
					}
				}
				else if(tPlay < m_lContinuedNote[i].m_tEnd) {
					temp = rsqFunc.Interpolation_Acc(1, 0, tPlay - m_lContinuedNote[i].m_tArrive, m_lContinuedNote[i].m_tEnd - m_lContinuedNote[i].m_tArrive, 1);
					if(result < temp) {
						result = temp;
					}
				}
				else{
					temp = -1;
					if(result < temp) {
						result = temp;
					}
				}
			}

		}

		return result;
	}


	public float GetInterpolatedEvent_Connect(float tPlay, int prevKey, int key) {
		float result = -1;
		float temp = -1;
		
		for(int i=0; i<m_lContinuedNote.Count; i++) {
			// Matches the pair in either order, so (2,6) and (6,2) select the same units.
			if( (m_lContinuedNote[i].m_key == key && m_lContinuedNote[i].m_prevKey == prevKey) || (m_lContinuedNote[i].m_prevKey == key && m_lContinuedNote[i].m_key == prevKey)) {
				if(tPlay < m_tFirstArrive) {
					temp = rsqFunc.Interpolation_Acc(0, 1, tPlay-m_tStart, m_tFirstArrive-m_tStart, 1);
					if(result < temp) {
						result = temp;
					}
				}
				else if(tPlay < m_lContinuedNote[i].m_tArrive) {
					temp = 1;
					if(result < temp) {
						result = temp;
					}
				}
				else if(tPlay < m_lContinuedNote[i].m_tEnd) {
					temp = rsqFunc.Interpolation_Acc(1, 0, tPlay - m_lContinuedNote[i].m_tArrive, m_lContinuedNote[i].m_tEnd - m_lContinuedNote[i].m_tArrive, -1);
					if(result < temp) {
						result = temp;
					}
				}
				else{
					temp = -1;
					if(result < temp) {
						result = temp;
					}
				}
			}
			
		}
		
		return result;
	}

	public void SetEnd() {
		m_bEnd = true;
	}


	public bool IsEnd() {
		return m_bEnd;
	}
}
