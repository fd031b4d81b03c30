/*
 * Queues notices split into display lines of at most eight pieces inside a single shared instance,
 * and keeps a separate list of event banners. AddNotice builds an rsqNoticeUnit, appends it under
 * a lock and asks rsqApplication.I.TUX, when present, to check for notices to show.
 * GetOldestNotice drops every notice older than 30 seconds, then removes and returns the one added
 * first. The event banner methods turn their list into one title and one body string, with
 * separate wording for zero, one and several events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
 
public class rsqNoticeUnit
{
    public string m_sender = string.Empty;
    public int m_level;
    public int m_nMsg;
    public string[] m_pMsg = new string[8];
    public DateTime m_createdTime; // 메시지가 생성된 시간

    /// <summary>
    /// Splits msg into up to eight prefixes of length msgLength using
    /// rsqFunc.GetSubStringLengthBasedKorean, and counts them in m_nMsg. If the helper returns 35
    /// characters of a 50-character message, the remaining 15 characters become the second piece
    /// and the loop ends with m_nMsg = 2. Text left over after the eighth piece is not stored. Any
    /// exception is caught and ignored, so if one occurs before the last step, m_createdTime keeps
    /// its default value and RemoveTooOldNotice will discard the notice.
    /// </summary>
    public rsqNoticeUnit(string sender, int level, string msg, int msgLength)
    {
		try{
	        m_sender = sender;
	        m_level = level;
	        string pText = msg;

	        m_nMsg = 0;
	        // Clears all eight slots first, so lines beyond m_nMsg read as empty strings rather
	        // than null.
	        for (int i = 0; i < 8; i++) m_pMsg[i] = string.Empty;
	        for (int i = 0; i < 8; i++)
	        {
				string subTxt = rsqFunc.GetSubStringLengthBasedKorean(pText, msgLength);
	            m_pMsg[i] = subTxt;
	            m_nMsg++;
	            int textLength = subTxt.Length;
	            // The loop continues only while the piece is shorter than the remaining text; a
	            // piece that covers the whole remainder is the last line.
	            if (textLength < pText.Length)
	            {
	                pText = pText.Substring(textLength);
	            }
	            else break; // 긴 문장 끊기 작업이 다 끝났으므로 탈출
	        }

	        // 생성된 시간 기록
	        m_createdTime = DateTime.Now;
		}catch(Exception){
		}
    }
}

public class rsqEventNoticeUnit
{
    public string m_title;
    public string m_info;

    public rsqEventNoticeUnit(string title, string info)
    {
        m_title = title;
        m_info = info;
    }
}

public class rsqNoticeList
{
    private List<rsqNoticeUnit> m_lNotice = new List<rsqNoticeUnit>();
    /// <summary>
    /// Line width passed as msgLength to each new rsqNoticeUnit.
    /// </summary>
    int m_txtLength = 35;

    #region singleton
    private static readonly rsqNoticeList m_instance = new rsqNoticeList();
    private static readonly object padlock = new object();

    // 생성자 비공개로 막아놔서 외부 인스턴스 생성 방지.
    private rsqNoticeList() { }

    // 외부에서 인스턴스를 받을 수 있는 유일한 경로
    public static rsqNoticeList I
    {
        get
        {
            lock (padlock)
            {
                return m_instance;
            }
        }
    }

    /// <summary>
    /// The TUX callback runs while the lock on m_lNotice is still held.
    /// </summary>
    public void AddNotice(string Sender, int Level, string Msg)
    {
        lock (m_lNotice)
        {
            // 공지사항 추가해줌 ㅋ
            m_lNotice.Add(new rsqNoticeUnit(Sender, Level, Msg, m_txtLength));
			if (rsqApplication.I.TUX != null) 
			{
				// 만약 현재 공지 표시중이 아니라면 공지 표시가 되게끔 ㅋ
				rsqApplication.I.TUX.Event_CheckNoticeAndShow();
			}
        }
    }

    void RemoveTooOldNotice()
    {
        // Age is measured from m_createdTime against the current local time; anything past 30
        // seconds is removed.
        m_lNotice.RemoveAll(a => DateTime.Now.Subtract(a.m_createdTime).TotalSeconds > 30);
    }

    // 가장 오래된 놈 하날 리턴
    public rsqNoticeUnit GetOldestNotice()
    {
        lock (m_lNotice)
        {
            // 너무 오래된 공지들은 날려버리고
            RemoveTooOldNotice();

            // Returns null when nothing remains after the stale notices are dropped; otherwise
            // notices come out in the order they were added.
            if (m_lNotice.Count == 0) return null;
            rsqNoticeUnit ret = m_lNotice[0];
            m_lNotice.RemoveAt(0);
            return ret;
        }
    }
    #endregion

    #region 이벤트 배너 알림용
    private List<rsqEventNoticeUnit> m_lEventNotice = new List<rsqEventNoticeUnit>();
    public void AddEventNoticeList(string title, string info)
    {
        m_lEventNotice.Add(new rsqEventNoticeUnit(title, info));
    }
    public bool IsEventNoticeListExisted()
    {
        return m_lEventNotice.Count > 0;
    }
    public void ClearEventNoticeList()
    {
        m_lEventNotice.Clear();
    }

    public string GetEventNoticeTitle()
    {
        // Zero events gives a fixed placeholder, one gives that event's title, and two or more
        // give a count.
        if(m_lEventNotice.Count == 0) return "이벤트 없음";
        if(m_lEventNotice.Count == 1) return m_lEventNotice[0].m_title;
        return "이벤트 " + m_lEventNotice.Count + "건 발견!";
    }

    public string GetEventNoticeInfo()
    {
        if(m_lEventNotice.Count == 0) return "해당하는 이벤트가 없습니다.";
        if(m_lEventNotice.Count == 1) return m_lEventNotice[0].m_info;
        string eventList = string.Empty;
        // For several events, each title goes on its own bracketed line, followed by a closing
        // sentence.
        for(int i=0;i<m_lEventNotice.Count;++i) eventList += string.Format("[{0}]\n", m_lEventNotice[i].m_title);
        eventList += "이벤트 내역이 있습니다.";
        return eventList;    
    }
    #endregion
}
