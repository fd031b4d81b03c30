/*
 * Collects the sub notes of one long note; after sorting, the first one is the head. Sort must run
 * once all sub notes are added. It orders them by total bar and caches the head and tail bars,
 * which the arrive-time getters convert through the shared rsqTimeMgr.I.
 */
using UnityEngine;
using System.Collections.Generic;

public class rsqNoteData_Long {
	
	//긴 노트의 서브 노트. 맨처음 서브 노트는 긴 노트의 head에 해당한다.
	private List<rsqNoteData> m_lSubNote;

	private int m_id = -1;
	private int m_eventVar;
	private double m_headTotalBar;
	private double m_tailTotalBar;

	private int m_currentKey;
	private bool m_bLoad_Head;

	private rsqNoteData m_currentSubNote_A;
	private rsqNoteData m_currentSubNote_B;


	public rsqNoteData_Long() {
		m_lSubNote = new System.Collections.Generic.List<rsqNoteData>() ;
		m_bLoad_Head = false;

		m_currentSubNote_A = null ;
		m_currentSubNote_B = null ;
	}
	
	public void AddSubNote(rsqNoteData note) {
		m_lSubNote.Add(note) ;

		if(m_bLoad_Head == false) {
			m_bLoad_Head = true;
		}
	}

	//삽입이 끝냈을 때 수행해주어야 하는 함수 (LongNote라 봐도 된다.)
	public void Sort() {

		if(m_lSubNote.Count > 0) {
			m_lSubNote.Sort(SortByBar) ;
			
			// These values are cached, so sub notes added after Sort do not change the head or
			// tail bars until Sort runs again.
			m_headTotalBar = m_lSubNote[0].GetTotalBar() ;
			m_tailTotalBar = m_lSubNote[m_lSubNote.Count - 1].GetTotalBar() ;
		}
		else {
			m_headTotalBar = 0;
			m_tailTotalBar = 0;
		}


	}



	public int GetHeadID() {
		return m_id ;
	}

	public int GetHeadEventVar() {
		return m_eventVar;
	}
	public System.Comparison<rsqNoteData> SortByBar = delegate(rsqNoteData a, rsqNoteData b) {
		if(a.GetTotalBar() < b.GetTotalBar())
			return -1;
		else
			return 1;
	};
	
	public double GetTotalBar_Head() {
		return m_headTotalBar ;
	}
	
	public double GetTotalBar_Tail() {
		return m_tailTotalBar ;
	}
	

	/// <summary>
	/// Relies on sorted order: A becomes the last sub note whose time is at or before tPlay, and B
	/// the first one after it. Before the head A is null, after the tail B is null, and both are
	/// null for an empty list.
	/// </summary>
	public void CheckCurrentSubNote(float tPlay) {
		m_currentSubNote_A = null ;
		m_currentSubNote_B = null ;

		float temp;
		

		for(int i=0; i<m_lSubNote.Count; i++) {
			temp = (float) rsqTimeMgr.I.GetNoteTime((float) m_lSubNote[i].GetTotalBar());
		

			if(temp <= tPlay) {
				m_currentSubNote_A = m_lSubNote[i];
			}
			else {
				m_currentSubNote_B = m_lSubNote[i];
				break;
			}
		}
	}


	public rsqNoteData GetSubNote_A() {
		return m_currentSubNote_A;
	}

	public rsqNoteData GetSubNote_B() {
		return m_currentSubNote_B;
	}

	/// <summary>
	/// Throws ArgumentOutOfRangeException when no sub note has been added.
	/// </summary>
	public rsqNoteData GetSubNote_Head() {
		return m_lSubNote[0] ;
	}
	
	public rsqNoteData GetSubNote_Tail() {
		return m_lSubNote[m_lSubNote.Count-1] ;
	}

	public rsqNoteData GetSubNote(int index) {
		return m_lSubNote[index];
	}

	public int GetNumSubNote () {
		return m_lSubNote.Count;
	}


	//play time으로 바꾸어준다.
	public float GetHeadArriveTime() {
		return (float) rsqTimeMgr.I.GetNoteTime((float) GetTotalBar_Head()) ;
	}
	
	public float GetTailArriveTime() {
		return (float) rsqTimeMgr.I.GetNoteTime((float) GetTotalBar_Tail()) ;
	}
}
