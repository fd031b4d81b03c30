/*
 * Drives the music-selection screen as a modal state machine. Initialize binds each state id to a
 * handler and starts in ST_LIVE_IN, which branches on authentication to ST_P_GET_USER_POINT or
 * ST_LIVE. While in ST_LIVE, each call polls the list manager; a picked track has its data for the
 * current difficulty written into the shared rsqGameData, then is routed by its embed flag, login
 * state and point balance. With no pick, it polls the back and direct-buy buttons instead. Every
 * exit goes through ST_LIVE_OUT, which reads m_nextScene, so that field must be set before that
 * state is entered.
 */
using UnityEngine;

public class scnSelectMusic_Master : rsqUnity
{
    /// <summary>
    /// State ids passed to AddState and ChangeObjState as ints; the main path is ST_LIVE_IN, then
    /// ST_LIVE, then ST_LIVE_OUT, and the ST_P_ states are side states entered from these.
    /// </summary>
    private enum STATE 
    {
        ST_LIVE_IN, 
        ST_P_GET_USER_POINT, 
        ST_LIVE, 
        
        ST_P_INFO_LOGIN, 
        ST_P_INFO_NOT_ENOUGH_POINT, 
        ST_P_INFO_USE_POINT, 
        ST_P_SET_MUSIC_DATA, 
        
        ST_P_INFO_DIRECT_BUY, 
        ST_P_REQUEST_DIRECT_BUY, 
        ST_P_COMPLETE_DIRECT_BUY, 
        ST_P_RESULT_DIRECT_BUY, 
        
        ST_P_ERROR, 
        
        ST_LIVE_OUT, 
    };

    /// <summary>
    /// Kinds of failure recorded in m_errorType by SetNetWorkErrorMsg just before the switch to
    /// ST_P_ERROR.
    /// </summary>
    private enum ERROR_TYPE
    {
        CONNECT_TO_SERVER_GETTING_POINT, 
        CONNECT_TO_SERVER, 
        NOT_LOGIN, 
        NOT_ENOUGH_POINT, 
        DIRECT_BUY_FAIL, 
    };

    /// <summary>
    /// Destination read by st_live_out; every value except LIVE maps to an application level, and
    /// LIVE re-enters ST_LIVE in this same scene.
    /// </summary>
    private enum NEXT_SCENE
    {
        GAME_LOADING, 
        USER_DATA, 
        MUSIC_SHOP, 
        SELECT_DIFFICULTY, 
        LIVE, 
    };

    public GUIText loadResult;

    public rsqSceneSystem sceneSystem;                  /**< 씬시스템 */
    public scnSelectMusic_List musicListManager;        /**< 리스트매니져 */
    public rsqNetworkManager netManager;                /**< 네트워크매니져 */

    public rsqUIButtonController buttonBack;             /**< 뒤로가기버튼 */
    public rsqUIButtonController buttonPoint;            /**< 보유포인트버튼 */
    public rsqUIButtonController buttonDirectBuy;        /**< 바로구매버튼 */

    private NEXT_SCENE m_nextScene;                     /**< 다음씬 */
    /// <summary>
    /// Set true once a track is picked in ST_LIVE and false when the user backs out to difficulty
    /// selection.
    /// </summary>
    private bool m_bSelectMusic;                        /**< 음악을 선택했는가? */

    // point
    private bool m_bRealPoint;                          /**< actual coin? */

    // error
    private ERROR_TYPE m_errorType;                     /**< 에러타입 */

    // direct buy
    private rsqFileMusicUnit m_pSelectMusic = null;
    /// <summary>
    /// Filled from the list manager when direct buy is pressed; the price is compared with
    /// USER_NOTE to choose the next popup.
    /// </summary>
    private string m_directBuy_MID = string.Empty;
    private string m_directBuy_OrderIDX = string.Empty;
    private int m_directBuy_Price = 0;


    /// <summary>
    /// Each STATE value used with ChangeObjState needs a matching AddState line here, because the
    /// int casts are the keys that link state ids to handler methods.
    /// </summary>
    protected override void Initialize()
    {
        SetModalOption(isModal:true);

        AddState((int)STATE.ST_LIVE_IN, st_live_in);
        AddState((int)STATE.ST_P_GET_USER_POINT, st_p_get_user_point);
        AddState((int)STATE.ST_LIVE, st_live);
        AddState((int)STATE.ST_LIVE_OUT, st_live_out);

        AddState((int)STATE.ST_P_INFO_LOGIN, st_p_info_login);
        AddState((int)STATE.ST_P_INFO_NOT_ENOUGH_POINT, st_p_info_not_enough_point);
        AddState((int)STATE.ST_P_INFO_USE_POINT, st_p_info_use_point);
        AddState((int)STATE.ST_P_SET_MUSIC_DATA, st_p_set_music_data);

        AddState((int)STATE.ST_P_INFO_DIRECT_BUY, st_p_info_direct_buy);
        AddState((int)STATE.ST_P_REQUEST_DIRECT_BUY, st_p_request_direct_buy);
        AddState((int)STATE.ST_P_COMPLETE_DIRECT_BUY, st_p_complete_direct_buy);
        AddState((int)STATE.ST_P_RESULT_DIRECT_BUY, st_p_result_direct_buy);
        AddState((int)STATE.ST_P_ERROR, st_p_error);

        SetStartState((int)STATE.ST_LIVE_IN);
    }


