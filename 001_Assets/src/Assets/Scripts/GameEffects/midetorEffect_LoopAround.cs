/*
 * Spins the object continuously while live: each frame it orbits the world point
 * rotateAroundCenter about rotateAroundAxis, then turns about rotateLocalAxis in its own space,
 * both at the given degrees per second times deltaTime. It never leaves ST_LIVE on its own.
 */
using UnityEngine;

public class midetorEffect_LoopAround : midetorEffect
{
    public Vector3 rotateAroundCenter = new Vector3(0.0f, 0.0f, 0.0f);
    public Vector3 rotateAroundAxis = new Vector3(0.0f, 1.0f, 0.0f);
    public float rotateAroundVelocity = 30.0f;

    public Vector3 rotateLocalAxis = new Vector3(0.0f, 1.0f, 0.0f);
    public float rotateLocalVelocity = 30.0f;

    protected override void Initialize()
    {
        base.Initialize();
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
    }
}
