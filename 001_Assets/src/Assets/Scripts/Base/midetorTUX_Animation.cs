/*
 * Drives tween animations on a UI group or object in two forms: a one-shot unit that runs each
 * entry to its end and then stops, and a looping unit that repeats until it is stopped or paused.
 * A caller creates a unit for one target and chains AddAni_ calls, each pairing a timer object
 * with a start and end value. The caller then calls StartUpdate or Play, then Update every frame.
 * On each Update a timer turns elapsed time into a factor, which blends the two values through the
 * interpolation helper or Quaternion.Slerp, and the result goes to the target's setter. The
 * one-shot unit is given its delta time by the caller; the looping timers read Time.deltaTime
 * themselves.
 */
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// One animated property of a one-shot unit; m_method decides which of the paired arrays Update
/// reads, and index 0 holds the start value and index 1 the end value.
/// </summary>
public class midetorTUX_AnimationParam
{
    /// <summary>
    /// Stored by reference, so passing one timer object to several AddAni_ calls makes those
    /// entries share its completion flag.
    /// </summary>
    public midetorTUX_AnimationTimerParam m_timeParam;
    public TUX_ANIMATION_METHOD       m_method = TUX_ANIMATION_METHOD.ALPHA;
    public midetorTUX_Tag[]               m_pTag = new midetorTUX_Tag[2];
    public Quaternion[]                       m_pAngle = new Quaternion[2];
    public float[]                    m_pScale = new float[2];
    public float[]                    m_pAlpha = new float[2];
    public Color[]                    m_pColor = new Color[2];
    public float[]                    m_pShaderProperty = new float[2];
    /// <summary>
    /// Read only by SHADER_PROPERTY entries, as the name handed to the target's SetShaderFloat.
    /// </summary>
    public string                     m_strShaderProperty = string.Empty;
}

/// <summary>
/// Maps an absolute elapsed time onto a blend factor for one entry and records when that time has
/// passed the end of its window.
/// </summary>
public class midetorTUX_AnimationTimerParam
{
   
    public TUX_ANIMATION_TIMER m_timer;
    public float       m_tOffset;
    public float       m_tLength;

    /// <summary>
    /// Used only by ACC_CURVE, where it moves the middle control value passed to the interpolation
    /// helper.
    /// </summary>
    public float       m_acc;
    
    /// <summary>
    /// Held in seconds, not as a ratio; the constructor converts it.
    /// </summary>
    public float       m_tElastic;
    public float       m_vElastic;
    /// <summary>
    /// Used only by NOISE_LINEAR, as the upper bound of the random factor, with its reciprocal as
    /// the lower bound.
    /// </summary>
    public float       m_maxNoiseRatio;

    /// <summary>
    /// Set only inside GetITP once the time passes the end, and cleared only by ResetTimer.
    /// </summary>
    private bool       m_bAniComplete;


    // https://easings.net/
    // 서서히 느리게, 빨라지기. 도달후 정지.
    public midetorTUX_AnimationTimerParam(TUX_ANIMATION_TIMER timer, float timeOffset, float timeLength, float acc, float tElastic, float vElastic, float maxNoise)
    {
        m_timer         = timer;

        m_tOffset       = timeOffset;
        m_tLength       = timeLength;

        m_acc           = acc;

        // The caller passes a fraction of the length; for length 2 and ratio 0.3 the elastic turn
        // sits 0.6 seconds into the window.
        m_tElastic      = timeLength * tElastic;
        m_vElastic      = vElastic;
        m_maxNoiseRatio = maxNoise;

        m_bAniComplete  = false;
    }

    /// <summary>
    /// Reads true only after a GetITP call has seen a time beyond m_tOffset + m_tLength.
    /// </summary>
    public bool IsComplete
    {
        get
        {
            return m_bAniComplete;
        }
    }

    /// <summary>
    /// Clears only the flag, because this timer keeps no clock of its own; elapsed time comes in as
    /// the GetITP argument.
    /// </summary>
    public void ResetTimer()
    {
        m_bAniComplete = false;
    }

