/*
 * Runs the options menu screen, where the player switches between a game page and a sound page and
 * changes settings stored through rsqFileSystem.I. InitializeProcState registers the state
 * functions; the base then calls StartLiveInAni or StartDirect to enter, and StartLiveOutAni to
 * leave. Button and scroll callbacks write each choice straight into rsqFileSystem.I and set the
 * info text that describes it. A game-quality change writes the new quality at once, then moves to
 * a popup state that either reloads the app from the opening level or restores the previous
 * quality. SetOptionSetting and SetOptionPage share m_category and are always called together when
 * a page is shown, so the lit buttons and the visible group match.
 */
using UnityEngine;

public class rsqTUX_Proc_Option : rsqTUX_ProcBase {
    #region Constructor
    public rsqTUX_Proc_Option() : base() {

    }
    #endregion

    #region Enums
    /// <summary>
    /// States of this screen's state machine. Each value is registered in InitializeProcState, and
    /// ChangeObjState moves between them.
    /// </summary>
    private enum STATE {
        ST_READY        = 0,
        ST_ANI_IN       = 1,
        ST_LIVE         = 2,
        ST_POPUP_RETRY  = 3,
        ST_ANI_OUT      = 4,
        ST_LIVE_OUT     = 5,
    }

    /// <summary>
    /// Selects which page SetOptionSetting fills and SetOptionPage shows. The default value,
    /// GAME_OPTION, means the screen opens on the game page until the player switches.
    /// </summary>
    private enum OPTION_CATEGORY {
        GAME_OPTION     = 0,
        SOUND_OPTION    = 1,
    }

    /// <summary>
    /// Selects the text that SetOptionInfo writes to info_Text. NONE is the general line shown when
    /// the screen opens or the category changes.
    /// </summary>
    private enum OPTION_INFO {
        NONE = 0,
        GAME_QUALITY,
        BOOSTER_COND__L,
        BOOSTER_COND__M,
        BOOSTER_COND__AUTO,
        VIBRATE_WHEN_FAIL_ON,
        VIBRATE_WHEN_FAIL_OFF,

        VOLUME_BGM,
        VOLUME_FX,

        CUBE_SOUND_A,
        CUBE_SOUND_B,
        CUBE_SOUND_C,
        CUBE_SOUND_NONE,
    }
    #endregion
    
    #region Components
    public rsqTUX_GroupBase categoryGroup;
    public rsqTUX_GroupBase bgGroup;

    public rsqTUX_ButtonGroup categoryBtn_Game;
    public rsqTUX_ButtonGroup categoryBtn_Sound;

    public rsqTUX_Graphic titleGraphic;

    public rsqTUX_GroupBase gameGroup;
    /// <summary>
    /// Indexed by the integer value of GAME_QUALITY_OPT in SetOptionSetting, so the buttons must be
    /// ordered to match the enum values.
    /// </summary>
    public rsqTUX_ButtonGroup[] button_GameQuality = new rsqTUX_ButtonGroup[4];
    public rsqTUX_ButtonGroup[] button_BoostShake = new rsqTUX_ButtonGroup[3];
    public rsqTUX_ButtonGroup[] button_Vibrate = new rsqTUX_ButtonGroup[2];
    /// <summary>
    /// buttons_Game and label_Game are used only to build the entry animation; the handlers check
    /// the separate per-setting arrays above.
    /// </summary>
    public rsqTUX_ButtonGroup[] buttons_Game;
    public rsqTUX_Text[] label_Game;
    /// <summary>
    /// Start and end positions for the label slide-in, read with the same index as label_Game, so
    /// the three arrays need at least the same length.
    /// </summary>
    public rsqTUX_Tag[] tagPos_Label_Game_Prev;
    public rsqTUX_Tag[] tagPos_Label_Game_Cur;

