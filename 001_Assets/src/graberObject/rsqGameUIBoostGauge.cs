/*
 * Drives a four-segment boost gauge. The segments fill, pulse and change color as the boost level
 * rises, and play burst animations when boost is spent. ChangeBoostValue is the entry point: it
 * stores the fill percent on every call, and on a level change it shows or hides segments, snaps
 * their scales and starts a color blend through SetColorEffect. The per-frame st_live state grows
 * the active segment from the stored percent and advances the shared blend timer, recoloring
 * visible segments until the blend ends. m_boostValue, m_boostGaugePercent and the three m_color
 * fields are the state these two paths share.
 */
using UnityEngine;

public class rsqGameUIBoostGauge : rsqUnity
{
    /// <summary>
    /// Segments in fill order; each index up to 3 is read directly, so all four entries must be
    /// assigned.
    /// </summary>
    public rsqMeshController[] gaugeUnit = new rsqMeshController[4];
    /// <summary>
    /// Burst animations played when boost is spent; a USE_Xn level plays the first n-1 of them.
    /// </summary>
    public rsqSubTextureAnimationController[] useEffectAnimation = new rsqSubTextureAnimationController[4];

    /// <summary>
    /// Per-segment scale bounds: a segment is pinned at maxScale once a higher level is reached,
    /// and grows from minScale while it is the active one.
    /// </summary>
    public Vector3[] maxScale = new Vector3[4];
    public Vector3[] minScale = new Vector3[4];

    /// <summary>
    /// Target color for each charge level, picked by SetColorEffect.
    /// </summary>
    public Color colorStepUp_X1 = Color.white;
    public Color colorStepUp_X2 = Color.blue;
    public Color colorStepUp_X3 = Color.red;
    public Color colorStepUp_X4 = Color.green;
    public Color colorStepUp_X5 = Color.yellow;

    /// <summary>
    /// Seconds elapsed in the current color blend; SetColorEffect resets it to zero, and st_live
    /// clears the flag below when the blend finishes.
    /// </summary>
    private float m_tColorChange = 0.0f;
    private bool m_bColorChange = false;

    /// <summary>
    /// Blend endpoints and the color last applied. m_colorCur becomes the start of the next blend,
    /// so a blend interrupted halfway continues from the mixed color.
    /// </summary>
    private Color m_colorPrev;
    private Color m_colorNext;
    private Color m_colorCur;

    private int m_iScaledMesh;

    /// <summary>
    /// Fill of the active segment on a 0-100 scale; it is overwritten on each ChangeBoostValue call
    /// and cleared on the first live frame.
    /// </summary>
    private float m_boostGaugePercent = 100;
    /// <summary>
    /// Length of a color blend in seconds.
    /// </summary>
    private float m_tColorChangeLength = 0.5f;

    /// <summary>
    /// Last level applied; ChangeBoostValue compares against it so the segment layout is rebuilt
    /// only when the level changes.
    /// </summary>
    private BOOST_VALUE m_boostValue;

    /// <summary>
    /// Forces the first ChangeBoostValue call through the rebuild branch, even when its level
    /// equals the default value m_boostValue starts with.
    /// </summary>
    private bool m_bFirstSetting = true;