    /// <summary>
    /// Returns 0 before the window, 1 after it, and inside it a factor shaped by m_timer from the
    /// time since m_tOffset.
    /// </summary>
    public float GetITP(float time)
    {
        // Entries with a delay hold their start value until the shared clock reaches their offset.
        if(time < m_tOffset)
        {
            return 0.0f;
        }

        // The test is strictly greater, so a time exactly at the end still goes through the curve
        // below; only a later time sets the completion flag.
        if (time > m_tLength + m_tOffset)
        {
            m_bAniComplete = true;
            return 1.0f;
        }

        // Turns the absolute time into time within the window, so each curve below works from
        // zero.
        float tmpTime = time - m_tOffset;

        switch (m_timer)
        {
            case TUX_ANIMATION_TIMER.LINEAR:
                {
                    // With offset 0.5 and length 2, a time of 1.5 gives tmpTime 1 and a factor of
                    // 0.5.
                    return tmpTime / m_tLength;
                }

            case TUX_ANIMATION_TIMER.ACC_CURVE:
                {
                    // The middle value runs from 0.9 at acc -1, through 0.5 at acc 0, to 0.1 at
                    // acc 1.
                    return midetorFunc.Interpolation(0.0f, 0.5f-(m_acc * 0.4f), 1f, tmpTime, m_tLength);
                }

            case TUX_ANIMATION_TIMER.ELASTIC_1_POINT:
                {
                    // Two segments: the first heads from 0 toward m_vElastic over m_tElastic
                    // seconds, the second from m_vElastic toward 1 over the rest, with opposite
                    // signs on the last argument.
                    if (tmpTime<m_tElastic)
                    {
                        return midetorFunc.Interpolation_Acc(0.0f, m_vElastic, tmpTime, m_tElastic, -1.0f);
                    }
                    else
                    {
                        return midetorFunc.Interpolation_Acc(m_vElastic, 1.0f, tmpTime-m_tElastic, m_tLength-m_tElastic, 1.0f);
                    }
                }

            case TUX_ANIMATION_TIMER.NOISE_LINEAR:
                {
                    // Multiplies the linear fraction by a value built from a random number drawn
                    // between 1/m_maxNoiseRatio and m_maxNoiseRatio; a fresh number is drawn on
                    // every call, so the factor jitters from frame to frame.
                    return ((tmpTime / m_tLength) * midetorFunc.Interpolation(Random.Range(1.0f / m_maxNoiseRatio, m_maxNoiseRatio), 1.0f, tmpTime, m_tLength));
                }
            default: break;
        }

        // Reached only by an unlisted timer kind, which leaves the property at its start value.
        return 0.0f;
    }
}

/// <summary>
/// One-shot animation of a single group or object: entries run side by side on one shared clock,
/// and the unit finishes once each entry's timer has passed its end.
/// </summary>
public class midetorTUX_AnimationUnit
{
    private midetorTUX_GroupBase m_body_Group;
    /// <summary>
    /// Only one of these two targets is set, chosen by the constructor; m_bGroupAni tells Update
    /// and StartUpdate which one to use.
    /// </summary>
    private midetorTUX_ObjectBase m_body_Object;

    /// <summary>
    /// Shared clock, in seconds since StartUpdate, that every entry's timer reads.
    /// </summary>
    private float                          m_tAni;
    private bool                           m_bAni;
    private bool                           m_bAniComplete;
    private bool                           m_bGroupAni = true;

    /// <summary>
    /// Entries are applied in the order they were added, so when two entries drive the same
    /// property the later one wins each frame.
    /// </summary>
    List<midetorTUX_AnimationParam> m_lParam = new List<midetorTUX_AnimationParam>();



    public midetorTUX_AnimationUnit(midetorTUX_GroupBase targetGroup)
    {
        m_body_Group = targetGroup;
        m_bGroupAni  = true;
    }

    public midetorTUX_AnimationUnit(midetorTUX_ObjectBase targetObject)
    {
        m_body_Object = targetObject;
        m_bGroupAni = false;

    }

    public static midetorTUX_AnimationTimerParam  MakeTimer_Linear(float timeOffset, float timeLength)
    {
        // The elastic and noise arguments are zero because the linear curve ignores them.
        return new midetorTUX_AnimationTimerParam(TUX_ANIMATION_TIMER.LINEAR, timeOffset, timeLength, 0.0f, 0.0f, 0.0f, 0.0f);
    }

    public static midetorTUX_AnimationTimerParam MakeTimer_AccCurve(float timeOffset, float timeLength, float acc)
    {
        return new midetorTUX_AnimationTimerParam(TUX_ANIMATION_TIMER.ACC_CURVE, timeOffset, timeLength, acc, 0.0f, 0.0f, 0.0f);
    }

    // acc 없이 부르면 끝으로 갈수록 느려지는 커브 (acc -1)
    public static midetorTUX_AnimationTimerParam MakeTimer_AccCurve(float timeOffset, float timeLength)
    {
        return MakeTimer_AccCurve(timeOffset, timeLength, -1.0f);
    }

    public static midetorTUX_AnimationTimerParam MakeTimer_Elastic(float timeOffset, float timeLength, float timeElasticRatio, float valueElasticRatio)
    {
        // timeElasticRatio is a fraction of timeLength; the constructor converts it to seconds.
        return new midetorTUX_AnimationTimerParam(TUX_ANIMATION_TIMER.ELASTIC_1_POINT, timeOffset, timeLength, 0.0f, timeElasticRatio, valueElasticRatio, 0.0f);
    }

    public static midetorTUX_AnimationTimerParam MakeTimer_Noise(float timeOffset, float timeLength, float noiseRatio)
    {
        // noiseRatio is used as a bound and as its reciprocal, so it must not be zero.
        return new midetorTUX_AnimationTimerParam(TUX_ANIMATION_TIMER.NOISE_LINEAR, timeOffset, timeLength, 0.0f, 0.0f, 0.0f, noiseRatio);
    }



