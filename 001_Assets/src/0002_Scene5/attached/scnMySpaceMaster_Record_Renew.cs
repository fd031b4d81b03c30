/*
 * Runs the player's record screen as a state machine whose handlers are polled each frame. The
 * start state reads the saved statistics once and fills shared fields that the boards use later:
 * bar heights and label positions, the two leading ranks, and a card list padded to pages of
 * three. After that, each board state checks the back, shop and category buttons and switches
 * between three boards: a score summary, an animated rank bar graph, and a gamer card profile
 * board with a thumbnail picker. ShowCategory shows one board and calls the Hide helpers for the
 * others. Changing the photo goes through two native popups, and every exit saves data and picks
 * the next level from m_nextLevel.
 */
using UnityEngine;


using System;
using System.IO; //Stream
using System.Collections.Generic;

/// <summary>
/// Initialize registers each handler under its STATE value, and ChangeObjState moves between them.
/// Each board's one-time setup sits inside an m_bFirstFrame check, and the rest of the handler runs
/// on every call.
/// </summary>
public class scnMySpaceMaster_Record_Renew : rsqUnity
{
    //공용
	public rsqSceneSystem sceneSystem;
    /// <summary>
    /// Keys under which Initialize registers the handlers. ST_LIVE_IN is the start state and
    /// ST_LIVE_OUT is the exit that changes level.
    /// </summary>
    enum STATE
    { 
        ST_LIVE_IN = 0,
        ST_LIVE_INFORMATION,
        ST_LIVE_COMBO_GRAPH,
        ST_LIVE_GAMER_CARD,
        ST_LIVE_GAMER_CARD_CHANGE_CARD,
        ST_LIVE_TAKE_PIC__INFO_1,
        ST_LIVE_TAKE_PIC__INFO_2,
        ST_LIVE_TAKE_PIC__WAIT,
        ST_LIVE_OUT,
    };

    /// <summary>
    /// Board passed to ShowCategory. PROFILE_CHANGE_CARD reuses the profile background and card,
    /// but shows the thumbnail picker in place of the photo and change-card buttons.
    /// </summary>
    enum MYSPACE_CATEGORY
    {
        RANK = 0,
        SCORE,
        PROFILE,
        PROFILE_CHANGE_CARD,
        NUM,
    };

    /// <summary>
    /// Destination read by st_live_out. Every move to ST_LIVE_OUT sets it first; its default is
    /// MAIN_MENU.
    /// </summary>
    enum LEVEL_NEXT
    {
        MAIN_MENU = 0,
        SHOP,
        INTERSECTION_IMAGE,
    };

	/// <summary>
	/// Slots of m_pBtn_Type. Each category has a selected and a non-selected button: ShowCategory
	/// shows the selected one and hides the other, and the Hide helpers do the reverse.
	/// </summary>
	enum CATEGORY_BTN
	{
		RANK__NON_SELECT = 0,
		RANK__SELECT,
		SCORE__NON_SELECT,
		SCORE__SELECT,
		PROFILE__NON_SELECT,
		PROFILE__SELECT,
		NUM,
	};

	/// <summary>
	/// Filled in st_live_in with either the Korean buttons or the _Eng buttons. All later category
	/// input checks and show/hide calls go through this array rather than the named fields, so only
	/// the chosen language's set is ever shown again.
	/// </summary>
	private rsqGUI_Button[] m_pBtn_Type = new rsqGUI_Button[(int) CATEGORY_BTN.NUM];

	public rsqGUI_Button buttonBack;
    public rsqGUI_Button buttonShop;
    //상단의 포인트 출력
    public rsqGUIBaseController textMyPoint;
    //랭크와 스코어 화면UI
    public rsqGUIBaseController bgRank;
    public rsqGUIBaseController bgScore;
    public rsqGUIBaseController bgProfile;

    public rsqGUI_Button buttonRank_NonSelected;
    public rsqGUI_Button buttonScore_NonSelected;
    public rsqGUI_Button buttonProfile_NonSelected;
    public rsqGUI_Button buttonRank_Selected;
    public rsqGUI_Button buttonScore_Selected;
    public rsqGUI_Button buttonProfile_Selected;

    public rsqGUI_Button buttonRank_NonSelected_Eng;
    public rsqGUI_Button buttonScore_NonSelected_Eng;
    public rsqGUI_Button buttonProfile_NonSelected_Eng;
    public rsqGUI_Button buttonRank_Selected_Eng;
    public rsqGUI_Button buttonScore_Selected_Eng;
    public rsqGUI_Button buttonProfile_Selected_Eng;

    /// <summary>
    /// Indexed by BMS_RANK. A rank is drawn with the Top bar when it is one of the two leading
    /// ranks, and with the Normal bar otherwise; the other variant is hidden.
    /// </summary>
    public rsqGUIBaseController[] rankGraph_Top = new rsqGUIBaseController[(int) BMS_RANK.NUM];
    public rsqGUIBaseController[] rankGraph_Normal = new rsqGUIBaseController[(int) BMS_RANK.NUM];
    public rsqGUIBaseController[] rankText = new rsqGUIBaseController[(int) BMS_RANK.NUM];

    public rsqGUIBaseController record_TotalPlayTime;                        //총 플레이 시간
    public rsqGUIBaseController record_TotalNumPlay;                        //총 플레이 횟수 (플레이한 전체, 폭파 안한것)
    public rsqGUIBaseController record_TotalScoreInfo;                       //총 최고 점수(ROOKIE + SENIOR + MASTER)
    public rsqGUIBaseController record_TotalScore_Rookie;                    //총 ROOKIE난이도 합계
    public rsqGUIBaseController record_TotalScore_Senior;                    //총 SENIOR난이도 합계
    public rsqGUIBaseController record_TotalScore_Master;                    //총 MASTER난이도 합계
    public rsqGUIBaseController record_TotalScore_Total;                     //총 점수
    public rsqGUIBaseController record_MostScoredMusic;                      //최고 점수 곡
    public rsqGUIBaseController record_MostPlayedMusic;                      //가장 많이 플레이한 곡

    /// <summary>
    /// Per-rank anchors. Each rankText is linked to its start tag and placed between the start and
    /// end tags by the fraction in m_graphItp.
    /// </summary>
    public rsqGUITagController[] rankGraphTag_Start = new rsqGUITagController[(int) BMS_RANK.NUM];
    public rsqGUITagController[] rankGraphTag_End = new rsqGUITagController[(int) BMS_RANK.NUM];

    public rsqGamerCard gamerCard;
    
	public rsqGUI_Button buttonProfile_TakePic;
	public rsqGUI_Button buttonProfile_ChangeCard;

	public rsqGUI_Button buttonProfile_TakePic_Eng;
	public rsqGUI_Button buttonProfile_ChangeCard_Eng;

