/*
 * Keeps one channel line from the BMS reader as a bar number, a channel number and the raw data
 * string, without decoding the data.
 */
using UnityEngine;

//BMS에서 논파싱된 형태의 노트
public class rsqNoteData_NonParsed {

	private int m_iBar;
	private int m_channel;
	private string m_data;

	public rsqNoteData_NonParsed(int _iBar, int _channel, string _data) {
		m_iBar = _iBar;
		m_channel = _channel;
		m_data = _data;
	}

	public int GetBarID() {
		return m_iBar;
	}

	public int GetChannel() {
		return m_channel;
	}

	public string GetData() {
		return m_data;
	}
}