    /* Creator 역할 수행 */
    public static midetorTUX_AnimationUnit Create(midetorTUX_GroupBase targetGroup)
    {
        // Needs StartUpdate before Update does anything, because m_bAni starts false.
        return new midetorTUX_AnimationUnit(targetGroup);
    }

    public static midetorTUX_AnimationUnit Create(midetorTUX_ObjectBase targetObject)
    {
        return new midetorTUX_AnimationUnit(targetObject);
    }


    /* 애니메이션 설정 */
    public midetorTUX_AnimationUnit AddAni_Translate(midetorTUX_AnimationTimerParam timerParam, midetorTUX_Tag A, midetorTUX_Tag B)
    {
        midetorTUX_AnimationParam tmp = new midetorTUX_AnimationParam();
        tmp.m_method = TUX_ANIMATION_METHOD.TRANSLATE;
        tmp.m_timeParam = timerParam;
        tmp.m_pTag[0] = A;
        tmp.m_pTag[1] = B;
        // Only the tag references are stored; Update reads their transform positions every frame,
        // so moving a tag while the unit runs moves the path.
        m_lParam.Add(tmp);

        // Returns the same unit so AddAni_ calls can be chained.
        return this;
    }

    public midetorTUX_AnimationUnit AddAni_Rotate(midetorTUX_AnimationTimerParam timerParam, Quaternion A, Quaternion B)
    {
        midetorTUX_AnimationParam tmp = new midetorTUX_AnimationParam();
        tmp.m_method = TUX_ANIMATION_METHOD.ROTATE;
        tmp.m_timeParam = timerParam;
        tmp.m_pAngle[0] = A;
        tmp.m_pAngle[1] = B;
        // Rotation goes through Quaternion.Slerp, which clamps its factor to 0..1, so an elastic
        // factor beyond 1 does not overshoot the end angle.
        m_lParam.Add(tmp);

        return this;
    }



    public midetorTUX_AnimationUnit AddAni_Scale(midetorTUX_AnimationTimerParam timerParam, float A, float B)
    {
        midetorTUX_AnimationParam tmp    = new midetorTUX_AnimationParam();
        tmp.m_method                 = TUX_ANIMATION_METHOD.SCALE;
        tmp.m_timeParam              = timerParam;
        tmp.m_pScale[0]              = A;
        tmp.m_pScale[1]              = B;
        m_lParam.Add(tmp);

        return this;
    }

    public midetorTUX_AnimationUnit AddAni_Alpha(midetorTUX_AnimationTimerParam timerParam, float A, float B)
    {
        midetorTUX_AnimationParam tmp = new midetorTUX_AnimationParam();
        tmp.m_method = TUX_ANIMATION_METHOD.ALPHA;
        tmp.m_timeParam = timerParam;
        tmp.m_pAlpha[0] = A;
        tmp.m_pAlpha[1] = B;
        m_lParam.Add(tmp);

        return this;
    }

    public midetorTUX_AnimationUnit AddAni_Color(midetorTUX_AnimationTimerParam timerParam, Color A, Color B)
    {
        midetorTUX_AnimationParam tmp = new midetorTUX_AnimationParam();
        tmp.m_method = TUX_ANIMATION_METHOD.COLOR;
        tmp.m_timeParam = timerParam;
        tmp.m_pColor[0] = A;
        tmp.m_pColor[1] = B;
        m_lParam.Add(tmp);

        return this;
    }

    public midetorTUX_AnimationUnit AddAni_ShaderProperty(midetorTUX_AnimationTimerParam timerParam, float A, float B, string propertyName)
    {
        midetorTUX_AnimationParam tmp   = new midetorTUX_AnimationParam();
        tmp.m_method                = TUX_ANIMATION_METHOD.SHADER_PROPERTY;
        tmp.m_timeParam             = timerParam;
        tmp.m_pShaderProperty[0]    = A;
        tmp.m_pShaderProperty[1]    = B;
        tmp.m_strShaderProperty     = propertyName;
        m_lParam.Add(tmp);

        // Returns the same unit so AddAni_ calls can be chained.
        return this;
    }





    /// <summary>
    /// Restarts the unit from time zero and clears each timer's flag so entries from an earlier run
    /// play again.
    /// </summary>
    public void StartUpdate()
    {
        this.m_tAni        = 0.0f;
        this.m_bAni        = true;
        this.m_bAniComplete= false;

        // The unlock and show calls sit inside this loop, so they repeat once per entry and do not
        // run when no entry has been added.
        for(int i=0;i<m_lParam.Count;i++)
        {
            m_lParam[i].m_timeParam.ResetTimer();

            /* Render Lock을 포함하고 있다면 */
            if(m_bGroupAni)
            {
                m_body_Group.UnlockRender();
                m_body_Group.Show(true);
            }
            else
            {
                m_body_Object.UnlockRender();
                m_body_Object.Show();
            }
        }
    }


