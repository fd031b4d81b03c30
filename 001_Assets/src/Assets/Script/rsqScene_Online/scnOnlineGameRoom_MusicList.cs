/*
 * Runs a vertically sliding song list on top of rsqSlidable. A fixed pool of musicUnit rows is
 * refilled from a sorted song list whenever the slide index changes, and the row backgrounds and
 * icons are interpolated between neighbouring tag positions while the list moves. LoadMusicList
 * fetches songs for the saved difficulty, sets the slide count and sizes the scroll bar;
 * DirectMusicLoad or st_live_in then fill the rows and enter ST_LIVE. In ST_LIVE, drags start a
 * slide, row taps become a selection that outside callers read, and difficulty buttons go through
 * SetDifficulty, whose button animation UpdateDifficultyButton plays each frame. Show and Hide
 * switch between ST_LIVE and ST_HIDE_READY.
 */
using UnityEngine;
using System.Collections.Generic;

public class scnOnlineGameRoom_MusicList : rsqSlidable
{

    public rsqMainBGManager bgManager;
    /// <summary>
    /// LoadMusicList fades the background to one of these for EASY, NORMAL or HARD; any other
    /// difficulty value leaves the background as it was.
    /// </summary>
    public Color bgColor_Easy;
    public Color bgColor_Normal;
    public Color bgColor_Hard;

    //±æ¸é¹öÆ°
    public rsqGUI_Button buttonUpperBG;

    /// <summary>
    /// Extra state registered in Initialize_Slide. The list starts in it, Hide returns to it, and
    /// while the object is in it UpdateDifficultyButton does not advance its animation.
    /// </summary>
    private enum STATE_EX
    {
        ST_HIDE_READY = 9,
    }

    // Scroll À» À§ÇÑ º¯¼ö
    public float touchSense = 1.5f;
    /// <summary>
    /// This class reads touchSense and recoveryTime only in Initialize_Slide, where they are handed
    /// to SetTouchSense and SetAutoMoveTime.
    /// </summary>
    public float recoveryTime = 0.5f;

    /// <summary>
    /// Initial cursor given to the slider at setup; LoadMusicList later resets the cursor to 0, so
    /// it matters only until the first load.
    /// </summary>
    public int startIndex;

    // ³ëÆ®·çµéÀ» À§ÇÑ º¯¼ö
    public scnOnlineGameRoom_MusicUnit[] musicUnit = new scnOnlineGameRoom_MusicUnit[6];

    // Scroll Bar¸¦ À§ÇÑ º¯¼ö
    public float scrollBarShowTime = 1f;
    /// <summary>
    /// Opacity the scroll bar starts at whenever it appears; st_live fades it from here to 0 over
    /// scrollBarShowTime seconds after the last drag.
    /// </summary>
    public float scrollBarAlpha = 0.5f;
    public rsqGroupController scrollBar;
    public rsqMeshController scrollBarMesh;
    /// <summary>
    /// Scroll bar track ends. Initialize_Slide places Start at 87.5% of the screen height (90% on
    /// HD) and End at 0. End_Dynamic is the lowest point the bar itself reaches, and LoadMusicList
    /// recomputes it from the item count.
    /// </summary>
    public rsqTagController scrollBarPos_Start;
    public rsqTagController scrollBarPos_End;
    public rsqTagController scrollBarPos_End_Dynamic;

    // ³ëÆ® ±³Ã¼ ¿¬Ãâ
    public rsqSoundController soundChangeIndex;

    // GUITag
    public rsqGUITagController[] tag_ListBody = new rsqGUITagController[7];
    /// <summary>
    /// Seven tags serve six rows: row i rests at tag i+1, and while sliding it is interpolated
    /// between tag i and tag i+1. Each tag array must therefore hold musicUnit.Length + 1 entries.
    /// </summary>
    public rsqGUITagController[] tag_ListIcon = new rsqGUITagController[7];

    // Sliding ½Ã È­¸é¿¡ Ç¥½ÃµÇ´Â GUIBaseController ÀÇ °¹¼ö´Â 9°³ÀÌÁö¸¸... array size ´Â 6À¸·Î ··¿ë.

    // GUIBaseController
    public rsqGUIBaseController[] musicList_Body_Odd = new rsqGUIBaseController[6];
    /// <summary>
    /// Row graphics parallel to musicUnit and indexed the same way. Every setup path links each
    /// entry to its resting tag and then calls MoveUI_TopDown to place it.
    /// </summary>
    public rsqGUIBaseController[] musicList_Body_Even = new rsqGUIBaseController[6];
    public rsqGUIBaseController[] musicList_Body_Active = new rsqGUIBaseController[6];
    public rsqGUIBaseController[] musicList_IconGroup = new rsqGUIBaseController[6];

    #region AutoSetting Difficulty
    
