/*
 * Renders one tunnel background layer. Show and Hide move the object to tagged show or hide
 * positions, start or stop its UV mesh and enable or disable the component. While visible, each
 * live tick computes a sine loop color between color1 and color2 and may blend it with a timed
 * transition started by ChangeColor. IsAnimationEnd reports when that transition has finished.
 * Color and velocity are pushed to the mesh only on ticks where the mixed color changed.
 */
using UnityEngine;

public class rsqGameUIBGTunnelObject : rsqUnity
{
    private enum STATE
    {
        ST_LIVE_IN = 0,
        ST_LIVE,
    }

    public rsqEffect_UVAnimation boostUVMesh;
    Vector2 m_velocity;

    public Color color1;

    public Color color2;

    public float colorLoopTime = 2.0f;

    float m_tColorLoop;

    Color m_bgColor;

    float m_tNextColor;
    float m_tNextColorLength;

    bool m_bNextColor = false;
    Color m_prevColor;
    Color m_nextColor;
    Color m_changedColor;
    bool m_bHideAfterChange;
    bool m_bChangeComplete;

    float m_itpChangeColor;
    float m_accChangeColor = -1.0f;

    bool m_bIncreasinglyChange;

    Color m_resultColor;
    /// <summary>
    /// Starts as blue, so the first computed color, unless blue, counts as a change and reaches the
    /// mesh.
    /// </summary>
    Color m_resultColorPrev = Color.blue;

    bool m_bEndAnimation = false;

    public rsqTagController pos_Show;
    public rsqTagController pos_Hide;

    bool m_bVisible = false;
    bool m_bColorAdapt = true;

    /// <summary>
    /// Set by any Show or Hide call, so the live-in state keeps that choice instead of parking the
    /// layer hidden.
    /// </summary>
    bool m_bExternalSetting = false;

    protected override void Initialize()
    {
        m_velocity = new Vector2(0f, 0f);
        m_tColorLoop = 0f;

        m_bgColor = color1;

        m_bVisible = false;
        m_bExternalSetting = false;


        m_tNextColor = 0f;
        m_tNextColorLength = 0f;
        m_bNextColor = false;

        m_prevColor = color1;
        m_nextColor = color1;
        m_changedColor = color1;
        m_resultColor = color1;

        AddState((int)STATE.ST_LIVE_IN, st_live_in);
        AddState((int)STATE.ST_LIVE, st_live);
        SetStartState((int)STATE.ST_LIVE_IN);
    }

    void st_live_in()
    {
        boostUVMesh.ShowOnly();

        if (!m_bExternalSetting)
        {
            m_bVisible = false;
            m_transform.Translate(pos_Hide.GetPosition() - m_transform.position, Space.World);
            boostUVMesh.SetAnimation(false);
        }

        ChangeObjState((int)STATE.ST_LIVE);
    }

    void st_live()
    {
        if (m_bVisible)
        {
            CalculateLoopColor();
            CalculateNextColor();
            MixColor();

            SetBoostMesh();
        }

    }

    void CalculateLoopColor()
    {
        m_tColorLoop += Time.deltaTime;
        if (m_tColorLoop > colorLoopTime)
        {
            m_tColorLoop -= colorLoopTime;
        }

        // t runs from 0 to 2 over one loop, 1 at the start and 2 a quarter of the way in, matching
        // the length 2 passed with it; with colorLoopTime 2 that quarter is 0.5 s.
        float t = Mathf.Sin((m_tColorLoop / colorLoopTime) * (Mathf.PI * 2f)) + 1.0f;

        m_bgColor = rsqFunc.Interpolation(color1, color2, t, 2f);
    }

    void CalculateNextColor()
    {
        if (m_bNextColor)
        {
            if (m_tNextColor < m_tNextColorLength)
            {
                // The timer advances before the fraction is taken, so the last step can overshoot
                // 1: length 0.8, timer 0.79 and step 0.02 give 1.0125.
                m_tNextColor += Time.deltaTime;

                m_itpChangeColor = m_tNextColor / m_tNextColorLength;

                // m_changedColor = Color == m_prevColor에서 Acc Lerp 들어간 Color       
                m_changedColor = rsqFunc.Interpolation_Acc(m_prevColor, m_nextColor, m_tNextColor, m_tNextColorLength, m_accChangeColor);

            }
            else
            {
                // Completion is noticed one tick after the timer reaches the length; MixColor ends
                // the transition on this same tick.
                m_itpChangeColor = 1.0f;

                m_tNextColor = 0f;
                m_changedColor = m_nextColor;
                m_bChangeComplete = true;

            }

        }
    }

