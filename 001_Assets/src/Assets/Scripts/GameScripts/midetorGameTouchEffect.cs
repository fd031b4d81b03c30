/*
 * A touch effect that moves from ST_READY straight to ST_LIVE. When m_bFirstFrame is set in the
 * live state, it links its child units and keeps the particle group controller of the first child
 * that has one. No change to ST_LIVE_OUT is made here.
 */
using UnityEngine;
using System;

public class midetorGameTouchEffect : midetorUnity
{
    midetorParticleGroupController m_effect;

    protected override void Initialize()
    {
        AddState((byte)STATE.ST_READY, new STATE_FUNC(_state_ready));
        AddState((byte)STATE.ST_LIVE, new STATE_FUNC(_state_live));
        AddState((byte)STATE.ST_LIVE_OUT, new STATE_FUNC(_state_live_out));

        SetStartState((byte)STATE.ST_READY);
    }

    private enum STATE
    {
        ST_READY,
        ST_LIVE,
        ST_LIVE_OUT
    }

    private void _state_ready()
    {
        ChangeObjState((byte)STATE.ST_LIVE);
    }

    private void _state_live()
    {
        if (m_bFirstFrame)
        {
            LinkUnityFromChildren();
            // If no child carries the controller, m_effect remains null.
            foreach (midetorUnity unity in m_lChildUnity)
            {
                if (unity.GetComponent<midetorParticleGroupController>() != null)
                {
                    m_effect = unity.GetComponent<midetorParticleGroupController>();
                    break;
                }
            }
        }
    }

    private void _state_live_out()
    {

    }

    public void StartEffect()
    {
        try
        {
        }
        catch (Exception)
        {            
            
        }
    }
}
