/*
 * Runs the single-play music selection screen as a state machine with in and out animations.
 * Tutorial mode is turned off when the screen first becomes ready. On entering live, the
 * single-play voice plays if `IsMainHomeIntroSound` is true. Resuming saved proc data is handed on
 * to the `musicList` add-on.
 */
using UnityEngine;

public class scnTUXProc_TestUI_2_SelectMusic : rsqTUX_ProcBase
{
    /// <summary>
    /// Add-on that receives the `ResumeProcData` calls forwarded below, so it must be assigned
    /// before the proc is resumed.
    /// </summary>
    public scnTUXAddOn_TestUI_2_SelectMusic musicList;

    enum STATE
    {
        ST_READY,
        ST_ANI_IN,
        ST_LIVE,
        ST_ANI_OUT,
        ST_LIVE_OUT
    }

    protected override void InitializeProcState()
    {
        AddState((int)STATE.ST_READY, st_ready);
        AddState((int)STATE.ST_ANI_IN, st_ani_in);
        AddState((int)STATE.ST_LIVE, st_live);
        AddState((int)STATE.ST_ANI_OUT, st_ani_out);
        AddState((int)STATE.ST_LIVE_OUT, st_live_out);

        SetStartState((int)STATE.ST_READY);
    }

    void st_ready()
    {
        if (m_bFirstFrame)
        {
            // Ready is the start state, so tutorial mode is cleared as soon as this proc starts
            // running.
            rsqGameData.I.SetTutorialMode(false);
        }
    }

    void st_ani_in()
    {
        CalculateBasicAnimation_LiveIn(Time.deltaTime);

        if (m_bAniComplete)
            ChangeObjState((int)STATE.ST_LIVE);
    }

    void st_live()
    {
        if (m_bFirstFrame)
        {
            // Plays only on the first live frame, whether live was reached through the
            // in-animation or through `StartDirect`.
            if (rsqApplication.I.TUX.IsMainHomeIntroSound())
            {
                rsqSoundManager.I.PlayFX(FX_RESOURCE.FX_VOICE_1_SINGLE_PLAY);
            }
        }
    }

    void st_ani_out()
    {
        CalculateBasicAnimation_LiveOut(Time.deltaTime);

        if (m_bAniComplete)
            ChangeObjState((int)STATE.ST_LIVE_OUT);
    }

    void st_live_out()
    {
    }

    public override void InitProc()
	{
    }

    public override void StartLiveInAni()
    {
        // Clears completion before the switch, so the in-animation runs to its own end instead of
        // reusing an earlier finished flag.
        m_bAniComplete = false;
        ChangeObjState((int)STATE.ST_ANI_IN);
    }

    public override void StartLiveOutAni()
    {
        m_bAniComplete = false;
        ChangeObjState((int)STATE.ST_ANI_OUT);
    }

    /// <summary>
    /// Skips the in-animation entirely.
    /// </summary>
    public override void StartDirect()
    {
        ChangeObjState((int)STATE.ST_LIVE);
    }

    public override void ResumeProcData()
    {
        musicList.ResumeProcData();
    }
}
