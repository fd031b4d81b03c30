/*
 * Holds the list of in-game events and the user IDs that have cleared each one, persisted in
 * rEvent.txt through an rsqScript instance. Load parses the file into rsqFileEventUnit objects. It
 * falls back to a single default event "A001" when the file cannot be opened, parses to nothing,
 * or throws while being read. Save writes the list back using the same field names. Server data is
 * merged with UpdateEvent followed by RemoveNoServicedEvent; GetProcessedEventCodes reports which
 * events the current user has newly met, and SetEventComplete records the user against an event.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class rsqFileEventData
{
    private rsqScript m_script;
    private bool m_bLoad;

    /// <summary>
    /// Lookups by code use List.Find, which returns the first unit with a matching code.
    /// </summary>
    private List<rsqFileEventUnit> m_lEvent = new List<rsqFileEventUnit>();
    /// <summary>
    /// Set by UpdateEvent when the server sends a code this list lacks; the next field stores that
    /// event's description.
    /// </summary>
    private bool m_bNeedToAppUpdate = false;
    private string m_strServicedEvent_FromNotProcess = string.Empty;

    private rsqFileEventData()
    {
        m_bLoad = false;
        m_script = new rsqScript();
    }

    // Create the singleton using a Primitive to C# Singleton static constructor that is invoked when the class is first referenced.
    static rsqFileEventData m_instance = new rsqFileEventData();
    static readonly object padlock = new object();

    public static rsqFileEventData I
    {
        get
        {
            lock (padlock)
            {
                return m_instance;
            }
        }
    }

    
    public void Load()
    {
        try
        {
            // A result other than 1 counts as a missing or unreadable file, and the default event
            // is written out at once so the next Load finds a file.
            if (m_script.Open("rEvent.txt", true) != 1)
            {
                InitEventData();
                Save();
                m_bLoad = true;
                return;
            }

            // 로드되었으니 이벤트 리스트 비우기.
            m_lEvent.Clear();

            // Each NextParse call yields one unit. Fields are matched by name, so their order in
            // the file does not matter, and names that match no branch are skipped.
            while (!m_script.IsEnd())
            {
                m_script.NextParse();

                rsqFileEventUnit eventData = new rsqFileEventUnit();
                eventData.Clear();

                int nParseNum = m_script.GetNumParsedData();

                for (int i = 0; i < nParseNum; ++i)
                {
                    string category = m_script.GetParsedData_Name(i);

                    if (category == "eventCode")
                    {
                        eventData.m_eventCode = m_script.GetParsedData("eventCode", "none");
                    }
                    else if (category == "description")
                    {
                        eventData.m_description = m_script.GetParsedData("description", "none");
                    }
                    else if (category == "reward")
                    {
                        eventData.m_rewardPoint = m_script.GetParsedData_Int("reward", 0);
                    }
                    else if (category.Substring(0, 5) == "clear")
                    {
                        // Any field whose name starts with "clear" holds one user ID, matching the
                        // clear0, clear1 and later names that Save writes.
                        eventData.AddClearRecord(m_script.GetParsedData(category, "none"));
                    }
                }

                // 이벤트 리스트에 추가.
                m_lEvent.Add(eventData);
            }

            m_bLoad = true;
            m_script.Close();

            // A file that parses to no units gets the default event in memory only; it is not
            // saved here.
            if (m_lEvent.Count == 0)
            {
                InitEventData();
            }
        }
        catch (Exception)
        {
            // An exception while reading resets to the default event and rewrites the file,
            // discarding whatever was parsed.
            m_script.Close();
            InitEventData();
            Save();
            m_bLoad = true;
        }
    }

    public void Save()
    {
        try
        {
            // If the file cannot be opened for writing, nothing is saved and no error is raised.
            if (m_script.Open("rEvent.txt", false) != 1)
            {
                return;
            }

            foreach (rsqFileEventUnit data in m_lEvent)
            {
                m_script.ClearParsingUnit();
                m_script.AddParsingData("eventCode", data.m_eventCode);
                m_script.AddParsingData("description", data.m_description);
                m_script.AddParsingData("reward", data.m_rewardPoint);

                // Clear records are numbered from 0 within each event, so two IDs are written as
                // clear0 and clear1.
                for (int i = 0; i < data.m_lClearedID.Count; ++i)
                {
                    m_script.AddParsingData("clear" + i, data.m_lClearedID[i]);
                }

                m_script.WriteParsingUnit();
            }

            m_script.Flush();
            m_script.Close();
        }
        catch (Exception)
        {
            m_script.Close();
        }
    }

    /// <summary>
    /// Replaces the whole list with one event coded "A001"; its other fields keep the values the
    /// rsqFileEventUnit constructor gives them.
    /// </summary>
    private void InitEventData()
    {
        m_lEvent.Clear();

        rsqFileEventUnit basicEvent = new rsqFileEventUnit();
        basicEvent.m_eventCode = "A001";
        m_lEvent.Add(basicEvent);
    }

    /// <summary>
    /// Merges one event from the server. A known code gets the new description and reward and is
    /// flagged serviced; an unknown code sets the app-update flag and keeps the description.
    /// </summary>
    public void UpdateEvent(string eventCode, string description, int rewardPoint)
    {
        rsqFileEventUnit foundUnit = m_lEvent.Find(
            delegate(rsqFileEventUnit orgUnit)
            {
                return (orgUnit.m_eventCode == eventCode);
            }
        );

        if (foundUnit != null)
        {
            foundUnit.m_description = description;
            foundUnit.m_bServiced = true;
            foundUnit.m_rewardPoint = rewardPoint;
        }
        else
        {
            // 웹에서의 상황과 로컬이 호환되지 않음. 별도 추가 데이터 정보 있어서 앱 업데이트 프로세스에 대한 플래그 처리등 필요함.
            m_bNeedToAppUpdate = true;
            m_strServicedEvent_FromNotProcess = description;
        }
    }

    /// <summary>
    /// Drops every event whose serviced flag is false. In this class only UpdateEvent sets that
    /// flag, so call this after feeding in all server events, or events the server still lists are
    /// removed.
    /// </summary>
    public void RemoveNoServicedEvent()
    {
        m_lEvent.RemoveAll(
            delegate(rsqFileEventUnit orgUnit)
            {
                return (orgUnit.m_bServiced == false);
            }
        );
    }

    public List<string> GetProcessedEventCodes()
    {
        // Returns null rather than an empty list, both for an unauthenticated user and when no
        // event qualifies, so callers must check for null.
        if (rsqFileSaveData.I.IsAuthenticatedUser() == false)
        {
            return null;
        }

        List<string> rtnList = new List<string>();
        rtnList.Clear();

        // 초급, 중급, 고급 을 모두 플레이 해 보기.
        if (IsAvailableProcessEvent("A001"))
        {
            // Event A001 needs at least one play by the current user on each of the three
            // difficulties, and is skipped once that user is in its clear list.
            int numPlay_Easy = rsqFileMusicPack.I.GetNumPlay(rsqFileSaveData.I.USER_ID, BMS_DIFFICULTY.EASY);
            int numPlay_Normal = rsqFileMusicPack.I.GetNumPlay(rsqFileSaveData.I.USER_ID, BMS_DIFFICULTY.NORMAL);
            int numPlay_Hard = rsqFileMusicPack.I.GetNumPlay(rsqFileSaveData.I.USER_ID, BMS_DIFFICULTY.HARD);

            if (numPlay_Easy >= 1 && numPlay_Normal >= 1 && numPlay_Hard >= 1)
            {
                rtnList.Add("A001");
            }
        }        

        if (rtnList.Count == 0)
        {
            return null;
        }
        else
        {
            return rtnList;
        }
    }

    /// <summary>
    /// Unknown codes are ignored; the user ID is read from the save data at call time.
    /// </summary>
    public void SetEventComplete(string eventCode)
    {
        rsqFileEventUnit foundUnit = m_lEvent.Find(
            delegate(rsqFileEventUnit orgEvent)
            {
                return (orgEvent.m_eventCode == eventCode);
            }
        );

        if (foundUnit != null)
        {
            foundUnit.AddClearRecord(rsqFileSaveData.I.USER_ID);
        }
    }

    /// <summary>
    /// Returns true only when the event exists and the current user ID is not in its clear list; an
    /// unknown code gives false.
    /// </summary>
    private bool IsAvailableProcessEvent(string eventCode)
    {
        rsqFileEventUnit foundUnit = m_lEvent.Find(
            delegate(rsqFileEventUnit orgEvent)
            {
                return (orgEvent.m_eventCode == eventCode);
            }
        );

        if (foundUnit != null)
        {
            // 해당 유저 ID가 클리어 리스트에 없어야 한다.
            if(foundUnit.m_lClearedID.Exists(delegate(string clreadRecord)
            {
                return (clreadRecord == rsqFileSaveData.I.USER_ID);
            })
            == false)
            {
                return true;
            }            
        }

        return false;
    }

    public rsqFileEventUnit GetEventUnit(string eventCode)
    {
        // List.Find returns null when no event has the code.
        return m_lEvent.Find(
            delegate(rsqFileEventUnit orgEvent)
            {
                return (orgEvent.m_eventCode == eventCode);
            }
        );
    }
}
