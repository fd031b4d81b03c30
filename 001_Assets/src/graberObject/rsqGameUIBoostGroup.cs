/*
 * Runs the boost panel of the game screen. It fires the boost from a button release, a device
 * shake or automatically, and mirrors the boost state it is given into meshes, animations,
 * material colors and two spinning speaker transforms. The ready state reads the sensitivity
 * settings and resets every visual once, then hands over to the live state. The live state polls
 * for a trigger each frame unless the game is on hold, and spins the speakers. Boost use goes
 * through rsqGameData.I.Play_UseBoost from either UseBoostFromInternal or the public
 * UseBoostFromExternal. SetBoostValue is the inbound update: it forwards the fill to the gauge
 * bar, toggles the remaining-time bar and rebuilds the indicators when the level or sub-level
 * changes, with SetSubBoostValue_InUse handling the sub-level while a boost runs.
 */
using UnityEngine;

public class rsqGameUIBoostGroup : rsqUnity
{
    /// <summary>
    /// Game controller used for the hold check, light color changes and the map's boost effects.
    /// </summary>
    public rsqGameTotalSystem gameBase;

    public rsqGameUIBoostChargableGauge gaugeBarType;
    public rsqUIButtonController boostButton;
    public rsqSubTextureAnimationController boostChargedAni;
    public rsqSubTextureAnimationController boostUseEffectAni;

    /// <summary>
    /// Remaining-time bar, shown while any USE level is active.
    /// </summary>
    public rsqGameUIBoostRemainTime boostRemainTimeGroup;

    /// <summary>
    /// Off and On status meshes; every branch below switches them as a pair, one shown and one
    /// hidden.
    /// </summary>
    public rsqMeshController boostStatus_Off;
    public rsqMeshController boostStatus_On;

    /// <summary>
    /// Materials recolored from UIColor_ByBooster_1 and UIColor_ByBooster_2 whenever the color
    /// index changes. Because these are Materials, every renderer that shares one of them changes
    /// too.
    /// </summary>
    public Material[] changeColoredUI_1;
    public Material[] changeColoredUI_2;

    /// <summary>
    /// Two meshes per charged level X2..X5, shown while that level is banked.
    /// </summary>
    public rsqMeshController[] boostBody_AbleX2 = new rsqMeshController[2];
    public rsqMeshController[] boostBody_AbleX3 = new rsqMeshController[2];
    public rsqMeshController[] boostBody_AbleX4 = new rsqMeshController[2];
    public rsqMeshController[] boostBody_AbleX5 = new rsqMeshController[2];
    /// <summary>
    /// Combo multiplier labels for USE_X2..USE_X5, at indices 0..3.
    /// </summary>
    public rsqMeshController[] comboMultiply = new rsqMeshController[4];
    /// <summary>
    /// Frame materials whose _TintColor is set from colorBoostCharged, which is indexed 0..3 for
    /// levels X2..X5.
    /// </summary>
    public Material[] materialBoostCharged_Frame = new Material[2];
    public Color[] colorBoostCharged = new Color[4];

    /// <summary>
    /// UI colors by index 0..4: index 0 while charging, 1..4 for USE_X2..USE_X5.
    /// </summary>
    public Color[] UIColor_ByBooster_1 = new Color[5];
    public Color[] UIColor_ByBooster_2 = new Color[5];
    public float timeUIColorChange = 0.3f;

    /// <summary>
    /// Speaker transforms spun around z in opposite directions. speakerVelocity[0] is the idle and
    /// charging speed; entries 1..4 are the speeds for USE_X2..USE_X5.
    /// </summary>
    public Transform[] speakerBody = new Transform[2];
    public float[] speakerVelocity = new float[5];
    /// <summary>
    /// Speaker effect animations, started each time a boost fires.
    /// </summary>
    public rsqSubTextureAnimationController[] speaketEffect = new rsqSubTextureAnimationController[2];


    /// <summary>
    /// Last applied level and sub-level; SetBoostValue compares against them to detect changes.
    /// </summary>
    private BOOST_VALUE m_boostValue;
    private BOOST_VALUE_SUB m_boostValueSub;

