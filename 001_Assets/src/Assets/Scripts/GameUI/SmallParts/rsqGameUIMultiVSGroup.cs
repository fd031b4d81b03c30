/*
 * Runs the two-player versus HUD. Ready resets the boost values, hides the combo and effect
 * animations, colors the nicknames and sets the shake threshold, then moves to live. While the
 * game is not on hold, live checks for a boost trigger from a button release or a device shake.
 * When rsqGameData accepts the boost, live plays effects and picks the next cube light color. It
 * also answers the attacked flag with particles and camera shake, and fades out the nicknames once
 * ShowVSNickName starts the fade. Per-player arrays are indexed through iME and iRIVAL.
 */
using UnityEngine;

//-----------------------------------------------------------------------------------------
public class rsqGameUIMultiVSGroup : rsqUnity
{
    /// <summary>
    /// These are the slot indices and the player count; every per-player array here is sized by
    /// PNUM.
    /// </summary>
    public const int        P1      = 0;
    public const int        P2      = 1;
    public const int        PNUM    = 2;

    private enum STATE
    {
        ST_READY,
        ST_LIVE,
    }

    public rsqGameUIBoostChargableGauge[]   boostBar = new rsqGameUIBoostChargableGauge[PNUM];
    public UnityEngine.Color[]              color_boostBar_Disable      = new UnityEngine.Color[PNUM];
    public UnityEngine.Color[]              color_boostBar_Usable       = new UnityEngine.Color[PNUM];
    public rsqMeshController[]              boostBody_AbleX2            = new rsqMeshController[PNUM];       // 0 : P1, 1 : P2
    public rsqMeshController[]              boostBody_AbleX3            = new rsqMeshController[PNUM];       // 0 : P1, 1 : P2
    public rsqMeshController[]              boostBody_AbleX4            = new rsqMeshController[PNUM];       // 0 : P1, 1 : P2
    public rsqMeshController[]              boostBody_AbleX5            = new rsqMeshController[PNUM];       // 0 : P1, 1 : P2

    public rsqGameTotalSystem               gameBase;

    public rsqGameUIGaugeSideFight          fightGauge;                                             // fight bar
    public rsqMeshController                winMark;                                                // win mark
    public rsqMeshController                loseMark;                                               // lose mark
    public rsqTagController                 pos_WinMark_1P;                                         // 1p win mark position
    public rsqTagController                 pos_WinMark_2P;                                         // 2p win mark position
    /// <summary>
    /// There are four combo multiplier animations per side, and all of them are hidden in st_ready.
    /// </summary>
    public rsqSubTextureAnimationController[] comboMultiplyAni_1P = new rsqSubTextureAnimationController[4];
    public rsqSubTextureAnimationController[] comboMultiplyAni_2P = new rsqSubTextureAnimationController[4];
    public Color                            color_1P_Normal;
    public Color                            color_1P_Normal_Center;
    public Color                            color_2P_Normal;
    public Color                            color_2P_Normal_Center;
    public Color[]                          color_1P_Warning;
    public Color[]                          color_1P_Warning_Center;
    public Color[]                          color_2P_Warning;
    public Color[]                          color_2P_Warning_Center;
    
    public float                            timeWarningLight        = 0.3f;
    
    public rsqUIButtonController            boostButton;
    public rsqSubTextureAnimationController shakeMark;
    public rsqSubTextureAnimationController[] boostChangeEffect     = new rsqSubTextureAnimationController[PNUM];
    public rsqParticleGroupController[]     boostExplosion_X2       = new rsqParticleGroupController[PNUM];
    public rsqParticleGroupController[]     boostExplosion_X3       = new rsqParticleGroupController[PNUM];
    public rsqParticleGroupController[]     boostExplosion_X4       = new rsqParticleGroupController[PNUM];
    public rsqParticleGroupController[]     boostExplosion_X5       = new rsqParticleGroupController[PNUM];

    public rsqGameUIBoostRemainTime         boostRemainTimeGroup;                                   // boost remain time effect    
    public rsq3DTextController[]            nickName                = new rsq3DTextController[PNUM];
    public Color                            color_nick_ME;
    public Color                            color_nick_RIVAL;
    public rsqParticleGroupController[]     attackParticle          = new rsqParticleGroupController[PNUM];

    private BOOST_VALUE[]                   m_boostValue            = new BOOST_VALUE[PNUM];    
    private BOOST_VALUE_SUB[]               m_boostValueSub         = new BOOST_VALUE_SUB[PNUM];
    private bool[]                          m_bFirstEvent           = new bool[PNUM];
    /// <summary>
    /// This is only a default; st_ready replaces it with 1.6 plus the boost sense from
    /// rsqFileSystem.
    /// </summary>
    private float                           m_boostAcc              = 1.6f;

