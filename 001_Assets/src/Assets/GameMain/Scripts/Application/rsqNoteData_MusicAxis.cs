/*
 * Pairs an axis vector with the time of its event; both are read-only after construction.
 */
using UnityEngine;

public class rsqNoteData_MusicAxis {

	private Vector3 m_axis;

	private float m_tEvent;


	
	public rsqNoteData_MusicAxis(Vector3 axis, float noteTime) {
				
		m_axis = axis;

		m_tEvent = noteTime;
	}



	public Vector3 AXIS { get { return m_axis; } }
	public float EVENT_TIME { get { return m_tEvent; } }
}