    /// <summary>
    /// Advances the shared clock by tDelta, then for each entry not yet complete asks its timer for
    /// a factor and writes the blended value to the target.
    /// </summary>
    public void Update(float tDelta)
    {
        if (m_bAni)
        {
            m_tAni +=tDelta;

            // Stays true only if every entry was already complete before this pass; with no
            // entries the unit ends on its first Update.
            bool bComplete = true;

            for(int i=0;i<m_lParam.Count;i++)
            {
                /* Complete 되지 않은 Param이 있으면*/
                if (m_lParam[i].m_timeParam.IsComplete == false)
                {
                    // A timer that passes its end inside this pass returns 1 and its final value
                    // is still applied, so the unit reports completion on the following Update.
                    bComplete = false;
                    switch (m_lParam[i].m_method)
                    {
                        case TUX_ANIMATION_METHOD.TRANSLATE:
                            {
                                if (m_bGroupAni)
                                {
                                    // The factor is passed with 1.0 as the last argument of the
                                    // interpolation helper.
                                    m_body_Group.SetPos(midetorFunc.Interpolation(m_lParam[i].m_pTag[0].m_transform.position, m_lParam[i].m_pTag[1].m_transform.position, m_lParam[i].m_timeParam.GetITP(m_tAni), 1.0f));
                                }
                                else
                                {
                                    m_body_Object.SetPos(midetorFunc.Interpolation(m_lParam[i].m_pTag[0].m_transform.position, m_lParam[i].m_pTag[1].m_transform.position, m_lParam[i].m_timeParam.GetITP(m_tAni), 1.0f));
                                }
                                break;
                            }

                        case TUX_ANIMATION_METHOD.ROTATE:
                            {
                                if (m_bGroupAni)
                                {
                                    m_body_Group.SetAngle(Quaternion.Slerp(m_lParam[i].m_pAngle[0], m_lParam[i].m_pAngle[1] , m_lParam[i].m_timeParam.GetITP(m_tAni)));
                                }
                                else
                                {
                                    m_body_Object.SetAngle(Quaternion.Slerp(m_lParam[i].m_pAngle[0], m_lParam[i].m_pAngle[1], m_lParam[i].m_timeParam.GetITP(m_tAni)));
                                }
                                break;
                            }

                        case TUX_ANIMATION_METHOD.SCALE:
                            {
                                if (m_bGroupAni)
                                {
                                    m_body_Group.SetScale(midetorFunc.Interpolation(m_lParam[i].m_pScale[0], m_lParam[i].m_pScale[1], m_lParam[i].m_timeParam.GetITP(m_tAni), 1.0f));
                                }
                                else
                                {
                                    // Objects are scaled with SetScale_Relative while groups use
                                    // SetScale.
                                    m_body_Object.SetScale_Relative(midetorFunc.Interpolation(m_lParam[i].m_pScale[0], m_lParam[i].m_pScale[1], m_lParam[i].m_timeParam.GetITP(m_tAni), 1.0f));
                                }
                                break;
                            }

                        case TUX_ANIMATION_METHOD.ALPHA:
                            {
                                if (m_bGroupAni)
                                {
                                    m_body_Group.SetRelativeAlpha(midetorFunc.Interpolation(m_lParam[i].m_pAlpha[0], m_lParam[i].m_pAlpha[1], m_lParam[i].m_timeParam.GetITP(m_tAni), 1.0f));
                                }
                                else
                                {
                                    m_body_Object.SetRelativeAlpha(midetorFunc.Interpolation(m_lParam[i].m_pAlpha[0], m_lParam[i].m_pAlpha[1], m_lParam[i].m_timeParam.GetITP(m_tAni), 1.0f));
                                }
                                break;
                            }

                        case TUX_ANIMATION_METHOD.COLOR:
                            {
                                if (m_bGroupAni)
                                {
                                    m_body_Group.SetColor(midetorFunc.Interpolation(m_lParam[i].m_pColor[0], m_lParam[i].m_pColor[1], m_lParam[i].m_timeParam.GetITP(m_tAni), 1.0f), true);
                                }
                                else
                                {
                                    m_body_Object.SetColor(midetorFunc.Interpolation(m_lParam[i].m_pColor[0], m_lParam[i].m_pColor[1], m_lParam[i].m_timeParam.GetITP(m_tAni), 1.0f));
                                }
                                break;
                            }

                        case TUX_ANIMATION_METHOD.SHADER_PROPERTY:
                            {
                                if (m_bGroupAni)
                                {
                                    m_body_Group.SetShaderFloat(m_lParam[i].m_strShaderProperty, midetorFunc.Interpolation(m_lParam[i].m_pShaderProperty[0], m_lParam[i].m_pShaderProperty[1], m_lParam[i].m_timeParam.GetITP(m_tAni), 1.0f), true);
                                }
                                else
                                {
                                    m_body_Object.SetShaderFloat(m_lParam[i].m_strShaderProperty, midetorFunc.Interpolation(m_lParam[i].m_pShaderProperty[0], m_lParam[i].m_pShaderProperty[1], m_lParam[i].m_timeParam.GetITP(m_tAni), 1.0f));
                                }
                                break;
                            }

                        default: break;
                    }
                }
            }

            /* Complete 되었다면 애니메이션을 종료함 */
            if (bComplete)
            {
                m_bAniComplete = true;
                m_bAni = false;
            }
        }
    }

