/// <summary>
/// 마디 위치를 노트 시간으로 변환하는 시간 관리자
/// </summary>
public class rsqTimeMgr
{
    double m_tStartOrigin;
    double m_tStart;
    double m_secPerBar;
    double m_beatPerBar;
    float m_startTotalBar;

    /// <summary>
    /// The constructor is private, so m_instance, reached through I, is the only instance.
    /// </summary>
    rsqTimeMgr()
    {
        m_tStartOrigin = 0d;
        m_tStart = 0d;
        m_secPerBar = 1d;
        m_beatPerBar = 4d;
        m_startTotalBar = 0f;
    }

    static rsqTimeMgr m_instance = new rsqTimeMgr();
    static readonly object padlock = new object();

    public static rsqTimeMgr I
    {
        get
        {
            // The lock only covers reading the reference. Calls made on the instance afterwards
            // are not synchronized.
            lock (padlock)
            {
                return m_instance;
            }
        }
    }

    /// <summary>
    /// The order matters here: beats per bar must be set before the BPM, because the seconds per
    /// bar is computed from it.
    /// </summary>
    public void InitTimeMgr(double tStart, int beatPerBar, float bpm)
    {
        m_startTotalBar = 0f;
        SetStartTime(tStart);
        SetCurrentBeatPerBar(beatPerBar);
        SetCurrentBPM(bpm);
    }

    public void SetStartTime(double tStart)
    {
        m_tStart = tStart;
        m_tStartOrigin = tStart;
    }

    public void SetCurrentBeatPerBar(int beatPerbar)
    {
        m_beatPerBar = beatPerbar;
    }

    public float GetBeatPerBar()
    {
        return (float)m_beatPerBar;
    }

    public void SetCurrentBPM(float bpm)
    {
        // One bar lasts 60 × beatsPerBar / bpm seconds; for example, 4 beats at 120 BPM gives 2 s.
        // A bpm of zero or below falls back to 1 s per bar.
        if (bpm > 0f)
            m_secPerBar = 60d * m_beatPerBar / bpm;
        else
            m_secPerBar = 1d;
    }

    //BPM 변경 시점의 마디부터 새로운 BPM 적용
    public void SetCurrentBPM(float bpm, float currentTotalBar)
    {
        // The change bar's time is taken with the old tempo before m_secPerBar is replaced, so
        // later bars continue from that point. For example, with 2 s per bar from time 0, bar 8
        // lands at 16 s; after switching to 1 s per bar, bar 10 lands at 18 s.
        m_tStart = GetNoteTime(currentTotalBar);
        if (bpm > 0f)
            m_secPerBar = 60d * m_beatPerBar / bpm;
        else
            m_secPerBar = 1d;
        m_startTotalBar = currentTotalBar;
    }

    public void SetCurrentBarPerSec(double barPerSec)
    {
        if (barPerSec > 0d)
            m_secPerBar = 1d / barPerSec;
        else
            m_secPerBar = 1d;
    }

    public void SetCurrentSecPerBar(double secPerBar)
    {
        if (secPerBar > 0d)
            m_secPerBar = secPerBar;
        else
            m_secPerBar = 1d;
    }

    public double GetNoteTime(float totalBar)
    {
        // Counts bars from the last tempo change and adds that change's start time.
        return (totalBar - m_startTotalBar) * m_secPerBar + m_tStart;
    }

    //rsqNoteData.GetTotalBar()의 double 마디 위치를 그대로 받아 float 시간으로 돌려준다 (rsqGameNoteDrag 계열)
    public float GetNoteTime(double totalBar)
    {
        return (float)((totalBar - m_startTotalBar) * m_secPerBar + m_tStart);
    }

    public double GetCurrentSecPerBar()
    {
        return m_secPerBar;
    }
}
