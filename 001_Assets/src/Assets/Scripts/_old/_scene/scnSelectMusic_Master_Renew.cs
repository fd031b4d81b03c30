/*
 * Runs the song-select screen as a per-frame state machine. Initialize registers one handler for
 * each STATE value and starts in ST_LIVE_IN. In most handlers the m_bFirstFrame branch opens a
 * native popup or starts a request, and later calls poll GetLoadingStatus or GetReturnType until
 * it leaves LOADING or PROCESSING, then call ChangeObjState. ST_LIVE is the hub: a tapped song
 * leads to play, buy, login, point purchase or a no-network notice, a long press leads to file
 * deletion, and the back and shop buttons leave through ST_LIVE_OUT. The purchase states share
 * m_pSelectMusic, m_selectMusicAction and the difficulty-index fields.
 */
using UnityEngine;

//------------------------------------------------
public class scnSelectMusic_Master_Renew : midetorUnity {
    /// <summary>
    /// Used only when leaving for game loading, to set a 1.7 second fade-out.
    /// </summary>
    public midetorSceneSystem sceneSystem;
    /// <summary>
    /// Shows the point balance USER_NOTE. ST_LIVE_IN sets it to "0" for an online user who is not
    /// authenticated, and ST_LIVE's first frame rewrites it from USER_NOTE.
    /// </summary>
    public midetorGUIBaseController myPoint;
    public midetorGUI_Button buttonBack;
    public midetorGUI_Button buttonShop;
    /// <summary>
    /// Song list: it supplies the tap, long-press and cursor state. It is locked (LockAll) during
    /// event, refresh and popup states, and unlocked again on ST_LIVE's first frame.
    /// </summary>
    public scnSelectMusic_List_Renew musicListManager;
    /// <summary>
    /// Played only when leaving for game loading, after the menu BGM is stopped.
    /// </summary>
    public midetorSoundController soundIntoMenu;
    public midetorSoundController soundEnterThisScene;
    /// <summary>
    /// Played when either option button is released, together with the start of the info-text fade.
    /// </summary>
    public midetorSoundController soundChangeGameOpt;
    /// <summary>
    /// Releasing either of these two buttons restarts the textOptInfo fade in CheckGameOptButton.
    /// </summary>
    public midetorGUI_Button buttonOpt_On;
    public midetorGUI_Button buttonOpt_Off;
    /// <summary>
    /// Label whose colour SetGameOptInfoAnimation fades in and out after an option button is
    /// released.
    /// </summary>
    public midetorGUIBaseController textOptInfo;

    //------------------------------------------------
    enum STATE {
        /// <summary>
        /// Integer keys for AddState and ChangeObjState. ST_LIVE_IN is the start state, ST_LIVE
        /// waits for input, and ST_LIVE_OUT hands control to another scene.
        /// </summary>
        ST_LIVE_IN,

        ST_P_GET_USER_POINT,

        ST_LIST_UPDATE,
        ST_LIST_RELOAD,
        ST_EVENT,
        ST_EVENT_INFO,

        ST_LIVE,

        ST_P_PURCHASE_INFO,
        ST_P_PURCHASE,
        ST_P_DIRECT_IAP,
        ST_P_TRY_AUTO_LOGIN,
        ST_P_GET_USER_POINT_AFTER_AUTO_LOGIN,
        ST_P_USER_WEB_PAGE,
        ST_P_RESULT,

        ST_LOAD_MUSIC,
        ST_DELETE_MUSIC,
        ST_LIVE_OUT
    }

    /// <summary>
    /// Outcome of a tap in ST_LIVE. ST_P_PURCHASE_INFO uses it to pick which popup to show and how
    /// to read the answer. Later states overwrite it: a failed auto-login sets LOGIN, a completed
    /// point purchase sets PURCHASE, and a short balance sets DIRECT_IAP.
    /// </summary>
    enum SELECT_MUSIC_ACTION {
        NONE,
        PLAY,
        PURCHASE,
        LOGIN,
        DIRECT_IAP,
        NO_NETWORK
    }
    /// <summary>
    /// Read on both the first and later frames of ST_P_PURCHASE_INFO, so it must be set before each
    /// entry into that state.
    /// </summary>
    SELECT_MUSIC_ACTION m_selectMusicAction;

    /// <summary>
    /// Set by st_p_purchase or st_p_direct_IAP, and read by st_p_result to choose the popup text
    /// and the next state.
    /// </summary>
    enum PURCHASE_RESULT {
        NONE,
        BUY_MUSIC__COMPLETE,
        BUY_MUSIC__FAIL,
        IAP__FAIL,
        IAP__FAIL_BUT_COMPLETE_IN_APPSTORE
    }

    //------------------------------------------------
    enum MUSIC_PURCHASE_ACTION {
        NONE,
        ONLY_ONE_LEVEL,
        ALL_LEVEL
    }
    MUSIC_PURCHASE_ACTION m_musicPurchaseAction;
        
    //------------------------------------------------
    enum ERROR_TYPE {
        CONNECT_TO_SERVER_GETTING_POINT,
        CONNECT_TO_SERVER,
        NOT_LOGIN,

        NOT_ENOUGH_POINT,
        DIRECT_BUY_FAIL
    }


    //-- Select Music 기능
    bool m_bAniGameOptInfo;
    /// <summary>
    /// Seconds since the last option-button release. CheckGameOptButton resets it to 0, and
    /// SetGameOptInfoAnimation adds Time.deltaTime to it while the fade runs.
    /// </summary>
    float m_tAniGameOpt;
    /// <summary>
    /// The two colours differ only in alpha (1 versus 0). The fade interpolates between them, so
    /// only the label's transparency changes.
    /// </summary>
    public Color colorTextOptInfo_Show = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
    public Color colorTextOptInfo_Hide = new Color( 1.0f, 1.0f, 1.0f, 0.0f );

    //-- Scene Out 기능
    float m_tAnoGameOpt_Length = 5.0f;
    float m_tLiveOutDelay;
    float m_tLiveOutDelayLength = 1.7f;

    //-- Next Scene
    enum NEXT_SCENE {
        GAME_LOADING,
        USER_DATA,
        MUSIC_SHOP,

        SELECT_DIFFICULTY,
        LIVE
    }
    /// <summary>
    /// Set before each entry into ST_LIVE_OUT: SELECT_DIFFICULTY by back or Escape, MUSIC_SHOP by
    /// the shop button, and GAME_LOADING by st_load_music. st_live_out reads it on its first frame.
    /// </summary>
    NEXT_SCENE m_nextScene;


    //-- Music Select Info.
    bool m_bSelectMusic;
    ERROR_TYPE m_errorType;
    /// <summary>
    /// Song unit taken from the list on a tap or long press. The load, delete and purchase states
    /// all read it, and st_p_result writes its m_purchaseWay entries after a successful purchase.
    /// </summary>
    midetorFileMusicUnit m_pSelectMusic;
    /// <summary>
    /// Picked by the login popup when the user is not IS_AUTH_USER: button 1 sets false and button
    /// 2 sets true. It is passed to CreateLoginPage_WithWebView.
    /// </summary>
    bool m_bJoin;

