/*
 * Runs the main menu as a state machine. Initialize registers a handler for each STATE value,
 * picks the Korean or English login/logout widgets and starts in ST_LIVE_IN, which starts the
 * network and game center connection and then passes to ST_LIVE. ST_LIVE polls the menu buttons
 * and the Escape key and moves into a popup, web-view or data-refresh state. Each of those opens
 * its native UI on its first frame, then polls the native layer's return type, loading status or
 * an event until it can go back to ST_LIVE. After SetLock, ST_LIVE ignores input and most other
 * states return to ST_LIVE without opening anything, while UpdateBeyondState fades the login
 * message and looks for new achievements every two seconds.
 */
using UnityEngine;

using LitJson;

public class scnMainMenu_Master : midetorUnity
{
    /// <summary>
    /// State ids are passed as ints to AddState and ChangeObjState. Initialize registers a handler
    /// for each value from ST_LIVE_IN through ST_LIVE_OUT.
    /// </summary>
    public enum STATE
    {
        ST_LIVE_IN,
        ST_LIVE,
        ST_NETWORK_POPUP,        
        ST_LOGIN_POPUP,
        ST_LOGOUT_POPUP,
        ST_SEMI_LOGIN_POPUP,
        ST_AUTO_LOGIN,
        ST_LOGIN_VIEW_INTERSECTION,
        ST_LOGIN_VIEW,        
        ST_DATA_RENEW__UPDATE_MUSIC_LIST,
        ST_DATA_RENEW__UPDATE_USER_POINT,
        ST_GAMECENTER_BOARD,
        ST_SOCIAL,
        ST_LAUNCHER,
        ST_INFO_GAME_QUIT,        
        ST_MULTI__INFO_HOST_OR_GUEST,
        ST_LIVE_OUT,        

        /// <summary>
        /// This is an alias with the same integer as ST_LIVE, not a separate state, so no handler
        /// is registered for it and switching to it runs st_live.
        /// </summary>
        ST_GAME_START = ST_LIVE,   // scnMainMenu_List: the menu takes touches
    }

    public midetorSceneSystem sceneSystem;
    /// <summary>
    /// The menu's slide is locked while popups, views and data refreshes run, and unlocked again in
    /// ST_LIVE's first frame or when the game center board closes.
    /// </summary>
    public scnMainMenu_List menuList;

    /// <summary>
    /// These are the Korean-language widgets. Initialize hides both language sets and copies one
    /// set into the m_ fields, and only those copies are shown, hidden or polled afterwards.
    /// </summary>
    public midetorGUIBaseController lowerBG_Login;
    public midetorGUIBaseController lowerBG_Logout;

    public midetorGUI_Button buttonLogin;
    public midetorGUI_Button buttonLogout;


    /// <summary>
    /// These English-language widgets are used for every localization other than Korean.
    /// </summary>
    public midetorGUIBaseController lowerBG_Login_Eng;
    public midetorGUIBaseController lowerBG_Logout_Eng;

    public midetorGUI_Button buttonLogin_Eng;
    public midetorGUI_Button buttonLogout_Eng;
    
    public midetorGUI_Button gameCenter_Achievement;
    public midetorGUI_Button gameCenter_Leaderboard;    
    public midetorGUIBaseController gameCenter_newAchievement;

    public midetorGUI_Button buttonSocial;


    public midetorGUI_Button buttonLauncher;
        
    /// <summary>
    /// This label shows the login-status message, and UpdateBeyondState animates its text colour
    /// after ST_LIVE sets the text.
    /// </summary>
    public midetorGUIBaseController loginData;
    /// <summary>
    /// The target colour when IsAuthenticatedUser() is true.
    /// </summary>
    public Color colorLoginDataExist = Color.white;
    /// <summary>
    /// The target colour when IsAuthenticatedUser() is false but IS_AUTH_USER is set.
    /// </summary>
    public Color colorLoginDataExistNoNetwork = Color.white;
    /// <summary>
    /// The target colour when the user is neither authenticated nor flagged IS_AUTH_USER.
    /// </summary>
    public Color colorLoginDataNotExist = Color.gray;
    /// <summary>
    /// The total length in seconds of the message animation: the first 20% fades in, the middle 60%
    /// holds and the last 20% fades out.
    /// </summary>
    float m_tLoginAniLength = 4.0f;    
    /// <summary>
    /// The login popup's buttons set this, and ST_LOGIN_VIEW's first frame passes it to
    /// CreateLoginPage_WithWebView. The logout and semi-login popups reset it to false.
    /// </summary>
    bool m_bShowJoinView = false;
    /// <summary>
    /// ST_LIVE_IN takes a snapshot of USER_ID here. When ST_LIVE finds the current id different, it
    /// refreshes data instead of showing the login message.
    /// </summary>
    string m_prevUserID = null;

