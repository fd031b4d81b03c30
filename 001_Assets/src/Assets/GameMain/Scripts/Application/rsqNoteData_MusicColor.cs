/*
 * Stores a colour event time and an index wrapped into 0 to 7, so -3 becomes 5 and 10 becomes 2.
 */
using UnityEngine;

public class rsqNoteData_MusicColor {


	private int m_iColor;

	private float m_tEvent;

	
	public rsqNoteData_MusicColor(int iColor, float noteTime) {

		for(;iColor <0 ; iColor += 8) {
		}

		iColor %= 8;

		m_iColor = iColor;

		m_tEvent = noteTime;
	}



	public int COLOR_INDEX { get { return m_iColor; } }
	public float EVENT_TIME { get { return m_tEvent; } }
}
