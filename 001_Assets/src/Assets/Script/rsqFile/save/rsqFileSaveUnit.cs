/*
 * Holds one user's saved profile and play statistics as public fields. These cover identity
 * strings, play time and score totals, per-rank and per-difficulty counters, special play records,
 * versus results, owned gamer cards, level, quest progress, recent songs and daily play records.
 * The constructor and InitSaveData set the same defaults: "none" for text fields, zero for
 * counters and a single owned basic white card. InitSaveData also zeroes the play, clear and
 * game-over totals and the last play date, which the constructor leaves at the language default of
 * zero. Owned gamer cards travel as a "/"-separated code string through SetGamerCardData and
 * GetGamerCardPackedCode.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class rsqFileSaveUnit
{
    // 저장정보
    public string m_userID = string.Empty;
    public string m_userNick = string.Empty;
    public string m_userImagePath = string.Empty;
    public string m_instanceID = string.Empty;
    public string m_birthDate = string.Empty;

    public int m_lastNote;
    public int m_lastCubic;

    /// <summary>
    /// Total play time is split across separate seconds, minutes and hours fields.
    /// </summary>
    public int m_record_tPlay_Sec_Total;
    public int m_record_tPlay_Min_Total;
    public int m_record_tPlay_Hour_Total;
    /// <summary>
    /// Seven rank counters, zeroed by both the constructor and InitSaveData.
    /// </summary>
    public int[] m_record_TotalNumRank = new int[7];

    public int m_record_TotalCombo;
    public int m_record_TotalScore;
    public int m_record_TotalPlay;
    public int m_record_TotalClear;
    public int m_record_TotalGameOver;

    public bool m_bViewTutorial;

    /// <summary>
    /// One play counter per difficulty, three in all.
    /// </summary>
    public int[] m_nPlayPerDifficulty = new int[3];

    public bool m_bRecord_1000Combo_InPlay;
    public bool m_bRecord_30Miss_InPlay;
    public bool m_bRecord_EnterIntoMySpace;
    public bool m_bRecord_EndWithBoostX5;
    public bool m_bRecord_EndWithAllBoost;

    public int m_lastPlayDate_Day;
    public int m_lastPlayDate_Month;
    public int m_lastPlayDate_Year;

    // 경쟁모드 데이터 : 0.7.1추가 
    public int m_net_VS_Win;
    public int m_net_VS_Draw;
    public int m_net_VS_Lose;
    public int m_online_vp;
    public bool m_bOnline_Use_ProfileFile;

    // 겜카 : 0.7.1추가
    public GAMER_CARD_TYPE m_curGamerCard = GAMER_CARD_TYPE.B_0_BASIC_WHITE;
    /// <summary>
    /// Holds just the basic white card after construction or InitSaveData, and SetCurrentGamerCard
    /// only accepts cards in this list.
    /// </summary>
    public List<GAMER_CARD_TYPE> m_lOwnGamerCard = new List<GAMER_CARD_TYPE>();

    // EXP 및 단계 : 0.7.1추가
    public int m_exp;
    public int m_level;

    // 유저 풀어낸 퀘스트 : 0.7.1 추가
    public List<int> m_lOpenedQuest = new List<int>();
    public List<int> m_lPassedQuest = new List<int>();
    public List<int> m_lClearedQuest = new List<int>();

    // 최근 플레이 기록 : 0.7.1 추가
    public List<string> m_lLastPlayedMID = new List<string>();

    // 유저 플레이 누적 데이터 : 0.7.8추가
    public List<rsqFileSaveUnit_PlayRecord> m_lPlayRecord = new List<rsqFileSaveUnit_PlayRecord>();

    public PLAYER_AUTH_TYPE m_playerType;
    public PLAYER_GENDER m_gender;
    
    public rsqFileSaveUnit()
    {
        m_userID = "none";
        m_userNick = "none";
        m_userImagePath = "nont";

        m_lastNote = 0;
        m_lastCubic = 0;
        m_record_tPlay_Sec_Total = 0;
        m_record_tPlay_Min_Total = 0;
        m_record_tPlay_Hour_Total = 0;
        m_record_TotalCombo = 0;
        m_record_TotalScore = 0;

        for (int i = 0; i < 7; ++i)
        {
            m_record_TotalNumRank[i] = 0;
        }

        m_bViewTutorial = false;

        for (int i = 0; i < 3; ++i)
        {
            m_nPlayPerDifficulty[i] = 0;
        }
                
        m_bRecord_1000Combo_InPlay = false;
        m_bRecord_30Miss_InPlay = false;
        m_bRecord_EnterIntoMySpace = false;
        m_bRecord_EndWithBoostX5 = false;
        m_bRecord_EndWithAllBoost = false;

        // 0.7.1 추가 항목들. 
        m_net_VS_Win = 0;
        m_net_VS_Draw = 0;
        m_net_VS_Lose = 0;
        m_online_vp = 0;
        m_bOnline_Use_ProfileFile = true;

        // 게임카드 정보
        m_curGamerCard = GAMER_CARD_TYPE.B_0_BASIC_WHITE;
        // Clear followed by Add leaves exactly one owned card, the same default that
        // m_curGamerCard holds.
        m_lOwnGamerCard.Clear();
        m_lOwnGamerCard.Add(m_curGamerCard);

        // EXP 및 단계
        m_exp = 0;
        m_level = 1;

        m_lOpenedQuest.Clear();
        m_lPassedQuest.Clear();
        m_lClearedQuest.Clear();
        m_lLastPlayedMID.Clear();

        m_lPlayRecord.Clear();

        // 계정 바인딩 관련
        m_userImagePath = "none";
        m_instanceID = "none";
        m_playerType = PLAYER_AUTH_TYPE.NONE;
        m_birthDate = "none";
        m_gender = PLAYER_GENDER.UNKNOWN;       
    }

    /// <summary>
    /// Resets an existing object in place. The lists are cleared rather than replaced, so
    /// references held elsewhere see them empty.
    /// </summary>
    public void InitSaveData()
    {
        m_userID = "none";
        m_userNick = "none";
        m_userImagePath = "none";

        m_lastNote = 0;
        m_lastCubic = 0;
        m_record_tPlay_Sec_Total = 0;
        m_record_tPlay_Min_Total = 0;
        m_record_tPlay_Hour_Total = 0;

        for (int i = 0; i < 7; ++i)
        {
            m_record_TotalNumRank[i] = 0;
        }

        m_record_TotalCombo = 0;
        m_record_TotalScore = 0;

        m_record_TotalPlay = 0;
        m_record_TotalClear = 0;
        m_record_TotalGameOver = 0;

        m_bViewTutorial = false;

        for (int i = 0; i < 3; ++i)
        {
            m_nPlayPerDifficulty[i] = 0;
        }
                
        m_bRecord_1000Combo_InPlay = false;
        m_bRecord_30Miss_InPlay = false;
        m_bRecord_EnterIntoMySpace = false;
        m_bRecord_EndWithBoostX5 = false;
        m_bRecord_EndWithAllBoost = false;

        m_bViewTutorial = false;

        m_lastPlayDate_Day = 0;
        m_lastPlayDate_Month = 0;
        m_lastPlayDate_Year = 0;

        // 0.7.1 추가 항목들. 
        m_net_VS_Win = 0;
        m_net_VS_Draw = 0;
        m_net_VS_Lose = 0;
        m_online_vp = 0;
        m_bOnline_Use_ProfileFile = true;

        // 게임카드 정보
        m_curGamerCard = GAMER_CARD_TYPE.B_0_BASIC_WHITE;
        m_lOwnGamerCard.Clear();
        m_lOwnGamerCard.Add(m_curGamerCard);

        // EXP 및 단계
        m_exp = 0;
        m_level = 1;

        m_lOpenedQuest.Clear();
        m_lPassedQuest.Clear();
        m_lClearedQuest.Clear();
        m_lLastPlayedMID.Clear();

        m_lPlayRecord.Clear();

        // 계정 바인딩 관련
        m_userImagePath = "none";
        m_instanceID = "none";
        m_playerType = PLAYER_AUTH_TYPE.NONE;
        m_birthDate = "none";
        m_gender = PLAYER_GENDER.UNKNOWN;
    }

    public void SetGamerCardData(string gamerCardCodes)
    {
        // Empty pieces are dropped, so the trailing "/" from GetGamerCardPackedCode adds nothing;
        // "X/Y/" yields two codes.
        string[] splitCodes = gamerCardCodes.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < splitCodes.Length; ++i)
        {
            GAMER_CARD_TYPE dataType = rsqGamerCard.GetGamerCardType(splitCodes[i]);

            // 이전에 포함되었는지 여부 확인하고 저장.
            if (dataType != GAMER_CARD_TYPE.NONE && 
                dataType != GAMER_CARD_TYPE.NUM && 
                IsExistGamerCard(dataType) == false)
            {
                // Cards are appended to those already owned. Codes that map to NONE or NUM, and
                // cards already owned, are skipped.
                m_lOwnGamerCard.Add(dataType);
            }
        }
    }

    public string GetGamerCardPackedCode()
    {
        string totalCode = string.Empty;
        for (int i = 0; i < m_lOwnGamerCard.Count; ++i)
        {
            // Every code is followed by "/", including the last, so two cards give "X/Y/".
            totalCode += rsqGamerCard.GetGamerCardCode(m_lOwnGamerCard[i]) + "/";
        }

        return totalCode;
    }

    public void AddGamerCard(GAMER_CARD_TYPE gamerCardType)
    {
        // A card already owned is ignored, so this path adds no duplicates.
        if (IsExistGamerCard(gamerCardType) == false)
        {
            m_lOwnGamerCard.Add(gamerCardType);
        }
    }

    public bool SetCurrentGamerCard(GAMER_CARD_TYPE gamerCardType)
    {
        // Returns false and leaves the current card unchanged when the card is not owned.
        if (IsExistGamerCard(gamerCardType))
        {
            m_curGamerCard = gamerCardType;
            return true;
        }

        return false;
    }

    public bool IsExistGamerCard(GAMER_CARD_TYPE gamerCardType)
    {
        return m_lOwnGamerCard.Contains(gamerCardType);
    }
}