    void MixColor()
    {
        if (m_bNextColor)
        {
            // Increasing mode blends from the loop color toward the transition color as the
            // fraction grows; the other mode starts at the transition color and returns to the
            // loop color.
            if (m_bIncreasinglyChange)
            {
                if (m_bChangeComplete)
                {
                    m_resultColor = m_changedColor;
                }
                else
                {
                    m_resultColor = rsqFunc.Interpolation(m_bgColor, m_changedColor, m_itpChangeColor, 1.0f);
                }
            }
            else
            {
                if (m_bChangeComplete)
                {
                    m_resultColor = m_bgColor;
                }
                else
                {
                    m_resultColor = rsqFunc.Interpolation(m_bgColor, m_changedColor, 1.0f - m_itpChangeColor, 1.0f);
                }

            }

            // On completion the transition clears and IsAnimationEnd turns true, so from the next
            // tick only the loop color is shown.
            if (m_bChangeComplete)
            {
                m_bNextColor = false;
                m_bChangeComplete = false;
                m_bEndAnimation = true;
            }

        }
        else
        {
            m_resultColor = m_bgColor;
        }

        if (m_resultColorPrev != m_resultColor)
        {
            m_resultColorPrev = m_resultColor;
            m_bColorAdapt = true;
        }

    }

    void SetBoostMesh()
    {
        if (m_bColorAdapt)
        {
            boostUVMesh.SetColor(m_resultColor);
            // Velocity is applied together with the color, so a new velocity reaches the mesh only
            // on a tick whose color changed.
            boostUVMesh.uvAnimationVelocity = m_velocity;

            m_bColorAdapt = false;
        }
    }


    public void SetVelocity(Vector2 uvVelocity)
    {
        m_velocity = uvVelocity;

    }

    /// <summary>
    /// Parameters color1 and color2 hide the fields of the same names here. Restarts the transition
    /// from zero and clears the end flag; in decreasing mode the start color is painted at once so
    /// it shows before the next tick.
    /// </summary>
    public void ChangeColor(Color color1, Color color2, float changeTime, float accChange, bool bHideAfterChange, bool increasinglyAdapt)
    {
        m_bEndAnimation = false;

        m_prevColor = color1;
        m_nextColor = color2;

        m_tNextColorLength = changeTime;
        m_tNextColor = 0f;

        m_bHideAfterChange = bHideAfterChange;

        m_accChangeColor = accChange;
        m_bChangeComplete = false;

        m_bNextColor = true;

        m_bIncreasinglyChange = increasinglyAdapt;
        if (!increasinglyAdapt)
        {
            boostUVMesh.SetColor(color1);
        }
    }

    public void Show()
    {
        if (!m_bVisible)
        {
            base.enabled = true;
            m_bExternalSetting = true;
            m_bVisible = true;

            m_transform.Translate(pos_Show.GetPosition() - m_transform.position, Space.World);
            boostUVMesh.SetAnimation(true);
            boostUVMesh.ResumeEffectUpdate();
        }
    }

    public void Hide()
    {
        if (m_bVisible)
        {
            base.enabled = false;
            m_bExternalSetting = true;
            m_bVisible = false;

            m_transform.Translate(pos_Hide.GetPosition() - m_transform.position, Space.World);
            boostUVMesh.SetAnimation(false);
            boostUVMesh.StopEffectUpdate();
        }

    }

    /// <summary>
    /// Reports the mesh's own shown state rather than m_bVisible.
    /// </summary>
    public bool IsVisible()
    {
        return boostUVMesh.IsShow();
    }

    public bool IsAnimationEnd()
    {
        return m_bEndAnimation;
    }
}
