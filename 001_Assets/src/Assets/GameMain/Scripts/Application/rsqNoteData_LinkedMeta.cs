/*
 * Plain record bundling a note's type, flip direction, hit result and time; the fields are public
 * and mutable.
 */
using UnityEngine;

public class rsqNoteData_LinkedMeta {

	public NOTE_TYPE m_noteType;
	public int m_flipDirection;
	public HIT_RESULT m_hitResult;
	public float m_tNoteTime;

	public rsqNoteData_LinkedMeta(NOTE_TYPE noteType, int flipDirection, HIT_RESULT hitResult, float noteTime) {
		m_noteType = noteType;
		m_flipDirection = flipDirection;
		m_hitResult = hitResult;
		m_tNoteTime = noteTime;
	}
}