    public rsqGUIBaseController buttonProfile_TakePic_None;
    public rsqGUIBaseController buttonProfile_ChangeCard_None;

    public rsqGUIBaseController buttonProfile_TakePic_Eng_None;
    public rsqGUIBaseController buttonProfile_ChangeCard_Eng_None;

    public rsqGUI_Button buttonThumb_Prev;
    public rsqGUI_Button buttonThumb_Next;
	/// <summary>
	/// One page of m_lCardTypes. Thumbnail i on page p shows entry p*3+i, so page 1 shows entries
	/// 3, 4 and 5.
	/// </summary>
	public rsqGUI_Button[] buttonCardThumb = new rsqGUI_Button[3];
    public rsqGUIBaseController textTip;

    public rsqSoundController changeBoardSound;

    /// <summary>
    /// Elapsed seconds of the bar animation, advanced by Time.deltaTime. ShowCategory(RANK) and
    /// HideCategory_Rank reset it to 0, so the animation replays on each visit to the rank board.
    /// </summary>
    float m_tGraph = 0f;
    /// <summary>
    /// Duration of the bar animation in seconds.
    /// </summary>
    float m_tGraphLength = 1f;
    /// <summary>
    /// Final bar height per rank, never below 1.
    /// </summary>
    float[] m_graphLength = new float[(int) BMS_RANK.NUM];
    /// <summary>
    /// Rank count divided by the largest rank count, so 0 to 1. It is 0.1 for every rank when all
    /// counts are zero.
    /// </summary>
    float[] m_graphItp = new float[(int) BMS_RANK.NUM];
    /// <summary>
    /// Replaced in st_live_in by 0.4 times rsqDefine.SCREEN_HEIGHT when any rank count is above
    /// zero; it is then the height of the tallest bar.
    /// </summary>
    float m_maxGraphLength = 5f;
    /// <summary>
    /// Index of the largest rank count, and of the second largest below. Each becomes -1 when its
    /// count is zero, so no bar matches it.
    /// </summary>
    int m_iTop1_Rank = 0;
    int m_iTop2_Rank = 0;

    bool m_bGamerCardDataExisted;

    /// <summary>
    /// Current thumbnail page, from 0 to m_nCardPage - 1.
    /// </summary>
    int m_iCardPage;
    /// <summary>
    /// Number of thumbnail pages. It is at least 1, because the list is padded to a non-zero
    /// multiple of three.
    /// </summary>
    int m_nCardPage;
    /// <summary>
    /// Owned cards in the order the save data returns them, followed by NONE padding.
    /// </summary>
    List<GAMER_CARD_TYPE> m_lCardTypes = new List<GAMER_CARD_TYPE>();

    /// <summary>
    /// Take-photo and change-card buttons, plus their matching image objects, for the current
    /// language, indexed by PROFILE_BTN.
    /// </summary>
    rsqGUI_Button[] m_pBtn_Profile = new rsqGUI_Button[2];
    rsqGUIBaseController[] m_pBtnImg_Profile = new rsqGUIBaseController[2];
	/// <summary>
	/// Photo source chosen in the second popup and handed to the image scene at the last step.
	/// </summary>
	bool m_bTakePicFromCamera;

	enum PROFILE_BTN
	{
		TAKE_PIC = 0,
		CHANGE_CARD,
		NUM,
	};
	//상태

    MYSPACE_CATEGORY m_category;

    LEVEL_NEXT m_nextLevel;

    /// <summary>
    /// Registers every handler under its STATE key and starts in ST_LIVE_IN. That state does the
    /// one-time setup and then requests the next state itself.
    /// </summary>
    protected override void Initialize ()
	{
		AddState(((int)STATE.ST_LIVE_IN),										st_live_in);
		AddState(((int)STATE.ST_LIVE_INFORMATION),								st_live_information);
        AddState(((int)STATE.ST_LIVE_COMBO_GRAPH),                              st_live_combo_graph);
        AddState(((int)STATE.ST_LIVE_GAMER_CARD),                               st_live_gamer_card);
        AddState(((int)STATE.ST_LIVE_GAMER_CARD_CHANGE_CARD),                   st_live_gamer_card_change_card);
        AddState(((int)STATE.ST_LIVE_TAKE_PIC__INFO_1),                         st_live_take_pic__info_1);
        AddState(((int)STATE.ST_LIVE_TAKE_PIC__INFO_2),                         st_live_take_pic__info_2);
        AddState(((int)STATE.ST_LIVE_TAKE_PIC__WAIT),                           st_live_take_pic__wait);
		AddState (((int)STATE.ST_LIVE_OUT), 									st_live_out);

		SetStartState (((int)STATE.ST_LIVE_IN));
	}