    /// <summary>
    /// Set by Update one pass after the last entry finishes, and cleared by StartUpdate.
    /// </summary>
    public bool IsComplete
    {
        get
        {
            return m_bAniComplete;
        }
    }
}

/// <summary>
/// One property of a looping animation, laid out like the one-shot entry with index 0 as the start
/// value and index 1 as the end value.
/// </summary>
public class midetorTUX_LoopAniParam
{
    public midetorTUX_LoopAniTimerParam m_timeParam;
    public TUX_LOOP_ANI_METHOD      m_method = TUX_LOOP_ANI_METHOD.ALPHA;
    public midetorTUX_Tag[]               m_pTag = new midetorTUX_Tag[2];
    public Quaternion[]                 m_pAngle = new Quaternion[2];
    public float[]                    m_pScale = new float[2];
    public float[]                    m_pAlpha = new float[2];
    public Color[]                    m_pColor = new Color[2];
    public float[]                    m_pShaderProperty = new float[2];
    public string                     m_strShaderProperty = string.Empty;
}

/// <summary>
/// Looping timer that keeps its own clock, advanced by Time.deltaTime each time GetITP is called.
/// </summary>
public class midetorTUX_LoopAniTimerParam
{

    public TUX_LOOP_ANI_TIMER m_timer;
    /// <summary>
    /// For END_LOOP kinds this is the idle gap after each run, added to the cycle; the ping-pong
    /// makers pass 0.
    /// </summary>
    public float              m_tOffset;
    public float              m_tLength;

    public float              m_acc;
    /// <summary>
    /// Held in seconds, converted from a ratio of m_tLength in the constructor.
    /// </summary>
    public float              m_tImpact;

    /// <summary>
    /// Advances once per GetITP call, so one timer shared by several entries advances several times
    /// per frame.
    /// </summary>
    private float             m_tAni;


    // https://easings.net/
    public midetorTUX_LoopAniTimerParam(TUX_LOOP_ANI_TIMER timer, float timeOffset, float timeLength, float acc, float impactRate)
    {
        m_timer = timer;

        m_tOffset = timeOffset;
        m_tLength = timeLength;

        m_acc = acc;
        // With length 1 and rate 0.2 the peak falls 0.2 seconds into each run.
        m_tImpact = m_tLength * impactRate;
    }

    /// <summary>
    /// Sets the clock back to zero so the next GetITP returns the value at the start of a cycle.
    /// </summary>
    public void ResetTimer()
    {
        m_tAni = 0.0f;
    }

    /// <summary>
    /// Computes the factor from the clock as it stands and only then adds the frame time, so the
    /// first call after ResetTimer returns the value at zero.
    /// </summary>
    public float GetITP()
    {
        float fRes = 0.0f;
        switch (m_timer)
        {
            case TUX_LOOP_ANI_TIMER.PINGPONG_COSINE:
                {
                    // Only one length is subtracted here, and the factor stays 0 on a wrapping
                    // call.
                    if (m_tAni > m_tLength)
                    {
                        m_tAni -= m_tLength;
                    }
                    else
                    {
                        // Rises and falls in one length: t = 0 gives 0, t = L/2 gives cos(pi) = -1
                        // and so 1, and t = L gives 0 again.
                        fRes = Mathf.Cos(m_tAni/m_tLength*2.0f*Mathf.PI)*-0.5f+0.5f;
                    }
                    break;
                }

            case TUX_LOOP_ANI_TIMER.PINGPONG_LINEAR:
                {
                    // Needs m_tLength above zero, or this loop never ends.
                    while(m_tAni > m_tLength)
                    {
                        m_tAni -= m_tLength;
                    }

                    // First half climbs from 0 to 1; for length 2 and t = 0.5 the factor is 0.5.
                    if (m_tAni < m_tLength*0.5f)
                    {
                        fRes = m_tAni /(m_tLength * 0.5f);
                    }
                    else
                    {
                        // Second half falls back: t = L/2 gives 1, t = 0.75L gives 0.5, and t = L
                        // gives 0.
                        fRes = -2.0f * m_tAni / m_tLength + 2.0f;
                    }
                    break;
                }

            case TUX_LOOP_ANI_TIMER.END_LOOP__LINEAR:
                {
                    // One cycle is the run plus the gap; for length 1 and gap 0.5 the clock wraps
                    // every 1.5 seconds.
                    while (m_tAni > m_tLength+m_tOffset)
                    {
                        m_tAni -= (m_tLength + m_tOffset);
                    }

                    // With length 1 and gap 0.5, t = 0.5 gives 0.5 and t = 1.2 falls in the gap
                    // and gives 0.
                    if(m_tAni < m_tLength)
                    {
                        fRes = m_tAni / m_tLength;
                    }
                    else
                    {
                        fRes = 0.0f;
                    }

                    break;
                }

            case TUX_LOOP_ANI_TIMER.END_LOOP__ACC:
                {
                    while (m_tAni > m_tLength + m_tOffset)
                    {
                        m_tAni -= (m_tLength + m_tOffset);
                    }

                    if (m_tAni < m_tLength)
                    {
                        // Same cycle as END_LOOP__LINEAR, but the run follows the helper's curve
                        // with m_acc.
                        fRes = midetorFunc.Interpolation_Acc(0.0f, 1.0f, m_tAni, m_tLength, m_acc);
                    }
                    else
                    {
                        fRes = 0.0f;
                    }

                    break;
                }

            case TUX_LOOP_ANI_TIMER.END_LOOP__IMPACT:
                {
                    while(m_tAni > m_tLength + m_tOffset)
                    {
                        m_tAni -= (m_tLength + m_tOffset);
                    }

                    // Rises from 0 to 1 during the first m_tImpact seconds of each run.
                    if (m_tAni < m_tImpact)
                    {
                        fRes = midetorFunc.Interpolation_Acc(0.0f, 1.0f, m_tAni, m_tImpact, 1.0f);
                    }
                    else if(m_tAni < m_tLength)
                    {
                        // Then falls from 1 back to 0 over the rest of the run, timed from the
                        // peak, before the gap holds 0.
                        fRes = midetorFunc.Interpolation_Acc(1.0f, 0.0f, m_tAni-m_tImpact, m_tLength-m_tImpact,1.0f);
                    }
                    else
                    {
                        fRes = 0.0f;
                    }

                    break;
                }

            default: break;
        }

        // Time advances after the factor is taken, and by the engine's frame time rather than by
        // any value the caller passes.
        m_tAni += Time.deltaTime;

        return fRes;
    }
}

