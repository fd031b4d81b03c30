/*
 * Pairs an rsqGameUserData reference with a rank and a live flag; Init resets them to null, -1 and
 * false, and only the rank has a setter here.
 */
using UnityEngine;

public class rsqUserDataMapper
{
    private rsqGameUserData m_pUserData;

    public rsqGameUserData USER_DATA
    {
        get
        {
            return m_pUserData;
        }
    }

    private int m_rank;

    public int RANK
    {
        get
        {
            return m_rank;
        }
    }

    private bool m_bLive;

    public rsqUserDataMapper()
    {
        Init();
    }

    public void Init()
    {
        m_pUserData = null;
        m_rank = -1;
        m_bLive = false;
    }

    public void SetRank(int rank)
    {
        m_rank = rank;
    }

    public bool IsLive()
    {
        return m_bLive;
    }
}