    /// <summary>
    /// One-time setup. It resets both language sets of buttons, picks the set to use, writes saved
    /// statistics into the score texts, computes bar heights and the leading ranks, builds the
    /// paged card list, loads the player's card, and requests the profile board.
    /// </summary>
    void st_live_in()
	{
        buttonBack.Off(true);
        buttonShop.Off(true);

        textMyPoint.SetText("" + rsqFileSaveData.I.USER_NOTE);

        bgRank.Hide();
        bgScore.Show();

        buttonRank_NonSelected.Off(false);
        buttonScore_NonSelected.Off(false);
        buttonProfile_NonSelected.Off(false);
        buttonRank_Selected.Off(true);
        buttonScore_Selected.Off(true);
        buttonProfile_Selected.Off(true);
        buttonRank_NonSelected.Hide(true);
        buttonScore_NonSelected.Hide(true);
        buttonProfile_NonSelected.Hide(true);
        buttonRank_Selected.Hide(true);
        buttonScore_Selected.Hide(true);
        buttonProfile_Selected.Hide(true);

		buttonRank_NonSelected_Eng.Off(false);
		buttonScore_NonSelected_Eng.Off(false);
		buttonProfile_NonSelected_Eng.Off(false);
		buttonRank_Selected_Eng.Off(true);
		buttonScore_Selected_Eng.Off(true);
		buttonProfile_Selected_Eng.Off(false);
		buttonRank_NonSelected_Eng.Hide(true);
		buttonScore_NonSelected_Eng.Hide(true);
		buttonProfile_NonSelected_Eng.Hide(true);
		buttonRank_Selected_Eng.Hide(true);
		buttonScore_Selected_Eng.Hide(true);
		buttonProfile_Selected_Eng.Hide(true);
		// Only KOREAN gets the Korean buttons; every other language uses the _Eng set. The same
		// check picks the profile buttons below.
		if (rsqFileSystem.I.GetLocalization () == LOCALIZATION_LANGUAGE.KOREAN)
		{
			m_pBtn_Type [(int)CATEGORY_BTN.RANK__NON_SELECT] = buttonRank_NonSelected;
			m_pBtn_Type [(int)CATEGORY_BTN.RANK__SELECT] = buttonRank_Selected;

			m_pBtn_Type [(int)CATEGORY_BTN.SCORE__NON_SELECT] = buttonScore_NonSelected;
			m_pBtn_Type [(int)CATEGORY_BTN.SCORE__SELECT] = buttonScore_Selected;

			m_pBtn_Type [(int)CATEGORY_BTN.PROFILE__NON_SELECT] = buttonProfile_NonSelected;
			m_pBtn_Type [(int)CATEGORY_BTN.PROFILE__SELECT] = buttonProfile_Selected;
		}
		else
		{
			m_pBtn_Type [(int)CATEGORY_BTN.RANK__NON_SELECT] = buttonRank_NonSelected_Eng;
			m_pBtn_Type [(int)CATEGORY_BTN.RANK__SELECT] = buttonRank_Selected_Eng;

			m_pBtn_Type [(int)CATEGORY_BTN.SCORE__NON_SELECT] = buttonScore_NonSelected_Eng;
			m_pBtn_Type [(int)CATEGORY_BTN.SCORE__SELECT] = buttonScore_Selected_Eng;

			m_pBtn_Type [(int)CATEGORY_BTN.PROFILE__NON_SELECT] = buttonProfile_NonSelected_Eng;
			m_pBtn_Type [(int)CATEGORY_BTN.PROFILE__SELECT] = buttonProfile_Selected_Eng;
		}
        // Only the non-selected category buttons are shown here. Each board's first frame replaces
        // its own with the selected one.
        m_pBtn_Type[(int)CATEGORY_BTN.RANK__NON_SELECT].Show();
        m_pBtn_Type[(int)CATEGORY_BTN.RANK__NON_SELECT].On(false);
        m_pBtn_Type[(int)CATEGORY_BTN.SCORE__NON_SELECT].Show();
        m_pBtn_Type[(int)CATEGORY_BTN.SCORE__NON_SELECT].On(false);
        m_pBtn_Type[(int)CATEGORY_BTN.PROFILE__NON_SELECT].Show();
        m_pBtn_Type[(int)CATEGORY_BTN.PROFILE__NON_SELECT].On(false);

        buttonProfile_TakePic.Hide(true);
		buttonProfile_TakePic_Eng.Hide(true);
        buttonProfile_ChangeCard.Hide(true);
		buttonProfile_ChangeCard_Eng.Hide(true);
        buttonProfile_TakePic_None.Hide();
        buttonProfile_ChangeCard_None.Hide();
		buttonProfile_TakePic_Eng_None.Hide();
		buttonProfile_ChangeCard_Eng_None.Hide();
		if (rsqFileSystem.I.GetLocalization () == LOCALIZATION_LANGUAGE.KOREAN)
		{
			m_pBtn_Profile [(int)PROFILE_BTN.TAKE_PIC] = buttonProfile_TakePic;
			m_pBtn_Profile [(int)PROFILE_BTN.CHANGE_CARD] = buttonProfile_ChangeCard;
			m_pBtnImg_Profile [(int)PROFILE_BTN.TAKE_PIC] = buttonProfile_TakePic_None;
			m_pBtnImg_Profile [(int)PROFILE_BTN.CHANGE_CARD] = buttonProfile_ChangeCard_None;
		}
		else
		{
			m_pBtn_Profile [(int)PROFILE_BTN.TAKE_PIC] = buttonProfile_TakePic_Eng;
			m_pBtn_Profile [(int)PROFILE_BTN.CHANGE_CARD] = buttonProfile_ChangeCard_Eng;
			m_pBtnImg_Profile [(int)PROFILE_BTN.TAKE_PIC] = buttonProfile_TakePic_Eng_None;
			m_pBtnImg_Profile [(int)PROFILE_BTN.CHANGE_CARD] = buttonProfile_ChangeCard_Eng_None;
		}
            
        rsqFileSaveData.I.Save();
        //총 플레이 시간
        record_TotalPlayTime.SetText(rsqStringTable.I.GetText("기록_플레이시간") + " : " + rsqFileSaveData.I.PLAY_REC__PLAY_TIME);
        //총 플레이 횟수
        record_TotalNumPlay.SetText(rsqStringTable.I.GetText("기록_플레이횟수") + " : " + rsqFileSaveData.I.PLAY_NUM_TOTAL_PLAY + " (" + rsqStringTable.I.GetText("기록_클리어횟수") + " : " + rsqFileSaveData.I.PLAY_NUM_TOTAL_CLEAR + ")");

        // Bars start hidden; ShowCategory(RANK) shows the right variant for each rank.
        for (int i = 0; i < (int)BMS_RANK.NUM; i++)
        {
            rankGraph_Top[i].Hide();
            rankGraph_Normal[i].Hide();
        }

        rankText[0].SetText("" + rsqFileSaveData.I.PLAY_NUM_RANK__SSS);
        rankText[1].SetText("" + rsqFileSaveData.I.PLAY_NUM_RANK__SS);
        rankText[2].SetText("" + rsqFileSaveData.I.PLAY_NUM_RANK__S);
        rankText[3].SetText("" + rsqFileSaveData.I.PLAY_NUM_RANK__A);
        rankText[4].SetText("" + rsqFileSaveData.I.PLAY_NUM_RANK__B);
        rankText[5].SetText("" + rsqFileSaveData.I.PLAY_NUM_RANK__C);
        rankText[6].SetText("" + rsqFileSaveData.I.PLAY_NUM_RANK__F);

        // Count labels stay hidden until the rank board is shown.
        for (int i = 0; i < (int) BMS_RANK.NUM; i++)
        {
            rankText[i].Hide();
        }

        record_TotalScoreInfo.SetText("[" + rsqStringTable.I.GetText("기록_최고점수총합") + "]");
		record_TotalScoreInfo.SetTextColor (Color.yellow);
        record_TotalScore_Rookie.SetText("ROOKIE : " + rsqFileMusicPack.I.GetHighScore_PerDiff(BMS_DIFFICULTY.EASY));
        record_TotalScore_Senior.SetText("SENIOR : " + rsqFileMusicPack.I.GetHighScore_PerDiff(BMS_DIFFICULTY.NORMAL));
        record_TotalScore_Master.SetText("MASTER : " + rsqFileMusicPack.I.GetHighScore_PerDiff(BMS_DIFFICULTY.HARD));
        record_TotalScore_Total.SetText("Total : " + rsqFileMusicPack.I.GetTotalHighScore());

		rsqFileMusicUnit l_mostScoredMusic = rsqFileMusicPack.I.GetMostScoredMusic();
		rsqFileMusicUnit l_mostPlayedMusic = rsqFileMusicPack.I.GetMostPlayedMusic();

		// When the most-scored or most-played lookup returns null, that line is left blank instead
		// of showing a title.
		if (l_mostScoredMusic != null)
		{
			record_MostScoredMusic.SetText (rsqStringTable.I.GetText ("기록_가장높은점수곡") + " : " + l_mostScoredMusic.m_title);
		}
		else 
		{
			record_MostScoredMusic.SetText (string.Empty);
		}
		if (l_mostPlayedMusic != null) 
		{
			record_MostPlayedMusic.SetText (rsqStringTable.I.GetText ("기록_가장많이플레이한곡") + " : " + l_mostPlayedMusic.m_title);
		}
		else 
		{
			record_MostPlayedMusic.SetText (string.Empty);
		}

		int l_sum_rank = rsqFileSaveData.I.PLAY_NUM_RANK__SSS + rsqFileSaveData.I.PLAY_NUM_RANK__SS + rsqFileSaveData.I.PLAY_NUM_RANK__S + rsqFileSaveData.I.PLAY_NUM_RANK__A + rsqFileSaveData.I.PLAY_NUM_RANK__B + rsqFileSaveData.I.PLAY_NUM_RANK__C + rsqFileSaveData.I.PLAY_NUM_RANK__F;
        // Counts per rank indexed by BMS_RANK. They feed the bar heights and the choice of the two
        // leading ranks.
        int[] l_arr_rank = new int[(int) BMS_RANK.NUM];
        l_arr_rank[(int) BMS_RANK.SSS] = rsqFileSaveData.I.PLAY_NUM_RANK__SSS;
        l_arr_rank[(int) BMS_RANK.SS] = rsqFileSaveData.I.PLAY_NUM_RANK__SS;
        l_arr_rank[(int) BMS_RANK.S] = rsqFileSaveData.I.PLAY_NUM_RANK__S;
        l_arr_rank[(int) BMS_RANK.A] = rsqFileSaveData.I.PLAY_NUM_RANK__A;
        l_arr_rank[(int) BMS_RANK.B] = rsqFileSaveData.I.PLAY_NUM_RANK__B;
        l_arr_rank[(int) BMS_RANK.C] = rsqFileSaveData.I.PLAY_NUM_RANK__C;
        l_arr_rank[(int) BMS_RANK.F] = rsqFileSaveData.I.PLAY_NUM_RANK__F;
        // Finds the largest count. The strict > keeps the lowest index on ties: counts of 5 at
        // index 1 and 5 at index 3 give index 1.
        int l_max = l_arr_rank[0];
        int l_max_index = 0;
        for (int i=0;i<(int) BMS_RANK.NUM;i++)
        {
            if(l_arr_rank[i] > l_max)
            {
                l_max       = l_arr_rank[i];
                l_max_index = i;
            }
        }
        // All counts are zero. Every bar gets height 1, and every label sits a tenth of the way
        // between its tags.
        if(l_max == 0)
        {
            for (int i = 0; i < (int)BMS_RANK.NUM; i++)
            {
                m_graphLength[i] = 1f;
                m_graphItp[i] = .1f;
            }
        }
        else
        {
            // Heights scale linearly against the largest count. With a maximum of 8, a rank with 2
            // plays gets a quarter of m_maxGraphLength and a fraction of 0.25. A rank with 0 plays
            // computes 0 and is raised to 1.
            m_maxGraphLength = rsqDefine.SCREEN_HEIGHT * 0.4f;

            for (int i = 0; i < (int) BMS_RANK.NUM; i++)
            {
                float l_graphLength = ((float)l_arr_rank[i] * m_maxGraphLength) / (float) l_max;
                if (l_graphLength < 1f)
                {
                    l_graphLength = 1f;
                }
                m_graphLength[i] = l_graphLength;
                m_graphItp[i] = (float)l_arr_rank[i] / (float) l_max;
            }
            // The leading rank already comes out at m_maxGraphLength by the formula; assigning it
            // directly sets the exact value.
            m_graphLength[l_max_index] = m_maxGraphLength;
        }

        m_iTop1_Rank = l_max_index;

        //2위
        int l_max2      = 0;
        // Second place is the largest count among the other ranks. Because l_max2 starts at 0, a
        // rank needs at least one play to be picked, and ties again keep the lowest index.
        for (int i = 0; i < (int)BMS_RANK.NUM; i++)
        {
            if (i!=m_iTop1_Rank)
            {
                if(l_arr_rank[i] > l_max2)
                {
                    l_max2      = l_arr_rank[i];
                    m_iTop2_Rank= i;
                }
            }
        }

        // A leading rank with no plays becomes -1, so no bar gets the Top look or yellow text.
        // With all counts zero, both indices end as -1.
        if (l_arr_rank[m_iTop1_Rank] <= 0)
        {
            m_iTop1_Rank = -1;
        }

        if (l_arr_rank[m_iTop2_Rank] <= 0)
        {
            m_iTop2_Rank = -1;
        }

		m_bGamerCardDataExisted = true;

        // Cleared before refilling, so setting up again does not append a second copy of the owned
        // cards.
        m_lCardTypes.Clear();
        List<GAMER_CARD_TYPE> l_gamerCards = rsqFileSaveData.I.GetOnline_GamerCard_Owned();
        for (int i = 0; i < l_gamerCards.Count; i++)
        {
            m_lCardTypes.Add(l_gamerCards[i]);
        }

		// Pads to a whole number of pages of three, and to one full page when nothing is owned.
		// Four cards get 2 NONE entries (6 entries, 2 pages), six cards get none, and zero cards
		// get 3.
		if ((m_lCardTypes.Count % 3 != 0) || (m_lCardTypes.Count == 0))
        {
            int l_add = 3 - (m_lCardTypes.Count % 3);

            if (m_lCardTypes.Count == 0)
            {
                l_add = 3;
            }

            for (int i = 0; i < l_add; i++)
            {
				m_lCardTypes.Add(GAMER_CARD_TYPE.NONE);
            }
        }
        m_nCardPage = m_lCardTypes.Count / 3;

		rsqFileSaveData.I.SetRecord_EnterIntoMySpace();

		if (m_bGamerCardDataExisted)
        {
            textTip.SetText(rsqStringTable.I.GetText("기록_하단설명_플레이기록"));
            // Opens on the profile board, loads the stored profile, and fills the gamer card from
            // the player's own data.
            ChangeObjState((int)STATE.ST_LIVE_GAMER_CARD);

            rsqFileSaveData.I.LoadUserProfile(true);
            gamerCard.LoadUserData_Mine();

            // Starts at page 0 and moves to the page of the first entry equal to the current card;
            // a match at index 4 gives page 1. If the current card is not in the list, page 0
            // stays.
            m_iCardPage = 0;
            for (int i = 0; i < m_lCardTypes.Count; i++)
            {
                if (rsqFileSaveData.I.GetOnline_GamerCard() == m_lCardTypes[i])
                {
                    m_iCardPage = i / 3;
                    break;
                }
            }
        }
        else
        {
            textTip.SetText(rsqStringTable.I.GetText("기록_하단설명_플레이기록"));
            ChangeObjState((int)STATE.ST_LIVE_INFORMATION);
        }

        // Hides all three boards; the first frame of the chosen board then shows its own content.
        HideCategory_Profile();
        HideCategory_Rank();
        HideCategory_Score();
	}