    //-- 결제한 곡 난이도
    int m_iPurchaseDiff = -1;
    /// <summary>
    /// The Select1 and Select2 fields hold the difficulty offered by popup button 1 (or Yes) and by
    /// button 2. m_iPurchaseDiff holds the one the user confirmed. In all three, -1 means none, 0
    /// to 2 is a per-difficulty index, and 3 means the whole-song pack price.
    /// </summary>
    int m_iPurchaseDiff_Select1 = -1;
    int m_iPurchaseDiff_Select2 = -1;

    /// <summary>
    /// Only meaningful between the end of a buy or IAP request and ST_P_RESULT, which branches on
    /// it.
    /// </summary>
    PURCHASE_RESULT m_purchaseResult;

    //------------------------------------------------
    protected override void Initialize () {
        SetModalOption( true );

        // All 17 STATE values are registered here, so every ChangeObjState target in this class
        // has a handler.
        AddState( (int)STATE.ST_LIVE_IN, new STATE_FUNC( this.st_live_in ) );
        AddState( (int)STATE.ST_P_GET_USER_POINT, new STATE_FUNC( this.st_p_get_user_point ) );
        AddState( (int)STATE.ST_LIST_UPDATE, new STATE_FUNC( this.st_list_update ) );
        AddState( (int)STATE.ST_LIST_RELOAD, new STATE_FUNC( this.st_list_reload ) );
        AddState( (int)STATE.ST_EVENT, new STATE_FUNC( this.st_event ) );
        AddState( (int)STATE.ST_EVENT_INFO, new STATE_FUNC( this.st_event_info ) );
        AddState( (int)STATE.ST_LIVE, new STATE_FUNC( this.st_live ) );
        AddState( (int)STATE.ST_LIVE_OUT, new STATE_FUNC( this.st_live_out ) );


        AddState( (int)STATE.ST_P_PURCHASE_INFO, new STATE_FUNC( this.st_p_purchase_info ) );
        AddState( (int)STATE.ST_P_PURCHASE, new STATE_FUNC( this.st_p_purchase ) );
        AddState( (int)STATE.ST_P_DIRECT_IAP, new STATE_FUNC( this.st_p_direct_IAP ) );
        AddState( (int)STATE.ST_P_TRY_AUTO_LOGIN, new STATE_FUNC( this.st_p_try_auto_login ) );
        AddState( (int)STATE.ST_P_GET_USER_POINT_AFTER_AUTO_LOGIN, new STATE_FUNC( this.st_p_get_user_point_after_auto_login ) );
        AddState( (int)STATE.ST_P_USER_WEB_PAGE, new STATE_FUNC( this.st_p_user_web_page ) );
        AddState( (int)STATE.ST_P_RESULT, new STATE_FUNC( this.st_p_result ) );

        AddState( (int)STATE.ST_LOAD_MUSIC, new STATE_FUNC( this.st_load_music ) );
        AddState( (int)STATE.ST_DELETE_MUSIC, new STATE_FUNC( this.st_delete_music ) );
        
        // Hides the back and shop buttons and shows the point label before the first state runs.
        // st_live_in repeats the same three calls on entry.
        buttonBack.Off( true );
        buttonShop.Off( true );
        myPoint.Show();

        SetStartState( (int)STATE.ST_LIVE_IN );
    }
    //------------------------------------------------ ST_LIVE_IN
    void st_live_in () {
        // Single-play mode is set again on every entry into the scene, not only once in
        // Initialize.
        midetorGameData.I.SetGameMode( GAME_MODE.SINGLIE_PLAY );

        midetorResource.I.Close();

        buttonBack.Off( true );
        buttonShop.Off( true );
        myPoint.Show();

        SetGameOptButton();
        // Clears any pending touch status on both option buttons, so that CheckGameOptButton,
        // which reacts to IsButtonStatusUp, starts from a cleared state.
        buttonOpt_On.InitButtonTouchStatus();
        buttonOpt_Off.InitButtonTouchStatus();

        // The option info text stays hidden until an option button is released and
        // CheckGameOptButton shows it.
        textOptInfo.Hide();
        soundEnterThisScene.Play();
        
        // Routing on entry: online and authenticated goes to ST_EVENT, where reward processing may
        // lead to a point and list refresh. Online but not authenticated shows "0" points and goes
        // straight to ST_LIVE. Offline goes to ST_LIVE and leaves the point text as it was.
        midetorApplication.I.NATIVE.ConnectNetwork();

        if ( midetorApplication.I.NATIVE.IsNetworkConnected() ) {
            if ( midetorFileSaveData.I.IsAuthenticatedUser() ) {
                myPoint.SetText( midetorFileSaveData.I.USER_NOTE + string.Empty );
                ChangeObjState( (int)STATE.ST_EVENT );
            } else {

                myPoint.SetText( "0" );
                ChangeObjState( (int)STATE.ST_LIVE );
                
            }
        } else {
            ChangeObjState( (int)STATE.ST_LIVE );
        }
        // Runs after ChangeObjState on every path, so the list is locked here whichever state
        // comes next. ST_LIVE's first frame unlocks it.
        musicListManager.LockAll();
    }
    //------------------------------------------------ ST_P_GET_USER_POINT
    void st_p_get_user_point () {
        // The first frame locks the list, shows the indicator and requests the balance. Later
        // frames wait only for the status to leave LOADING, so both success and failure continue
        // to the list update.
        if ( m_bFirstFrame ) {
            musicListManager.LockAll();
            midetorApplication.I.NATIVE.ShowLoadingIndicator();
            midetorApplication.I.NATIVE.UpdateUserPoint();
        } else {
            if ( midetorApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING ) {
                ChangeObjState( (int)STATE.ST_LIST_UPDATE );
            }
        }
    }
    //------------------------------------------------ ST_LIST_UPDATE
    void st_list_update () {
        // The request is made on the first frame. The status check below has no else, so it also
        // runs on that same frame.
        if ( m_bFirstFrame ) {
            musicListManager.LockAll();
            midetorApplication.I.NATIVE.UpdateMusicList();
        }
        // COMPLETE and FAIL both go to ST_LIST_RELOAD, so the list is reloaded whether or not the
        // update succeeded. Any other status keeps this state polling.
        if ( midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE ) {
            ChangeObjState( (int)STATE.ST_LIST_RELOAD );
        } else if ( midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL ) {
            ChangeObjState( (int)STATE.ST_LIST_RELOAD );
        }
    }
    //------------------------------------------------ ST_LIST_RELOAD
    void st_list_reload () {
        // Reloads on the first frame. On the next frame it closes the native views (for example
        // the loading indicator from an earlier state) and returns to ST_LIVE.
        if ( m_bFirstFrame ) {
            musicListManager.LockAll();
            musicListManager.ReloadList();
        } else {
            midetorApplication.I.NATIVE.HideAllView();
            ChangeObjState( (int)STATE.ST_LIVE );
        }
    }
    //------------------------------------------------ ST_EVENT
    void st_event () {
        if ( m_bFirstFrame ) {
            // A false return means there is nothing to wait for, so control goes straight to
            // ST_LIVE. On true the list is locked and later frames wait for the reward request to
            // finish loading.
            if ( midetorApplication.I.NATIVE.ProcessAndRequestEventReward() ) {
                musicListManager.LockAll();
                midetorApplication.I.NATIVE.ShowLoadingIndicator();
            } else {
                ChangeObjState( (int)STATE.ST_LIVE );
            }
        } else {
            if ( midetorApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING ) {
                midetorApplication.I.NATIVE.HideAllView();
                // A non-empty reward-code list shows the reward popup first. An empty one returns
                // to ST_LIVE without refreshing points.
                if ( midetorApplication.I.NATIVE.GetRewaredEventCodes().Count > 0 ) {
                    ChangeObjState( (int)STATE.ST_EVENT_INFO );
                } else {
                    ChangeObjState( (int)STATE.ST_LIVE );
                }
            }
        }
    }
    //------------------------------------------------ ST_EVENT_INFO
    void st_event_info () {
        if ( m_bFirstFrame ) {
            // Adds one bracketed event description per rewarded code, each followed by CRLF, then
            // the closing text. For example, two codes give "[d1]\r\n[d2]\r\n" plus that text.
            string strMemo = string.Empty;
            for ( int i = 0; i < midetorApplication.I.NATIVE.GetRewaredEventCodes().Count; i++ ) {
                strMemo += ( "[" + midetorFileEventData.I.GetEventUnit( midetorApplication.I.NATIVE.GetRewaredEventCodes()[i] ).m_description + "]\r\n" );
            }
            strMemo += midetorStringTable.I.GetText( "이벤트_획득_내용" );
            midetorApplication.I.NATIVE.Create_Popup_Info( midetorStringTable.I.GetText( "이벤트_획득_제목" ),
                                                      strMemo,
                                                      midetorStringTable.I.GetText( "공통_확인" ) );
        } else {
            // Once the popup is dismissed, the chain ST_P_GET_USER_POINT, ST_LIST_UPDATE,
            // ST_LIST_RELOAD runs before control returns to ST_LIVE.
            if ( midetorApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING ) {
                ChangeObjState( (int)STATE.ST_P_GET_USER_POINT );
            }
        }
    }
    //------------------------------------------------ ST_LIVE
    void st_live () {
        if ( m_bFirstFrame ) {
            // The first frame undoes the locks set by other states, updates the balance text, and
            // restores the cursor saved by SaveCurrentCursorByPurchase before the last popup.
            musicListManager.UnlockIfVisible();

            midetorApplication.I.NATIVE.HideAllView();
            myPoint.SetText( midetorFileSaveData.I.USER_NOTE + string.Empty );

            musicListManager.UnlockSlide();
            musicListManager.InitSelectMusic();
            musicListManager.SetPrevCursorByPurchase();
        }

        if ( musicListManager.IsSelectMusic() ) {
            // Saves the cursor so that ST_LIVE's first frame can restore it after whatever state
            // this tap leads to.
            musicListManager.SaveCurrentCursorByPurchase();
            musicListManager.InitSelectMusic();
            m_pSelectMusic = musicListManager.GetSelectedMusicUnit();

            int iMusicPoint = 0;
            int bIsEmbed = 0;
            // The current difficulty as an index into the per-difficulty arrays.
            // st_p_purchase_info maps EASY, NORMAL and HARD to 0, 1 and 2 in the same way.
            int iMusicDiff = (int)midetorGameData.I.GetCurrentBMSDifficulty();

            m_selectMusicAction = SELECT_MUSIC_ACTION.NONE;
            // Checks run in this order. Embedded songs, songs already purchased for this
            // difficulty, and editor mode give PLAY. After that: offline gives NO_NETWORK, not
            // authenticated gives LOGIN, a balance of at least the price gives PURCHASE, and
            // otherwise DIRECT_IAP. For example, with a price of 300, a balance of 300 gives
            // PURCHASE and 250 gives DIRECT_IAP.
            if ( m_pSelectMusic.m_bEmbed ) {
                bIsEmbed = 1;
                iMusicPoint = 0;
                m_selectMusicAction = SELECT_MUSIC_ACTION.PLAY;
            } else {
                iMusicPoint = m_pSelectMusic.m_pricePoint_PerDiff[iMusicDiff];
                if ( ( m_pSelectMusic.m_purchaseWay[iMusicDiff] == SONG_PURCHASE_WAY.PURCHASED ) || midetorApplication.I.IsEditorMode() ) {
                    m_selectMusicAction = SELECT_MUSIC_ACTION.PLAY;
                } else {
                    midetorApplication.I.NATIVE.ConnectNetwork();
                    if ( midetorApplication.I.NATIVE.IsNetworkConnected() == false ) {
                        m_selectMusicAction = SELECT_MUSIC_ACTION.NO_NETWORK;
                    } else if ( midetorFileSaveData.I.IsAuthenticatedUser() == false ) {
                        m_selectMusicAction = SELECT_MUSIC_ACTION.LOGIN;
                    } else {
                        if ( midetorFileSaveData.I.USER_NOTE >= iMusicPoint ) {
                            m_selectMusicAction = SELECT_MUSIC_ACTION.PURCHASE;
                        } else {
                            m_selectMusicAction = SELECT_MUSIC_ACTION.DIRECT_IAP;
                        }
                    }
                }
            }

            // PLAY goes straight to loading. Every other action first locks sliding and goes to a
            // popup or login state.
            if ( m_selectMusicAction == SELECT_MUSIC_ACTION.PLAY ) {
                musicListManager.LockSlide();
                ChangeObjState( (int)STATE.ST_LOAD_MUSIC );
            } else {
                musicListManager.LockSlide();

                // IS_AUTH_USER may still be set when IsAuthenticatedUser() returned false. In that
                // case auto-login is tried first, and its failure brings back the LOGIN popup.
                if ( ( m_selectMusicAction == SELECT_MUSIC_ACTION.LOGIN ) && ( midetorFileSaveData.I.IS_AUTH_USER == true ) ) {
                    ChangeObjState( (int)STATE.ST_P_TRY_AUTO_LOGIN );
                } else {
                    ChangeObjState( (int)STATE.ST_P_PURCHASE_INFO );
                }
            }
        } else if ( musicListManager.IsLongPressedMusic() ) {
            // A long press saves the cursor the same way and captures the unit, then enters the
            // delete flow instead of the purchase checks.
            musicListManager.SaveCurrentCursorByPurchase();
            musicListManager.InitSelectMusic();
            m_pSelectMusic = musicListManager.GetSelectedMusicUnit();

            ChangeObjState( (int)STATE.ST_DELETE_MUSIC );
        } else if ( buttonBack.IsButtonStatusUp() || Input.GetKeyDown( KeyCode.Escape ) ) {
            // Back-button release and the Escape key both go to difficulty select. m_bSelectMusic
            // is false because no song is being started.
            m_bSelectMusic = false;
            m_nextScene = NEXT_SCENE.SELECT_DIFFICULTY;
            ChangeObjState( (int)STATE.ST_LIVE_OUT );
        } else if ( buttonShop.IsButtonStatusUp() ) {
            m_bSelectMusic = false;
            m_nextScene = NEXT_SCENE.MUSIC_SHOP;
            ChangeObjState( (int)STATE.ST_LIVE_OUT );
        } else {
            // The option buttons are polled only when none of the branches above fired on this
            // frame.
            CheckGameOptButton();
        }
    }

