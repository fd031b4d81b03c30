/*
 * Tracks one player's state during a chart: combo, score, HP, per-result hit counts and a
 * two-layer boost gauge. The constructor leaves the tables null, so Init_GameDataTable must run
 * before AddCombo, AddScore, AddHP or the boost methods, which read them. For each judged hit the
 * Add methods update their part, and UpdateBoost advances an active boost by elapsed time. The
 * active boost level, read through GetComboMultipier, multiplies both combo and score while a
 * boost runs. Init_GameData resets the per-play values but keeps the stored tables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class rsqGameUserData
{
    /// <summary>
    /// Set true only by SetUserData; Init_UserData clears it.
    /// </summary>
    private bool m_bLive;

    private string m_name;

    private int m_iTeam;

    private int m_curCombo;

    private int m_maxCombo;

    /// <summary>
    /// Combo added over the whole play; unlike m_curCombo, a miss does not reset it.
    /// </summary>
    private int m_accCombo;

    /// <summary>
    /// Number of boosts started at each level, counted by UseBoost.
    /// </summary>
    private int m_nBoost_X2;

    private int m_nBoost_X3;

    private int m_nBoost_X4;

    private int m_nBoost_X5;

    private int m_curScore;

    /// <summary>
    /// m_curScore is the plain total; A, B and C hold the same points regrouped by AddScore.
    /// </summary>
    private int m_curScore_A;

    private int m_curScore_B;

    private int m_curScore_C;

    private int m_HP;

    private int m_maxHP;

    /// <summary>
    /// Negative while damage is unpaid; AddHP applies heals to it before HP.
    /// </summary>
    private int m_penaltyHP;

    /// <summary>
    /// Extra HP loss per damaging hit, 0 or negative.
    /// </summary>
    private float m_accMinusedHP;

    /// <summary>
    /// Starting size of the growing drain that AddHP applies from the second damaging hit in a row;
    /// Init_GameData restores it.
    /// </summary>
    private int m_accMinusedHP_Start = -5;

    /// <summary>
    /// Count per hit result, indexed by the HIT_RESULT cast to int, so each result used must cast
    /// to 0–4.
    /// </summary>
    private int[] m_pHit;

    private int m_nHit;

    private BOOST_GAUGE_STATUS m_stBoost;

    /// <summary>
    /// Boost level 1–5, where 1 means nothing to spend; during a boost it is the active multiplier.
    /// </summary>
    private int m_curBoost = 1;

    private float m_cBoostGauge;

    /// <summary>
    /// Side gauge and level charged while a boost is active; reaching a higher level lets UseBoost
    /// chain into it.
    /// </summary>
    private int m_curBoost_InBoostStatus = 1;

    private float m_cBoostGauge_InBoostStatus;

    /// <summary>
    /// Duration per boost level at index level-1, filled with weighted copies by
    /// Init_GameDataTable.
    /// </summary>
    private float[] m_ptBoostUseLength = new float[5];

    /// <summary>
    /// Time elapsed in the active boost; hits can lower it to extend the boost.
    /// </summary>
    private float m_tBoostUse;

    /// <summary>
    /// Refund factor: reset to 1 by each UseBoost and multiplied by 0.8 after each positive refund.
    /// </summary>
    private float m_tBoostUse_Recovry;

    /// <summary>
    /// Change flag, cleared only by SetBoostChangeAdapt.
    /// </summary>
    private bool m_bBoostChange = true;

    private COMBO_BONUS_STEP m_iComboBonusStep;

    /// <summary>
    /// Gauge thresholds, at least five entries: a gauge at or above entry i allows level i+2, and
    /// entry 4 is the cap.
    /// </summary>
    private float[] m_pBoostChargeStep;

    /// <summary>
    /// Band widths that turn the gauge into a 0–1 fill ratio; entry i divides the distance above
    /// threshold i.
    /// </summary>
    private float[] m_pBoostChargeStepLength;

    private Dictionary<HIT_RESULT, int> m_lAddedScore;

    private Dictionary<HIT_RESULT, float> m_lAddedBoostGauge;

    /// <summary>
    /// Prefilled with all five results so the table exists and holds every key before
    /// Init_GameDataTable writes to it.
    /// </summary>
    private Dictionary<HIT_RESULT, float> m_lAddedBoostRecoverTime = new Dictionary<HIT_RESULT, float>();

    private Dictionary<HIT_RESULT, int> m_lAddedHP;

    private Dictionary<COMBO_BONUS_STEP, int> m_lComboBonus_Step;

    private Dictionary<COMBO_BONUS_STEP, float> m_lComboBonus_Bonus;

    /// <summary>
    /// The constructor sets these three to null; Init_GameDataTable supplies them.
    /// </summary>
    private Dictionary<BMS_DIFFICULTY, float> m_lHPWeight_Plus = new Dictionary<BMS_DIFFICULTY, float>();

    private Dictionary<BMS_DIFFICULTY, float> m_lHPWeight_Minus = new Dictionary<BMS_DIFFICULTY, float>();

    private Dictionary<BMS_DIFFICULTY, float> m_lHPWeight_MinusAcc = new Dictionary<BMS_DIFFICULTY, float>();

    /// <summary>
    /// Every judged result in call order; the capacity only preallocates, and the list still grows
    /// past it.
    /// </summary>
    private List<HIT_RESULT> m_lHitResult = new List<HIT_RESULT>(2048);

    /// <summary>
    /// Scratch values for AddScore.
    /// </summary>
    private int tmpScore_1;

    private int tmpScore_2;

    public rsqGameUserData()
    {
        m_pHit = new int[5];
        // The tables stay null until Init_GameDataTable, so AddCombo, AddScore and AddHP throw
        // NullReferenceException before then.
        m_pBoostChargeStep = null;
        m_pBoostChargeStepLength = null;
        m_lAddedScore = null;
        m_lAddedBoostGauge = null;
        m_lAddedHP = null;
        m_lComboBonus_Step = null;
        m_lComboBonus_Bonus = null;
        m_lHPWeight_Plus = null;
        m_lHPWeight_Minus = null;
        m_lHPWeight_MinusAcc = null;
        m_lAddedBoostRecoverTime.Clear();
        m_lAddedBoostRecoverTime.Add(HIT_RESULT.EXCELLENT, 0f);
        m_lAddedBoostRecoverTime.Add(HIT_RESULT.GREAT, 0f);
        m_lAddedBoostRecoverTime.Add(HIT_RESULT.FAST, 0f);
        m_lAddedBoostRecoverTime.Add(HIT_RESULT.SLOW, 0f);
        m_lAddedBoostRecoverTime.Add(HIT_RESULT.MISS, 0f);
        // Also runs Init_GameData.
        Init_UserData();
    }

    public void Init_UserData()
    {
        m_bLive = false;
        m_name = "none";
        m_iTeam = -1;
        Init_GameData();
    }

    public void Init_GameData()
    {
        // Resets per-play values only; the identity and the tables set earlier stay.
        m_curCombo = 0;
        m_maxCombo = 0;
        m_accCombo = 0;
        m_nBoost_X2 = 0;
        m_nBoost_X3 = 0;
        m_nBoost_X4 = 0;
        m_nBoost_X5 = 0;
        m_curScore = 0;
        m_curScore_A = 0;
        m_curScore_B = 0;
        m_curScore_C = 0;
        // HP starts full at 100 of 100.
        m_HP = 100;
        m_maxHP = 100;
        m_penaltyHP = 0;
        m_accMinusedHP = 0f;
        m_accMinusedHP_Start = -5;
        for (int i = 0; i < m_pHit.Length; i++)
        {
            m_pHit[i] = 0;
        }
        m_nHit = 0;
        m_stBoost = BOOST_GAUGE_STATUS.CHARGING;
        m_curBoost = 1;
        m_curBoost_InBoostStatus = 1;
        m_cBoostGauge = 0f;
        m_cBoostGauge_InBoostStatus = 0f;
        m_tBoostUse = 0f;
        m_tBoostUse_Recovry = 1f;
        // Set true so the first read reports a change.
        m_bBoostChange = true;
        m_iComboBonusStep = COMBO_BONUS_STEP.NONE;
        m_lHitResult.Clear();
    }

    /// <summary>
    /// Stores the caller's arrays and dictionaries by reference, except that the five boost
    /// durations and the per-result recover times are copied; each duration is scaled by its
    /// level's weight, and only the EXCELLENT recover time is scaled.
    /// </summary>
    public void Init_GameDataTable(float[] pBoostChargeStep, float[] ptBoostUseLength, float[] pBoostChargeStepLength, Dictionary<HIT_RESULT, int> lAddedScore, Dictionary<HIT_RESULT, float> lAddedBoostGauge, Dictionary<HIT_RESULT, float> lAddedBoostRecoverTime, Dictionary<HIT_RESULT, int> lAddedHP, Dictionary<COMBO_BONUS_STEP, int> lComboBonus_Step, Dictionary<COMBO_BONUS_STEP, float> lComboBonus_Bonus, Dictionary<BMS_DIFFICULTY, float> lHPWeight_Plus, Dictionary<BMS_DIFFICULTY, float> lHPWeight_Minus, Dictionary<BMS_DIFFICULTY, float> lHPWeight_MinusAcc, float boostTimeWeight_X1, float boostTimeWeight_X2, float boostTimeWeight_X3, float boostTimeWeight_X4, float boostTimeWeight_X5, float boostTimeWeight_Excellent)
    {
        try
        {
            m_pBoostChargeStep = pBoostChargeStep;
            m_ptBoostUseLength[0] = ptBoostUseLength[0] * boostTimeWeight_X1;
            m_ptBoostUseLength[1] = ptBoostUseLength[1] * boostTimeWeight_X2;
            m_ptBoostUseLength[2] = ptBoostUseLength[2] * boostTimeWeight_X3;
            m_ptBoostUseLength[3] = ptBoostUseLength[3] * boostTimeWeight_X4;
            m_ptBoostUseLength[4] = ptBoostUseLength[4] * boostTimeWeight_X5;
            m_pBoostChargeStepLength = pBoostChargeStepLength;
            m_lAddedScore = lAddedScore;
            m_lAddedBoostGauge = lAddedBoostGauge;
            m_lAddedBoostRecoverTime[HIT_RESULT.EXCELLENT] = lAddedBoostRecoverTime[HIT_RESULT.EXCELLENT] * boostTimeWeight_Excellent;
            m_lAddedBoostRecoverTime[HIT_RESULT.GREAT] = lAddedBoostRecoverTime[HIT_RESULT.GREAT];
            m_lAddedBoostRecoverTime[HIT_RESULT.FAST] = lAddedBoostRecoverTime[HIT_RESULT.FAST];
            m_lAddedBoostRecoverTime[HIT_RESULT.SLOW] = lAddedBoostRecoverTime[HIT_RESULT.SLOW];
            m_lAddedBoostRecoverTime[HIT_RESULT.MISS] = lAddedBoostRecoverTime[HIT_RESULT.MISS];
            m_lAddedHP = lAddedHP;
            m_lComboBonus_Step = lComboBonus_Step;
            m_lComboBonus_Bonus = lComboBonus_Bonus;
            m_lHPWeight_Plus = lHPWeight_Plus;
            m_lHPWeight_Minus = lHPWeight_Minus;
            m_lHPWeight_MinusAcc = lHPWeight_MinusAcc;
        }
        catch (Exception)
        {
        }
    }

    public void SetUserData(string userName, int iTeam)
    {
        // Marks the slot live; Init_UserData reverts name, team and the live flag to none, -1 and
        // false.
        m_name = userName;
        m_iTeam = iTeam;
        m_bLive = true;
    }

    public bool IsLive()
    {
        return m_bLive;
    }

    public string GetUserName()
    {
        return m_name;
    }

    public int GetTeam()
    {
        return m_iTeam;
    }

    public void AddCombo(int nHit, HIT_RESULT hitResult)
    {
        // A MISS always counts as a single non-combo hit, whatever nHit was.
        if (hitResult == HIT_RESULT.MISS)
        {
            nHit = 0;
        }
        if (nHit > 0)
        {
            // During a boost each hit counts as m_curBoost hits; e.g. nHit 1 at level 3 adds 3 to
            // the combo and to the result's count.
            nHit *= GetComboMultipier();
            m_pHit[(int)hitResult] += nHit;
            m_nHit += nHit;
            m_accCombo += nHit;
            m_curCombo += nHit;
            if (m_curCombo > m_maxCombo)
            {
                m_maxCombo = m_curCombo;
            }
        }
        else
        {
            // An nHit of 0 or less with any result also lands here: one hit is counted and the
            // combo breaks.
            m_pHit[(int)hitResult]++;
            m_nHit++;
            m_curCombo = 0;
        }
        // flag becomes false when the combo still lies in the current step's band, from that
        // step's threshold up to the next step's, and the search below is then skipped; this needs
        // the next step to be a key in the table. At STEP5 the search always runs.
        bool flag = true;
        if (m_lComboBonus_Step[m_iComboBonusStep] <= m_curCombo && m_iComboBonusStep != COMBO_BONUS_STEP.STEP5 && m_curCombo < m_lComboBonus_Step[m_iComboBonusStep + 1])
        {
            flag = false;
        }
        if (flag)
        {
            // Chooses the step from scratch; e.g. with STEP1–STEP5 thresholds of 10, 30, 50, 100
            // and 200, a combo of 45 gives STEP2 and a combo of 0 gives NONE.
            if (m_curCombo < m_lComboBonus_Step[COMBO_BONUS_STEP.STEP1])
            {
                m_iComboBonusStep = COMBO_BONUS_STEP.NONE;
            }
            else if (m_curCombo < m_lComboBonus_Step[COMBO_BONUS_STEP.STEP2])
            {
                m_iComboBonusStep = COMBO_BONUS_STEP.STEP1;
            }
            else if (m_curCombo < m_lComboBonus_Step[COMBO_BONUS_STEP.STEP3])
            {
                m_iComboBonusStep = COMBO_BONUS_STEP.STEP2;
            }
            else if (m_curCombo < m_lComboBonus_Step[COMBO_BONUS_STEP.STEP4])
            {
                m_iComboBonusStep = COMBO_BONUS_STEP.STEP3;
            }
            else if (m_curCombo < m_lComboBonus_Step[COMBO_BONUS_STEP.STEP5])
            {
                m_iComboBonusStep = COMBO_BONUS_STEP.STEP4;
            }
            else
            {
                m_iComboBonusStep = COMBO_BONUS_STEP.STEP5;
            }
        }
    }

    /// <summary>
    /// The force setters overwrite one value and recompute nothing else: max combo, bonus step and
    /// hit totals stay as they were.
    /// </summary>
    public void SetCombo_Force_Current(int curCombo)
    {
        m_curCombo = curCombo;
    }

    public void SetCombo_Force_Max(int maxCombo)
    {
        m_maxCombo = maxCombo;
    }

    public void SetCombo_Force_Acc(int accCombo)
    {
        m_accCombo = accCombo;
    }

    public int GetCombo_Current()
    {
        return m_curCombo;
    }

    public int GetCombo_Max()
    {
        return m_maxCombo;
    }

    public int GetCombo_Acc()
    {
        return m_accCombo;
    }

    /// <summary>
    /// Unlike AddCombo, this leaves m_nHit unchanged.
    /// </summary>
    public void SetNumHit_Force(int nHit, HIT_RESULT hitResult)
    {
        m_pHit[(int)hitResult] = nHit;
    }

    public void SetNumHit_Force(int nHit)
    {
        m_nHit = nHit;
    }

    public int GetNumHit(HIT_RESULT hitResult)
    {
        return m_pHit[(int)hitResult];
    }

    public int GetNumHitTotal()
    {
        return m_nHit;
    }

    public void SetComboBonus(COMBO_BONUS_STEP comboBonusStep)
    {
        m_iComboBonusStep = comboBonusStep;
    }

    public COMBO_BONUS_STEP GetComboBonusStep()
    {
        return m_iComboBonusStep;
    }

    public float GetComboBonusRatio()
    {
        // Requires the table to hold the current step, including NONE.
        return m_lComboBonus_Bonus[m_iComboBonusStep];
    }

    public void AddScore(int nHit, HIT_RESULT hitResult)
    {
        // Points for the result × hits × boost level × bonus ratio, truncated; e.g. 100 × 1 × 2 ×
        // 1.5 = 300.
        tmpScore_1 = (int)(m_lAddedScore[hitResult] * nHit * GetComboMultipier() * GetComboBonusRatio());
        m_curScore += tmpScore_1;
        m_curScore_C += tmpScore_1;
        // Regroups the points: when C passes 467 it is folded with B into one amount, whole
        // multiples of 2365 move into A, and the rest splits back into B (by 467) and C. E.g. B 0
        // and C 500 give B 1 and C 33; B 5 and C 470 give 2805, so A rises by 1, then B 0 and C
        // 440. C can sit at exactly 467 because the test is strict.
        if (m_curScore_C > 467)
        {
            tmpScore_2 = m_curScore_B * 467 + m_curScore_C;
            if (tmpScore_2 > 2365)
            {
                m_curScore_A += tmpScore_2 / 2365;
                tmpScore_2 %= 2365;
            }
            m_curScore_B = tmpScore_2 / 467;
            m_curScore_C = tmpScore_2 % 467;
        }
    }

    public int GetScore()
    {
        return m_curScore;
    }

    public int GetScore_A()
    {
        return m_curScore_A;
    }

    public int GetScore_B()
    {
        return m_curScore_B;
    }

    public int GetScore_C()
    {
        return m_curScore_C;
    }

    /// <summary>
    /// Changes only the total; A, B and C keep their values.
    /// </summary>
    public void SetScore_Force(int score)
    {
        m_curScore = score;
    }

    public void AddHP(HIT_RESULT hitResult, BMS_DIFFICULTY curBMS_Diff)
    {
        // The table value for the result decides the branch, and zero changes nothing.
        int num = m_lAddedHP[hitResult];
        if (num > 0)
        {
            // A heal is weighted, then first pays back any pending penalty and shrinks the drain
            // by 20%; only once the penalty is fully repaid does the same heal also reach HP and
            // reset the drain. E.g. penalty -20 and heal 5 leave penalty -15 and HP unchanged,
            // while penalty -3 and heal 5 clear the penalty and add all 5 to HP.
            num = (int)((float)num * m_lHPWeight_Plus[curBMS_Diff]);
            if (m_penaltyHP < 0)
            {
                m_penaltyHP += num;
                m_accMinusedHP *= 0.8f;
                if (m_penaltyHP > 0)
                {
                    m_penaltyHP = 0;
                }
            }
            if (m_penaltyHP >= 0)
            {
                m_HP += num;
                m_accMinusedHP = 0f;
                if (m_HP > m_maxHP)
                {
                    // HP is capped at m_maxHP.
                    m_HP = m_maxHP;
                }
            }
        }
        else if (num < 0)
        {
            // Damage is weighted, added to the penalty and taken from HP together with the
            // truncated drain. The drain is 0 for the first hit, then becomes m_accMinusedHP_Start
            // and grows by 20% × the difficulty weight per further damaging hit; with weight 1 the
            // extra losses are 0, 5, 6 and then 7 (from -7.2).
            num = (int)((float)num * m_lHPWeight_Minus[curBMS_Diff]);
            m_penaltyHP += num;
            m_HP += num + (int)m_accMinusedHP;
            // A drain above -0.1 counts as inactive, which covers the 0 reset and values that
            // heals have decayed.
            if (m_accMinusedHP > -0.1f)
            {
                m_accMinusedHP = m_accMinusedHP_Start;
            }
            else
            {
                m_accMinusedHP += m_accMinusedHP * 0.2f * m_lHPWeight_MinusAcc[curBMS_Diff];
            }
            if (m_HP < 0)
            {
                // Zero is the only floor on HP.
                m_HP = 0;
            }
        }
    }

    public int GetHP()
    {
        return m_HP;
    }

    public float GetHPRatio()
    {
        // m_maxHP is 100 after Init_GameData, so this gives 0 to 1.
        return (float)m_HP / (float)m_maxHP;
    }

    public void AddBoostGauge(float deltaBoostGauge, float deltaBoostTime, int nHit, float boostChargeRatio)
    {
        // While charging, the main gauge gains half of delta × nHit × ratio; a negative total
        // drops it straight back to empty at level 1.
        if (m_stBoost == BOOST_GAUGE_STATUS.CHARGING)
        {
            m_cBoostGauge += deltaBoostGauge * (float)nHit * (1f / 2f) * boostChargeRatio;
            if (m_cBoostGauge < 0f)
            {
                m_cBoostGauge = 0f;
                m_curBoost = 1;
                m_tBoostUse = 0f;
                m_bBoostChange = true;
            }
            else if (m_cBoostGauge >= m_pBoostChargeStep[4])
            {
                // A full gauge is clamped to the last threshold and pinned at level 5.
                m_cBoostGauge = m_pBoostChargeStep[4];
                if (m_curBoost != 5)
                {
                    m_curBoost = 5;
                    m_tBoostUse = 0f;
                    m_bBoostChange = true;
                }
            }
            else
            {
                // Level L holds while the gauge is at or above threshold L-2 and below threshold
                // L-1, so the level first climbs and then falls back. E.g. with thresholds 10, 20,
                // 30, 40 and 50, a gauge of 25 at level 1 climbs to 3, and a gauge of 15 at level
                // 4 drops to 2. Any level change restarts m_tBoostUse.
                while (m_cBoostGauge >= m_pBoostChargeStep[m_curBoost - 1])
                {
                    m_curBoost++;
                    m_tBoostUse = 0f;
                    m_bBoostChange = true;
                    if (m_curBoost >= 5)
                    {
                        m_curBoost = 5;
                        m_tBoostUse = 0f;
                        m_bBoostChange = true;
                        break;
                    }
                }
                if (m_curBoost >= 2)
                {
                    while (m_cBoostGauge < m_pBoostChargeStep[m_curBoost - 2])
                    {
                        m_curBoost--;
                        m_tBoostUse = 0f;
                        m_bBoostChange = true;
                        if (m_curBoost < 2)
                        {
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            // During a boost each hit lowers the elapsed time by a running refund that grows by
            // deltaBoostTime per hit. Positive refunds are scaled by m_tBoostUse_Recovry, which
            // then falls by 20%; e.g. delta 1 and nHit 2 from factor 1 remove 1 and then 1.6.
            float num = 0f;
            for (int i = 0; i < nHit; i++)
            {
                num += deltaBoostTime;
                if (num > 0f)
                {
                    num *= m_tBoostUse_Recovry;
                    m_tBoostUse_Recovry *= 0.8f;
                }
                m_tBoostUse -= num;
            }
            // Elapsed time stops at 0, so refunds cannot push the remaining time past full.
            if (m_tBoostUse < 0f)
            {
                m_tBoostUse = 0f;
            }
            // The side gauge charges at the active level's rate without the halving and steps
            // through the same thresholds; it leaves m_tBoostUse alone.
            m_cBoostGauge_InBoostStatus += deltaBoostGauge * (float)m_curBoost * (float)nHit * boostChargeRatio;
            if (m_cBoostGauge_InBoostStatus < 0f)
            {
                m_cBoostGauge_InBoostStatus = 0f;
                m_curBoost_InBoostStatus = 1;
                m_bBoostChange = true;
            }
            else if (m_cBoostGauge_InBoostStatus >= m_pBoostChargeStep[4])
            {
                m_cBoostGauge_InBoostStatus = m_pBoostChargeStep[4];
                if (m_curBoost_InBoostStatus != 5)
                {
                    m_curBoost_InBoostStatus = 5;
                    m_bBoostChange = true;
                }
            }
            else
            {
                while (m_cBoostGauge_InBoostStatus >= m_pBoostChargeStep[m_curBoost_InBoostStatus - 1])
                {
                    m_curBoost_InBoostStatus++;
                    m_bBoostChange = true;
                    if (m_curBoost_InBoostStatus >= 5)
                    {
                        m_curBoost_InBoostStatus = 5;
                        m_bBoostChange = true;
                        break;
                    }
                }
                if (m_curBoost_InBoostStatus >= 2)
                {
                    while (m_cBoostGauge_InBoostStatus < m_pBoostChargeStep[m_curBoost_InBoostStatus - 2])
                    {
                        m_curBoost_InBoostStatus--;
                        m_bBoostChange = true;
                        if (m_curBoost_InBoostStatus < 2)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }

    public void UpdateBoost(float tDelta)
    {
        if (m_stBoost == BOOST_GAUGE_STATUS.USE)
        {
            // Time counts up; past the current level's duration, everything returns to charging at
            // level 1 with empty gauges.
            m_tBoostUse += tDelta;
            if (m_tBoostUse > m_ptBoostUseLength[m_curBoost - 1])
            {
                m_stBoost = BOOST_GAUGE_STATUS.CHARGING;
                m_curBoost = 1;
                m_cBoostGauge = 0f;
                m_curBoost_InBoostStatus = 1;
                m_cBoostGauge_InBoostStatus = 0f;
                m_tBoostUse = 0f;
                m_bBoostChange = true;
            }
            else
            {
                // Otherwise the main gauge is recomputed through rsqFunc.Interpolation from the
                // level's threshold, 0, the elapsed time and the duration; AddBoostGauge does not
                // charge it during a boost.
                m_cBoostGauge = rsqFunc.Interpolation(m_pBoostChargeStep[m_curBoost - 1], 0f, m_tBoostUse, m_ptBoostUseLength[m_curBoost - 1]);
            }
        }
    }

    public bool IsBoostUsable()
    {
        // Matches the tests UseBoost makes: any level above 1 while charging, or during a boost a
        // side level above 1 that is either 5 or above the active level.
        if (m_stBoost == BOOST_GAUGE_STATUS.CHARGING)
        {
            if (m_curBoost > 1)
            {
                return true;
            }
        }
        else if (m_curBoost_InBoostStatus > 1 && (m_curBoost_InBoostStatus == 5 || m_curBoost_InBoostStatus > m_curBoost))
        {
            return true;
        }
        return false;
    }

    public bool UseBoost()
    {
        if (m_stBoost == BOOST_GAUGE_STATUS.CHARGING)
        {
            if (m_curBoost > 1)
            {
                // Starts the stored level: the timer and refund factor restart, both gauges are
                // emptied, and that level's count rises.
                m_tBoostUse = 0f;
                m_stBoost = BOOST_GAUGE_STATUS.USE;
                m_bBoostChange = true;
                m_tBoostUse_Recovry = 1f;
                float num = 0f;
                num = ((m_curBoost == 2) ? (m_cBoostGauge / m_pBoostChargeStepLength[m_curBoost - 2]) : ((m_cBoostGauge - m_pBoostChargeStep[m_curBoost - 3]) / m_pBoostChargeStepLength[m_curBoost - 2]));
                m_cBoostGauge_InBoostStatus = 0f;
                m_cBoostGauge = 0f;
                m_curBoost_InBoostStatus = 1;
                switch (m_curBoost)
                {
                    case 2:
                        m_nBoost_X2++;
                        break;
                    case 3:
                        m_nBoost_X3++;
                        break;
                    case 4:
                        m_nBoost_X4++;
                        break;
                    case 5:
                        m_nBoost_X5++;
                        break;
                }
                return true;
            }
        }
        else if (m_curBoost_InBoostStatus > 1 && (m_curBoost_InBoostStatus == 5 || m_curBoost_InBoostStatus > m_curBoost))
        {
            // Chains into the higher side level, and the elapsed time restarts against the new
            // level's duration; UpdateBoost recomputes the main gauge.
            m_tBoostUse = 0f;
            m_stBoost = BOOST_GAUGE_STATUS.USE;
            m_bBoostChange = true;
            m_tBoostUse_Recovry = 1f;
            float num2 = 0f;
            num2 = ((m_curBoost_InBoostStatus == 2) ? (m_cBoostGauge_InBoostStatus / m_pBoostChargeStepLength[m_curBoost_InBoostStatus - 2]) : ((m_cBoostGauge_InBoostStatus - m_pBoostChargeStep[m_curBoost_InBoostStatus - 3]) / m_pBoostChargeStepLength[m_curBoost_InBoostStatus - 2]));
            m_cBoostGauge_InBoostStatus = (int)(m_pBoostChargeStep[0] * num2);
            m_cBoostGauge_InBoostStatus = 0f;
            m_curBoost = m_curBoost_InBoostStatus;
            m_curBoost_InBoostStatus = 1;
            switch (m_curBoost)
            {
                case 2:
                    m_nBoost_X2++;
                    break;
                case 3:
                    m_nBoost_X3++;
                    break;
                case 4:
                    m_nBoost_X4++;
                    break;
                case 5:
                    m_nBoost_X5++;
                    break;
            }
            return true;
        }
        // Returns false with no state change when neither test holds.
        return false;
    }

    public float GetBoostGauge_Ratio()
    {
        if (m_stBoost == BOOST_GAUGE_STATUS.CHARGING)
        {
            // Fill within the current band; e.g. thresholds 10 and 20 with band width 10 and a
            // gauge of 15 at level 2 give 0.5, and level 5 is always full.
            switch (m_curBoost)
            {
                case 1:
                    return m_cBoostGauge / m_pBoostChargeStep[0];
                case 2:
                    return (m_cBoostGauge - m_pBoostChargeStep[0]) / m_pBoostChargeStepLength[0];
                case 3:
                    return (m_cBoostGauge - m_pBoostChargeStep[1]) / m_pBoostChargeStepLength[1];
                case 4:
                    return (m_cBoostGauge - m_pBoostChargeStep[2]) / m_pBoostChargeStepLength[2];
                case 5:
                    return 1f;
                default:
                    return 1f;
            }
        }
        if (m_curBoost_InBoostStatus == 5)
        {
            return 1f;
        }
        // A side level not above the active one is shown against the active level's threshold; a
        // higher one is shown as progress in its own band.
        if (m_curBoost_InBoostStatus <= m_curBoost)
        {
            return m_cBoostGauge_InBoostStatus / m_pBoostChargeStep[m_curBoost - 1];
        }
        switch (m_curBoost_InBoostStatus)
        {
            case 1:
                return m_cBoostGauge_InBoostStatus / m_pBoostChargeStep[0];
            case 2:
                return (m_cBoostGauge_InBoostStatus - m_pBoostChargeStep[0]) / m_pBoostChargeStepLength[0];
            case 3:
                return (m_cBoostGauge_InBoostStatus - m_pBoostChargeStep[1]) / m_pBoostChargeStepLength[1];
            case 4:
                return (m_cBoostGauge_InBoostStatus - m_pBoostChargeStep[2]) / m_pBoostChargeStepLength[2];
            case 5:
                return 1f;
            default:
                return 1f;
        }
    }

    public float GetBoostRemainedTime()
    {
        // Gives the fraction of the duration left, from 1 at the start down to 0, and gives 0
        // while charging or once expired.
        if (m_stBoost == BOOST_GAUGE_STATUS.CHARGING)
        {
            return 0f;
        }
        if (m_tBoostUse < m_ptBoostUseLength[m_curBoost - 1])
        {
            return 1f - m_tBoostUse / m_ptBoostUseLength[m_curBoost - 1];
        }
        return 0f;
    }

    public BOOST_VALUE GetBoostValue()
    {
        if (m_stBoost == BOOST_GAUGE_STATUS.CHARGING)
        {
            // While charging, levels 1–5 map directly; during a boost the level is 2–5, and any
            // other value falls back to X2.
            switch (m_curBoost)
            {
                case 1:
                    return BOOST_VALUE.CHARGE_X1;
                case 2:
                    return BOOST_VALUE.CHARGE_X2;
                case 3:
                    return BOOST_VALUE.CHARGE_X3;
                case 4:
                    return BOOST_VALUE.CHARGE_X4;
                case 5:
                    return BOOST_VALUE.CHARGE_X5;
                default:
                    return BOOST_VALUE.CHARGE_X1;
            }
        }
        switch (m_curBoost)
        {
            case 2:
                return BOOST_VALUE.USE_X2;
            case 3:
                return BOOST_VALUE.USE_X3;
            case 4:
                return BOOST_VALUE.USE_X4;
            case 5:
                return BOOST_VALUE.USE_X5;
            default:
                return BOOST_VALUE.USE_X2;
        }
    }

    public BOOST_VALUE_SUB GetBoostValue_Sub()
    {
        // NONE while charging; during a boost it reports the side level.
        if (m_stBoost == BOOST_GAUGE_STATUS.CHARGING)
        {
            return BOOST_VALUE_SUB.NONE;
        }
        switch (m_curBoost_InBoostStatus)
        {
            case 1:
                return BOOST_VALUE_SUB.CHARGE_IN_USING_X1;
            case 2:
                return BOOST_VALUE_SUB.CHARGE_IN_USING_X2;
            case 3:
                return BOOST_VALUE_SUB.CHARGE_IN_USING_X3;
            case 4:
                return BOOST_VALUE_SUB.CHARGE_IN_USING_X4;
            case 5:
                return BOOST_VALUE_SUB.CHARGE_IN_USING_X5;
            default:
                return BOOST_VALUE_SUB.CHARGE_IN_USING_X1;
        }
    }

    public bool IsSubBoostAvailable()
    {
        // Outside a boost every reset holds the side level at 1, so this is false there.
        return m_curBoost_InBoostStatus == 5 || (m_curBoost_InBoostStatus > m_curBoost && m_curBoost_InBoostStatus >= 2);
    }

    public bool IsBoostChange()
    {
        return m_bBoostChange;
    }

    public void SetBoostChangeAdapt()
    {
        m_bBoostChange = false;
    }

    public int GetComboMultipier()
    {
        // 1 while charging, otherwise the active level; AddCombo and AddScore both multiply by it.
        if (m_stBoost == BOOST_GAUGE_STATUS.CHARGING)
        {
            return 1;
        }
        return m_curBoost;
    }

    public bool IsBoostActive()
    {
        return m_stBoost == BOOST_GAUGE_STATUS.USE;
    }

    public int GetNumBoostUse(int iBoost)
    {
        // Uses per level 2–5; any other number returns 0.
        switch (iBoost)
        {
            case 2:
                return m_nBoost_X2;
            case 3:
                return m_nBoost_X3;
            case 4:
                return m_nBoost_X4;
            case 5:
                return m_nBoost_X5;
            default:
                return 0;
        }
    }

    public int GetBoostChargedValue()
    {
        // The level the player could spend next: the main level while charging, the side level
        // during a boost.
        if (m_stBoost == BOOST_GAUGE_STATUS.CHARGING)
        {
            return m_curBoost;
        }
        return m_curBoost_InBoostStatus;
    }

    public BOOST_GAUGE_STATUS GetBoostGaugeStatus()
    {
        return m_stBoost;
    }

    public void AddHitResult(HIT_RESULT hitResult)
    {
        // Appends in call order; nothing here caps the length.
        m_lHitResult.Add(hitResult);
    }

    public List<HIT_RESULT> GetHitResults()
    {
        // Returns the internal list itself, so callers see later additions and the clear in
        // Init_GameData.
        return m_lHitResult;
    }
}
