/*
 * Registers ST_LIVE and ST_LIVE_OUT with empty handlers and starts in ST_LIVE. No per-frame work
 * is done in either state.
 */
using UnityEngine;

public class rsqGameUIScore : rsqUnity{
    //--------------------------------------------------------------------------------------------
    //-  Private Variables..                                                                     -
    //--------------------------------------------------------------------------------------------
    private enum STATE
    {
        ST_LIVE = 0,
        ST_LIVE_OUT,
    }

    protected override void Initialize() {
        AddState((int)STATE.ST_LIVE,        new STATE_FUNC(st_live));
        AddState((int)STATE.ST_LIVE_OUT,    new STATE_FUNC(st_live_out));
      
        SetStartState((int)STATE.ST_LIVE);
    }

    private void st_live() {
    }

    private void st_live_out() {
    }
}
