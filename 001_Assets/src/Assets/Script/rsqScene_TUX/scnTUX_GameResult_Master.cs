/*
 * Result-scene controller. ST_READY shows cuttonMesh fully opaque on its first frame and hands off
 * to ST_READY_TO_LIVE on the next. That state moves to ST_LIVE after its own first frame. On
 * entering ST_LIVE, it asks the application's TUX object to switch asynchronously to the
 * GAME_RESULT preset, moving forward with the default color.
 */
using UnityEngine;

public class scnTUX_GameResult_Master : rsqUnity
{
    public rsqMeshController cuttonMesh;

    protected override void Initialize()
    {
        AddState((int)STATE.ST_READY, st_ready);
        AddState((int)STATE.ST_LIVE, st_live);
        AddState((int)STATE.ST_READY_TO_LIVE, st_ready_to_live);

        SetStartState((int)STATE.ST_READY);
    }

    private void st_ready()
    {
        if (m_bFirstFrame)
        {
            cuttonMesh.Show();
            cuttonMesh.SetAlpha(1f);
        }
        else
        {
            ChangeObjState((int)STATE.ST_READY_TO_LIVE);
        }
    }

    private void st_ready_to_live()
    {
        if (!m_bFirstFrame)
        {
            ChangeObjState((int)STATE.ST_LIVE);
        }
    }

    private void st_live()
    {
        if (m_bFirstFrame)
        {
            rsqApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.GAME_RESULT, TUX_MENU_MOVE_TOWARD.FORWARD, TUX_GLOBAL__COLOR_TYPE.DEFAULT);
        }
    }


    private enum STATE
    {
        ST_READY,
        ST_READY_TO_LIVE,
        ST_LIVE,
    }
}
