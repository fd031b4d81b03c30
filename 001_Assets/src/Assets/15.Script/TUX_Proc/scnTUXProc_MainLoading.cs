/*
 * Drives the screen shown after a song is picked. It shows the album, title, singer, level icons,
 * best rank, high score, ranking rows and difficulty tabs. Then it runs one of three paths: play
 * (load the song, then switch to the main game), lock (the player's level is too low), or a
 * two-step purchase (choose current or all difficulties, then pay with notes or cubics). Every
 * state handler does its setup when m_bFirstFrame is set and its per-frame work otherwise.
 * ReloadMusicData, through CheckMusicBMData, computes m_musicBM_Way, m_musicBM_Diff and the
 * prices. The states and the button handlers read these fields, so ReloadMusicData must run before
 * the intro and after any difficulty change or purchase.
 */
using System;
using UnityEngine;

// 음악 선택창 - 로딩.
public class scnTUXProc_MainLoading : rsqTUX_ProcBase
{
    // ------------------------------------------------------------- //
    // Enum.
    // ------------------------------------------------------------- //
    enum STATE
    {
        /// <summary>
        /// Idle start state. st_ready does nothing, so the proc stays here until StartLiveInAni,
        /// StartLiveOutAni or StartDirect moves it on.
        /// </summary>
        ST_READY,
        ST_ANI_IN,
        ST_LIVE_PLAY,
        ST_LIVE_BUY__SELECT_DIFF,
        ST_LIVE_BUY__SELECT_PURCHASE_WAY,
        ST_LIVE_LOCK,
        ST_WAIT_LOADING,
        ST_FILE_DELETE,
        ST_WAIT_BUY,
        ST_BUY_RESULT,
        ST_ANI_OUT,
        ST_ANI_LOADING_LAST,
        ST_LIVE_OUT,
    }

    /// <summary>
    /// Set before ST_LIVE_OUT is entered and read on that state's first frame: MAIN_GAME switches
    /// to the game level, SELECT_MUSIC goes back to the song list, and NONE does nothing.
    /// </summary>
    enum NEXT_SCENE
    {
        NONE,
        MAIN_GAME,
        SELECT_MUSIC,
    }

    /// <summary>
    /// Scope of the pending purchase. EASY, NORMAL and HARD pick index 0, 1 or 2 of the song's
    /// per-difficulty arrays in st_wait_buy, while ALL buys the pack and marks all three as
    /// purchased.
    /// </summary>
    enum PURCHASE_DIFF
    {
        EASY,
        NORMAL,
        HARD,
        ALL,
    }

    /// <summary>
    /// Currency picked in the second purchase step. st_wait_buy turns it into BUY_TYPE__WITH_NOTE
    /// or BUY_TYPE__WITH_CUBIC and chooses which balance to check.
    /// </summary>
    enum PURCHASE_WAY
    {
        WITH_NOTE,
        WITH_CUBIC,
    }

    // ------------------------------------------------------------- //
    // Bomb Mode. 
    // ------------------------------------------------------------- //
    enum PURCHASE_WAY_BM
    {
        /// <summary>
        /// Result of CheckMusicBMData for the current difficulty. ALREADY_PURCHASE enables play and
        /// LOCKED shows the level notice. The other three values decide which price buttons the
        /// purchase-way step offers.
        /// </summary>
        ALREADY_PURCHASE,
        ONLY_NOTE,
        ONLY_CUBIC,
        NOTE_AND_CUBIC,
        LOCKED,
    }

    enum PURCHASE_DIFF_BM
    {
        /// <summary>
        /// CUR_DIFF_AND_ALL is chosen only when none of the three difficulties is owned, so the
        /// pack can still be offered. Once any one is owned, only the current difficulty is sold.
        /// </summary>
        CUR_DIFF_AND_ALL,
        ONLY_CUR_DIFF,
    }

    /// <summary>
    /// These are written by CheckMusicBMData. m_musicBM_Diff is refreshed only on its not-owned
    /// path, so its value is meaningful only while m_musicBM_Way is one of the buy values.
    /// </summary>
    private PURCHASE_WAY_BM m_musicBM_Way;
    private PURCHASE_DIFF_BM m_musicBM_Diff;
    
    /// <summary>
    /// Defaults only. ButtonEvent_BM_SelectDifficulty and ButtonEvent_BM_SelectWay overwrite these
    /// before ST_WAIT_BUY reads them.
    /// </summary>
    private PURCHASE_WAY m_nextPurchase_Way = PURCHASE_WAY.WITH_CUBIC;
    private PURCHASE_DIFF m_nextPurchase_Diff = PURCHASE_DIFF.ALL;

    /// <summary>
    /// MID of the shown song, refreshed by ReloadMusicData. st_wait_buy looks the song up by this
    /// value, not by the game data music ID.
    /// </summary>
    private string m_MID = string.Empty;

    /// <summary>
    /// Set by st_wait_buy, or by ButtonEvent_BM_SelectDifficulty for guests, and turned into popup
    /// text by st_buy_result. Only COMPLETE leads back to the play state; every other value returns
    /// to the difficulty-purchase step.
    /// </summary>
    enum BUY_RESULT
    {
        COMPLETE,
        NOT_ENOUGH_CUBIC,
        NOT_ENOUGH_NOTE,
        GUEST_USER,
        NETWORK_ERROR,
    }

    /// <summary>
    /// Buy-type codes sent together with the content ID in RequestBuyMusic.
    /// </summary>
    const int BUY_TYPE__WITH_NOTE = 1;
    const int BUY_TYPE__WITH_CUBIC = 2;
    int m_buyMusic__BuyType = 0;
    string m_buyMusic__ContentID = string.Empty;

    const int WITH_NOTE = 0;
    const int WITH_CUBIC = 1;

    /// <summary>
    /// One flag per difficulty, filled only on CheckMusicBMData's not-owned path and used there to
    /// decide whether the all-difficulty offer appears.
    /// </summary>
    private bool[] m_bMusicPurchasedDiff = new bool[3];
    /// <summary>
    /// Slot 0 holds the note price and slot 1 the cubic price. st_wait_buy compares slot 0 with
    /// USER_NOTE and slot 1 with USER_CUBIC, and the purchase-way step writes them onto the note
    /// and cubic buttons.
    /// </summary>
    private int[] m_price_PerDiff = new int[2];
    private int[] m_price_All = new int[2];

    private BUY_RESULT m_buyResult;

    private bool m_bLocked = false;

    // ------------------------------------------------------------- //
    // TUX variables. 
    // ------------------------------------------------------------- //
    public rsqTUX_GroupBase group_BG;
    public rsqTUX_GroupBase group_Bottom;

    public rsqTUX_GroupBase buttonGroup;
    public rsqTUX_ButtonGroup button_Play;
    public rsqTUX_Graphic circle1_Play;
    public rsqTUX_Graphic circle2_Play;
    public rsqTUX_ButtonGroup button_Delete;

    public rsqTUX_GroupBase loadingGroup;
    public rsqTUX_Graphic loadingGauge;

    public rsqTUX_GroupBase existRecordGroup;
    public rsqTUX_Text exist_HighScore;
    public rsqTUX_Text exist_HighCombo;    

    // 음악 정보의 그룹
    public rsqTUX_GroupBase group_MusicInfo;
    // 앨범 텍스쳐 정보의 그룹
    public rsqTUX_GroupBase albumGroup;
    // Text : 음악 정보
    public rsqTUX_GroupBase infoTextGroup;
    // 해당 음악에 대한 정보 아이콘 그룹
    public rsqTUX_GroupBase playIconGroup;
    // 난이도 그룹
    public rsqTUX_GroupBase levelGroup;
    /// <summary>
    /// Ten level icons. ReloadMusicData shows the first m_level of them, and levelIconPos_Prev and
    /// levelIconPos_Next give each icon's start and end point for the intro slide.
    /// </summary>
    public rsqTUX_Graphic[] levelIcon = new rsqTUX_Graphic[10];
    public rsqTUX_Tag[] levelIconPos_Prev = new rsqTUX_Tag[10];
    public rsqTUX_Tag[] levelIconPos_Next = new rsqTUX_Tag[10];
    public rsqTUX_Text text_musicTitle;
    public rsqTUX_Text text_musicSinger;

    // 레벨에 따른 아이콘 색상.
    public Color[] color_Level_Icon = new Color[10];
    /// <summary>
    /// Both color arrays are indexed by m_level - 1, so entry 0 colors a level-1 song and entry 9 a
    /// level-10 song. Every visible icon of one song gets the same pair of colors.
    /// </summary>
    public Color[] color_Hue_Level_Icon = new Color[10];

    public scnTUX_SubProc_MusicLoading loadProc;
    public rsqTUX_GroupBase difficultyTabGroup;
    /// <summary>
    /// Each of these three-element arrays is indexed by the difficulty cast to int, matching the i
    /// == diff test in ReloadMusicData and the tab-to-difficulty mapping in
    /// ButtonEvent_ChangeDifficulty.
    /// </summary>
    public rsqTUX_GroupBase[] difficultyTabGroup_EachDiff = new rsqTUX_GroupBase[3];
    public rsqTUX_ButtonGroup[] buttonDifficultyTab = new rsqTUX_ButtonGroup[3];
    public rsqTUX_Graphic[] difficultyImage_Off = new rsqTUX_Graphic[3];
    public rsqTUX_Graphic[] difficultyImage_On = new rsqTUX_Graphic[3];

    /// <summary>
    /// Three top-ranking rows. UpdateMusicRanking fills row i with place i + 1, or blanks it.
    /// </summary>
    public rsqTUX_GroupBase[] rankingGroup = new rsqTUX_GroupBase[3];
    public rsqTUX_Graphic[] ranking_BG = new rsqTUX_Graphic[3];
    public rsqTUX_Text[] ranking_NumRank = new rsqTUX_Text[3];
    public rsqTUX_Text[] ranking_NickName = new rsqTUX_Text[3];
    public rsqTUX_Text[] ranking_Score = new rsqTUX_Text[3];

    public rsqTUX_Text ranking_MyRank;

    public rsqTUX_Text downloadingStatusText;

    // ------------------------------------------------------------- //
    // Bomb Mode.
    // ------------------------------------------------------------- //
    public rsqTUX_GroupBase BMGroup_CurDiff;
    public rsqTUX_GroupBase BMGroup_AllDiff;

    public rsqTUX_ButtonGroup button_BM_CurDiff;
    public rsqTUX_ButtonGroup button_BM_AllDiff;

    /// <summary>
    /// Anchor tags for the two difficulty-purchase buttons. When both are offered they sit at Left
    /// (current) and Right (all); a lone current-difficulty button sits at Center.
    /// </summary>
    public rsqTUX_Tag btnPos_BM_Diff_Left;
    public rsqTUX_Tag btnPos_BM_Diff_Right;
    public rsqTUX_Tag btnPos_BM_Diff_Center;

    public rsqTUX_Graphic BMImage_CurDiff;
    public rsqTUX_Graphic BMImage_AllDiff;

    /// <summary>
    /// One texture per difficulty. ReloadMusicData swaps them into BMImage_CurDiff, BMImage_AllDiff
    /// and BMImage_CurDiff_Touch whenever the current difficulty changes.
    /// </summary>
    public Texture2D Image_BM_CurDiff_Easy;
    public Texture2D Image_BM_CurDiff_Normal;
    public Texture2D Image_BM_CurDiff_Hard;

    public Texture2D Image_BM_AllDiff_Easy;
    public Texture2D Image_BM_AllDiff_Normal;
    public Texture2D Image_BM_AllDiff_Hard;

    public rsqTUX_Graphic BMImage_CurDiff_Touch;
    public Texture2D Image_BM_CurDiff_Touch_Easy;
    public Texture2D Image_BM_CurDiff_Touch_Normal;
    public Texture2D Image_BM_CurDiff_Touch_Hard;

    public rsqTUX_GroupBase BMGroup_WithNote;
    public rsqTUX_GroupBase BMGroup_WithCubic;

