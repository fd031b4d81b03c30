/*
 * Holds a tutorial message type and its time. The integer from the chart is cast straight to
 * TUTORIAL_GAME_MSG, and only the welcome message is flagged as a bottom message.
 */
using UnityEngine;

public class rsqNoteData_TutorialMsg {

	private TUTORIAL_GAME_MSG m_msgType;

	private float m_tEvent;

	private bool m_bBottom;

	public float EVENT_TIME { get { return m_tEvent; } }
	public TUTORIAL_GAME_MSG MSG { get { return m_msgType; } }


	public rsqNoteData_TutorialMsg(float noteTime, int msgData) {

		m_tEvent = noteTime;
		m_msgType = (TUTORIAL_GAME_MSG)msgData;

		switch (m_msgType) {
		case TUTORIAL_GAME_MSG.MSG_1__WELCOME_TO_RSQ:
			m_bBottom = true;
			break;
		default:
			m_bBottom = false;
			break;
		}
	}

	public bool IsBottomMsg() {
		return m_bBottom;
	}
}
