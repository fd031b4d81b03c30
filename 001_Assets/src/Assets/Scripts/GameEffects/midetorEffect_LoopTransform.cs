/*
 * Combines the same orbit and spin with a repeating two-half path: over each loopTime, world
 * position and local scale go from the first to the second value in the first half and from the
 * second to the third in the second half. The timer wraps by loopTime with the overshoot kept, and
 * the empty st_live_out override replaces the base behavior for that state.
 */
using UnityEngine;

public class midetorEffect_LoopTransform : midetorEffect
{
    public float loopTime;
    public Vector3 position1;
    public Vector3 position2;
    public Vector3 position3;

    public Vector3 scale1;
    public Vector3 scale2;
    public Vector3 scale3;

    public Vector3 rotateAroundCenter;
    public Vector3 rotateAroundAxis;    //Approximate Axis
    public float rotateAroundVelocity;

    public Vector3 rotateLocalAxis;     //Exact Axis (Not Approximate)
    public float rotateLocalVelocity;

    float m_tEffect;

    protected override void Initialize()
    {
        base.Initialize();
        m_tEffect = 0;
    }

    protected override void st_live_in()
    {
        base.st_live_in();

        ChangeObjState((byte)OBJ_STATE.ST_LIVE);
    }

    protected override void st_live()
    {
        transform.RotateAround(rotateAroundCenter, rotateAroundAxis, rotateAroundVelocity * Time.deltaTime);
        transform.Rotate(rotateLocalAxis, rotateLocalVelocity * Time.deltaTime);

        // Position is set after RotateAround, so the orbit's change of position is overwritten
        // each frame and only its rotation remains. With loopTime 2, a timer of 1.4 is in the
        // second half with 0.4 s of 1 s elapsed.
        if (m_tEffect < loopTime / 2)
        {
            transform.position = midetorFunc.Interpolation(position1, position2, m_tEffect, loopTime / 2);
            transform.localScale = midetorFunc.Interpolation(scale1, scale2, m_tEffect, loopTime / 2);
        }
        else
        {
            transform.position = midetorFunc.Interpolation(position2, position3, m_tEffect - loopTime / 2, loopTime / 2);
            transform.localScale = midetorFunc.Interpolation(scale2, scale3, m_tEffect - loopTime / 2, loopTime / 2);
        }

        m_tEffect += Time.deltaTime;
        if (m_tEffect > loopTime)
        {
            m_tEffect -= loopTime;
        }
    }

    protected override void st_live_out()
    {
    }
}
