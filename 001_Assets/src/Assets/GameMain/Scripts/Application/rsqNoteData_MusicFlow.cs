/*
 * Holds a flow value and an event time fixed at construction; the delta stays zero until SetDelta
 * supplies it.
 */
using UnityEngine;

public class rsqNoteData_MusicFlow {

	private int m_flow ;
	private int m_flowDelta ;
	private float m_tEvent;

	
	public rsqNoteData_MusicFlow(int _flowData, float noteTime) {
		
		m_flow = _flowData;
		m_tEvent = noteTime;
	}
	
	public void SetDelta(int _flowDelta) {
		m_flowDelta = _flowDelta;
	}

	public int FLOW { get { return m_flow; } }
	public int FLOW_DELTA { get { return m_flowDelta; } }
	public float EVENT_TIME { get { return m_tEvent; } }
}