    public rsqTUX_ButtonGroup button_BM_WithNote;
    public rsqTUX_ButtonGroup button_BM_WithCubic;

    public rsqTUX_Text btnText_BM_Price_Note;
    public rsqTUX_Text btnText_BM_Price_Cubic;       

    /// <summary>
    /// Anchor tags for the price buttons: Left for notes and Right for cubics when both are
    /// offered, Center when only one is.
    /// </summary>
    public rsqTUX_Tag btnPos_BM_Way_Left;
    public rsqTUX_Tag btnPos_BM_Way_Right;
    public rsqTUX_Tag btnPos_BM_Way_Center;

    /// <summary>
    /// Lock notice. ReloadMusicData fills LockInfoText with the unlock level of the current
    /// difficulty.
    /// </summary>
    public rsqTUX_GroupBase LockGroup;
    public rsqTUX_Graphic LockIcon;
    public rsqTUX_Text LockInfoText;

    /// <summary>
    /// Shown from the moment the purchase request is sent until st_wait_buy sees it complete or
    /// fail.
    /// </summary>
    public rsqTUX_GroupBase BuyProcessingGroup;
    public rsqTUX_Text BuyProcessingText;

    // ------------------------------------------------------------- //
    // TUX variables.
    // ------------------------------------------------------------- //
    private bool m_bLoading = false;   // 로딩바가 표시중인지.
    /// <summary>
    /// Clamped to 1..10 by ReloadMusicData. Every levelIcon loop uses it as the number of visible
    /// icons.
    /// </summary>
    private int m_level = 0;
    /// <summary>
    /// Bar scale after the aspect fix in InitProc. Every bar update multiplies its x by a 0..1
    /// fill, so InitProc must have run before SetLoadingBar or st_ani_loading_last.
    /// </summary>
    private Vector3 m_loadingBarOrgScale;

    /// <summary>
    /// Set by ReloadMusicData only when the difficulty has been played, and for all-combo only when
    /// it was achieved; null otherwise. The intro and loop setup skip them when null.
    /// </summary>
    private rsqTUX_Graphic m_currentRankIcon = null;
    private rsqTUX_Graphic m_currentAllcomboIcon = null;

    // Loading Bar Animation.
    private float m_nextLoading = 0;
    /// <summary>
    /// m_curLoading is the fill now drawn. m_prevLoading and m_nextLoading are the ends of the
    /// current slide, and m_tNextLoading is its elapsed time against m_tNextLoading_Length (0.2 s).
    /// See SetLoadingBar.
    /// </summary>
    private float m_curLoading = 0;
    private float m_prevLoading = 0;
    private float m_tNextLoading = 0;
    private bool m_bNextLoadingMove = false;
    private float m_tNextLoading_Length = 0.2f;
    private float m_alphaLoading_Prev = 1.0f;
    private float m_alphaLoading_Next = 0.5f;

    // Last Animation.
    private float m_tLastLoadingAni = 0;
    /// <summary>
    /// m_tLastLoad_Prev is the fill at which the final slide to 100% starts. m_tLastLoadingAni
    /// counts up to m_tLastLoadingAni_Length, one second, in st_ani_loading_last.
    /// </summary>
    private float m_tLastLoad_Prev = 0;
    private float m_tLastLoad_Alpha = 0;
    private float m_tLastLoadingAni_Length = 1.0f;

    // Difficulty.
    private rsqTUX_Graphic[] m_visibleDiffGraphic = new rsqTUX_Graphic[3];

    // Next Scene.
    private NEXT_SCENE m_nextScene = NEXT_SCENE.NONE;

    // ------------------------------------------------------------- //
    // Main Function.
    // ------------------------------------------------------------- //
    protected override void InitializeProcState()
    {
        // Binds every STATE value to its handler by integer key, the same key ChangeObjState and
        // GetObjState use throughout this class. The proc begins in ST_READY.
        AddState((int)STATE.ST_READY, st_ready);
        AddState((int)STATE.ST_ANI_IN, st_ani_in);
        AddState((int)STATE.ST_LIVE_PLAY, st_live_play);
        
        AddState((int)STATE.ST_LIVE_BUY__SELECT_DIFF, st_live_buy__select_diff);
        AddState((int)STATE.ST_LIVE_BUY__SELECT_PURCHASE_WAY, st_live_buy__select_purchase_way);
        AddState((int)STATE.ST_LIVE_LOCK, st_live_lock);

        AddState((int)STATE.ST_WAIT_LOADING, st_wait_loading);
        AddState((int)STATE.ST_FILE_DELETE, st_file_delete);

        AddState((int)STATE.ST_WAIT_BUY, st_wait_buy);
        AddState((int)STATE.ST_BUY_RESULT, st_buy_result);

        AddState((int)STATE.ST_ANI_OUT, st_ani_out);
        AddState((int)STATE.ST_ANI_LOADING_LAST, st_ani_loading_last);
        AddState((int)STATE.ST_LIVE_OUT, st_live_out);
        SetStartState((int)STATE.ST_READY);
    }

    void st_ready()
    {
    }

    /// <summary>
    /// On its first frame the intro builds one-shot animations, adding the play, lock or
    /// difficulty-purchase set chosen by m_musicBM_Way. StartLiveInAni's ReloadMusicData has just
    /// computed that value. When all animations finish, the same three-way test picks the live
    /// state.
    /// </summary>
    void st_ani_in()
    {
        if (m_bFirstFrame)
        {
            rsqApplication.I.TUX.UnlockBackMove();
            
            ClearCustomAni();

            SetAni_LiveIn_Common();

            if (m_musicBM_Way == PURCHASE_WAY_BM.ALREADY_PURCHASE)
            {
                SetAni_LiveIn_Play();
            }
            else if (m_musicBM_Way == PURCHASE_WAY_BM.LOCKED)
            {
                SetAni_LiveIn_Lock();
            }
            else
            {
                SetAni_LiveIn_BM_Diff();
            }

            ClearLoopAni();
        }

        // Runs on every frame, including the first, so the animations start from their initial
        // values immediately.
        CalculateCustomAnimation(Time.deltaTime);

        // After the first animation step, the level icons are forced on or off so that exactly
        // m_level of the ten show. With m_level 4, icons 0 to 3 show and 4 to 9 hide.
        if (m_bFirstFrame)
        {
            for (int i = 0; i < m_level; i++)
            {
                levelIcon[i].UnlockRender();
                levelIcon[i].Show(true);
            }

            for (int i = m_level; i < 10; i++)
            {
                levelIcon[i].UnlockRender();
                levelIcon[i].Hide(true);
            }
        }
        
        if (m_bAniComplete)
        {
            // Loop animations are stopped before the live state's first frame clears and rebuilds
            // them.
            Stop_AllLoopAni();

            if (m_musicBM_Way == PURCHASE_WAY_BM.ALREADY_PURCHASE)
            {
                ChangeObjState((int)STATE.ST_LIVE_PLAY);
            }
            else if (m_musicBM_Way == PURCHASE_WAY_BM.LOCKED)
            {
                ChangeObjState((int)STATE.ST_LIVE_LOCK);
            }
            else
            {
                ChangeObjState((int)STATE.ST_LIVE_BUY__SELECT_DIFF);
            }
        }
    }

    /// <summary>
    /// The playable state. It rebuilds the loop animations, unlocks the play button via
    /// InitButtonState, hides the purchase UI, shows the pulsing rings and ranking rows, and zeroes
    /// all loading-bar fields. A failed load, a delete popup and a successful purchase all come
    /// back here, so these resets are what make a retry start from an empty bar.
    /// </summary>
    void st_live_play()
    {
        if (m_bFirstFrame)
        {
            rsqApplication.I.TUX.UnlockBackMove();
            ClearLoopAni();            

            SetAni_LiveLoop_Common();
            SetAni_LiveLoop_Play();

            InitButtonState(true);

            BMGroup_AllDiff.Hide();
            BMGroup_CurDiff.Hide();

            BMGroup_WithCubic.Hide();
            BMGroup_WithNote.Hide();

            BuyProcessingGroup.UnlockRender();
            BuyProcessingGroup.Hide(true);

            // Clears any queued scene so a later ST_LIVE_OUT does not act on an old choice.
            m_nextScene = NEXT_SCENE.NONE;

            m_bNextLoadingMove = false;
            m_nextLoading = 0;            
            m_prevLoading = 0;            
            m_curLoading = 0;

            circle1_Play.UnlockRender();
            circle1_Play.Show(true);
            // The rings start with relative alpha 0; their visible fading is left to the loop
            // animations set up above.
            circle1_Play.SetAlpha(1.0f);
            circle1_Play.SetRelativeAlpha(0.0f);
            circle2_Play.UnlockRender();
            circle2_Play.Show(true);
            circle2_Play.SetAlpha(1.0f);
            circle2_Play.SetRelativeAlpha(0.0f);

            for (int i = 0; i < rankingGroup.Length; i++)
            {
                rankingGroup[i].UnlockRender();
                rankingGroup[i].Show(true);
                ranking_NickName[i].UnlockRender();
                ranking_NickName[i].Show(true);
                ranking_NumRank[i].UnlockRender();
                ranking_NumRank[i].Show(true);
                ranking_Score[i].UnlockRender();
                ranking_Score[i].Show(true);
            }

            ranking_MyRank.UnlockRender();
            ranking_MyRank.Show(true);

            downloadingStatusText.SetText(string.Empty);
            downloadingStatusText.Hide();

            // Keeps the bar invisible while only playing is possible; st_wait_loading raises its
            // relative alpha to 0.3 when loading starts.
            loadingGroup.SetRelativeAlpha(0.0f);

            Play_AllLoopAni();
        }

        UpdateLoopAnimation();
    }

    /// <summary>
    /// First purchase step. The play button and rankings are hidden and the play button's input is
    /// locked. The current-difficulty button is shown, plus the all-difficulty button when
    /// m_musicBM_Diff is CUR_DIFF_AND_ALL. ButtonEvent_BM_SelectDifficulty acts only while this
    /// state is current.
    /// </summary>
    void st_live_buy__select_diff()
    {
        if (m_bFirstFrame)
        {
            rsqApplication.I.TUX.UnlockBackMove();
            
            ClearLoopAni();

            SetAni_LiveLoop_Common();
            SetAni_LiveLoop_BM_Diff();

            // InitButtonState runs after the state change, so GetObjState already reads this state
            // and it unlocks the two difficulty-purchase buttons.
            InitButtonState(true);

            circle1_Play.Hide();
            circle2_Play.Hide();
            button_Play.UnlockRender();
            button_Play.Hide();
            button_Play.LockUI();

            LockGroup.Show(true);

            for (int i = 0; i < rankingGroup.Length; i++)
            {
                rankingGroup[i].Hide();
            }
            
            if (m_musicBM_Diff == PURCHASE_DIFF_BM.ONLY_CUR_DIFF)
            {
                BMGroup_AllDiff.UnlockRender();
                BMGroup_AllDiff.Hide();
            }
            else
            {
                BMGroup_AllDiff.UnlockRender();
                BMGroup_AllDiff.Show(true);
            }
            
            BMGroup_CurDiff.UnlockRender();
            BMGroup_CurDiff.Show(true);

            ranking_MyRank.UnlockRender();
            ranking_MyRank.Hide();

            BMGroup_WithCubic.Hide();
            BMGroup_WithNote.Hide();

            BuyProcessingGroup.Hide();

            m_nextScene = NEXT_SCENE.NONE;

            m_bNextLoadingMove = false;
            m_nextLoading = 0;
            m_prevLoading = 0;
            m_curLoading = 0;

            loadingGroup.SetRelativeAlpha(0.0f);
                        
            Play_AllLoopAni();
        }

        UpdateLoopAnimation();
    }

