/*
 * Feeds play data from rsqGameData into the boost and HP gauge groups. The ready state branches on
 * game mode. Single play keeps the HP group and updates both groups on every live pass, while any
 * other mode destroys the HP group component and updates boost only. Both branches consume a
 * pending boost-change flag by calling Play_SetBoostChangeInit. Only the first live pass is told
 * it is the first setting.
 */
using UnityEngine;

//-----------------------------------------------------------------------------------------
public class rsqGameUIGaugeManager : rsqUnity
{    
    private enum STATE
    {
        ST_READY,
        ST_LIVE__SINGLE_PLAY,
        ST_LIVE__ONLINE_PLAY,
    }

    public  rsqGameUIBoostGroup boostGroup;
    public  rsqGameUIHPGroup    hpGroup;
    public  rsqGameTotalSystem  gameBase;

    private bool                m_bFirstSetting;
    /// <summary>
    /// Starts true, so a first boost change to one of the listed values does not fire the BOOST__X1
    /// light. The light fires only after a change to some other value has cleared this flag.
    /// </summary>
    private bool                m_bBoostX1_Prev      = true;

    protected override void Initialize()
    {
        m_bFirstSetting = true;

        AddState((int)STATE.ST_READY,               new STATE_FUNC(st_ready));
        AddState((int)STATE.ST_LIVE__SINGLE_PLAY,   new STATE_FUNC(st_live__single_play));
        AddState((int)STATE.ST_LIVE__ONLINE_PLAY,   new STATE_FUNC(st_live__online_play));
        SetStartState((int)STATE.ST_READY);
    }

    private void st_ready()
    {
        if (rsqGameData.I.GetGameMode() == GAME_MODE.SINGLE)
        {
            ChangeObjState((int)STATE.ST_LIVE__SINGLE_PLAY);
        }
        else
        {
            //destroy hp group
            DestroyImmediate(hpGroup);

            ChangeObjState((int)STATE.ST_LIVE__ONLINE_PLAY);
        }
    }

    private void st_live__single_play()
    {
        hpGroup.SetHPvalue(rsqGameData.I.GetPlay_HPRatio());
        boostGroup.SetBoostValue(rsqGameData.I.GetPlay_BoostGaugeRatio(),
                                 rsqGameData.I.GetPlay_BoostRemainedTime(),
                                 rsqGameData.I.GetPlay_BoostValue(),
                                 rsqGameData.I.GetPlay_BoostSubValue(),
                                 m_bFirstSetting);

        if (rsqGameData.I.GetPlay_IsBoostChange())
        {
            // CHARGE_X1 is not in this list, so it falls to the else branch. Example: USE_X3
            // clears the flag, a later CHARGE_X2 fires BOOST__X1 once and sets the flag, and a
            // following NONE fires nothing.
            if ((rsqGameData.I.GetPlay_BoostValue() == BOOST_VALUE.NONE)            ||
                (rsqGameData.I.GetPlay_BoostValue() == BOOST_VALUE.CHARGE_X2)       ||
                (rsqGameData.I.GetPlay_BoostValue() == BOOST_VALUE.CHARGE_X3)       ||
                (rsqGameData.I.GetPlay_BoostValue() == BOOST_VALUE.CHARGE_X4)       ||
                (rsqGameData.I.GetPlay_BoostValue() == BOOST_VALUE.CHARGE_X5))
            {
                if (m_bBoostX1_Prev == false)
                {
                    m_bBoostX1_Prev = true;
                    gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X1);
                }
            }
            else
            {
                m_bBoostX1_Prev = false;
            }

            rsqGameData.I.Play_SetBoostChangeInit();
        }
        
        m_bFirstSetting = false;
    }

    private void st_live__online_play()
    {
        boostGroup.SetBoostValue(rsqGameData.I.GetPlay_BoostGaugeRatio(),
                                 rsqGameData.I.GetPlay_BoostRemainedTime(),
                                 rsqGameData.I.GetPlay_BoostValue(),
                                 rsqGameData.I.GetPlay_BoostSubValue(),
                                 m_bFirstSetting);

        if (rsqGameData.I.GetPlay_IsBoostChange())
        {
            rsqGameData.I.Play_SetBoostChangeInit();
        }

        m_bFirstSetting = false;
    }
}