    // ST_LIVE_IN

    private void st_live_in()
    {
        // Authenticated users get a blank point label while their balance is requested; everyone
        // else sees 0 and goes straight to ST_LIVE.
        if (rsqFileSaveData.I.IsAuthenticatedUser() == true)
        {
            buttonPoint.SetText(string.Empty);
            ChangeObjState((int)STATE.ST_P_GET_USER_POINT);
        }
        else
        {
            buttonPoint.SetText("0");
            ChangeObjState((int)STATE.ST_LIVE);
        }
    }


    // ST_P_GET_USER_POINT

    private void st_p_get_user_point()
    {
        if (m_bFirstFrame == true)
        {
            // Guarded by m_bFirstFrame so the packet is created only when that flag is set, not on
            // every call of this state handler.
            netManager.CreatePacket__GET_USER_POINT();
        }
    }


    // ST_LIVE

    private void st_live()
    {
        if (m_bFirstFrame == true)
        {
            // Runs only when m_bFirstFrame is set, so the list is unlocked and its selection
            // reinitialised once on entry, while the checks below run on every call.
            musicListManager.UnlockSlide();
            musicListManager.InitSelectMusic();
        }

        // 체크 1. 음악 선택
        if (true == musicListManager.IsSelectMusic())
        {
            ////////////////////////////////////////////////////////////
            m_pSelectMusic = musicListManager.GetSelectedMusicUnit();

            int note = 0;
            bool isFree = false;
            bool isEmbed = false;
            int iEmbed = 0;
            // An embedded track gets iEmbed 1 and isFree true and skips all point checks below;
            // for any other track note stays 0 and is the cost compared with USER_NOTE.
            if (true == m_pSelectMusic.m_bEmbed)
            {
                iEmbed = 1;

                note = 0;
                isFree = true;

                isEmbed = true;
            }

            // game music data load

            int quantizeFormat = 0;

            
            // The current BMS difficulty picks the BMS file and indexes m_maxScore, m_maxCombo and
            // m_difficulty, so each of those arrays needs an entry at every difficulty index.
            rsqGameData.I.SetGameMusicData(m_pSelectMusic.GetPackName(),                                          // music pack name
                                           m_pSelectMusic.GetMP3FileName(),                                       // path music
                                           m_pSelectMusic.GetBMSFileName(rsqGameData.I.GetCurrentBMSDifficulty()),// path bms
                                           m_pSelectMusic.GetMID(),                                               // MID
                                           iEmbed, // embed music
                                           1,                                                                     // music type : streaming
                                           m_pSelectMusic.m_maxScore[(int)rsqGameData.I.GetCurrentBMSDifficulty()], // max score
                                           m_pSelectMusic.m_maxCombo[(int)rsqGameData.I.GetCurrentBMSDifficulty()], // max combo
                                           m_pSelectMusic.m_difficulty[(int)rsqGameData.I.GetCurrentBMSDifficulty()], // difficulty
                                           m_pSelectMusic.m_title,                                                // title
                                           m_pSelectMusic.m_singer,                                               // singer
                                           m_pSelectMusic.m_appVer,                                               // app version
                                           m_pSelectMusic.m_category,                                             // category
                                           quantizeFormat,
                                           m_pSelectMusic.IsNeedToDownload());                                  // need to download?

            m_bSelectMusic = true;

            // The list is locked before branching, and each branch below leaves ST_LIVE; the lock
            // is lifted only when ST_LIVE is entered again.
            musicListManager.LockSlide();
            // 포인트 체크 패스  
            if (true == isEmbed)
            {
                m_nextScene = scnSelectMusic_Master.NEXT_SCENE.GAME_LOADING;
                ChangeObjState((int)STATE.ST_LIVE_OUT);
            }
            else
            if (true == rsqFileSaveData.I.IsAuthenticatedUser())
            {
                // Both branches compare note with USER_NOTE the same way: with note 0 and
                // USER_NOTE 5, 0 <= 5 sends the player to GAME_LOADING; a cost greater than
                // USER_NOTE opens the not-enough-point state.
                if (true == m_bRealPoint)
                {
                    if (note <= rsqFileSaveData.I.USER_NOTE)
                    {
                         m_nextScene = scnSelectMusic_Master.NEXT_SCENE.GAME_LOADING;
                        ChangeObjState((int)STATE.ST_LIVE_OUT);
                    }
                    else
                    {
                        ChangeObjState((int)STATE.ST_P_INFO_NOT_ENOUGH_POINT);
                    }
                }
                else
                {
                    if (note <= rsqFileSaveData.I.USER_NOTE)
                    {
                        m_nextScene = scnSelectMusic_Master.NEXT_SCENE.GAME_LOADING;
                        ChangeObjState((int)STATE.ST_LIVE_OUT);
                    }
                    else
                    {
                        ChangeObjState((int)STATE.ST_P_INFO_NOT_ENOUGH_POINT);
                    }
                }
            }
            else
            {
                // A non-embedded track picked by an unauthenticated user opens the login state
                // instead of loading.
                ChangeObjState((int)STATE.ST_P_INFO_LOGIN);
            }
        }
        else
        {
            // Releasing back clears the selection flag and leaves toward difficulty selection
            // through ST_LIVE_OUT.
            if (buttonBack.GetButtonTouchState() == TOUCH_STATE.UP)
            {
                m_bSelectMusic = false;
                m_nextScene = scnSelectMusic_Master.NEXT_SCENE.SELECT_DIFFICULTY;
                ChangeObjState((int)STATE.ST_LIVE_OUT);
            }

            // Acts only on button release and only when the list manager reports the current item
            // can be bought directly. Price and MID are stored first so later direct-buy states
            // can use them. Example: price 300 with USER_NOTE 500 opens ST_P_INFO_DIRECT_BUY; with
            // USER_NOTE 200 it opens ST_P_INFO_NOT_ENOUGH_POINT.
            if (buttonDirectBuy.GetButtonTouchState() == TOUCH_STATE.UP && true == musicListManager.IsAbleToDirectBuy())
            {// 바로구매 요청
                m_directBuy_Price = musicListManager.GetDirectBuy_Price();
                m_directBuy_MID = musicListManager.GetDirectBuy_MID();

                if (true == rsqFileSaveData.I.IsAuthenticatedUser())
                {// login state
                    if (m_directBuy_Price <= rsqFileSaveData.I.USER_NOTE)
                    {// 포인트가 충분한 경우
                        ChangeObjState((int)STATE.ST_P_INFO_DIRECT_BUY);
                    }
                    else
                    {// 포인트가 부족한 경우
                        ChangeObjState((int)STATE.ST_P_INFO_NOT_ENOUGH_POINT);
                    }
                }
                else
                {// Not login state
                    ChangeObjState((int)STATE.ST_P_INFO_LOGIN);
                }
            }
        }
    }
    

