/*
 * Draws one fading line segment between two world points. A four-phase state machine drives it
 * from the shared game clock. SetLine must supply the four phase times and both endpoints before
 * the first update. The line stays hidden until m_tStart, fades in by m_tArriveStart and holds at
 * full alpha until m_tArriveEnd. It then fades out by m_tEnd, and st_end destroys the object on
 * its first frame.
 */
using System.IO.IsolatedStorage;
using LitJson;
using UnityEngine;

public class rsqGameCircleEndDragLine : rsqUnity
{
    /// <summary>
    /// Source of the play clock. Every state reads SYS_GAME.GetCurrentTime() from it, so it must be
    /// assigned before the first update.
    /// </summary>
    public rsqGameTotalSystem gameBase;

    private float m_tPlay;

    /// <summary>
    /// Phase boundaries set by SetLine: ready waits on m_tStart, live-in on m_tArriveStart, live on
    /// m_tArriveEnd and live-out on m_tEnd.
    /// </summary>
    private float m_tStart;
    private float m_tArriveStart;
    private float m_tArriveEnd;
    private float m_tEnd;

    /// <summary>
    /// Computed once by CalculateLineForm when the fade-in begins.
    /// </summary>
    private float m_length;
    private float m_rotate;

    private Vector3 m_posA;
    private Vector3 m_posB;

    /// <summary>
    /// Found among the children in st_ready. Every later state dereferences it without a null
    /// check, so one child must carry an rsqDragLineController.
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
            // Children are linked and hidden only on the first frame. If several carry an
            // rsqDragLineController, the last one in m_lChildUnity is kept.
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
            // Shows the renderer hidden in st_ready again. The geometry is fixed here once from
            // m_posA and m_posB, so a later SetLine call does not reshape it.
            m_effect.transform.renderer.enabled = true;
            m_effect.SetLineSlope(-1);
            m_effect.SetAlphaCurrent(0);

            CalculateLineForm();
        }

        // The fade-in runs over the span from m_tStart to m_tArriveStart. With 1.0 and 1.4, a
        // clock of 1.2 passes elapsed 0.2 of a 0.4 span toward the target 2. If the clock has
        // already reached m_tArriveStart on the first frame, the else branch sets alpha 2 and
        // moves on at once.
        if (m_tPlay < m_tArriveStart)
        {
            float alpha = rsqFunc.Interpolation(0, 2, m_tPlay - m_tStart, m_tArriveStart - m_tStart);
            m_effect.SetAlphaCurrent(alpha);
        }
        else
        {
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

        // Holds at alpha 2 until the clock strictly passes m_tArriveEnd.
        if (m_tPlay > m_tArriveEnd)
        {
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
    }

    private void st_live_out()
    {
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

        if (m_bFirstFrame)
        {
            // The fade-out starts from 1, not the 2 held during ST_LIVE, and heads to -1 across
            // the span from m_tArriveEnd to m_tEnd.
            m_effect.SetLineSlope(1);
            m_effect.SetAlphaCurrent(1);
        }

        if (m_tPlay < m_tEnd)
        {
            float alpha = rsqFunc.Interpolation(1f, -1f, m_tPlay - m_tArriveEnd, m_tEnd - m_tArriveEnd);
            m_effect.SetAlphaCurrent(alpha);
        }
        else
        {
            // Sets the exact final alpha -1 rather than keeping the last interpolated value, then
            // leaves the STATE values.
            m_effect.SetAlphaCurrent(-1);
            ChangeObjState(200);
        }
    }

    protected override void st_end()
    {
        if (m_bFirstFrame)
        {
            DestroyMySelf();
        }
    }

    /// <summary>
    /// Only stores values and validates nothing. The line form is taken from these when ST_LIVE_IN
    /// begins.
    /// </summary>
    public void SetLine(float tStart, float tLiveStart, float tLiveEnd, float tEnd, Vector3 posA, Vector3 posB)
    {
        m_tStart = tStart;
        m_tArriveStart = tLiveStart;
        m_tArriveEnd = tLiveEnd;
        m_tEnd = tEnd;
        m_posA = posA;
        m_posB = posB;
    }

    private void CalculateLineForm()
    {
        // Falls back to transform when the cached m_transform is not set yet.
        if (m_transform == null) {
            m_transform = transform;
        }
        m_transform.Translate(m_posA - m_transform.position);
        // Example: posA (0,0,0) and posB (3,4,0) give m_length 5 and m_rotate = Atan2(4,3) ≈
        // 0.927, in radians.
        m_length = Vector3.Distance(m_posA, m_posB);
        m_rotate = Mathf.Atan2(m_posB.y - m_posA.y, m_posB.x - m_posA.x);

        // Stretches only x so that one unit line width spans the full length. A unit width of 0.5
        // with length 5 gives scale 10.
        m_transform.localScale = new Vector3(m_length / m_effect.GetUnitLineWidth(), 1, 1);
        // RotateAroundLocal takes radians, which is what Atan2 returns, so no degree conversion is
        // applied.
        m_transform.RotateAroundLocal(Vector3.forward, m_rotate);
    }

}
