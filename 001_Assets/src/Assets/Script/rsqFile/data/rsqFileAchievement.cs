/*
 * Keeps the game's 22 achievement records, rsqAC00 to rsqAC21, in a singleton and turns play
 * statistics into a percentage for each one. Flush first runs CalculateAchievement, which reads
 * song results from rsqFileMusicPack and counters from rsqFileSaveData and writes them through the
 * two SetPercent overloads. It then reports each unit not yet marked achieved to Game Center,
 * provided native code is available. Achievements that Game Center announces arrive as a native
 * event; CheckAllNewAchievement passes them to AddNewAchievement, which marks the unit achieved
 * and queues its ID so callers can test IsNewAchievementExisted and later call
 * ClearNewAcquiredNotification.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class rsqFileAchievement
{
    /// <summary>
    /// Keyed by achievement ID and filled once in the constructor, so AddNewAchievement and
    /// SetPercent ignore any other ID.
    /// </summary>
    private Dictionary<string, rsqFileAchievementUnit> m_lAC;

    private rsqScript m_script;
    private bool m_bLoad;

    // 업적 획득 알림
    private List<string> m_lNewAC = new List<string>();    
    /// <summary>
    /// Builds the dictionary before any statistics are read, with each unit created unachieved at 0
    /// percent.
    /// </summary>
    private rsqFileAchievement()
    {
        m_bLoad = false;
        m_lAC = new Dictionary<string, rsqFileAchievementUnit>();
        InitAchievement();
    }

    // Create the singleton using a Primitive to C# Singleton static constructor that is invoked when the class is first referenced.
    private static rsqFileAchievement m_instance = new rsqFileAchievement();
    private static readonly object padlock = new object();

    /// <summary>
    /// The instance is created by the static field initializer when the type is first used; the
    /// lock only guards reading the reference.
    /// </summary>
    public static rsqFileAchievement I
    {
        get
        {
            lock (padlock)
            {
                return m_instance;
            }
        }
    }

    private void InitAchievement()
    {
        // 업적 rsqAC00 ~ rsqAC09
        for (int i = 0; i < 10; ++i)
        {
            // The literal zero keeps IDs two digits wide, so i = 3 gives "rsqAC03". The two loops
            // cover disjoint ranges, which matters because Dictionary.Add throws on a repeated
            // key.
            m_lAC.Add("rsqAC0" + i, new rsqFileAchievementUnit("rsqAC0" + i, false, 0.0f));
        }

        // 업적 rsqAC10 ~ rsqAC21
        for (int i = 10; i <= 21; ++i)
        {
            m_lAC.Add("rsqAC" + i, new rsqFileAchievementUnit("rsqAC" + i, false, 0.0f));
        }
    }

    public void Flush()
    {
        // 업적을 달성한 다른 경로로 경유한 업적이 있을 수 있으니, 재평가 우선.
        CalculateAchievement();       
       
        // 미달성 업적은 보고 진행.
        foreach (rsqFileAchievementUnit achievement in m_lAC.Values)
        {
            // 이미 업적을 달성한 경우는 리포트에서 제외, 계산한 퍼센트 값 만큼 업적 리포트.
            if (achievement.m_bAchieved == false &&
                NativeToolkitBinding.IsNativeCodeAvailable())
            {
                // Reports whatever CalculateAchievement left in m_percent, which can be above 100,
                // e.g. 101 for the condition-only achievements.
                NativeToolkitBinding.GameCenter_ReportAchievement(achievement.m_AID, achievement.m_percent);
            }
        }    
    }

    public void CheckAllNewAchievement()
    {
        // 게임센터에서 획득한 업적 정보 반영
        if (NativeEventData.I.IsEventOccur("GameCenter_NewAchievement"))
        {
            Dictionary<string, string> dicNewAC = NativeEventData.I.GetParamList_String("GameCenter_NewAchievement");
            foreach (string data in dicNewAC.Values)
            {                
                // Unknown IDs and ones already achieved are ignored, so a repeated ID in the event
                // adds nothing.
                AddNewAchievement(data);
            }

            // 이벤트 데이터 초기화.
            NativeEventData.I.ClearEvent("GameCenter_NewAchievement");
        }
    }

    public void AddNewAchievement(string id)
    {
        if (m_lAC.ContainsKey(id) &&
            m_lAC[id].m_bAchieved == false)
        {
            if (m_lNewAC.Contains(id) == false)
            {
                m_lNewAC.Add(id);
            }
            // The flag keeps the unit out of later Flush reports; its percent is left as it was.
            m_lAC[id].m_bAchieved = true;
        }
    }

    public void ClearNewAcquiredNotification()
    {
        m_lNewAC.Clear();
    }

    public bool IsNewAchievementExisted()
    {
        return (m_lNewAC.Count > 0);
    }
        
    /// <summary>
    /// Counts are rebuilt from scratch on each call. The condition-only achievements only ever get
    /// 101 written when their condition holds, so a false condition leaves the earlier value.
    /// </summary>
    private void CalculateAchievement()
    {
        // 총 등장곡 계산용
        int nMusic = 0;

        // 수록곡 클리어 계산용
        int[] nAllClear = new int[3] { 0, 0, 0 };

        // 트리플 클리어 여부
        bool bTripleClear = false;

        System.Collections.Generic.List<rsqFileMusicUnit> lMusic = rsqFileMusicPack.I.GetSortedList(MUSIC_SORT_WAY.ALL, BMS_DIFFICULTY.EASY);
        for (int i = 0; i < 3; ++i)
        {
            nAllClear[i] = 0;

            foreach (rsqFileMusicUnit mUnit in lMusic)
            {
                // 플레이한 곡 수 확인
                if (mUnit.m_nPlay[i] > 0)
                {
                    // nMusic is not reset per difficulty, so it counts song-and-difficulty pairs:
                    // a song played on easy and hard adds 2.
                    ++nMusic;
                }

                if (mUnit.m_bClear[i])
                {
                    ++nAllClear[i];
                }

                if (mUnit.m_bAllCombo[i])
                {
                    if (bTripleClear == false)
                    {
                        // Checks all three difficulties of the same song whatever i is; once any
                        // song has all-combo on every difficulty, bTripleClear stays true.
                        if (mUnit.m_bAllCombo[0] &&
                            mUnit.m_bAllCombo[1] &&
                            mUnit.m_bAllCombo[2])
                        {
                            bTripleClear = true;
                        }
                    }
                }
            }
        }

        // 업적 계산하기
        SetPercent("rsqAC00", nMusic, 25);
        // rsqAC00 and rsqAC01 share the same count, e.g. 30 pairs give 3000/25 = 120 and 3000/50 =
        // 60.
        SetPercent("rsqAC01", nMusic, 50);

        SetPercent("rsqAC02", rsqFileSaveData.I.PLAY_TOTAL_COMBO, 100000);
        SetPercent("rsqAC03", rsqFileSaveData.I.PLAY_TOTAL_SCORE, 10000000);

        int nSSS = rsqFileSaveData.I.PLAY_NUM_RANK__SSS;
        int nSS = rsqFileSaveData.I.PLAY_NUM_RANK__SS;
        int nS = rsqFileSaveData.I.PLAY_NUM_RANK__S;
        int nA = rsqFileSaveData.I.PLAY_NUM_RANK__A;
        int nB = rsqFileSaveData.I.PLAY_NUM_RANK__B;
        int nC = rsqFileSaveData.I.PLAY_NUM_RANK__C;
        int nF = rsqFileSaveData.I.PLAY_NUM_RANK__F;

        // rsqAC04 is set only when each of the seven rank counters is at least one.
        if (nSSS > 0 &&
            nSS > 0 &&
            nS > 0 &&
            nA > 0 &&
            nB > 0 &&
            nC > 0 &&
            nF > 0)
        {
            SetPercent("rsqAC04", 101.0f);
        }

        SetPercent("rsqAC05", nSSS, 15);
        SetPercent("rsqAC06", nSS, 15);
        SetPercent("rsqAC07", nS, 15);
        SetPercent("rsqAC08", nA, 15);
        SetPercent("rsqAC09", nB, 15);
        SetPercent("rsqAC10", nC, 15);
        SetPercent("rsqAC11", nF, 15);

        // These are the per-difficulty clear counts from the loop above, each with a goal of 10
        // songs.
        SetPercent("rsqAC12", nAllClear[0], 10);
        SetPercent("rsqAC13", nAllClear[1], 10);
        SetPercent("rsqAC14", nAllClear[2], 10);

        SetPercent("rsqAC15", rsqFileSaveData.I.PLAY_REC__PLAY_TIME_HOUR, 20);

        if (rsqFileSaveData.I.IsRecord_Over100Combo())
            SetPercent("rsqAC16", 101.0f);

        if (rsqFileSaveData.I.IsRecord_30Miss())
            SetPercent("rsqAC17", 101.0f);

        if (bTripleClear)
            SetPercent("rsqAC18", 101.0f);

        if (rsqFileSaveData.I.IsRecord_EnterIntoMySpace())
            SetPercent("rsqAC19", 101.0f);

        if (rsqFileSaveData.I.IsRecord_EndWithBoostX5())
            SetPercent("rsqAC20", 101.0f);

        if (rsqFileSaveData.I.IsRecord_EndWithAllBoost())
            SetPercent("rsqAC21", 101.0f);
    }

    /// <summary>
    /// Writes an absolute value. The update is skipped only when the unit is both achieved and
    /// already at 100 or more, so an achieved unit still below 100 keeps being updated.
    /// </summary>
    private void SetPercent(string AID, float percent)
    {
        if(m_lAC.ContainsKey(AID))
        {
            if(m_lAC[AID].m_bAchieved == false || m_lAC[AID].m_percent < 100.0f)
            {
                m_lAC[AID].m_percent = percent;
            }
        }
    }

    private void SetPercent(string AID, int nData, int nGoalData)
    {
        // Integer arithmetic runs before the float conversion: 7 of 15 gives 700/15 = 46, not
        // 46.67, and results past the goal exceed 100, e.g. 30 of 25 gives 120.
        float tPercent = nData * 100 / nGoalData;
        if (m_lAC.ContainsKey(AID))
        {
            // Uses the same guard as the float overload.
            if (m_lAC[AID].m_bAchieved == false || m_lAC[AID].m_percent < 100.0f)
            {
                m_lAC[AID].m_percent = tPercent;
            }
        }
    }
}
