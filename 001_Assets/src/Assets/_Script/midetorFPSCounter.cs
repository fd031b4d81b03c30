/*
 * Tracks frames per second from each frame's Time.deltaTime, but publishes a new value only once
 * per update interval, so the shown number stays readable. Update must be called once per frame.
 * Frames shorter than 0.001 seconds count as 0 FPS.
 */
using UnityEngine;

public class midetorFPSCounter
{
    private float m_FPS;
    private float m_printedFPS;
    private float m_ctFPSUpdate;
    private float m_updateTime = 0.5f;

    public midetorFPSCounter()
    {
        m_FPS = 0.0f;
        m_printedFPS = 0.0f;
        m_ctFPSUpdate = 0;
    }

    public void SetCountUpdateTime(float updateTime)
    {
        m_updateTime = updateTime;
    }

    public void Update()
    {
        if (Time.deltaTime > 0.001f)
            m_FPS = 1.0f / Time.deltaTime;
        else
            m_FPS = 0;

        m_ctFPSUpdate += Time.deltaTime;
        if (m_ctFPSUpdate > m_updateTime)
        {
            // Subtracting keeps the overshoot. At 0.2-second frames and a 0.5 interval, the third
            // frame brings the total to 0.6, leaves 0.1, and publishes 5 FPS.
            m_ctFPSUpdate -= m_updateTime;
            m_printedFPS = m_FPS;
        }
    }

    public float FPS
    {
        get
        {
            return m_printedFPS;
        }
    }
}