    /// <summary>
    /// Registers the single live state and starts in it.
    /// </summary>
    protected override void Initialize()
    {
        AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));

        SetStartState((int)STATE.ST_LIVE);
    }

    void st_live()
    {
        // Initial layout on the first live frame: only the first segment is shown, in the X1
        // color, with no burst effects.
        if (m_bFirstFrame)
        {
            m_colorCur = colorStepUp_X1;
            gaugeUnit[0].SetColor(m_colorCur);

            gaugeUnit[0].Show();
            gaugeUnit[1].Hide();

            gaugeUnit[2].Hide();
            gaugeUnit[3].Hide();

            useEffectAnimation[0].Hide();
            useEffectAnimation[1].Hide();
            useEffectAnimation[2].Hide();
            useEffectAnimation[3].Hide();

            // The fill starts empty until ChangeBoostValue supplies a percent.
            m_boostGaugePercent = 0.0f;
        }

        // Only the segment for the current charge level is resized each frame; lower segments keep
        // the max scale set by ChangeBoostValue. Example: CHARGE_X3 at 50 scales segment 2 to the
        // point 50 out of the 100 range between its min and max, then multiplies by a random
        // 0.96..1.04, so it flickers by up to 4 percent.
        switch(m_boostValue)
        {
            case BOOST_VALUE.CHARGE_X1:
                gaugeUnit[0].SetScale(rsqFunc.Interpolation(minScale[0], maxScale[0], m_boostGaugePercent, 100.0f) * Random.Range(0.96f, 1.04f));
                break;
            
            case BOOST_VALUE.CHARGE_X2:
                gaugeUnit[1].SetScale(rsqFunc.Interpolation(minScale[1], maxScale[1], m_boostGaugePercent, 100.0f) * Random.Range(0.96f, 1.04f));
                break;
            
            case BOOST_VALUE.CHARGE_X3:
                gaugeUnit[2].SetScale(rsqFunc.Interpolation(minScale[2], maxScale[2], m_boostGaugePercent, 100.0f) * Random.Range(0.96f, 1.04f));
                break;
            
            case BOOST_VALUE.CHARGE_X4:
                gaugeUnit[3].SetScale(rsqFunc.Interpolation(minScale[3], maxScale[3], m_boostGaugePercent, 100.0f) * Random.Range(0.96f, 1.04f));
                break;
                
            default :
                break;
        }
        
        // Advances the shared blend. Only segments visible at that moment are recolored, so a
        // segment shown after a blend ends keeps whatever color it last had.
        if(m_bColorChange)
        {
            m_tColorChange += Time.deltaTime;
            
            // Example: 0.25 s into a 0.5 s blend gives the color at 0.25 of the 0.5 range from
            // m_colorPrev to m_colorNext.
            if(m_tColorChange < m_tColorChangeLength)
            {
                m_colorCur = rsqFunc.Interpolation(m_colorPrev, m_colorNext, m_tColorChange, m_tColorChangeLength);
                
                for (int i = 0; i < gaugeUnit.Length; ++i)
                {
                    if(gaugeUnit[i].IsVisible())
                    {
                        gaugeUnit[i].SetColor(m_colorCur);
                    }
                }
            }
            else
            {
                // When the elapsed time reaches the length, the color snaps to the exact target so
                // the final frame lands on it.
                m_bColorChange = false;
                
                m_colorCur = m_colorNext;
                
                for (int i = 0; i < gaugeUnit.Length; ++i)
                {
                    if(gaugeUnit[i].IsVisible())
                    {
                        gaugeUnit[i].SetColor(m_colorCur);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Called with the current level and fill percent. The percent is stored on every call for
    /// st_live to use. Segment visibility, base scales and the color blend are reset only when the
    /// level differs from the last one, or on the first call.
    /// </summary>
    public void ChangeBoostValue(BOOST_VALUE boostValue, float boostGaugePercent)
    {
        m_boostGaugePercent = boostGaugePercent;
        
        if(m_boostValue != boostValue || m_bFirstSetting)
        {
            m_bFirstSetting = false;
            
            m_boostValue = boostValue;
            
            switch(boostValue)
            {
                // Segments are shown before SetColorEffect starts the blend, so st_live counts
                // them as visible and recolors them on the next frames.
                case BOOST_VALUE.CHARGE_X1:
                    
                    gaugeUnit[0].Show();
                    gaugeUnit[1].Hide();
                    
                    gaugeUnit[2].Hide();
                    gaugeUnit[3].Hide();
                    
                    // The newly active segment restarts from its smallest scale; st_live then
                    // grows it from the stored percent.
                    gaugeUnit[0].SetScale(minScale[0]);
                    
                    SetColorEffect(BOOST_VALUE.CHARGE_X1);
                    
                    break;
                    
                case BOOST_VALUE.CHARGE_X2:
                    
                    gaugeUnit[0].Show();
                    gaugeUnit[1].Show();
                    
                    gaugeUnit[2].Hide();
                    gaugeUnit[3].Hide();
                    
                    // Levels below the active one are pinned at full scale.
                    gaugeUnit[0].SetScale(maxScale[0]);
                    gaugeUnit[1].SetScale(minScale[1]);
                    
                    SetColorEffect(BOOST_VALUE.CHARGE_X2);
                    
                    m_bColorChange = true;
                    
                    break;
                    
                case BOOST_VALUE.CHARGE_X3:
                    
                    gaugeUnit[0].Show();
                    gaugeUnit[1].Show();
                    gaugeUnit[2].Show();
                    gaugeUnit[3].Hide();
                    
                    gaugeUnit[0].SetScale(maxScale[0]);
                    gaugeUnit[1].SetScale(maxScale[1]);
                    gaugeUnit[2].SetScale(minScale[2]);
                    
                    SetColorEffect(BOOST_VALUE.CHARGE_X3);
                    
                    m_bColorChange = true;
                    
                    break;
                    
                case BOOST_VALUE.CHARGE_X4:
                    
                    gaugeUnit[0].Show();
                    gaugeUnit[1].Show();
                    gaugeUnit[2].Show();
                    gaugeUnit[3].Show();
                    
                    gaugeUnit[0].SetScale(maxScale[0]);
                    gaugeUnit[1].SetScale(maxScale[1]);
                    gaugeUnit[2].SetScale(maxScale[2]);
                    gaugeUnit[3].SetScale(minScale[3]);
                    
                    SetColorEffect(BOOST_VALUE.CHARGE_X4);
                    
                    m_bColorChange = true;
                    
                    break;
                    
                // At X5 every segment is set to full scale here, and st_live has no X5 case, so
                // none of them is resized per frame.
                case BOOST_VALUE.CHARGE_X5:
                    
                    gaugeUnit[0].Show();
                    gaugeUnit[1].Show();
                    gaugeUnit[2].Show();
                    gaugeUnit[3].Show();
                    
                    gaugeUnit[0].SetScale(maxScale[0]);
                    gaugeUnit[1].SetScale(maxScale[1]);
                    gaugeUnit[2].SetScale(maxScale[2]);
                    gaugeUnit[3].SetScale(maxScale[3]);
                    
                    SetColorEffect(BOOST_VALUE.CHARGE_X5);
                    
                    m_bColorChange = true;
                    
                    break;
                    
                // Spending boost plays one burst per filled segment (four for X5, down to one for
                // X2), hides every segment and blends back toward the X1 color.
                case BOOST_VALUE.USE_X5:
                    
                    for(int i = 0; i < 4; ++i)
                    {
                        useEffectAnimation[i].Play();
                    }
                    
                    for(int i = 0; i < gaugeUnit.Length; ++i)
                    {
                        gaugeUnit[i].Hide();
                    }
                    
                    SetColorEffect(BOOST_VALUE.CHARGE_X1);
                    
                    break;
                    
                case BOOST_VALUE.USE_X4:
                    
                    for(int i = 0; i < 3; ++i)
                    {
                        useEffectAnimation[i].Play();
                    }
                    
                    for(int i = 0; i < gaugeUnit.Length; ++i)
                    {
                        gaugeUnit[i].Hide();
                    }
                    
                    SetColorEffect(BOOST_VALUE.CHARGE_X1);
                    
                    break;
                    
                case BOOST_VALUE.USE_X3:
                    
                    for(int i = 0; i < 2; ++i)
                    {
                        useEffectAnimation[i].Play();
                    }
                    
                    for(int i = 0; i < gaugeUnit.Length; ++i)
                    {
                        gaugeUnit[i].Hide();
                    }
                    
                    SetColorEffect(BOOST_VALUE.CHARGE_X1);
                    
                    break;
                    
                case BOOST_VALUE.USE_X2:
                    
                    useEffectAnimation[0].Play();
                    
                    for(int i = 0; i < gaugeUnit.Length; ++i)
                    {
                        gaugeUnit[i].Hide();
                    }

                    SetColorEffect(BOOST_VALUE.CHARGE_X1);
                    
                    break;
                    
                default :
                    
                    break;
            }
        }
    }

    /// <summary>
    /// Starts a blend from the current color toward the color for nextStepUp and restarts the
    /// timer. A level with no color of its own, such as a USE value, blends to the current color,
    /// which leaves it unchanged.
    /// </summary>
    void SetColorEffect(BOOST_VALUE nextStepUp)
    {
        m_tColorChange = 0.0f;

        m_bColorChange = true;
        
        m_colorPrev = m_colorCur;
        
        switch(nextStepUp)
        {
            case BOOST_VALUE.CHARGE_X1:
                m_colorNext = colorStepUp_X1;
                break;
                
            case BOOST_VALUE.CHARGE_X2:
                m_colorNext = colorStepUp_X2;
                break;
                
            case BOOST_VALUE.CHARGE_X3:
                m_colorNext = colorStepUp_X3;
                break;
                
            case BOOST_VALUE.CHARGE_X4:
                m_colorNext = colorStepUp_X4;
                break;
                
            case BOOST_VALUE.CHARGE_X5:
                m_colorNext = colorStepUp_X5;
                break;
                
            default :
                m_colorNext = m_colorCur;
                break;
        }
    }

    /// <summary>
    /// State ids registered with the base state machine.
    /// </summary>
    enum STATE
    {
        ST_LIVE,

    }
}
