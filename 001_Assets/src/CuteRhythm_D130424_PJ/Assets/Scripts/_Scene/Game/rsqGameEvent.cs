/*
 * Runs a timed game event driven by frame time. Update adds Time.deltaTime to a lifetime timer and
 * a loop timer each frame. Once the lifetime passes m_tEffect, m_loopType decides which of the
 * m_bLive and m_bUpdate flags are cleared. For loop types 1 and 3, the loop timer also wraps.
 * Subclasses supply Initialize, which the constructor calls, and the empty UpdateEffect and
 * SetActive hooks.
 */
using UnityEngine;

public class rsqGameEvent
{
    //--------------------------------------------------------------------------------------------
    //-  Protected Variables..                                                                   -
    //--------------------------------------------------------------------------------------------
    protected int   m_eventType;
    protected int   m_loopType;

    protected bool  m_bLive = true;
    protected bool  m_bUpdate = true;
    /// <summary>
    /// Seconds of lifetime before the loop-type rule applies, since it is compared against summed
    /// Time.deltaTime.
    /// </summary>
    protected float m_tEffect = 2;
    protected float m_tLive;
    protected float m_tLoop;
    protected float m_tLoopLength = 1;
    //--------------------------------------------------------------------------------------------
    //-  Method..                                                                                -
    //--------------------------------------------------------------------------------------------
    public rsqGameEvent() {
        // Virtual call from the base constructor: an override runs before the derived constructor
        // body, so it can use derived field initializers but not values set in that body.
        Initialize();
    }

    public void Update() {
        UpdateEffectTime();
    }

    private void UpdateEffectTime() {
        m_tLive += Time.deltaTime;
        m_tLoop += Time.deltaTime;

        // This is checked on every frame after the limit is passed, so the flags for each type are
        // written again each frame rather than once.
        if (m_tLive > m_tEffect) {
            switch (m_loopType) {
            case 0://Once
                                m_bLive = false;
                                m_bUpdate = false;

                break;
            case 1://Once + Destroy
                m_bLive = false;
                break;
            case 2://Loop one
                m_bUpdate = false;
                break;
            case 3://Loop infinite
                break;
            }
        }

        if (m_tLoop > m_tLoopLength) {
            //1, 3
            if (m_loopType == 1 || m_loopType == 3) //Once + Destroy, Loop infinite
            {
                // Subtracting keeps the overshoot. With length 1 and m_tLoop at 1.02, the next
                // cycle starts at 0.02 instead of 0, so cycles do not drift.
                m_tLoop -= m_tLoopLength;
            }
        }

    }

    public bool IsLive() {
        return m_bLive;
    }

    /// <summary>
    /// Fraction of the current loop cycle. With the default length of 1 this is just m_tLoop.
    /// </summary>
    private float GetTimeITPL() {
        return m_tLoop / m_tLoopLength;
    }

    protected virtual void Initialize() {
    }
    protected virtual void UpdateEffect() {
    }

    public virtual void SetActive(int param1, int param2, int param3, int param4) {
    }
}