/// <summary>
/// Looping animation of a single group or object: its entries keep cycling while playing, and Play,
/// Resume, Stop and Pause switch it on or off.
/// </summary>
public class midetorTUX_LoopAni
{
    private midetorTUX_GroupBase m_body_Group;
    private midetorTUX_ObjectBase m_body_Object;


    private bool m_bAni;
    /// <summary>
    /// Forces one more Update pass after Play, Resume, Stop or Pause, so the target shows the new
    /// state even when m_bAni is now false.
    /// </summary>
    private bool m_bAni_NewEvent;
    private bool m_bGroupAni = true;

    List<midetorTUX_LoopAniParam> m_lParam = new List<midetorTUX_LoopAniParam>();

    #region Loop Timer 생성자
    
    public midetorTUX_LoopAni(midetorTUX_GroupBase targetGroup)
    {
        m_body_Group = targetGroup;
        m_bGroupAni  = true;
        m_bAni       = false;
    }

    public midetorTUX_LoopAni(midetorTUX_ObjectBase targetObject)
    {
        m_body_Object = targetObject;
        m_bGroupAni   = false;
        m_bAni        = false;
    }
    #endregion

    #region Loop Timer 생성자
    public static midetorTUX_LoopAniTimerParam MakerTimer_PingPong_Cos(float timeLength)    
    {
        // Ping-pong timers take no gap, so the offset is 0.
        return new midetorTUX_LoopAniTimerParam(TUX_LOOP_ANI_TIMER.PINGPONG_COSINE, 0, timeLength, 0, 0);
    }

    public static midetorTUX_LoopAniTimerParam MakerTimer_PingPong_Linear(float timeLength)
    {
        return new midetorTUX_LoopAniTimerParam(TUX_LOOP_ANI_TIMER.PINGPONG_LINEAR, 0, timeLength, 0, 0);
    }

    public static midetorTUX_LoopAniTimerParam MakerTimer_EndLoop_Linear(float timeLength, float timeGap)
    {
        return new midetorTUX_LoopAniTimerParam(TUX_LOOP_ANI_TIMER.END_LOOP__LINEAR, timeGap, timeLength, 0, 0);
    }

    public static midetorTUX_LoopAniTimerParam MakerTimer_EndLoop_Linear(float timeLength, float timeGap, float acc)
    {
        // This overload with acc builds an END_LOOP__ACC timer, not a linear one.
        return new midetorTUX_LoopAniTimerParam(TUX_LOOP_ANI_TIMER.END_LOOP__ACC, timeGap, timeLength, acc, 0);
    }

    public static midetorTUX_LoopAniTimerParam MakerTimer_EndLoop_Impact(float timeLength, float timeGap, float tImpactRate)
    {
        // tImpactRate is a fraction of timeLength and sets where each run peaks.
        return new midetorTUX_LoopAniTimerParam(TUX_LOOP_ANI_TIMER.END_LOOP__IMPACT, timeGap, timeLength, 0, tImpactRate);
    }

    /* Creator 역할 수행 */
    public static midetorTUX_LoopAni Create(midetorTUX_GroupBase targetGroup)
    {
        // The unit starts stopped; Play must run before Update changes anything.
        return new midetorTUX_LoopAni(targetGroup);
    }

