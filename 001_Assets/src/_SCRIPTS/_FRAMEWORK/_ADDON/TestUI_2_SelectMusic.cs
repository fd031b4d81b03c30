/*
 * Drives a song-selection screen: it builds a sliding list whose units each show a page of eight
 * songs, filters that list by a saved category and difficulty, and starts loading a game when a
 * song slot is tapped. The base slide-list class calls the override hooks to build units, fill
 * them through GetNextObject and ShowUnitComponent, and move them between tag positions. The extra
 * states numbered from 100 form a per-frame state machine for purchases, point top-ups, login and
 * leaving the screen. The states share m_pSelectMusic, m_selectMusicAction and the
 * purchase-difficulty fields. Each state does its setup when m_bFirstFrame is true and polls the
 * native layer's loading status or popup return type on later frames.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class scnTUXAddOn_TestUI_2_SelectMusic : midetorTUX_SlideListAddOn
{
	/// <summary>
	/// Destination chosen in st_ex_live_out; only GAME_LOADING is assigned anywhere in this class,
	/// in st_ex_load_music.
	/// </summary>
	private enum NEXT_SCENE
	{
		GAME_LOADING = 0,
		
		USER_DATA,
		MUSIC_SHOP,
		
		SELECT_DIFFICULTY,
		LIVE,
	}
	
	private NEXT_SCENE m_nextScene = NEXT_SCENE.GAME_LOADING;
	
	private enum DIFF_MOTION_TAG{
		PREV = 0,
		LIVE,
		NEXT,
		NUM
	}
	
	/// <summary>
	/// Selects which popup st_ex_p_purchase_info opens on its first frame and how it reads the
	/// answer on later frames.
	/// </summary>
	private enum SELECT_MUSIC_ACTION
	{
		NONE = 0,
		PLAY,
		PURCHASE,
		LOGIN,
		DIRECT_IAP,
		NO_NETWORK,
	}
	private SELECT_MUSIC_ACTION m_selectMusicAction = SELECT_MUSIC_ACTION.NONE;
	
	/// <summary>
	/// ONLY_ONE_LEVEL buys the difficulty in m_iPurchaseDiff; ALL_LEVEL buys the whole song.
	/// st_ex_p_result reads it to mark the song's difficulties as purchased.
	/// </summary>
	private enum MUSIC_PURCHASE_ACTION
	{
		NONE = 0,
		ONLY_ONE_LEVEL,
		ALL_LEVEL,
	}
	private MUSIC_PURCHASE_ACTION m_musicPurchaseAction = MUSIC_PURCHASE_ACTION.NONE;
	
	/// <summary>
	/// Set by st_ex_p_purchase or st_ex_p_direct_iap just before they switch to ST_EX_P_RESULT,
	/// which picks its popup from it.
	/// </summary>
	private enum PURCHASE_RESULT
	{
		NONE = 0,
		BUY_MUSIC__COMPLETE,
		BUY_MUSIC__FAIL,
		IAP__FAIL,
		IAP__FAIL_BUT_COMPLETE_IN_APPSTORE,
	}
	private PURCHASE_RESULT m_purchaseResult = PURCHASE_RESULT.NONE;
	
	/// <summary>
	/// Extra states, numbered from 100, that AddExStates registers with the base state machine;
	/// each maps to one st_ex_ method below.
	/// </summary>
	private enum STATE_EX
	{
		ST_EX_P_GET_USER_POINT	= 100,
		ST_EX_LIST_UPDATE		= 101,
		ST_EX_P_PURCHASE_INFO	= 102,
		ST_EX_P_PURCHASE		= 103,
		ST_EX_P_DIRECT_IAP		= 104,
		ST_EX_P_TRY_AUTO_LOGIN	= 105,
		ST_EX_P_GET_USER_POINT_AFTER_AUTO_LOGIN	= 106,
		ST_EX_P_USER_WEB_PAGE	= 107,
		
		ST_EX_P_RESULT			= 108,
		
		ST_EX_LOAD_MUSIC		= 109,
		ST_EX_DELETE_MUSIC		= 110,
		
		ST_EX_LIVE_OUT			= 111
	}
	
	/////////////////////////////////////////////////////////
	
	public midetorTUX_ButtonGroup[] buttonDiff 	 = new midetorTUX_ButtonGroup[2];	
	/// <summary>
	/// Index 0 steps to the previous value and index 1 to the next, for both this array and
	/// buttonDiff; SlideEvent_ST_LIVE_NotSlide acts on a touch-up.
	/// </summary>
	public midetorTUX_ButtonGroup[] buttonCategory = new midetorTUX_ButtonGroup[2];	
	
	/// <summary>
	/// Indexed by slide tag: SetUnitSetting uses only the alpha of these colors, and unitActive
	/// decides which units are shown once the list settles.
	/// </summary>
	public Color[] unitColor;
	public bool [] unitActive;
	
	public midetorTUX_Graphic imageCurDiff;
	public Texture2D image_Easy;
	public Texture2D image_Normal;
	public Texture2D image_Hard;
	public Color color_Easy;
	public Color color_Normal;
	public Color color_Hard;
	/// <summary>
	/// Every slot's touch button across all units, collected in AddListUnit so the after-touch hook
	/// can reset them all together.
	/// </summary>
	private List<midetorTUX_ButtonGroup> m_lButton = new List<midetorTUX_ButtonGroup>();
	
	public midetorTUX_Graphic imageCurCategory;
	public Texture2D image_AllMusic;
	public Texture2D image_MySong;
	public Texture2D image_Pop;
	public Texture2D image_Classic;
	public Texture2D image_Ost;
	
	// 곡목록-곡 정보의 신곡, HOT 표시
	public Texture2D mark_New;
	public Texture2D mark_Hot;
	
	/// <summary>
	/// One tag per song slot (eight per unit); the square and wide sets are the slot positions for
	/// a 4:3 and a 1920:1125 screen, blended in InitSlideUnit_InitializeSlidable.
	/// </summary>
	public midetorTUX_Tag[] slideUnitPos_Square = new midetorTUX_Tag[8];
	public midetorTUX_Tag[] slideUnitPos_Wide = new midetorTUX_Tag[8];

	private bool m_bJoin;
	
	///////////////////////////////////////////////////////
	private bool m_bSelectMusic = false;
	
	/// <summary>
	/// Songs of the current category sorted for the current difficulty; page n of the list holds
	/// entries n*8 to n*8+7.
	/// </summary>
	private List<midetorFileMusicUnit> m_lSortedMusic;
	
	/// <summary>
	/// Page shown first after a load; it changes only when the last played song is found in the
	/// list, and otherwise keeps its previous value.
	/// </summary>
	private int m_iStartCursor = 0;
	private string m_lastMID = "none";
	
	private BMS_DIFFICULTY m_curDiff = BMS_DIFFICULTY.EASY;
	/// <summary>
	/// Difficulty index the purchase request uses: 0 to 2 for one difficulty, 3 for the whole song,
	/// -1 when nothing is chosen.
	/// </summary>
	private int m_iPurchaseDiff = -1;
	
	private MUSIC_SORT_IN_LIST m_curCategory = MUSIC_SORT_IN_LIST.NEW;
	
	private midetorFileMusicUnit m_pSelectMusic;
	
	/// <summary>
	/// Difficulty bound to the first and second popup buttons in st_ex_p_purchase_info, with the
	/// same -1, 0 to 2, 3 meaning as m_iPurchaseDiff.
	/// </summary>
	private int m_iPurchaseDiff_Select1 = -1;
	private int m_iPurchaseDiff_Select2 = -1;
	
	#region >> base method

	/// <summary>
	/// Registers every STATE_EX handler with the base state machine, and hooks the main group
	/// callback so that an UNLOCK event returns the screen to IDLE_1.
	/// </summary>
	protected override void AddExStates()
	{
		AddState((int)STATE_EX.ST_EX_P_GET_USER_POINT,						new STATE_FUNC(st_ex_p_get_user_point));
		AddState((int)STATE_EX.ST_EX_LIST_UPDATE,							new STATE_FUNC(st_ex_list_update));
		AddState((int)STATE_EX.ST_EX_P_PURCHASE_INFO,						new STATE_FUNC(st_ex_p_purchase_info));
		AddState((int)STATE_EX.ST_EX_P_PURCHASE,							new STATE_FUNC(st_ex_p_purchase));
		AddState((int)STATE_EX.ST_EX_P_DIRECT_IAP,							new STATE_FUNC(st_ex_p_direct_iap));
		AddState((int)STATE_EX.ST_EX_P_TRY_AUTO_LOGIN,						new STATE_FUNC(st_ex_p_try_auto_login));
		AddState((int)STATE_EX.ST_EX_P_GET_USER_POINT_AFTER_AUTO_LOGIN,		new STATE_FUNC(st_ex_p_get_user_point_after_auto_login));
		AddState((int)STATE_EX.ST_EX_P_USER_WEB_PAGE,						new STATE_FUNC(st_ex_p_user_web_page));

		AddState((int)STATE_EX.ST_EX_P_RESULT,								new STATE_FUNC(st_ex_p_result));
		
		AddState((int)STATE_EX.ST_EX_LOAD_MUSIC,							new STATE_FUNC(st_ex_load_music));
		AddState((int)STATE_EX.ST_EX_DELETE_MUSIC,							new STATE_FUNC(st_ex_delete_music));
		AddState((int)STATE_EX.ST_EX_LIVE_OUT,								new STATE_FUNC(st_ex_live_out));
		
		mainGroup.AddMainGroupCallBack(MainGroupEvent);
	}
	
	/// <summary>
	/// Places the eight song slots of the template unit by the screen's width-to-height ratio,
	/// clamped between 4:3 (about 1.333) and 1920:1125 (about 1.707).
	/// </summary>
	protected override void InitSlideUnit_InitializeSlidable()
	{
		float fRatio = (float)(midetorDefine.SCREEN_WIDTH)/(float)(midetorDefine.SCREEN_HEIGHT);
		float fRatio_Square = 4.0f/3.0f;
		float fRatio_Wide = 1920.0f/1125.0f;
		if (fRatio < fRatio_Square)
			fRatio = fRatio_Square;
		else if (fRatio > fRatio_Wide)
			fRatio = fRatio_Wide;
		
		// Child links must exist before slots are looked up by name.
		slideUnits[0].LinkChildTUX();
		for (int i=0; i<8; i++){
			midetorTUX_GroupBase pUIGroupUnit = slideUnits[0].GetChildTUXGroup("MusicGroup_"+i);
			// Passes the ratio's offset above 4:3 and the span between the two ratios. For a 1.5
			// ratio that is 0.167 of 0.373; a 16:9 screen (1.778) is clamped to 1.707, which gives
			// the full span.
			pUIGroupUnit.SetPos(midetorFunc.Interpolation(slideUnitPos_Square[i].m_transform.position, slideUnitPos_Wide[i].m_transform.position, fRatio-fRatio_Square, fRatio_Wide-fRatio_Square));
		}
	}

	/// <summary>
	/// Extends the base unit with lookups for all eight slots. Each graphic or text is registered
	/// under the slot index joined to a member name, such as "3Level_07" or "5BM_Lock", and
	/// ShowUnitComponent fetches them with the same keys. Any exception in this setup is caught and
	/// the method returns null.
	/// </summary>
	protected override midetorTUX_SlideListAddOn_Unit AddListUnit(midetorTUX_GroupBase tuxGroup, float tLoad)
	{
		try
		{
			midetorTUX_SlideListAddOn_Unit tuxUnit = base.AddListUnit(tuxGroup, tLoad);
			for (int i = 0; i < 8; i++){
				// group base
				midetorTUX_GroupBase tuxGroupBase = tuxUnit.m_tuxGroup.GetChildTUXGroup("MusicGroup_"+i);
				
				// touch area button
				midetorTUX_ButtonGroup buttonTouch = (midetorTUX_ButtonGroup)tuxGroupBase.GetChildTUXGroup("SelectionArea");
				// The button starts with no song; ShowUnitComponent later attaches the slot's
				// song, which ButtonTouchEvent receives as param[2].
				buttonTouch.SetEventCall(ButtonTouchEvent);
				buttonTouch.SetSavedData(null);
				m_lButton.Add(buttonTouch);
				
				#region >> UIGroupLevelInfo
				tuxGroup.LinkChildTUX();
				midetorTUX_GroupBase tuxGroupLevelInfo = tuxGroupBase.GetChildTUXGroup("MusicInfoLevelGroup");
				// Level
				string strMember = "Level_";
				// Registers one icon per level, 1 to 10, padded to two digits so the names run
				// from "Level_01" to "Level_10".
				for (int iDiff=1; iDiff<=10; iDiff++){
					strMember = "Level_";
					if (iDiff < 10) strMember = strMember + "0" + iDiff;
					else strMember = strMember + iDiff;
					midetorTUX_Graphic pIcon = (midetorTUX_Graphic)tuxGroupLevelInfo.GetChildTUXObject(strMember);
					tuxUnit.AddGraphic(i + strMember, pIcon);
				}
				#endregion << UIGroupLevelInfo
				
				#region >> UIGroupPlayIcon
				midetorTUX_GroupBase tuxGroupStageIcon = tuxGroupBase.GetChildTUXGroup("MusicInfoPlayIconGroup");
				// Each value 0 to 6 is cast to PLAY_RANK; any value outside the six named cases
				// registers the Rank_F graphic.
				for (int j = 0; j < 7; j++){
					switch ((PLAY_RANK)j){
					case PLAY_RANK.SSS: strMember = "Rank_SSS"; break;
					case PLAY_RANK.SS: strMember = "Rank_SS"; break;
					case PLAY_RANK.S: strMember = "Rank_S"; break;
					case PLAY_RANK.A: strMember = "Rank_A"; break;
					case PLAY_RANK.B: strMember = "Rank_B"; break;
					case PLAY_RANK.C: strMember = "Rank_C"; break;
					default: strMember = "Rank_F"; break;
					}
					midetorTUX_Graphic pRank = (midetorTUX_Graphic)tuxGroupStageIcon.GetChildTUXObject(strMember);
					tuxUnit.AddGraphic(i + strMember, pRank);
				}
				// The all-combo mark sits in the same icon group but under its own key.
				midetorTUX_Graphic pMarkAC = (midetorTUX_Graphic)tuxGroupStageIcon.GetChildTUXObject("Rank_All");
				tuxUnit.AddGraphic(i + "Rank_All", pMarkAC);
				#endregion << UIGroupStageIcon
				
				#region >> BM
				midetorTUX_GroupBase tuxGroupBM = tuxGroupBase.GetChildTUXGroup("BM");
				
				// Price, lock, new and quest marks of a slot; ShowUnitComponent shows only the
				// subset that fits the song's purchase and lock state.
				midetorTUX_Graphic pBm = (midetorTUX_Graphic)tuxGroupBM.GetChildTUXObject("BM_BG");
				midetorTUX_Graphic pMarkCy = (midetorTUX_Graphic)tuxGroupBM.GetChildTUXObject("Cubic_Mark");
				midetorTUX_Graphic pMarkPo = (midetorTUX_Graphic)tuxGroupBM.GetChildTUXObject("Point_Mark");
				midetorTUX_Graphic pNewMark = (midetorTUX_Graphic)tuxGroupBM.GetChildTUXObject("NewMark");
				midetorTUX_Graphic pQuest = (midetorTUX_Graphic)tuxGroupBM.GetChildTUXObject("QuestMark");
				midetorTUX_Text pNumPo = (midetorTUX_Text)tuxGroupBM.GetChildTUXObject("Price_Point");
				midetorTUX_Text pNumCy = (midetorTUX_Text)tuxGroupBM.GetChildTUXObject("Price_Cubic");
				midetorTUX_Graphic pLock = (midetorTUX_Graphic)tuxGroupBM.GetChildTUXObject("LockIcon");
				
				tuxUnit.AddGraphic(i+"BM_BG", pBm);
				tuxUnit.AddGraphic(i+"BM_Cubic_Mark", pMarkCy);
				tuxUnit.AddGraphic(i+"BM_Point_Mark", pMarkPo);
				tuxUnit.AddGraphic(i+"BM_NewMark", pNewMark);
				tuxUnit.AddGraphic(i+"BM_QuestMark", pQuest);
				
				tuxUnit.AddGraphic(i+"BM_Lock", pLock);
				
				tuxUnit.AddText(i+"BM_Price_Point", pNumPo);
				tuxUnit.AddText(i+"BM_Price_Cubic", pNumCy);
				
				#endregion << BM
			}
			
			return tuxUnit;
		}
		catch (System.Exception)
		{
		}
		
		return null;
	}
	

	/// <summary>
	/// Rebuilds list state from saved data. It restores the last difficulty and category, sets
	/// their indicator images and tint, builds m_lSortedMusic, sizes the list in pages of eight,
	/// and opens on the page holding the last played song. It then resets every unit to hidden and
	/// unloaded.
	/// </summary>
	protected override void LoadListData()
	{
		#region >> 공통
		// 난이도
		BMS_DIFFICULTY lastDiff = midetorFileSaveData.I.GetLastPlayedDifficulty();
		// The difficulty drives both the indicator image and the global UI color, then is written
		// to game data and to save data so later lookups agree.
		m_curDiff = lastDiff;
		
		switch (m_curDiff)
		{
		case BMS_DIFFICULTY.EASY:	imageCurDiff.SetTexture(image_Easy);	midetorApplication.I.TUX.ChangeGlobalColor (TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__ROOKIE);	break;
		case BMS_DIFFICULTY.NORMAL:	imageCurDiff.SetTexture(image_Normal);	midetorApplication.I.TUX.ChangeGlobalColor (TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__SENIOR);	break;
		case BMS_DIFFICULTY.HARD:	imageCurDiff.SetTexture(image_Hard);		midetorApplication.I.TUX.ChangeGlobalColor (TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__MASTER);	break;
		}
		
		midetorGameData.I.SetCurrentBMSDifficulty(m_curDiff);
		midetorFileSaveData.I.SetPlayingDifficulty(m_curDiff);
		
		// 카테고리
		MUSIC_SORT_IN_LIST lastCategory = midetorFileSaveData.I.GetLastPlayedCategory();
		// THEME_1 to THEME_3 reuse the OST image here and the paid-only list below.
		m_curCategory = lastCategory;
		
		switch (m_curCategory)
		{
		case MUSIC_SORT_IN_LIST.NEW:		imageCurCategory.SetTexture(image_AllMusic);	break;
		case MUSIC_SORT_IN_LIST.MY_SONG:	imageCurCategory.SetTexture(image_MySong);	break;
		case MUSIC_SORT_IN_LIST.K_POP:		imageCurCategory.SetTexture(image_Pop);		break;
		case MUSIC_SORT_IN_LIST.CLASSIC:	imageCurCategory.SetTexture(image_Classic);	break;
		case MUSIC_SORT_IN_LIST.OST:		imageCurCategory.SetTexture(image_Ost);		break;
		case MUSIC_SORT_IN_LIST.THEME_1:		imageCurCategory.SetTexture(image_Ost);		break;
		case MUSIC_SORT_IN_LIST.THEME_2:		imageCurCategory.SetTexture(image_Ost);		break;
		case MUSIC_SORT_IN_LIST.THEME_3:		imageCurCategory.SetTexture(image_Ost);		break;
		}
		
		SetCategoryImageColor();
		#endregion
		
		#region >> 리스트 정렬
		// Each category maps to a sort mode of the music pack, always sorted for m_curDiff; the
		// list contents therefore change with difficulty as well as category.
		switch (m_curCategory)
		{
		case MUSIC_SORT_IN_LIST.NEW:
			m_lSortedMusic = midetorFileMusicPack.I.GetSortedList(MUSIC_SORT_WAY.ORDER_DEC, m_curDiff);
			break;
		case MUSIC_SORT_IN_LIST.MY_SONG:
			m_lSortedMusic = midetorFileMusicPack.I.GetSortedList(MUSIC_SORT_WAY.PAID_ONLY, m_curDiff);
			break;
		case MUSIC_SORT_IN_LIST.CLASSIC:
			m_lSortedMusic = midetorFileMusicPack.I.GetSortedList(MUSIC_SORT_WAY.CLASSIC_ONLY, m_curDiff);
			break;
		case MUSIC_SORT_IN_LIST.K_POP:
			m_lSortedMusic = midetorFileMusicPack.I.GetSortedList(MUSIC_SORT_WAY.POP_ONLY, m_curDiff);
			break;
		case MUSIC_SORT_IN_LIST.OST:
			m_lSortedMusic = midetorFileMusicPack.I.GetSortedList(MUSIC_SORT_WAY.OST_ONLY, m_curDiff);
			break;
		case MUSIC_SORT_IN_LIST.THEME_1:
		case MUSIC_SORT_IN_LIST.THEME_2:
		case MUSIC_SORT_IN_LIST.THEME_3:
			m_lSortedMusic = midetorFileMusicPack.I.GetSortedList(MUSIC_SORT_WAY.PAID_ONLY, m_curDiff);
			break;
		}
		#endregion
		
		#region >> 리스트 갯수 설정
		float nMusicxRow 	= 8.0f;
		int nMusicInList 	= m_lSortedMusic.Count;
		
		// Rounds up to whole pages: 17 songs give (17+7)/8 = 3 pages, and 0 songs give 0, which is
		// clamped to 1 so the list always has one unit.
		int nUnit 			= (int)(((float)nMusicInList+nMusicxRow-1.0f)/nMusicxRow);
		if (nUnit <= 0)
			nUnit = 1;
		
		int nItem 			= nUnit;
		if (nItem < 1)
			nItem = 1;
		if (nUnit < 1)
			nUnit = 1;
		
		SetNumItems(nItem);
		SetNumItems_Real(nUnit);
		#endregion
		
		// 시작 위치 지정
		m_lastMID = midetorFileSaveData.I.GetLastPlayedMID();
		// When a song appears in the list more than once, the last match sets the page; a song at
		// index 19, for example, gives page 19/8 = 2, clamped to the last page.
		if (m_lSortedMusic.Exists(music => music.m_MID == m_lastMID))
		{
			for (int i=0; i<m_lSortedMusic.Count; i++){
				if (m_lSortedMusic[i].m_MID == m_lastMID)
				{
					m_iStartCursor = i / 8;
					if (m_iStartCursor >= nItem)
						m_iStartCursor = nItem-1;
					if (m_iStartCursor < 0)
						m_iStartCursor = 0;
				}
			}
		}
		
		// The saved MID is written back whether or not it was found in the current list.
		SetCursor(m_iStartCursor);
		
		// 파일에 저장
		midetorFileSaveData.I.SetPlayingMID(m_lastMID);
		
		#region >> 유닛 초기화
		// 유닛 초기화
		for (int i=0; i<m_lUnit.Length; i++)
		{
			// Cancelling the load makes each unit be filled again through GetNextObject and
			// ShowUnitComponent for the new list.
			m_lUnit[i].CancelLoaded();
			m_lUnit[i].m_tuxGroup.UnlockRender();
			m_lUnit[i].m_tuxGroup.Hide(true);
		}
		#endregion
		
		#region >> 곡 팩을 구매했는지 아닌지에 대한 정보 갱신
		midetorFileSaveData.I.InitUnlockMusicEvent();
		#endregion
	}
	
	protected override void LoadUnitEvent(params object[] param)
	{
	}
	#endregion
	
	/// <summary>
	/// Callback for an album image that finishes downloading after its slot was drawn. loadKey is
	/// the four-item pack built in ShowUnitComponent: graphic, MID, unit index and slot index.
	/// </summary>
	private void UpdateMusicThumb(Texture2D texture, object loadKey)
	{
		try
		{
			// A pack of any other shape is ignored, and any exception in the callback is
			// swallowed.
			object[] pack = (object[])loadKey;
			if (pack != null && pack.Length == 4){
				midetorTUX_Graphic 	graphic		= (midetorTUX_Graphic)pack[0];
				string 			strMID		= (string)pack[1];
				int				iUnit		= (int)pack[2];
				int				iMusic		= (int)pack[3];
				
				if (graphic != null){
					midetorFileMusicUnit[] tMusicData = (midetorFileMusicUnit[])m_lUnit[iUnit].GetSavedData();
					
					// Applies the texture only if the unit still holds the same song in that slot,
					// since the unit may have been refilled with another page while the download
					// ran.
					if (tMusicData[iMusic].GetMID() == strMID)
					{
						graphic.SetTexture(texture);
					}
				}
			}
		}
		catch (System.Exception)
		{
		}
	}
	
	/// <summary>
	/// Draws one unit's eight slots from the song array stored on it. A slot with a song gets
	/// title, singer, album image, level, rank, all-combo, quest, lock and price marks for the
	/// current difficulty. An empty slot is hidden and its button is turned off. Render is unlocked
	/// while editing and locked again at the end, and any exception is swallowed.
	/// </summary>
	protected override void ShowUnitComponent(int iUnit)
	{
		try
		{
			midetorTUX_GroupBase pTuxUnit = m_lUnit[iUnit].m_tuxGroup;
			midetorFileMusicUnit[] tMusicData = (midetorFileMusicUnit[])m_lUnit[iUnit].GetSavedData();
			
			// Every one of the eight children is looked up; a missing child is skipped below.
			midetorTUX_GroupBase[] pTuxMusics = new midetorTUX_GroupBase[8];
			pTuxMusics[0] = pTuxUnit.GetChildTUXGroup("MusicGroup_0");
			pTuxMusics[1] = pTuxUnit.GetChildTUXGroup("MusicGroup_1");
			pTuxMusics[2] = pTuxUnit.GetChildTUXGroup("MusicGroup_2");
			pTuxMusics[3] = pTuxUnit.GetChildTUXGroup("MusicGroup_3");
			pTuxMusics[4] = pTuxUnit.GetChildTUXGroup("MusicGroup_4");
			pTuxMusics[5] = pTuxUnit.GetChildTUXGroup("MusicGroup_5");
			pTuxMusics[6] = pTuxUnit.GetChildTUXGroup("MusicGroup_6");
			pTuxMusics[7] = pTuxUnit.GetChildTUXGroup("MusicGroup_7");
			
			// A null array means GetNextObject had no list; the whole unit is hidden.
			if (tMusicData == null){
				pTuxUnit.UnlockRender();
				pTuxUnit.Hide(true);
				return;
			}
			
			pTuxUnit.UnlockRender();
			for (int i=0; i<pTuxMusics.Length; i++){
				if (pTuxMusics[i] != null){
					
					// GetNextObject pads the last page with nulls; those slots take the empty
					// branch below.
					if (tMusicData[i] != null){
						midetorTUX_ButtonGroup buttonTouch = (midetorTUX_ButtonGroup)pTuxMusics[i].GetChildTUXGroup("SelectionArea");
						buttonTouch.SetSavedData(tMusicData[i]);
						buttonTouch.Show(true);
						
						midetorTUX_Text textTitle = (midetorTUX_Text)pTuxMusics[i].GetChildTUXGroup("MusicInfoGroup").GetChildTUXObject("MusicInfoText_Title");
						midetorTUX_Text textSinger = (midetorTUX_Text)pTuxMusics[i].GetChildTUXGroup("MusicInfoGroup").GetChildTUXObject("MusicInfoText_Singer");
						midetorTUX_GroupBase pAlbum = pTuxMusics[i].GetChildTUXGroup("MusicAlbumGroup");
						
						midetorTUX_Graphic pThumb = (midetorTUX_Graphic)pAlbum.GetChildTUXObject("AlbumImage");
						
						textTitle.SetText(tMusicData[i].m_title);
						textSinger.SetText(tMusicData[i].m_singer);
						
						// On HD resolution the title is scaled to 0.8 to make room for the singer
						// line; otherwise the singer text is hidden.
						if (midetorDefine.IS_HD_RESOLUTION){
							textTitle.SetScale_Relative(0.8f);
							textSinger.UnlockRender();
							textSinger.Show(true);
						}
						else{
							textTitle.SetScale_Relative(1.0f);
							textSinger.Hide(true);
						}
						
						textTitle.Show(true);
						pAlbum.Show(true);
						
						#region >> 어떤 앨범을 가져와야 하는지에 대한 정보
						
						// Carries everything UpdateMusicThumb needs to check, later, that this
						// slot still shows this song.
						object[] pack = new object[4];
						pack[0] = pThumb;
						pack[1] = tMusicData[i].GetMID();
						pack[2] = iUnit;
						pack[3] = i;
						
						// The returned texture is shown at once; if the album is downloaded later,
						// UpdateMusicThumb replaces it.
						pThumb.SetTexture(midetorFileAlbumImagePack.I.GetAlbum(tMusicData[i],
						                                                   new FUNC_UPDATE_ALBUM_IMAGE_AFTER_DOWNLOAD(UpdateMusicThumb),
						                                                   (object)pack));
						
						#endregion
						
						// Every registered graphic and text of the unit is hidden first, so that
						// only the marks chosen below end up visible.
						List<midetorTUX_ObjectBase> lObject = m_lUnit[iUnit].GetObjectList();
						for (int j = 0; j < lObject.Count; j++){
							lObject[j].Hide(true);
						}

						// Difficulty is read from game data as an index into the per-difficulty
						// arrays of the song.
						int curDiff = (int)midetorGameData.I.GetCurrentBMSDifficulty();
						// 레벨
						int levelOfSong = tMusicData[i].m_difficulty[curDiff];
						// Levels are clamped to 1 to 10 so that a key always exists: 0 shows
						// "Level_01" and 12 shows "Level_10".
						if (levelOfSong < 1)
							levelOfSong = 1;
						if (levelOfSong > 10)
							levelOfSong = 10;
						
						string strMember = "Level_";
						if (levelOfSong < 10) strMember = strMember + "0" + levelOfSong;
						else strMember = strMember + "" + levelOfSong;
						
						m_lUnit[iUnit].GetGraphic(i+strMember).Show_RenderUnlock(true);
						
						#region >> 플레이 등급
						// 플레이어 정보
						if (tMusicData[i].m_nPlay[curDiff] > 0){
							// A rank icon appears only for songs played at least once at this
							// difficulty.
							switch (tMusicData[i].m_bestRank[curDiff]){
							case PLAY_RANK.SSS: 	strMember = "Rank_SSS";	break;
							case PLAY_RANK.SS: 		strMember = "Rank_SS";	break;
							case PLAY_RANK.S: 		strMember = "Rank_S";	break;
							case PLAY_RANK.A: 		strMember = "Rank_A";	break;
							case PLAY_RANK.B: 		strMember = "Rank_B";	break;
							case PLAY_RANK.C: 		strMember = "Rank_C";	break;
							default: 				strMember = "Rank_F";	break;
							}
							
							m_lUnit[iUnit].GetGraphic(i+strMember).Show_RenderUnlock(true);
						}
						
						// 올콤보 달성
						if (tMusicData[i].m_bAllCombo[curDiff]){
							m_lUnit[iUnit].GetGraphic(i+"Rank_All").Show_RenderUnlock(true);
						}
						#endregion
						
						midetorTUX_GroupBase pBMGroup = pTuxMusics[i].GetChildTUXGroup("BM");
						
						pBMGroup.Hide(true);
						
						// Set only for embedded songs that an active quest uses at this
						// difficulty; it suppresses the new-song mark further down.
						bool bQuestMark = false;
						
						if (!tMusicData[i].m_bEmbed)
						{
							m_lUnit[iUnit].GetGraphic(i + "BM_QuestMark").Hide();
						}
						else if (midetorQuestList.I.IsQuestPlayingMusic(tMusicData[i].GetMID(), midetorGameData.I.GetCurrentBMSDifficulty()))
						{
							bQuestMark = true;
							m_lUnit[iUnit].GetGraphic(i + "BM_QuestMark").Show_RenderUnlock(true);
						}
						else
						{
							m_lUnit[iUnit].GetGraphic(i + "BM_QuestMark").Hide();
						}
						
						
						// 잠금
						if (midetorFileSaveData.I.Get_Level() < tMusicData[i].m_unlockLevel[curDiff])
						{
							// A player level below the song's unlock level shows only the lock,
							// with no price or new mark.
							m_lUnit[iUnit].GetGraphic(i+"BM_Lock").Show_RenderUnlock(true);
						}
						// 무료거나 구매했거나
						else if (tMusicData[i].m_purchaseWay[curDiff] == SONG_PURCHASE_WAY.PURCHASED || tMusicData[i].m_bEmbed)
						{
							// Purchased or embedded songs show the new mark only when never
							// played, with no score above 0 and no quest mark.
							if (tMusicData[i].m_nPlay[curDiff] == 0 
							    && tMusicData[i].m_maxScore[curDiff] <= 0
							    && !bQuestMark)
							{
								m_lUnit[iUnit].GetGraphic(i+"BM_NewMark").Show_RenderUnlock(true);
								m_lUnit[iUnit].GetGraphic(i+"BM_NewMark").SetTexture(mark_New);
							}
							else
							{
								m_lUnit[iUnit].GetGraphic(i+"BM_NewMark").Hide();
							}
						}
						// 무료가 아니고 구매도 안했고
						else
						{
							// Unbought songs show both price marks and texts, plus the hot mark
							// when the song is flagged new.
							m_lUnit[iUnit].GetGraphic(i+"BM_BG").Show_RenderUnlock(true);
							m_lUnit[iUnit].GetGraphic(i+"BM_Cubic_Mark").Show_RenderUnlock(true);
							m_lUnit[iUnit].GetGraphic(i+"BM_Point_Mark").Show_RenderUnlock(true);
							
							m_lUnit[iUnit].GetGraphic(i+"BM_NewMark").Hide();
							
							if (tMusicData[i].m_bNewMusic)
							{
								m_lUnit[iUnit].GetGraphic(i+"BM_NewMark").Show_RenderUnlock(true);
								m_lUnit[iUnit].GetGraphic(i+"BM_NewMark").SetTexture(mark_Hot);
							}
							
							m_lUnit[iUnit].GetText(i+"BM_Price_Cubic").Show_RenderUnlock(true);
							m_lUnit[iUnit].GetText(i+"BM_Price_Point").Show_RenderUnlock(true);
							
							// The text keyed Price_Cubic receives the per-difficulty point price
							// and the text keyed Price_Point the per-difficulty cash price.
							m_lUnit[iUnit].GetText(i+"BM_Price_Cubic").SetText(tMusicData[i].m_pricePoint_PerDiff[curDiff] + "");
							m_lUnit[iUnit].GetText(i+"BM_Price_Point").SetText(tMusicData[i].m_priceCash_PerDiff[curDiff] + "");
							
							int nActiveCub = tMusicData[i].m_pricePoint_PerDiff[curDiff];
							int nActivePoi = tMusicData[i].m_priceCash_PerDiff[curDiff];
							
							// With both prices 0 the Price_Point mark and text are hidden; with a
							// cash price above 0 and a point price of 0 or less, the Price_Cubic
							// mark and text are hidden. For prices (0, 300), only the Price_Point
							// pair remains.
							if (nActivePoi == 0 && nActiveCub == 0){
								m_lUnit[iUnit].GetGraphic(i+"BM_Point_Mark").Hide_RenderUnlock();
								m_lUnit[iUnit].GetText(i+"BM_Price_Point").Hide_RenderUnlock();
							}
							
							if (nActivePoi > 0){
								if (nActiveCub <= 0){
									m_lUnit[iUnit].GetGraphic(i+"BM_Cubic_Mark").Hide_RenderUnlock();
									m_lUnit[iUnit].GetText(i+"BM_Price_Cubic").Hide_RenderUnlock();
								}
							}
						}
						
						// All object render states are locked after their visibility is set.
						for (int j = 0; j < lObject.Count; j++){
							lObject[j].LockRender();
						}
					} else {
						// No data
						pTuxMusics[i].UnlockRender();
						pTuxMusics[i].Hide(true);
						// Clearing the saved data makes ButtonTouchEvent ignore a touch on this
						// slot.
						midetorTUX_ButtonGroup buttonTouch = (midetorTUX_ButtonGroup)pTuxMusics[i].GetChildTUXGroup("SelectionArea");
						buttonTouch.SetSavedData(null);
						buttonTouch.Off();
						buttonTouch.LockUI();
					}
				}
			}
			
			pTuxUnit.LockRender();
		}
		catch (System.Exception)
		{
		}
	}
	
	/// <summary>
	/// Places a unit between two slide tags at interpolation tITP, blending position and the alpha
	/// of unitColor; unit indexes outside 0 to m_nUnit-1 are ignored.
	/// </summary>
	protected override void SetUnitSetting(int iUnit, int iTag_A, int iTag_B, float tITP)
	{
		if (iUnit > -1 && iUnit < m_nUnit){
			m_lUnit[iUnit].m_tuxGroup.SetPos(midetorFunc.Interpolation(slideTagPos[iTag_A].m_transform.position, slideTagPos[iTag_B].m_transform.position, tITP));
			m_lUnit[iUnit].m_tuxGroup.SetAlpha(midetorFunc.Interpolation(unitColor[iTag_A].a, unitColor[iTag_B].a, tITP));
		}
	}
	
	protected override void SetCurrentSetting(int iA, int iB, float tItp)
	{
		
	}
	
	/// <summary>
	/// Returns page iData as a fixed array of eight songs, padding with null past the list's end.
	/// With 17 songs, page 2 holds index 16 and seven nulls.
	/// </summary>
	protected override object GetNextObject(int iData)
	{
		if (m_lSortedMusic == null)
			return null;
		
		midetorFileMusicUnit[] packResult = new midetorFileMusicUnit[8];

		for (int i=0; i<8; i++){
			packResult[i] = null;
			
			if ((iData*8+i) < m_lSortedMusic.Count)
			{
				packResult[i] = m_lSortedMusic[iData*8+i];
			}
		}
		
		return packResult;
	}
	
	protected override bool IsSlidable()
	{
		return true;
	}
	#region >>Slidable
	/// <summary>
	/// Runs on entering the ready state: it rereads the saved difficulty, category and MID,
	/// refreshes both indicator images and the tint, and pushes the difficulty into game data.
	/// </summary>
	protected override void SlideEvent_ST_READY_FirstFrame()
	{
		m_curDiff = midetorFileSaveData.I.GetLastPlayedDifficulty();
		m_curCategory = midetorFileSaveData.I.GetLastPlayedCategory();
		m_lastMID = midetorFileSaveData.I.GetLastPlayedMID();
		
		// 난이도
		switch (m_curDiff)
		{ 
		case BMS_DIFFICULTY.EASY:	imageCurDiff.SetTexture(image_Easy);		break;
		case BMS_DIFFICULTY.NORMAL:	imageCurDiff.SetTexture(image_Normal);		break;
		case BMS_DIFFICULTY.HARD:	imageCurDiff.SetTexture(image_Hard);		break;
		}
		
		// 카테고리
		switch (m_curCategory)
		{
		case MUSIC_SORT_IN_LIST.NEW:		imageCurCategory.SetTexture(image_AllMusic);	break;
		case MUSIC_SORT_IN_LIST.MY_SONG:	imageCurCategory.SetTexture(image_MySong);	break;
		case MUSIC_SORT_IN_LIST.K_POP:		imageCurCategory.SetTexture(image_Pop);		break;
		case MUSIC_SORT_IN_LIST.CLASSIC:	imageCurCategory.SetTexture(image_Classic);	break;
		case MUSIC_SORT_IN_LIST.OST:		imageCurCategory.SetTexture(image_Ost);		break;
		case MUSIC_SORT_IN_LIST.THEME_1:		imageCurCategory.SetTexture(image_Ost);		break;
		case MUSIC_SORT_IN_LIST.THEME_2:		imageCurCategory.SetTexture(image_Ost);		break;
		case MUSIC_SORT_IN_LIST.THEME_3:		imageCurCategory.SetTexture(image_Ost);		break;
		}
		
		midetorGameData.I.SetCurrentBMSDifficulty(m_curDiff);
		
		SetCategoryImageColor();
	}
	
	protected override void SlideEvent_ST_LIVE_IN()
	{
	}
	
	/// <summary>
	/// A unit is shown and unlocked when the first tag mapped to it in m_lTtoU is marked in
	/// unitActive; otherwise it is locked and hidden.
	/// </summary>
	protected override void SlideEvent_ST_LIVE_FirstFrame()
	{
		for (int i = 0; i < m_nUnit; i++){
			bool bActive = false;
			for (int j = 0; j < m_nTag; j++){
				if (m_lTtoU[j] == i){
					if (unitActive[j] == true){
						bActive = true;
					}
					break;
				}
			}
			
			if (bActive){
				m_lUnit[i].Unlock();
				m_lUnit[i].Show();
				
				for (int j=0; j<8; j++){
					midetorTUX_GroupBase pUIGroupUnit = m_lUnit[i].m_tuxGroup.GetChildTUXGroup("MusicGroup_"+j);
					midetorTUX_ButtonGroup buttonTouch = (midetorTUX_ButtonGroup)pUIGroupUnit.GetChildTUXGroup("SelectionArea");
					
					// Touch areas are recomputed only for shown units, since their slots now rest
					// at their final positions.
					buttonTouch.SetTouchAreaPosition();
				}
			}
			else{
				m_lUnit[i].Lock();
				m_lUnit[i].Hide();
			}
		}

		// Clears touches left over from before the list settled, so a stale touch-up does not
		// change category or difficulty.
		buttonCategory[0].InitTouchState();
		buttonCategory[1].InitTouchState();
		
		buttonDiff[0].InitTouchState();
		buttonDiff[1].InitTouchState();
	}
	
	/// <summary>
	/// While sliding, every unit mapped to a tag is made visible and then locked again.
	/// </summary>
	protected override void SlideEvent_ST_LIVE_StartSlide()
	{
		for (int i = 0; i < m_nUnit; i++){
			for (int j = 0; j < m_nTag; j++){
				if (m_lTtoU[j] == i){
					m_lUnit[i].Unlock();
					m_lUnit[i].Show();
					m_lUnit[i].Lock();
				}
			}
		}
	}
	
	/// <summary>
	/// Handles the difficulty and category arrows while the list is at rest. Both checks run in the
	/// same frame, and ReloadList runs once at the end if either value changed.
	/// </summary>
	protected override void SlideEvent_ST_LIVE_NotSlide()
	{
		bool bChangeDiff 		= false;
		bool bChangeCategory 	= false;
		
		if (buttonDiff[0].GetButtonTouchState() == TOUCH_STATE.UP)
		{
			buttonDiff[0].InitTouchState();
			bChangeDiff = true;
			int curDiff = (int)m_curDiff;
			// Difficulty wraps within 0 to 2: previous from 0 gives 2, next from 2 gives 0; a
			// previous and next in the same frame cancel out.
			int prevDiff = curDiff - 1; if (prevDiff < 0)	prevDiff = 2;
			m_curDiff = (BMS_DIFFICULTY)prevDiff;
		}
		
		if (buttonDiff[1].GetButtonTouchState() == TOUCH_STATE.UP)
		{
			buttonDiff[1].InitTouchState();
			bChangeDiff = true;
			int curDiff = (int)m_curDiff;
			int nextDiff = curDiff + 1; if (nextDiff > 2)	nextDiff = 0;
			m_curDiff = (BMS_DIFFICULTY)nextDiff;
		}
		
		if (bChangeDiff)
		{
			midetorFileSaveData.I.SetPlayingDifficulty(m_curDiff);
			midetorGameData.I.SetCurrentBMSDifficulty(m_curDiff);
			
			switch (m_curDiff)
			{
			case BMS_DIFFICULTY.EASY:	imageCurDiff.SetTexture(image_Easy);	midetorApplication.I.TUX.ChangeGlobalColor (TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__ROOKIE);	break;
			case BMS_DIFFICULTY.NORMAL:	imageCurDiff.SetTexture(image_Normal);	midetorApplication.I.TUX.ChangeGlobalColor (TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__SENIOR);	break;
			case BMS_DIFFICULTY.HARD:	imageCurDiff.SetTexture(image_Hard);		midetorApplication.I.TUX.ChangeGlobalColor (TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__MASTER);	break;
			}
			
			SetCategoryImageColor();

			// Records the MID of the first song on the current page, taken from the list sorted
			// before the reload.
			if(GetCurrentIndex() * 8 < m_lSortedMusic.Count && m_lSortedMusic[GetCurrentIndex() * 8] != null)
			{
				m_lastMID = m_lSortedMusic[GetCurrentIndex() * 8].m_MID;
				midetorFileSaveData.I.SetPlayingDifficulty(m_curDiff);
			}
		}
		
		if (buttonCategory[0].GetButtonTouchState() == TOUCH_STATE.UP)
		{
			buttonCategory[0].InitTouchState();
			bChangeCategory = true;
			int category = (int)m_curCategory;
			// Category wraps within indexes 0 to 4 only, so the arrows never select an index above
			// 4.
			int prevCategory = category - 1; if (prevCategory < 0)	prevCategory = 4;
			m_curCategory = (MUSIC_SORT_IN_LIST)(prevCategory);
		}	
		
		if (buttonCategory[1].GetButtonTouchState() == TOUCH_STATE.UP)
		{
			buttonCategory[1].InitTouchState();
			bChangeCategory = true;
			int category = (int)m_curCategory;
			int nextCategory = category + 1; if (nextCategory > 4)	nextCategory = 0;
			m_curCategory = (MUSIC_SORT_IN_LIST)(nextCategory);
		}
		
		if (bChangeCategory)
		{
			switch (m_curCategory)
			{
			case MUSIC_SORT_IN_LIST.NEW:		imageCurCategory.SetTexture(image_AllMusic);	break;
			case MUSIC_SORT_IN_LIST.MY_SONG:	imageCurCategory.SetTexture(image_MySong);		break;
			case MUSIC_SORT_IN_LIST.K_POP:		imageCurCategory.SetTexture(image_Pop);			break;
			case MUSIC_SORT_IN_LIST.CLASSIC:	imageCurCategory.SetTexture(image_Classic);		break;
			case MUSIC_SORT_IN_LIST.OST:		imageCurCategory.SetTexture(image_Ost);			break;
			case MUSIC_SORT_IN_LIST.THEME_1:	imageCurCategory.SetTexture(image_Ost);		break;
			case MUSIC_SORT_IN_LIST.THEME_2:	imageCurCategory.SetTexture(image_Ost);		break;
			case MUSIC_SORT_IN_LIST.THEME_3:	imageCurCategory.SetTexture(image_Ost);		break;
			}
			midetorFileSaveData.I.SetPlayingCategory(m_curCategory);
		}
		
		// Rebuilding the list applies the new sort and difficulty and resets the visible units.
		if (bChangeCategory || bChangeDiff)
		{
			ReloadList();
		}
	}
	
	/// <summary>
	/// Resets every song button's touch state when the after-touch phase starts.
	/// </summary>
	protected override void SlideEvent_ST_AfterTouch_FirstFrame()
	{
		for (int i=0; i<m_lButton.Count; i++){
			m_lButton[i].InitTouchState();
		}
	}
	
	protected override void SlideEvent_ST_AfterTouch()
	{
	}
	#endregion

	#region #Button Event
	/// <summary>
	/// Receives a song button's event: param[1] is the touch state and param[2] the song attached
	/// in ShowUnitComponent. A touch-up on a slot with a song, while the screen is in IDLE_0 or
	/// IDLE_1, saves that MID and moves to loading the song.
	/// </summary>
	public void ButtonTouchEvent(params object[] param)
	{
		bool bTouch = false;
		if ((int)param[1] == (int)TOUCH_STATE.UP && param.Length >= 3 && param[2] != null)
		{
			bTouch = true;
		}
		
		if (bTouch){


			// Touches that arrive while any other state is running are dropped, so one tap starts
			// at most one load.
			if (GetObjState() == (int)STATE.IDLE_1 || GetObjState() == (int)STATE.IDLE_0){
				m_pSelectMusic = (midetorFileMusicUnit)param[2];
				midetorFileSaveData.I.SetPlayingMID(m_pSelectMusic.m_MID);
				
				m_selectMusicAction = SELECT_MUSIC_ACTION.PLAY;

				ChangeObjState((int)STATE_EX.ST_EX_LOAD_MUSIC);
			}
		}
	}
	#endregion
	
	#region >> EX_STATE_FUNCTION
	
	/// <summary>
	/// Requests a point refresh behind a loading indicator, then moves on to the music list update
	/// once the native layer is no longer loading.
	/// </summary>
	private void st_ex_p_get_user_point()
	{
		if (m_bFirstFrame == true)
		{
			midetorApplication.I.NATIVE.ShowLoadingIndicator();
			midetorApplication.I.NATIVE.UpdateUserPoint();
		}
		else
		{
			if (midetorApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING)
			{
				ChangeObjState((int)STATE_EX.ST_EX_LIST_UPDATE);
			}
		}
	}
	
	/// <summary>
	/// The status is also checked on the first frame, right after the request; completion and
	/// failure both return to MAIN.
	/// </summary>
	private void st_ex_list_update()
	{
		if (m_bFirstFrame == true)
		{
			midetorApplication.I.NATIVE.UpdateMusicList();
		}
		
		if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE)
		{
			ChangeObjState((int)STATE.MAIN);	// 이전 UI상황으로 돌아가기
		}
		else if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL)
		{
			ChangeObjState((int)STATE.MAIN);	// 이전 UI상황으로 돌아가기
		}
	}
	
	/// <summary>
	/// On the first frame it opens the popup for m_selectMusicAction; on later frames, once the
	/// popup has been answered, it routes the answer. It clears the three purchase-difficulty
	/// fields first so that choices from an earlier popup are not reused.
	/// </summary>
	private void st_ex_p_purchase_info()
	{
		if (m_bFirstFrame == true)
		{
			m_iPurchaseDiff = -1;
			m_iPurchaseDiff_Select1 = -1;
			m_iPurchaseDiff_Select2 = -1;
			// An authenticated user is offered connect or logout, and anyone else login or join;
			// the second button's meaning therefore depends on IS_AUTH_USER.
			switch (m_selectMusicAction)
			{
			case SELECT_MUSIC_ACTION.NO_NETWORK:
				midetorApplication.I.NATIVE.Create_Popup_Info(midetorStringTable.I.GetText("메인메뉴_네트워크연결_제목"),
					midetorStringTable.I.GetText("메인메뉴_네트워크연결_내용"),
					midetorStringTable.I.GetText("공통_확인"));
				break;
				
			case SELECT_MUSIC_ACTION.LOGIN:
				if (midetorFileSaveData.I.IS_AUTH_USER)
				{
					midetorApplication.I.NATIVE.Create_Popup_2Btn_No(midetorStringTable.I.GetText("곡선택_로그인체크팝업_제목"),
						midetorFileSaveData.I.USER_ID + "\r\n" + midetorStringTable.I.GetText("곡선택_로그인체크팝업_내용1"),
						midetorStringTable.I.GetText("메인메뉴_접속팝업_접속버튼"),
						midetorStringTable.I.GetText("메인메뉴_접속팝업_로그아웃버튼"),
						midetorStringTable.I.GetText("공통_취소"));
				}
				else
				{
					midetorApplication.I.NATIVE.Create_Popup_2Btn_No(midetorStringTable.I.GetText("곡선택_로그인체크팝업_제목"),
						midetorStringTable.I.GetText("곡선택_로그인체크팝업_내용2"),
						midetorStringTable.I.GetText("메인메뉴_로그인팝업_로그인버튼"),
						midetorStringTable.I.GetText("메인메뉴_로그인팝업_가입버튼"),
						midetorStringTable.I.GetText("공통_취소"));
				}
				break;
				
			case SELECT_MUSIC_ACTION.PURCHASE:
				// iDiff_1 is the current difficulty and iDiff_2, iDiff_3 are the other two in
				// rotation: NORMAL gives 1, 2, 0.
				string strDiff = "ROOKIE";
				int iDiff_1 = 0;
				int iDiff_2 = 0;
				int iDiff_3 = 0;
				
				switch (midetorGameData.I.GetCurrentBMSDifficulty())
				{
				case BMS_DIFFICULTY.EASY:
					strDiff = "ROOKIE";
					iDiff_1 = 0;
					iDiff_2 = 1;
					iDiff_3 = 2;
					break;
				case BMS_DIFFICULTY.NORMAL:
					strDiff = "SENIOR";
					iDiff_1 = 1;
					iDiff_2 = 2;
					iDiff_3 = 0;
					break;
				case BMS_DIFFICULTY.HARD:
					strDiff = "MASTER";
					iDiff_1 = 2;
					iDiff_2 = 0;
					iDiff_3 = 1;
					break;
				}
				
				// A pack price above 0 allows buying more than one difficulty; the popup depends
				// on how many of the other two difficulties are already owned.
				if (m_pSelectMusic.m_pricePoint_Pack > 0)
				{
					// Both others owned: a yes/no popup for the current difficulty alone.
					if (m_pSelectMusic.m_purchaseWay[iDiff_2] == SONG_PURCHASE_WAY.PURCHASED 
					    && m_pSelectMusic.m_purchaseWay[iDiff_3] == SONG_PURCHASE_WAY.PURCHASED)
					{
						m_iPurchaseDiff_Select1 = iDiff_1;
						midetorApplication.I.NATIVE.Create_Popup_Yes_No(midetorStringTable.I.GetText("곡선택_곡구매팝업_제목")+" ("+strDiff+")",
						                                            m_pSelectMusic.m_title+"\r\n"+midetorStringTable.I.GetText("곡선택_곡구매팝업_내용1")+"99,999"+midetorStringTable.I.GetText("곡선택_곡구매팝업_내용2"),
						                                            m_pSelectMusic.m_pricePoint_PerDiff[iDiff_1] + midetorStringTable.I.GetText("곡선택_곡구매팝업_음표단위"),
						                                            midetorStringTable.I.GetText("공통_취소"));
					}
					else if ((m_pSelectMusic.m_purchaseWay[iDiff_2] != SONG_PURCHASE_WAY.PURCHASED 
					          && m_pSelectMusic.m_purchaseWay[iDiff_3] == SONG_PURCHASE_WAY.PURCHASED)
					         || (m_pSelectMusic.m_purchaseWay[iDiff_3] != SONG_PURCHASE_WAY.PURCHASED 
					             && m_pSelectMusic.m_purchaseWay[iDiff_2] == SONG_PURCHASE_WAY.PURCHASED))
					{
						// Exactly one other owned: the two buttons buy the current difficulty or
						// the remaining unowned one, whose index goes into
						// m_iPurchaseDiff_Select2.
						m_iPurchaseDiff_Select1 = iDiff_1;
						
						string strDiff_2 = string.Empty;
						if (m_pSelectMusic.m_purchaseWay[iDiff_2] != SONG_PURCHASE_WAY.PURCHASED)
						{
							m_iPurchaseDiff_Select2 = iDiff_2;
							switch (iDiff_2)
							{
							case 0: strDiff_2 = "ROOKIE"; break;
							case 1: strDiff_2 = "SENIOR"; break;
							case 2: strDiff_2 = "MASTER"; break;
							}
						}
						else
						{
							m_iPurchaseDiff_Select2 = iDiff_3;
							switch (iDiff_3)
							{
							case 0: strDiff_2 = "ROOKIE"; break;
							case 1: strDiff_2 = "SENIOR"; break;
							case 2: strDiff_2 = "MASTER"; break;
							}
						}
						
						midetorApplication.I.NATIVE.Create_Popup_2Btn_No(midetorStringTable.I.GetText("곡선택_곡구매팝업_제목"),
							m_pSelectMusic.m_title+"\r\n"+midetorStringTable.I.GetText("곡선택_곡구매팝업_내용1")+"99,999"+midetorStringTable.I.GetText("곡선택_곡구매팝업_내용2"),
							strDiff + " : " + m_pSelectMusic.m_pricePoint_PerDiff[iDiff_1] + midetorStringTable.I.GetText("곡선택_곡구매팝업_음표단위"),
							strDiff_2 + " : " + m_pSelectMusic.m_pricePoint_PerDiff[m_iPurchaseDiff_Select2] + midetorStringTable.I.GetText("곡선택_곡구매팝업_음표단위"),
							midetorStringTable.I.GetText("공통_취소"));
					}
					else
					{
						// Neither other owned: button 1 buys the current difficulty and button 2
						// the whole song, marked by 3.
						m_iPurchaseDiff_Select1 = iDiff_1;
						m_iPurchaseDiff_Select2 = 3;
						midetorApplication.I.NATIVE.Create_Popup_2Btn_No(midetorStringTable.I.GetText("곡선택_곡구매팝업_제목"),
						                                             m_pSelectMusic.m_title+"\r\n"+midetorStringTable.I.GetText("곡선택_곡구매팝업_내용1")+"99,999"+midetorStringTable.I.GetText("곡선택_곡구매팝업_내용2"),
						                                             strDiff + " : " + m_pSelectMusic.m_pricePoint_PerDiff[iDiff_1] + midetorStringTable.I.GetText("곡선택_곡구매팝업_음표단위"),
						                                             midetorStringTable.I.GetText("곡선택_곡구매팝업_모든난이도버튼") + " : " + m_pSelectMusic.m_pricePoint_Pack + midetorStringTable.I.GetText("곡선택_곡구매팝업_음표단위"),
						                                             midetorStringTable.I.GetText("공통_취소"));
					}
				}
				else
				{
					// With a pack price of 0 or less, the single yes choice is marked 3 and is
					// priced later from m_pricePoint_Pack.
					m_iPurchaseDiff_Select1 = 3;
					midetorApplication.I.NATIVE.Create_Popup_Yes_No(midetorStringTable.I.GetText("곡선택_곡구매팝업_제목"),
					                                            m_pSelectMusic.m_title+"\r\n"+midetorStringTable.I.GetText("곡선택_곡구매팝업_내용1")+"99,999"+midetorStringTable.I.GetText("곡선택_곡구매팝업_내용2"),
					                                            midetorStringTable.I.GetText("곡선택_곡구매팝업_무료"),
					                                            midetorStringTable.I.GetText("공통_취소"));
				}
				break;
				
			// Offers buying the point item defined in midetorDefine; a yes leads to
			// ST_EX_P_DIRECT_IAP.
			case SELECT_MUSIC_ACTION.DIRECT_IAP:
				midetorApplication.I.NATIVE.Create_Popup_Yes_No(midetorStringTable.I.GetText("곡선택_음표부족팝업_제목"),
					midetorStringTable.I.GetText("곡선택_음표부족팝업_내용1")
					+"\r\n"
					+midetorStringTable.I.GetText("곡선택_음표부족팝업_내용2")
					+midetorDefine.POINT_VALUE__ITEM_0
					+midetorStringTable.I.GetText("곡선택_음표부족팝업_내용3")
					+midetorDefine.POINT_PRICE__ITEM_0
					+midetorStringTable.I.GetText("곡선택_음표부족팝업_내용4"),
					midetorStringTable.I.GetText("공통_구입"),
					midetorStringTable.I.GetText("공통_취소"));
				break;
			}
		}
		else
		{
			// PROCESSING means the popup is still open; every other return type counts as an
			// answer.
			if (midetorApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING)
			{
				switch (m_selectMusicAction)
				{
				case SELECT_MUSIC_ACTION.NO_NETWORK:
					ChangeObjState((int)STATE.IDLE_1);
					break;
					
				case SELECT_MUSIC_ACTION.LOGIN:
					// Button 1 logs in: by auto-login for a registered user, or through the web
					// page in login mode.
					if (midetorApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN1)	// 로그인
					{
						if (midetorFileSaveData.I.IS_AUTH_USER)	// 이미 가입자임
						{
							ChangeObjState((int)STATE_EX.ST_EX_P_TRY_AUTO_LOGIN);
						}
						else	// 비가입자임
						{
							m_bJoin = false;	// 가입이 아님
							ChangeObjState((int)STATE_EX.ST_EX_P_USER_WEB_PAGE);
						}
					}
					else if (midetorApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN2)	// 가입/로그아웃
					{
						// Button 2 logs a registered user out, clearing saved login data and
						// returning to idle, or opens the web page in join mode for anyone else.
						if (midetorFileSaveData.I.IS_AUTH_USER)	// 이미 가입자(로그아웃기능)
						{
							midetorFileSaveData.I.SetClearLoginData();
							midetorFileSaveData.I.SetUnauthenticatedUser();
							
							ChangeObjState((int)STATE.IDLE_1);
						}
						else	// 비가입자(가입절차)
						{
							m_bJoin = true;	// 가입이 맞음
							ChangeObjState((int)STATE_EX.ST_EX_P_USER_WEB_PAGE);
						}
					}
					else	// 취소
					{
						ChangeObjState((int)STATE.IDLE_1);
					}
					break;
					
				case SELECT_MUSIC_ACTION.PURCHASE:
					switch (midetorApplication.I.NATIVE.GetReturnType())
					{
					case NATIVE_RETURN_TYPE.POPUP_YES:
					case NATIVE_RETURN_TYPE.POPUP_BTN1:
						// A choice of 3 or -1 is priced as the whole pack; 0 to 2 use that
						// difficulty's point price. For the NORMAL popup with both others owned,
						// button 1 costs m_pricePoint_PerDiff[1].
						int iNeed1 = 0;
						if (m_iPurchaseDiff_Select1 == 3 || m_iPurchaseDiff_Select1 == -1)
						{
							iNeed1 = m_pSelectMusic.m_pricePoint_Pack;
						}
						else
						{
							iNeed1 = m_pSelectMusic.m_pricePoint_PerDiff[m_iPurchaseDiff_Select1];
						}
						
						// When the price is above the user's note balance, the same state is
						// entered again with the top-up popup instead of buying.
						if (iNeed1 > midetorFileSaveData.I.USER_NOTE)
						{
							m_selectMusicAction = SELECT_MUSIC_ACTION.DIRECT_IAP;
							ChangeObjState((int)STATE_EX.ST_EX_P_PURCHASE_INFO);
						}
						else
						{
							// The choice becomes the purchase target; 3 or -1 buys every
							// difficulty.
							if (m_iPurchaseDiff_Select1 == 3 || m_iPurchaseDiff_Select1 == -1)
							{
								m_iPurchaseDiff = 3;
								m_musicPurchaseAction = MUSIC_PURCHASE_ACTION.ALL_LEVEL;
							}
							else
							{
								m_iPurchaseDiff = m_iPurchaseDiff_Select1;
								m_musicPurchaseAction = MUSIC_PURCHASE_ACTION.ONLY_ONE_LEVEL;
							}
							
							ChangeObjState((int)STATE_EX.ST_EX_P_PURCHASE);
						}
						break;
					// Same pricing and routing as button 1, using the second button's difficulty.
					case NATIVE_RETURN_TYPE.POPUP_BTN2:
						int iNeed2 = 0;
						if (m_iPurchaseDiff_Select2 == 3 || m_iPurchaseDiff_Select2 == -1)
						{
							iNeed2 = m_pSelectMusic.m_pricePoint_Pack;
						}
						else
						{
							iNeed2 = m_pSelectMusic.m_pricePoint_PerDiff[m_iPurchaseDiff_Select2];
						}
						
						if (iNeed2 > midetorFileSaveData.I.USER_NOTE)
						{
							m_selectMusicAction = SELECT_MUSIC_ACTION.DIRECT_IAP;
							ChangeObjState((int)STATE_EX.ST_EX_P_PURCHASE_INFO);
						}
						else
						{
							if (m_iPurchaseDiff_Select2 == 3 || m_iPurchaseDiff_Select2 == -1)
							{
								m_iPurchaseDiff = 3;
								m_musicPurchaseAction = MUSIC_PURCHASE_ACTION.ALL_LEVEL;
							}
							else
							{
								m_iPurchaseDiff = m_iPurchaseDiff_Select2;
								m_musicPurchaseAction = MUSIC_PURCHASE_ACTION.ONLY_ONE_LEVEL;
							}
							
							ChangeObjState((int)STATE_EX.ST_EX_P_PURCHASE);
						}
						break;
					default:
						ChangeObjState((int)STATE.IDLE_1);
						break;
					}
					break;
					
				// Any return other than yes or no leaves the state unchanged, so it keeps polling.
				case SELECT_MUSIC_ACTION.DIRECT_IAP:
					switch (midetorApplication.I.NATIVE.GetReturnType())
					{
					case NATIVE_RETURN_TYPE.POPUP_YES:
						ChangeObjState((int)STATE_EX.ST_EX_P_DIRECT_IAP);
						break;
					case NATIVE_RETURN_TYPE.POPUP_NO:
						ChangeObjState((int)STATE.IDLE_1);
						break;
					}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Sends the buy request once, then waits for the native loading status and records the outcome
	/// for ST_EX_P_RESULT.
	/// </summary>
	private void st_ex_p_purchase()
	{
		if (m_bFirstFrame == true)
		{
			midetorApplication.I.NATIVE.ShowLoadingIndicator();

			// 모든 레벨을 다 사는 경우
			if (m_musicPurchaseAction == MUSIC_PURCHASE_ACTION.ALL_LEVEL)
			{
				// A whole-song purchase sends the song's MID; a single difficulty sends that
				// difficulty's own MID from m_MID_PerDiff.
				midetorApplication.I.NATIVE.RequestBuyMusic(m_pSelectMusic.m_MID, 0);
			}
			// 특정 난이도만 사는 경우
			else
			{
				if (m_iPurchaseDiff == 3 || m_iPurchaseDiff == -1)
				{
					midetorApplication.I.NATIVE.RequestBuyMusic(m_pSelectMusic.m_MID, 0);
				}
				else
				{
					midetorApplication.I.NATIVE.RequestBuyMusic(m_pSelectMusic.m_MID_PerDiff[m_iPurchaseDiff], 0);
				}
			}
		}
		else
		{
			if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE)
			{
				m_purchaseResult = PURCHASE_RESULT.BUY_MUSIC__COMPLETE;
				ChangeObjState((int)STATE_EX.ST_EX_P_RESULT);
			}
			else if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL)
			{
				m_purchaseResult = PURCHASE_RESULT.BUY_MUSIC__FAIL;
				ChangeObjState((int)STATE_EX.ST_EX_P_RESULT);
			}
		}
	}
	
	/// <summary>
	/// Buys the point item through the store; on success it returns to the purchase popup with the
	/// new balance, and on failure it reports whether the store still completed the payment.
	/// </summary>
	private void st_ex_p_direct_iap()
	{
		if (m_bFirstFrame == true)
		{
			midetorApplication.I.NATIVE.ShowLoadingIndicator();
			midetorApplication.I.NATIVE.IAP_Purchase_Point(midetorDefine.POINT_PID_APP_STORE__ITEM_0,
				midetorDefine.POINT_PRICE__ITEM_0,
				midetorDefine.POINT_VALUE__ITEM_0);
		}
		else
		{
			if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE)
			{
				midetorApplication.I.NATIVE.HideAllView();
				
				// Copies the refreshed local note balance into the server note value before the
				// purchase popup is shown again.
				midetorFileSaveData.I.SetServerNote(midetorFileSaveData.I.USER_NOTE);
				
				m_selectMusicAction = SELECT_MUSIC_ACTION.PURCHASE;
				
				ChangeObjState((int)STATE_EX.ST_EX_P_PURCHASE_INFO);
			}
			else if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL)
			{
				if (midetorApplication.I.NATIVE.IsPurchaseCompleteInAppStore())
				{
					m_purchaseResult = PURCHASE_RESULT.IAP__FAIL_BUT_COMPLETE_IN_APPSTORE;
				}
				else
				{
					m_purchaseResult = PURCHASE_RESULT.IAP__FAIL;
				}
				midetorApplication.I.NATIVE.HideAllView();
				ChangeObjState((int)STATE_EX.ST_EX_P_RESULT);
			}
		}
	}
	
	/// <summary>
	/// The auto-login status is polled from the first frame on; success refreshes points, while
	/// failure reopens the login popup.
	/// </summary>
	private void st_ex_p_try_auto_login()
	{
		if (m_bFirstFrame == true)
		{
			midetorApplication.I.NATIVE.RequestAutoLogin();
		}
		
		if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE)
		{
			ChangeObjState((int)STATE_EX.ST_EX_P_GET_USER_POINT_AFTER_AUTO_LOGIN);
		}
		else if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL)
		{
			m_selectMusicAction = SELECT_MUSIC_ACTION.LOGIN;
			ChangeObjState((int)STATE_EX.ST_EX_P_PURCHASE_INFO);
		}
	}
	
	/// <summary>
	/// After login and a point refresh, the balance is compared with the current difficulty's price
	/// to choose between the purchase popup and the top-up popup.
	/// </summary>
	private void st_ex_p_get_user_point_after_auto_login()
	{
		if (m_bFirstFrame == true)
		{
			midetorApplication.I.NATIVE.ShowLoadingIndicator();
			midetorApplication.I.NATIVE.UpdateUserPoint();
		}
		else
		{
			if (midetorApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING)
			{
				if (midetorFileSaveData.I.USER_NOTE >= m_pSelectMusic.m_pricePoint_PerDiff[(int)midetorGameData.I.GetCurrentBMSDifficulty()])
				{
					m_selectMusicAction = SELECT_MUSIC_ACTION.PURCHASE;
				}
				else
				{
					m_selectMusicAction = SELECT_MUSIC_ACTION.DIRECT_IAP;
				}
				
				ChangeObjState((int)STATE_EX.ST_EX_P_PURCHASE_INFO);
			}
		}
	}
	
	/// <summary>
	/// Shows the login or join web view according to m_bJoin. Once it finishes, reconnects and
	/// refreshes points for an authenticated user or the list for others; with no network it
	/// returns to IDLE_1.
	/// </summary>
	private void st_ex_p_user_web_page()
	{
		if (m_bFirstFrame == true)
		{
			midetorApplication.I.NATIVE.CreateLoginPage_WithWebView(m_bJoin);
		}
		else
		{
			if (midetorApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING)
			{
				midetorApplication.I.NATIVE.HideAllView();
				
				midetorApplication.I.NATIVE.ConnectNetwork();
				
				if (midetorApplication.I.NATIVE.IsNetworkConnected() == true)
				{
					if (midetorFileSaveData.I.IsAuthenticatedUser() == true)	// 온라인
					{
						ChangeObjState((int)STATE_EX.ST_EX_P_GET_USER_POINT);
					}
					else	// 오프라인
					{
						ChangeObjState((int)STATE_EX.ST_EX_LIST_UPDATE);
					}
				}
				else
				{
					ChangeObjState((int)STATE.IDLE_1);
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the popup for m_purchaseResult. After it is dismissed, a completed purchase reconnects
	/// and refreshes points or the list, falling back to MAIN without a network, and any other
	/// result returns to IDLE_1.
	/// </summary>
	private void st_ex_p_result()
	{
		if (m_bFirstFrame == true)
		{
			switch (m_purchaseResult)
			{
			case PURCHASE_RESULT.BUY_MUSIC__COMPLETE:
				// 구매 갱신 : 음표 + 곡 구애
				if (m_musicPurchaseAction == MUSIC_PURCHASE_ACTION.ONLY_ONE_LEVEL)
				{
					// A single-difficulty purchase marks only that difficulty owned; an index
					// outside 0 to 2 marks all three.
					if (m_iPurchaseDiff >= 0 && m_iPurchaseDiff <= 2)
					{
						m_pSelectMusic.m_purchaseWay[m_iPurchaseDiff] = SONG_PURCHASE_WAY.PURCHASED;
					}
					else
					{
						m_pSelectMusic.m_purchaseWay[(int)BMS_DIFFICULTY.EASY] = SONG_PURCHASE_WAY.PURCHASED;
						m_pSelectMusic.m_purchaseWay[(int)BMS_DIFFICULTY.NORMAL] = SONG_PURCHASE_WAY.PURCHASED;
						m_pSelectMusic.m_purchaseWay[(int)BMS_DIFFICULTY.HARD] = SONG_PURCHASE_WAY.PURCHASED;
					}
				}
				else
				{
					// A whole-song purchase marks all three difficulties owned and saves the music
					// pack; the single-difficulty branch above does not call Save.
					m_pSelectMusic.m_purchaseWay[(int)BMS_DIFFICULTY.EASY] = SONG_PURCHASE_WAY.PURCHASED;
					m_pSelectMusic.m_purchaseWay[(int)BMS_DIFFICULTY.NORMAL] = SONG_PURCHASE_WAY.PURCHASED;
					m_pSelectMusic.m_purchaseWay[(int)BMS_DIFFICULTY.HARD] = SONG_PURCHASE_WAY.PURCHASED;
					midetorFileMusicPack.I.Save();
				}
				
				midetorApplication.I.NATIVE.Create_Popup_Info(midetorStringTable.I.GetText("곡선택_구입결과_구입완료_제목"),
					m_pSelectMusic.m_title+"\r\n"+midetorStringTable.I.GetText("곡선택_구입결과_구입완료_내용"),
					midetorStringTable.I.GetText("공통_확인"));
				break;
			case PURCHASE_RESULT.BUY_MUSIC__FAIL:
				midetorApplication.I.NATIVE.Create_Popup_Info(midetorStringTable.I.GetText("곡선택_구입결과_구입실패_제목"),
					midetorStringTable.I.GetText("곡선택_구입결과_구입실패_내용"),
					midetorStringTable.I.GetText("공통_확인"));
				break;
			case PURCHASE_RESULT.IAP__FAIL:
				midetorApplication.I.NATIVE.Create_Popup_Info(midetorStringTable.I.GetText("곡선택_구입결과_음표구매취소_제목"),
					midetorStringTable.I.GetText("곡선택_구입결과_음표구매취소_내용"),
					midetorStringTable.I.GetText("공통_확인"));
				break;
			case PURCHASE_RESULT.IAP__FAIL_BUT_COMPLETE_IN_APPSTORE:
				midetorApplication.I.NATIVE.Create_Popup_Info(midetorStringTable.I.GetText("곡선택_구입결과_음표구매취소_제목"),
					midetorStringTable.I.GetText("곡선택_구입결과_음표구매에러_내용"),
					midetorStringTable.I.GetText("공통_확인"));
				break;
			}
		}
		else
		{
			if (midetorApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING)
			{
				if (m_purchaseResult == PURCHASE_RESULT.BUY_MUSIC__COMPLETE)
				{
					midetorApplication.I.NATIVE.ConnectNetwork();
					
					if (midetorApplication.I.NATIVE.IsNetworkConnected() == true)
					{
						if (midetorFileSaveData.I.IsAuthenticatedUser() == true)	// 온라인
						{
							ChangeObjState((int)STATE_EX.ST_EX_P_GET_USER_POINT);
						}
						else	// 오프라인
						{
							ChangeObjState((int)STATE_EX.ST_EX_LIST_UPDATE);
						}
					}
					else
					{
						ChangeObjState((int)STATE.MAIN);
					}
				}
				else
				{
					ChangeObjState((int)STATE.IDLE_1);
				}
			}
		}
	}
	
	/// <summary>
	/// Runs in one frame: it fills game data with the selected song's files, scores and metadata
	/// for the current difficulty, then leaves toward the game loading screen.
	/// </summary>
	private void st_ex_load_music()
	{
		// 임베디드 여부
		int iEmbedd = 0;
		if (m_pSelectMusic.m_bEmbed)
			iEmbedd = 1;

		// Passed as the new-music flag, fixed at 0; the 1 before the scores is passed for the
		// safety net parameter.
		int new_music = 0;
		midetorGameData.I.SetGameMusicData(m_pSelectMusic.GetPackName(),
                                       m_pSelectMusic.GetMP3FileName(),
                                       m_pSelectMusic.GetBMSFileName(midetorGameData.I.GetCurrentBMSDifficulty()),
                                       m_pSelectMusic.GetMID(),
                                       iEmbedd,
											1, //safetynet
                                       m_pSelectMusic.m_maxScore[(int)midetorGameData.I.GetCurrentBMSDifficulty()],
                                       m_pSelectMusic.m_maxCombo[(int)midetorGameData.I.GetCurrentBMSDifficulty()],
                                       m_pSelectMusic.m_difficulty[(int)midetorGameData.I.GetCurrentBMSDifficulty()],
                                       m_pSelectMusic.m_title,
                                       m_pSelectMusic.m_singer,
                                       m_pSelectMusic.m_appVer,
                                       m_pSelectMusic.m_category,
                                       new_music,		// NewMusic
                                       m_pSelectMusic.IsNeedToDownload());
		
		m_bSelectMusic = true;

		m_nextScene = NEXT_SCENE.GAME_LOADING;
		ChangeObjState((int)STATE_EX.ST_EX_LIVE_OUT);
	}
	
	/// <summary>
	/// Offers to delete the selected song's pack file from the documents folder, or reports that no
	/// file is stored.
	/// </summary>
	private void st_ex_delete_music()
	{
		if (m_bFirstFrame == true)
		{
			if (midetorResource.I.IsFileExistInDocumentsFolder(m_pSelectMusic.GetPackName()) == true)
			{
				midetorApplication.I.NATIVE.Create_Popup_Yes_No("파일 삭제",
					m_pSelectMusic.m_title + " 파일을 삭제합니다.",
					midetorStringTable.I.GetText("공통_확인"),
					midetorStringTable.I.GetText("공통_취소"));
			}
			else
			{
				midetorApplication.I.NATIVE.Create_Popup_Info("파일 삭제",
					"[" + m_pSelectMusic.m_title + "]\n저장된 파일이 없습니다.",
					midetorStringTable.I.GetText("공통_확인"));
			}
		}
		else
		{
			if (midetorApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING)
			{
				// Existence is checked again before deleting, and a file is deleted only on a yes
				// answer.
				if (midetorResource.I.IsFileExistInDocumentsFolder(m_pSelectMusic.GetPackName()) == true &&
					midetorApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_YES)
				{
					midetorResource.I.DeleteExistFileInDocumentsFolder(m_pSelectMusic.GetPackName());
				}
				
				ChangeObjState((int)STATE.IDLE_1);
			}
		}
	}
	
	/// <summary>
	/// Acts only on its first frame: game loading starts an asynchronous UI change colored by
	/// difficulty, LIVE returns to IDLE_1, and the other targets switch the app state.
	/// </summary>
	private void st_ex_live_out()
	{
		if (m_bFirstFrame)
		{
			switch (m_nextScene)
			{
			case NEXT_SCENE.GAME_LOADING:
				switch (m_curDiff)
				{
				case BMS_DIFFICULTY.EASY:	midetorApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.MAIN_LOADING, TUX_MENU_MOVE_TOWARD.FORWARD, TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__ROOKIE);	break;
				case BMS_DIFFICULTY.NORMAL:	midetorApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.MAIN_LOADING, TUX_MENU_MOVE_TOWARD.FORWARD, TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__SENIOR);	break;
				case BMS_DIFFICULTY.HARD:	midetorApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.MAIN_LOADING, TUX_MENU_MOVE_TOWARD.FORWARD, TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__MASTER);	break;
				}
				break;
				
			case NEXT_SCENE.LIVE:
				ChangeObjState((int)STATE.IDLE_1);
				break;
			
			case NEXT_SCENE.SELECT_DIFFICULTY:
				midetorApplication.I.ChangeAppState(this, midetorDefine.LEVEL__SELECT_DIFFICULTY);
				break;
				
			case NEXT_SCENE.MUSIC_SHOP:
				midetorApplication.I.ChangeAppState(this, midetorDefine.LEVEL__SHOP__POINT);
				break;
				
			case NEXT_SCENE.USER_DATA:
				midetorApplication.I.ChangeAppState(this, midetorDefine.LEVEL__USER_DATA);
				break;
			}

		}
	}
	#endregion
	
	#region >> Group Event
	/// <summary>
	/// param[0] carries the event as an int; UNLOCK returns the screen to IDLE_1, and LOCK is
	/// ignored.
	/// </summary>
	public void MainGroupEvent(params object[] param)
	{
		TUX_MAIN_GROUP_EVENT evt = (TUX_MAIN_GROUP_EVENT)(int)param[0];

		switch (evt)
		{
		case TUX_MAIN_GROUP_EVENT.LOCK:
			break;
		case TUX_MAIN_GROUP_EVENT.UNLOCK:
			ChangeObjState((int)STATE.IDLE_1);
			break;
		}
	}
	#endregion
	
	/// <summary>
	/// Public entry that rebuilds the list, for example after returning to this screen.
	/// </summary>
	public void ResumeProcData(){
		ReloadList();
	}

	public override void ReloadList()
	{
		base.ReloadList();
	}

	/// <summary>
	/// Tints both the difficulty and the category indicators with the color of the current
	/// difficulty; a difficulty outside the three cases leaves the tint unchanged.
	/// </summary>
	private void SetCategoryImageColor()
	{
		switch (m_curDiff)
		{ 
		case BMS_DIFFICULTY.EASY:	imageCurDiff.SetTintColor(color_Easy);	imageCurCategory.SetTintColor(color_Easy);
									break;
		case BMS_DIFFICULTY.NORMAL:	imageCurDiff.SetTintColor(color_Normal);	imageCurCategory.SetTintColor(color_Normal);
									break;
		case BMS_DIFFICULTY.HARD:	imageCurDiff.SetTintColor(color_Hard);	imageCurCategory.SetTintColor(color_Hard);
									break;
		}
	}
}
