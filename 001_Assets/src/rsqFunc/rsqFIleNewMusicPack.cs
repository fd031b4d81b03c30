/*
 * Tracks which music IDs were added recently and reports a music as new while fewer than 3 days
 * have passed since its recorded date. The records are kept in "rNewMusic.txt" through rsqScript.
 * The single instance captures today's date key once in its constructor, so all day comparisons
 * use that date for the rest of the process. Load reads MID/Year/Day records into the list,
 * AddNewMusic appends unknown IDs with today's date, and Save writes back only entries IsNewMusic
 * still accepts, so expired entries leave the file on the next save. A missing file or a read
 * error clears the list and writes an empty file.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class rsqFileNewMusicPack {

    /// <summary>
    /// Day differences 0, 1 and 2 count as new; a difference of 3 or more does not.
    /// </summary>
    const int LIMIT_DAY_FOR_NEW_MUSIC = 3;     // NEW음원인지 체크하는 단위 (예를 들어 3일인 경우, 로컬에 다운로드된 시점을 기준으로 3일 동안 보유중인 음원 => NEW)
    List<rsqFIleNewMusicUnit> m_lNewMusic = null;
    rsqScript m_script = null;

    bool m_bLoad = false;
    /// <summary>
    /// Built as year * 500 + day of year; compared against each unit's key built by the same
    /// formula.
    /// </summary>
    int m_key;
    int m_year;
    int m_day;
    /// <summary>
    /// Set only by AddNewMusic and cleared by Initialize and InitSaveData; Load does not restore
    /// it, so it is true only after an add in the current session.
    /// </summary>
    bool m_bNewMusicDownloaded;

    //-----------------------------------------------------------------
    rsqFileNewMusicPack()
    {
        m_bNewMusicDownloaded = false;
        m_bLoad = false;
        m_lNewMusic = new List<rsqFIleNewMusicUnit>();
        m_script = new rsqScript();
        Initialize();
        MakeKey();        
    }

    //-----------------------------------------------------------------
    static rsqFileNewMusicPack m_instance = new rsqFileNewMusicPack();
    static readonly object padlock = new object();

    public static rsqFileNewMusicPack I
    {
        get
        {
            lock (padlock)
            {
                return m_instance;
            }
        }
    }

    //-----------------------------------------------------------------
    private void Initialize()
    {
        m_lNewMusic.Clear();
        m_bNewMusicDownloaded = false;
    }

    //---------------------------------------------------------------
    public void Load()
    {
        try
        {
            if (m_script.Open("rNewMusic.txt", true) != 1)
            {
                InitSaveData();
                Save();
                m_bLoad = true;

                return;
            }

            // Clearing first keeps a repeated Load from appending the same records twice.
            m_lNewMusic.Clear();

            while (m_script.IsEnd() == false)
            {
                m_script.NextParse();

                string MID = m_script.GetParsedData("MID", "none");
                int year = m_script.GetParsedData_Int("Year", 0);
                int day = m_script.GetParsedData_Int("Day", 0);

                // Records with no MID field come back as the "none" default and are skipped.
                if (MID != "none")
                {
                    m_lNewMusic.Add(new rsqFIleNewMusicUnit(MID, year, day));
                }
            }

            m_bLoad = true;
            m_script.Close();
        }
        catch (System.Exception e)
        {
            m_script.Close();

            // Entries read before the exception are discarded, and the file is rewritten with an
            // empty list.
            InitSaveData();
            Save();
            m_bLoad = true;
        }
    }

    //---------------------------------------------------------------
    public void Save()
    {
        try
        {
            if (m_script.Open("rNewMusic.txt", false) != 1)
            {  //StreamingAssets에 include된 파일
                return;
            }

            for (int i = 0; i < m_lNewMusic.Count; ++i)
            {
                // Expired or future-dated entries are dropped here, which is how the file stays
                // limited to current new music.
                if (IsNewMusic(m_lNewMusic[i].m_MID) == false)   // 새뮤직이 아님.
                {
                    continue;
                }

                m_script.ClearParsingUnit();
                m_script.AddParsingData("MID", m_lNewMusic[i].m_MID);
                m_script.AddParsingData("Year", m_lNewMusic[i].m_year);
                m_script.AddParsingData("Day", m_lNewMusic[i].m_day);
                m_script.WriteParsingUnit();
            }

            m_script.Flush();
            m_script.Close();
        }
        catch (System.Exception e)
        {
            m_script.Close();
        }
    }

    //---------------------------------------------------------------
    void InitSaveData()
    {
        m_bNewMusicDownloaded = false;
        m_lNewMusic.Clear();
    }

    //-----------------------------------------------------------------
    public void AddNewMusic(string MID)
    {
        m_bNewMusicDownloaded = true;

        // An ID already present keeps its original date, so adding it again does not restart its
        // 3-day window, but the downloaded flag is still set.
        rsqFIleNewMusicUnit unit = m_lNewMusic.Find(delegate (rsqFIleNewMusicUnit a) { return a.m_MID == MID; });

        if(unit == null)  // 새 음원으로 추가한다.
        {
            m_lNewMusic.Add(new rsqFIleNewMusicUnit(MID, DateTime.Now.Year, DateTime.Now.DayOfYear));
        }
    }

    //-----------------------------------------------------------------
    public bool IsNewMusic(string MID)
    {
        rsqFIleNewMusicUnit unit = m_lNewMusic.Find(delegate (rsqFIleNewMusicUnit a) { return a.m_MID == MID; });

        if (unit == null)     // [MID]에 해당하는 로컬 음원 리스트에 없음
        {
            return false;
        }

        // Example: stored day 40 of this year and today day 42 gives 2, which is new; today day 43
        // gives 3, which is not.
        int dayDif = GetDayDifference(unit);

        if(dayDif < 0)   // 이상반응
        {
            return false;
        }

        if(dayDif < LIMIT_DAY_FOR_NEW_MUSIC)   // 로컬에 다운로드된 시점을 기준으로 LIMIT_DAY_FOR_NEW_MUSIC 동안 보유중인 음원 
        {
            return true;
        }

        return false;
    }

    //-----------------------------------------------------------------
    public bool IsNewMusicExisted()
    {
        return m_bNewMusicDownloaded;
    }

    //---------------------------------------------------------------
    void MakeKey()
    {
        m_year = DateTime.Now.Year;
        m_day = DateTime.Now.DayOfYear;

        // Day of year is at most 366, so a multiplier of 500 keeps every later date's key larger.
        // For example, year 2024 day 10 gives 1012010.
        m_key = m_year * 500 + m_day;
    }

    //-----------------------------------------------------------------
    int GetDayDifference(rsqFIleNewMusicUnit musicUnit)
    {
        // A unit dated after the captured "now" yields -1, which IsNewMusic treats as not new.
        if(musicUnit.m_key > m_key)     // 이상반응
        {
            return -1;
        }

        if(musicUnit.m_year == m_year)  // 시간 비교
        {
            if(musicUnit.m_day > m_day)   // 이상반응
            {
                return -1;
            }

            return (m_day - musicUnit.m_day);
        }

        if(musicUnit.m_year > m_year)  // 이상반응
        {
            return -1;
        }

        // 다른 년도
        int yearDif = m_year - musicUnit.m_year;

        // Each elapsed year counts as 365 days. Example: stored day 364 of last year and today day
        // 1 gives 1 + 365 - 364 = 2.
        int sumDay = m_day + (365 * yearDif);

        return (sumDay - musicUnit.m_day);  
    }
}

/// <summary>
/// One stored record: music ID plus the year and day of year it was added. Its key uses the same
/// year * 500 + day formula as the pack so GetDayDifference can compare the two.
/// </summary>
public class rsqFIleNewMusicUnit
{
    public string m_MID;
    public int m_year;
    public int m_day;
    public int m_key;

    //---------------------------------------------------------------
    public rsqFIleNewMusicUnit(string MID, int Year, int Day)
    {
        m_MID = MID;
        m_year = Year;
        m_day = Day;
        MakeKey();
    }

    //-----------------------------------------------------------------
    void MakeKey()
    {
        m_key = m_year * 500 + m_day;
    }
}
