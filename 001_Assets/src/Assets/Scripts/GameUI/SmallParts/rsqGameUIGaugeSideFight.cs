/*
 * Writes a two-player split gauge to its material: a ratio goes to _GaugePercent inside a band set
 * by the min and max offsets. Four setters feed the 1P and 2P colors and their center colors.
 * Initialize caches the renderer and material up front, and the live state does nothing.
 */
using UnityEngine;

//-----------------------------------------------------------------------------------------
public class rsqGameUIGaugeSideFight : rsqUnity
{
    private enum STATE
    {
        ST_LIVE,
    }

    private Renderer    m_renderer;
    private Material    m_mat;
    private Color       m_color1 = new Color(1f, 1f, 1f, 1f);
    private Color       m_color1_Center = new Color(1f, 1f, 1f, 1f);
    private Color       m_color2 = new Color(1f, 1f, 1f, 1f);
    private Color       m_color2_Center = new Color(1f, 1f, 1f, 1f);
    public  float       gaugeMinOffset;
    public  float       gaugeMaxOffset = 1.0f;

    private float       m_gaugeLength = 1f;

    // rsqUnity
    protected override void Initialize()
    {
        if (m_transform == null)
        {
            m_transform = transform;
        }

        if (m_transform.renderer != null)
        {
            m_renderer  = m_transform.renderer;
            m_mat       = m_transform.renderer.material;
        }
        // Fixed here. With offsets 0.2 and 1.0 the length is 0.8, so a ratio of 0.5 writes 0.8 ×
        // 0.5 + 0.2 = 0.6; the ratio itself is not clamped.
        m_gaugeLength = gaugeMaxOffset - gaugeMinOffset;

        AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
        SetStartState((int)STATE.ST_LIVE);
    }

    private void st_live()
    {

    }

    public void SetGaugeValue(float ratio)
    {
        if (m_mat != null)
        {
            m_mat.SetFloat("_GaugePercent", m_gaugeLength * ratio + gaugeMinOffset);
        }
    }

    public void SetGaugeColor_1P(Color color)
    {
        // The cache starts white and is updated only when a material exists, so a first call with
        // white, or any call without a material, writes nothing. All four color setters share this
        // guard.
        if ((m_mat != null) && (m_color1 != color))
        {
            m_color1 = color;
            m_mat.SetColor("_Color1", color);
        }
    }

    public void SetGaugeColor_1P_Center(Color color)
    {
        if ((m_mat != null) && (m_color1_Center != color))
        {
            m_color1_Center = color;
            m_mat.SetColor("_Color1Center", color);
        }
    }

    public void SetGaugeColor_2P(Color color)
    {
        if ((m_mat != null) && (m_color2 != color))
        {
            m_color2 = color;
            m_mat.SetColor("_Color2", color);
        }
    }

    public void SetGaugeColor_2P_Center(Color color)
    {
        if ((m_mat != null) && (m_color2_Center != color))
        {
            m_color2_Center = color;
            m_mat.SetColor("_Color2Center", color);
        }
    }
}
