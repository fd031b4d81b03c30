/*
 * Registers empty live and live-out state handlers with the rsqUnity state machine and starts in
 * live, so the component carries only this state setup.
 */
using UnityEngine;

//-----------------------------------------------------------------------------------------
public class rsqGameUICombo : rsqUnity
{
    private enum STATE
    {
        ST_LIVE,
        ST_LIVE_OUT,
    }

    protected override void Initialize()
    {
        AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
        AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));
        SetStartState((int)STATE.ST_LIVE);
    }

    private void st_live()
    {

    }

    private void st_live_out()
    {

    }
}