    private int                             m_fightPercent          = 50;
    private int                             m_iFightWarningColor;
    private int                             m_iFightWarningColor_Next;
    /// <summary>
    /// The number of warning colors cycled by UpdateWarningColor; st_ready sets it to the length of
    /// color_1P_Warning.
    /// </summary>
    private int                             m_nFightWarningColor    = 1;
    private float                           m_tFightWarningColor;
    private Color                           m_color_Warning;
    private Color                           m_color_Warning_Center;

    /// <summary>
    /// The nickname fade lasts this many seconds. The fade alpha is (5 − t) / 5, so at t = 2 the
    /// nicknames are at 0.6.
    /// </summary>
    private float                           m_tNickAniLength        = 5.0f;
    private bool                            m_bNickAni;
    private float                           m_tNickAni;
    private bool                            m_bNickAniComplete;

    /// <summary>
    /// Both values are fixed, so this view's own player always uses slot 0 (the P1 entries) and the
    /// rival uses slot 1.
    /// </summary>
    private int                             iME                     = 0;
    private int                             iRIVAL                  = 1;    

    private int                             m_fightPercent_NextAdapt    = 50;
    private int                             m_fightPercent_PrevAdapt    = 50;

    private bool                            m_bCountAdapt;
    private float                           m_tCountAdapt;
    private float                           m_tCountAdapt_Length        = 1.0f;

    private rsqSubTextureAnimationController[]   m_comboMultiplyAni_ME;
    private rsqSubTextureAnimationController[]   m_comboMultiplyAni_RIVAL;

    private bool[]                          m_bBoostUsable_Prev = new bool[2];

    // rsqUnity
    protected override void Initialize()
    {
        boostRemainTimeGroup.Hide();

        // These per-player flags are cleared here and cleared again in st_ready.
        m_bFirstEvent[0]=false;
        m_bFirstEvent[1] = false;

        m_bBoostUsable_Prev[0] = false;
        m_bBoostUsable_Prev[1] = false;

        m_fightPercent_NextAdapt    = m_fightPercent;
        m_fightPercent_PrevAdapt    = m_fightPercent;

        AddState((int)STATE.ST_READY, new STATE_FUNC(st_ready));
        AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
        SetStartState((int)STATE.ST_READY);
    }

    private void st_ready()
    {
        m_boostValue[iME]       = BOOST_VALUE.CHARGE_X1;
        m_boostValueSub[iME]    = BOOST_VALUE_SUB.NONE;

        m_boostValue[iRIVAL]    = BOOST_VALUE.CHARGE_X1;
        m_boostValueSub[iRIVAL] = BOOST_VALUE_SUB.NONE;

        // The fight percent starts at 0 here, not at the field's 50, and the next-adapt target
        // below copies this 0.
        m_fightPercent              = 0;
        m_nFightWarningColor        = color_1P_Warning.Length;

        m_bBoostUsable_Prev[0] = false;
        m_bBoostUsable_Prev[1] = false;

        m_bNickAni                          = false;
        m_bNickAniComplete                  = false;

        m_tNickAni                          = 0f;

        winMark.enabled = true;
        winMark.Show();
        loseMark.Hide();

        // Both combo arrays are walked with the 1P length, so the 2P array must be at least as
        // long.
        for (int i = 0; i < comboMultiplyAni_1P.Length; i++)
        {
            comboMultiplyAni_1P[i].Hide();
            comboMultiplyAni_2P[i].Hide();
        }

        for (int i = 0; i < PNUM; ++i)
        {
            boostChangeEffect[i].Stop();
            boostChangeEffect[i].Hide();
        }

        shakeMark.Stop();
        shakeMark.Hide();

        boostRemainTimeGroup.Hide();

        nickName[iME].SetColor(color_nick_ME);
        nickName[iRIVAL].SetColor(color_nick_RIVAL);
        nickName[iME].Show();
        nickName[iRIVAL].Show();

        // The threshold is in g, and Input.acceleration has a magnitude of about 1 at rest. With a
        // boost sense of 0.4, the device must be shaken past 2.0 g to trigger a boost.
        m_boostAcc = 1.6f + rsqFileSystem.I.GetBoostSense_Float();

        m_fightPercent_NextAdapt = m_fightPercent;
        m_tCountAdapt = 0.0f;
        m_bCountAdapt = false;

        boostBar[iME].SetBarColor_External(color_boostBar_Usable[iME]);
        boostBar[iRIVAL].SetBarColor_External(color_boostBar_Usable[iRIVAL]);
        

        ChangeObjState((int)STATE.ST_LIVE);
    }

