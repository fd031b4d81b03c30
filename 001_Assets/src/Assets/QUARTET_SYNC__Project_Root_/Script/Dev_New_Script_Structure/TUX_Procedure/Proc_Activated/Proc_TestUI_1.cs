/*
 * A test screen that toggles a light image each time its button is clicked and moves the button to
 * a randomly chosen tag. Once `IsProcAvailable` reports true, the ready state advances to live,
 * and after that all the work happens in the button callback.
 */
using UnityEngine;

public class scnTUXProc_TestUI_1 : rsqTUX_ProcBase
{
    enum STATE
    {
        ST_READY,
        ST_LIVE,
        ST_LIVE_OUT
    }

    public rsqTUX_ButtonGroup testButton;
    public rsqTUX_Graphic lightImg;
    public rsqTUX_Tag[] tagBtnMove;

    bool m_bShowLight = false;
    int m_iTouchCount = 0;

    protected override void InitializeProcState()
    {
        AddState((int)STATE.ST_READY, st_ready);
        AddState((int)STATE.ST_LIVE, st_live);
        AddState((int)STATE.ST_LIVE_OUT, st_live_out);

        SetStartState((int)STATE.ST_READY);
    }

    public override void InitProc()
    {
        testButton.SetEventCall(ButtonTouchEvent);
    }

    void st_ready()
    {
        // Stays in ready until the base class reports the proc is available.
        if (IsProcAvailable())
            ChangeObjState((int)STATE.ST_LIVE);
    }

    void st_live()
    {
    }

    void st_live_out()
    {
    }

    public void ButtonTouchEvent(params object[] param)
    {
        // `param[1]` is cast to `INPUT_EVENT_TYPE`, so the button must pass at least two arguments
        // and the second must be of that type.
        if ((INPUT_EVENT_TYPE)param[1] == INPUT_EVENT_TYPE.CLICK)
        {
            m_bShowLight = !m_bShowLight;
            if (m_bShowLight)
                lightImg.Show();
            else
                lightImg.Hide();

            m_iTouchCount++;

            // `Random.Range(0, 100)` with int bounds yields 0–99. The remainder picks an index,
            // e.g. 57 % 3 = 0. An empty `tagBtnMove` makes the `%` throw `DivideByZeroException`.
            int randomMoveValue = (Random.Range(0, 100) % tagBtnMove.Length);
            testButton.StartSoftAni(tagBtnMove[randomMoveValue], 0.5f);
        }
    }
}
