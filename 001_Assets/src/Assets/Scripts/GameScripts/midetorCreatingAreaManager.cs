/*
 * Holds the four creating areas and turns a touch on one of them into pushes on the other three.
 * Areas are looked up by the integer value of CREATING_AREA, so creatingArea must be filled in
 * that enum order.
 */
using UnityEngine;

public class midetorCreatingAreaManager : midetorUnity
{
    public midetorGameTotalSystem gameBase = null;
    public midetorCreatingArea[] creatingArea = new midetorCreatingArea[4];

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

    void _state_live()
    {
    }

    void _state_live_out()
    {
    }

    public void SetTouchEvent(CREATING_AREA touchedArea)
    {
        // Each touch pushes two of the other areas toward their side markers and one back toward
        // center, leaving the touched area alone; touching AREA_1 sends AREA_2 and AREA_4 sideways
        // and AREA_3 toward center. Any other value does nothing.
        switch (touchedArea)
        {
            case CREATING_AREA.AREA_1:
                creatingArea[(int)CREATING_AREA.AREA_2].AddForce(true);
                creatingArea[(int)CREATING_AREA.AREA_3].AddForce(false);
                creatingArea[(int)CREATING_AREA.AREA_4].AddForce(true);
                break;
            case CREATING_AREA.AREA_2:
                creatingArea[(int)CREATING_AREA.AREA_1].AddForce(true);
                creatingArea[(int)CREATING_AREA.AREA_3].AddForce(true);
                creatingArea[(int)CREATING_AREA.AREA_4].AddForce(false);
                break;
            case CREATING_AREA.AREA_3:
                creatingArea[(int)CREATING_AREA.AREA_1].AddForce(false);
                creatingArea[(int)CREATING_AREA.AREA_2].AddForce(true);
                creatingArea[(int)CREATING_AREA.AREA_4].AddForce(true);
                break;
            case CREATING_AREA.AREA_4:
                creatingArea[(int)CREATING_AREA.AREA_1].AddForce(true);
                creatingArea[(int)CREATING_AREA.AREA_2].AddForce(false);
                creatingArea[(int)CREATING_AREA.AREA_3].AddForce(true);
                break;
        }
    }

    public Vector3 GetEndPosition(CREATING_AREA iArea, int key)
    {
        // Forwards to the chosen area, whose endPos array the key indexes.
        return creatingArea[(int)iArea].GetEndPosition(key);
    }

    public midetorCreatingArea GetArea(CREATING_AREA iArea)
    {
        return creatingArea[(int)iArea];
    }
}
