/*
 * Drives the scrolling tunnel background of the play screen from the play time, the boost value
 * and the combo bonus step. Once play time is positive, each live tick reads both values from
 * rsqGameData.I and tilts the tunnel along the note flow axis, turning the camera and light the
 * opposite way. It then recomputes the UV scroll velocity, switches the shown tunnelMesh layer
 * when boost or combo changed, and hands the velocity to the shown layer. Every layer switch shows
 * the layer at m_iCurTunnelBG and hides all the others. A change into a charge value fades the old
 * layer dark before moving on, while a use value switches at once with a light flash.
 */
using UnityEngine;

public class rsqGameUIBGTunnel : rsqUnity
{
    private enum BOOST_BG_STATE
    {
        NORMAL = 0,
        DARKEN = 1,
    }

    public rsqGameTotalSystem gameBase;
    /// <summary>
    /// Indexed by TUNNEL_OBJECT, so it needs one assigned entry for each member before NUM (ten),
    /// because each switch calls Show or Hide on every element.
    /// </summary>
    public rsqGameUIBGTunnelObject[] tunnelMesh = new rsqGameUIBGTunnelObject[10];

    private enum STATE
    {
        ST_LIVE_IN = 0,
        ST_LIVE,
        ST_LIVE_OUT,
    }

    /// <summary>
    /// Member values are indices into tunnelMesh: the normal layer, four boost-use layers, then
    /// five combo layers.
    /// </summary>
    private enum TUNNEL_OBJECT
    {
        NORMAL = 0,
        BOOST_X2,
        BOOST_X3,
        BOOST_X4,
        BOOST_X5,
        COMBO_STEP1,
        COMBO_STEP2,
        COMBO_STEP3,
        COMBO_STEP4,
        COMBO_STEP5,
        NUM,
    }
    /// <summary>
    /// Base UV scroll velocity at 120 BPM; UpdateUVVelocity scales it by BPM, then per component by
    /// one plus the summed boost and bonus parameters below.
    /// </summary>
    public Vector2 baseVelocity_Normal = new Vector2(0.0f, -0.1f);
    public Vector2 velocityParam_X2 = new Vector2(0.0f, 0.15f);
    public Vector2 velocityParam_X3 = new Vector2(0.0f, 0.3f);
    public Vector2 velocityParam_X4 = new Vector2(0.0f, 0.4f);
    public Vector2 velocityParam_X5 = new Vector2(0.0f, 0.5f);
    public Vector2 velocityParam_Bonus1 = new Vector2(0.0f, 0.1f);
    public Vector2 velocityParam_Bonus2 = new Vector2(0.0f, 0.2f);
    public Vector2 velocityParam_Bonus3 = new Vector2(0.0f, 0.3f);
    public Vector2 velocityParam_Bonus4 = new Vector2(0.0f, 0.4f);
    public Vector2 velocityParam_Bonus5 = new Vector2(0.0f, 0.5f);
    /// <summary>
    /// m_vUV_Cur is the smoothed velocity sent to the shown layer; it starts at zero and eases
    /// toward the target computed each tick.
    /// </summary>
    Vector2 m_vUV_Cur, m_vUV_Next;