    public rsqTUX_GroupBase soundGroup;
    /// <summary>
    /// Animated on entry only; scroll_BGM and scroll_FX carry the events.
    /// </summary>
    public rsqTUX_ScrollGroup[] scroll_Sound;
    public rsqTUX_ScrollGroup scroll_BGM;
    public rsqTUX_ScrollGroup scroll_FX;
    public rsqTUX_ButtonGroup[] button_CubeSound = new rsqTUX_ButtonGroup[4];
    public rsqTUX_ButtonGroup[] buttons_Sound;
    public rsqTUX_Text[] label_Sound;
    public rsqTUX_Tag[] tagPos_Label_Sound_Prev;
    public rsqTUX_Tag[] tagPos_Label_Sound_Cur;

    public rsqTUX_GroupBase info_Group;
    public rsqTUX_Text info_Text;
    #endregion

    #region Data
    private OPTION_CATEGORY m_category;
    /// <summary>
    /// The info topic on display, kept so SetOptionInfo can skip rewriting the same text.
    /// </summary>
    private OPTION_INFO m_optionInfo;

    /// <summary>
    /// Set on entry to ST_POPUP_RETRY. True means a confirm popup was shown, so the answer decides
    /// between reload and revert.
    /// </summary>
    private bool m_bQualityChanged;
    /// <summary>
    /// Quality in effect before the latest quality tap; restored if the player cancels the reload
    /// popup.
    /// </summary>
    private GAME_QUALITY_OPT m_prevOpt;
    #endregion
    


