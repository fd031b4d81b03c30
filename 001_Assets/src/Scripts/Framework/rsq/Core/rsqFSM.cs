/*
 * Runs a small state machine where each integer state id maps to a callback, and a subclass
 * overrides the state methods and UpdateBeyondState. Update runs the current callback, then
 * applies any change requested through ChangeObjState, so a switch takes effect after the current
 * callback returns. States 200 and 300 are registered at construction, and the machine starts in
 * state 200.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void STATE_FUNC();

public class rsqFSM
{
	// Members ========================================================================================================
	private int							m_curState;
	private int							m_nextState;
	private int							m_prevState;
	private bool						m_bChangeState;
	/// <summary>
	/// True during the first Update after a state is entered; cleared at the end of an Update that
	/// requests no change.
	/// </summary>
	protected bool						m_bFirstFrame;					// Changed State First Frame
	
	private Dictionary<int, STATE_FUNC>	m_lStates;
	private STATE_FUNC					m_pCurState;
	
	// Functions ===================================================================================================
	public rsqFSM()
	{
		m_bChangeState = false;
		m_curState = 200;
		m_nextState = 0;
		m_prevState = 0;
		m_bFirstFrame = true;

		m_lStates = new Dictionary<int, STATE_FUNC>();
		// The delegates bind to the virtual methods, so a subclass override runs. Adding another
		// state with id 200 or 300 makes Dictionary.Add throw.
		AddState(200, st_end);
		AddState(300, st_cancel);
		
		m_pCurState = st_end;
	}

	public void Update()
	{
		m_pCurState();
		
		if(m_bChangeState) {
			m_prevState = m_curState;
			m_curState = m_nextState;
			m_bChangeState = false;
			// An id that was never registered with AddState throws KeyNotFoundException here.
			m_pCurState = m_lStates[m_curState];
		} else if (m_bFirstFrame) {
			m_bFirstFrame = false;
		}
		
		UpdateBeyondState();
	}

	public void AddState(int state, STATE_FUNC stateFunc)
	{
		m_lStates.Add(state, stateFunc);
	}

	public void ChangeObjState(int _nextState)
	{
		m_nextState = _nextState;
		
		m_bChangeState = true;
		// If ChangeObjState is called again before the next Update, the last id passed wins.
		m_bFirstFrame = true;
	}

	public int GetObjState()
	{
		return m_curState;
	}

	public void SetStartState(int _startState)
	{
		m_curState = _startState;
		
		m_bChangeState = false;
		m_bFirstFrame = true;
		
		// Switches at once, with no Update in between, and leaves m_prevState unchanged.
		m_pCurState = m_lStates[m_curState];
	}
	
	// Overridable ===================================================================================================
	protected virtual void UpdateBeyondState() { }
	
	// State Funcs ===================================================================================================
	protected virtual void st_end() {}
	
	protected virtual void st_cancel() {}
}