    /// <summary>
    /// While this is true, UpdateBeyondState advances m_tLoginAni and colours the label between
    /// m_colorPrevAni and m_colorNextAni.
    /// </summary>
    bool m_bShowLoginText = false;
    float m_tLoginAni = 0.0f;
    Color m_colorPrevAni;
    Color m_colorNextAni;

    /// <summary>
    /// Once a new achievement has been found, this stops the periodic check so the indicator is
    /// shown only once.
    /// </summary>
    bool m_bAlreadyCheckNewAchievement = false;
    /// <summary>
    /// Seconds gathered since the last achievement check. It resets to 0 at each check, so checks
    /// run about every m_tCheckAchievementLength seconds.
    /// </summary>
    float m_tCheckAchievement = 0.0f;
    float m_tCheckAchievementLength = 2.0f;

    /// <summary>
    /// These are the language-selected copies of the Korean or English widgets, set once in
    /// Initialize.
    /// </summary>
    midetorGUIBaseController m_lowerBG_Login;
    midetorGUIBaseController m_lowerBG_Logout;

    midetorGUI_Button m_btnLogin;
    midetorGUI_Button m_btnLogout;

    /// <summary>
    /// Set only by SetLock, and no member of this class clears it again.
    /// </summary>
    bool m_bLock = false;

    protected override void Initialize()
    {   
        // Every state that ChangeObjState targets in this class must be registered here under its
        // integer value.
        AddState((int)STATE.ST_LIVE_IN, st_live_in);
        AddState((int)STATE.ST_LIVE, st_live);
        AddState((int)STATE.ST_NETWORK_POPUP, st_network_popup);
        AddState((int)STATE.ST_LOGIN_POPUP, st_login_popup);
        AddState((int)STATE.ST_LOGOUT_POPUP, st_logout_popup);
        AddState((int)STATE.ST_SEMI_LOGIN_POPUP, st_semi_login_popup);
        AddState((int)STATE.ST_AUTO_LOGIN, st_auto_login);
        AddState((int)STATE.ST_LOGIN_VIEW_INTERSECTION, st_login_view_intersection);
        AddState((int)STATE.ST_LOGIN_VIEW, st_login_view);        
        AddState((int)STATE.ST_DATA_RENEW__UPDATE_MUSIC_LIST, st_data_renew__update_music_list);
        AddState((int)STATE.ST_DATA_RENEW__UPDATE_USER_POINT, st_data_renew__update_user_point);
        AddState((int)STATE.ST_GAMECENTER_BOARD, st_gamecenter_board);
        AddState((int)STATE.ST_SOCIAL, st_social);
        AddState((int)STATE.ST_LAUNCHER, st_launcher);
        AddState((int)STATE.ST_INFO_GAME_QUIT, st_info_game_quit);
        AddState((int)STATE.ST_MULTI__INFO_HOST_OR_GUEST, st_multi__info_host_or_guest);
        AddState((int)STATE.ST_LIVE_OUT, st_live_out);                

        // The label starts empty and fully transparent (alpha 0), so nothing shows until ST_LIVE
        // sets the text and the fade starts.
        loginData.SetText(string.Empty);
        loginData.SetTextColor(new Color(0, 0, 0, 0));

        SetModalOption(true);

        // Both language sets are hidden first, so that only the chosen set is made visible below.
        lowerBG_Login.Hide();
        lowerBG_Logout.Hide();
        buttonLogin.Hide(true);
        buttonLogout.Hide(true);

        lowerBG_Login_Eng.Hide();
        lowerBG_Logout_Eng.Hide();
        buttonLogin_Eng.Hide(true);
        buttonLogout_Eng.Hide(true);

        // Any localization other than KOREAN falls back to the _Eng widgets.
        if (midetorFileSystem.I.GetLocalization() == LANGUAGE.KOREAN)
        {
            m_lowerBG_Login = lowerBG_Login;
            m_lowerBG_Logout = lowerBG_Logout;
            m_btnLogin = buttonLogin;
            m_btnLogout = buttonLogout;
        }
        else
        {
            m_lowerBG_Login = lowerBG_Login_Eng;
            m_lowerBG_Logout = lowerBG_Logout_Eng;
            m_btnLogin = buttonLogin_Eng;
            m_btnLogout = buttonLogout_Eng;
        }

        // Authenticated users see the logout background and button, and everyone else sees the
        // login pair. ST_LIVE's first frame repeats this layout so it follows any login change
        // made in a popup or web view.
        if (midetorFileSaveData.I.IsAuthenticatedUser())
        {
            m_lowerBG_Login.Hide();
            m_lowerBG_Logout.Show();
            m_btnLogin.Off(true);
            m_btnLogin.Hide(true);

            m_btnLogout.Show();
            m_btnLogout.Off(true);
        }
        else
        {
            m_lowerBG_Login.Show();
            m_lowerBG_Logout.Hide();
            m_btnLogout.Off(true);
            m_btnLogout.Hide(true);
                        
            m_btnLogin.Show();
            m_btnLogin.Off(true);
        }
        SetStartState((int)STATE.ST_LIVE_IN);
    }