    public static midetorTUX_LoopAni Create(midetorTUX_ObjectBase targetObject)
    {
        return new midetorTUX_LoopAni(targetObject);
    }
    #endregion

    #region AddAni_~~
    public midetorTUX_LoopAni AddAni_Translate(midetorTUX_LoopAniTimerParam timerParam, midetorTUX_Tag A, midetorTUX_Tag B)
    {
        midetorTUX_LoopAniParam tmp = new midetorTUX_LoopAniParam();
        tmp.m_method = TUX_LOOP_ANI_METHOD.TRANSLATE;
        tmp.m_timeParam = timerParam;
        tmp.m_pTag[0] = A;
        tmp.m_pTag[1] = B;
        // Only the tag references are stored, and their positions are read on each Update.
        m_lParam.Add(tmp);

        return this;
    }

    public midetorTUX_LoopAni AddAni_Rotate(midetorTUX_LoopAniTimerParam timerParam, Quaternion A, Quaternion B)
    {
        midetorTUX_LoopAniParam tmp = new midetorTUX_LoopAniParam();
        tmp.m_method = TUX_LOOP_ANI_METHOD.ROTATE;
        tmp.m_timeParam = timerParam;
        tmp.m_pAngle[0] = A;
        tmp.m_pAngle[1] = B;
        m_lParam.Add(tmp);

        return this;
    }

    public midetorTUX_LoopAni AddAni_Scale(midetorTUX_LoopAniTimerParam timerParam, float A, float B)
    {
        midetorTUX_LoopAniParam tmp = new midetorTUX_LoopAniParam();
        tmp.m_method = TUX_LOOP_ANI_METHOD.SCALE;
        tmp.m_timeParam = timerParam;
        tmp.m_pScale[0] = A;
        tmp.m_pScale[1] = B;
        m_lParam.Add(tmp);

        return this;
    }

    public midetorTUX_LoopAni AddAni_Alpha(midetorTUX_LoopAniTimerParam timerParam, float A, float B)
    {
        midetorTUX_LoopAniParam tmp = new midetorTUX_LoopAniParam();
        tmp.m_method = TUX_LOOP_ANI_METHOD.ALPHA;
        tmp.m_timeParam = timerParam;
        tmp.m_pAlpha[0] = A;
        tmp.m_pAlpha[1] = B;
        m_lParam.Add(tmp);

        return this;
    }

    public midetorTUX_LoopAni AddAni_Color(midetorTUX_LoopAniTimerParam timerParam, Color A, Color B)
    {
        midetorTUX_LoopAniParam tmp = new midetorTUX_LoopAniParam();
        tmp.m_method = TUX_LOOP_ANI_METHOD.COLOR;
        tmp.m_timeParam = timerParam;
        tmp.m_pColor[0] = A;
        tmp.m_pColor[1] = B;
        m_lParam.Add(tmp);

        return this;
    }

    public midetorTUX_LoopAni AddAni_ShaderProperty(midetorTUX_LoopAniTimerParam timerParam, float A, float B, string propertyName)
    {
        midetorTUX_LoopAniParam tmp = new midetorTUX_LoopAniParam();
        tmp.m_method         = TUX_LOOP_ANI_METHOD.SHADER_PROPERTY;
        tmp.m_timeParam      = timerParam;
        tmp.m_pShaderProperty[0] = A;
        tmp.m_pShaderProperty[1] = B;
        tmp.m_strShaderProperty  = propertyName;
        m_lParam.Add(tmp);

        // Returns the same unit so AddAni_ calls can be chained.
        return this;
    }

    #endregion

    /// <summary>
    /// Starts the loop from the beginning by resetting every timer, and unlocks and shows the
    /// target once for each entry.
    /// </summary>
    public void Play()
    {
        m_bAni = true;

        for (int i = 0; i < m_lParam.Count; i++)
        {
            m_lParam[i].m_timeParam.ResetTimer();

            /* Render Lock을 포함하고 있다면 */
            if (m_bGroupAni)
            {
                m_body_Group.UnlockRender();
                m_body_Group.Show(true);
            }
            else
            {
                m_body_Object.UnlockRender();
                m_body_Object.Show();
            }
        }

        m_bAni_NewEvent = true;
    }

    /// <summary>
    /// Same as Play except the timers keep their clocks, so the loop carries on from where Pause
    /// left it.
    /// </summary>
    public void Resume()
    {
        m_bAni = true;

        for (int i = 0; i < m_lParam.Count; i++)
        {
            /* Render Lock을 포함하고 있다면 */
            if (m_bGroupAni)
            {
                m_body_Group.UnlockRender();
                m_body_Group.Show(true);
            }
            else
            {
                m_body_Object.UnlockRender();
                m_body_Object.Show();
            }
        }

        m_bAni_NewEvent = true;
    }

    /// <summary>
    /// Halts the loop and rewinds the timers; the one extra Update pass then applies the values for
    /// time zero and advances each timer by one frame.
    /// </summary>
    public void Stop()
    {
        m_bAni = false;

        for (int i = 0; i < m_lParam.Count; i++)
        {
            m_lParam[i].m_timeParam.ResetTimer();
        }

        m_bAni_NewEvent = true;
    }

