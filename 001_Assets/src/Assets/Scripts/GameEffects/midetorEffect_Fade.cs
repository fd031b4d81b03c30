/*
 * Drives a renderer's material color and the transform's local scale from keyframe values over
 * time. The three- and four-step classes also drive local rotation about an axis. Each class picks
 * its material in Initialize, resets its timer on entering the live state and switches straight to
 * ST_LIVE. There st_live interpolates between consecutive keyframes from the elapsed time and
 * writes the results every frame. When the timer passes the last boundary, the effect either wraps
 * around for looping or moves to ST_LIVE_OUT, and the three- and four-step classes let callers
 * move their time boundaries through the SetLifeTime, SetImpactTime and SetEnteranceTime
 * overrides.
 */
using UnityEngine;
using System;

/// <summary>
/// Single segment: color and scale go from the first to the second value over timeLength seconds.
/// </summary>
public class midetorEffect_Fade2Step : midetorEffect
{
    public Color fadeColor1 = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color fadeColor2 = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Vector3 fadeScale1 = new Vector3(1.0f, 1.0f, 1.0f);
    public Vector3 fadeScale2 = new Vector3(1.0f, 1.0f, 1.0f);

    public float timeLength = 3.0f;

    public bool useSharedMaterial = false;
    public bool loop = false;

    /// <summary>
    /// Either the shared material asset used by every renderer referencing it, or this renderer's
    /// own instance, chosen once in Initialize by useSharedMaterial.
    /// </summary>
    private Material m_material = null;
    /// <summary>
    /// Seconds elapsed in the current pass; reset to 0 each time the live state is entered.
    /// </summary>
    private float m_tCount = 0;

    protected override void Initialize()
    {
        base.Initialize();

        if (useSharedMaterial)
        {
            m_material = transform.renderer.sharedMaterial;
        }
        else
        {
            m_material = transform.renderer.material;
        }
    }

    protected override void st_live_in()
    {
        base.st_live_in();

        // Restarting at 0 makes each entry into the live state play from fadeColor1 and
        // fadeScale1.
        m_tCount = 0;
        ChangeObjState((byte)OBJ_STATE.ST_LIVE);
    }

    protected override void st_live()
    {
        // Any exception thrown inside this block is caught and discarded, leaving the rest of that
        // frame's writes undone.
        try
        {
            // Values are computed from the time before this frame's deltaTime is added, so the
            // first live frame uses elapsed time 0.
            Color interColor = midetorFunc.Interpolation(fadeColor1, fadeColor2, m_tCount, timeLength);
            Vector3 interScale = midetorFunc.Interpolation(fadeScale1, fadeScale2, m_tCount, timeLength);
            m_material.SetColor("_Color", interColor);
            transform.localScale = interScale;

            m_tCount += Time.deltaTime;
            if (m_tCount > timeLength)
            {
                if (loop)
                {
                    // Subtracting rather than zeroing keeps the overshoot: with timeLength 3, a
                    // count going from 2.99 to 3.01 starts the next pass at 0.01.
                    m_tCount -= timeLength;
                }
                else
                {
                    // Without looping the timer is left past timeLength and the effect hands over
                    // to its live-out state.
                    ChangeObjState((byte)OBJ_STATE.ST_LIVE_OUT);
                }
            }
        }
        catch (Exception)
        {

        }
    }
}

/// <summary>
/// Two segments: keyframe 1 to 2 over [0, timeStep1), then 2 to 3 until timeStep2, with color,
/// scale and rotation angle all following the same timing.
/// </summary>
public class midetorEffect_Fade3Step : midetorEffect
{
    public Color fadeColor1 = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color fadeColor2 = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color fadeColor3 = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    public Vector3 fadeScale1 = new Vector3(1.0f, 1.0f, 1.0f);
    public Vector3 fadeScale2 = new Vector3(1.0f, 1.0f, 1.0f);
    public Vector3 fadeScale3 = new Vector3(1.0f, 1.0f, 1.0f);

    public Vector3 rotationAxis = new Vector3(0.0f, 0.0f, 1.0f);
    public float rotationAngle1 = 0.0f;
    public float rotationAngle2 = 0.0f;
    public float rotationAngle3 = 0.0f;

