/*
 * Shows one line segment between two grid keys of a drag note and fades it by the game clock.
 * SetLine must first supply four phase times and the two keys. st_ready hides the children and
 * picks the rsqDragLineController. The line fades in from m_tStart to m_tLiveStart, holds full
 * alpha until m_tLiveEnd and fades out by m_tEnd, and st_end destroys the object.
 */
using System.IO.IsolatedStorage;
using LitJson;
using UnityEngine;

public class rsqGameNoteDragLine : rsqUnity
{
    public rsqGameTotalSystem gameBase;

    private float m_tPlay;

    /// <summary>
    /// Phase boundaries: ready waits on m_tStart, live-in on m_tLiveStart, live on m_tLiveEnd and
    /// live-out on m_tEnd.
    /// </summary>
    private float m_tStart;
    private float m_tLiveStart;
    private float m_tLiveEnd;
    private float m_tEnd;

    private float m_length;
    private float m_rotate;

    private int m_keyA;
    private int m_keyB;

    /// <summary>
    /// Taken from the children once in st_ready. Later states use it with no null check.
    /// </summary>
    private rsqDragLineController m_effect;

    private enum STATE : int
    {
        ST_READY = 0,
        ST_LIVE_IN,
        ST_LIVE,
        ST_LIVE_OUT,
    }

    protected override void Initialize()
    {
        AddState((int)STATE.ST_READY, this.st_ready);
        AddState((int)STATE.ST_LIVE_IN, this.st_live_in);
        AddState((int)STATE.ST_LIVE, this.st_live);
        AddState((int)STATE.ST_LIVE_OUT, this.st_live_out);

        SetStartState((int)STATE.ST_READY);
    }

    private void st_ready()
    {
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

        // Create Effect
        if (m_bFirstFrame)
        {
            // If several children carry an rsqDragLineController, the last one is kept.
            LinkUnityFromChildren();
            foreach (rsqUnity child in m_lChildUnity)
            {
                if (child.m_transform.renderer != null)
                {
                    child.m_transform.renderer.enabled = false;
                }

                rsqDragLineController e = child.GetComponent<rsqDragLineController>();
                if (e != null)
                {
                    m_effect = e;
                }
            }
        }

        // The test is strictly greater, so at exactly m_tStart the line keeps waiting.
        if (m_tPlay > m_tStart)
        {
            ChangeObjState((int)STATE.ST_LIVE_IN);
        }
    }

    private void st_live_in()
    {
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

        if (m_bFirstFrame)
        {
            // Undoes the hiding from st_ready, but only for the effect's own renderer.
            m_effect.transform.renderer.enabled = true;
            m_effect.SetLineSlope(-1);
            m_effect.SetAlphaCurrent(0);

            CalculateLineForm();
        }

        // Example: m_tStart 2 and m_tLiveStart 2.5 at a clock of 2.25 pass elapsed 0.25 of a 0.5
        // span, heading from 0 to 2. A clock already at or past m_tLiveStart skips straight to
        // alpha 2 and ST_LIVE.
        if (m_tPlay < m_tLiveStart) {
            float alpha = rsqFunc.Interpolation(0, 2, m_tPlay - m_tStart, m_tLiveStart - m_tStart);
            m_effect.SetAlphaCurrent(alpha);
        } else {
            m_effect.SetAlphaCurrent(2f);
            ChangeObjState((int)STATE.ST_LIVE);
        }
    }

    private void st_live()
    {
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

        if (m_bFirstFrame)
        {
            m_effect.SetLineSlope(0);
            m_effect.SetAlphaCurrent(2);
        }
        
        if (m_tPlay > m_tLiveEnd)
        {
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
    }
    
    private void st_live_out()
    {
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

        if (m_bFirstFrame)
        {
            // The fade-out begins at 1 rather than the 2 held in ST_LIVE, then heads to -1 across
            // the span from m_tLiveEnd to m_tEnd.
            m_effect.SetLineSlope(1);
            m_effect.SetAlphaCurrent(1);
        }
        
        if (m_tPlay < m_tEnd) {
            float alpha = rsqFunc.Interpolation(1f, -1f, m_tPlay - m_tLiveEnd, m_tEnd - m_tLiveEnd);
            m_effect.SetAlphaCurrent(alpha);
        } else {
            // Sets the exact -1 on the final frame instead of the last interpolated value.
            m_effect.SetAlphaCurrent(-1);
            ChangeObjState(200);
        }
    }
    
    protected override void st_end()
    {
        if (m_bFirstFrame) {
            DestroyMySelf();
        }
    }

    public void SetLine(float tStart, float tLiveStart, float tLiveEnd, float tEnd, int keyA, int keyB) {
        m_tStart = tStart;
        m_tLiveStart = tLiveStart;
        m_tLiveEnd = tLiveEnd;
        m_tEnd = tEnd;
        m_keyA = keyA;
        m_keyB = keyB;
    }

    private void CalculateLineForm() {
    }
}