    /// <summary>
    /// Second purchase step. It hides the difficulty-purchase buttons and shows the note and/or
    /// cubic button, each labelled with the price for the scope chosen in step one.
    /// ButtonEvent_BM_SelectWay acts only while this state is current.
    /// </summary>
    void st_live_buy__select_purchase_way()
    {
        if (m_bFirstFrame)
        {
            rsqApplication.I.TUX.UnlockBackMove();
            
            ClearLoopAni();

            SetAni_LiveLoop_Common();
            SetAni_LiveLoop_BM_Way();

            InitButtonState(true);

            circle1_Play.Hide();
            circle2_Play.Hide();
            button_Play.UnlockRender();
            button_Play.Hide();
            button_Play.LockUI();

            for (int i = 0; i < rankingGroup.Length; i++)
            {
                rankingGroup[i].Hide();
            }

            ranking_MyRank.UnlockRender();
            ranking_MyRank.Hide();

            LockGroup.Hide(true);

            BMGroup_AllDiff.Hide();
            BMGroup_CurDiff.Hide();

            BuyProcessingGroup.Hide();

            // The cubic button is offered for NOTE_AND_CUBIC and ONLY_CUBIC; the next block offers
            // the note button for NOTE_AND_CUBIC and ONLY_NOTE.
            if (((m_musicBM_Way == PURCHASE_WAY_BM.NOTE_AND_CUBIC) || (m_musicBM_Way == PURCHASE_WAY_BM.ONLY_CUBIC)))
            {
                BMGroup_WithCubic.UnlockRender();
                BMGroup_WithCubic.Show(true);
                btnText_BM_Price_Cubic.UnlockRender();
                btnText_BM_Price_Cubic.Show(true);
                // Choosing ALL shows the pack price and any single difficulty shows the
                // per-difficulty price. For example, m_price_All = {300, 30} labels the note
                // button 300 and the cubic button 30.
                if (m_nextPurchase_Diff == PURCHASE_DIFF.ALL)
                {
                    btnText_BM_Price_Cubic.SetText(m_price_All[1] + string.Empty);
                }
                else
                {
                    btnText_BM_Price_Cubic.SetText(m_price_PerDiff[1] + string.Empty);
                }
            }
            else
            {
                BMGroup_WithCubic.Hide();
            }

            if (((m_musicBM_Way == PURCHASE_WAY_BM.NOTE_AND_CUBIC) || (m_musicBM_Way == PURCHASE_WAY_BM.ONLY_NOTE)))
            {
                BMGroup_WithNote.UnlockRender();
                BMGroup_WithNote.Show(true);
                btnText_BM_Price_Note.UnlockRender();
                btnText_BM_Price_Note.Show(true);
                if (m_nextPurchase_Diff == PURCHASE_DIFF.ALL)
                {
                    btnText_BM_Price_Note.SetText(m_price_All[0] + string.Empty);
                }
                else
                {
                    btnText_BM_Price_Note.SetText(m_price_PerDiff[0] + string.Empty);
                }
            }
            else
            {
                BMGroup_WithNote.Hide();
            }

            // Both buttons split Left (note) and Right (cubic), and a single button sits at
            // Center. Each moved button then has SetTouchAreaPosition called after its SetPos.
            if (m_musicBM_Way == PURCHASE_WAY_BM.NOTE_AND_CUBIC)
            {
                BMGroup_WithCubic.SetPos(btnPos_BM_Way_Right);
                BMGroup_WithNote.SetPos(btnPos_BM_Way_Left);

                BMGroup_WithCubic.UnlockUI();
                BMGroup_WithNote.UnlockUI();

                button_BM_WithCubic.SetTouchAreaPosition();
                button_BM_WithNote.SetTouchAreaPosition();
            }
            else if (m_musicBM_Way == PURCHASE_WAY_BM.ONLY_CUBIC)
            {
                BMGroup_WithCubic.SetPos(btnPos_BM_Way_Center);

                BMGroup_WithCubic.UnlockUI();

                button_BM_WithCubic.SetTouchAreaPosition();
            }
            else if (m_musicBM_Way == PURCHASE_WAY_BM.ONLY_NOTE)
            {
                BMGroup_WithNote.SetPos(btnPos_BM_Way_Center);

                BMGroup_WithNote.UnlockUI();

                button_BM_WithNote.SetTouchAreaPosition();
            }

            

            m_nextScene = NEXT_SCENE.NONE;
            
            m_bNextLoadingMove = false;
            m_nextLoading = 0;
            m_prevLoading = 0;
            m_curLoading = 0;

            loadingGroup.SetRelativeAlpha(0.0f);
                        
            Play_AllLoopAni();
        }

        UpdateLoopAnimation();
    }

    /// <summary>
    /// Entered when the player's level is below the difficulty's unlock level. Every purchase group
    /// and the play button are hidden and input-locked, and LockGroup is shown. Only the difficulty
    /// tabs and the delete button stay usable through InitButtonState.
    /// </summary>
    void st_live_lock()
    {
        if (m_bFirstFrame)
        {
            rsqApplication.I.TUX.UnlockBackMove();

            ClearLoopAni();

            SetAni_LiveLoop_Common();
            SetAni_LiveLoop_Lock();

            LockGroup.Show(true);

            InitButtonState(true);

            BMGroup_AllDiff.UnlockRender();
            BMGroup_CurDiff.UnlockRender();
            BMGroup_WithCubic.UnlockRender();
            BMGroup_WithNote.UnlockRender();

            BMGroup_AllDiff.Hide(true);
            BMGroup_CurDiff.Hide(true);
            BMGroup_WithCubic.Hide(true);
            BMGroup_WithNote.Hide(true);

            BMGroup_AllDiff.LockUI();
            BMGroup_CurDiff.LockUI();
            BMGroup_WithCubic.LockUI();
            BMGroup_WithNote.LockUI();

            BuyProcessingGroup.UnlockRender();
            BuyProcessingGroup.Hide(true);

            circle1_Play.Hide();
            circle2_Play.Hide();
            button_Play.UnlockRender();
            button_Play.Hide();
            button_Play.LockUI();


            for (int i = 0; i < rankingGroup.Length; i++)
            {
                rankingGroup[i].Hide();
            }

            ranking_MyRank.UnlockRender();
            ranking_MyRank.Hide();

            m_nextScene = NEXT_SCENE.NONE;
            
            loadingGroup.SetRelativeAlpha(0.0f);
                        
            Play_AllLoopAni();
        }

        UpdateLoopAnimation();
    }

    /// <summary>
    /// Entered from ButtonEvent_Play after loadProc.StartLoading. The first frame shows the bar at
    /// 0 and locks back navigation. Later frames poll loadProc, animate the bar and update the
    /// status line.
    /// </summary>
    void st_wait_loading()
    {
        if (m_bFirstFrame)
        {
            m_curLoading = 0;
            loadingGroup.UnlockRender();
            loadingGroup.Show(true);
            loadingGroup.SetRelativeAlpha(0.3f);
            SetLoadingBar(0f, true);

            downloadingStatusText.Show(true);
            downloadingStatusText.SetText("로딩을 시작합니다.");
            rsqApplication.I.TUX.LockBackMove();
        }
        else
        {
            // Any return type other than LOADING ends the wait. LOADING_COMPLETE moves to the
            // final fill animation with MAIN_GAME queued. Every other result returns to
            // ST_LIVE_PLAY, whose first frame hides the bar again. Both paths clear m_bLoading so
            // Play can be pressed again.
            if (loadProc.GetLoadingReturnType() != scnTUX_SubProc_MusicLoading.LOAD_RETURN_TYPE.LOADING)
            {
                // 로딩을 완전히 종료한다.
                if (loadProc.GetLoadingReturnType() == scnTUX_SubProc_MusicLoading.LOAD_RETURN_TYPE.LOADING_COMPLETE)
                {
                    // The loader's own progress fills only the first 70% of the bar;
                    // st_ani_loading_last then slides it from there to 100%.
                    SetLoadingBar(0.7f, false);
                    downloadingStatusText.SetText("로딩 완료 중입니다. [70%]");
                    m_nextScene = NEXT_SCENE.MAIN_GAME;
                    ChangeObjState((int)STATE.ST_ANI_LOADING_LAST);
                }
                else
                {
                    ChangeObjState((int)STATE.ST_LIVE_PLAY);
                }

                m_bLoading = false;
            }
            else
            {
                // The progress is scaled to 70% of the bar. A percent of 0.5 gives a fill of 0.35
                // and the text "[35%]". The int cast truncates, so 0.999 reads 69%, not 70%.
                SetLoadingBar(loadProc.GetLoadingPercent() * 0.7f, false);
                string status = string.Empty;
                // A sub-status not listed leaves status empty, so only the bracketed percentage is
                // shown.
                switch (loadProc.GetLoadingSubStatus())
                {
                    case scnTUX_SubProc_MusicLoading.LOADING_SUB_STATUS.WAIT:
                        status = "로딩을 시작합니다.";
                        break;
                    case scnTUX_SubProc_MusicLoading.LOADING_SUB_STATUS.REQUEST_DOWNLOADING:
                        status = "다운로드를 준비하고 있습니다.";
                        break;
                    case scnTUX_SubProc_MusicLoading.LOADING_SUB_STATUS.DOWNLOADING:
                        status = "다운로드 중입니다.";
                        break;
                    case scnTUX_SubProc_MusicLoading.LOADING_SUB_STATUS.SAVE_DOWNLOADED_FILE:
                        status = "다운로드된 파일을 저장하고 있습니다.";
                        break;
                    case scnTUX_SubProc_MusicLoading.LOADING_SUB_STATUS.LOADING:
                        status = "음악 파일을 열고 있습니다.";
                        break;
                    case scnTUX_SubProc_MusicLoading.LOADING_SUB_STATUS.FINAL_LOADING:
                        status = "게임을 준비 중입니다.";
                        break;
                    case scnTUX_SubProc_MusicLoading.LOADING_SUB_STATUS.END:
                        status = "로딩 완료 중입니다.";
                        break;
                }

                downloadingStatusText.SetText(status + " [" + (int)((loadProc.GetLoadingPercent() * 0.7f) * 100) + "%]");
            }            
        }
    }

    /// <summary>
    /// The first frame opens a yes/no popup when the song's pack file exists in the documents
    /// folder, or an info popup when it does not. Later frames wait for the popup's answer and then
    /// return to ST_LIVE_PLAY.
    /// </summary>
    void st_file_delete()
    {
        if (m_bFirstFrame)
        {
            rsqFileMusicUnit target = rsqFileMusicPack.I.GetMusicUnit(rsqGameData.I.GetMusicID());

            if (rsqResource.I.IsFileExistInDocumentsFolder(target.GetPackName()))
            {
                rsqApplication.I.NATIVE.Create_Popup_Yes_No("파일 복구", target.m_title + " 파일을 복구합니다.\n구입, 플레이 정보는 유지됩니다.", rsqStringTable.I.GetText("공통_확인"), rsqStringTable.I.GetText("공통_취소"));
            }
            else
            {
                rsqApplication.I.NATIVE.Create_Popup_Info("파일 복구", "음악 파일이 없습니다.", rsqStringTable.I.GetText("공통_확인"));
            }
        }
        else
        {
            // Once the popup is no longer PROCESSING, the pack file is deleted only if it still
            // exists and the answer was not POPUP_NO. On the info-popup path the existence check
            // already fails, so nothing is deleted.
            if (rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING)
            {
                rsqFileMusicUnit target = rsqFileMusicPack.I.GetMusicUnit(rsqGameData.I.GetMusicID());

                if (rsqResource.I.IsFileExistInDocumentsFolder(target.GetPackName()) && rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.POPUP_NO)
                {
                    rsqResource.I.DeleteExistFileInDocumentsFolder(target.GetPackName());                    
                }

                ChangeObjState((int)STATE.ST_LIVE_PLAY);
            }
        }
    }