    //------------------------------------------------ ST_P_PURCHASE_INFO
    void st_p_purchase_info () {
        if ( m_bFirstFrame ) {
            // Resets the three difficulty fields to -1, so a choice from an earlier popup cannot
            // be read when this popup is answered.
            musicListManager.LockAll();

            m_iPurchaseDiff = -1;
            m_iPurchaseDiff_Select1 = -1;
            m_iPurchaseDiff_Select2 = -1;


            switch ( m_selectMusicAction ) {
                case SELECT_MUSIC_ACTION.NO_NETWORK:
                    midetorApplication.I.NATIVE.Create_Popup_Info( midetorStringTable.I.GetText( "메인메뉴_네트워크연결_제목" ),
                                                             midetorStringTable.I.GetText( "메인메뉴_네트워크연결_내용" ),
                                                            midetorStringTable.I.GetText( "공통_확인" ) );
                    break;
                case SELECT_MUSIC_ACTION.LOGIN:
                    // With IS_AUTH_USER set, the popup shows USER_ID and button 1 connects while
                    // button 2 logs out. Otherwise button 1 opens the login page and button 2 the
                    // join page. The answer branch below relies on this button order.
                    if ( midetorFileSaveData.I.IS_AUTH_USER == true ) {
                        midetorApplication.I.NATIVE.Create_Popup_2Btn_No( midetorStringTable.I.GetText( "곡선택_로그인체크팝업_제목" ),
                                                                 midetorFileSaveData.I.USER_ID + "\r\n" + midetorStringTable.I.GetText( "곡선택_로그인체크팝업_내용1" ),
                                                                 midetorStringTable.I.GetText( "메인메뉴_접속팝업_접속버튼" ),
                                                                 midetorStringTable.I.GetText( "메인메뉴_접속팝업_로그아웃버튼" ),
                                                                 midetorStringTable.I.GetText( "공통_취소" ) );
                    } else {
                        midetorApplication.I.NATIVE.Create_Popup_2Btn_No( midetorStringTable.I.GetText( "곡선택_로그인체크팝업_제목" ),
                                                                 midetorStringTable.I.GetText( "곡선택_로그인체크팝업_내용2" ),
                                                                 midetorStringTable.I.GetText( "메인메뉴_로그인팝업_로그인버튼" ),
                                                                 midetorStringTable.I.GetText( "메인메뉴_로그인팝업_가입버튼" ),
                                                                 midetorStringTable.I.GetText( "공통_취소" ) );
                    }
                    break;
                case SELECT_MUSIC_ACTION.PURCHASE:
                    // iDiff_1 is the current difficulty and iDiff_2 and iDiff_3 are the other two,
                    // in rotation: EASY gives 0, 1, 2; NORMAL gives 1, 2, 0; HARD gives 2, 0, 1.
                    string strDiffName = "ROOKIE";
                    int iDiff_1 = 0;
                    int iDiff_2 = 0;
                    int iDiff_3 = 0;
                    switch ( midetorGameData.I.GetCurrentBMSDifficulty() ) {
                        case BMS_DIFFICULTY.EASY:
                            strDiffName = "ROOKIE";
                            iDiff_1 = 0;
                            iDiff_2 = 1;
                            iDiff_3 = 2;
                            break;
                        case BMS_DIFFICULTY.NORMAL:
                            strDiffName = "SENIOR";
                            iDiff_1 = 1;
                            iDiff_2 = 2;
                            iDiff_3 = 0;
                            break;
                        case BMS_DIFFICULTY.HARD:
                            strDiffName = "MASTER";
                            iDiff_1 = 2;
                            iDiff_2 = 0;
                            iDiff_3 = 1;
                            break;
                    }
                    // With a pack price above zero, the popup depends on whether the other two
                    // difficulties are owned. If both are owned, a Yes/No popup offers only the
                    // current one. If exactly one is owned, two buttons offer the current one and
                    // the unowned other. If neither is owned, two buttons offer the current one
                    // and the pack (Select2 = 3).
                    if ( m_pSelectMusic.m_pricePoint_Pack > 0 ) {
                        if ( ( m_pSelectMusic.m_purchaseWay[iDiff_2] == SONG_PURCHASE_WAY.PURCHASED ) && ( m_pSelectMusic.m_purchaseWay[iDiff_3] == SONG_PURCHASE_WAY.PURCHASED ) ) {
                            m_iPurchaseDiff_Select1 = iDiff_1;

                            midetorApplication.I.NATIVE.Create_Popup_Yes_No( midetorStringTable.I.GetText( "곡선택_곡구매팝업_제목" ) + " (" + strDiffName + ")",
                                                                      m_pSelectMusic.m_title + "\r\n" + midetorStringTable.I.GetText( "곡선택_곡구매팝업_내용1" ) + "99,999" + midetorStringTable.I.GetText( "곡선택_곡구매팝업_내용2" ),
                                                                      m_pSelectMusic.m_pricePoint_PerDiff[iDiff_1] + midetorStringTable.I.GetText( "곡선택_곡구매팝업_음표단위" ),
                                                                      midetorStringTable.I.GetText( "공통_취소" ) );
                        } else if ( ( ( m_pSelectMusic.m_purchaseWay[iDiff_2] != SONG_PURCHASE_WAY.PURCHASED ) && ( m_pSelectMusic.m_purchaseWay[iDiff_3] == SONG_PURCHASE_WAY.PURCHASED ) )
                                    || ( ( m_pSelectMusic.m_purchaseWay[iDiff_3] != SONG_PURCHASE_WAY.PURCHASED ) && ( m_pSelectMusic.m_purchaseWay[iDiff_2] == SONG_PURCHASE_WAY.PURCHASED ) ) ) {
                            m_iPurchaseDiff_Select1 = iDiff_1;

                            string strDiffName_2 = string.Empty;
                            // Example: HARD is selected (iDiff_1 = 2), EASY (0) is owned and
                            // NORMAL (1) is not. iDiff_2 = 0 is owned, so this goes to the else
                            // branch, Select2 becomes 1 and strDiffName_2 becomes "SENIOR".
                            if ( m_pSelectMusic.m_purchaseWay[iDiff_2] != SONG_PURCHASE_WAY.PURCHASED ) {
                                m_iPurchaseDiff_Select2 = iDiff_2;
                                switch ( iDiff_2 ) {
                                    case 0:
                                        strDiffName_2 = "ROOKIE";
                                        break;
                                    case 1:
                                        strDiffName_2 = "SENIOR";
                                        break;
                                    case 2:
                                        strDiffName_2 = "MASTER";
                                        break;
                                }
                            } else {
                                m_iPurchaseDiff_Select2 = iDiff_3;
                                switch ( iDiff_3 ) {
                                    case 0:
                                        strDiffName_2 = "ROOKIE";
                                        break;
                                    case 1:
                                        strDiffName_2 = "SENIOR";
                                        break;
                                    case 2:
                                        strDiffName_2 = "MASTER";
                                        break;
                                }
                            }


                            midetorApplication.I.NATIVE.Create_Popup_2Btn_No( midetorStringTable.I.GetText( "곡선택_곡구매팝업_제목" ),
                                                                         m_pSelectMusic.m_title + "\r\n" + midetorStringTable.I.GetText( "곡선택_곡구매팝업_내용1" ) + "99,999" + midetorStringTable.I.GetText( "곡선택_곡구매팝업_내용2" ),
                                                                         strDiffName + " : " + m_pSelectMusic.m_pricePoint_PerDiff[iDiff_1] + midetorStringTable.I.GetText( "곡선택_곡구매팝업_음표단위" ),
                                                                         strDiffName_2 + " : " + m_pSelectMusic.m_pricePoint_PerDiff[m_iPurchaseDiff_Select2] + midetorStringTable.I.GetText( "곡선택_곡구매팝업_음표단위" ),
                                                                         midetorStringTable.I.GetText( "공통_취소" ) );
                        } else {
                            m_iPurchaseDiff_Select1 = iDiff_1;
                            // 3 means button 2 offers the pack price m_pricePoint_Pack rather than
                            // a per-difficulty price.
                            m_iPurchaseDiff_Select2 = 3;
                            midetorApplication.I.NATIVE.Create_Popup_2Btn_No( midetorStringTable.I.GetText( "곡선택_곡구매팝업_제목" ),
                                                                       m_pSelectMusic.m_title + "\r\n" + midetorStringTable.I.GetText( "곡선택_곡구매팝업_내용1" ) + "99,999" + midetorStringTable.I.GetText( "곡선택_곡구매팝업_내용2" ),
                                                                       strDiffName + " : " + m_pSelectMusic.m_pricePoint_PerDiff[iDiff_1] + midetorStringTable.I.GetText( "곡선택_곡구매팝업_음표단위" ),
                                                                       midetorStringTable.I.GetText( "곡선택_곡구매팝업_모든난이도버튼" ) + " : " + m_pSelectMusic.m_pricePoint_Pack + midetorStringTable.I.GetText( "곡선택_곡구매팝업_음표단위" ),
                                                                       midetorStringTable.I.GetText( "공통_취소" ) );
                        }
                    } else {
                        // With no pack price, Yes is tied to index 3. The answer branch then reads
                        // m_pricePoint_Pack as the price, and the label uses its own string key
                        // with no number in it.
                        m_iPurchaseDiff_Select1 = 3;
                        midetorApplication.I.NATIVE.Create_Popup_Yes_No( midetorStringTable.I.GetText( "곡선택_곡구매팝업_제목" ),
                                                                  m_pSelectMusic.m_title + "\r\n" + midetorStringTable.I.GetText( "곡선택_곡구매팝업_내용1" ) + "99,999" + midetorStringTable.I.GetText( "곡선택_곡구매팝업_내용2" ),
                                                                  midetorStringTable.I.GetText( "곡선택_곡구매팝업_무료" ),
                                                                  midetorStringTable.I.GetText( "공통_취소" ) );
                    }
                    break;
                case SELECT_MUSIC_ACTION.DIRECT_IAP:
                    // The message is built from POINT_VALUE__ITEM_0 and POINT_PRICE__ITEM_0, the
                    // same constants that st_p_direct_IAP passes to IAP_Purchase_Point.
                    midetorApplication.I.NATIVE.Create_Popup_Yes_No( midetorStringTable.I.GetText( "곡선택_음표부족팝업_제목" ),
                                                               midetorStringTable.I.GetText( "곡선택_음표부족팝업_내용1" ) + "\r\n" +
                                                               midetorStringTable.I.GetText( "곡선택_음표부족팝업_내용2" ) +
                                                               midetorDefine.POINT_VALUE__ITEM_0 +
                                                               midetorStringTable.I.GetText( "곡선택_음표부족팝업_내용3" ) +
                                                               midetorDefine.POINT_PRICE__ITEM_0 +
                                                               midetorStringTable.I.GetText( "곡선택_음표부족팝업_내용4" ),
                                                                midetorStringTable.I.GetText( "공통_구입" ),
                                                               midetorStringTable.I.GetText( "공통_취소" ) );
                    break;
            }

        } else {

            // Later frames do nothing until the popup answer is no longer PROCESSING, then branch
            // on the action that chose the popup.
            if ( midetorApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING ) {
                switch ( m_selectMusicAction ) {
                    case SELECT_MUSIC_ACTION.NO_NETWORK:
                        ChangeObjState( (int)STATE.ST_LIVE );
                        break;
                    case SELECT_MUSIC_ACTION.LOGIN:
                        // Button 1 either tries auto-login or opens the login page. Button 2
                        // either logs out (clears the login data, marks the user unauthenticated,
                        // redraws the balance and returns to ST_LIVE) or opens the join page. Any
                        // other answer returns to ST_LIVE.
                        if ( midetorApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN1 ) {
                            if ( midetorFileSaveData.I.IS_AUTH_USER == true ) {
                                ChangeObjState( (int)STATE.ST_P_TRY_AUTO_LOGIN );
                            } else {
                                m_bJoin = false;
                                ChangeObjState( (int)STATE.ST_P_USER_WEB_PAGE );
                            }
                        } else if ( midetorApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN2 ) {
                            if ( midetorFileSaveData.I.IS_AUTH_USER == true ) {
                                midetorFileSaveData.I.SetClearLoginData();
                                midetorFileSaveData.I.SetUnauthenticatedUser();
                                myPoint.SetText( string.Empty + midetorFileSaveData.I.USER_NOTE );
                                ChangeObjState( (int)STATE.ST_LIVE );
                            } else {
                                m_bJoin = true;
                                ChangeObjState( (int)STATE.ST_P_USER_WEB_PAGE );
                            }
                        } else {
                            ChangeObjState( (int)STATE.ST_LIVE );
                        }
                        break;
                    case SELECT_MUSIC_ACTION.PURCHASE:
                        switch ( midetorApplication.I.NATIVE.GetReturnType() ) {
                            // Yes and button 1 share this branch because both stand for the first
                            // offer, which is held in Select1.
                            case NATIVE_RETURN_TYPE.POPUP_YES:
                            case NATIVE_RETURN_TYPE.POPUP_BTN1:
                                int iPurchasePoint_1 = 0;
                                // An index of 3 or -1 prices the pack, anything else the
                                // per-difficulty price. The balance is checked again here: if it
                                // is short, the action becomes DIRECT_IAP and this state is
                                // entered again, so its first frame shows the point-shortage
                                // popup. For example, a pack price of 900 with a balance of 500
                                // leads to DIRECT_IAP.
                                if ( ( m_iPurchaseDiff_Select1 == 3 ) || ( m_iPurchaseDiff_Select1 == -1 ) ) {
                                    iPurchasePoint_1 = m_pSelectMusic.m_pricePoint_Pack;
                                } else {
                                    iPurchasePoint_1 = m_pSelectMusic.m_pricePoint_PerDiff[m_iPurchaseDiff_Select1];
                                }

                                if ( iPurchasePoint_1 > midetorFileSaveData.I.USER_NOTE ) {
                                    m_selectMusicAction = SELECT_MUSIC_ACTION.DIRECT_IAP;
                                    ChangeObjState( (int)STATE.ST_P_PURCHASE_INFO );
                                } else {
                                    // Turns the chosen index into m_iPurchaseDiff and a purchase
                                    // action: 3 or -1 becomes 3 with ALL_LEVEL, and 0 to 2 stays
                                    // as it is with ONLY_ONE_LEVEL.
                                    if ( ( m_iPurchaseDiff_Select1 == 3 ) || ( m_iPurchaseDiff_Select1 == -1 ) ) {
                                        m_iPurchaseDiff = 3;
                                        m_musicPurchaseAction = MUSIC_PURCHASE_ACTION.ALL_LEVEL;
                                    } else {
                                        m_iPurchaseDiff = m_iPurchaseDiff_Select1;
                                        m_musicPurchaseAction = MUSIC_PURCHASE_ACTION.ONLY_ONE_LEVEL;
                                    }
                                    ChangeObjState( (int)STATE.ST_P_PURCHASE );
                                }
                                break;
                            case NATIVE_RETURN_TYPE.POPUP_BTN2:
                                // Mirrors the button 1 branch, using Select2.
                                int iPurchasePoint_2 = 0;
                                if ( ( m_iPurchaseDiff_Select2 == 3 ) || ( m_iPurchaseDiff_Select2 == -1 ) ) {
                                    iPurchasePoint_2 = m_pSelectMusic.m_pricePoint_Pack;
                                } else {
                                    iPurchasePoint_2 = m_pSelectMusic.m_pricePoint_PerDiff[m_iPurchaseDiff_Select2];
                                }

                                if ( iPurchasePoint_2 > midetorFileSaveData.I.USER_NOTE ) {
                                    m_selectMusicAction = SELECT_MUSIC_ACTION.DIRECT_IAP;
                                    ChangeObjState( (int)STATE.ST_P_PURCHASE_INFO );
                                } else {
                                    if ( ( m_iPurchaseDiff_Select2 == 3 ) || ( m_iPurchaseDiff_Select2 == -1 ) ) {
                                        m_iPurchaseDiff = 3;
                                        m_musicPurchaseAction = MUSIC_PURCHASE_ACTION.ALL_LEVEL;
                                    } else {
                                        m_iPurchaseDiff = m_iPurchaseDiff_Select2;
                                        m_musicPurchaseAction = MUSIC_PURCHASE_ACTION.ONLY_ONE_LEVEL;
                                    }
                                    ChangeObjState( (int)STATE.ST_P_PURCHASE );
                                }
                                break;
                            default:
                                ChangeObjState( (int)STATE.ST_LIVE );
                                break;
                        }
                        break;
                    case SELECT_MUSIC_ACTION.DIRECT_IAP:
                        // Yes starts the point purchase and No returns to ST_LIVE. There is no
                        // default case, so any other answer leaves the state unchanged.
                        switch ( midetorApplication.I.NATIVE.GetReturnType() ) {
                            case NATIVE_RETURN_TYPE.POPUP_YES:
                                ChangeObjState( (int)STATE.ST_P_DIRECT_IAP );
                                break;
                            case NATIVE_RETURN_TYPE.POPUP_NO:
                                ChangeObjState( (int)STATE.ST_LIVE );
                                break;
                        }
                        break;
                }
            }
        }
    }
    //------------------------------------------------ ST_P_PURCHASE
    void st_p_purchase () {
        // The first frame sends the request. ALL_LEVEL, or an index of 3 or -1, sends the
        // song-wide m_MID, and a single difficulty sends m_MID_PerDiff at that index. The second
        // argument is always 0. Later frames wait for COMPLETE or FAIL.
        if ( m_bFirstFrame ) {
            midetorApplication.I.NATIVE.ShowLoadingIndicator();
            if ( m_musicPurchaseAction == MUSIC_PURCHASE_ACTION.ALL_LEVEL ) {
                midetorApplication.I.NATIVE.RequestBuyMusic( m_pSelectMusic.m_MID, 0 );
            } else {
                if ( ( m_iPurchaseDiff == 3 ) || ( m_iPurchaseDiff == -1 ) ) {
                    midetorApplication.I.NATIVE.RequestBuyMusic( m_pSelectMusic.m_MID, 0 );
                } else {
                    midetorApplication.I.NATIVE.RequestBuyMusic( m_pSelectMusic.m_MID_PerDiff[m_iPurchaseDiff], 0 );
                }
            }
        } else {
            if ( midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE ) {
                m_purchaseResult = PURCHASE_RESULT.BUY_MUSIC__COMPLETE;
                ChangeObjState( (int)STATE.ST_P_RESULT );
            } else if ( midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL ) {
                m_purchaseResult = PURCHASE_RESULT.BUY_MUSIC__FAIL;
                ChangeObjState( (int)STATE.ST_P_RESULT );
            }
        }
    }
    //------------------------------------------------ ST_P_DIRECT_IAP
    void st_p_direct_IAP () {
        if ( m_bFirstFrame ) {
            // Buys the item-0 point package. On success it calls SetServerNote with USER_NOTE and
            // goes back to ST_P_PURCHASE_INFO with PURCHASE, which shows the song offer again
            // against the new balance.
            midetorApplication.I.NATIVE.ShowLoadingIndicator();
            midetorApplication.I.NATIVE.IAP_Purchase_Point( midetorDefine.POINT_PID_APP_STORE__ITEM_0, midetorDefine.POINT_PRICE__ITEM_0, midetorDefine.POINT_VALUE__ITEM_0 );


        } else {
            if ( midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE ) {


                midetorApplication.I.NATIVE.HideAllView();
                midetorFileSaveData.I.SetServerNote( midetorFileSaveData.I.USER_NOTE );
                m_selectMusicAction = SELECT_MUSIC_ACTION.PURCHASE;
                ChangeObjState( (int)STATE.ST_P_PURCHASE_INFO );
            } else if ( midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL ) {
                // A failure is split by IsPurchaseCompleteInAppStore, so ST_P_RESULT can show a
                // different message when the store reports the payment as complete.
                if ( midetorApplication.I.NATIVE.IsPurchaseCompleteInAppStore() ) {
                    m_purchaseResult = PURCHASE_RESULT.IAP__FAIL_BUT_COMPLETE_IN_APPSTORE;
                } else {
                    m_purchaseResult = PURCHASE_RESULT.IAP__FAIL;
                }


                midetorApplication.I.NATIVE.HideAllView();
                ChangeObjState( (int)STATE.ST_P_RESULT );
            }
        }
    }
    //------------------------------------------------ ST_P_TRY_AUTO_LOGIN
    void st_p_try_auto_login () {
        if ( m_bFirstFrame ) {
            // The status check also runs on the request frame. COMPLETE refreshes points, and FAIL
            // shows the LOGIN popup again through ST_P_PURCHASE_INFO.
            midetorApplication.I.NATIVE.RequestAutoLogin();
        }
        if ( midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE ) {
            ChangeObjState( (int)STATE.ST_P_GET_USER_POINT_AFTER_AUTO_LOGIN );
        } else if ( midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL ) {
            m_selectMusicAction = SELECT_MUSIC_ACTION.LOGIN;
            ChangeObjState( (int)STATE.ST_P_PURCHASE_INFO );
        }
    }
    //------------------------------------------------ ST_P_GET_USER_POINT_AFTER_AUTO_LOGIN
    void st_p_get_user_point_after_auto_login () {
        if ( m_bFirstFrame ) {
            midetorApplication.I.NATIVE.ShowLoadingIndicator();
            midetorApplication.I.NATIVE.UpdateUserPoint();
        } else {
            if ( midetorApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING ) {
                // After the refresh, the balance is compared with the current difficulty's
                // per-difficulty price to choose between the purchase popup and the point-shortage
                // popup. This check ignores the pack price.
                if ( midetorFileSaveData.I.USER_NOTE >= m_pSelectMusic.m_pricePoint_PerDiff[(int)midetorGameData.I.GetCurrentBMSDifficulty()] ) {
                    m_selectMusicAction = SELECT_MUSIC_ACTION.PURCHASE;
                } else {
                    m_selectMusicAction = SELECT_MUSIC_ACTION.DIRECT_IAP;
                }
                ChangeObjState( (int)STATE.ST_P_PURCHASE_INFO );
            }
        }
    }
    //------------------------------------------------ ST_P_USER_WEB_PAGE
    void st_p_user_web_page () {
        if ( m_bFirstFrame ) {
            // Opens the web-view login or join page. When its status leaves LOADING, the native
            // views are closed and the network is checked again before routing back through a
            // refresh or to ST_LIVE.
            midetorApplication.I.NATIVE.CreateLoginPage_WithWebView( m_bJoin );
        } else {
            if ( midetorApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING ) {
                midetorApplication.I.NATIVE.HideAllView();

                midetorApplication.I.NATIVE.ConnectNetwork();
                if ( midetorApplication.I.NATIVE.IsNetworkConnected() ) {
                    if ( midetorFileSaveData.I.IsAuthenticatedUser() == true ) {
                        ChangeObjState( (int)STATE.ST_P_GET_USER_POINT );
                    } else {
                        ChangeObjState( (int)STATE.ST_LIST_UPDATE );
                    }
                } else {
                    ChangeObjState( (int)STATE.ST_LIVE );
                }

            }
        }
    }
    //------------------------------------------------ ST_P_RESULT
    void st_p_result () {
        if ( m_bFirstFrame ) {
            switch ( m_purchaseResult ) {
                case PURCHASE_RESULT.BUY_MUSIC__COMPLETE:
                    // After a successful buy, ONLY_ONE_LEVEL with an index from 0 to 2 marks that
                    // one difficulty purchased, and an index outside that range marks all three.
                    // The ALL_LEVEL path marks all three and calls midetorFileMusicPack.I.Save().
                    if ( m_musicPurchaseAction == MUSIC_PURCHASE_ACTION.ONLY_ONE_LEVEL ) {

                        if ( ( m_iPurchaseDiff >= 0 ) && ( m_iPurchaseDiff <= 2 ) ) {
                            m_pSelectMusic.m_purchaseWay[m_iPurchaseDiff] = SONG_PURCHASE_WAY.PURCHASED;
                        } else {
                            m_pSelectMusic.m_purchaseWay[0] = SONG_PURCHASE_WAY.PURCHASED;
                            m_pSelectMusic.m_purchaseWay[1] = SONG_PURCHASE_WAY.PURCHASED;
                            m_pSelectMusic.m_purchaseWay[2] = SONG_PURCHASE_WAY.PURCHASED;
                        }
                    } else {

                        m_pSelectMusic.m_purchaseWay[0] = SONG_PURCHASE_WAY.PURCHASED;
                        m_pSelectMusic.m_purchaseWay[1] = SONG_PURCHASE_WAY.PURCHASED;
                        m_pSelectMusic.m_purchaseWay[2] = SONG_PURCHASE_WAY.PURCHASED;

                        midetorFileMusicPack.I.Save();
                    }
                    midetorApplication.I.NATIVE.Create_Popup_Info( midetorStringTable.I.GetText( "곡선택_구입결과_구입완료_제목" ),
                                                       m_pSelectMusic.m_title + "\r\n" + midetorStringTable.I.GetText( "곡선택_구입결과_구입완료_내용" ),
                                                       midetorStringTable.I.GetText( "공통_확인" ) );

                    break;
                case PURCHASE_RESULT.BUY_MUSIC__FAIL:
                    // The three failure results only show a popup. After it is dismissed they all
                    // return to ST_LIVE with the list unchanged.
                    midetorApplication.I.NATIVE.Create_Popup_Info( midetorStringTable.I.GetText( "곡선택_구입결과_구입실패_제목" ),
                                                         midetorStringTable.I.GetText( "곡선택_구입결과_구입실패_내용" ),
                                                         midetorStringTable.I.GetText( "공통_확인" ) );
                    break;

                case PURCHASE_RESULT.IAP__FAIL:
                    midetorApplication.I.NATIVE.Create_Popup_Info( midetorStringTable.I.GetText( "곡선택_구입결과_음표구매취소_제목" ),
                                                         midetorStringTable.I.GetText( "곡선택_구입결과_음표구매취소_내용" ),
                                                        midetorStringTable.I.GetText( "공통_확인" ) );
                    break;
                case PURCHASE_RESULT.IAP__FAIL_BUT_COMPLETE_IN_APPSTORE:
                    midetorApplication.I.NATIVE.Create_Popup_Info( midetorStringTable.I.GetText( "곡선택_구입결과_음표구매취소_제목" ),
                                                         midetorStringTable.I.GetText( "곡선택_구입결과_음표구매에러_내용" ),
                                                         midetorStringTable.I.GetText( "공통_확인" ) );
                    break;
            }
        } else {
            if ( midetorApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING ) {
                // After the success popup, an online session runs the point and/or list refresh
                // chain, while offline only reloads the list. Both paths end in ST_LIVE.
                if ( m_purchaseResult == PURCHASE_RESULT.BUY_MUSIC__COMPLETE ) {


                    midetorApplication.I.NATIVE.ConnectNetwork();
                    if ( midetorApplication.I.NATIVE.IsNetworkConnected() ) {
                        if ( midetorFileSaveData.I.IsAuthenticatedUser() == true ) {
                            ChangeObjState( (int)STATE.ST_P_GET_USER_POINT );
                        } else {
                            ChangeObjState( (int)STATE.ST_LIST_UPDATE );
                        }
                    } else {
                        ChangeObjState( (int)STATE.ST_LIST_RELOAD );
                    }
                } else {
                    ChangeObjState( (int)STATE.ST_LIVE );
                }
            }
        }
    }
    //------------------------------------------------ ST_LOAD_MUSIC
    void st_load_music () {
        // The embed flag is passed to SetGameMusicData as 1 or 0. The score, combo and difficulty
        // values are taken from the per-difficulty arrays at the current difficulty index.
        int IsEmbed = 0;
        if ( m_pSelectMusic.m_bEmbed ) {
            IsEmbed = 1;
        }

        int categoryForServerLog = 0;

        midetorGameData.I.SetGameMusicData( m_pSelectMusic.GetPackName(),
                                       m_pSelectMusic.GetMP3FileName(),
                                       m_pSelectMusic.GetBMSFileName( midetorGameData.I.GetCurrentBMSDifficulty() ),
                                       m_pSelectMusic.GetMID(),
                                       IsEmbed,
                                       1,
                                       m_pSelectMusic.m_maxScore[(int)midetorGameData.I.GetCurrentBMSDifficulty()],
                                       m_pSelectMusic.m_maxCombo[(int)midetorGameData.I.GetCurrentBMSDifficulty()],
                                       m_pSelectMusic.m_difficulty[(int)midetorGameData.I.GetCurrentBMSDifficulty()],
                                       m_pSelectMusic.m_title,
                                       m_pSelectMusic.m_singer,
                                       m_pSelectMusic.m_appVer,
                                       m_pSelectMusic.m_category,
                                       categoryForServerLog,
                                       m_pSelectMusic.IsNeedToDownload() );

        // Marks that a song is being started and sets GAME_LOADING as the target for ST_LIVE_OUT,
        // all within a single frame.
        m_bSelectMusic = true;
        musicListManager.LockSlide();

        m_nextScene = NEXT_SCENE.GAME_LOADING;
        ChangeObjState( (int)STATE.ST_LIVE_OUT );
    }
    //------------------------------------------------ ST_DELETE_MUSIC
    void st_delete_music () {
        if ( m_bFirstFrame ) {
            // The first frame checks for the pack file in the documents folder: if it exists, a
            // confirm popup is shown, otherwise an info popup says there is no saved file.
            if ( midetorResource.I.IsFileExistInDocumentsFolder( m_pSelectMusic.GetPackName() ) ) {
                midetorApplication.I.NATIVE.Create_Popup_Yes_No( "파일 삭제",
                                                            m_pSelectMusic.m_title + " 파일을 삭제합니다.",
                                                            midetorStringTable.I.GetText( "공통_확인" ),
                                                            midetorStringTable.I.GetText( "공통_취소" ) );
            } else {
                midetorApplication.I.NATIVE.Create_Popup_Info( "파일 삭제",
                                                           "[" + m_pSelectMusic.m_title + "]\n저장된 파일이 없습니다.",
                                                           midetorStringTable.I.GetText( "공통_확인" ) );

            }
        } else {
            if ( midetorApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING ) {
                // The existence check is repeated and the file is deleted only on Yes. On the
                // info-popup path no file exists, so nothing is deleted. Every answer returns to
                // ST_LIVE.
                if ( midetorResource.I.IsFileExistInDocumentsFolder( m_pSelectMusic.GetPackName() ) ) {
                    if ( midetorApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_YES ) {
                        midetorResource.I.DeleteExistFileInDocumentsFolder( m_pSelectMusic.GetPackName() );
                    }
                }
                ChangeObjState( (int)STATE.ST_LIVE );
            }
        }
    }