	private void st_live()
    {
        // Everything in the live pass, including the nickname fade, waits while gameBase reports a
        // hold.
        if (gameBase.IsGameHold() == false)
        {
            // A boost is requested on a button UP state or when the device's acceleration exceeds
            // m_boostAcc. Play_UseBoost decides whether the boost actually happens, and the
            // effects run only when it returns true.
            if (boostButton.GetButtonTouchState() == TOUCH_STATE.UP || Input.acceleration.magnitude > m_boostAcc)
            {
                if(rsqGameData.I.Play_UseBoost() == true)
                {
                    gameBase.SYS_MAP.u_boostFX.Play();
                    
                    // The boost value is read after Play_UseBoost, so the explosion and the light
                    // choice follow whatever value that call leaves behind.
                    UI_BoostExplosion(iME, rsqGameData.I.GetPlay_BoostValue());

                    boostRemainTimeGroup.Show();

                    // Any CHARGE value sets the BOOST__X1 light and each USE_Xn sets BOOST__Xn.
                    // NONE matches no case and leaves the light unchanged.
                    switch (rsqGameData.I.GetPlay_BoostValue())
                    {
                        case BOOST_VALUE.CHARGE_X1:
                        case BOOST_VALUE.CHARGE_X2:
                        case BOOST_VALUE.CHARGE_X3:
                        case BOOST_VALUE.CHARGE_X4:
                        case BOOST_VALUE.CHARGE_X5:
                            {
                                gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X1);
                                break;
                            }
                        case BOOST_VALUE.USE_X2:
                            {
                                gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X2);
                                break;
                            }
                        case BOOST_VALUE.USE_X3:
                            {
                                gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X3);
                                break;
                            }
                        case BOOST_VALUE.USE_X4:
                            {
                                gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X4);
                                break;
                            }
                        case BOOST_VALUE.USE_X5:
                            {
                                gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X5);
                                break;
                            }
                    }
                }                
            }            

            // When the attacked flag is set, the rival-side particles are emitted only if effects
            // are enabled, while the camera shake always runs. SetPlay_VS_AdaptAttacked is then
            // called on the shared game data.
            if (rsqGameData.I.GetPlay_VS_IsAttacked() == true)
            {
                if (rsqFileSystem.I.IsEffect() == true)
                {
                    attackParticle[iRIVAL].Emit();
                }

                gameBase.SYS_MAP.u_camera.StartShakeEffect();
                rsqGameData.I.SetPlay_VS_AdaptAttacked();
            }

            if (m_bNickAni == true)
            {
                // The complete flag stops the fade for good. After both nickname objects are
                // destroyed, a later ShowVSNickName sets m_bNickAni again, but this block no
                // longer runs.
                if (m_bNickAniComplete == false)
                {
                    m_tNickAni += Time.deltaTime;

                    if (m_tNickAni < m_tNickAniLength)
                    {
                        nickName[iME].SetAlpha((m_tNickAniLength - m_tNickAni) / m_tNickAniLength);
                        nickName[iRIVAL].SetAlpha((m_tNickAniLength - m_tNickAni) / m_tNickAniLength);
                    }
                    else
                    {
                        m_bNickAniComplete = true;
                        m_bNickAni = false;
                        // DestroyImmediate removes the whole nickname GameObjects at once, after
                        // the alpha has reached the end of the fade.
                        DestroyImmediate(nickName[iME].gameObject);
                        DestroyImmediate(nickName[iRIVAL].gameObject);
                    }
                }
            }
        }        
	}

    /// <summary>
    /// Advances the warning color cycle: every timeWarningLight seconds the index steps by one and
    /// wraps at m_nFightWarningColor, and the next index is the one after it. With three colors and
    /// index 2, the next index is 0. A frame longer than two periods still steps only once.
    /// </summary>
    private void UpdateWarningColor()
    {
        m_tFightWarningColor += Time.deltaTime;

        if (m_tFightWarningColor > timeWarningLight)
        {
            m_tFightWarningColor -= timeWarningLight;
            m_iFightWarningColor = (m_iFightWarningColor + 1) % m_nFightWarningColor;
        }

        m_iFightWarningColor_Next = (m_iFightWarningColor + 1) % m_nFightWarningColor;
    }

    private void UI_BoostExplosion(int target, BOOST_VALUE boostValue)
    {
        // Only USE_X2 through USE_X5 emit particles, each on the target slot's matching group;
        // CHARGE values and NONE emit nothing.
        switch (boostValue)
        {
            case BOOST_VALUE.USE_X2:
                {
                    boostExplosion_X2[target].Emit();
                    break;
                }
            case BOOST_VALUE.USE_X3:
                {
                    boostExplosion_X3[target].Emit();
                    break;
                }
            case BOOST_VALUE.USE_X4:
                {
                    boostExplosion_X4[target].Emit();
                    break;
                }
            case BOOST_VALUE.USE_X5:
                {
                    boostExplosion_X5[target].Emit();
                    break;
                }
        }
    }

    private void UI_BoostChangeEffect(int target)
    {
        // The target's change effect component is enabled before it is played and shown, because
        // st_ready leaves it stopped and hidden.
        boostChangeEffect[target].enabled = true;
        boostChangeEffect[target].Play();
        boostChangeEffect[target].Show();
    }

    /// <summary>
    /// Shows both nicknames and starts their fade in the live state, which ends by destroying them.
    /// </summary>
    public void ShowVSNickName()
    {
        nickName[iME].Show();
        nickName[iRIVAL].Show();

        m_bNickAni = true;
    }
}