    /// <summary>
    /// Makes the first SetBoostValue call rebuild the indicators even if nothing compares as
    /// changed.
    /// </summary>
    private bool m_bFirstEvent = true;

    /// <summary>
    /// Set from the saved boost sensitivity; when true, the boost fires as soon as game data
    /// reports it usable.
    /// </summary>
    private bool m_bAutoBoost;

    /// <summary>
    /// Cached lengths of the two recolored material arrays.
    /// </summary>
    private int m_nColoredUI_1;
    private int m_nColoredUI_2;

    /// <summary>
    /// Index into the UIColor_ByBooster arrays currently applied, so materials are rewritten only
    /// when it changes.
    /// </summary>
    private int m_iColorUI;

    /// <summary>
    /// Shake threshold for the magnitude of Input.acceleration, in units of g; recomputed in
    /// st_ready.
    /// </summary>
    private float m_boostAcc = 1.6f;

    /// <summary>
    /// Rotation speeds around z, in degrees per second, for the two speakers; every assignment sets
    /// the second to the negation of the first.
    /// </summary>
    private Vector3[] m_curSpeakerVelocity = new Vector3[2];

    /// <summary>
    /// The remaining-time bar is hidden before the first state runs.
    /// </summary>
    protected override void Initialize()
    {
        boostRemainTimeGroup.Hide();

        AddState((int)STATE.ST_READY, new STATE_FUNC(st_ready));
        AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));

        SetStartState((int)STATE.ST_READY);
    }

    /// <summary>
    /// Runs once: resets every indicator, reads the saved sensitivity, applies color index 0, then
    /// switches to the live state.
    /// </summary>
    void st_ready()
    {
        comboMultiply[0].Hide();
        comboMultiply[1].Hide();
        comboMultiply[2].Hide();
        comboMultiply[3].Hide();

        boostChargedAni.Stop();
        boostChargedAni.Hide();

        boostStatus_Off.Show();
        boostStatus_On.Hide();

        boostRemainTimeGroup.Hide();
        
        // The speakers start at the idle speed, turning in opposite directions.
        m_curSpeakerVelocity[0] = new Vector3(0.0f, 0.0f, speakerVelocity[0]);
        m_curSpeakerVelocity[1] = new Vector3(0.0f, 0.0f, -speakerVelocity[0]);
        
        speaketEffect[0].Stop();
        speaketEffect[0].Hide();
        
        speaketEffect[1].Stop();
        speaketEffect[1].Hide();

        // Example: a saved offset of 0.4 makes any reading above 2.0 g count as a shake. A device
        // at rest reads about 1 g from gravity alone.
        m_boostAcc = 1.6f + rsqFileSystem.I.GetBoostSense_Float();

        // AUTO sensitivity replaces button and shake triggering with firing whenever the boost is
        // usable.
        if(rsqFileSystem.I.GetBoostSenseValue() == BOOST_SENSIBILITY.AUTO)
        {
            m_bAutoBoost = true;
        }
        else
        {
            m_bAutoBoost = false;
        }

        m_nColoredUI_1 = changeColoredUI_1.Length;
        m_nColoredUI_2 = changeColoredUI_2.Length;

        m_iColorUI = 0;

        // Apply the charging colors (index 0) to both material groups.
        for (int i = 0; i < m_nColoredUI_1; ++i)
        {
            changeColoredUI_1[i].color = UIColor_ByBooster_1[m_iColorUI];
        }

        for (int i = 0; i < m_nColoredUI_2; ++i)
        {
            changeColoredUI_2[i].color = UIColor_ByBooster_2[m_iColorUI];
        }

        ChangeObjState((int)STATE.ST_LIVE);
    }

    /// <summary>
    /// Per frame. Nothing happens while the game is held, and that includes the speaker spin.
    /// </summary>
    void st_live()
    {
        if(gameBase.IsGameHold())
            return;

        if(m_bAutoBoost)
        {
            if(rsqGameData.I.Play_IsBoostUsable())
            {
                UseBoostFromInternal();
            }
        }
        else
        {
            // Manual trigger: a release of the boost button, or a shake above m_boostAcc. This
            // check runs every frame, so a sustained shake keeps calling UseBoostFromInternal;
            // Play_UseBoost decides whether anything happens.
            if(boostButton.GetButtonTouchState() == TOUCH_STATE.UP ||
                Input.acceleration.magnitude > m_boostAcc)
            {
                UseBoostFromInternal();
            }
        }

        // Rotates by speed times frame time, so the spin rate does not depend on the frame rate.
        speakerBody[0].Rotate(m_curSpeakerVelocity[0] * Time.deltaTime);
        speakerBody[1].Rotate(m_curSpeakerVelocity[1] * Time.deltaTime);
    }

    /// <summary>
    /// Spends the boost through game data. Only when that succeeds does it play the use effects,
    /// show the remaining-time bar and start both speaker effects, then pick the cube light event:
    /// any CHARGE level maps to BOOST__X1, and USE_Xn maps to BOOST__Xn.
    /// </summary>
    void UseBoostFromInternal()
    {
        if(rsqGameData.I.Play_UseBoost())
        {
            //BoostUse
            boostUseEffectAni.Play();
            gameBase.SYS_MAP.u_boostFX.Play();
            boostRemainTimeGroup.Show();

            // enabled is set to true before Play, so the effect runs even if its component had
            // been turned off.
            speaketEffect[0].enabled = true;
            speaketEffect[0].Play();
            speaketEffect[0].Show();
            
            speaketEffect[1].enabled = true;
            speaketEffect[1].Play();
            speaketEffect[1].Show();

            // ChangeLight
            switch(rsqGameData.I.GetPlay_BoostValue())
            {
                // The level is read after Play_UseBoost, so it reflects the state the spend
                // produced.
                case BOOST_VALUE.CHARGE_X1:
                case BOOST_VALUE.CHARGE_X2:
                case BOOST_VALUE.CHARGE_X3:
                case BOOST_VALUE.CHARGE_X4:
                case BOOST_VALUE.CHARGE_X5:
                    gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X1);
                    break;
                case BOOST_VALUE.USE_X2:
                    gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X2);
                    break;
                case BOOST_VALUE.USE_X3:
                    gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X3);
                    break;
                case BOOST_VALUE.USE_X4:
                    gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X4);
                    break;
                case BOOST_VALUE.USE_X5:
                    gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X5);
                    break;
            }
        }
    }

    /// <summary>
    /// Same effects as UseBoostFromInternal, for callers outside this object. It checks the hold
    /// itself because it does not pass through st_live's hold check.
    /// </summary>
    public void UseBoostFromExternal()
    {
        if(gameBase.IsGameHold())
            return;

        if(rsqGameData.I.Play_UseBoost())
        {
            boostUseEffectAni.Play();
            gameBase.SYS_MAP.u_boostFX.Play();
            boostRemainTimeGroup.Show();
            
            speaketEffect[0].enabled = true;
            speaketEffect[0].Play();
            speaketEffect[0].Show();
            
            speaketEffect[1].enabled = true;
            speaketEffect[1].Play();
            speaketEffect[1].Show();
            
            // ChangeLight
            switch(rsqGameData.I.GetPlay_BoostValue())
            {
                case BOOST_VALUE.CHARGE_X1:
                case BOOST_VALUE.CHARGE_X2:
                case BOOST_VALUE.CHARGE_X3:
                case BOOST_VALUE.CHARGE_X4:
                case BOOST_VALUE.CHARGE_X5:
                    gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X1);
                    break;
                case BOOST_VALUE.USE_X2:
                    gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X2);
                    break;
                case BOOST_VALUE.USE_X3:
                    gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X3);
                    break;
                case BOOST_VALUE.USE_X4:
                    gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X4);
                    break;
                case BOOST_VALUE.USE_X5:
                    gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X5);
                    break;
            }
        }
    }
    
    /// <summary>
    /// Inbound update, called with the current boost data. boostRatio is a 0..1 fill turned into a
    /// percent for the gauge bar, so 0.25 becomes 25. A rebuild happens on a level or sub-level
    /// change, on the first call, when bFirst is set, or when game data raises its change flag.
    /// </summary>
    public void SetBoostValue(float boostRatio, float boostTime, BOOST_VALUE boostValue, BOOST_VALUE_SUB boostValue_Sub, bool bFirst)
    {
        gaugeBarType.SetBoostValue(boostValue, boostValue_Sub, boostRatio * 100.0f);
        
        // Any level ordered at or after USE_X2 in BOOST_VALUE counts as in use. The bar is shown
        // and synced to the current remaining time only when it first becomes visible; after that,
        // its own live state keeps it updated.
        if(boostValue >= BOOST_VALUE.USE_X2)
        {
            if(!boostRemainTimeGroup.IsVisible())
            {
                boostRemainTimeGroup.Show();
                boostRemainTimeGroup.AdaptBoostTimeManually();
            }
        }
        else
        {
            boostRemainTimeGroup.Hide();
        }
        
        if(m_boostValue != boostValue || m_boostValueSub != boostValue_Sub || m_bFirstEvent || bFirst || rsqGameData.I.GetPlay_IsBoostChange())
        {
            // The change flags must be computed before the fields below are overwritten, because
            // afterwards every comparison would read as equal.
            bool bChangedByBoostValue = (m_boostValue == boostValue)?false:true;
            bool bChangedBySub = (m_boostValueSub == boostValue_Sub)?false:true;
            
            m_bFirstEvent = false;
            
            m_boostValue = boostValue;
            m_boostValueSub = boostValue_Sub;
            
            // All combo labels are cleared so that only the label for a USE level is shown; CHARGE
            // levels leave them all hidden.
            for(int i = 0; i < comboMultiply.Length; ++i)
            {
                comboMultiply[i].Hide();
            }

            // UI color index: stays 0 for CHARGE levels, and is set to 1..4 for USE_X2..USE_X5.
            int iNewColor = 0;

            switch(boostValue)
            {
                // USE_Xn shows label n-2 and spins the speakers at speakerVelocity[n-1]. The
                // sub-level indicators are redrawn only when the sub-level itself changed, and
                // SetSubBoostValue_InUse reads the m_boostValueSub already updated above.
                case BOOST_VALUE.USE_X2:
                    
                    comboMultiply[0].Show();
                    
                    if(bChangedBySub)
                        SetSubBoostValue_InUse();
                    
                    m_curSpeakerVelocity[0].z = speakerVelocity[1];
                    m_curSpeakerVelocity[1].z = -speakerVelocity[1];

                    iNewColor = 1;

                    break;
                    
                case BOOST_VALUE.USE_X3:
                    
                    comboMultiply[1].Show();
                    
                    if(bChangedBySub)
                        SetSubBoostValue_InUse();
                    
                    m_curSpeakerVelocity[0].z = speakerVelocity[2];
                    m_curSpeakerVelocity[1].z = -speakerVelocity[2];

                    iNewColor = 2;

                    break;
                    
                case BOOST_VALUE.USE_X4:
                    
                    comboMultiply[2].Show();
                    
                    if(bChangedBySub)
                        SetSubBoostValue_InUse();
                    m_curSpeakerVelocity[0].z = speakerVelocity[3];
                    m_curSpeakerVelocity[1].z = -speakerVelocity[3];

                    iNewColor = 3;

                    break;
                    
                case BOOST_VALUE.USE_X5:
                    
                    comboMultiply[3].Show();
                    
                    if(bChangedBySub)
                        SetSubBoostValue_InUse();
                    
                    m_curSpeakerVelocity[0].z = speakerVelocity[4];
                    m_curSpeakerVelocity[1].z = -speakerVelocity[4];

                    iNewColor = 4;

                    break;

                // Back to charging. Bodies, speaker speed and status are reset only on an actual
                // level change, but the charged animation is always stopped, so a forced rebuild
                // at X1 still clears it.
                case BOOST_VALUE.CHARGE_X1:
                    
                    if(bChangedByBoostValue)
                    {
                        for(int i = 0; i < 2; ++i)
                        {
                            boostBody_AbleX2[i].Hide();
                            boostBody_AbleX3[i].Hide();
                            boostBody_AbleX4[i].Hide();
                            boostBody_AbleX5[i].Hide();
                        }
                        
                        m_curSpeakerVelocity[0].z = speakerVelocity[0];
                        m_curSpeakerVelocity[1].z = -speakerVelocity[0];
                        
                        boostStatus_Off.Show();
                        boostStatus_On.Hide();
                    }
                    
                    boostChargedAni.enabled = false;
                    boostChargedAni.Stop();
                    boostChargedAni.Hide();
                    
                    break;

                // Reaching CHARGE_Xn (n = 2..5) shows that level's body pair, restarts the charged
                // animation, tints the frame materials with colorBoostCharged[n-2], plays the
                // map's boost-up effect, keeps the idle speaker speed and turns the status On.
                case BOOST_VALUE.CHARGE_X2:
                    
                    if(bChangedByBoostValue)
                    {
                        for(int i = 0; i < 2; ++i)
                        {
                            boostBody_AbleX2[i].enabled = true;
                            boostBody_AbleX2[i].Show();
                            boostBody_AbleX3[i].Hide();
                            boostBody_AbleX4[i].Hide();
                            boostBody_AbleX5[i].Hide();
                        }
                        
                        boostChargedAni.enabled = true;
                        boostChargedAni.Stop();
                        boostChargedAni.Play();
                        boostChargedAni.Show();
                        
                        for(int i = 0; i < materialBoostCharged_Frame.Length; ++i)
                        {
                            materialBoostCharged_Frame[i].SetColor("_TintColor", colorBoostCharged[0]);
                        }
                        
                        gameBase.SYS_MAP.u_boostUpFX.Play();
                        
                        m_curSpeakerVelocity[0].z = speakerVelocity[0];
                        m_curSpeakerVelocity[1].z = -speakerVelocity[0];
                        
                        boostStatus_Off.Hide();
                        boostStatus_On.Show();
                    }
                    
                    break;
                    
                case BOOST_VALUE.CHARGE_X3:
                    
                    if(bChangedByBoostValue)
                    {
                        for(int i = 0; i < 2; ++i)
                        {
                            boostBody_AbleX2[i].Hide();
                            boostBody_AbleX3[i].enabled = true;
                            boostBody_AbleX3[i].Show();
                            boostBody_AbleX4[i].Hide();
                            boostBody_AbleX5[i].Hide();
                        }
                        
                        boostChargedAni.enabled = true;
                        boostChargedAni.Stop();
                        boostChargedAni.Play();
                        boostChargedAni.Show();
                        
                        for(int i = 0; i < materialBoostCharged_Frame.Length; ++i)
                        {
                            materialBoostCharged_Frame[i].SetColor("_TintColor", colorBoostCharged[1]);
                        }
                        
                        gameBase.SYS_MAP.u_boostUpFX.Play();
                        
                        m_curSpeakerVelocity[0].z = speakerVelocity[0];
                        m_curSpeakerVelocity[1].z = -speakerVelocity[0];
                        
                        boostStatus_Off.Hide();
                        boostStatus_On.Show();
                    }
                    
                    break;
                    
                case BOOST_VALUE.CHARGE_X4:
                    
                    if(bChangedByBoostValue)
                    {
                        for(int i = 0; i < 2; ++i)
                        {
                            boostBody_AbleX2[i].Hide();
                            boostBody_AbleX3[i].Hide();
                            boostBody_AbleX4[i].enabled = true;
                            boostBody_AbleX4[i].Show();
                            boostBody_AbleX5[i].Hide();
                        }
                        
                        boostChargedAni.enabled = true;
                        boostChargedAni.Stop();
                        boostChargedAni.Play();
                        boostChargedAni.Show();
                        
                        for(int i = 0; i < materialBoostCharged_Frame.Length; ++i)
                        {
                            materialBoostCharged_Frame[i].SetColor("_TintColor", colorBoostCharged[2]);
                        }
                        
                        gameBase.SYS_MAP.u_boostUpFX.Play();
                        
                        m_curSpeakerVelocity[0].z = speakerVelocity[0];
                        m_curSpeakerVelocity[1].z = -speakerVelocity[0];
                        
                        boostStatus_Off.Hide();
                        boostStatus_On.Show();
                    }
                    
                    break;
                    
                case BOOST_VALUE.CHARGE_X5:
                    
                    if(bChangedByBoostValue)
                    {
                        for(int i = 0; i < 2; ++i)
                        {
                            boostBody_AbleX2[i].Hide();
                            boostBody_AbleX3[i].Hide();
                            boostBody_AbleX4[i].Hide();
                            boostBody_AbleX5[i].enabled = true;
                            boostBody_AbleX5[i].Show();
                        }
                        
                        boostChargedAni.enabled = true;
                        boostChargedAni.Stop();
                        boostChargedAni.Play();
                        boostChargedAni.Show();
                        
                        for(int i = 0; i < materialBoostCharged_Frame.Length; ++i)
                        {
                            materialBoostCharged_Frame[i].SetColor("_TintColor", colorBoostCharged[3]);
                        }
                        
                        gameBase.SYS_MAP.u_boostUpFX.Play();
                        
                        m_curSpeakerVelocity[0].z = speakerVelocity[0];
                        m_curSpeakerVelocity[1].z = -speakerVelocity[0];
                        
                        boostStatus_Off.Hide();
                        boostStatus_On.Show();
                    }
                    
                    break;
            }


            //Set New Color on UI
            if(iNewColor != m_iColorUI)
            {
                // Materials are rewritten only when the index moves; for example, it goes from 0
                // to 2 when USE_X3 starts, and back to 0 when charging resumes.
                m_iColorUI = iNewColor;
                
                for (int i = 0; i < m_nColoredUI_1; ++i)
                {
                    changeColoredUI_1[i].color = UIColor_ByBooster_1[m_iColorUI];
                }
                
                for (int i = 0; i < m_nColoredUI_2; ++i)
                {
                    changeColoredUI_2[i].color = UIColor_ByBooster_2[m_iColorUI];
                }
            }    
        }
    }

    /// <summary>
    /// Redraws the charged indicators while a boost runs, based on m_boostValueSub. Sub-levels X1
    /// and X2 show nothing charged. X3 and X4 light their body pair, tint and effect only when game
    /// data reports the sub boost available; otherwise they clear them. X5 lights its pair without
    /// that check. Each case hides the other levels' bodies.
    /// </summary>
    private void SetSubBoostValue_InUse()
    {
        switch(m_boostValueSub)
        {
            case BOOST_VALUE_SUB.CHARGE_IN_USING_X1:
                for(int i = 0; i < 2; ++i)
                {
                    boostBody_AbleX2[i].Hide();
                    boostBody_AbleX3[i].Hide();
                    boostBody_AbleX4[i].Hide();
                    boostBody_AbleX5[i].Hide();
                }
                
                boostStatus_Off.Show();
                boostStatus_On.Hide();
                
                boostChargedAni.enabled = false;
                boostChargedAni.Stop();
                boostChargedAni.Hide();
                
                break;

            case BOOST_VALUE_SUB.CHARGE_IN_USING_X2:
                for(int i = 0; i < 2; ++i)
                {
                    boostBody_AbleX2[i].Hide();
                    boostBody_AbleX3[i].Hide();
                    boostBody_AbleX4[i].Hide();
                    boostBody_AbleX5[i].Hide();
                }
                
                boostStatus_Off.Show();
                boostStatus_On.Hide();
                
                boostChargedAni.enabled = false;
                boostChargedAni.Stop();
                boostChargedAni.Hide();
                
                break;

            case BOOST_VALUE_SUB.CHARGE_IN_USING_X3:

                // Tint index 1 is the same X3 frame color used while charging; X4 below uses index
                // 2 and X5 uses index 3.
                if(rsqGameData.I.GetPlay_IsSubBoostAvailable())
                {
                    boostChargedAni.enabled = true;
                    boostChargedAni.Stop();
                    boostChargedAni.Play();
                    boostChargedAni.Show();
                    
                    for(int i = 0; i < materialBoostCharged_Frame.Length; ++i)
                    {
                        materialBoostCharged_Frame[i].SetColor("_TintColor", colorBoostCharged[1]);
                    }
                    
                    for(int i = 0; i < 2; ++i)
                    {
                        boostBody_AbleX3[i].enabled = true;
                        boostBody_AbleX3[i].Show();
                    }
                    
                    gameBase.SYS_MAP.u_boostUpFX.Play();
                    
                    boostStatus_Off.Hide();
                    boostStatus_On.Show();
                }
                else
                {
                    for(int i = 0; i < 2; ++i)
                    {
                        boostBody_AbleX3[i].Hide();
                    }
                    
                    boostStatus_Off.Show();
                    boostStatus_On.Hide();
                    
                    boostChargedAni.enabled = false;
                    boostChargedAni.Stop();
                    boostChargedAni.Hide();
                }
                
                for(int i = 0; i < 2; ++i)
                {
                    boostBody_AbleX2[i].Hide();
                    boostBody_AbleX4[i].Hide();
                    boostBody_AbleX5[i].Hide();
                }

                break;

            case BOOST_VALUE_SUB.CHARGE_IN_USING_X4:

                if(rsqGameData.I.GetPlay_IsSubBoostAvailable())
                {
                    boostChargedAni.enabled = true;
                    boostChargedAni.Stop();
                    boostChargedAni.Play();
                    boostChargedAni.Show();
                    
                    for(int i = 0; i < materialBoostCharged_Frame.Length; ++i)
                    {
                        materialBoostCharged_Frame[i].SetColor("_TintColor", colorBoostCharged[2]);
                    }
                    
                    for(int i = 0; i < 2; ++i)
                    {
                        boostBody_AbleX4[i].enabled = true;
                        boostBody_AbleX4[i].Show();
                    }
                    
                    gameBase.SYS_MAP.u_boostUpFX.Play();
                    
                    boostStatus_Off.Hide();
                    boostStatus_On.Show();
                }
                else
                {
                    for(int i = 0; i < 2; ++i)
                    {
                        boostBody_AbleX4[i].Hide();
                    }
                    
                    boostStatus_Off.Show();
                    boostStatus_On.Hide();
                    
                    boostChargedAni.enabled = false;
                    boostChargedAni.Stop();
                    boostChargedAni.Hide();
                }
                
                for(int i = 0; i < 2; ++i)
                {
                    boostBody_AbleX2[i].Hide();
                    boostBody_AbleX3[i].Hide();
                    boostBody_AbleX5[i].Hide();
                }

                break;

            case BOOST_VALUE_SUB.CHARGE_IN_USING_X5:

                boostChargedAni.enabled = true;
                boostChargedAni.Stop();
                boostChargedAni.Play();
                boostChargedAni.Show();
                
                for(int i = 0; i < materialBoostCharged_Frame.Length; ++i)
                {
                    materialBoostCharged_Frame[i].SetColor("_TintColor", colorBoostCharged[3]);
                }
                
                gameBase.SYS_MAP.u_boostUpFX.Play();
                
                for(int i = 0; i < 2; ++i)
                {
                    boostBody_AbleX2[i].Hide();
                    boostBody_AbleX3[i].Hide();
                    boostBody_AbleX4[i].Hide();
                    boostBody_AbleX5[i].enabled = true;
                    boostBody_AbleX5[i].Show();
                }
                
                boostStatus_Off.Hide();
                boostStatus_On.Show();

                break;
        }
    }

    /// <summary>
    /// State ids for the base state machine: ready hands over to live at the end of its first run,
    /// and live runs every frame after that.
    /// </summary>
    enum STATE
    {
        ST_READY,
        ST_LIVE,
    }
}