    //------------------------------------------------ ST_LIVE_OUT
    void st_live_out () {
        if ( m_bFirstFrame ) {
            // Saves and locks sliding on the first frame only. Then m_nextScene chooses the
            // target: SELECT_DIFFICULTY keeps the menu BGM, the shop and user-data targets stop
            // it, and GAME_LOADING also plays soundIntoMenu and sets a 1.7 second fade.
            midetorFileSystem.I.Save();
            musicListManager.LockSlide();
            switch ( m_nextScene ) {
                case NEXT_SCENE.GAME_LOADING:
                    midetorApplication.I.ChangeAppState( this, midetorDefine.LEVEL__GAME_LOADING );
                    midetorSoundManager.I.SetMenuBgmStop();
                    soundIntoMenu.Play();
                    sceneSystem.SetFadeOutTime( 1.7f );
                    break;
                case NEXT_SCENE.LIVE:
                    // LIVE does not leave the scene; it returns to ST_LIVE.
                    ChangeObjState( (int)STATE.ST_LIVE );
                    break;
                case NEXT_SCENE.SELECT_DIFFICULTY:
                    midetorApplication.I.ChangeAppState( this, midetorDefine.LEVEL__SELECT_DIFFICULTY );
                    break;
                case NEXT_SCENE.MUSIC_SHOP:
                    midetorSoundManager.I.SetMenuBgmStop();

                    midetorApplication.I.ChangeAppState( this, midetorDefine.LEVEL__SHOP__POINT );
                    break;
                case NEXT_SCENE.USER_DATA:
                    midetorSoundManager.I.SetMenuBgmStop();
                    midetorApplication.I.ChangeAppState( this, midetorDefine.LEVEL__USER_DATA );
                    break;
            }
        }
    }
    //------------------------------------------------