    /// <summary>
    /// Button index equals the BMS_DIFFICULTY value: st_live casts i to a difficulty when button i
    /// is released, and the animation loops over exactly three buttons.
    /// </summary>
    public rsqGUI_Button[] diffButton = new rsqGUI_Button[3];
    public Color[] color_DiffButton = new Color[3];
    public float scale_DiffButton_Active = 1f;
    public float scale_DiffButton_Disactive = 0.8f;
    /// <summary>
    /// Look of an unselected button. A selected one takes its own color_DiffButton entry and the
    /// Active scale.
    /// </summary>
    public Color color_DiffButton_None;
    /// <summary>
    /// Difficulty the current list was loaded for, recorded in LoadMusicList.
    /// </summary>
    private BMS_DIFFICULTY m_prevDiff = BMS_DIFFICULTY.NUM;
    #endregion

    #region ¹öÆ° ¿µ¿ª ¹× ×Î±×ºä ±³Ã¼ ¹× ¹öÆ° ¸ñ·ÏÀÇ »ö Á¶Á¤
    private float m_tAni_DiffBtn_Length = 0.5f;
    /// <summary>
    /// Per-button animation progress, where 0 is the inactive look and 1 is the active look. Prev
    /// and Next are the endpoints of the running transition and Cur is the present value. Because
    /// Prev is copied from Cur, a new choice made mid-animation starts from wherever the buttons
    /// are.
    /// </summary>
    private float[] m_tITP_DiffBtn_Cur = new float[3];
    private float[] m_tITP_DiffBtn_Prev = new float[3];
    private float[] m_tITP_DiffBtn_Next = new float[3];
    #endregion

    /// <summary>
    /// Songs for the current difficulty in the order GetSortedList returns them; row i shows the
    /// entry at cursor + i. It stays null until the first LoadMusicList.
    /// </summary>
    private List<rsqFileMusicUnit> m_lSortedMusic;
    /// <summary>
    /// m_bSelect and m_pSelectedMusicUnit are set by CheckMusicUnit and read through IsSelectMusic
    /// and GetSelectedMusicUnit. InitSelectMusic clears only the flag.
    /// </summary>
    private bool m_bSelect = false;
    private bool m_bLoadList = false;
    private rsqFileMusicUnit m_pSelectedMusicUnit;
    /// <summary>
    /// Scroll bar fade state: it is set when a drag or arrow key moves the list and cleared once
    /// the fade in st_live finishes.
    /// </summary>
    private bool m_bScrollBarShow = false;
    private float m_tScrollBarShow = 0f;
    /// <summary>
    /// Guards SetAdaptSlide and UpdateListData. LoadMusicList holds it false while it swaps the
    /// list and the item count.
    /// </summary>
    private bool m_bLoad = false;
    /// <summary>
    /// Index the list last settled on in ST_LIVE; the change sound plays only when a new settle
    /// lands on a different index.
    /// </summary>
    private int m_iMusic_InLive = 0;
    private int m_iMusic_InLivePrev = 0;
    private bool m_bAni_DiffBtn = false;
    private float m_tAni_DiffBtn = 0f;
    /// <summary>
    /// Difficulty whose final look UpdateDifficultyButton snaps the buttons to when the animation
    /// ends.
    /// </summary>
    private BMS_DIFFICULTY m_nextDiff;
    /// <summary>
    /// Sets up the slider with zero items until LoadMusicList supplies the real count, registers
    /// ST_HIDE_READY, snaps every row to its resting tag, places the scroll bar ends, and applies
    /// the saved difficulty with bForce. Since that difficulty equals the saved one, nothing is
    /// reloaded here; only the button animation is armed from the all-inactive look.
    /// </summary>
    protected override void Initialize_Slide()
    {
        SetNumItems(0);
        SetTouchSense(touchSense);
        SetInitCursor(startIndex);
        SetAutoMoveTime(recoveryTime);

        SetRoundedCursor(false);

        // ST_HIDE_READY
        AddState((int)STATE_EX.ST_HIDE_READY, st_hide_ready);

        // Row i is linked to tag i+1, its resting slot. Tag 0 is used only as the starting point
        // of the slide interpolation.
        for (int i = 0; i < musicUnit.Length; ++i)
        {
            musicList_Body_Odd[i].SetLinkTag(tag_ListBody[i + 1]);
            musicList_Body_Even[i].SetLinkTag(tag_ListBody[i + 1]);
            musicList_Body_Active[i].SetLinkTag(tag_ListBody[i + 1]);
            musicList_IconGroup[i].SetLinkTag(tag_ListIcon[i + 1]);
            musicList_Body_Odd[i].MoveUI_TopDown();
            musicList_Body_Even[i].MoveUI_TopDown();
            musicList_Body_Active[i].MoveUI_TopDown();
            musicList_IconGroup[i].MoveUI_TopDown();
        }

        for (int i = 0; i < musicUnit.Length; ++i)
        {
            musicUnit[i].HideAllComponent(false);
        }

        Vector3 start = rsqFunc.ScreenPosToWorldPos(new Vector2(0f * rsqDefine.SCREEN_WIDTH, 0.875f * rsqDefine.SCREEN_HEIGHT), scrollBarPos_Start.GetPosition().z);
        if (rsqDefine.IS_HD_RESOLUTION)
            start = rsqFunc.ScreenPosToWorldPos(new Vector2(0f * rsqDefine.SCREEN_WIDTH, 0.9f * rsqDefine.SCREEN_HEIGHT), scrollBarPos_Start.GetPosition().z);

        // The screen is converted at Start's depth, but each tag keeps its own z when it is set.
        Vector3 end = rsqFunc.ScreenPosToWorldPos(new Vector2(0f * rsqDefine.SCREEN_WIDTH, 0f * rsqDefine.SCREEN_HEIGHT), scrollBarPos_Start.GetPosition().z);
        scrollBarPos_Start.SetPos(new Vector3(start.x, start.y, scrollBarPos_Start.GetPosition().z));
        scrollBarPos_End.SetPos(new Vector3(end.x, end.y, scrollBarPos_End.GetPosition().z));
        // Provisional lowest bar position, with x from Start and y from End, until LoadMusicList
        // computes the real one.
        scrollBarPos_End_Dynamic.SetPos(new Vector3(start.x, scrollBarPos_End.GetPosition().y, scrollBarPos_End.GetPosition().z));
        scrollBarMesh.Hide();

        SetDifficulty(rsqFileSaveData.I.GetLastPlayedDifficulty(), true);
    }

