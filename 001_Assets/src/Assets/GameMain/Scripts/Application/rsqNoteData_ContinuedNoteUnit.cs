/*
 * Records one link of a continued-note chain: the key it moves to, the key it came from, and its
 * arrive and end times. It maps the key pair to a connecting line type.
 */
using UnityEngine;

public class rsqNoteData_ContinuedNoteUnit {

	/// <summary>
	/// Times are stored as given; nothing checks that the end comes after the arrive time.
	/// </summary>
	public float m_tArrive;
	public float m_tEnd;
	public int m_prevKey;
	public int m_key;

	public rsqNoteData_ContinuedNoteUnit(float _tArrive, float _tEnd, int _prevKey, int _key) {
		m_tArrive = _tArrive;
		m_tEnd = _tEnd;
		m_key = _key;
		m_prevKey = _prevKey;
	}

	/// <summary>
	/// Pair order does not matter, so prevKey 5 with key 1 and prevKey 1 with key 5 both give
	/// LINE_15. Only ten pairs are mapped; equal keys, other pairs and keys outside 0 to 7 fall
	/// through.
	/// </summary>
	public CUBE_CONNECT_LINE_TYPE GetLineType() {
		switch(m_key) {
		case 0:
			switch(m_prevKey) {
			case 1:
				return CUBE_CONNECT_LINE_TYPE.LINE_01;
			case 4:
				return CUBE_CONNECT_LINE_TYPE.LINE_04;
			default:
				break ;
			}
			break ;
		case 1:
			switch(m_prevKey) {
			case 0:
				return CUBE_CONNECT_LINE_TYPE.LINE_01;
			case 2:
				return CUBE_CONNECT_LINE_TYPE.LINE_12;
			case 5:
				return CUBE_CONNECT_LINE_TYPE.LINE_15;
			default:
				break ;
			}
			break ;
		case 2:
			switch(m_prevKey) {
			case 1:
				return CUBE_CONNECT_LINE_TYPE.LINE_12;
			case 3:
				return CUBE_CONNECT_LINE_TYPE.LINE_23;
			case 6:
				return CUBE_CONNECT_LINE_TYPE.LINE_26;
			default:
				break ;
			}
			break ;
		case 3:
			switch(m_prevKey) {
			case 2:
				return CUBE_CONNECT_LINE_TYPE.LINE_23;
			case 7:
				return CUBE_CONNECT_LINE_TYPE.LINE_37;
			default:
				break ;
			}
			break ;
		case 4:
			switch(m_prevKey) {
			case 0:
				return CUBE_CONNECT_LINE_TYPE.LINE_04;
			case 5:
				return CUBE_CONNECT_LINE_TYPE.LINE_45;
			default:
				break ;
			}
			break ;
		case 5:
			switch(m_prevKey) {
			case 1:
				return CUBE_CONNECT_LINE_TYPE.LINE_15;
			case 4:
				return CUBE_CONNECT_LINE_TYPE.LINE_45;
			case 6:
				return CUBE_CONNECT_LINE_TYPE.LINE_56;
			default:
				break ;
			}
			break ;
		case 6:
			switch(m_prevKey) {
			case 2:
				return CUBE_CONNECT_LINE_TYPE.LINE_26;
			case 5:
				return CUBE_CONNECT_LINE_TYPE.LINE_56;
			case 7:
				return CUBE_CONNECT_LINE_TYPE.LINE_67;
			default:
				break ;
			}
			break ;

		case 7:
			switch(m_prevKey) {
			case 3:
				return CUBE_CONNECT_LINE_TYPE.LINE_37;
			case 6:
				return CUBE_CONNECT_LINE_TYPE.LINE_67;
			default:
				break ;
			}
			break ;
		}
		
		// The result when no line matches.
		return CUBE_CONNECT_LINE_TYPE.NUM;
	}
}