    void SetGameOptButton () {
    }
    /// <summary>
    /// Called only from ST_LIVE when no other input fired. A release of either button clears both
    /// touch states, resets the timer to 0 and shows the label in the transparent Hide colour, so
    /// the animation fades it in from zero alpha.
    /// </summary>
    void CheckGameOptButton () {

        if ( buttonOpt_On.IsButtonStatusUp() || buttonOpt_Off.IsButtonStatusUp() ) {
            buttonOpt_On.InitButtonTouchStatus();
            buttonOpt_Off.InitButtonTouchStatus();

            m_tAniGameOpt = 0.0f;
            m_bAniGameOptInfo = true;
            textOptInfo.Show();
            soundChangeGameOpt.Play();
            textOptInfo.SetTextColor( colorTextOptInfo_Hide );
            SetGameOptButton();
        }
    }

    /// <summary>
    /// With a 5 second length the phases are: fade in over 0 to 1.5 s, fully shown from 1.5 to 3.5
    /// s, fade out from 3.5 to 5 s, then hide and stop. For example, at 4.0 s the fade-out is 0.5
    /// of 1.5 s through.
    /// </summary>
    void SetGameOptInfoAnimation () {
        if ( m_bAniGameOptInfo ) {
            m_tAniGameOpt += Time.deltaTime;

            if ( m_tAniGameOpt < m_tAnoGameOpt_Length * 0.3f ) {
                float tTime = m_tAniGameOpt;
                float tTimeMax = m_tAnoGameOpt_Length * 0.3f;
                textOptInfo.SetTextColor( midetorFunc.Interpolation_Acc( colorTextOptInfo_Hide, colorTextOptInfo_Show, tTime, tTimeMax, -1.0f ) );
            } else if ( m_tAniGameOpt < m_tAnoGameOpt_Length * 0.7f ) {
                textOptInfo.SetTextColor( colorTextOptInfo_Show );
            } else if ( m_tAniGameOpt < m_tAnoGameOpt_Length ) {
                // Measures time from the start of the fade-out so that Interpolation_Acc gets 0 to
                // tTimeMax, the same range as the fade-in.
                float tTime = m_tAniGameOpt - m_tAnoGameOpt_Length * 0.7f;
                float tTimeMax = m_tAnoGameOpt_Length * 0.3f;
                textOptInfo.SetTextColor( midetorFunc.Interpolation_Acc( colorTextOptInfo_Show, colorTextOptInfo_Hide, tTime, tTimeMax, 1.0f ) );
            } else {
                m_bAniGameOptInfo = false;
                textOptInfo.Hide();
            }
        }
    }


    //------------------------------------------------
    protected override void UpdateBeyondState () {
        // The base update runs first, then the fade. Because the fade is driven here and not from
        // a state handler, it keeps running after the scene leaves ST_LIVE.
        base.UpdateBeyondState();


        SetGameOptInfoAnimation();
    }

}
