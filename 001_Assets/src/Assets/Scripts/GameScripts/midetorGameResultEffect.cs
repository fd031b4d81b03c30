/*
 * Plays one child effect and removes itself once that effect is gone. When m_bFirstFrame is set in
 * the live state, it hides its children's renderers and starts the effect with automatic
 * destruction on. It then waits until the controller reference compares equal to null, as Unity
 * reports for destroyed objects, and in ST_LIVE_OUT tags and destroys itself.
 */
using UnityEngine;

public class midetorGameResultEffect : midetorUnity
{
    public midetorGameTotalSystem gameBase = null;

    midetorEffectController m_effect;

    protected override void Initialize()
    {
        AddState((byte)STATE.ST_LIVE, new STATE_FUNC(_state_live));
        AddState((byte)STATE.ST_LIVE_OUT, new STATE_FUNC(_state_live_out));

        SetStartState((byte)STATE.ST_LIVE);
    }

    private enum STATE
    {
        ST_LIVE,
        ST_LIVE_OUT
    }

    private void _state_live()
    {
        if (m_bFirstFrame)
        {
            StartEffect();
        }

        if (m_effect == null)
        {
            ChangeObjState((byte)STATE.ST_LIVE_OUT);
        }
    }

    private void _state_live_out()
    {
        if (m_bFirstFrame)
        {
            SetTag(MIDETOR_UNITY_TAG.TAG__DESTROY);
            DestroyMySelf();
        }
    }

    public void StartEffect()
    {
        LinkUnityFromChildren();
        foreach (midetorUnity unity in m_lChildUnity)
        {
            if (unity.transform.renderer != null) unity.transform.renderer.enabled = false;

            // No break, so if several children carry a controller the last one wins; with none,
            // m_effect stays null and the lines after the loop throw.
            if (unity.GetComponent<midetorEffectController>() != null)
            {
                m_effect = unity.GetComponent<midetorEffectController>();
            }
        }

        m_effect.destroyAutomatically = true;
        m_effect.StartEffect();
    }
}