    /// <summary>
    /// Score board. On its first frame it resets touch status on every category button and shows
    /// the score board. After that, each call checks back or Escape, then profile, then rank, then
    /// shop, so only the first match acts in a given frame.
    /// </summary>
    void st_live_information()
    {
		if (m_bFirstFrame == true)
		{
			for(int i=0;i<m_pBtn_Type.Length;i++)
			{
				m_pBtn_Type [i].InitButtonTouchStatus ();
			}

            ShowCategory(MYSPACE_CATEGORY.SCORE);
		}
		if (buttonBack.IsButtonStatusUp() == true || Input.GetKeyDown(KeyCode.Escape))
        {
            m_nextLevel = LEVEL_NEXT.MAIN_MENU;
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
		else if (m_pBtn_Type [(int) CATEGORY_BTN.PROFILE__SELECT].IsButtonStatusUp() == true || m_pBtn_Type [(int) CATEGORY_BTN.PROFILE__NON_SELECT].IsButtonStatusUp() == true)
        {
            // Both the selected and the non-selected button of a category are checked, because
            // only one of the pair is visible at a time.
            changeBoardSound.Play();
            ChangeObjState((int)STATE.ST_LIVE_GAMER_CARD);
        }
		else if (m_pBtn_Type[(int)CATEGORY_BTN.RANK__SELECT].IsButtonStatusUp() == true || m_pBtn_Type[(int)CATEGORY_BTN.RANK__NON_SELECT].IsButtonStatusUp() == true)
        {
            changeBoardSound.Play();
            ChangeObjState((int)STATE.ST_LIVE_COMBO_GRAPH);
        }
        else if (buttonShop.IsButtonStatusUp() == true)
        {
            m_nextLevel = LEVEL_NEXT.SHOP;
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
	}

    /// <summary>
    /// Rank board. On its first frame it shows the bars at height 1, then grows them over
    /// m_tGraphLength seconds while also checking the same navigation buttons as the score board.
    /// </summary>
    void st_live_combo_graph()
	{
		if (m_bFirstFrame == true)
		{
			for(int i=0;i<m_pBtn_Type.Length;i++)
			{
				m_pBtn_Type [i].InitButtonTouchStatus ();
			}

			ShowCategory(MYSPACE_CATEGORY.RANK);
		}
        // Animates only until m_tGraph reaches m_tGraphLength. After that this block is skipped
        // and the bars keep their final heights.
        if (m_tGraph < m_tGraphLength)
        {
            m_tGraph += Time.deltaTime;
            if (m_tGraph < m_tGraphLength)
            {
                // Each bar's height moves from 1 toward m_graphLength, and each label's fraction
                // from 0 toward m_graphItp, through rsqFunc.Interpolation_Acc using the elapsed
                // time and duration. The label is moved after its fraction is set.
                float[] l_tg = new float[(int) BMS_RANK.NUM];
                for (int i = 0; i < (int) BMS_RANK.NUM; i++)
                {
                    l_tg[i] = rsqFunc.Interpolation_Acc(1f, m_graphLength[i], m_tGraph, m_tGraphLength, -1f);

                    rankText[i].SetITP(rankGraphTag_Start[i], rankGraphTag_End[i], rsqFunc.Interpolation_Acc(0f, m_graphItp[i], m_tGraph, m_tGraphLength, -1f));
                    rankText[i].MoveUI_TopDown();
                    // Only the bar variant that ShowCategory made visible for this rank is
                    // resized.
                    if ((i == m_iTop1_Rank) || (i == m_iTop2_Rank))
                    {
                        rankGraph_Top[i].SetHeight((int)l_tg[i]);
                    }
                    else
                    {
                        rankGraph_Normal[i].SetHeight((int)l_tg[i]);
                    }
                }
            }
            else
            {
                // The frame that passes the duration writes the exact end values, so the bars
                // finish on their targets rather than on an interpolated step.
                for (int i = 0; i < (int) BMS_RANK.NUM; i++)
                {
                    rankText[i].SetITP(rankGraphTag_Start[i], rankGraphTag_End[i], m_graphItp[i]);
                    if ((i == m_iTop1_Rank) || (i == m_iTop2_Rank))
                    {
                        rankGraph_Top[i].SetHeight((int)(m_graphLength[i]));
                    }
                    else
                    {
                        rankGraph_Normal[i].SetHeight((int)(m_graphLength[i]));
                    }
                }
            }
        }

        if (buttonBack.IsButtonStatusUp() == true || Input.GetKeyDown(KeyCode.Escape))
        {
            m_nextLevel = LEVEL_NEXT.MAIN_MENU;
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
		else if (m_pBtn_Type [(int) CATEGORY_BTN.PROFILE__SELECT].IsButtonStatusUp() == true || m_pBtn_Type [(int) CATEGORY_BTN.PROFILE__NON_SELECT].IsButtonStatusUp() == true)
        {
            changeBoardSound.Play();
            ChangeObjState((int)STATE.ST_LIVE_GAMER_CARD);
        }
        else if (m_pBtn_Type[(int)CATEGORY_BTN.SCORE__SELECT].IsButtonStatusUp() == true || m_pBtn_Type[(int)CATEGORY_BTN.SCORE__NON_SELECT].IsButtonStatusUp() == true)
        {
            changeBoardSound.Play();
            ChangeObjState((int)STATE.ST_LIVE_INFORMATION);
        }
        else if (buttonShop.IsButtonStatusUp() == true)
        {
            m_nextLevel = LEVEL_NEXT.SHOP;
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
    }

    /// <summary>
    /// Profile board. Besides category, back and shop navigation, the photo button leads to the
    /// first popup and the change-card button opens the thumbnail picker.
    /// </summary>
    void st_live_gamer_card()
	{
		if (m_bFirstFrame == true)
		{
            for(int i=0;i<m_pBtn_Type.Length;i++)
			{
				m_pBtn_Type [i].InitButtonTouchStatus ();
			}

            // The take-photo and change-card buttons of the chosen language also get their touch
            // status reset when the board opens.
            ShowCategory(MYSPACE_CATEGORY.PROFILE);
            for (int i = 0; i < m_pBtn_Profile.Length; i++)
            {
		        m_pBtn_Profile[i].InitButtonTouchStatus();
            }
		}

        if (buttonBack.IsButtonStatusUp() == true || Input.GetKeyDown(KeyCode.Escape))
        {
            m_nextLevel = LEVEL_NEXT.MAIN_MENU;
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
		else if (m_pBtn_Type [(int) CATEGORY_BTN.SCORE__SELECT].IsButtonStatusUp() == true || m_pBtn_Type [(int) CATEGORY_BTN.SCORE__NON_SELECT].IsButtonStatusUp() == true)
        {
            changeBoardSound.Play();
            ChangeObjState((int)STATE.ST_LIVE_INFORMATION);
        }
		else if (m_pBtn_Type[(int)CATEGORY_BTN.RANK__SELECT].IsButtonStatusUp() == true || m_pBtn_Type[(int)CATEGORY_BTN.RANK__NON_SELECT].IsButtonStatusUp() == true)
        {
            changeBoardSound.Play();
            ChangeObjState((int)STATE.ST_LIVE_COMBO_GRAPH);
        }
        else if (m_pBtn_Profile[(int)PROFILE_BTN.TAKE_PIC].IsButtonStatusUp() == true)
        {
            m_pBtn_Profile[(int)PROFILE_BTN.TAKE_PIC].InitButtonTouchStatus();
            ChangeObjState((int)STATE.ST_LIVE_TAKE_PIC__INFO_1);
        }
        else if (m_pBtn_Profile[(int)PROFILE_BTN.CHANGE_CARD].IsButtonStatusUp() == true)
        {
            m_pBtn_Profile[(int)PROFILE_BTN.CHANGE_CARD].InitButtonTouchStatus();
            ChangeObjState((int)STATE.ST_LIVE_GAMER_CARD_CHANGE_CARD);
        }
        else if (buttonShop.IsButtonStatusUp() == true)
        {
            m_nextLevel = LEVEL_NEXT.SHOP;
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
	}

    /// <summary>
    /// Thumbnail picker. Here back or Escape returns to the profile board instead of leaving to the
    /// main menu, and Prev and Next step through pages.
    /// </summary>
    void st_live_gamer_card_change_card()
    {
		if (m_bFirstFrame == true)
		{
            for(int i=0;i<m_pBtn_Type.Length;i++)
			{
				m_pBtn_Type [i].InitButtonTouchStatus ();
			}

            ShowCategory(MYSPACE_CATEGORY.PROFILE_CHANGE_CARD);

            buttonThumb_Prev.Show();
            buttonThumb_Prev.On(false);
            buttonThumb_Next.Show();
            buttonThumb_Next.On(false);

            for (int i = 0; i < buttonCardThumb.Length; i++)
            {
                buttonCardThumb[i].Show();
                buttonCardThumb[i].On(false);
            }
        }

        if (buttonBack.IsButtonStatusUp() == true || Input.GetKeyDown(KeyCode.Escape))
        {
            ChangeObjState((int)STATE.ST_LIVE_GAMER_CARD);
        }
		else if (m_pBtn_Type [(int) CATEGORY_BTN.SCORE__SELECT].IsButtonStatusUp() == true || m_pBtn_Type [(int) CATEGORY_BTN.SCORE__NON_SELECT].IsButtonStatusUp() == true)
        {
            changeBoardSound.Play();
            ChangeObjState((int)STATE.ST_LIVE_INFORMATION);
        }
		else if (m_pBtn_Type [(int) CATEGORY_BTN.RANK__SELECT].IsButtonStatusUp() == true || m_pBtn_Type [(int) CATEGORY_BTN.RANK__NON_SELECT].IsButtonStatusUp() == true)
        {
            changeBoardSound.Play();
            ChangeObjState((int)STATE.ST_LIVE_COMBO_GRAPH);
        }
        else if (buttonThumb_Prev.IsButtonStatusUp() == true)
        {
            buttonThumb_Prev.InitButtonTouchStatus();
            // Page steps wrap around inside ChangeCardThumbnailPage, so no bounds check is needed
            // here.
            ChangeCardThumbnailPage(m_iCardPage - 1);
        }
        else if (buttonThumb_Next.IsButtonStatusUp() == true)
        {
            buttonThumb_Next.InitButtonTouchStatus();
            ChangeCardThumbnailPage(m_iCardPage + 1);
        }
        else if (buttonShop.IsButtonStatusUp() == true)
        {
            m_nextLevel = LEVEL_NEXT.SHOP;
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
        else
        {
            // A released thumbnail tries to make its card current. Only a real card returns true
            // and closes the picker; tapping NONE padding leaves the picker open.
            for (int i = 0; i < buttonCardThumb.Length; i++)
            {
                if (buttonCardThumb[i].IsButtonStatusUp() == true)
                {
                    buttonCardThumb[i].InitButtonTouchStatus();

                    if (SetCardThumbnail(i) == true)
                    {
                        ChangeObjState((int)STATE.ST_LIVE_GAMER_CARD);
                    }
                }
            }
        }
    }

    /// <summary>
    /// First photo popup. The first frame opens a native popup; later frames poll until
    /// GetReturnType is no longer PROCESSING and then act once. Button 1 goes on to the source
    /// choice, button 2 removes the profile photo, and any other result returns to the profile
    /// board.
    /// </summary>
    void st_live_take_pic__info_1()
    {
		if (m_bFirstFrame == true) 
		{
			rsqApplication.I.NATIVE.Create_Popup_2Btn_No ("프로필 사진 바꾸기", "프로필 사진을 교체합니다", "사진 교체하기", "사진 지우기", "취소");
		}
		else 
		{
			if (rsqApplication.I.NATIVE.GetReturnType () != NATIVE_RETURN_TYPE.PROCESSING) 
			{
				if (rsqApplication.I.NATIVE.GetReturnType () == NATIVE_RETURN_TYPE.POPUP_BTN1) 
				{
					//사진 받아서 넘어가기
					ChangeObjState ((int)STATE.ST_LIVE_TAKE_PIC__INFO_2);
				}
                else if (rsqApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN2)
                {
                    //지우기
                    rsqFileSaveData.I.SetOnline_Profile(false);
                    // The card is reloaded so it shows the profile without the removed photo.
                    gamerCard.LoadUserData_Mine();
                    ChangeObjState((int)STATE.ST_LIVE_GAMER_CARD);
                }
				else 
				{
					//그냥
					ChangeObjState ((int)STATE.ST_LIVE_GAMER_CARD);
				}
			}
		}
    }

    /// <summary>
    /// Second popup, polled the same way. Button 1 picks the camera, button 2 the gallery, and any
    /// other result returns to the profile board without changing the flag.
    /// </summary>
    void st_live_take_pic__info_2()
    {
		if (m_bFirstFrame == true) 
		{
			rsqApplication.I.NATIVE.Create_Popup_2Btn_No ("프로필 사진 바꾸기", "프로필 사진을 가져오는 방식을 정합니다.", "사진 찍기", "갤러리에서 가져오기", "취소");
		}
		else 
		{
			if (rsqApplication.I.NATIVE.GetReturnType () != NATIVE_RETURN_TYPE.PROCESSING) 
			{
				if (rsqApplication.I.NATIVE.GetReturnType () == NATIVE_RETURN_TYPE.POPUP_BTN1) 
				{
					//카메라로 찍기
					m_bTakePicFromCamera = true;
					ChangeObjState ((int)STATE.ST_LIVE_TAKE_PIC__WAIT);
				}
				else if (rsqApplication.I.NATIVE.GetReturnType () == NATIVE_RETURN_TYPE.POPUP_BTN2) 
				{
					//갤러리에서 가져오기
					m_bTakePicFromCamera = false;
					ChangeObjState ((int)STATE.ST_LIVE_TAKE_PIC__WAIT);
				}
				else 
				{
					//그냥
					ChangeObjState ((int)STATE.ST_LIVE_GAMER_CARD);
				}
			}
		}
    }

    /// <summary>
    /// Copies the chosen source into the static flag on scnIntersection_ImageProcess_Master, then
    /// requests the exit with INTERSECTION_IMAGE, so the flag is set before the level changes.
    /// </summary>
    void st_live_take_pic__wait()
    {
		scnIntersection_ImageProcess_Master.isTakePicFromCamera = m_bTakePicFromCamera;
        m_nextLevel = LEVEL_NEXT.INTERSECTION_IMAGE;
        ChangeObjState((int)STATE.ST_LIVE_OUT);
    }

    /// <summary>
    /// Saves, then changes level by m_nextLevel. The image level goes through
    /// ChangeAppState_Direct; the main menu and shop use ChangeAppState.
    /// </summary>
    void st_live_out()
	{
        rsqFileSaveData.I.Save();

        switch (m_nextLevel)
        {
            case LEVEL_NEXT.MAIN_MENU:
                rsqApplication.I.ChangeAppState(this, rsqDefine.LEVEL__MAIN_MENU);
                break;
            case LEVEL_NEXT.SHOP:
                rsqApplication.I.ChangeAppState(this, rsqDefine.LEVEL__SHOP__POINT);
                break;
            case LEVEL_NEXT.INTERSECTION_IMAGE:
                rsqApplication.I.ChangeAppState_Direct(this, rsqDefine.LEVEL__INTERSECTION_IMAGE);
                break;
        }
	}

    /// <summary>
    /// Records the board, swaps in its selected category button, shows its content and tip text,
    /// and then calls the Hide helpers for the other boards. Those helpers show the other boards'
    /// non-selected buttons, so the category bar always offers the other choices.
    /// </summary>
    void ShowCategory(MYSPACE_CATEGORY category)
    {
        m_category = category;
        switch(category)
        {
            case MYSPACE_CATEGORY.RANK:
                {
					m_pBtn_Type [(int) CATEGORY_BTN.RANK__SELECT].Show();
					m_pBtn_Type [(int) CATEGORY_BTN.RANK__SELECT].On(false);
					m_pBtn_Type [(int) CATEGORY_BTN.RANK__NON_SELECT].Hide(true);

                    bgRank.Show();

                    // Each label is linked to the start tag of its bar, and each bar restarts at
                    // height 1 for the animation. The two leading ranks get the Top bar and yellow
                    // text; the rest get the Normal bar and white text.
                    for (int i = 0; i < (int)BMS_RANK.NUM; i++)
                    {
                        rankText[i].Show();
                        rankText[i].SetLinkTag(rankGraphTag_Start[i]);
                        rankText[i].MoveUI_TopDown();
                        if ((i == m_iTop1_Rank) || (i == m_iTop2_Rank))
                        {
                            rankGraph_Top[i].Show();
                            rankGraph_Top[i].SetHeight(1);
                            rankText[i].SetTextColor(Color.yellow);
                            rankGraph_Normal[i].Hide();
                        }
                        else
                        {
                            rankGraph_Normal[i].Show();
                            rankGraph_Normal[i].SetHeight(1);
                            rankText[i].SetTextColor(Color.white);
                            rankGraph_Top[i].Hide();
                        }
                    }

                    textTip.SetText(rsqStringTable.I.GetText("기록_하단설명_랭크기록"));

                    m_tGraph = 0f;

                    HideCategory_Profile();

                    HideCategory_Score();

                    break;
                }
            case MYSPACE_CATEGORY.SCORE:
                {
					m_pBtn_Type [(int) CATEGORY_BTN.SCORE__SELECT].Show();
					m_pBtn_Type [(int) CATEGORY_BTN.SCORE__SELECT].On(false);
					m_pBtn_Type [(int) CATEGORY_BTN.SCORE__NON_SELECT].Hide(true);
                    
                    bgScore.Show();
                    record_TotalPlayTime.Show();
                    record_TotalNumPlay.Show();
                    record_TotalScoreInfo.Show();
                    record_TotalScore_Rookie.Show();
                    record_TotalScore_Senior.Show();
                    record_TotalScore_Master.Show();
                    record_TotalScore_Total.Show();
                    record_MostScoredMusic.Show();
                    record_MostPlayedMusic.Show();

                    textTip.SetText(rsqStringTable.I.GetText("기록_하단설명_플레이기록"));

                    HideCategory_Profile();
                    HideCategory_Rank();

                    break;
                }
            case MYSPACE_CATEGORY.PROFILE:
                {
                    textTip.SetText(rsqStringTable.I.GetText("기록_하단설명_플레이기록"));

					m_pBtn_Type [(int) CATEGORY_BTN.PROFILE__SELECT].Show();
					m_pBtn_Type [(int) CATEGORY_BTN.PROFILE__SELECT].On(false);
					m_pBtn_Type [(int) CATEGORY_BTN.PROFILE__NON_SELECT].Hide(true);

                    bgProfile.Show();
                    gamerCard.Show();

                    // Shows the chosen language's photo and change-card buttons and their image
                    // objects through m_pBtn_Profile and m_pBtnImg_Profile, and hides the picker
                    // controls.
                    for (int i = 0; i < (int)PROFILE_BTN.NUM; i++)
                    {
                        m_pBtn_Profile[i].Hide(false);
                        m_pBtnImg_Profile[i].Show();
                    }
                    

                    buttonThumb_Prev.Hide(true);
                    buttonThumb_Next.Hide(true);
                    for (int i = 0; i < buttonCardThumb.Length; i++)
                    {
                        buttonCardThumb[i].Hide(true);
                    }

                    HideCategory_Score();
                    HideCategory_Rank();

                    break;
                }
            // Picker view. Both language sets of the profile buttons and images are hidden by
            // name, the picker controls are shown, and the thumbnails for m_iCardPage are loaded.
            case MYSPACE_CATEGORY.PROFILE_CHANGE_CARD:
                {
                    bgProfile.Show();

					m_pBtn_Type [(int) CATEGORY_BTN.PROFILE__SELECT].Show();
					m_pBtn_Type [(int) CATEGORY_BTN.PROFILE__SELECT].On(false);
					m_pBtn_Type [(int) CATEGORY_BTN.PROFILE__NON_SELECT].Hide(true);

                    gamerCard.Show();

                    buttonProfile_TakePic.Hide(true);
                    buttonProfile_ChangeCard.Hide(true);
					buttonProfile_TakePic_Eng.Hide(true);
					buttonProfile_ChangeCard_Eng.Hide(true);
					buttonProfile_ChangeCard_Eng_None.Hide ();
					buttonProfile_ChangeCard_None.Hide ();
					buttonProfile_TakePic_None.Hide ();
					buttonProfile_TakePic_Eng_None.Hide ();

                    buttonThumb_Prev.Show();
                    buttonThumb_Prev.On(false);
                    buttonThumb_Next.Show();
                    buttonThumb_Next.On(false);

                    for (int i = 0; i < buttonCardThumb.Length; i++)
                    {
                        buttonCardThumb[i].Show();
                        buttonCardThumb[i].On(false);
                    }

                    LoadCardThumbnails();

                    textTip.SetText(rsqStringTable.I.GetText("기록_하단설명_플레이기록"));

                    HideCategory_Score();
                    HideCategory_Rank();

                    break;
                }
        }
    }

    /// <summary>
    /// Also resets m_tGraph, so leaving the rank board mid-animation restarts the animation on the
    /// next visit.
    /// </summary>
    void HideCategory_Rank()
    {
        m_tGraph = 0f;
        
        bgRank.Hide();
		m_pBtn_Type [(int) CATEGORY_BTN.RANK__NON_SELECT].Show();
		m_pBtn_Type [(int) CATEGORY_BTN.RANK__NON_SELECT].On(false);
		m_pBtn_Type [(int) CATEGORY_BTN.RANK__SELECT].Hide(true);
        for (int i = 0; i < (int)BMS_RANK.NUM; i++)
        {
            rankText[i].Hide();
            rankGraph_Top[i].Hide();
            rankGraph_Normal[i].Hide();
        }
    }
    /// <summary>
    /// Hides the score texts and background and puts back the non-selected score button.
    /// </summary>
    void HideCategory_Score()
    {
        bgScore.Hide();
		m_pBtn_Type [(int) CATEGORY_BTN.SCORE__NON_SELECT].Show();
		m_pBtn_Type [(int) CATEGORY_BTN.SCORE__NON_SELECT].On(false);
		m_pBtn_Type [(int) CATEGORY_BTN.SCORE__SELECT].Hide(true);
        record_TotalPlayTime.Hide();
        record_TotalNumPlay.Hide();
        record_TotalScoreInfo.Hide();
        record_TotalScore_Rookie.Hide();
        record_TotalScore_Senior.Hide();
        record_TotalScore_Master.Hide();
        record_TotalScore_Total.Hide();
        record_MostScoredMusic.Hide();
        record_MostPlayedMusic.Hide();
    }
    /// <summary>
    /// Hides the card, both language sets of the profile buttons and images, and every picker
    /// control, so both profile views are cleared.
    /// </summary>
    void HideCategory_Profile()
    {
        bgProfile.Hide();
		m_pBtn_Type [(int) CATEGORY_BTN.PROFILE__NON_SELECT].Show();
		m_pBtn_Type [(int) CATEGORY_BTN.PROFILE__NON_SELECT].On(false);
		m_pBtn_Type [(int) CATEGORY_BTN.PROFILE__SELECT].Hide(true);

        gamerCard.Hide();
        buttonProfile_TakePic.Hide(true);
        buttonProfile_ChangeCard.Hide(true);
		buttonProfile_TakePic_Eng.Hide(true);
		buttonProfile_ChangeCard_Eng.Hide(true);
		buttonProfile_TakePic_None.Hide ();
		buttonProfile_ChangeCard_None.Hide ();
		buttonProfile_TakePic_Eng_None.Hide ();
		buttonProfile_ChangeCard_Eng_None.Hide ();
        buttonThumb_Prev.Hide(true);
        buttonThumb_Next.Hide(true);
        for (int i = 0; i < buttonCardThumb.Length; i++)
        {
            buttonCardThumb[i].Hide(true);
        }
    }

    /// <summary>
    /// Sets the three thumbnail images for m_iCardPage from m_lCardTypes. An index past the end of
    /// the list shows the NONE thumbnail.
    /// </summary>
    void LoadCardThumbnails()
    {
        for (int i = 0; i < 3; i++)
        {
            int l_index = m_iCardPage * 3 + i;

            if (l_index < m_lCardTypes.Count)
            {
                buttonCardThumb[i].GetBaseGUI().SetImage(rsqGamerCard.LoadCardThumbnail(m_lCardTypes[l_index]));
            }
            else
            {
                buttonCardThumb[i].GetBaseGUI().SetImage(rsqGamerCard.LoadCardThumbnail(GAMER_CARD_TYPE.NONE));
            }
        }
    }

    /// <summary>
    /// Wraps at both ends: with 2 pages, Next from page 1 goes to 0 and Prev from page 0 goes to 1.
    /// Thumbnails reload only when the page actually changes, so with a single page Prev and Next
    /// do nothing.
    /// </summary>
    void ChangeCardThumbnailPage(int nextPage)
    {
        if (nextPage >= m_nCardPage)
        {
            nextPage = 0;
        }
        else if (nextPage < 0)
        {
            nextPage = m_nCardPage - 1;
        }

        if (m_iCardPage != nextPage)
        {
            m_iCardPage = nextPage;
            LoadCardThumbnails();
        }
    }

    /// <summary>
    /// Maps thumbnail button iThumbBtn on the current page to a list entry; button 2 on page 1 is
    /// entry 5. A button outside 0 to 2 or a NONE entry returns false. Otherwise it stores the card
    /// as current, reloads the gamer card, and returns true.
    /// </summary>
    bool SetCardThumbnail(int iThumbBtn)
    {
        if ((iThumbBtn < 0) || (iThumbBtn > 2))
        {
            return false;
        }

        int l_i = iThumbBtn + m_iCardPage * 3;

        if ((l_i < 0) || (l_i > m_lCardTypes.Count))
        {
            return false;
        }

		if (m_lCardTypes [l_i] == GAMER_CARD_TYPE.NONE)
        {
            return false;
        }

        rsqFileSaveData.I.SetGamerCardCurrent(m_lCardTypes[l_i]);
        gamerCard.LoadUserData_Mine();

        return true;
    }
}
