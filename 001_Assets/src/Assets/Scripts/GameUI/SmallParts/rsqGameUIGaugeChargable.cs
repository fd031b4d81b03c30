/*
 * Drives a shader gauge by turning a current and maximum integer into a fraction, rescaling it
 * into the minUV to maxUV band and writing it to the material's _GaugePercent. Ready caches the
 * renderer, its material and its _Color, then moves to live, and live rewrites the gauge on each
 * pass. The value setters only store numbers, so the next live pass is what shows them. The color,
 * alpha and UV calls fetch the material themselves if ready has not run, and Show and Hide switch
 * the renderer and this component together.
 */
using UnityEngine;

//-----------------------------------------------------------------------------------------
public class rsqGameUIGaugeChargable : rsqUnity
{
    private enum STATE
    {
        ST_READY,
        ST_LIVE,
    }

    private Renderer    m_renderer;
    private Material    m_mat;
    public  float       minUV;
    public  bool        isRandomOffset = true;
    private Color       m_color = new Color(1f, 1f, 1f, 1f);
    public  float       randomOffset = 0.05f;
    public  float       maxUV = 1.0f;

    /// <summary>
    /// The defaults of 5000 out of 10000 show a half gauge until a setter replaces them.
    /// </summary>
    protected int       m_currentValue      = 5000;
    protected int       m_maxValue          = 10000;

    /// <summary>
    /// Computed once in Initialize, so later edits to minUV or maxUV do not change the band width.
    /// </summary>
    private float       m_realUVlength = 1.0f;

    // rsqUnity
    protected override void Initialize()
    {
        m_realUVlength = maxUV - minUV;

        AddState((int)STATE.ST_READY, new STATE_FUNC(st_ready));
        AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
        SetStartState((int)STATE.ST_READY);
    }

    protected virtual void st_ready()
    {
        if (m_transform == null)
        {
            m_transform = transform;
        }

        if (m_transform.renderer != null)
        {
            m_renderer  = m_transform.renderer;
            // Renderer.material gives this renderer its own material instance, so gauge and color
            // writes affect only this object.
            m_mat       = m_transform.renderer.material;
            m_color     = m_mat.GetColor("_Color");
        }        
            
        ChangeObjState((int)STATE.ST_LIVE);
    }

    protected virtual void st_live()
    {
        SetGaugeUV();
    }

    /// <summary>
    /// Jumps straight to live without the caching done in ready; SetGaugeUV then fetches the
    /// material itself.
    /// </summary>
    public void On()
    {
        ChangeObjState((int)STATE.ST_LIVE);
    }

    public void SetGaugeValue(int gaugeValue)
    {
        m_currentValue = gaugeValue;
    }

    public void SetGaugeMaxValue(int gaugeMaxValue)
    {
        m_maxValue = gaugeMaxValue;
    }

    public void SetGaugePercent(float gaugeValuePercent)
    {
        // The input is a percentage mapped onto a fixed 10000 scale, so 45.5 becomes 4550 of
        // 10000. Anything above 99.9, such as 99.95, snaps to exactly 10000 so the gauge reads
        // full.
        if (gaugeValuePercent > 99.9f)
        {
            m_currentValue = 10000;
        }
        else
        {
            m_currentValue = (int)(gaugeValuePercent * 100.0f);
        }

        m_maxValue = 10000;
    }

    public void SetGaugeUV()
    {
        float gaugeUnitValue = 1.0f;

        // A non-positive maximum leaves the unit value at 1, a full gauge. Reaching or passing the
        // maximum also gives exactly 1, with no jitter.
        if (m_maxValue > 0)
        {
            if (m_currentValue >= m_maxValue)
            {
                gaugeUnitValue = 1.0f;
            }
            else
            {
                gaugeUnitValue = rsqFunc.GetRangedValue(((float)m_currentValue) / ((float)m_maxValue), 0.0f, 1.0f);

                // Jitter of up to plus or minus randomOffset is added only to partly filled gauges
                // above 0.05, after the range step, so a value near 1 can end slightly above it.
                if (isRandomOffset && (gaugeUnitValue > 0.05f))
                {
                    gaugeUnitValue += Random.Range(-randomOffset, randomOffset);
                }
            }
        }

        if (m_mat == null)
        {
            if (m_renderer == null)
            {
                m_renderer = transform.renderer;
            }

            m_mat = m_renderer.material;
        }
        
        // Maps the fraction into the UV band: with minUV 0.2 and maxUV 1.0 the length is 0.8, so a
        // half gauge gives 0.8 × 0.5 + 0.2 = 0.6.
        gaugeUnitValue = (m_realUVlength * gaugeUnitValue) + minUV;
        
        if (m_mat != null)
        {
            m_mat.SetFloat("_GaugePercent", gaugeUnitValue);
        }        
    }

    public void SetColor(Color color)
    {
        m_color = color;

        if (m_mat != null)
        {
            m_mat.SetColor("_Color", m_color);
        }
        else
        {
            if (m_renderer == null)
            {
                m_renderer = transform.renderer;
            }

            m_mat = m_renderer.material;
            m_mat.SetColor("_Color", m_color);
        }
    }

    public void SetAlpha(float alpha)
    {
        // Only the cached color's alpha changes. Its RGB comes from the last SetColor or from the
        // _Color read in ready, and the whole color is written back to the material.
        m_color.a = alpha;

        if (m_mat != null)
        {
            m_mat.SetColor("_Color", m_color);
        }
        else
        {
            if (m_renderer == null)
            {
                m_renderer = transform.renderer;
            }

            m_mat = m_renderer.material;
            m_mat.SetColor("_Color", m_color);
        }
    }

    public float GetAlpha()
    {
        if (m_mat != null)
        {
            return m_mat.GetColor("_Color").a;
        }
        else
        {
            if (m_renderer == null)
            {
                m_renderer = transform.renderer;
            }

            m_mat = m_renderer.material;
            return m_mat.GetColor("_Color").a;
        }
    }
    
    public void Show()
    {
        if (m_transform == null)
        {
            m_transform = transform;
        }

        if (m_renderer == null)
        {
            m_renderer = m_transform.renderer;
        }

        m_renderer.enabled  = true;
        enabled = true;
    }

    public void Hide()
    {
        if (m_transform == null)
        {
            m_transform = transform;
        }

        if (m_renderer == null)
        {
            m_renderer = m_transform.renderer;
        }

        // Both the renderer and this component's enabled flag are switched off, and a disabled
        // component no longer gets Unity's per-frame callbacks.
        m_renderer.enabled  = false;
        enabled = false;
    }
}