    /// <summary>
    /// Purchase request. The first frame resolves the content ID and buy type from the two step
    /// choices and checks the local balance. It sends the request only if the balance covers the
    /// price; otherwise it goes straight to the result popup. Later frames poll the native request
    /// status.
    /// </summary>
    void st_wait_buy()
    {        
        if (m_bFirstFrame)
        {
            rsqApplication.I.TUX.LockBackMove();

            bool bRequestBuy = false;
            rsqFileMusicUnit target = rsqFileMusicPack.I.GetMusicUnit(m_MID);

            // ALL buys under the song's own MID; a single difficulty uses that difficulty's entry
            // of m_MID_PerDiff.
            if (m_nextPurchase_Diff == PURCHASE_DIFF.ALL)
            {
                m_buyMusic__ContentID = target.GetMID();

                if (m_nextPurchase_Way == PURCHASE_WAY.WITH_CUBIC)
                {
                    m_buyMusic__BuyType = BUY_TYPE__WITH_CUBIC;

                    // The check is price <= balance, so a zero event price passes with any balance
                    // of zero or more. With a note price of 300 and USER_NOTE of 250, no request
                    // is sent and the result becomes NOT_ENOUGH_NOTE.
                    if (m_price_All[1] <= rsqFileSaveData.I.USER_CUBIC)
                    {
                        bRequestBuy = true;
                    }
                }
                else
                {
                    m_buyMusic__BuyType = BUY_TYPE__WITH_NOTE;

                    if (m_price_All[0] <= rsqFileSaveData.I.USER_NOTE)
                    {
                        bRequestBuy = true;
                    }
                }
            }
            else // PER
            {
                switch (m_nextPurchase_Diff)
                {
                    case PURCHASE_DIFF.EASY:
                        m_buyMusic__ContentID = target.m_MID_PerDiff[0];
                        break;
                    case PURCHASE_DIFF.NORMAL:
                        m_buyMusic__ContentID = target.m_MID_PerDiff[1];
                        break;
                    case PURCHASE_DIFF.HARD:
                        m_buyMusic__ContentID = target.m_MID_PerDiff[2];
                        break;
                }

                if (m_nextPurchase_Way == PURCHASE_WAY.WITH_CUBIC)
                {
                    m_buyMusic__BuyType = BUY_TYPE__WITH_CUBIC;

                    if (m_price_PerDiff[1] <= rsqFileSaveData.I.USER_CUBIC)
                    {
                        bRequestBuy = true;
                    }
                }
                else
                {
                    m_buyMusic__BuyType = BUY_TYPE__WITH_NOTE;

                    if (m_price_PerDiff[0] <= rsqFileSaveData.I.USER_NOTE)
                    {
                        bRequestBuy = true;
                    }
                }
            }

            // Both save files are written on this first frame whether or not the request goes out.
            rsqFileSaveData.I.Save();
            rsqFileMusicPack.I.Save();


            if (bRequestBuy)
            {
                rsqApplication.I.NATIVE.RequestBuyMusic(m_buyMusic__ContentID, m_buyMusic__BuyType);

                BMGroup_AllDiff.Hide();
                BMGroup_CurDiff.Hide();

                BMGroup_WithCubic.Hide();
                BMGroup_WithNote.Hide();

                circle1_Play.Hide();
                circle2_Play.Hide();
                button_Play.UnlockRender();
                button_Play.Hide();
                button_Play.LockUI();

                for (int i = 0; i < rankingGroup.Length; i++)
                {
                    rankingGroup[i].Hide();
                }

                BuyProcessingGroup.UnlockRender();
                BuyProcessingGroup.Show(true);
                BuyProcessingText.SetText("결제 처리 중입니다.\n잠시 기다려주세요.");
            }
            else
            {
                if (m_nextPurchase_Way == PURCHASE_WAY.WITH_CUBIC)
                {
                    m_buyResult = BUY_RESULT.NOT_ENOUGH_CUBIC;
                }
                else
                {
                    m_buyResult = BUY_RESULT.NOT_ENOUGH_NOTE;
                }

                ChangeObjState((int)STATE.ST_BUY_RESULT);
            }
        }
        else
        {
            // Only COMPLETE and FAIL end the wait; any other status keeps the processing panel up
            // for another frame.
            if (rsqApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE)
            {
                BuyProcessingGroup.UnlockRender();
                BuyProcessingGroup.Hide();

                // 결과를 처리한다.
                m_buyResult = BUY_RESULT.COMPLETE;

                rsqFileMusicUnit target = rsqFileMusicPack.I.GetMusicUnit(m_MID);
                
                // The purchase is recorded locally for the bought scope, so the ReloadMusicData in
                // st_buy_result sees the current difficulty as PURCHASED and switches to
                // ALREADY_PURCHASE.
                switch (m_nextPurchase_Diff)
                {
                    case PURCHASE_DIFF.EASY:
                        target.m_purchaseWay[0] = SONG_PURCHASE_WAY.PURCHASED;
                        break;
                    case PURCHASE_DIFF.NORMAL:
                        target.m_purchaseWay[1] = SONG_PURCHASE_WAY.PURCHASED;
                        break;
                    case PURCHASE_DIFF.HARD:
                        target.m_purchaseWay[2] = SONG_PURCHASE_WAY.PURCHASED;
                        break;
                    case PURCHASE_DIFF.ALL:
                        target.m_purchaseWay[0] = SONG_PURCHASE_WAY.PURCHASED;
                        target.m_purchaseWay[1] = SONG_PURCHASE_WAY.PURCHASED;
                        target.m_purchaseWay[2] = SONG_PURCHASE_WAY.PURCHASED;
                        break;
                }

                rsqFileMusicPack.I.Save();

                // The server balance is fetched in the background; UpdateUserPoint applies it
                // whenever the reply arrives, independent of the state flow.
                rsqPacket packet = new rsqPacket_send_GET_USER_POINT();
                rsqApplication.I.NATIVE.BackgroundNetworking(
                    packet, 
                    NETWORK_PACKET_TYPE.GET_USER_POINT, 
                    UpdateUserPoint);

                ChangeObjState((int)STATE.ST_BUY_RESULT);
            }
            else if (rsqApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL)
            {
                BuyProcessingGroup.UnlockRender();
                BuyProcessingGroup.Hide();

                // 결과를 처리힌다.
                m_buyResult = BUY_RESULT.NETWORK_ERROR;

                ChangeObjState((int)STATE.ST_BUY_RESULT);
            }
        }
    }

    /// <summary>
    /// Replaces the local cubic and note balances with the server's values and reports the change
    /// as deltas. If the balance was 100 cubics before and the server says 70, Event_UserInfoUpdate
    /// gets -30 for cubics.
    /// </summary>
    void UpdateUserPoint(rsqPacket recvPacket)
    {
        try
        {
            int prevCubic = rsqFileSaveData.I.USER_CUBIC;
            int prevNote = rsqFileSaveData.I.USER_NOTE;

            rsqPacket_recv_GET_USER_POINT recv = (rsqPacket_recv_GET_USER_POINT)recvPacket;

            rsqFileSaveData.I.SetServerCubic((int)recv.cubic);
            rsqFileSaveData.I.SetServerNote(recv.point);

            rsqApplication.I.TUX.Event_UserInfoUpdate(0, ((int)recv.cubic) - prevCubic, ((int)recv.point) - prevNote);
            rsqFileSaveData.I.Save();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// The first frame turns m_buyResult into a title and message for an info popup. When the popup
    /// is dismissed, ReloadMusicData recomputes the purchase state and the screen returns to play
    /// on COMPLETE, or to the difficulty-purchase step otherwise.
    /// </summary>
    void st_buy_result()
    {
        if (m_bFirstFrame)
        {
            string title = string.Empty;
            string msg = string.Empty;
            switch (m_buyResult)
            {
                case BUY_RESULT.COMPLETE:
                    title = "구입 성공";
                    msg = "음악을 성공적으로 구입하였습니다.";
                    break;
                case BUY_RESULT.NOT_ENOUGH_NOTE:
                    title = "구입 실패";
                    msg = "음표가 부족하여 구입할 수가 없습니다.";
                    break;
                case BUY_RESULT.NOT_ENOUGH_CUBIC:
                    title = "구입 실패";
                    msg = "큐빅이 부족하여 구입할 수가 없습니다.";
                    break;
                case BUY_RESULT.GUEST_USER:
                    title = "구입 실패";
                    msg = "체험 중에는 음악을 구입할 수 없습니다.\n[메뉴->넷마블S]에서 정식 계정으로 전환하세요.";
                    break;
                // NETWORK_ERROR and any unlisted value share this message.
                default:
                    title = "구입 실패";
                    msg = "네트워크 에러가 발생했습니다.";
                    break;
            }

            rsqApplication.I.NATIVE.Create_Popup_Info(
                title,
                msg,
                "확인");
        }

        if (rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING)
        {
            ReloadMusicData();
            if (m_buyResult == BUY_RESULT.COMPLETE)
            {
                ChangeObjState((int)STATE.ST_LIVE_PLAY);
            }
            else
            {
                ChangeObjState((int)STATE.ST_LIVE_BUY__SELECT_DIFF);
            }
        }
    }

    /// <summary>
    /// Stops all native network work once, then plays the base live-out animation and enters
    /// ST_LIVE_OUT, which acts on whatever m_nextScene holds.
    /// </summary>
    void st_ani_out()
    {
        if (m_bFirstFrame)
        {
            rsqApplication.I.NATIVE.StopAllNetworkProcess();
        }

        CalculateBasicAnimation_LiveOut(Time.deltaTime);
        if (m_bAniComplete)
        {
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
    }

    /// <summary>
    /// Final bar animation after a completed load. Over one second it slides the fill from the
    /// current value (about 0.7) to 1.0, updating the percentage text each frame, then restores the
    /// full scale and enters ST_LIVE_OUT with MAIN_GAME queued.
    /// </summary>
    void st_ani_loading_last()
    {
        if (m_bFirstFrame)
        {
            m_tLastLoadingAni = 0.0f;
            m_tLastLoad_Prev = m_curLoading;            
            m_tLastLoad_Alpha = rsqFunc.Interpolation(m_alphaLoading_Prev, m_alphaLoading_Next, m_curLoading, 1.0f);            
        }

        m_tLastLoadingAni += Time.deltaTime;

        if (m_tLastLoadingAni < m_tLastLoadingAni_Length)
        {
            Vector3 loadingGaugeScale = m_loadingBarOrgScale;

            // t runs from 0 to just under 1 during the slide, and Interpolation_Acc maps it onto
            // the range from m_tLastLoad_Prev to 1.0.
            float t = (m_tLastLoadingAni / m_tLastLoadingAni_Length);
            float percent = rsqFunc.Interpolation_Acc(m_tLastLoad_Prev, 1.0f, t, 1.0f, -1.0f);

            loadingGaugeScale.x *= percent;
            loadingGroup.SetScale(loadingGaugeScale);            

            downloadingStatusText.SetText("로딩 완료 중입니다. [" + (int)(percent * 100) + "%]");
        }
        else
        {
            loadingGroup.SetScale(m_loadingBarOrgScale);
            downloadingStatusText.SetText("게임을 시작합니다. 잠시 기다려주세요");
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
    }

    /// <summary>
    /// On its first frame it leaves the screen according to m_nextScene. MAIN_GAME saves data,
    /// clears cached album images, sets single play and changes to the main game level.
    /// SELECT_MUSIC hides the bar, clears album images and returns to the song list tinted for the
    /// current difficulty.
    /// </summary>
    void st_live_out()
    {
        if (m_bFirstFrame)
        {
            if (m_nextScene == NEXT_SCENE.MAIN_GAME)
            {
                // Adds memory pressure and forces a garbage collection before the next screen is
                // loaded.
                System.GC.AddMemoryPressure(rsqDefine.MEMORY_COLLETOR_SIZE);
                System.GC.Collect();

                rsqSoundManager.I.SetMenuBgmStop();
                rsqFileSaveData.I.Save();
                rsqFileSystem.I.Save();
                rsqFileAlbumImagePack.I.ClearAll();
                rsqGameData.I.SetTutorialMode(false);
                rsqGameData.I.SetGameMode(GAME_MODE.SINGLIE_PLAY);

                rsqApplication.I.ChangeAppState(this, rsqDefine.LEVEL__MAIN_GAME);
            }
            else if (m_nextScene == NEXT_SCENE.SELECT_MUSIC)
            {
                loadingGroup.UnlockRender();
                loadingGroup.Hide(true);

                System.GC.AddMemoryPressure(rsqDefine.MEMORY_COLLETOR_SIZE);
                System.GC.Collect();
                
                rsqFileAlbumImagePack.I.ClearAll();

                TUX_GLOBAL__COLOR_TYPE toColor = TUX_GLOBAL__COLOR_TYPE.DEFAULT;

                // Each difficulty maps to its song-list color; any other value keeps DEFAULT.
                switch (rsqGameData.I.GetCurrentBMSDifficulty())
                {
                    case BMS_DIFFICULTY.EASY:
                        toColor = TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__ROOKIE;
                        break;
                    case BMS_DIFFICULTY.NORMAL:
                        toColor = TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__SENIOR;
                        break;
                    case BMS_DIFFICULTY.HARD:
                        toColor = TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__MASTER;
                        break;
                }

                rsqApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.SONG_LIST, TUX_MENU_MOVE_TOWARD.BACKWARD, toColor);
            }
            else
            {
            }
        }
    }

    // ------------------------------------------------------------- //
    // TUX Overrider Func.
    // ------------------------------------------------------------- //
    public override void InitProc()
    {
        // Widens the loading bar for screens wider than 3:2. At a 16:9 size the ratio is about
        // 1.778, so the bar's x-scale is multiplied by about 1.185. The result is stored as the
        // full-bar scale that every later fill multiplies.
        Vector3 loadingBarScale = loadingGroup.GetScale();
        float currentRatio = ((float)rsqDefine.SCREEN_WIDTH / (float)rsqDefine.SCREEN_HEIGHT);
        float originalRatio = 1.5f;

        loadingBarScale.x *= (currentRatio / originalRatio);
        loadingGroup.SetScale(loadingBarScale);
        m_loadingBarOrgScale = loadingBarScale;
    }

    /// <summary>
    /// Recomputes the song data first because st_ani_in branches on m_musicBM_Way and animates
    /// m_visibleDiffGraphic, the rank icons and the level icons set by ReloadMusicData.
    /// </summary>
    public override void StartLiveInAni()
    {
        ReloadMusicData();

        m_mainGroup.SetRelativeAlpha(0);

        ClearCustomAni();
        ClearLoopAni();

        m_bAniComplete = false;
        ChangeObjState((int)STATE.ST_ANI_IN);
    }

    public override void StartLiveOutAni()
    {
        m_bAniComplete = false;
        ChangeObjState((int)STATE.ST_ANI_OUT);
    }

    /// <summary>
    /// Skips the intro and goes straight to the playable state, relying on SetAni_LiveLoop_Common
    /// to snap elements to their final look.
    /// </summary>
    public override void StartDirect()
    {
        ChangeObjState((int)STATE.ST_LIVE_PLAY);
    }
    
    // ------------------------------------------------------------- //
    // Proc Functions.
    // ------------------------------------------------------------- //
    private void UpdateLoadedMusicThumb(Texture2D texture, object loadKey)
    {
        // Callback for an album texture that finishes loading later. The texture is applied only
        // if its load key still matches the current song's MID, so a late texture from another
        // song is ignored.
        try
        {
            rsqFileMusicUnit target = rsqFileMusicPack.I.GetMusicUnit(rsqGameData.I.GetMusicID());

            if (loadKey.ToString() == target.GetMID())
            {
                rsqTUX_Graphic album = (rsqTUX_Graphic)albumGroup.GetChildTUXObject("AlbumImage");
                album.SetTexture(texture);
            }
        }
        catch (System.Exception)
        {
        }
    }

    
    
    /// <summary>
    /// 데이터를 초기화 한다.
    /// </summary>
    public override void ReadyProcData()
    {
        // Registers the button callbacks, fills the album, title and singer from the current song,
        // and then runs ReloadMusicData for everything that depends on difficulty.
        try 
        {
            button_Play.SetEventCall(ButtonEvent_Play);
            button_Delete.SetEventCall(ButtonEvent_DelectMusic);

            rsqFileMusicUnit target = rsqFileMusicPack.I.GetMusicUnit(rsqGameData.I.GetMusicID());

            for(int i = 0; i < 3; i++)
            {
                buttonDifficultyTab[i].SetEventCall(ButtonEvent_ChangeDifficulty);
            }

            {// bomb mode.
                button_BM_AllDiff.SetEventCall(ButtonEvent_BM_SelectDifficulty);
                button_BM_CurDiff.SetEventCall(ButtonEvent_BM_SelectDifficulty);

                button_BM_WithCubic.SetEventCall(ButtonEvent_BM_SelectWay);
                button_BM_WithNote.SetEventCall(ButtonEvent_BM_SelectWay);
            }

            group_MusicInfo.UnlockRender();
            group_MusicInfo.Hide();

            albumGroup.Show(true);
            rsqTUX_Graphic album = (rsqTUX_Graphic)albumGroup.GetChildTUXObject("AlbumImage");
            // GetAlbum returns a texture to use now and receives UpdateLoadedMusicThumb with the
            // MID as key to swap in a loaded one later.
            album.SetTexture(rsqFileAlbumImagePack.I.GetAlbum(target, UpdateLoadedMusicThumb, target.GetMID()));

            infoTextGroup.Show(true);
            ((rsqTUX_Text)infoTextGroup.GetChildTUXObject("MusicInfoText_Title")).SetText(target.m_title);
            ((rsqTUX_Text)infoTextGroup.GetChildTUXObject("MusicInfoText_Singer")).SetText(target.m_singer);

            ReloadMusicData();
        }
        catch (System.Exception)
        {            
        }
    }

    // ------------------------------------------------------------- //
    // Ani Setting.
    // ------------------------------------------------------------- //
    private void SetAni_LiveIn_Common()
    {
        // Main.
        AddCustomAni(rsqTUX_AnimationUnit.Create(group_BG)
            .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.2f, 0.3f), 0.0f, 1.0f)
            .AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0.2f, 0.3f, -1), 0.05f, 1.0f));
                
