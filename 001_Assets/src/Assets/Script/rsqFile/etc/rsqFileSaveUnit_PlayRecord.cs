/*
 * Accumulates one day's average combo rate and play count, identified by a numeric day key.
 */
using UnityEngine;
using System;

public class rsqFileSaveUnit_PlayRecord
{
    public int m_year;
    public int m_month;
    public int m_day;
    public int m_key;
    
    public float m_avgComboRate;
    public float m_nRecord;
                
    public rsqFileSaveUnit_PlayRecord()
    {
        m_year = DateTime.Now.Year;
        m_month = DateTime.Now.Month;
        m_day = DateTime.Now.Day;
        // The key is year * 1000 + month * 40 + day. Day stays below 40 and month * 40 is at most
        // 480, so each calendar day gets its own key; e.g. month 3, day 15 adds 135.
        m_key = m_year * 1000 + m_month * 40 + m_day;

        m_avgComboRate = 0.0f;
        m_nRecord = 0;
    }

    public rsqFileSaveUnit_PlayRecord(int Year, int Month, int Day, float AvgComboRate, int NumRecord)
    {
        m_year = Year;
        m_month = Month;
        m_day = Day;
        m_key = m_year * 1000 + m_month * 40 + m_day;

        m_avgComboRate = AvgComboRate;
        m_nRecord = NumRecord;
    }

    public void AddRecord(float ComboRate_Percent)
    {
        // Keeps a running mean, e.g. an average of 80 over 2 records plus 95 gives (160 + 95) / 3
        // = 85.
        float tempRate = m_avgComboRate * m_nRecord;
        tempRate += ComboRate_Percent;

        m_nRecord++;

        m_avgComboRate = tempRate / m_nRecord;
    }

    public static int GetKeyValue()
    {
        // Uses the same formula as the constructors, so it matches the key of a record created
        // today.
        return (DateTime.Now.Year * 1000 + DateTime.Now.Month * 40 + DateTime.Now.Day);
    }
}