    // ST_LIVE_IN
    void st_live_in()
    {        
        // Social and launcher buttons are made visible here. The two game center buttons are
        // hidden, and the new-achievement marker is hidden until a check finds one.
        buttonSocial.Show();
        buttonSocial.Off(true);

        buttonLauncher.Show();
        buttonLauncher.Off(true);

        gameCenter_Achievement.Hide(true);
        gameCenter_Leaderboard.Hide(true);

        // The slide stays locked through this state, and ST_LIVE's first frame unlocks it.
        menuList.LockSlide();

        midetorApplication.I.NATIVE.ConnectNetwork();
        // This snapshot is what ST_LIVE compares USER_ID against to see whether a login, logout or
        // account switch changed the user.
        m_prevUserID = midetorFileSaveData.I.USER_ID;

        gameCenter_newAchievement.Hide();

        // The game center connection is tried only when native code is present and the network is
        // up. It proceeds if no forced connection was recorded before, or if game center is
        // already authenticated. For example, on a first launch the flag is unset, so it connects
        // and records the flag; on a later launch where authentication never succeeded, it skips.
        if (NativeToolkitBinding.IsNativeCodeAvailable() && midetorApplication.I.NATIVE.IsNetworkConnected())
        {
            if (!midetorFileSystem.I.IsGameCenterConnectedForcely() || midetorFileSystem.I.IsGameCenterAuthenticated())
            {
                midetorFileSystem.I.SetGameCenterConnectForcely();
                midetorApplication.I.NATIVE.GameCenterConnectAndUpload();
            }
        }        
        // The state switches at once, so ST_LIVE_IN lasts a single call.
        ChangeObjState((int)STATE.ST_LIVE);
    }

    
    // ST_LIVE
    void st_live()
    {                
        // 최초 1frame.
        if (m_bFirstFrame)
        {
            // A stale close-board event is cleared here so that a later ST_GAMECENTER_BOARD waits
            // for a fresh one.
            NativeEventData.I.ClearEvent("GameCenter_CloseBoard");
            menuList.UnlockSlide();
            // Native views left open by the state that returned here are dismissed.
            midetorApplication.I.NATIVE.HideAllView();
            
            if (midetorFileAchievement.I.IsNewAchievementExisted())
            {
                gameCenter_newAchievement.Show();              
            }
            
            bool bNewAccount = false;
            // A changed USER_ID means a login, logout or account switch happened. The music list
            // (and points, for authenticated users) is refreshed first, and the message appears
            // only when those states return to ST_LIVE and the ids match.
            if (m_prevUserID != midetorFileSaveData.I.USER_ID)
            {
                if (m_prevUserID == "none" || m_prevUserID.Length == 0)
                {
                    bNewAccount = true;
                }
                
                // The snapshot is updated before leaving, so the next entry into ST_LIVE takes the
                // message branch.
                m_prevUserID = midetorFileSaveData.I.USER_ID;   
                
                ChangeObjState((int)STATE.ST_DATA_RENEW__UPDATE_MUSIC_LIST);
            }
            else
            {                
                loginData.Show();
                // The message is chosen in three cases: IsAuthenticatedUser() shows the nickname
                // with the login text, IS_AUTH_USER alone shows the nickname inside the
                // local-login text, and otherwise the logged-out text is shown.
                if (midetorFileSaveData.I.IsAuthenticatedUser())
                {
                    if (bNewAccount)
                    {
                        loginData.SetText(midetorFileSaveData.I.USER_NICK + midetorStringTable.I.GetText("메인메뉴_메세지_새로운계정"));
                    }
                    else
                    {
                        loginData.SetText(midetorFileSaveData.I.USER_NICK + midetorStringTable.I.GetText("메인메뉴_메세지_로그인"));
                    }

                    m_colorNextAni = colorLoginDataExist;
                }
                else if (midetorFileSaveData.I.IS_AUTH_USER)
                {
                    loginData.SetText(midetorStringTable.I.GetText("메인메뉴_메세지_로컬로그인1") + midetorFileSaveData.I.USER_NICK + midetorStringTable.I.GetText("메인메뉴_메세지_로컬로그인2"));
                    m_colorNextAni = colorLoginDataExistNoNetwork;
                }
                else
                {
                    string ext = string.Empty;
                    // When the logout was caused by a device mismatch, the network error message
                    // is added on a new line.
                    if (midetorFileSaveData.I.IsLogoutByDeviceUnmatch())
                    {
                        ext = "\r\n" + midetorDefine.NET_ERROR_MSG__INVALID_DEVICE;
                    }
                    loginData.SetText(midetorStringTable.I.GetText("메인메뉴_메시지_로그아웃")+ext);
                    m_colorNextAni = colorLoginDataNotExist;
                }

                // The animation restarts from transparent black, and UpdateBeyondState fades from
                // m_colorPrevAni to the m_colorNextAni chosen above.
                m_bShowLoginText = true;
                m_tLoginAni = 0;
                m_colorPrevAni = new Color(0, 0, 0, 0);
              
                loginData.SetTextColor(m_colorPrevAni);
            }


            // The widgets are refreshed on each first frame, because the popup or web view just
            // closed may have changed the authentication state.
            if (midetorFileSaveData.I.IsAuthenticatedUser())
            {   
                m_lowerBG_Login.Hide();
                m_lowerBG_Logout.Show();
                m_btnLogin.Off(true);
                m_btnLogin.Hide(true);

                m_btnLogout.Show();
                m_btnLogout.Off(true);
            }
            else
            {
                m_lowerBG_Login.Show();
                m_lowerBG_Logout.Hide();
                m_btnLogout.Off(true);
                m_btnLogout.Hide(true);

                m_btnLogin.Show();
                m_btnLogin.Off(true);                
            }
        }
        // 입력처리
        else
        {
            // Buttons are tested in else-if order, so at most one button action runs per call,
            // with login/logout first.
            if (!m_bLock)
            {
                // Login and logout share one handler, and both buttons' touch status is reset so
                // the release is handled once. The network is reconnected before the check. Online
                // routing is: authenticated goes to the logout popup, IS_AUTH_USER alone goes to
                // the semi-login popup, and otherwise the login popup; offline goes to the network
                // popup.
                if (m_btnLogin.IsButtonStatusUp() || m_btnLogout.IsButtonStatusUp())
                {
                    m_btnLogin.InitButtonTouchStatus();
                    m_btnLogout.InitButtonTouchStatus();
                    midetorApplication.I.NATIVE.ConnectNetwork();

                    if (midetorApplication.I.NATIVE.IsNetworkConnected())
                    {
                        if (midetorFileSaveData.I.IsAuthenticatedUser())
                        {
                            ChangeObjState((int)STATE.ST_LOGOUT_POPUP);
                        }
                        else if (midetorFileSaveData.I.IS_AUTH_USER)
                        {
                            ChangeObjState((int)STATE.ST_SEMI_LOGIN_POPUP);
                        }
                        else
                        {
                            ChangeObjState((int)STATE.ST_LOGIN_POPUP);
                        }                        
                    }
                    else
                    {
                        ChangeObjState((int)STATE.ST_NETWORK_POPUP);
                    }
                }
                else if (gameCenter_Achievement.IsButtonStatusUp())
                {
                    // With or without game center authentication, it connects and uploads, then
                    // opens the board, and ST_GAMECENTER_BOARD waits for the close event.
                    gameCenter_Achievement.InitButtonTouchStatus();
                    if (midetorFileSystem.I.IsGameCenterAuthenticated())
                    {
                        midetorApplication.I.NATIVE.GameCenterConnectAndUpload();
                        NativeToolkitBinding.GameCenter_ShowAchievementBoard();
                    }
                    else
                    {
                        midetorApplication.I.NATIVE.GameCenterConnectAndUpload();
                        NativeToolkitBinding.GameCenter_ShowAchievementBoard();
                    }
                    ChangeObjState((int)STATE.ST_GAMECENTER_BOARD);
                }
                else if (gameCenter_Leaderboard.IsButtonStatusUp())
                {
                    // The leaderboard follows the same path as the achievement board, but opens
                    // the leaderboard instead.
                    gameCenter_Leaderboard.InitButtonTouchStatus();
                    if (midetorFileSystem.I.IsGameCenterAuthenticated())
                    {
                        midetorApplication.I.NATIVE.GameCenterConnectAndUpload();
                        NativeToolkitBinding.GameCenter_ShowLeaderboard();
                    }
                    else
                    {
                        midetorApplication.I.NATIVE.GameCenterConnectAndUpload();
                        NativeToolkitBinding.GameCenter_ShowLeaderboard();
                    }
                    ChangeObjState((int)STATE.ST_GAMECENTER_BOARD);
                }
                else if (buttonSocial.IsButtonStatusUp())
                {
                    buttonSocial.InitButtonTouchStatus();
                    ChangeObjState((int)STATE.ST_SOCIAL);
                }
                else if (buttonLauncher.IsButtonStatusUp())
                {
                    buttonLauncher.InitButtonTouchStatus();
                    ChangeObjState((int)STATE.ST_LAUNCHER);
                }
            }
        }

        // This check runs on every call, including the first frame. Unity reports the Android back
        // button as KeyCode.Escape, so either one opens the quit prompt.
        if (!m_bLock)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ChangeObjState((int)STATE.ST_INFO_GAME_QUIT);
            }
        }
    }

    // ST_NETWORK_POPUP
    void st_network_popup()
    {
        // 최초 1frame.
        if (m_bFirstFrame)
        {
            // Once locked, no popup opens and the state returns straight to ST_LIVE.
            if (!m_bLock)
            {
                menuList.LockSlide();
                midetorApplication.I.NATIVE.Create_Popup_Info(
                    midetorStringTable.I.GetText("메인메뉴_네트워크연결_제목"),
                    midetorStringTable.I.GetText("메인메뉴_네트워크연결_내용"),
                    midetorStringTable.I.GetText("공통_확인"));
            }
            else
            {
                ChangeObjState((int)STATE.ST_LIVE);
            }
            
        }
        // 입력처리
        else
        {
            // Any result other than PROCESSING, including the confirm button or a dismissal, ends
            // the popup.
            if (midetorApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING)
            {
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
    }

    // ST_LOGIN_POPUP
    void st_login_popup()
    {
        // 최초 1frame.
        if (m_bFirstFrame)
        {
            if (!m_bLock)
            {
                menuList.LockSlide();
                midetorApplication.I.NATIVE.Create_Popup_2Btn_No(
                    midetorStringTable.I.GetText("메인메뉴_로그인팝업_제목"),
                    midetorStringTable.I.GetText("메인메뉴_로그인팝업_내용"),
                    midetorStringTable.I.GetText("메인메뉴_로그인팝업_로그인버튼"),
                    midetorStringTable.I.GetText("메인메뉴_로그인팝업_가입버튼"),
                    midetorStringTable.I.GetText("공통_취소"));
            }
            else
            {
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
        // 입력처리
        else
        {
            if (midetorApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING)
            {
                // Button 1 opens the login page and button 2 opens the join page, both through the
                // intersection state. Any other result, such as cancel, returns to the menu.
                if (midetorApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN1)
                {
                    m_bShowJoinView = false;
                    ChangeObjState((int)STATE.ST_LOGIN_VIEW_INTERSECTION);
                }
                else if (midetorApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN2)
                {
                    m_bShowJoinView = true;
                    ChangeObjState((int)STATE.ST_LOGIN_VIEW_INTERSECTION);
                }
                else
                {
                    ChangeObjState((int)STATE.ST_LIVE);
                }
            }
        }
    }

    // ST_LOGOUT_POPUP
    void st_logout_popup()
    {
        // 최초 1frame.
        if (m_bFirstFrame)
        {
            if (!m_bLock)
            {
                menuList.LockSlide();
                midetorApplication.I.NATIVE.Create_Popup_2Btn_No(
                    midetorStringTable.I.GetText("메인메뉴_로그아웃팝업_제목"),
                    midetorFileSaveData.I.USER_NICK + midetorStringTable.I.GetText("메인메뉴_로그아웃팝업_내용"),
                    midetorStringTable.I.GetText("메인메뉴_로그아웃팝업_로그아웃버튼"),
                    midetorStringTable.I.GetText("메인메뉴_로그아웃팝업_정보변경팝업"),
                    midetorStringTable.I.GetText("공통_닫기"));
            }
            else
            {
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
        // 입력처리
        else
        {
            if (midetorApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING)
            {
                // Button 1 logs out: it clears the login data, marks the user unauthenticated and
                // saves, then ST_LIVE's first frame redraws the widgets. Button 2 opens the login
                // web view without the join page.
                if (midetorApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN1)
                {
                    m_bShowJoinView = false;
                    midetorFileSaveData.I.SetClearLoginData();
                    midetorFileSaveData.I.SetUnauthenticatedUser();
                    midetorFileSaveData.I.Save();
                    ChangeObjState((int)STATE.ST_LIVE);
                }
                else if (midetorApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN2)
                {
                    m_bShowJoinView = false;
                    ChangeObjState((int)STATE.ST_LOGIN_VIEW_INTERSECTION);
                }
                else
                {
                    ChangeObjState((int)STATE.ST_LIVE);
                }
            }
        }
    }

    // ST_SEMI_LOGIN_POPUP
    void st_semi_login_popup()
    {
        // 최초 1frame.
        if (m_bFirstFrame)
        {
            if (!m_bLock)
            {
                menuList.LockSlide();
                midetorApplication.I.NATIVE.Create_Popup_2Btn_No(
                    midetorStringTable.I.GetText("메인메뉴_접속팝업_제목"),
                    midetorStringTable.I.GetText("메인메뉴_접속팝업_내용1") + midetorFileSaveData.I.USER_NICK + midetorStringTable.I.GetText("메인메뉴_접속팝업_내용2"),
                    midetorStringTable.I.GetText("메인메뉴_접속팝업_접속버튼"),
                    midetorStringTable.I.GetText("메인메뉴_접속팝업_로그아웃버튼"),
                    midetorStringTable.I.GetText("공통_닫기"));
            }
            else
            {
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
        // 입력처리
        else
        {
            if (midetorApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING)
            {
                // Button 1 attempts an automatic login with the stored account. Button 2 clears
                // the login data and marks the user unauthenticated before returning.
                if (midetorApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN1)
                {
                    ChangeObjState((int)STATE.ST_AUTO_LOGIN);
                }
                else if (midetorApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN2)
                {
                    m_bShowJoinView = false;

                    midetorFileSaveData.I.SetClearLoginData();                    
                    midetorFileSaveData.I.SetUnauthenticatedUser();
                    ChangeObjState((int)STATE.ST_LIVE);
                }
                else
                {
                    ChangeObjState((int)STATE.ST_LIVE);
                }
            }
        }
    }

    // ST_AUTO_LOGIN
    void st_auto_login()
    {
        // 최초 1Frame.
        if (m_bFirstFrame)
        {
            if (!m_bLock)
            {
                // The loading indicator stays up until the request reports COMPLETE or FAIL.
                midetorApplication.I.NATIVE.ShowLoadingIndicator();
                midetorApplication.I.NATIVE.RequestAutoLogin();
            }
            else
            {
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
        // 입력처리
        else
        {
            // COMPLETE and FAIL both hide the views and return, and ST_LIVE then decides from
            // USER_ID whether to refresh data. Any other status keeps waiting.
            if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE)
            {
                midetorApplication.I.NATIVE.HideAllView();
                ChangeObjState((int)STATE.ST_LIVE);
            }
            else if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL)
            {
                midetorApplication.I.NATIVE.HideAllView();
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
    }

    // ST_LOGIN_VIEW_INTERSECTION
    void st_login_view_intersection()
    {
        // Nothing happens on the first call. The switch comes on the next call, so ST_LOGIN_VIEW
        // starts one call after the popup result was read.
        if (!m_bFirstFrame)
        {
            ChangeObjState((int)STATE.ST_LOGIN_VIEW);
        }
    }

    // ST_LOGIN_VIEW
    void st_login_view()
    {
        if (m_bFirstFrame)
        {
            if (!m_bLock)
            {
                menuList.LockSlide();
                midetorApplication.I.NATIVE.CreateLoginPage_WithWebView(m_bShowJoinView);
            }
            else
            {
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
        else
        {
            // Any status other than LOADING, whether success, failure or otherwise, closes the
            // view and returns.
            if (midetorApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING)
            {
                midetorApplication.I.NATIVE.HideAllView();
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
    }

    /// <summary>
    /// This state, like the user-point state, has no m_bLock check, so a refresh started by ST_LIVE
    /// always runs its request.
    /// </summary>
    void st_data_renew__update_music_list()
    {
        if (m_bFirstFrame)
        {
            menuList.LockSlide();
            
            midetorApplication.I.NATIVE.ShowLoadingIndicator();
            midetorApplication.I.NATIVE.UpdateMusicList();
        }
        
        // The status is tested on the first call too, not only on later calls. After COMPLETE,
        // authenticated users go on to the point refresh and others return. FAIL returns without
        // the point refresh.
        if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE)
        {
            if (midetorFileSaveData.I.IsAuthenticatedUser())
            {
                ChangeObjState((int)STATE.ST_DATA_RENEW__UPDATE_USER_POINT);
            }
            else
            {
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
        else if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL)
        {
            ChangeObjState((int)STATE.ST_LIVE);
        }
    }

    /// <summary>
    /// This is the second refresh step, reached only from the music-list state for authenticated
    /// users. It returns as soon as the loading status is no longer LOADING.
    /// </summary>
    void st_data_renew__update_user_point()
    {
        if (m_bFirstFrame)
        {
            menuList.LockSlide();          
            midetorApplication.I.NATIVE.UpdateUserPoint();
        }
        else if (midetorApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING)
        {            
            ChangeObjState((int)STATE.ST_LIVE);
        }
    }



    // ST_GAMECENTER_BOARD
    void st_gamecenter_board()
    {
        if (m_bFirstFrame)
        {
            // Once locked, the state returns at once. Otherwise only the slide is locked, because
            // the board itself was opened by ST_LIVE before the switch.
            if (m_bLock)
            {
                ChangeObjState((int)STATE.ST_LIVE);
            }
            else
            {                
                menuList.LockSlide();
            }
        }
        else
        {            
            // The state waits for the native "GameCenter_CloseBoard" event, then unlocks the
            // slide, turns modal off and resumes Unity. The event is cleared so it cannot end the
            // next board visit early.
            if (NativeEventData.I.IsEventOccur("GameCenter_CloseBoard"))
            {
                menuList.UnlockSlide();
                midetorApplication.I.ModalOff();
                NativeToolkitBinding.UnityResume();

                NativeEventData.I.ClearEvent("GameCenter_CloseBoard");                
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
    }

    // ST_SOCIAL
    void st_social()
    {
        if (m_bFirstFrame)
        {   
            if (!m_bLock)
            {
                // This opens the login web view without the join page, and returns once loading is
                // no longer LOADING.
                midetorApplication.I.NATIVE.CreateLoginPage_WithWebView(false);
            }
            else
            {
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
        else
        {
            if (midetorApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING)
            {
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
    }

    // ST_LAUNCHER
    void st_launcher()
    {
        if (m_bFirstFrame)
        {
            if (!m_bLock)
            {
                // This opens the launcher web view. Like the social state, it leaves as soon as
                // the status stops being LOADING.
                midetorApplication.I.NATIVE.WebView_GameLauncher();
            }
            else
            {
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
        else
        {
            if (midetorApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING)
            {
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
    }

    // ST_INFO_GAME_QUIT
    void st_info_game_quit()
    {
        if (m_bFirstFrame)
        {
            if (!m_bLock)
            {
                // This is a yes/no prompt with confirm and cancel labels. The result is read on
                // later calls.
                midetorApplication.I.NATIVE.Create_Popup_Yes_No(
                midetorStringTable.I.GetText("메인메뉴_종료__제목"),
                midetorStringTable.I.GetText("메인메뉴_종료__내용"),
                midetorStringTable.I.GetText("공통_확인"),
                midetorStringTable.I.GetText("공통_취소"));
            }
            else
            {
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
        else
        {
            if (midetorApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING)
            {
                // Either POPUP_BTN1 or POPUP_YES counts as confirmation and quits the application.
                // Any other finished result returns to the menu.
                if (midetorApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN1 || midetorApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_YES)
                {
                    Application.Quit();
                }
                else
                {
                    ChangeObjState((int)STATE.ST_LIVE);
                }
            }
        }
    }

    // ST_MULTI__INFO_HOST_OR_GUEST
    void st_multi__info_host_or_guest()
    {
        // This leaves the menu for the online main-menu level on the first call, with no m_bLock
        // check.
        midetorApplication.I.ChangeAppState(this, midetorDefine.LEVEL__ONLINE_MAINMENU);
    }

    /// <summary>
    /// This public entry point reconnects the network and switches state without looking at
    /// m_bLock.
    /// </summary>
    public void MoveToMultiPlayMenu()
    {        
        midetorApplication.I.NATIVE.ConnectNetwork();
        ChangeObjState((int)STATE.ST_MULTI__INFO_HOST_OR_GUEST);
    }

    // ST_LIVE_OUT
    void st_live_out()
    {

    }

    protected override void UpdateBeyondState()
    {
        // The base update runs before the message fade and achievement timer.
        base.UpdateBeyondState();

        if (m_bShowLoginText)
        {
            // With m_tLoginAniLength at 4 s: from 0 to 0.8 s it fades in, from 0.8 to 3.2 s it
            // holds m_colorNextAni, and from 3.2 to 4.0 s it fades out using the time past 3.2 s.
            // For example, t = 3.6 passes 0.4 of 0.8. From 4.0 s on, the label is made transparent
            // and hidden, and the animation stops.
            m_tLoginAni += Time.deltaTime;
            // show
            if (m_tLoginAni < m_tLoginAniLength)
            {
                if (m_tLoginAni < m_tLoginAniLength * 0.2f)
                {
                    loginData.SetTextColor(midetorFunc.Interpolation_Acc(m_colorPrevAni, m_colorNextAni, m_tLoginAni, m_tLoginAniLength * 0.2f, -1.0f));
                }
                else if (m_tLoginAni < m_tLoginAniLength * 0.8f)
                {
                    loginData.SetTextColor(m_colorNextAni);
                }
                else
                {
                    loginData.SetTextColor(midetorFunc.Interpolation_Acc(m_colorNextAni, m_colorPrevAni, m_tLoginAni - m_tLoginAniLength * 0.8f, m_tLoginAniLength * 0.2f, 1.0f));
                }
            }
            // hide
            else
            {
                loginData.SetTextColor(new Color(0, 0, 0, 0));
                loginData.Hide();
                m_bShowLoginText = false;
            }
        }


        // Every 2 s it recomputes new achievements. If none exist, it keeps checking at that
        // interval. Once one is found, the marker is shown and checking stops for the lifetime of
        // this object.
        if (!m_bAlreadyCheckNewAchievement)
        {
            m_tCheckAchievement += Time.deltaTime;
            if (m_tCheckAchievement > m_tCheckAchievementLength)
            {
                m_tCheckAchievement = 0;
                midetorFileAchievement.I.CheckAllNewAchievement();
                if (midetorFileAchievement.I.IsNewAchievementExisted())
                {
                    gameCenter_newAchievement.Show();
                    m_bAlreadyCheckNewAchievement = true;
                }
            }
        }
    }

    /// <summary>
    /// This sets the lock, which makes ST_LIVE ignore buttons and Escape. Most popup and view
    /// states then return to ST_LIVE on their first frame without opening anything.
    /// </summary>
    public void SetLock()
    {
        m_bLock = true;
    }
}