    #region Virtual Procedure Realization
    protected override void InitializeProcState() {
        this.AddState((int)STATE.ST_READY, new STATE_FUNC(st_ready));
        this.AddState((int)STATE.ST_ANI_IN, new STATE_FUNC(st_ani_in));
        this.AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
        this.AddState((int)STATE.ST_POPUP_RETRY, new STATE_FUNC(st_popup_retry));
        this.AddState((int)STATE.ST_ANI_OUT, new STATE_FUNC(st_ani_out));
        this.AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));

        // ST_READY is the entry state, in which the screen is kept hidden until an animated or
        // direct start.
        SetStartState((int)STATE.ST_READY);
    }

    /// <summary>
    /// Links every button and scroll to its handler. The handlers compare the sender against these
    /// fields, so a button not registered here never changes a setting.
    /// </summary>
    public override void InitProc() {
        categoryBtn_Game.SetEventCall(ButtonEvent_Category);
        categoryBtn_Sound.SetEventCall(ButtonEvent_Category);

        for (int i = 0; i < button_GameQuality.Length; i++) {
            button_GameQuality[i].SetEventCall(ButtonEvent_Game);
        }
        for (int i = 0; i < button_BoostShake.Length; i++) {
            button_BoostShake[i].SetEventCall(ButtonEvent_Game);
        }
        for (int i = 0; i < button_Vibrate.Length; i++) {
            button_Vibrate[i].SetEventCall(ButtonEvent_Game);
        }

        for (int i = 0; i < button_CubeSound.Length; i++) {
            button_CubeSound[i].SetEventCall(ButtonEvent_Sound);
        }
        scroll_BGM.SetEventCall(ScrollEvent);
        scroll_FX.SetEventCall(ScrollEvent);
    }

    public override void StartLiveInAni() {
        // Refreshes the lit buttons, labels and visible page for the current category before the
        // animations sample them.
        SetOptionSetting();
        SetOptionPage();

        // Forced so the general info line is written even if m_optionInfo already equals NONE from
        // a previous visit.
        SetOptionInfo(OPTION_INFO.NONE, true);

        // The whole screen starts transparent; the custom animations added below bring each part
        // in.
        m_mainGroup.SetRelativeAlpha(0f);

        ClearCustomAni();

        // 배경
        AddCustomAni(rsqTUX_AnimationUnit.Create(bgGroup).
                        AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0f, .3f), 0f, 1f).
                        AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0f, .3f, -1f), .05f, 1f));

        // 문구
        AddCustomAni(rsqTUX_AnimationUnit.Create(info_Group).
                        AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(.2f, .4f), 0f, 1f).
                        AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_AccCurve(.2f, .4f, -1f), .6f, 1f));

        // 카테고리 버튼
        AddCustomAni(rsqTUX_AnimationUnit.Create(categoryBtn_Game).
                        AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0f, .5f, 1f), 0f, 1f).
                        AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(0f, .5f, .90f, 1.5f), .1f, 1f));

        AddCustomAni(rsqTUX_AnimationUnit.Create(categoryBtn_Sound).
                        AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_AccCurve(.1f, .5f, 1f), 0f, 1f).
                        AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(.1f, .5f, .90f, 1.5f), .1f, 1f));

        // 제목
        AddCustomAni(rsqTUX_AnimationUnit.Create(titleGraphic).
                        AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0f, .3f), 0.7f, 1f).
                        AddAni_ShaderProperty(rsqTUX_AnimationUnit.MakeTimer_Linear(0f, 0.8f), 0f, 0.99f, "_LineStart").
                        AddAni_Color(rsqTUX_AnimationUnit.MakeTimer_Linear(0f, 0.6f), new Color(0f, 0f, 1f, 1f), new Color(1f, 1f, 1f, 1f)));


        // 게임 세팅 페이지 
        {
            // Starting values that are replaced in both branches below; each loop staggers its
            // items by raising temp_Delay.
            float temp_Delay = 0f;
            float temp_Duration = 0.6f;

            if (m_category == OPTION_CATEGORY.GAME_OPTION) {
                temp_Delay = 0f;
                temp_Duration = 0.5f;
                // Buttons enter 0.07 apart with the same 0.5 duration: the first at 0, the second
                // at 0.07, the third at 0.14.
                for (int i = 0; i < buttons_Game.Length; i++) {
                    AddCustomAni(rsqTUX_AnimationUnit.Create(buttons_Game[i]).
                        AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_AccCurve(temp_Delay, temp_Duration, -1f), 0f, 1f).
                        AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(temp_Delay, temp_Duration, .7f, 1.50f), .1f, 1f));

                    // With the elastic scale from 0.1 to 1, this gives a rippling pop-in across
                    // the game buttons.
                    temp_Delay += 0.07f;
                }

                temp_Delay = 0.3f;
                temp_Duration = 0.4f;

                // Each label fades in while sliding from its Prev tag to its Cur tag, starting 0.1
                // after the one before it (0.3, 0.4, 0.5).
                for (int i = 0; i < label_Game.Length; i++) {
                    AddCustomAni(rsqTUX_AnimationUnit.Create(label_Game[i]).
                                    AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(temp_Delay, temp_Duration), 0f, 1f).
                                    AddAni_Translate(rsqTUX_AnimationUnit.MakeTimer_AccCurve(temp_Delay, temp_Duration, -1f), tagPos_Label_Game_Prev[i], tagPos_Label_Game_Cur[i])
                                    );

                    temp_Delay += 0.1f;
                }
            }
            else {
                temp_Delay = 0.2f;
                temp_Duration = 0.4f;

                // Only the page being shown is animated; the hidden page gets no entries.
                for (int i = 0; i < scroll_Sound.Length; i++) {
                    AddCustomAni(rsqTUX_AnimationUnit.Create(scroll_Sound[i]).
                        AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_AccCurve(temp_Delay, temp_Duration, -1f), 0f, 1f).
                        AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(temp_Delay, temp_Duration, .8f, 1.1f), .4f, 1f));

                    // The delay grows and the duration shrinks per slider: 0.2/0.4, then 0.4/0.36,
                    // then 0.6/0.324.
                    temp_Delay += 0.2f;
                    temp_Duration *= 0.9f;
                }
                temp_Delay = 0.3f;
                temp_Duration = 0.7f;
                // Starts at 0.3 with duration 0.7 shrinking by 5% each step: 0.3/0.7, 0.35/0.665,
                // 0.4/0.63175.
                for (int i = 0; i < buttons_Sound.Length; i++) {
                    AddCustomAni(rsqTUX_AnimationUnit.Create(buttons_Sound[i]).
                        AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_AccCurve(temp_Delay, temp_Duration, -1f), 0f, 1f).
                        AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(temp_Delay, temp_Duration, .9f, 1.1f), .5f, 1f));

                    temp_Delay += 0.05f;
                    temp_Duration *= 0.95f;
                }

                temp_Delay = 0.3f;
                temp_Duration = 0.4f;

                for (int i = 0; i < label_Sound.Length; i++) {
                    AddCustomAni(rsqTUX_AnimationUnit.Create(label_Sound[i]).
                                    AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(temp_Delay, temp_Duration), 0f, 1f).
                                    AddAni_Translate(rsqTUX_AnimationUnit.MakeTimer_AccCurve(temp_Delay, temp_Duration, -1f), tagPos_Label_Sound_Prev[i], tagPos_Label_Sound_Cur[i])
                                    );

                    temp_Delay += 0.1f;
                }
            }
        }

        // Cleared here so st_ani_in waits until the new animation batch reports completion before
        // going live.
        m_bAniComplete = false;
        ChangeObjState((int)STATE.ST_ANI_IN);
    }

    /// <summary>
    /// Leaving the screen saves the settings, then calls InitPlayData, and only then starts the
    /// exit animation.
    /// </summary>
    public override void StartLiveOutAni() {
        m_bAniComplete = false;

        // Choices made on this screen change rsqFileSystem.I directly; this Save is where they are
        // written out when the screen closes normally.
        rsqFileSystem.I.Save();
        rsqGameData.I.InitPlayData();
        ChangeObjState((int)STATE.ST_ANI_OUT);
    }

    /// <summary>
    /// Enters without animation: the same refresh as StartLiveInAni, then straight to ST_LIVE.
    /// </summary>
    public override void StartDirect() {
        SetOptionSetting();
        SetOptionPage();

        ChangeObjState((int)STATE.ST_LIVE);
    }
    #endregion
    
    #region Procedure Objects
    private void st_ready() {
        // Render is unlocked only around Hide and locked again, so the group is hidden and stays
        // that way until an entry path shows it.
        if (m_bFirstFrame) {
            SetOptionSetting();
            
            // Render
            m_mainGroup.UnlockRender();
            m_mainGroup.Hide(true);
            m_mainGroup.LockRender();
        }
    }

    private void st_ani_in() {
        // Steps the animations added in StartLiveInAni by the frame time until they set
        // m_bAniComplete.
        CalculateCustomAnimation(Time.deltaTime);


        if (m_bAniComplete) {
            ChangeObjState((int)STATE.ST_LIVE);
        }
    }

    private void st_live() {
        // On entry, input is unlocked for the category buttons and the visible page only; the
        // hidden page stays locked so its buttons ignore touches.
        if (m_bFirstFrame) {
            categoryGroup.UnlockUI();
            if (m_category == OPTION_CATEGORY.GAME_OPTION) {
                gameGroup.UnlockUI();
                soundGroup.LockUI();
            }
            else {
                gameGroup.LockUI();
                soundGroup.UnlockUI();
            }

        }
    }

    /// <summary>
    /// Entered from ButtonEvent_Game after a new quality has already been written, with m_prevOpt
    /// holding the old one.
    /// </summary>
    private void st_popup_retry() {
        if (m_bFirstFrame) {
            // The level is read from the OS string: "0" is prepended to the captured digits, so
            // "API-19" gives "019", which is 19, and a string with no match gives "0", which fails
            // the check.
            if (((SystemInfo.operatingSystem.Contains("Android") || (SystemInfo.operatingSystem.Contains("android"))) 
                && (int.Parse("0" + System.Text.RegularExpressions.Regex.Match(SystemInfo.operatingSystem, @"API-(\d+)").Groups[1].Value) >= 14))) { // Android 4.0 (ICS) and later: API level 14 and up
                m_bQualityChanged = true;
            }
            else {
                m_bQualityChanged = false;
            }

            // The yes/no popup appears only when the level check passed; otherwise an info popup
            // with a single button is shown.
            if (m_bQualityChanged) {
                rsqApplication.I.NATIVE.Create_Popup_Yes_No("화면 재설정", "게임 품질을 변경하면 화면을 다시 로드해야 합니다.\n지금 변경하시겠습니까", "지금 변경", "취소");
            }
            else {
                rsqApplication.I.NATIVE.Create_Popup_Info("화면 재설정", "게임 품질 변경 및 해상도 최적화 기능은 Android 4.0(ICS) 이상부터 적용됩니다.", "확인");
            }



        }
        else {
            // Later frames poll the native popup until it stops reporting PROCESSING.
            if (rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING) {
                if (m_bQualityChanged) {
                    // Either POPUP_YES or POPUP_BTN1 counts as confirming the reload.
                    if (rsqApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_YES || rsqApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN1) {
                        
                        // The quality saved by ButtonEvent_Game is applied here. Saving before the
                        // state change keeps it when the app returns to the opening level.
                        rsqApplication.I.ResetScreen();
                        rsqFileSystem.I.Save();
                        rsqApplication.I.ChangeAppState(this, rsqDefine.LEVEL__OPENING);
                        rsqApplication.I.TUX.ChangeTUX_OnlyMoveType(TUX_MENU_MOVE_TOWARD.BACKWARD);
                        rsqSoundManager.I.SetMenuBgmStop();
                    }
                    else {
                        // Cancel: puts back the quality saved in m_prevOpt and refreshes the lit
                        // buttons before returning to ST_LIVE.
                        rsqFileSystem.I.SetGameQuality(m_prevOpt);
                        SetOptionSetting();

                        SetOptionPage();
                        ChangeObjState((int)STATE.ST_LIVE);
                    }
                }
                else {
                    // After the info popup, the screen only returns to ST_LIVE; no quality change
                    // is undone here.
                    ChangeObjState((int)STATE.ST_LIVE);
                }
            }
        }
    }

    private void st_ani_out() {
        // Uses the base class's standard exit animation, not the custom list built for entry.
        CalculateBasicAnimation_LiveOut(Time.deltaTime);

        if (m_bAniComplete) {
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
    }

    private void st_live_out() {

    }
    #endregion

    #region Component Action and Event
    /// <summary>
    /// Handlers receive the sending group in param[0] and the touch state in param[1] as an int;
    /// only a release (UP) acts.
    /// </summary>
    public void ButtonEvent_Category(params object[] param) {
        rsqTUX_ButtonGroup btnGroup = (rsqTUX_ButtonGroup)param[0];
        TOUCH_STATE state = (TOUCH_STATE)((int)param[1]);

        if (state == TOUCH_STATE.UP) {
            if (btnGroup == categoryBtn_Game) {
                // Tapping the category already shown does nothing, so the page is not rebuilt and
                // the info text is not reset.
                if (m_category != OPTION_CATEGORY.GAME_OPTION) {
                    m_category = OPTION_CATEGORY.GAME_OPTION;
                    SetOptionSetting();
                    SetOptionPage();
                    SetOptionInfo(OPTION_INFO.NONE, true);
                }
            }
            else if (btnGroup == categoryBtn_Sound) {
                if (m_category != OPTION_CATEGORY.SOUND_OPTION) {
                    m_category = OPTION_CATEGORY.SOUND_OPTION;
                    SetOptionSetting();
                    SetOptionPage();
                    SetOptionInfo(OPTION_INFO.NONE, true);
                }
            }
        }
    }

    public void ButtonEvent_Game(params object[] param) {
        rsqTUX_ButtonGroup btnGroup = (rsqTUX_ButtonGroup)param[0];
        TOUCH_STATE state = (TOUCH_STATE)((int)param[1]);

        if (state == TOUCH_STATE.UP) {
            // Tapping the quality already in use only shows the quality info text. A different one
            // is written at once, with the old value kept in m_prevOpt, and the popup state
            // decides whether it stays.
            if (btnGroup == button_GameQuality[0]) {
                SetOptionInfo(OPTION_INFO.GAME_QUALITY, false);
                if (rsqFileSystem.I.GetGameQuality() != GAME_QUALITY_OPT.LOW) {
                    m_prevOpt = rsqFileSystem.I.GetGameQuality();
                    rsqFileSystem.I.SetGameQuality(GAME_QUALITY_OPT.LOW);

                    ChangeObjState((int)STATE.ST_POPUP_RETRY);
                }
            }
            else if (btnGroup == button_GameQuality[1]) {
                SetOptionInfo(OPTION_INFO.GAME_QUALITY, false);
                if (rsqFileSystem.I.GetGameQuality() != GAME_QUALITY_OPT.MID) {
                    m_prevOpt = rsqFileSystem.I.GetGameQuality();
                    rsqFileSystem.I.SetGameQuality(GAME_QUALITY_OPT.MID);

                    ChangeObjState((int)STATE.ST_POPUP_RETRY);
                }
            }
            else if (btnGroup == button_GameQuality[2]) {
                SetOptionInfo(OPTION_INFO.GAME_QUALITY, false);
                if (rsqFileSystem.I.GetGameQuality() != GAME_QUALITY_OPT.HIGH) {
                    m_prevOpt = rsqFileSystem.I.GetGameQuality();
                    rsqFileSystem.I.SetGameQuality(GAME_QUALITY_OPT.HIGH);

                    ChangeObjState((int)STATE.ST_POPUP_RETRY);
                }
            }
            else if (btnGroup == button_GameQuality[3]) {
                SetOptionInfo(OPTION_INFO.GAME_QUALITY, false);
                if (rsqFileSystem.I.GetGameQuality() != GAME_QUALITY_OPT.HIGHEST) {
                    m_prevOpt = rsqFileSystem.I.GetGameQuality();
                    rsqFileSystem.I.SetGameQuality(GAME_QUALITY_OPT.HIGHEST);

                    ChangeObjState((int)STATE.ST_POPUP_RETRY);
                }
            }
            else if (btnGroup == button_BoostShake[0]) {
                // Boost sensitivity and vibration changes take effect in rsqFileSystem.I at once,
                // with no confirmation step.
                rsqFileSystem.I.SetBoostSenseValue(BOOST_SENSIBILITY.SENSITIVE);
                SetOptionInfo(OPTION_INFO.BOOSTER_COND__L, false);
            }
            else if (btnGroup == button_BoostShake[1]) {
                rsqFileSystem.I.SetBoostSenseValue(BOOST_SENSIBILITY.NORMAL);
                SetOptionInfo(OPTION_INFO.BOOSTER_COND__M, false);
            }
            else if (btnGroup == button_BoostShake[2]) {
                rsqFileSystem.I.SetBoostSenseValue(BOOST_SENSIBILITY.AUTO);
                SetOptionInfo(OPTION_INFO.BOOSTER_COND__AUTO, false);
            }
            else if (btnGroup == button_Vibrate[0]) {
                rsqFileSystem.I.SetVibrate(true);
                SetOptionInfo(OPTION_INFO.VIBRATE_WHEN_FAIL_ON, false);
            }
            else if (btnGroup == button_Vibrate[1]) {
                rsqFileSystem.I.SetVibrate(false);
                SetOptionInfo(OPTION_INFO.VIBRATE_WHEN_FAIL_OFF, false);
            }
        }

    }

    public void ButtonEvent_Sound(params object[] param) {
        rsqTUX_ButtonGroup btnGroup = (rsqTUX_ButtonGroup)param[0];
        TOUCH_STATE state = (TOUCH_STATE)((int)param[1]);

        if (state == TOUCH_STATE.UP) {
            // Each of the four touch-sound buttons maps to one TOUCH_SOUND_TYPE, the fourth being
            // NONE.
            if (btnGroup == button_CubeSound[0]) {
                rsqFileSystem.I.SetTouchSound(TOUCH_SOUND_TYPE.CUBE_A);
                SetOptionInfo(OPTION_INFO.CUBE_SOUND_A, false);
            }
            else if (btnGroup == button_CubeSound[1]) {
                rsqFileSystem.I.SetTouchSound(TOUCH_SOUND_TYPE.CUBE_B);
                SetOptionInfo(OPTION_INFO.CUBE_SOUND_B, false);
            }
            else if (btnGroup == button_CubeSound[2]) {
                rsqFileSystem.I.SetTouchSound(TOUCH_SOUND_TYPE.CUBE_C);
                SetOptionInfo(OPTION_INFO.CUBE_SOUND_C, false);
            }
            else if (btnGroup == button_CubeSound[3]) {
                rsqFileSystem.I.SetTouchSound(TOUCH_SOUND_TYPE.NONE);
                SetOptionInfo(OPTION_INFO.CUBE_SOUND_NONE, false);
            }
        }
    }

    /// <summary>
    /// SCROLL_VALUE is converted to a percent before it is stored, so 0.75 is stored as 75.
    /// </summary>
    public void ScrollEvent(params object[] param) {
        rsqTUX_ScrollGroup scrollGroup = (rsqTUX_ScrollGroup)param[0];
        SCROLL_EVENT eventID = (SCROLL_EVENT)((int)param[1]);

        // On release both sliders store their value and show their info text; only BGM also
        // refreshes the playing volume.
        if (eventID == SCROLL_EVENT.UP) {
            if (scrollGroup == scroll_BGM) {
                rsqFileSystem.I.SetBGMVolume(scrollGroup.SCROLL_VALUE * 100f);
                rsqSoundManager.I.RefreshVolume();

                SetOptionInfo(OPTION_INFO.VOLUME_BGM, false);
            }
            else if (scrollGroup == scroll_FX) {
                rsqFileSystem.I.SetFXVolume(scrollGroup.SCROLL_VALUE * 100f);

                SetOptionInfo(OPTION_INFO.VOLUME_FX, false);
            }
        }
        else if (eventID == SCROLL_EVENT.SNAP_VALUE_CHANGE) {
            if (scrollGroup == scroll_BGM) {
                rsqFileSystem.I.SetBGMVolume(scrollGroup.SCROLL_VALUE * 100f);
                rsqSoundManager.I.RefreshVolume();
            }
        }
    }
    #endregion

    #region Functions
    /// <summary>
    /// Lights the buttons and fills the labels of the current category from the stored settings;
    /// SetOptionPage then decides which group is visible.
    /// </summary>
    private void SetOptionSetting() {
        if (m_category == OPTION_CATEGORY.GAME_OPTION) {
            categoryBtn_Game.On();
            // Casts the stored quality to an index, so for example a value of 2 lights
            // button_GameQuality[2].
            button_GameQuality[(int)(rsqFileSystem.I.GetGameQuality())].On();

            if (rsqFileSystem.I.GetBoostSenseValue() == BOOST_SENSIBILITY.SENSITIVE) {
                button_BoostShake[0].On();
            }
            else if (rsqFileSystem.I.GetBoostSenseValue() == BOOST_SENSIBILITY.NORMAL) {
                button_BoostShake[1].On();
            }
            else {
                button_BoostShake[2].On();
            }

            if (rsqFileSystem.I.IsVibrate()) {
                button_Vibrate[0].On();
            }
            else {
                button_Vibrate[1].On();
            }

            label_Game[0].SetText("게임 품질");
            label_Game[1].SetText("부스터 발동 조건");
            label_Game[2].SetText("실패시 진동");
        }
        else {
            categoryBtn_Sound.On();

            label_Sound[0].SetText("배경 음악");
            label_Sound[1].SetText("효과음");
            label_Sound[2].SetText("큐브 터치음");

            int bgmVolume = rsqFileSystem.I.GetBGMVolume_Percent();
            int fxVolume = rsqFileSystem.I.GetFXVolume_Percent();

            // Stored volumes are percents; dividing by 100 maps them to the slider's 0–1 range, so
            // 80 becomes 0.8.
            scroll_BGM.SetScrollValue(bgmVolume/100f);
            scroll_FX.SetScrollValue(fxVolume / 100f);

            bgmVolume = (int)(scroll_BGM.SCROLL_VALUE * 100f);
            fxVolume = (int)(scroll_FX.SCROLL_VALUE * 100f);

            // With no default branch, a touch-sound type not listed here lights no button.
            switch (rsqFileSystem.I.GetTouchSoundType()) {
                case TOUCH_SOUND_TYPE.CUBE_A: button_CubeSound[0].On(); break;
                case TOUCH_SOUND_TYPE.CUBE_B: button_CubeSound[1].On(); break;
                case TOUCH_SOUND_TYPE.CUBE_C: button_CubeSound[2].On(); break;
                case TOUCH_SOUND_TYPE.NONE: button_CubeSound[3].On(); break;
            }
        }
    }

    /// <summary>
    /// Shows the category and info groups, then shows the current category's group and hides the
    /// other. Hidden groups also get their UI locked so their controls ignore touches.
    /// </summary>
    private void SetOptionPage() {
        categoryGroup.UnlockRender();
        categoryGroup.UnlockUI();
        categoryGroup.Show(true);

        info_Group.UnlockRender();
        info_Group.UnlockUI();
        info_Group.Show(true);

        if (m_category == OPTION_CATEGORY.GAME_OPTION) {
            gameGroup.UnlockRender();
            gameGroup.UnlockUI();
            gameGroup.Show(true);

            soundGroup.UnlockRender();
            soundGroup.Hide(true);
            soundGroup.LockUI();
        }
        else {
            gameGroup.UnlockRender();
            gameGroup.Hide(true);
            gameGroup.LockUI();

            soundGroup.UnlockRender();
            soundGroup.UnlockUI();
            soundGroup.Show(true);
        }
    }

    /// <summary>
    /// Rewrites info_Text only when the topic changes or bForce is set, so repeated taps on the
    /// same option do not rewrite the text.
    /// </summary>
    private void SetOptionInfo(OPTION_INFO nextOptionInfo, bool bForce) {
        if (m_optionInfo != nextOptionInfo || bForce) {
            m_optionInfo = nextOptionInfo;

            switch (m_optionInfo) {
                case OPTION_INFO.NONE: info_Text.SetText("리듬스퀘어의 게임 환경을 설정할 수 있습니다."); break;
                case OPTION_INFO.GAME_QUALITY: info_Text.SetText("사용자 기기에 맞게 게임을 최적화 할 수 있습니다.\n[Android 4.0(ICS)] 이상부터 지원합니다."); break;
                case OPTION_INFO.BOOSTER_COND__L: info_Text.SetText("기기를 [약하게] 흔들어도 부스터가 발동됩니다."); break;
                case OPTION_INFO.BOOSTER_COND__M: info_Text.SetText("기기를 [조금 강하게] 흔들어야 부스터가\n발동됩니다."); break;
                case OPTION_INFO.BOOSTER_COND__AUTO: info_Text.SetText("[자동으로] 부스터가 발동됩니다.\n단, 부스터 지속 시간이 감소됩니다."); break;
                case OPTION_INFO.VIBRATE_WHEN_FAIL_ON: info_Text.SetText("Miss가 발생하면 진동이 발생합니다.\n진동을 지원하는 기기에서만 적용됩니다."); break;
                case OPTION_INFO.VIBRATE_WHEN_FAIL_OFF: info_Text.SetText("Miss가 발생해도 진동이 발생하지 않습니다."); break;
                case OPTION_INFO.VOLUME_BGM: info_Text.SetText("게임 배경음과 메인 음악의 볼륨을 설정합니다."); break;
                case OPTION_INFO.VOLUME_FX: info_Text.SetText("게임 내 효과음의 볼륨을 설정합니다."); break;
                case OPTION_INFO.CUBE_SOUND_A: info_Text.SetText("큐브 터치시 [효과음 A]가 재생됩니다."); break;
                case OPTION_INFO.CUBE_SOUND_B: info_Text.SetText("큐브 터치시 [효과음 B]가 재생됩니다."); break;
                case OPTION_INFO.CUBE_SOUND_C: info_Text.SetText("큐브 터치시 [효과음 C]가 재생됩니다."); break;
                case OPTION_INFO.CUBE_SOUND_NONE: info_Text.SetText("큐브 터치해도 효과음이 재생되지 않습니다."); break;

            }
        }
    }
    #endregion
}
