/*
 * Holds one event's code, description and reward point, plus the user IDs that have a clear
 * recorded. Clear resets every field and empties the existing list instead of replacing it.
 */
using System.Collections.Generic;

//이벤트 정보
public class rsqFileEventUnit 
{
    public string m_eventCode;
    public string m_description;
    public int m_rewardPoint;
    public bool m_bServiced;      //서버에서 데이터를 받는 즉시 true, Clear() 시 false;

    //보상 지급 현황 캐쉬
    public List<string> m_lClearedID;

    public rsqFileEventUnit()
    {
        m_eventCode = string.Empty;
        m_description = string.Empty;
        m_rewardPoint = 0;
        m_bServiced = false;

        m_lClearedID = new List<string>();
    }

    public void Clear()
    {
        m_eventCode = string.Empty;
        m_description = string.Empty;
        m_rewardPoint = 0;
        m_bServiced = false;

        m_lClearedID.Clear();
    }

    public void AddClearRecord(string userID)
    {
        // No duplicate check is made, so the same user ID can be added more than once.
        m_lClearedID.Add(userID);
    }
}