    /// <summary>
    /// The list starts hidden. It goes live through Show, which loads songs and switches to
    /// ST_LIVE.
    /// </summary>
    protected override void Initialize_State()
    {
        // Master¿¡¼­ ¸¶Áö¸·¿¡ ¼öÇàÇÒ State °áÁ¤ÇÔ.
        SetStartState((int)STATE_EX.ST_HIDE_READY);
    }

    /// <summary>
    /// Slide hook, active only once a list is loaded. On an index change it refills the rows and
    /// locks their buttons; the first frame of ST_LIVE unlocks the visible ones again. In ST_LIVE
    /// it re-snaps the rows on entry. In every other state it places the rows by the fractional
    /// cursor and moves the scroll bar.
    /// </summary>
    protected override void SetAdaptSlide()
    {
        if (m_bLoad)
        {
            if (IsIndexChange())
            {
                UpdateListData();

                for (int i = 0; i < musicUnit.Length; ++i)
                    musicUnit[i].LockButton();
                AdaptIndexChange();
            }

            if (GetObjState() == (int)STATE.ST_LIVE)
            {
                if (m_bFirstFrame)
                {
                    UpdateListData();
                    for (int i = 0; i < musicUnit.Length; ++i)
                    {
                        musicList_Body_Odd[i].MoveUI_TopDown();
                        musicList_Body_Even[i].MoveUI_TopDown();
                        musicList_Body_Active[i].MoveUI_TopDown();
                        musicList_IconGroup[i].MoveUI_TopDown();
                    }
                }
            }
            else
            {
                // Fractional part of the slide. For example, cursor 3.25 at current index 3 gives
                // 0.25, so the ratio passed to SetITP between tag i and tag i+1 becomes 1 - 0.25 =
                // 0.75.
                float index = (GetInterpolatedCursor() - GetCurrentIndex());
                index = 1f - index;

                for (int i = 0; i < musicUnit.Length; ++i)
                {
                    musicList_Body_Odd[i].SetITP(tag_ListBody[i], tag_ListBody[i + 1], index);
                    musicList_Body_Even[i].SetITP(tag_ListBody[i], tag_ListBody[i + 1], index);
                    musicList_Body_Active[i].SetITP(tag_ListBody[i], tag_ListBody[i + 1], index);
                    musicList_IconGroup[i].SetITP(tag_ListIcon[i], tag_ListIcon[i + 1], index);
                    musicList_Body_Odd[i].MoveUI_TopDown();
                    musicList_Body_Even[i].MoveUI_TopDown();
                    musicList_Body_Active[i].MoveUI_TopDown();
                    musicList_IconGroup[i].MoveUI_TopDown();
                }

                // The first moving frame after a drag makes the bar visible at full scroll bar
                // alpha and restarts its fade timer.
                if (m_bScrollBarShow)
                {
                    if (!scrollBarMesh.IsVisible())
                    {
                        scrollBarMesh.SetAlpha(scrollBarAlpha);
                        scrollBarMesh.Show();
                        m_tScrollBarShow = 0f;
                    }
                    // The cursor is clamped to [0, count-1] so overscroll does not push the bar
                    // outside its track. For example, with 11 positions a cursor of 5 is passed as
                    // 5 of 10 steps from Start to End_Dynamic.
                    if (GetNumItem() > 1)
                    {
                        float adaptCursor = GetInterpolatedCursor();
                        if (adaptCursor < 0f) adaptCursor = 0f;
                        else if (adaptCursor > GetNumItem() - 1) adaptCursor = GetNumItem() - 1;
                        scrollBar.SetPos(rsqFunc.Interpolation(scrollBarPos_Start.GetPosition(), scrollBarPos_End_Dynamic.GetPosition(), adaptCursor, GetNumItem() - 1));
                    }
                    else
                    {
                        // A list with a single position leaves the bar at the top.
                        scrollBar.SetPos(scrollBarPos_Start.GetPosition());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the list for the saved last-played difficulty, hides all rows, sets the slide count
    /// and resizes the scroll bar, then puts the cursor back at 0. Rows are not filled here;
    /// callers follow with UpdateListData.
    /// </summary>
    public void LoadMusicList()
    {
        m_bLoad = false;

        SetNumItems(0);

        BMS_DIFFICULTY _diff = rsqFileSaveData.I.GetLastPlayedDifficulty();
        m_prevDiff = _diff;

        m_lSortedMusic = rsqFileMusicPack.I.GetSortedList(MUSIC_SORT_WAY.ALL, _diff);
        switch (_diff)
        {
            case BMS_DIFFICULTY.EASY:
                bgManager.SetBGColorDelayed(bgColor_Easy, 0.5f);
                break;
            case BMS_DIFFICULTY.NORMAL:
                bgManager.SetBGColorDelayed(bgColor_Normal, 0.5f);
                break;
            case BMS_DIFFICULTY.HARD:
                bgManager.SetBGColorDelayed(bgColor_Hard, 0.5f);
                break;
        }

        for (int i = 0; i < musicUnit.Length; ++i)
        {
            musicUnit[i].HideAllComponent(false);
        }

        // Slide positions are first-visible indices. With six rows, count - 4 positions exist, so
        // 10 songs give cursors 0..5 and the last view shows songs 5..9 in rows 0..4. Lists
        // shorter than five songs get one position, and an empty list gets none.
        if (m_lSortedMusic.Count == 0)
            SetNumItems(0);
        else if (m_lSortedMusic.Count < musicUnit.Length - 1)
            SetNumItems(1);
        else
            SetNumItems(m_lSortedMusic.Count - (musicUnit.Length - 2));

        m_bLoad = true;

        m_bScrollBarShow = false;
        scrollBarMesh.enabled = true;
        scrollBarMesh.Hide();
        // The bar is 1/n of the track tall, with n capped at 20, and its lowest position is one
        // bar height above End. For example, 5 positions give scale 0.2 and End_Dynamic at Start
        // plus 4/5 of the Start-to-End distance.
        if (GetNumItem() <= 1)
            scrollBarPos_End_Dynamic.SetPos(scrollBarPos_End.GetPosition());
        else
        {
            int n = GetNumItem();
            if (n > 20) n = 20;
            float h = scrollBarPos_End.GetPosition().y - scrollBarPos_Start.GetPosition().y;
            float k = scrollBarPos_Start.GetPosition().y + ((n - 1) * h / n);
            scrollBarPos_End_Dynamic.SetPos(new Vector3(scrollBarPos_End_Dynamic.GetPosition().x,
                                                        k,
                                                        scrollBarPos_End_Dynamic.GetPosition().z));
            scrollBar.SetScale(new Vector3(1f, 1f / n, 1f));
        }

        SetInitCursor(0);
    }
    /// <summary>
    /// Fills row i with the song at cursor + i and gives it the 1-based rank cursor + i + 1. Rows
    /// past the end of the list are cleared and hidden with bLock true. For example, 7 songs at
    /// cursor 3 put songs 3..6 in rows 0..3 with ranks 4..7, and rows 4 and 5 are hidden.
    /// </summary>
    private void UpdateListData()
    {
        if (m_bLoad)
        {
            int nowCursor = GetCurrentIndex();
            for (int i = 0; i < musicUnit.Length; ++i)
            {
                if (nowCursor + i < m_lSortedMusic.Count)
                {
                    musicUnit[i].SetMusicUnit(m_lSortedMusic[nowCursor + i], nowCursor + i + 1, rsqFileSaveData.I.GetLastPlayedDifficulty());
                    musicUnit[i].ShowComponent();
                }
                else
                {
                    musicUnit[i].SetInitMusic();
                    musicUnit[i].HideAllComponent(true);
                }
            }
        }
    }

    /// <summary>
    /// On its first frame it runs the base ready step, snaps and hides the rows. It requests
    /// ST_LIVE_IN on every call, the first one included.
    /// </summary>
    protected override void st_ready()
    {
        if (m_bFirstFrame)
        {
            base.st_ready();

            for (int i = 0; i < musicUnit.Length; ++i)
            {
                musicList_Body_Odd[i].SetLinkTag(tag_ListBody[i + 1]);
                musicList_Body_Even[i].SetLinkTag(tag_ListBody[i + 1]);
                musicList_Body_Active[i].SetLinkTag(tag_ListBody[i + 1]);
                musicList_IconGroup[i].SetLinkTag(tag_ListIcon[i + 1]);
                musicList_Body_Odd[i].MoveUI_TopDown();
                musicList_Body_Even[i].MoveUI_TopDown();
                musicList_Body_Active[i].MoveUI_TopDown();
                musicList_IconGroup[i].MoveUI_TopDown();
            }
            for (int i = 0; i < musicUnit.Length; ++i)
            {
                musicUnit[i].HideAllComponent(false);
            }
        }
        ChangeObjState((int)STATE.ST_LIVE_IN);
    }

    /// <summary>
    /// The first frame loads the list. LoadMusicList already leaves m_bLoad true, so in that same
    /// call the cursor is reset, the rows are filled and re-snapped, and the state moves to
    /// ST_LIVE.
    /// </summary>
    protected override void st_live_in()
    {
        base.st_live_in();
        if (m_bFirstFrame)
        {
            LoadMusicList();

            for (int i = 0; i < musicUnit.Length; ++i)
            {
                musicUnit[i].HideAllComponent(false);
            }

            for (int i = 0; i < musicUnit.Length; ++i)
            {
                musicList_Body_Odd[i].SetLinkTag(tag_ListBody[i + 1]);
                musicList_Body_Even[i].SetLinkTag(tag_ListBody[i + 1]);
                musicList_Body_Active[i].SetLinkTag(tag_ListBody[i + 1]);
                musicList_IconGroup[i].SetLinkTag(tag_ListIcon[i + 1]);
                musicList_Body_Odd[i].MoveUI_TopDown();
                musicList_Body_Even[i].MoveUI_TopDown();
                musicList_Body_Active[i].MoveUI_TopDown();
                musicList_IconGroup[i].MoveUI_TopDown();
            }

            m_bLoad = true;
        }
        if (m_bLoad)
        {
            SetCursor(0);

            UpdateListData();

            for (int i = 0; i < musicUnit.Length; ++i)
            {
                musicList_Body_Odd[i].SetLinkTag(tag_ListBody[i + 1]);
                musicList_Body_Even[i].SetLinkTag(tag_ListBody[i + 1]);
                musicList_Body_Active[i].SetLinkTag(tag_ListBody[i + 1]);
                musicList_IconGroup[i].SetLinkTag(tag_ListIcon[i + 1]);
                musicList_Body_Odd[i].MoveUI_TopDown();
                musicList_Body_Even[i].MoveUI_TopDown();
                musicList_Body_Active[i].MoveUI_TopDown();
                musicList_IconGroup[i].MoveUI_TopDown();
            }

            ChangeObjState((int)STATE.ST_LIVE);
        }

    }

    /// <summary>
    /// Entry frame: plays the index-change sound if the settled index differs from the previous
    /// one, unlocks rows that show a song, and clears stale touch status on the difficulty and
    /// upper background buttons. Later frames fade the scroll bar, start drags, and handle taps,
    /// difficulty buttons and editor arrow keys.
    /// </summary>
    protected override void st_live()
    {
        base.st_live();

        if (m_bFirstFrame)
        {
            m_tScrollBarShow = 0f;

            m_iMusic_InLive = GetCurrentIndex();
            if (m_iMusic_InLive != m_iMusic_InLivePrev)
            {
                soundChangeIndex.Play();
                m_iMusic_InLivePrev = m_iMusic_InLive;
            }

            for (int i = 0; i < musicUnit.Length; ++i)
            {
                if (musicUnit[i].IsVisible())
                    musicUnit[i].UnlockButton();
            }

            for (int i = 0; i < diffButton.Length; ++i)
                diffButton[i].InitButtonTouchStatus();

            //±æ¸é¹öÆ°
            buttonUpperBG.InitButtonTouchStatus();
        }
        else
        {
            if (m_bScrollBarShow)
            {
                m_tScrollBarShow += Time.deltaTime;
                if (m_tScrollBarShow < scrollBarShowTime)
                {
                    scrollBarMesh.SetAlpha(rsqFunc.Interpolation(scrollBarAlpha,
                                                                    0f,
                                                                    m_tScrollBarShow,
                                                                    scrollBarShowTime));
                }
                else
                {
                    scrollBarMesh.SetAlpha(0f);
                    m_bScrollBarShow = false;
                    m_tScrollBarShow = 0f;

                    scrollBarMesh.Hide();
                }
            }

            // A drag starts only with touch 0 held, more songs than musicUnit.Length - 2 (so the
            // list can actually scroll), and a vertical travel beyond startDragLength.
            bool isDrag = false;
            if (rsqInput.I.GetTouchCount() > 0 &&
                m_lSortedMusic != null && m_lSortedMusic.Count > musicUnit.Length - 2 &&
                rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.PRESS)
            {
                if (Mathf.Abs(rsqInput.I.GetTouch(0).GetSlideVector().y) > startDragLength)
                {
                    isDrag = true;
                    StartSlide(rsqInput.I.GetTouch(0).DOWN_POS.y);

                    m_bScrollBarShow = true;
                    scrollBarMesh.enabled = true;
                }
            }

            // Taps and button releases are read only on frames that did not start a drag.
            if (!isDrag)
            {
                CheckMusicUnit();

                for (int i = 0; i < diffButton.Length; i++)
                {
                    if (diffButton[i].IsButtonStatusUp())
                    {
                        diffButton[i].InitButtonTouchStatus();
                        // SetDifficulty ignores the difficulty that is already saved, so pressing
                        // the current button again does not reload anything.
                        SetDifficulty((BMS_DIFFICULTY)i, false);
                    }
                }

                // In editor mode the up and down arrow keys step the cursor one position and show
                // the scroll bar, under the same list-length condition as dragging.
                if (rsqApplication.I.IsEditorMode())
                {
                    if (m_lSortedMusic.Count > musicUnit.Length - 2)
                    {
                        if (Input.GetKeyDown(KeyCode.UpArrow))
                        {
                            MoveToCursor(GetCurrentIndex() - 1);

                            m_bScrollBarShow = true;
                            scrollBarMesh.enabled = true;
                        }
                        else if (Input.GetKeyDown(KeyCode.DownArrow))
                        {
                            MoveToCursor(GetCurrentIndex() + 1);

                            m_bScrollBarShow = true;
                            scrollBarMesh.enabled = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// While touch 0 is starting or held, the slide follows its y position. Once the travel passes
    /// onlyDragLength, every row drops its selection and is locked, so a drag is not taken as a
    /// tap. When the touch is neither starting nor held, EndSlide receives the touch's vertical
    /// velocity.
    /// </summary>
    protected override void st_touching()
    {
        base.st_touching();
        if (m_bFirstFrame)
        {
            scrollBarMesh.SetAlpha(scrollBarAlpha);
            scrollBarMesh.Show();
            m_tScrollBarShow = 0f;
        }

        bool isTouchSlide = false;

        if (rsqInput.I.GetTouchCount() > 0)
        {
            if (rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.START ||
                rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.PRESS)
            {
                SetTouchData(rsqInput.I.GetTouch(0).CURRENT_POS.y);

                isTouchSlide = true;
            }

            if (rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.PRESS)
            {
                if (Mathf.Abs(rsqInput.I.GetTouch(0).GetSlideVector().y) > onlyDragLength)
                {
                    for (int i = 0; i < musicUnit.Length; ++i)
                    {
                        musicUnit[i].InitSelect();
                        musicUnit[i].LockButton();
                    }
                }
            }
        }

        CheckMusicUnit();

        if (!isTouchSlide)
            EndSlide(rsqInput.I.GetTouch(0).GetSlideVelocityVector().y);
    }

    /// <summary>
    /// On entry the bar is shown at full scroll bar alpha; a new touch during the automatic
    /// movement takes the list back into a manual slide.
    /// </summary>
    protected override void st_auto_moving()
    {
        base.st_auto_moving();
        if (m_bFirstFrame)
        {
            scrollBarMesh.SetAlpha(scrollBarAlpha);
            scrollBarMesh.Show();
            m_tScrollBarShow = 0f;
        }
        if (rsqInput.I.GetTouchCount() > 0 && rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.START)
        {
            StartSlide(rsqInput.I.GetTouch(0).DOWN_POS.y);
        }
    }

    /// <summary>
    /// Behaves like st_auto_moving: the bar is shown on entry and a new touch restarts a manual
    /// slide.
    /// </summary>
    protected override void st_auto_index_moving()
    {
        base.st_auto_index_moving();
        if (m_bFirstFrame)
        {
            scrollBarMesh.SetAlpha(scrollBarAlpha);
            scrollBarMesh.Show();
            m_tScrollBarShow = 0f;
        }
        if (rsqInput.I.GetTouchCount() > 0 && rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.START)
        {
            StartSlide(rsqInput.I.GetTouch(0).DOWN_POS.y);
        }
    }

    #region ÅëÇÕ ¿ÜºÎÀÎÅÍÆäÀÌ½º ÇÔ¼ö
    /// <summary>
    /// Stays true after a tap until InitSelectMusic runs. GetSelectedMusicUnit keeps returning the
    /// last chosen song even after that.
    /// </summary>
    public bool IsSelectMusic() { return m_bSelect; }
    public rsqFileMusicUnit GetSelectedMusicUnit() { return m_pSelectedMusicUnit; }
    /// <summary>
    /// Clears the list flag and each row's touch flag, and turns off each row's button.
    /// </summary>
    public void InitSelectMusic()
    {
        m_bSelect = false;
        for (int i = 0; i < musicUnit.Length; ++i)
        {
            musicUnit[i].InitSelect();
        }
    }

    public void LockAll()
    {
        for (int i = 0; i < musicUnit.Length; ++i)
            musicUnit[i].LockButton();
    }

    /// <summary>
    /// Rows without a song stay locked, so empty slots cannot be tapped.
    /// </summary>
    public void UnlockIfVisible()
    {
        for (int i = 0; i < musicUnit.Length; ++i)
            if (musicUnit[i].IsVisible())
                musicUnit[i].UnlockButton();
    }
    #endregion ÅëÇÕ ¿ÜºÎÀÎÅÍÆäÀÌ½º ÇÔ¼ö

    /// <summary>
    /// Runs the difficulty-button animation whatever state the slide is in.
    /// </summary>
    protected override void UpdateBeyondState()
    {
        base.UpdateBeyondState();
        UpdateDifficultyButton();
    }

    /// <summary>
    /// The entry frame snaps and hides the rows, hides the difficulty buttons with bLock true,
    /// hides the scroll bar and locks every row. No state change follows, so the list stays here
    /// until Show.
    /// </summary>
    private void st_hide_ready()
    {
        if (m_bFirstFrame)
        {
            for (int i = 0; i < musicUnit.Length; ++i)
            {
                musicList_Body_Odd[i].SetLinkTag(tag_ListBody[i + 1]);
                musicList_Body_Even[i].SetLinkTag(tag_ListBody[i + 1]);
                musicList_Body_Active[i].SetLinkTag(tag_ListBody[i + 1]);
                musicList_IconGroup[i].SetLinkTag(tag_ListIcon[i + 1]);
                musicList_Body_Odd[i].MoveUI_TopDown();
                musicList_Body_Even[i].MoveUI_TopDown();
                musicList_Body_Active[i].MoveUI_TopDown();
                musicList_IconGroup[i].MoveUI_TopDown();
            }
            for (int i = 0; i < musicUnit.Length; ++i)
            {
                musicUnit[i].HideAllComponent(false);
            }

            for (int i = 0; i < diffButton.Length; ++i)
                diffButton[i].Hide(true);

            scrollBarMesh.Hide();

            LockAll();
        }
    }

    /// <summary>
    /// Unlocking comes before the reload, which hides all rows again; the ST_LIVE entry frame then
    /// unlocks the rows that got a song.
    /// </summary>
    public void Show()
    {
        InitSelectMusic();
        UnlockIfVisible();
        for (int i = 0; i < diffButton.Length; ++i) diffButton[i].Show();
        DirectMusicLoad();
    }

    /// <summary>
    /// Stops any slide with zero velocity before dropping the selection and returning to the hidden
    /// state.
    /// </summary>
    public void Hide()
    {
        EndSlide(0f);
        InitSelectMusic();
        ChangeObjState((int)STATE_EX.ST_HIDE_READY);
    }

    /// <summary>
    /// Performs the same load, fill and snap steps as st_live_in but can be called from any state,
    /// and jumps straight to ST_LIVE. Both Show and a difficulty change use it.
    /// </summary>
    private void DirectMusicLoad()
    {
        LoadMusicList();

        for (int i = 0; i < musicUnit.Length; ++i)
        {
            musicUnit[i].HideAllComponent(false);
        }

        for (int i = 0; i < musicUnit.Length; ++i)
        {
            musicList_Body_Odd[i].SetLinkTag(tag_ListBody[i + 1]);
            musicList_Body_Even[i].SetLinkTag(tag_ListBody[i + 1]);
            musicList_Body_Active[i].SetLinkTag(tag_ListBody[i + 1]);
            musicList_IconGroup[i].SetLinkTag(tag_ListIcon[i + 1]);
            musicList_Body_Odd[i].MoveUI_TopDown();
            musicList_Body_Even[i].MoveUI_TopDown();
            musicList_Body_Active[i].MoveUI_TopDown();
            musicList_IconGroup[i].MoveUI_TopDown();
        }

        m_bLoad = true;

        if (m_bLoad)
        {
            SetCursor(0);

            UpdateListData();

            for (int i = 0; i < musicUnit.Length; ++i)
            {
                musicList_Body_Odd[i].SetLinkTag(tag_ListBody[i + 1]);
                musicList_Body_Even[i].SetLinkTag(tag_ListBody[i + 1]);
                musicList_Body_Active[i].SetLinkTag(tag_ListBody[i + 1]);
                musicList_IconGroup[i].SetLinkTag(tag_ListIcon[i + 1]);
                musicList_Body_Odd[i].MoveUI_TopDown();
                musicList_Body_Even[i].MoveUI_TopDown();
                musicList_Body_Active[i].MoveUI_TopDown();
                musicList_IconGroup[i].MoveUI_TopDown();
            }

            ChangeObjState((int)STATE.ST_LIVE);
        }
    }

    #region ³­ÀÌµµ ¹öÆ° ¼±ÅÃ
    /// <summary>
    /// Does nothing unless bForce is set or diff differs from the saved difficulty. It saves diff
    /// with SetPlayingDifficulty, reloads the list only if the difficulty really changed, and
    /// restarts the button animation toward diff.
    /// </summary>
    public void SetDifficulty(BMS_DIFFICULTY diff, bool bForce)
    {
        if (bForce || diff != rsqFileSaveData.I.GetLastPlayedDifficulty())
        {
            bool bChanged = diff != rsqFileSaveData.I.GetLastPlayedDifficulty();
            m_nextDiff = diff;
            rsqFileSaveData.I.SetPlayingDifficulty(diff);
            if (bChanged)
            {
                DirectMusicLoad();
            }
            int index = (int)diff;

            // Prev takes the current progress so the new animation starts from the present look.
            // Next is 1 for the chosen button and 0 for the rest.
            for (int i = 0; i < m_tITP_DiffBtn_Cur.Length; ++i)
            {
                m_tITP_DiffBtn_Prev[i] = m_tITP_DiffBtn_Cur[i];
                if (i == index) m_tITP_DiffBtn_Next[i] = 1f;
                else m_tITP_DiffBtn_Next[i] = 0f;
            }

            m_tAni_DiffBtn = 0f;
            m_bAni_DiffBtn = true;
            // When forced, all three buttons snap to the inactive color and scale and their
            // progress is zeroed, so the animation runs from 0 to the chosen button.
            if (bForce)
            {
                Vector2 scale;
                for (int i = 0; i < 3; ++i)
                {
                    scale = new Vector2(scale_DiffButton_Disactive, scale_DiffButton_Disactive);
                    diffButton[i].GetBaseGUI().SetImageColor(color_DiffButton_None);
                    diffButton[i].GetBaseGUI().SetScale(scale);
                    m_tITP_DiffBtn_Cur[i] = 0f;
                    m_tITP_DiffBtn_Prev[i] = 0f;
                }
            }
        }
    }

    /// <summary>
    /// Over m_tAni_DiffBtn_Length seconds it eases each button's progress from Prev to Next and
    /// maps that progress to color (None to the button's own color) and to scale (Disactive to
    /// Active). When the time is up, it snaps to the exact final looks. Time does not advance in
    /// ST_HIDE_READY, so an animation in progress resumes after Show.
    /// </summary>
    public void UpdateDifficultyButton()
    {
        if (m_bAni_DiffBtn && GetObjState() != (int)STATE_EX.ST_HIDE_READY)
        {
            m_tAni_DiffBtn += Time.deltaTime;
            if (m_tAni_DiffBtn < m_tAni_DiffBtn_Length)
            {
                for (int i = 0; i < 3; i++)
                {
                    m_tITP_DiffBtn_Cur[i] = rsqFunc.Interpolation_Acc(m_tITP_DiffBtn_Prev[i], m_tITP_DiffBtn_Next[i], m_tAni_DiffBtn, m_tAni_DiffBtn_Length, -1f);
                    diffButton[i].GetBaseGUI().SetImageColor(rsqFunc.Interpolation(color_DiffButton_None, color_DiffButton[i], m_tITP_DiffBtn_Cur[i], 1f));
                    float scale = rsqFunc.Interpolation(scale_DiffButton_Disactive, scale_DiffButton_Active, m_tITP_DiffBtn_Cur[i], 1f);
                    diffButton[i].GetBaseGUI().SetScale(new Vector2(scale, scale));
                }
            }
            else
            {
                // Only the button whose index equals m_nextDiff gets the active look; every other
                // button gets the inactive one.
                m_bAni_DiffBtn = false;
                int index = (int)m_nextDiff;

                Vector2 scale;
                for (int i = 0; i < 3; i++)
                {
                    if (i == index)
                    {
                        scale = new Vector2(scale_DiffButton_Active, scale_DiffButton_Active);
                        diffButton[i].GetBaseGUI().SetImageColor(color_DiffButton[i]);
                        diffButton[i].GetBaseGUI().SetScale(scale);
                    }
                    else
                    {
                        scale = new Vector2(scale_DiffButton_Disactive, scale_DiffButton_Disactive);
                        diffButton[i].GetBaseGUI().SetImageColor(color_DiffButton_None);
                        diffButton[i].GetBaseGUI().SetScale(scale);
                    }
                }
            }
        }
    }
    #endregion ³­ÀÌµµ ¹öÆ° ¼±ÅÃ

    #region ³ëÆ® ¹öÆ° µé¿¡¼­ ½ÇÁ¦·Î ¹öÆ°À» ´©¸¥ °ÍÀ» Ã¼Å© ÇØ, ¿ÜºÎ¿¡¼­ Check ÇÒ ¼ö ÀÖµµ·Ï ÇÏ´Â ±â´É Ã¼Å©.
    /// <summary>
    /// Takes the first row in row order that reports a tap, unless the upper background button is
    /// being touched; in that case the row's tap is discarded and the loop goes on. A row without a
    /// song clears the stored song and leaves m_bSelect as it was. The background button status is
    /// reset afterwards. Any exception inside is caught and ignored.
    /// </summary>
    private void CheckMusicUnit()
    {
        try
        {
            for (int i = 0; i < musicUnit.Length; ++i)
            {
                if (musicUnit[i].IsSelect())
                {
                    if (buttonUpperBG.GetButtonTouchStatus() == TOUCH_STATE.NONE)
                    {
                        m_pSelectedMusicUnit = musicUnit[i].GetMusicUnit();
                        if (m_pSelectedMusicUnit != null)
                        {
                            m_bSelect = true;
                        }
                        break;
                    }
                    else
                    {
                        musicUnit[i].InitSelect();
                    }
                }
            }

            //¸¸¾à ±æ¸é¹öÆ°ÀÌ ´­·È´Ù¸é Æ¯Á¤ µ¥ÀÌÅÍ °ª¸¸ ÃÊ±âÈ­.
            if (buttonUpperBG.GetButtonTouchStatus() != TOUCH_STATE.NONE)
                buttonUpperBG.InitButtonTouchStatus();
        }
        catch (System.Exception)
        {
        }
    }
    #endregion ³ëÆ® ¹öÆ° µé¿¡¼­ ½ÇÁ¦·Î ¹öÆ°À» ´©¸¥ °ÍÀ» Ã¼Å© ÇØ, ¿ÜºÎ¿¡¼­ Check ÇÒ ¼ö ÀÖµµ·Ï ÇÏ´Â ±â´É Ã¼Å©.
}
