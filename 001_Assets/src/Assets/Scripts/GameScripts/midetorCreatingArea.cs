/*
 * Moves an area along the line between its center and side marker transforms, driven by the value
 * m_itpCur: 0 is the center marker, 1 the side marker and 0.5 the resting point. AddForce pushes
 * an acceleration toward either end, and Move integrates it each live frame. Once the push has
 * faded, Move walks the value back to 0.5 at a fixed speed, and the area also exposes the
 * positions of its end markers by index.
 */
using UnityEngine;

public class midetorCreatingArea : midetorUnity
{
    public midetorGameTotalSystem gameBase = null;
    public midetorTagController[] endPos = new midetorTagController[8];
    public midetorTagController areaMovePosCenter;
    public midetorTagController areaMovePosSide;

    public float recoveryVelocity = 0.5f; 
    public float maxPoweredAccel = 3.0f; //time/time/time
    public float unitPoweredAccel = 0.5f; //time/time/time

    public CREATING_AREA areaID;

    /// <summary>
    /// These fields start at 0, so the area begins at the center marker and recovers to 0.5 in 1 s
    /// at the default recoveryVelocity 0.5.
    /// </summary>
    float m_itpCur;
    float m_itpCurVel;
    float m_itpAddedAcc;
    float m_itpRecovery;
    
    protected override void Initialize()
    {
        AddState((byte)STATE.ST_LIVE, new STATE_FUNC(_state_live));
        AddState((byte)STATE.ST_LIVE_OUT, new STATE_FUNC(_state_live_out));

        SetStartState((byte)STATE.ST_LIVE);
    }

    private enum STATE
    {
        ST_LIVE,
        ST_LIVE_OUT
    }

    void _state_live()
    {
        Move();
    }

    void _state_live_out()
    {
        DestroyMySelf();
    }

    void Move()
    {
        if (Mathf.Abs(m_itpAddedAcc) > 0.01f)
        {
            m_itpCurVel += m_itpAddedAcc * Time.deltaTime;
            m_itpCur += (m_itpCurVel * Time.deltaTime);
            m_itpCur = midetorFunc.GetRangedValue(m_itpCur, 0.0f, 1.0f);
            // The push fades by unitPoweredAccel per second, so a single push of 0.5 lasts about a
            // second before the recovery branch takes over; the velocity gained is kept while the
            // value is clamped at 0 or 1.
            m_itpAddedAcc = Mathf.MoveTowards(m_itpAddedAcc, 0.0f, unitPoweredAccel * Time.deltaTime);
        }
        else  //When There Is No Force
        {
            m_itpAddedAcc = 0;

            if (m_itpCur > 0.5f)
            {
                m_itpCurVel = -recoveryVelocity;
            }
            else if (m_itpCur < 0.5f)
            {
                m_itpCurVel = recoveryVelocity;
            }
            m_itpCur += (m_itpCurVel * Time.deltaTime);
            // Snaps to exactly 0.5 once this frame's step crosses it, so recovery never
            // overshoots.
            if ((m_itpCur > 0.5f && m_itpCurVel > 0) || (m_itpCur < 0.5f && m_itpCurVel < 0))
            {
                m_itpCur = 0.5f;
                m_itpCurVel = 0;
            }
        }

        m_transform.position = midetorFunc.Interpolation(areaMovePosCenter.m_transform.position, areaMovePosSide.m_transform.position, m_itpCur, 1.0f);
    }

    public void AddForce(bool bMoveToSide)
    {
        if (bMoveToSide)
        {
            // Repeated pushes stack in steps of unitPoweredAccel, bounded through midetorFunc by
            // maxPoweredAccel, or by -maxPoweredAccel in the other direction.
            m_itpAddedAcc = midetorFunc.GetRangedValue_Max(m_itpAddedAcc + unitPoweredAccel, maxPoweredAccel);
        }
        else
        {
			m_itpAddedAcc = midetorFunc.GetRangedValue_Min(m_itpAddedAcc - unitPoweredAccel, -maxPoweredAccel);
        }
    }

    public Vector3 GetEndPosition(int key)
    {
        // key indexes the eight-slot endPos array.
        return endPos[key].m_transform.position;
    }
}