    // ST_P_INFO_LOGIN

    private void st_p_info_login()
    {
        // Locks the list once on entry so it stays still behind this state.
        if (m_bFirstFrame == true)
        {
            musicListManager.LockSlide();
            
        }
    }


    // ST_P_INFO_NOT_ENOUGH_POINT

    private void st_p_info_not_enough_point()
    {
        if (m_bFirstFrame == true)
        {
            musicListManager.LockSlide();

            
        }
    }


    // ST_P_INFO_USE_POINT

    private void st_p_info_use_point()
    {

    }


    // ST_P_SET_MUSIC_DATA

    private void st_p_set_music_data()
    {

    }


    // ST_P_INFO_DIRECT_BUY

    private void st_p_info_direct_buy()
    {

    }


    // ST_P_REQUEST_DIRECT_BUY

    private void st_p_request_direct_buy()
    {
 
    }


    // ST_P_COMPLETE_DIRECT_BUY

    private void st_p_complete_direct_buy()
    {

    }


    // ST_P_RESULT_DIRECT_BUY

    private void st_p_result_direct_buy()
    {

    }


    // ST_P_ERROR

    private void st_p_error()
    {
        // Returns to ST_LIVE on its first call; m_errorType keeps the value set by
        // SetNetWorkErrorMsg.
        ChangeObjState((int)STATE.ST_LIVE);
    }


    // ST_LIVE_OUT

    private void st_live_out()
    {
        if (m_bFirstFrame == true)
        {
            musicListManager.LockSlide();

            // Runs only when m_bFirstFrame is set, so the level change is requested once. For the
            // other targets, this object is handed to ChangeAppState along with the level constant
            // matching m_nextScene.
            switch (m_nextScene)
            {
                case scnSelectMusic_Master.NEXT_SCENE.GAME_LOADING:
                    rsqApplication.I.ChangeAppState(this, rsqDefine.LEVEL__GAME_LOADING);
                    break;
                case scnSelectMusic_Master.NEXT_SCENE.LIVE:
                    ChangeObjState((int)STATE.ST_LIVE);
                    break;
                case scnSelectMusic_Master.NEXT_SCENE.SELECT_DIFFICULTY:
                    rsqApplication.I.ChangeAppState(this, rsqDefine.LEVEL__SELECT_DIFFICULTY);
                    break;
                case scnSelectMusic_Master.NEXT_SCENE.MUSIC_SHOP:
                    rsqApplication.I.ChangeAppState(this, rsqDefine.LEVEL__SHOP__POINT);
                    break;
                case scnSelectMusic_Master.NEXT_SCENE.USER_DATA:
                    rsqApplication.I.ChangeAppState(this, rsqDefine.LEVEL__USER_DATA);
                    break;
            }
        }
    }


    // 에러 메시지 출력 ( 팝업창 등등 )
    private void SetNetWorkErrorMsg( ERROR_TYPE errorType )
    {
        // The error type is stored before the state change so it is already set when ST_P_ERROR
        // runs.
        m_errorType = errorType;
        ChangeObjState((int)( STATE.ST_P_ERROR ));
    }
}