    /// <summary>
    /// Halts without rewinding; the extra Update pass applies the current values and advances each
    /// timer by one frame.
    /// </summary>
    public void Pause()
    {
        m_bAni = false;

        m_bAni_NewEvent = true;
    }

    /// <summary>
    /// Writes each entry's blended value to the target every frame while playing, plus once after
    /// any state change.
    /// </summary>
    public void Update()
    {
        if(m_bAni || m_bAni_NewEvent)
        {
            // Cleared first so a state change triggers exactly one pass.
            m_bAni_NewEvent = false;

            for (int i = 0; i < m_lParam.Count; i++)
            {
                switch (m_lParam[i].m_method)
                {
                    case TUX_LOOP_ANI_METHOD.TRANSLATE:
                        {
                            if(m_bGroupAni)
                            {
                                // Each GetITP call here also advances that entry's timer, so
                                // Update should run once per frame.
                                m_body_Group.SetPos(midetorFunc.Interpolation(m_lParam[i].m_pTag[0].m_transform.position, m_lParam[i].m_pTag[1].m_transform.position, m_lParam[i].m_timeParam.GetITP(), 1.0f));
                            }
                            else
                            {
                                m_body_Object.SetPos(midetorFunc.Interpolation(m_lParam[i].m_pTag[0].m_transform.position, m_lParam[i].m_pTag[1].m_transform.position, m_lParam[i].m_timeParam.GetITP(), 1.0f));
                            }
                            break;
                        }

                    case TUX_LOOP_ANI_METHOD.ROTATE:
                        {
                            if (m_bGroupAni)
                            {
                                m_body_Group.SetAngle(Quaternion.Slerp(m_lParam[i].m_pAngle[0], m_lParam[i].m_pAngle[1], m_lParam[i].m_timeParam.GetITP()));
                            }
                            else
                            {
                                m_body_Object.SetAngle(Quaternion.Slerp(m_lParam[i].m_pAngle[0], m_lParam[i].m_pAngle[1], m_lParam[i].m_timeParam.GetITP()));
                            }
                            break;
                        }

                    case TUX_LOOP_ANI_METHOD.SCALE:
                        {
                            if (m_bGroupAni)
                            {
                                m_body_Group.SetScale(midetorFunc.Interpolation(m_lParam[i].m_pScale[0], m_lParam[i].m_pScale[1], m_lParam[i].m_timeParam.GetITP(), 1.0f));
                            }
                            else
                            {
                                m_body_Object.SetScale_Relative(midetorFunc.Interpolation(m_lParam[i].m_pScale[0], m_lParam[i].m_pScale[1], m_lParam[i].m_timeParam.GetITP(), 1.0f));
                            }
                            break;
                        }

                    case TUX_LOOP_ANI_METHOD.ALPHA:
                        {
                            if (m_bGroupAni)
                            {
                                m_body_Group.SetRelativeAlpha(midetorFunc.Interpolation(m_lParam[i].m_pAlpha[0], m_lParam[i].m_pAlpha[1], m_lParam[i].m_timeParam.GetITP(), 1.0f));
                            }
                            else
                            {
                                m_body_Object.SetRelativeAlpha(midetorFunc.Interpolation(m_lParam[i].m_pAlpha[0], m_lParam[i].m_pAlpha[1], m_lParam[i].m_timeParam.GetITP(), 1.0f));
                            }
                            break;
                        }

                    case TUX_LOOP_ANI_METHOD.COLOR:
                        {
                            if (m_bGroupAni)
                            {
                                m_body_Group.SetColor(midetorFunc.Interpolation(m_lParam[i].m_pColor[0], m_lParam[i].m_pColor[1], m_lParam[i].m_timeParam.GetITP(), 1.0f), true);
                            }
                            else
                            {
                                m_body_Object.SetColor(midetorFunc.Interpolation(m_lParam[i].m_pColor[0], m_lParam[i].m_pColor[1], m_lParam[i].m_timeParam.GetITP(), 1.0f));
                            }
                            break;
                        }

                    case TUX_LOOP_ANI_METHOD.SHADER_PROPERTY:
                        {
                            if (m_bGroupAni)
                            {
                                m_body_Group.SetShaderFloat(m_lParam[i].m_strShaderProperty, midetorFunc.Interpolation(m_lParam[i].m_pShaderProperty[0], m_lParam[i].m_pShaderProperty[1], m_lParam[i].m_timeParam.GetITP(), 1.0f), true);
                            }
                            else
                            {
                                m_body_Object.SetShaderFloat(m_lParam[i].m_strShaderProperty, midetorFunc.Interpolation(m_lParam[i].m_pShaderProperty[0], m_lParam[i].m_pShaderProperty[1], m_lParam[i].m_timeParam.GetITP(), 1.0f));
                            }
                            break;
                        }

                    default: break;
                }
            }
        }
    }

}