        // 음악 버튼 그룹 연출.
        float t = 0.5f;
        // The difficulty graphics and tabs fade in staggered: the first timer argument goes 0.5,
        // 0.6, 0.7 for the three tabs, with t2 as the second argument for all of them.
        float t2 = 0.3f;

        for (int i = 0; i < 3; i++)
        {
            // Animates whichever on or off image ReloadMusicData recorded as visible for tab i.
            AddCustomAni(rsqTUX_AnimationUnit.Create(m_visibleDiffGraphic[i])
                .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_AccCurve(t, t2, -1), 0.0f, 1.0f));

            AddCustomAni(rsqTUX_AnimationUnit.Create(buttonDifficultyTab[i])
                .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_AccCurve(t, t2, -1), 0.0f, 1.0f));

            t += 0.1f;
        }

        AddCustomAni(rsqTUX_AnimationUnit.Create(button_Delete)            
            .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0.4f, 0.2f, 1), 0.0f, 1.0f)
            .AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(0.4f, 0.2f, 0.9f, 1.3f), 0.5f, 1.0f));
                
        // 음악 앨범 연출.
        AddCustomAni(rsqTUX_AnimationUnit.Create(albumGroup)            
            .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0.0f, 0.6f, 1), 0.0f, 1.0f)
            .AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0.0f, 0.6f, 1), 2.0f, 1.0f));

        // 음악 제목, 가수.
        AddCustomAni(rsqTUX_AnimationUnit.Create(text_musicTitle)            
            .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0.1f, 0.4f, 1), 0.0f, 1.0f)
            .AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0.1f, 0.4f, 1), 2.0f, 1.0f));

        AddCustomAni(rsqTUX_AnimationUnit.Create(text_musicSinger).AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0.2f, 0.4f, 1), 0.0f, 1.0f)
            .AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0.2f, 0.4f, 1), 1.3f, 1.0f));

        // 레벨 아이콘.
        t = 0.2f;
        t2 = 0.4f;
        // Level icons spin in from 170 degrees on z to 0, keeping the 180-degree y turn that
        // SetAni_LiveLoop_Common also uses.
        Quaternion angleS = Quaternion.Euler(new Vector3(0, 180, 170));
        Quaternion angleE = Quaternion.Euler(new Vector3(0, 180, 0));

        // Icons are staggered by 0.05, so the tenth icon starts at 0.2 + 9 * 0.05 = 0.65 while
        // sliding from its Prev tag to its Next tag.
        for (int i = 0; i < m_level; i++)
        {
            AddCustomAni(rsqTUX_AnimationUnit.Create(levelIcon[i])
                .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(t, 0.2f), 0.0f, 1.0f)
                .AddAni_Rotate(rsqTUX_AnimationUnit.MakeTimer_AccCurve(t, t2, -1), angleS, angleE)
                .AddAni_Translate(rsqTUX_AnimationUnit.MakeTimer_AccCurve(t, t2, -1), levelIconPos_Prev[i], levelIconPos_Next[i])
            );

            t += 0.05f;
        }

        // 랭크 아이콘.
        if (m_currentRankIcon != null)
        {
            AddCustomAni(rsqTUX_AnimationUnit.Create(m_currentRankIcon)
                .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.3f, 0.3f), 0.0f, 1.0f)
                .AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0.3f, 0.3f, -1), 1.5f, 1.0f)
            );
        }

        if (m_currentAllcomboIcon != null)
        {
            AddCustomAni(rsqTUX_AnimationUnit.Create(m_currentAllcomboIcon)                
                .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.6f, 0.3f), 0.0f, 1.0f)
            );
        }
        
        // 최고 기록.
        AddCustomAni(rsqTUX_AnimationUnit.Create(exist_HighCombo)
            .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.4f, 0.2f), 0.0f, 1.0f));

        AddCustomAni(rsqTUX_AnimationUnit.Create(exist_HighScore)
            .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.4f, 0.2f), 0.0f, 1.0f));
    }

    private void SetAni_LiveIn_Play()
    {
        // 플레이 버튼.
        AddCustomAni(rsqTUX_AnimationUnit.Create(button_Play)
            .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.4f, 0.3f), 0.0f, 1.0f)
            .AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(0.4f, 0.3f, 0.9f, 1.3f), 0.2f, 1.0f));

        AddCustomAni(rsqTUX_AnimationUnit.Create(circle1_Play)
            .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.6f, 0.3f), 0.0f, 1.0f)
            .AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0.6f, 0.4f, -1), 2.0f, 1.0f));
        AddCustomAni(rsqTUX_AnimationUnit.Create(circle2_Play)
            .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.4f, 0.3f), 0.0f, 0.3f)
            .AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0.4f, 0.4f, -1), 0.5f, 1.2f));

        // The ranking rows are staggered by 0.2, so their timers start at 0.4, 0.6 and 0.8.
        float a = 0;
        for (int i = 0; i < rankingGroup.Length; i++)
        {
            rankingGroup[i].Show(true);
            AddCustomAni(rsqTUX_AnimationUnit.Create(rankingGroup[i])
                .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.4f + a, 0.3f), 0.0f, 0.3f)
                .AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0.4f + a, 0.4f, -1), 0.5f, 1.0f));

            a += 0.2f;
        }
    }


    /// <summary>
    /// Fades in the current-difficulty purchase button, and the all-difficulty one only when it is
    /// offered.
    /// </summary>
    private void SetAni_LiveIn_BM_Diff()
    {
        AddCustomAni(rsqTUX_AnimationUnit.Create(BMGroup_CurDiff)
                .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.4f, 0.3f), 0.0f, 1.0f));

        if (m_musicBM_Diff == PURCHASE_DIFF_BM.CUR_DIFF_AND_ALL)
        {
            AddCustomAni(rsqTUX_AnimationUnit.Create(BMGroup_AllDiff)
                .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.6f, 0.3f), 0.0f, 1.0f));
        }
    }

    private void SetAni_LiveIn_BM_Way()
    {
        if (((m_musicBM_Way == PURCHASE_WAY_BM.NOTE_AND_CUBIC) || (m_musicBM_Way == PURCHASE_WAY_BM.ONLY_CUBIC)))
        {
            AddCustomAni(rsqTUX_AnimationUnit.Create(BMGroup_WithCubic)
                .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.4f, 0.4f), 0.0f, 1.0f));
        }

        if (((m_musicBM_Way == PURCHASE_WAY_BM.NOTE_AND_CUBIC) || (m_musicBM_Way == PURCHASE_WAY_BM.ONLY_NOTE)))
        {
            AddCustomAni(rsqTUX_AnimationUnit.Create(BMGroup_WithNote)
                .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.5f, 0.4f), 0.0f, 1.0f));
        }
    }

    /// <summary>
    /// The lock icon and its text pop in with an elastic scale from 0.2 to full size.
    /// </summary>
    private void SetAni_LiveIn_Lock()
    {        
        AddCustomAni(rsqTUX_AnimationUnit.Create(LockIcon)
                .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.3f, 0.3f), 0.0f, 1.0f)
                .AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(0.4f, 0.3f, 0.9f, 1.3f), 0.2f, 1.0f));

        AddCustomAni(rsqTUX_AnimationUnit.Create(LockInfoText)
                .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.5f, 0.3f), 0.0f, 1.0f)
                .AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(0.5f, 0.3f, 0.9f, 1.3f), 0.2f, 1.0f));
    }

    /// <summary>
    /// Snaps every element the intro animates to its end values. A live state can be entered
    /// without the intro (StartDirect, or a return from loading, purchase or delete), and its first
    /// frame calls this.
    /// </summary>
    private void SetAni_LiveLoop_Common()
    {
        group_BG.SetRelativeAlpha(1.0f);
        group_BG.SetScale(1.0f);

        for (int i = 0; i < 3; i++)
        {
            m_visibleDiffGraphic[i].SetRelativeAlpha(1.0f);
            buttonDifficultyTab[i].SetRelativeAlpha(1.0f);
        }

        button_Delete.SetRelativeAlpha(1.0f);
        button_Delete.SetScale(1.0f);

        albumGroup.SetRelativeAlpha(1.0f);
        albumGroup.SetScale(1.0f);

        text_musicTitle.SetRelativeAlpha(1.0f);
        text_musicTitle.SetScale_Relative(1.0f);
        text_musicSinger.SetRelativeAlpha(1.0f);
        text_musicSinger.SetScale_Relative(1.0f);

        Quaternion angle = Quaternion.Euler(new Vector3(0, 180, 0));
        for (int i = 0; i < m_level; i++)
        {
            levelIcon[i].SetRelativeAlpha(1.0f);
            levelIcon[i].SetAngle(angle);
            // Level icons are placed at their end tags, where the intro slide would have left
            // them.
            levelIcon[i].SetPos(levelIconPos_Next[i].m_transform.position);
        }

        if (m_currentRankIcon != null)
        {
            m_currentRankIcon.SetRelativeAlpha(1.0f);
            m_currentRankIcon.SetScale_Relative(1.0f);
        }

        if (m_currentAllcomboIcon != null)
        {
            m_currentAllcomboIcon.SetRelativeAlpha(1.0f);
        }

        exist_HighCombo.SetRelativeAlpha(1.0f);
        exist_HighScore.SetRelativeAlpha(1.0f);
    }

    /// <summary>
    /// The two rings pulse with opposite alpha ranges on the same 0.9 period; the ranking rows are
    /// reset to full alpha and scale.
    /// </summary>
    private void SetAni_LiveLoop_Play()
    {
        // 플레이 버튼.
        AddLoopAni(rsqTUX_LoopAni.Create(circle1_Play)
            .AddAni_Scale(rsqTUX_LoopAni.MakerTimer_PingPong_Cos(0.9f), 1.0f, 1.1f)
            .AddAni_Alpha(rsqTUX_LoopAni.MakerTimer_PingPong_Cos(0.9f), 1.0f, 0.0f));

        AddLoopAni(rsqTUX_LoopAni.Create(circle2_Play)
            .AddAni_Scale(rsqTUX_LoopAni.MakerTimer_PingPong_Cos(0.9f), 1.2f, 0.95f)
            .AddAni_Alpha(rsqTUX_LoopAni.MakerTimer_PingPong_Cos(0.9f), 0.3f, 1.0f));

        for (int i = 0; i < rankingGroup.Length; i++)
        {
            rankingGroup[i].Show(true);
            rankingGroup[i].SetRelativeAlpha(1.0f);
            rankingGroup[i].SetScale(1.0f);
        }
    }

    private void SetAni_LiveLoop_BM_Diff()
    {
        BMGroup_CurDiff.SetRelativeAlpha(1.0f);

        if (m_musicBM_Diff == PURCHASE_DIFF_BM.CUR_DIFF_AND_ALL)
        {
            BMGroup_AllDiff.SetRelativeAlpha(1.0f);
        }
    }

    /// <summary>
    /// Sets full alpha only on the price buttons the current purchase state offers.
    /// </summary>
    private void SetAni_LiveLoop_BM_Way()
    {
        if (((m_musicBM_Way == PURCHASE_WAY_BM.NOTE_AND_CUBIC) || (m_musicBM_Way == PURCHASE_WAY_BM.ONLY_CUBIC)))
        {
            BMGroup_WithCubic.SetRelativeAlpha(1.0f);
        }

        if (((m_musicBM_Way == PURCHASE_WAY_BM.NOTE_AND_CUBIC) || (m_musicBM_Way == PURCHASE_WAY_BM.ONLY_NOTE)))
        {
            BMGroup_WithNote.SetRelativeAlpha(1.0f);
        }
    }

    private void SetAni_LiveLoop_Lock()
    {
        LockIcon.SetRelativeAlpha(1.0f);
        LockIcon.SetScale_Relative(1.0f);

        LockInfoText.SetRelativeAlpha(1.0f);
        LockInfoText.SetScale_Relative(1.0f);
    }

    // ------------------------------------------------------------- //
    // Event Receiver.
    // ------------------------------------------------------------- //
    public override void Event_GlobalColorChange(params object[] param)
    {
        // Re-tints the play rings whenever the global color changes, for example after a
        // difficulty switch.
        circle1_Play.SetTintColor(rsqApplication.I.TUX.GLOBAL_COLOR.buttonAuto__Normal);
        circle2_Play.SetTintColor(rsqApplication.I.TUX.GLOBAL_COLOR.buttonAuto__Normal);
    }

    // ------------------------------------------------------------- //
    // Button Event Callback.
    // ------------------------------------------------------------- //
    public void ButtonEvent_Play(params object[] param)
    {
        // param[1] carries the touch state and only a release counts. It is ignored while a load
        // is running or outside ST_LIVE_PLAY, so a second tap cannot start a second load.
        if ((int)param[1] == (int)TOUCH_STATE.UP)
        {
            if (m_bLoading == false && GetObjState() == (int)STATE.ST_LIVE_PLAY)
            {
                // 로딩바 연출 시작.
                loadProc.StartLoading();
                m_bLoading = true;
                loadingGroup.UnlockRender();
                loadingGroup.Show(true);
                SetLoadingBar(0f, true);
                button_Play.UnlockRender();
                button_Play.Hide();
                // The delete and play buttons are locked so nothing can interrupt the load; the
                // next InitButtonState unlocks them again.
                button_Delete.LockUI();
                button_Play.LockUI();

                ChangeObjState((int)STATE.ST_WAIT_LOADING);
            }
        }
    }

    public void ButtonEvent_List(params object[] param)
    {
        if ((int)param[1] == (int)TOUCH_STATE.UP)
        {
            if (m_bLoading == false && GetObjState() == (int)STATE.ST_LIVE_PLAY)
            {
                m_nextScene = NEXT_SCENE.SELECT_MUSIC;
                ChangeObjState((int)STATE.ST_LIVE_OUT);
            }
        }
    }

    public void ButtonEvent_DelectMusic(params object[] param)
    {
        if ((int)param[1] == (int)TOUCH_STATE.UP)
        {
            if (m_bLoading == false && GetObjState() == (int)STATE.ST_LIVE_PLAY)
            {
                // Only reachable from the playable state with no load running.
                ChangeObjState((int)STATE.ST_FILE_DELETE);
            }
        }
    }
    
    /// <summary>
    /// Switches the difficulty from any live state. It stores the choice, reloads all song data for
    /// it, recolors the UI and refreshes the game's music data, then enters the state matching the
    /// new purchase result. In other states the touch is undone by restoring the current tab's
    /// highlight.
    /// </summary>
    public void ButtonEvent_ChangeDifficulty(params object[] param)
    {
        rsqTUX_ButtonGroup group = ((rsqTUX_ButtonGroup)param[0]);
        TOUCH_STATE inputState = (TOUCH_STATE)(int)param[1];

        if (inputState == TOUCH_STATE.UP)
        {
            if (GetObjState() == (int)STATE.ST_LIVE_PLAY
                || GetObjState() == (int)STATE.ST_LIVE_BUY__SELECT_DIFF
                || GetObjState() == (int)STATE.ST_LIVE_BUY__SELECT_PURCHASE_WAY
                || GetObjState() == (int)STATE.ST_LIVE_LOCK)
            {
                BMS_DIFFICULTY nextDiff = BMS_DIFFICULTY.EASY;
                // Tab index equals difficulty: tab 1 is NORMAL, tab 2 is HARD, and anything else
                // falls back to EASY.
                if (group == buttonDifficultyTab[1])
                {
                    nextDiff = BMS_DIFFICULTY.NORMAL;
                }
                else if (group == buttonDifficultyTab[2])
                {
                    nextDiff = BMS_DIFFICULTY.HARD;
                }

                rsqGameData.I.SetCurrentBMSDifficulty(nextDiff);
                rsqFileSaveData.I.SetPlayingDifficulty(nextDiff);
                ReloadMusicData();
                // Here InitButtonState still sees the old state; the state entered below calls it
                // again on its first frame.
                InitButtonState(true);

                switch (nextDiff)
                {
                    case BMS_DIFFICULTY.EASY:
                        rsqApplication.I.TUX.ChangeGlobalColor(TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__ROOKIE);
                        break;
                    case BMS_DIFFICULTY.NORMAL:
                        rsqApplication.I.TUX.ChangeGlobalColor(TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__SENIOR);
                        break;
                    case BMS_DIFFICULTY.HARD:
                        rsqApplication.I.TUX.ChangeGlobalColor(TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__MASTER);
                        break;
                }

                Resume_AllLoopAni();


                rsqFileMusicUnit song = rsqFileMusicPack.I.GetMusicUnit(rsqGameData.I.GetMusicID());
                int isInner = 0;
                if (song.m_bEmbed == true) { isInner = 1; }

                int cutLength = 0;

                // Fills the game data from the song's entries at the new difficulty index, with
                // the embed flag passed as 1 or 0.
                rsqGameData.I.SetGameMusicData(song.GetPackName(), 
                                               song.GetMP3FileName(),
                                               song.GetBMSFileName(rsqGameData.I.GetCurrentBMSDifficulty()),
                                               song.GetMID(),                                               
                                               isInner,
                                               1,
                                               song.m_maxScore[(int)rsqGameData.I.GetCurrentBMSDifficulty()],
                                               song.m_maxCombo[(int)rsqGameData.I.GetCurrentBMSDifficulty()],
                                               song.m_difficulty[(int)rsqGameData.I.GetCurrentBMSDifficulty()],
                                               song.m_title,
                                               song.m_singer,
                                               song.m_appVer,
                                               song.m_category,
                                               cutLength,
                                               song.IsNeedToDownload());

                // m_musicBM_Way was just recomputed for the new difficulty. Owned and locked songs
                // change state only when they are not already there, while the buy path always
                // re-enters step one so its buttons are rebuilt.
                if (m_musicBM_Way == PURCHASE_WAY_BM.ALREADY_PURCHASE)
                {
                    if (GetObjState() != (int)STATE.ST_LIVE_PLAY)
                    {
                        ChangeObjState((int)STATE.ST_LIVE_PLAY);
                    }
                }
                else if (m_musicBM_Way == PURCHASE_WAY_BM.LOCKED)
                {
                    button_Play.UnlockRender();
                    button_Play.Hide();
                    button_Play.LockUI();

                    if (GetObjState() != (int)STATE.ST_LIVE_LOCK)
                    {
                        ChangeObjState((int)STATE.ST_LIVE_LOCK);
                    }                    
                }
                else
                {
                    button_Play.UnlockRender();
                    button_Play.Hide();
                    button_Play.LockUI();

                    ChangeObjState((int)STATE.ST_LIVE_BUY__SELECT_DIFF);
                }
            }
            else
            {
                // Outside the live states the touch is discarded and the tab of the stored
                // difficulty is turned back on.
                InitButtonState(false);
                buttonDifficultyTab[(int)rsqGameData.I.GetCurrentBMSDifficulty()].On();
            }
        }
    }

    /// <summary>
    /// Handles step one of a purchase. Guests go straight to the result popup. The all-difficulty
    /// button counts only when it is offered, and the current-difficulty button maps the game
    /// difficulty onto PURCHASE_DIFF before moving to the purchase-way step.
    /// </summary>
    public void ButtonEvent_BM_SelectDifficulty(params object[] param)
    {
        rsqTUX_ButtonGroup group = ((rsqTUX_ButtonGroup)param[0]);
        TOUCH_STATE inputState = (TOUCH_STATE)(int)param[1];

        if (inputState == TOUCH_STATE.UP)
        {
            if (((GetObjState() == (int)STATE.ST_LIVE_BUY__SELECT_DIFF)))
            {
                if (rsqFileSaveData.I.IS_GUEST_USER)
                {
                    m_buyResult = BUY_RESULT.GUEST_USER;
                    ChangeObjState((int)STATE.ST_BUY_RESULT);
                    return;
                }

                // If the all-difficulty button is pressed when it is not offered, nothing happens.
                if (group == button_BM_AllDiff)
                {
                    if (m_musicBM_Diff == PURCHASE_DIFF_BM.CUR_DIFF_AND_ALL)
                    {
                        m_nextPurchase_Diff = PURCHASE_DIFF.ALL;
                        ChangeObjState((int)STATE.ST_LIVE_BUY__SELECT_PURCHASE_WAY);
                    }
                }
                else if (group == button_BM_CurDiff)
                {
                    // A difficulty outside the three cases leaves m_nextPurchase_Diff at its
                    // previous value.
                    switch (rsqGameData.I.GetCurrentBMSDifficulty())
                    {
                        case BMS_DIFFICULTY.EASY:
                            m_nextPurchase_Diff = PURCHASE_DIFF.EASY;
                            break;
                        case BMS_DIFFICULTY.NORMAL:
                            m_nextPurchase_Diff = PURCHASE_DIFF.NORMAL;
                            break;
                        case BMS_DIFFICULTY.HARD:
                            m_nextPurchase_Diff = PURCHASE_DIFF.HARD;
                            break;
                    }

                    ChangeObjState((int)STATE.ST_LIVE_BUY__SELECT_PURCHASE_WAY);
                }
            }
        }
    }

    
    /// <summary>
    /// Handles step two. A button counts only when m_musicBM_Way offers its currency; it then
    /// records the way and starts ST_WAIT_BUY.
    /// </summary>
    public void ButtonEvent_BM_SelectWay(params object[] param)
    {
        rsqTUX_ButtonGroup group = ((rsqTUX_ButtonGroup)param[0]);
        TOUCH_STATE inputState = (TOUCH_STATE)(int)param[1];

        if (inputState == TOUCH_STATE.UP)
        {
            if ((GetObjState() == (int)STATE.ST_LIVE_BUY__SELECT_PURCHASE_WAY))
            {
                if ((group == button_BM_WithCubic))
                {
                    if (m_musicBM_Way == PURCHASE_WAY_BM.NOTE_AND_CUBIC || m_musicBM_Way == PURCHASE_WAY_BM.ONLY_CUBIC)
                    {
                        m_nextPurchase_Way = PURCHASE_WAY.WITH_CUBIC;                        
                        ChangeObjState((int)STATE.ST_WAIT_BUY);
                    }
                }

                if ((group == button_BM_WithNote))
                {
                    if (m_musicBM_Way == PURCHASE_WAY_BM.NOTE_AND_CUBIC || m_musicBM_Way == PURCHASE_WAY_BM.ONLY_NOTE)
                    {
                        m_nextPurchase_Way = PURCHASE_WAY.WITH_NOTE;                        
                        ChangeObjState((int)STATE.ST_WAIT_BUY);
                    }
                }
            }
        }
    }

    // ------------------------------------------------------------- //
    // Support Function.
    // ------------------------------------------------------------- //
    private void InitButtonState(bool bIncludeLoadingBar)
    {
        // Clears every button's touch state and then unlocks only the buttons of the current
        // state: play in ST_LIVE_PLAY, the difficulty-purchase pair in step one, and the price
        // pair in step two. The delete button and the difficulty tabs are unlocked and shown in
        // all states.
        button_Play.InitTouchState();
        button_BM_AllDiff.InitTouchState();
        button_BM_CurDiff.InitTouchState();
        button_BM_WithCubic.InitTouchState();
        button_BM_WithNote.InitTouchState();        

        switch ((STATE)GetObjState())
        {
            case STATE.ST_LIVE_PLAY:
                button_Play.UnlockUI();
                button_Play.UnlockRender();
                button_Play.Show();
                break;
            case STATE.ST_LIVE_BUY__SELECT_DIFF:
                button_BM_AllDiff.UnlockUI();
                button_BM_CurDiff.UnlockUI();
                break;
            case STATE.ST_LIVE_BUY__SELECT_PURCHASE_WAY:
                button_BM_WithCubic.UnlockUI();
                button_BM_WithNote.UnlockUI();
                break;
            case STATE.ST_LIVE_LOCK:
                break;
        }

        button_Delete.InitTouchState();

        button_Delete.UnlockUI();
        button_Delete.UnlockRender();
        button_Delete.Show();

        for (int i = 0; i < buttonDifficultyTab.Length; i++)
        {
            buttonDifficultyTab[i].InitTouchState();
            buttonDifficultyTab[i].UnlockUI();
            buttonDifficultyTab[i].UnlockRender();
            buttonDifficultyTab[i].Show();
        }

        // When true, the loading bar is also hidden; ButtonEvent_ChangeDifficulty's out-of-state
        // branch passes false.
        if (bIncludeLoadingBar)
        {
            loadingGroup.UnlockRender();
            loadingGroup.Hide(true);
        }

        existRecordGroup.UnlockRender();
        existRecordGroup.Show(true);
    }

    /// <summary>
    /// Classifies the current difficulty of the current song. A player level below its unlock level
    /// gives LOCKED. An embedded song, or an owned difficulty, gives ALREADY_PURCHASE. Otherwise it
    /// records which difficulties are owned, picks the difficulty offer, copies the prices and
    /// derives the allowed currencies.
    /// </summary>
    private void CheckMusicBMData()
    {
        rsqFileMusicUnit target = rsqFileMusicPack.I.GetMusicUnit(rsqGameData.I.GetMusicID());
        int diff = (int)rsqGameData.I.GetCurrentBMSDifficulty();

        m_bLocked = false;

        // The level check comes first, so a difficulty stays locked even if it is embedded or
        // already bought.
        if (rsqFileSaveData.I.Get_Level() < target.m_unlockLevel[diff])
        {
            m_bLocked = true;
            m_musicBM_Way = PURCHASE_WAY_BM.LOCKED;
        }
        else if (target.m_bEmbed || target.m_purchaseWay[diff] == SONG_PURCHASE_WAY.PURCHASED)
        {
            m_musicBM_Way = PURCHASE_WAY_BM.ALREADY_PURCHASE;
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                if (target.m_purchaseWay[i] == SONG_PURCHASE_WAY.PURCHASED)
                {
                    m_bMusicPurchasedDiff[i] = true;
                }
                else
                {
                    m_bMusicPurchasedDiff[i] = false;
                }
            }

            // The pack is offered only if no difficulty is owned. If NORMAL alone is owned and
            // EASY is shown, only EASY itself can be bought.
            bool bNeedOnly_All = true;

            if (m_bMusicPurchasedDiff[0] || m_bMusicPurchasedDiff[1] || m_bMusicPurchasedDiff[2])
            {
                bNeedOnly_All = false;
            }

            if (bNeedOnly_All)
            {
                m_musicBM_Diff = PURCHASE_DIFF_BM.CUR_DIFF_AND_ALL;
            }
            else
            {
                m_musicBM_Diff = PURCHASE_DIFF_BM.ONLY_CUR_DIFF;
            }

            // When both pack prices are zero, all four prices become 0 and the cubic button is the
            // only way offered.
            if (target.m_priceCash_Pack == 0 && target.m_pricePoint_Pack == 0)
            {
                // 이벤트 기간.
                m_price_All[0] = 0;
                m_price_All[1] = 0;
                m_price_PerDiff[0] = 0;
                m_price_PerDiff[1] = 0;

                m_musicBM_Way = PURCHASE_WAY_BM.ONLY_CUBIC;
            }
            else
            {                
                // The Cash fields fill the note slot and the Point fields the cubic slot. Which
                // currency is offered follows the pack prices only: note price 300 with cubic 0
                // gives ONLY_NOTE.
                m_price_All[0] = target.m_priceCash_Pack;
                m_price_All[1] = target.m_pricePoint_Pack;
                m_price_PerDiff[0] = target.m_priceCash_PerDiff[diff];
                m_price_PerDiff[1] = target.m_pricePoint_PerDiff[diff];

                if (target.m_priceCash_Pack > 0)
                {
                    if (target.m_pricePoint_Pack > 0)
                    {
                        // 큐빅 or 음표.
                        m_musicBM_Way = PURCHASE_WAY_BM.NOTE_AND_CUBIC;
                    }
                    else
                    {
                        // 음표만.
                        m_musicBM_Way = PURCHASE_WAY_BM.ONLY_NOTE;
                    }
                }
                else
                {
                    // 큐빅만.
                    m_musicBM_Way = PURCHASE_WAY_BM.ONLY_CUBIC;
                }
            }
        }        
    }

    /// <summary>
    /// Rebuilds every display that depends on the current song and difficulty. It classifies the
    /// purchase state, stores the playing MID and difficulty, requests rankings, sets the level
    /// icons, the rank and all-combo icons, the high scores and the tabs, and lays out the lock,
    /// play or purchase UI. It is called after any change of difficulty or purchase and before the
    /// intro.
    /// </summary>
    private void ReloadMusicData()
    {
        CheckMusicBMData();
        
        // 초기화.
        m_currentRankIcon = null;
        m_currentAllcomboIcon = null;
        m_visibleDiffGraphic[0] = null;
        m_visibleDiffGraphic[1] = null;
        m_visibleDiffGraphic[2] = null;

        
        rsqFileMusicUnit target = rsqFileMusicPack.I.GetMusicUnit(rsqGameData.I.GetMusicID());

        int diff = (int)rsqGameData.I.GetCurrentBMSDifficulty();
        rsqFileSaveData.I.SetPlayingMID(target.GetMID());
        rsqFileSaveData.I.SetPlayingDifficulty(rsqGameData.I.GetCurrentBMSDifficulty());

        m_MID = target.m_MID;
        // Both ranking requests use the per-difficulty MID. Their callbacks may arrive after
        // another difficulty is selected, which UpdateMusicRanking_My checks for.
        rsqFileUserRank.I.RequestUpdate_Music(target.m_MID_PerDiff[diff],
                                              UpdateMusicRanking);

        rsqFileUserRank.I.RequestUpdate_Music_My(target.m_MID_PerDiff[diff],
                                              UpdateMusicRanking_My);

        group_MusicInfo.UnlockRender();
        group_MusicInfo.Hide();

        albumGroup.Show(true);
        infoTextGroup.Show(true);
        levelGroup.Hide();

        // The level is clamped into 1..10: a difficulty of 0 shows one icon, and 12 shows ten
        // icons colored from entry 9.
        m_level = target.m_difficulty[(int)rsqGameData.I.GetCurrentBMSDifficulty()];
        if (m_level < 1)
        {
            m_level = 1;
        }

        if (m_level > 10)
        {
            m_level = 10;
        }

        for (int i = 0; i < m_level; i++)
        {
            levelIcon[i].UnlockRender();
            levelIcon[i].Show(true);
            levelIcon[i].SetColor(color_Level_Icon[m_level - 1]);
            levelIcon[i].SetTintColor(color_Hue_Level_Icon[m_level - 1]);
        }

        for (int i = m_level; i < 10; i++)
        {
            levelIcon[i].UnlockRender();
            levelIcon[i].Hide(true);
        }
        
        // Rank icons appear only once the difficulty has been played; any rank outside SSS to C
        // shows the F icon.
        if (target.m_nPlay[diff] > 0)
        {
            string iconName = string.Empty;
            switch (target.m_bestRank[diff])
            {
                case PLAY_RANK.SSS:
                    iconName = "Rank_SSS";
                    break;
                case PLAY_RANK.SS:
                    iconName = "Rank_SS";
                    break;
                case PLAY_RANK.S:
                    iconName = "Rank_S";
                    break;
                case PLAY_RANK.A:
                    iconName = "Rank_A";
                    break;
                case PLAY_RANK.B:
                    iconName = "Rank_B";
                    break;
                case PLAY_RANK.C:
                    iconName = "Rank_C";
                    break;
                default:
                    iconName = "Rank_F";
                    break;
            }

            m_currentRankIcon = (rsqTUX_Graphic)playIconGroup.GetChildTUXObject(iconName);
            m_currentRankIcon.Show(true);

            if (target.m_bAllCombo[diff])
            {
                m_currentAllcomboIcon = (rsqTUX_Graphic)playIconGroup.GetChildTUXObject("Rank_All");
                m_currentAllcomboIcon.Show(true);
            }
        }

        existRecordGroup.Show(true);
        exist_HighScore.SetText("High Score : " + target.m_maxScore[diff]);
        exist_HighCombo.SetText("High Combo : " + target.m_maxCombo[diff]);
                
        loadingGroup.UnlockRender();
        loadingGroup.Hide(true);

        group_MusicInfo.LockRender();
        difficultyTabGroup.UnlockRender();

        for (int i = 0; i < 3; i++)
        {
            buttonDifficultyTab[i].UnlockRender();
            buttonDifficultyTab[i].UnlockUI();
            buttonDifficultyTab[i].Show(true);
                        
            // Tab i is highlighted only for the current difficulty, and whichever image is visible
            // is recorded for the intro fade.
            if (i == diff)
            {                
                difficultyImage_On[i].Show(true);
                difficultyImage_Off[i].Hide(true);
                buttonDifficultyTab[i].On();

                m_visibleDiffGraphic[i] = difficultyImage_On[i];
            }
            else
            {
                difficultyImage_On[i].Hide(true);
                difficultyImage_Off[i].Show(true);
                buttonDifficultyTab[i].Off();

                m_visibleDiffGraphic[i] = difficultyImage_Off[i];
            }
        }

        difficultyTabGroup.LockRender();

        // The three layouts match m_musicBM_Way: lock notice only, play rings with ranking
        // placeholders, or the difficulty-purchase buttons with textures for the current
        // difficulty.
        if (m_musicBM_Way == PURCHASE_WAY_BM.LOCKED)
        {
            int c = 0;
            while (c < rankingGroup.Length)
            {
                rankingGroup[c].Hide();
                c++;
            }

            BMGroup_AllDiff.Hide();
            BMGroup_CurDiff.Hide();

            BMGroup_WithCubic.Hide();
            BMGroup_WithNote.Hide();

            LockGroup.UnlockRender();
            LockGroup.Show(true);

            LockIcon.Show(true);
            LockIcon.SetRelativeAlpha(1.0f);

            LockInfoText.Show(true);
            LockInfoText.SetRelativeAlpha(1.0f);
            LockInfoText.SetText(target.m_unlockLevel[diff] + " 레벨부터 플레이 가능합니다.");

            
        }
        else if (m_musicBM_Way == PURCHASE_WAY_BM.ALREADY_PURCHASE)
        {
            circle1_Play.UnlockRender();
            circle1_Play.Show(true);
            circle1_Play.SetAlpha(1.0f);
            circle1_Play.SetRelativeAlpha(0.0f);
            circle2_Play.UnlockRender();
            circle2_Play.Show(true);
            circle2_Play.SetAlpha(1.0f);
            circle2_Play.SetRelativeAlpha(0.0f);

            for (int i = 0; i < 3; i++)
            {
                rankingGroup[i].UnlockRender();
                rankingGroup[i].Show(true);
                // Placeholders stay until UpdateMusicRanking and UpdateMusicRanking_My overwrite
                // them.
                ranking_NickName[i].SetText("로딩 중..");
                ranking_NumRank[i].SetText(string.Empty);
                ranking_Score[i].SetText(string.Empty);
            }

            ranking_MyRank.UnlockRender();
            ranking_MyRank.Show(true);
            ranking_MyRank.SetText("내 순위 : 로딩중..");

            BMGroup_AllDiff.Hide();
            BMGroup_CurDiff.Hide();

            BMGroup_WithCubic.Hide();
            BMGroup_WithNote.Hide();

            LockGroup.Hide();
            LockIcon.Hide(true);
            LockInfoText.Hide(true);
        }
        else
        {
            int d = 0;
            while (d < rankingGroup.Length)
            {
                rankingGroup[d].Hide();
                d++;
            }

            BMGroup_CurDiff.Show(true);            

            switch (rsqGameData.I.GetCurrentBMSDifficulty())
            {
                case BMS_DIFFICULTY.EASY:
                    BMImage_CurDiff.SetTexture(Image_BM_CurDiff_Easy);
                    BMImage_AllDiff.SetTexture(Image_BM_AllDiff_Easy);

                    BMImage_CurDiff_Touch.SetTexture(Image_BM_CurDiff_Touch_Easy);
                    break;
                case BMS_DIFFICULTY.NORMAL:
                    BMImage_CurDiff.SetTexture(Image_BM_CurDiff_Normal);
                    BMImage_AllDiff.SetTexture(Image_BM_AllDiff_Normal);

                    BMImage_CurDiff_Touch.SetTexture(Image_BM_CurDiff_Touch_Normal);
                    break;
                case BMS_DIFFICULTY.HARD:
                    BMImage_CurDiff.SetTexture(Image_BM_CurDiff_Hard);
                    BMImage_AllDiff.SetTexture(Image_BM_AllDiff_Hard);

                    BMImage_CurDiff_Touch.SetTexture(Image_BM_CurDiff_Touch_Hard);
                    break;
            }

            // With the pack on offer the two buttons split Left and Right; otherwise the
            // current-difficulty button moves to Center and the all-difficulty button is hidden.
            if (m_musicBM_Diff == PURCHASE_DIFF_BM.CUR_DIFF_AND_ALL)
            {
                BMGroup_AllDiff.Show(true);

                BMGroup_CurDiff.SetPos(btnPos_BM_Diff_Left);
                BMGroup_AllDiff.SetPos(btnPos_BM_Diff_Right);
            }
            else
            {                
                BMGroup_CurDiff.SetPos(btnPos_BM_Diff_Center);
                BMGroup_AllDiff.Hide();
            }

            BMGroup_WithCubic.Hide();
            BMGroup_WithNote.Hide();

            LockGroup.Hide();
            LockIcon.Hide(true);
            LockInfoText.Hide(true);
        }   

        // The same callbacks are registered again on every reload.
        button_Play.SetEventCall(ButtonEvent_Play);
        button_Delete.SetEventCall(ButtonEvent_DelectMusic);
    }

    /// <summary>
    /// Shows a fill between 0 and 1, clamping the input, so 1.3 becomes 1.0. With bForce set, it
    /// jumps there and ends any slide. Otherwise, a target above the shown fill starts a new 0.2 s
    /// slide from the current fill. Every call while sliding advances it by Time.deltaTime, so it
    /// needs to be called every frame.
    /// </summary>
    private void SetLoadingBar(float loadRate, bool bForce)
    {
        Vector3 loadingGaugeScale = m_loadingBarOrgScale;

        if (loadRate > 1.0f)
        {
            loadRate = 1.0f;
        }
        else if (loadRate < 0.0f)
        {
            loadRate = 0.0f;
        }

        if (bForce)
        {
            m_bNextLoadingMove = false;
            m_curLoading = loadRate;            
            m_prevLoading = m_curLoading;            
            m_nextLoading = m_curLoading;            
            m_tNextLoading = 0.0f;

            loadingGaugeScale.x *= m_curLoading;
            loadingGroup.SetScale(loadingGaugeScale);
        }
        else
        {
            // Only a rising target starts a slide; a lower or equal target leaves the bar where it
            // is.
            if (m_curLoading < loadRate)
            {
                // 목표치가 증가했다.
                m_bNextLoadingMove = true;                
                m_prevLoading = m_curLoading;
                m_nextLoading = loadRate;
                m_tNextLoading = 0.0f;
            }

            if (m_bNextLoadingMove)
            {
                m_tNextLoading += Time.deltaTime;

                float nextValue = 0.0f;

                // Before 0.2 s the fill is blended by rsqFunc.Interpolation. After that it lands
                // exactly on the target and the slide ends. A slide from 0.2 to 0.35 therefore
                // reaches 0.35 once 0.2 s have accumulated.
                if (m_tNextLoading < m_tNextLoading_Length)
                {
                    nextValue = rsqFunc.Interpolation(m_prevLoading, m_nextLoading, m_tNextLoading, m_tNextLoading_Length);
                }
                else
                {                    
                    nextValue = m_nextLoading;
                    m_bNextLoadingMove = false;
                }

                m_curLoading = nextValue;
                
                loadingGaugeScale.x *= nextValue;
                loadingGroup.SetScale(loadingGaugeScale);
            }
        }
        
    }


    /// <summary>
    /// Reads the cached top three for the current difficulty's MID, not for whichever request
    /// completed. A null array leaves the rows untouched. A null entry, an empty nickname or a
    /// score of zero or below blanks its row.
    /// </summary>
    public void UpdateMusicRanking()
    {
        int diff = (int)rsqGameData.I.GetCurrentBMSDifficulty();
        rsqFileMusicUnit target = rsqFileMusicPack.I.GetMusicUnit(rsqGameData.I.GetMusicID());
        rsqFileUserRankUnit[] rank = rsqFileUserRank.I.GetRanking_Music(target.m_MID_PerDiff[diff]);

        if (rank != null)
        {
            for (int i = 0; i < 3; i++)
            {
                if (rank[i] != null)
                {
                    if (rank[i].m_NickName.Length == 0 || rank[i].m_score <= 0)
                    {
                        ranking_NickName[i].SetText(string.Empty);
                        ranking_NumRank[i].SetText(string.Empty);
                        ranking_Score[i].SetText(string.Empty);
                    }
                    else
                    {
                        ranking_NickName[i].SetText(rank[i].m_NickName);
                        ranking_NumRank[i].SetText((i + 1) + string.Empty);
                        ranking_Score[i].SetText(rank[i].m_score + string.Empty);
                    }
                }
                else
                {
                    ranking_NickName[i].SetText(string.Empty);
                    ranking_NumRank[i].SetText(string.Empty);
                    ranking_Score[i].SetText(string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Writes the player's place only if the reply's MDID belongs to the difficulty now shown, so a
    /// late reply for another difficulty is dropped. A rank of 0 or below shows the no-record text.
    /// </summary>
    public void UpdateMusicRanking_My(string MDID, int rank)
    {
        int diff = (int)rsqGameData.I.GetCurrentBMSDifficulty();
        rsqFileMusicUnit target = rsqFileMusicPack.I.GetMusicUnit(rsqGameData.I.GetMusicID());
        
        if(target.m_MID_PerDiff[diff] == MDID)
        {
            if (rank > 0)
            {
                ranking_MyRank.SetText("내 순위 : " + rank + " 위");
            }
            else
            {
                ranking_MyRank.SetText("내 순위 : 기록 없음");
            }
        }
    }

}