    /// <summary>
    /// Boundaries are absolute times from the start of the pass, not segment lengths; the second
    /// segment lasts timeStep2 - timeStep1, 1 second with these defaults.
    /// </summary>
    public float timeStep1 = 3.0f;
    public float timeStep2 = 3.0f + 1.0f;

    public bool useSharedMaterial = false;
    public bool loop = false;

    private Material m_material = null;
    private float m_tCount = 0;

    protected override void Initialize()
    {
        base.Initialize();

        if (useSharedMaterial)
        {
            m_material = transform.renderer.sharedMaterial;
        }
        else
        {
            m_material = transform.renderer.material;
        }
    }

    protected override void st_live_in()
    {
        base.st_live_in();

        m_tCount = 0;
        ChangeObjState((byte)OBJ_STATE.ST_LIVE);
    }

    protected override void st_live()
    {
        base.st_live();

        try
        {
            Color interColor;
            Vector3 interScale;
            float interAngle;

            // Picks the segment by elapsed time; with the defaults 3 and 4, a count of 3.5 takes
            // the second branch with 0.5 s elapsed out of a 1 s segment.
            if (m_tCount < timeStep1)
            {
                interColor = midetorFunc.Interpolation(fadeColor1, fadeColor2, m_tCount, timeStep1);
                interScale = midetorFunc.Interpolation(fadeScale1, fadeScale2, m_tCount, timeStep1);
                interAngle = midetorFunc.Interpolation(rotationAngle1, rotationAngle2, m_tCount, timeStep1);
            }
            else
            {
                interColor = midetorFunc.Interpolation(fadeColor2, fadeColor3, m_tCount - timeStep1, timeStep2 - timeStep1);
                interScale = midetorFunc.Interpolation(fadeScale2, fadeScale3, m_tCount - timeStep1, timeStep2 - timeStep1);
                interAngle = midetorFunc.Interpolation(rotationAngle2, rotationAngle3, m_tCount - timeStep1, timeStep2 - timeStep1);
            }

            m_material.SetColor("_Color", interColor);
            transform.localScale = interScale;
            // The angle is applied as a fresh rotation about rotationAxis each frame, replacing
            // rather than adding to the previous local rotation.
            transform.localRotation = Quaternion.AngleAxis(interAngle, rotationAxis);

            m_tCount += Time.deltaTime;
            if (m_tCount > timeStep2)
            {
                if (loop)
                {
                    // Wraps by the full duration timeStep2, carrying the overshoot into the next
                    // pass.
                    m_tCount -= timeStep2;
                }
                else
                {
                    ChangeObjState((byte)OBJ_STATE.ST_LIVE_OUT);
                }
            }
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Sets the end of the whole effect; segment lengths are derived each frame, so this applies on
    /// the next st_live even mid-pass.
    /// </summary>
    public override void SetLifeTime(float tTotalLife)
    {
        timeStep2 = tTotalLife;
    }

    /// <summary>
    /// Moves the boundary between the two segments.
    /// </summary>
    public override void SetImpactTime(float tImpact)
    {
        timeStep1 = tImpact;
    }
}

/// <summary>
/// Three segments split at timeStep1, timeStep2 and timeStep3, the last being the total duration;
/// the defaults give segments of 3 s, 1 s and 1 s.
/// </summary>
public class midetorEffect_Fade4Step : midetorEffect
{
    public Color fadeColor1 = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color fadeColor2 = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color fadeColor3 = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color fadeColor4 = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    public Vector3 fadeScale1 = new Vector3(1.0f, 1.0f, 1.0f);
    public Vector3 fadeScale2 = new Vector3(1.0f, 1.0f, 1.0f);
    public Vector3 fadeScale3 = new Vector3(1.0f, 1.0f, 1.0f);
    public Vector3 fadeScale4 = new Vector3(1.0f, 1.0f, 1.0f);

    public Vector3 rotationAxis = new Vector3(0.0f, 0.0f, 1.0f);
    public float rotationAngle1 = 0.0f;
    public float rotationAngle2 = 0.0f;
    public float rotationAngle3 = 0.0f;
    public float rotationAngle4 = 0.0f;

    public float timeStep1 = 3.0f;
    public float timeStep2 = 3.0f + 1.0f;
    public float timeStep3 = 3.0f + 1.0f + 1.0f;

    public bool useSharedMaterial = false;
    public bool loop = false;

    private Material m_material = null;
    public float m_tCount = 0;

    /// <summary>
    /// Segment lengths cached from the timeStep values during Initialize; the setters below change
    /// only timeStep fields, so these lengths match the boundaries only for values in place when
    /// Initialize runs.
    /// </summary>
    private float m_tLength1;
    private float m_tLength2;
    private float m_tLength3;

    protected override void Initialize()
    {
        base.Initialize();

        if (useSharedMaterial)
        {
            m_material = transform.renderer.sharedMaterial;
        }
        else
        {
            m_material = transform.renderer.material;
        }

        m_tLength1 = timeStep1;
        m_tLength2 = timeStep2 - timeStep1;
        m_tLength3 = timeStep3 - timeStep2;
    }

    protected override void st_live_in()
    {
        base.st_live_in();

        m_tCount = 0;
        ChangeObjState((byte)OBJ_STATE.ST_LIVE);
    }

    protected override void st_live()
    {
        base.st_live();

        try
        {
            Color interColor;
            Vector3 interScale;
            float interAngle;

            // With boundaries 3, 4 and 5, a count of 4.2 lands in the third segment with 0.2 s
            // elapsed out of m_tLength3 = 1.
            if (m_tCount < timeStep1)
            {
                interColor = midetorFunc.Interpolation(fadeColor1, fadeColor2, m_tCount, m_tLength1);
                interScale = midetorFunc.Interpolation(fadeScale1, fadeScale2, m_tCount, m_tLength1);
                interAngle = midetorFunc.Interpolation(rotationAngle1, rotationAngle2, m_tCount, m_tLength1);
            }
            else if (m_tCount < timeStep2)
            {
                interColor = midetorFunc.Interpolation(fadeColor2, fadeColor3, m_tCount - timeStep1, m_tLength2);
                interScale = midetorFunc.Interpolation(fadeScale2, fadeScale3, m_tCount - timeStep1, m_tLength2);
                interAngle = midetorFunc.Interpolation(rotationAngle2, rotationAngle3, m_tCount - timeStep1, m_tLength2);
            }
            else if (m_tCount < timeStep3)
            {
                interColor = midetorFunc.Interpolation(fadeColor3, fadeColor4, m_tCount - timeStep2, m_tLength3);
                interScale = midetorFunc.Interpolation(fadeScale3, fadeScale4, m_tCount - timeStep2, m_tLength3);
                interAngle = midetorFunc.Interpolation(rotationAngle3, rotationAngle4, m_tCount - timeStep2, m_tLength3);
            }
            else
            {
                // At or past timeStep3, such as a count exactly equal to it, the final keyframe is
                // held instead of interpolated.
                interColor = fadeColor4;
                interScale = fadeScale4;
                interAngle = rotationAngle4;
            }

            m_material.SetColor("_Color", interColor);
            transform.localScale = interScale;
            transform.localRotation = Quaternion.AngleAxis(interAngle, rotationAxis);

            m_tCount += Time.deltaTime;
            if (m_tCount > timeStep3)
            {
                if (loop)
                {
                    m_tCount -= timeStep3;
                }
                else
                {
                    ChangeObjState((byte)OBJ_STATE.ST_LIVE_OUT);
                }
            }
        }
        catch (Exception)
        {

        }
    }
    /// <summary>
    /// Sets the total duration, which is also the wrap or end point.
    /// </summary>
    public override void SetLifeTime(float tTotalLife)
    {
        timeStep3 = tTotalLife;
    }

    /// <summary>
    /// Sets the boundary between the second and third segments.
    /// </summary>
    public override void SetImpactTime(float tImpact)
    {
        timeStep2 = tImpact;
    }
    /// <summary>
    /// Sets the boundary between the first and second segments.
    /// </summary>
    public override void SetEnteranceTime(float tEnterance)
    {
        timeStep1 = tEnterance;
    }
}
