/*
 * Holds one leaderboard row: rank, user ID, nickname, score and accuracy.
 */
using UnityEngine;

public class rsqFileUserRankUnit
{
    public int m_score;
    public int m_accuracy;
    /// <summary>
    /// -1 marks an unset rank; Init restores this value and clears the other fields.
    /// </summary>
    public int m_rank = -1;
    public string m_ID = string.Empty;
    public string m_NickName = string.Empty;

    public rsqFileUserRankUnit(int Rank, string ID, string NickName, int Score, int Accuracy)
    {
        m_rank = Rank;
        m_ID = ID;
        m_NickName = NickName;
        m_score = Score;

        m_accuracy = Accuracy;
    }

    public void Init()
    {
        m_rank = -1;
        m_ID = string.Empty;
        m_NickName = string.Empty;
        m_score = 0;

        m_accuracy = 0;
    }
};