    public Color boostUseLightenColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color boostChargeDarkenColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);

    /// <summary>
    /// maxRotation is the tunnel tilt for a flow value of 10; camera and light angles are the
    /// tunnel angle scaled by their own maximum over maxRotation.
    /// </summary>
    public float maxRotation = 60f;
    public float maxRotation_Camera = 3f;
    public float maxRotation_Light = 180f;

    bool m_bChangeUV = false;
    float m_tChange = 0.0f;
    float m_tChangeLength = 0.0f;
    float m_nextAngle = 0.0f;
    float m_curAngle = 0.0f;

    Vector3 m_curAxis = Vector3.zero;
    Vector3 m_nextAxis = Vector3.zero;

    /// <summary>
    /// m_iCurTunnelBG is the layer shown now; m_iNextTunnelBG is the layer to switch to once a
    /// darkening fade ends.
    /// </summary>
    int m_iCurTunnelBG;
    int m_iNextTunnelBG;

    float m_tColorLighten = 0.0f;
    float m_tColorDarken = 0.0f;
    float m_tColorLightenLength = 1.0f;
    float m_tColorDarkenLength = 0.8f;

    /// <summary>
    /// Boost value and combo step last handled by UpdateBoostValue, compared each tick against
    /// m_curBoostValue and m_curComboStep to detect a change.
    /// </summary>
    BOOST_VALUE m_boostValue = BOOST_VALUE.CHARGE_X1;
    COMBO_BONUS_STEP m_comboStep = COMBO_BONUS_STEP.NONE;
    /// <summary>
    /// Captured on the first live frame; UpdateRotation restores it before every rotate so light
    /// rotations never accumulate.
    /// </summary>
    Quaternion m_orgLightAngle;

    protected override void Initialize()
    {
        AddState((int)STATE.ST_LIVE_IN, st_live_in);
        AddState((int)STATE.ST_LIVE, st_live);
        AddState((int)STATE.ST_LIVE_OUT, st_live_out);
        SetStartState((int)STATE.ST_LIVE_IN);

        isCoUpdate = true;
        timeCoUpdate = 0.05f;
    }

    void st_live_in()
    {
        ChangeObjState((int)STATE.ST_LIVE);
    }

    /// <summary>
    /// Makes the first UpdateBoostValue call run a switch even with no change; given a charge value
    /// and combo NONE, the target is the already current normal layer, so no fade starts.
    /// </summary>
    bool m_bFirstSetting = true;

    BOOST_VALUE m_curBoostValue;
    COMBO_BONUS_STEP m_curComboStep;
    bool m_bDataFromShare = false;

    void st_live()
    {
        // On the first live frame, show only the normal layer and record the light's starting
        // rotation.
        if (m_bFirstFrame)
        {
            m_iCurTunnelBG = (int)TUNNEL_OBJECT.NORMAL;
            tunnelMesh[(int)TUNNEL_OBJECT.NORMAL].Show();
            for (int i = 1; i < tunnelMesh.Length; i++)
            { tunnelMesh[i].Hide(); }

            m_orgLightAngle = gameBase.SYS_MAP.u_lightTransform.rotation;


        }

        float tPlay = gameBase.SYS_GAME.GetCurrentTime();

        // Before play time passes zero, the tunnel, camera, light and layers are left untouched.
        if (tPlay > 0f)
        {
            m_curBoostValue = rsqGameData.I.GetPlay_BoostValue();
            m_curComboStep = rsqGameData.I.GetPlay_ComboBonusStep();

            UpdateRotation(tPlay);
            UpdateUVVelocity();
            UpdateBoostValue();
            UpdateBoostMesh();
        }
    }

    void st_live_out()
    {

    }

    BOOST_BG_STATE m_bgState;

    /// <summary>
    /// Switches at once to the boost layer for nextState with no fade of the old one; setting
    /// NORMAL drops any pending darkening. Both indices are set to the same layer, so
    /// UpdateBoostMesh has nothing left to switch. The shown layer gets a color change with
    /// increasinglyAdapt false, which paints boostUseLightenColor immediately and blends back to
    /// the layer's loop color over m_tColorLightenLength seconds.
    /// </summary>
    void SetBoostChange_ToUse(BOOST_VALUE prevState, BOOST_VALUE nextState)
    {
        m_bgState = BOOST_BG_STATE.NORMAL;

        switch (nextState)
        {
            case BOOST_VALUE.USE_X2:
                m_iCurTunnelBG = (int)TUNNEL_OBJECT.BOOST_X2;
                m_iNextTunnelBG = (int)TUNNEL_OBJECT.BOOST_X2;
                break;

            case BOOST_VALUE.USE_X3:
                m_iCurTunnelBG = (int)TUNNEL_OBJECT.BOOST_X3;
                m_iNextTunnelBG = (int)TUNNEL_OBJECT.BOOST_X3;
                break;

            case BOOST_VALUE.USE_X4:
                m_iCurTunnelBG = (int)TUNNEL_OBJECT.BOOST_X4;
                m_iNextTunnelBG = (int)TUNNEL_OBJECT.BOOST_X4;
                break;

            case BOOST_VALUE.USE_X5:
                m_iCurTunnelBG = (int)TUNNEL_OBJECT.BOOST_X5;
                m_iNextTunnelBG = (int)TUNNEL_OBJECT.BOOST_X5;
                break;            
        }

        m_tColorLighten = 0f;
        for (int i = 0; i < tunnelMesh.Length; i++)
        {
            if (i == m_iCurTunnelBG)
            {
                tunnelMesh[m_iCurTunnelBG].Show();
                tunnelMesh[m_iCurTunnelBG].ChangeColor(boostUseLightenColor, boostUseLightenColor, m_tColorLightenLength, -1.0f, false, false);
            }
            else
            {
                tunnelMesh[i].Hide();
            }
        }
        
    }

    /// <summary>
    /// Picks the combo layer, or the normal layer for NONE, as the target. If it is already current
    /// nothing happens; otherwise the current layer darkens toward boostChargeDarkenColor, and
    /// DARKEN makes UpdateBoostMesh wait for that fade before switching. Example: if a charge
    /// begins while using X3 with combo STEP2, layer 3 darkens for 0.8 s, then layer 6 appears.
    /// </summary>
    void SetBoostChange_ToCharge(BOOST_VALUE prevState, BOOST_VALUE nextState, COMBO_BONUS_STEP comboStep)
    {
        // X1 or XCombo로 변경
        switch (comboStep)
        {
            case COMBO_BONUS_STEP.NONE:
                m_iNextTunnelBG = (int)TUNNEL_OBJECT.NORMAL;
                break;
            case COMBO_BONUS_STEP.STEP1:
                m_iNextTunnelBG = (int)TUNNEL_OBJECT.COMBO_STEP1;
                break;
            case COMBO_BONUS_STEP.STEP2:
                m_iNextTunnelBG = (int)TUNNEL_OBJECT.COMBO_STEP2;
                break;
            case COMBO_BONUS_STEP.STEP3:
                m_iNextTunnelBG = (int)TUNNEL_OBJECT.COMBO_STEP3;
                break;
            case COMBO_BONUS_STEP.STEP4:
                m_iNextTunnelBG = (int)TUNNEL_OBJECT.COMBO_STEP4;
                break;
            case COMBO_BONUS_STEP.STEP5:
                m_iNextTunnelBG = (int)TUNNEL_OBJECT.COMBO_STEP5;
                break;
        }

        if (m_iCurTunnelBG != m_iNextTunnelBG)
        {
            m_bgState = BOOST_BG_STATE.DARKEN;
            for (int i = 0; i < tunnelMesh.Length; i++)
            {
                if (i == m_iCurTunnelBG)
                {
                    tunnelMesh[m_iCurTunnelBG].Show();
                    tunnelMesh[m_iCurTunnelBG].ChangeColor(boostChargeDarkenColor, boostChargeDarkenColor, m_tColorDarkenLength, 1.0f, true, true);
                }
                else
                {
                    tunnelMesh[i].Hide();
                }
            }
            m_tColorDarken = 0f;
        }

    }

    void UpdateRotation(float tPlay)
    {
        m_nextAngle = gameBase.SYS_NOTE.GetNoteList().GetCurrentFlow__Data(tPlay);
        // Smoothing per call: m_curAngle moves 10% of the way toward m_nextAngle/10*maxRotation.
        // With maxRotation 60 and a flow value of 10 it goes 0, 6, 11.4, 16.26 and settles at 60.
        m_curAngle = (((m_nextAngle/10)*maxRotation)*0.1f) + (0.9f * m_curAngle);

        m_nextAxis = gameBase.SYS_NOTE.GetNoteList().GetCurrentFlow__Axis(tPlay);
        float tDeltaTime = Time.deltaTime;
        // Frame time is capped at the same 3 that is passed as the interpolation length.
        if (tDeltaTime > 3f)
            tDeltaTime = 3f;

        m_curAxis = rsqFunc.Interpolation(m_curAxis, m_nextAxis, tDeltaTime, 3f);

        // Resetting to identity first makes the tilt absolute each tick; the scaled axis acts as
        // Euler angles, and a zero axis normalizes to zero, giving no tilt.
        m_transform.rotation = Quaternion.identity;
        m_transform.Rotate(m_curAxis.normalized * m_curAngle);

        // With defaults and a tunnel angle of 60, the camera gets -3 and the light -180.
        float cameraAngle = (-1) * m_curAngle * maxRotation_Camera / maxRotation;
        float lightAngle = (-1) * m_curAngle * maxRotation_Light / maxRotation;

        // Dropping z limits the camera and light to x and y Euler rotation about the flattened
        // axis.
        Vector3 axis = m_curAxis;
        axis.z = 0.0f;
        axis = axis.normalized;

        gameBase.SYS_MAP.u_camera.SetCameraAngle(axis * cameraAngle);
        gameBase.SYS_MAP.u_lightTransform.rotation = m_orgLightAngle;
        gameBase.SYS_MAP.u_lightTransform.Rotate(axis * lightAngle);


    }

    void UpdateUVVelocity()
    {
        Vector2 bonusVelocity_Cur = new Vector2();
        Vector2 boostVelocity_Cur = new Vector2();
        Vector2 velocity_Cur = new Vector2();


        switch (m_curComboStep)
        {
            case COMBO_BONUS_STEP.NONE:
                bonusVelocity_Cur = Vector2.zero;
                break;
            case COMBO_BONUS_STEP.STEP1:
                bonusVelocity_Cur = velocityParam_Bonus1;
                break;
            case COMBO_BONUS_STEP.STEP2:
                bonusVelocity_Cur = velocityParam_Bonus2;
                break;
            case COMBO_BONUS_STEP.STEP3:
                bonusVelocity_Cur = velocityParam_Bonus3;
                break;
            case COMBO_BONUS_STEP.STEP4:
                bonusVelocity_Cur = velocityParam_Bonus4;
                break;

            case COMBO_BONUS_STEP.STEP5:
                bonusVelocity_Cur = velocityParam_Bonus5;
                break;
        }

        switch (m_curBoostValue)
        {
            case BOOST_VALUE.USE_X2:
                boostVelocity_Cur = velocityParam_X2;
                break;

            case BOOST_VALUE.USE_X3:
                boostVelocity_Cur = velocityParam_X3;
                break;

            case BOOST_VALUE.USE_X4:
                boostVelocity_Cur = velocityParam_X4;
                break;

            case BOOST_VALUE.USE_X5:
                boostVelocity_Cur = velocityParam_X5;
                break;

            default:
                boostVelocity_Cur = Vector2.zero;
                break;
        }

        velocity_Cur = baseVelocity_Normal;
        // The factor works out to BPM/120: at 180 BPM it is 1.5, making the base (0, -0.15).
        velocity_Cur *= ((gameBase.SYS_NOTE.GetBPM() - 120f) / 120f) + 1f;
        // With USE_X2 (0.15) and STEP1 (0.1) at 180 BPM, y becomes -0.15 × 1.25 = -0.1875; the x
        // factor has no effect while the base x is 0.
        velocity_Cur.x *= (bonusVelocity_Cur.x + boostVelocity_Cur.x) + 1f;
        velocity_Cur.y *= (bonusVelocity_Cur.y + boostVelocity_Cur.y) + 1f;

        // Within 0.001 of the target it snaps; otherwise it eases toward it with the same capped
        // 3-second step used for the axis.
        if ((m_vUV_Cur - velocity_Cur).magnitude < 0.001f)
        {
            m_vUV_Cur = velocity_Cur;
        }
        else
        {
            float tDeltaTime = Time.deltaTime;
            if (tDeltaTime > 3f)
                tDeltaTime = 3f;

            m_vUV_Cur = rsqFunc.Interpolation((Vector3)m_vUV_Cur, (Vector3)velocity_Cur, tDeltaTime, 3f);
        }
    }

    /// <summary>
    /// Runs a switch only when the boost value or combo step changed since the last handled tick,
    /// or on the first call. The handler depends only on the new value: any charge value goes to
    /// SetBoostChange_ToCharge, any use value to SetBoostChange_ToUse. A combo change during a use
    /// phase therefore calls SetBoostChange_ToUse again and restarts its flash.
    /// </summary>
    void UpdateBoostValue()
    {
        if (m_boostValue != m_curBoostValue || m_comboStep != m_curComboStep || m_bFirstSetting)
        {
            m_bFirstSetting = false;
            m_comboStep = m_curComboStep;
            switch (m_boostValue)
            {
                case BOOST_VALUE.CHARGE_X1:
                case BOOST_VALUE.CHARGE_X2:
                case BOOST_VALUE.CHARGE_X3:
                case BOOST_VALUE.CHARGE_X4:
                case BOOST_VALUE.CHARGE_X5:
                    switch (m_curBoostValue)
                    {
                        case BOOST_VALUE.CHARGE_X1:
                        case BOOST_VALUE.CHARGE_X2:
                        case BOOST_VALUE.CHARGE_X3:
                        case BOOST_VALUE.CHARGE_X4:
                        case BOOST_VALUE.CHARGE_X5:
                            SetBoostChange_ToCharge(m_boostValue, m_curBoostValue, m_curComboStep);
                            break;

                        case BOOST_VALUE.USE_X2:
                        case BOOST_VALUE.USE_X3:
                        case BOOST_VALUE.USE_X4:
                        case BOOST_VALUE.USE_X5:
                            SetBoostChange_ToUse(m_boostValue, m_curBoostValue);
                            break;
                    }
                    break;
                case BOOST_VALUE.USE_X2:
                case BOOST_VALUE.USE_X3:
                case BOOST_VALUE.USE_X4:
                case BOOST_VALUE.USE_X5:
                    switch (m_curBoostValue)
                    {
                        case BOOST_VALUE.CHARGE_X1:
                        case BOOST_VALUE.CHARGE_X2:
                        case BOOST_VALUE.CHARGE_X3:
                        case BOOST_VALUE.CHARGE_X4:
                        case BOOST_VALUE.CHARGE_X5:
                            SetBoostChange_ToCharge(m_boostValue, m_curBoostValue, m_curComboStep);
                            break;
                        case BOOST_VALUE.USE_X2:
                        case BOOST_VALUE.USE_X3:
                        case BOOST_VALUE.USE_X4:
                        case BOOST_VALUE.USE_X5:
                            SetBoostChange_ToUse(m_boostValue, m_curBoostValue);
                            break;
                    }
                    break;
            }
            m_boostValue = m_curBoostValue;
        }
    }

    void UpdateBoostMesh()
    {
        // A darkening fade is pending: once the old layer reports it finished, switch to
        // m_iNextTunnelBG, start that layer fading out of the same dark color, and return to
        // NORMAL.
        if (m_bgState == BOOST_BG_STATE.DARKEN)
        {
            if (tunnelMesh[m_iCurTunnelBG].IsAnimationEnd())
            {
                m_iCurTunnelBG = m_iNextTunnelBG;
                for (int i = 0; i < tunnelMesh.Length; i++)
                {
                    if (i == m_iCurTunnelBG)
                    {
                        tunnelMesh[m_iCurTunnelBG].Show();
                        tunnelMesh[m_iCurTunnelBG].ChangeColor(boostChargeDarkenColor, boostChargeDarkenColor, m_tColorDarkenLength, -1.0f, false, false);
                    }
                    else
                    {
                        tunnelMesh[i].Hide();
                    }
                }
                m_bgState = BOOST_BG_STATE.NORMAL;

            }
        }

        // Runs on every tick, whatever the state, so the current layer gets the latest smoothed
        // velocity.
        tunnelMesh[m_iCurTunnelBG].SetVelocity(m_vUV_Cur);

    }
}
