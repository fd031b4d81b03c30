/*
 * Shows the music select screen's song list as a vertical slider of buttons built from a sorted
 * song list. LoadMusicList fetches the songs in the chosen sort order, destroys the old buttons
 * and switches to state 1. st_live_in then creates one button per call through
 * LoadMusic_Processing and switches to state 2 once they all exist. While m_bLoad is set,
 * SetAdaptSlide shows at most nine buttons around the cursor and places each one between two tag
 * positions using the slider's fractional cursor. st_live handles taps on play, prev/next and the
 * three sort buttons, while the touching and auto-moving states hide play and direct-buy and turn
 * the record panel. Other code reads the result through IsSelectMusic, GetSelectedMusicUnit and
 * the direct-buy getters.
 */
using UnityEngine;
using System.Collections.Generic;


public class scnSelectMusic_List : rsqSlidable
{
	/// <summary>
	/// Sort direction, stored per sort type in m_pSortMethod. DEC is the default value and is also
	/// what Initialize_Slide sets for every type.
	/// </summary>
	enum MUSIC_SORT_METHOD
	{
		DEC, 
		INC,
	};
	
	/// <summary>
	/// The nine visible slots: four before the current song, the current one, and four after. NUM
	/// sizes m_lIndex and m_lAlpha.
	/// </summary>
	enum LIST_CURSOR
	{
		PREV4,
		PREV3,
		PREV2,
		PREV1,
		CUR,
		NEXT1,
		NEXT2,
		NEXT3,
		NEXT4,
		NUM
	};
	
	/// <summary>
	/// Order matters: st_live_in reads m_pSortMethod[0], [1] and [2] as the NEW, HOT and LEVEL
	/// directions.
	/// </summary>
	enum MUSIC_SORT_TYPE
	{
		NEW,
		HOT,
		LEVEL,
		NUM,
	};
	
	
	//--------------------------------------------------------//
	public 	rsqMainBGManager 	bgManager;
	
	public 	GameObject				preloadedMusicButton;		// 선곡화면 로드시 사용되는 버튼(곡타이틀, 난이도 작성)
	/// <summary>
	/// Passed to SetInitCursor in Initialize_Slide, but st_live_in resets the cursor to 0 each time
	/// a load finishes.
	/// </summary>
	public 	int						startIndex;
	
	public	rsqUIButtonController	buttonListCurrent;	// 버튼(현재곡)
	public	rsqUIButtonController	buttonListPrev;		// 스크롤(Prev)
	public	rsqUIButtonController	buttonListNext;		// 스크롤(Next)
	public	rsqUIButtonController	buttonSortNew;		// 버튼(신곡순)
	public	rsqUIButtonController	buttonSortHot;		// 버튼(인기순)
	public	rsqUIButtonController	buttonSortLevel;	// 버튼(난이도순)
	public	rsqUIButtonController	iconBtnSortNew_Inc;
	public	rsqUIButtonController	iconBtnSortNew_Dec;
	public	rsqUIButtonController	iconBtnSortHot_Inc;
	public	rsqUIButtonController	iconBtnSortHot_Dec;
	public	rsqUIButtonController	iconBtnSortLevel_Inc;
	public	rsqUIButtonController	iconBtnSortLevel_Dec;
	public	rsqUIButtonController	buttonPlayMusic;
	public 	rsqUIButtonController	buttonDirectBuy;	// 버튼(바로구매)
	
	public	rsqMeshController		directBuyMesh_BG;		// (바로구매) 배경
	public	rsqMeshController		directBuyMesh_300p;		// (바로구매) 300포인트
	public	rsqMeshController		directBuyMesh_500p;		// (바로구매) 500포인트
	public	rsqMeshController		recordPanel;			// 래코드(x)
	
	/// <summary>
	/// Slot anchor positions. SetAdaptSlide reads indices 0 to 8 and interpolates each button
	/// between two of them.
	/// </summary>
	public 	rsqTagController			[] tags
								= new rsqTagController[11];
	
	
	/// <summary>
	/// Handed to the base slider in Initialize_Slide, together with recoveryTime as the auto-move
	/// time.
	/// </summary>
	public	float 			touchSense 		= 1.5f;
	public	float 			recoveryTime	= 0.5f;
	
	public	Color			bgColor_New		= new Color (0.2f, 0.7f, 1.0f, 1.0f);
	public	Color			bgColor_Hot		= new Color (0.2f, 1.0f, 7f, 1.0f);
	public	Color			bgColor_Level	= new Color (1.0f, 0.2f, 0.2f, 1.0f);
	
	
	
	//--------------------------------------------------------//
	List<scnMusicUnitButton>				m_lBtn;				// 실제 버튼셋
	List<rsqFileMusicUnit> 					m_lSortedMusic;		// 로드할 곡들
	
	/// <summary>
	/// Index into m_lSortedMusic of the next button to create. It is reset to 0 by LoadMusicList.
	/// </summary>
	int										m_iLoadMusic;		// 몇번째 곡을 로드하고 있는지
	
	
	/// <summary>
	/// Set when play is tapped and stays set until InitSelectMusic clears it.
	/// </summary>
	bool									m_bSelect;			// 곡 선택
	
	bool									m_bDirectBuyEnable;	// 현재 곡이 바로구매할 수 있는 곡인지
	string									m_strDirectBuy_MID	= string.Empty;
	int										m_directBuy_Price;	// 바로구매시 가격(300/500)
	
	bool									m_bLoadList;
	/// <summary>
	/// False while buttons are being rebuilt. SetAdaptSlide skips all button work until
	/// LoadMusic_Processing sets it.
	/// </summary>
	bool									m_bLoad;
	
	
	MUSIC_SORT_TYPE							m_sortType;
	/// <summary>
	/// Remembers a direction for each sort type, so switching type and back keeps the earlier
	/// direction.
	/// </summary>
	MUSIC_SORT_METHOD []					m_pSortMethod	
								= new MUSIC_SORT_METHOD[(int)MUSIC_SORT_TYPE.NUM];
	
	
	
	/// <summary>
	/// Song index shown in each LIST_CURSOR slot, or -1 when that slot falls outside the list.
	/// </summary>
	int []									m_lIndex 		
								= new int[(int)LIST_CURSOR.NUM];// 각각의 핸들링하는 커서맵
	
	float []								m_lAlpha		
								= new float[(int)LIST_CURSOR.NUM];// 각각의 알파값
	
	
	
	//--------------------------------------------------------//
	// 처음 불리는 펑션 (준비 단계)
	protected override void Initialize_Slide ()
	{
		// The list starts empty, so the base slider is told zero items until loading finishes.
		m_lBtn = new List<scnMusicUnitButton>();
		
		SetNumItems 		(m_lBtn.Count);
		SetTouchSense		(touchSense);
		SetInitCursor		(startIndex);
		SetAutoMoveTime		(recoveryTime);
		
		
		for (int i = 0; i < (int)MUSIC_SORT_TYPE.NUM; i ++)
		{
			m_pSortMethod[i] = MUSIC_SORT_METHOD.DEC;
		}
		
		
		// Needs m_lBtn to exist, because LoadMusicList destroys and clears the buttons in it.
		LoadMusicList();
	}
	
	
	
	// 매 프레임 불리는 펑션
	protected override void SetAdaptSlide ()
	{
		// Button positions and states are only touched once every button for the current sort has
		// been created.
		if (m_bLoad == true)
		{
			if (IsIndexChange() == true)
			{
				UpdateCursor();
				
				for (int i = 0; i < m_lBtn.Count; i ++)
				{
					// A button is hidden if no slot holds it. The current one is at step 1 with
					// play on outside state 2, and at step 2 with play off in state 2. All others
					// are Off.
					if (IsShowButton(i) == false)				{ m_lBtn[i]	.Hide();		}
					else if (i == m_lIndex[(int)LIST_CURSOR.CUR])
					{
						if (GetObjState() != 2)		
						{
							m_lBtn[i].On_1Step();
							
							buttonPlayMusic.On();
						}
						else		
						{
							m_lBtn[i].On_2Step();
							
							buttonPlayMusic.Off();
						}
					}
					else										{ m_lBtn[i]	.Off();			}
				}
				
				
				// Runs after the visibility pass so that the same index change is not handled
				// again on the next call.
				AdaptIndexChange();
			}
			
			
			float 	tTime;
			int 	tPrev4		= m_lIndex[(int)LIST_CURSOR.PREV4];
			int 	tPrev3		= m_lIndex[(int)LIST_CURSOR.PREV3];
			int 	tPrev2		= m_lIndex[(int)LIST_CURSOR.PREV2];
			int 	tPrev1		= m_lIndex[(int)LIST_CURSOR.PREV1];
			int 	tCur		= m_lIndex[(int)LIST_CURSOR.CUR];
			int 	tNext1		= m_lIndex[(int)LIST_CURSOR.NEXT1];
			int 	tNext2		= m_lIndex[(int)LIST_CURSOR.NEXT2];
			int 	tNext3		= m_lIndex[(int)LIST_CURSOR.NEXT3];
			int 	tNext4		= m_lIndex[(int)LIST_CURSOR.NEXT4];
			
			
			// Each button moves from one tag to the next by the fraction of the cursor past the
			// integer index. For example, an interpolated cursor of 5.3 against index 5 gives 0.3,
			// so tTime is 0.7 and the current song goes between tags 3 and 4. In the other branch,
			// 4.6 against index 5 gives 4.6 - 4 = 0.6, so tTime is 0.4 between tags 4 and 5.
			if (IsSubCursorOver() == true)
			{
				tTime			= GetInterpolatedCursor()
								- GetCurrentIndex();
				tTime			= 1.0f - tTime;
				
				
				// PREV4 stays pinned on tag 0 here, just as NEXT4 stays pinned on tag 8 in the
				// other branch.
				SetButtonSetting(tPrev4, 	0, 0, tTime);
				SetButtonSetting(tPrev3, 	0, 1, tTime);
				SetButtonSetting(tPrev2, 	1, 2, tTime);
				SetButtonSetting(tPrev1, 	2, 3, tTime);
				SetButtonSetting(tCur, 		3, 4, tTime);
				SetButtonSetting(tNext1, 	4, 5, tTime);
				SetButtonSetting(tNext2, 	5, 6, tTime);
				SetButtonSetting(tNext3, 	6, 7, tTime);
				SetButtonSetting(tNext4, 	7, 8, tTime);
			}
			else
			{
				tTime			= GetInterpolatedCursor() 
								- (GetCurrentIndex()-1);
				tTime			= 1.0f - tTime;
				
				
				SetButtonSetting(tPrev4, 	0, 1, tTime);
				SetButtonSetting(tPrev3, 	1, 2, tTime);
				SetButtonSetting(tPrev2, 	2, 3, tTime);
				SetButtonSetting(tPrev1, 	3, 4, tTime);
				SetButtonSetting(tCur, 		4, 5, tTime);
				SetButtonSetting(tNext1, 	5, 6, tTime);
				SetButtonSetting(tNext2, 	6, 7, tTime);
				SetButtonSetting(tNext3, 	7, 8, tTime);
				SetButtonSetting(tNext4, 	8, 8, tTime);
			}
		}
	}
	
	
	
	//--------------------------------------------------------//
	//--------------------------------------------------------//
	//--------------------------------------------------------//
	void UpdateCursor ()
	{
		// Fills the nine slots around the base slider's index. Slots outside 0..count-1 become -1.
		// For example, index 2 of 10 gives PREV1=1, PREV2=0, PREV3=-1 and PREV4=-1, and index 8
		// gives NEXT1=9 with NEXT2 to NEXT4 at -1.
		m_lIndex[(int)LIST_CURSOR.CUR] 		= GetCurrentIndex();
		m_lIndex[(int)LIST_CURSOR.PREV1]	= m_lIndex[(int)LIST_CURSOR.CUR] - 1;
		m_lIndex[(int)LIST_CURSOR.PREV2]	= m_lIndex[(int)LIST_CURSOR.CUR] - 2;
		m_lIndex[(int)LIST_CURSOR.PREV3]	= m_lIndex[(int)LIST_CURSOR.CUR] - 3;
		m_lIndex[(int)LIST_CURSOR.PREV4]	= m_lIndex[(int)LIST_CURSOR.CUR] - 4;
		m_lIndex[(int)LIST_CURSOR.NEXT1]	= m_lIndex[(int)LIST_CURSOR.CUR] + 1;
		m_lIndex[(int)LIST_CURSOR.NEXT2]	= m_lIndex[(int)LIST_CURSOR.CUR] + 2;
		m_lIndex[(int)LIST_CURSOR.NEXT3]	= m_lIndex[(int)LIST_CURSOR.CUR] + 3;
		m_lIndex[(int)LIST_CURSOR.NEXT4]	= m_lIndex[(int)LIST_CURSOR.CUR] + 4;
		
		
		for (int i = (int)LIST_CURSOR.PREV4; i <= (int)LIST_CURSOR.PREV1; i ++)
		{
			if (m_lIndex[i] < 0)
			{
				m_lIndex[i] = -1;
			}
		}
		
		
		for (int i = (int)LIST_CURSOR.NEXT1; i <= (int)LIST_CURSOR.NEXT4; i ++)
		{
			if (m_lIndex[i] >= GetNumItem())
			{
				m_lIndex[i] = -1;
			}
		}
	}
	
	
	
	//--------------------------------------------------------//
	bool IsShowButton (int cursor)
	{
		// True when any slot holds this button index. A -1 slot never matches a real index, so
		// clipped slots show nothing.
		for (int i = 0; i < (int)LIST_CURSOR.NUM; i ++)
		{
			if (m_lIndex[i] == cursor)
			{
				return true;
			}
		}
		
		return false;
	}
	
	
	
	//--------------------------------------------------------//
	void SetButtonSetting (int iBtn, int iTag_A, int iTag_B, float tITP)
	{
		// Skips -1 slots and any index past the item count, so clipped slots move no button.
		if (iBtn > -1 && iBtn < GetNumItem())
		{
			m_lBtn[iBtn].SetPos (GetITPLPos (iTag_A, iTag_B, tITP));
		}
	}
	
	
	
	//--------------------------------------------------------//
	//--------------------------------------------------------//
	//--------------------------------------------------------//
	Vector3 GetITPLPos (int iTag_A, int iTag_B, float tITP)
	{
		// Blends the two tag world positions by tITP, with 1.0f passed as the last argument of
		// rsqFunc.Interpolation.
		return rsqFunc.Interpolation
				(tags[iTag_A].m_transform.position, 
				tags[iTag_B].m_transform.position, tITP, 1.0f);
	}
	
	
	
	//--------------------------------------------------------//
	//--------------------------------------------------------//
	//--------------------------------------------------------//
	public void LoadMusicList ()
	{
		// Clearing m_bLoad first, and then setting zero items, keeps SetAdaptSlide and the slider
		// from reaching buttons that are about to be destroyed.
		m_bLoad				= false;
		
		
		SetNumItems (0);
		
		foreach (scnMusicUnitButton tBtn in m_lBtn)
		{
			tBtn.DestroyMySelf();
		}
		m_lBtn.Clear();
		
		
		// Maps each (sort type, direction) pair to one MUSIC_SORT_WAY and asks for the list at the
		// current BMS difficulty.
		switch (m_sortType)
		{
		case MUSIC_SORT_TYPE.NEW:
			if (m_pSortMethod[(int)m_sortType] == MUSIC_SORT_METHOD.DEC)
				m_lSortedMusic			= rsqFileMusicPack.I.GetSortedList
										(MUSIC_SORT_WAY.ORDER_DEC, 	
										rsqGameData.I.GetCurrentBMSDifficulty());
			else
				m_lSortedMusic			= rsqFileMusicPack.I.GetSortedList
										(MUSIC_SORT_WAY.ORDER_INC, 	
										rsqGameData.I.GetCurrentBMSDifficulty());
			break;
		
		case MUSIC_SORT_TYPE.HOT:
			if (m_pSortMethod[(int)m_sortType] == MUSIC_SORT_METHOD.DEC)
				m_lSortedMusic			= rsqFileMusicPack.I.GetSortedList
										(MUSIC_SORT_WAY.POPULAR_DEC, 	
										rsqGameData.I.GetCurrentBMSDifficulty());
			else
				m_lSortedMusic			= rsqFileMusicPack.I.GetSortedList
										(MUSIC_SORT_WAY.POPULAR_INC, 	
										rsqGameData.I.GetCurrentBMSDifficulty());
			break;
		
		case MUSIC_SORT_TYPE.LEVEL:
			if (m_pSortMethod[(int)m_sortType] == MUSIC_SORT_METHOD.DEC)
				m_lSortedMusic			= rsqFileMusicPack.I.GetSortedList
										(MUSIC_SORT_WAY.LEVEL_DEC, 	
										rsqGameData.I.GetCurrentBMSDifficulty());
			else
				m_lSortedMusic			= rsqFileMusicPack.I.GetSortedList
										(MUSIC_SORT_WAY.LEVEL_INC, 	
										rsqGameData.I.GetCurrentBMSDifficulty());
			break;
		}
		
		// Restarts the one-per-call button creation that st_live_in drives through
		// LoadMusic_Processing.
		m_iLoadMusic			= 0;
		ChangeObjState (1);
	}
	
	
	
	//--------------------------------------------------------//
	void LoadMusic_Processing ()
	{
		// Creates at most one button per call, in sorted order, so m_lBtn[i] always matches
		// m_lSortedMusic[i]. An empty list finishes on the first call with zero items.
		if (!m_bLoad)
		{
			if (m_iLoadMusic >= m_lSortedMusic.Count)
			{
				m_bLoad = true;
				// The slider only learns the real item count once all buttons exist.
				SetNumItems (m_lBtn.Count);
				return;
			}
			
			scnMusicUnitButton		tBtn;
			
			tBtn					= (scnMusicUnitButton)LoadUnity (preloadedMusicButton);
			// The third argument is true when the song does not need a download.
			tBtn.SetMusicUnit (m_lSortedMusic[m_iLoadMusic], rsqGameData.I.GetCurrentBMSDifficulty(), !m_lSortedMusic[m_iLoadMusic].IsNeedToDownload());
			// New buttons start hidden. The visibility pass after loading decides which ones
			// appear.
			tBtn.Hide ();
			m_lBtn.Add(tBtn);
			m_iLoadMusic ++;
		}
	}
	
	//--------------------------------------------------------//
	//--------------------------------------------------------//
	//--------------------------------------------------------//
	protected override void st_live_in ()
	{
		base.st_live_in ();
		
		// One-time setup on entering this state. Both sort icons of each type are made
		// visible-capable but untouchable, then one of each Inc/Dec pair is shown to match the
		// stored direction.
		if (m_bFirstFrame)
		{ 
			iconBtnSortNew_Inc.enabled = true;
			iconBtnSortNew_Dec.enabled = true;
			iconBtnSortHot_Inc.enabled = true;
			iconBtnSortHot_Dec.enabled = true;
			iconBtnSortLevel_Inc.enabled = true;
			iconBtnSortLevel_Dec.enabled = true;
			iconBtnSortNew_Inc.SetTouchDisable();
			iconBtnSortNew_Dec.SetTouchDisable();
			iconBtnSortHot_Inc.SetTouchDisable();
			iconBtnSortHot_Dec.SetTouchDisable();
			iconBtnSortLevel_Inc.SetTouchDisable();
			iconBtnSortLevel_Dec.SetTouchDisable();
			iconBtnSortNew_Inc.Off();
			iconBtnSortNew_Dec.Off();
			iconBtnSortHot_Inc.Off();
			iconBtnSortHot_Dec.Off();
			iconBtnSortLevel_Inc.Off();
			iconBtnSortLevel_Dec.Off();
			
			// 두번 터치 되는 현상 방지
			buttonSortNew.SetTouchDisable();
			buttonSortHot.SetTouchDisable();				
			buttonSortLevel.SetTouchDisable();
			
			
			if (m_pSortMethod[0] == MUSIC_SORT_METHOD.INC)
			{
				iconBtnSortNew_Inc.Show();
				iconBtnSortNew_Dec.Hide();
			}
			else
			{
				iconBtnSortNew_Inc.Hide();
				iconBtnSortNew_Dec.Show();		
			}
			
			if (m_pSortMethod[1] == MUSIC_SORT_METHOD.INC)
			{
				iconBtnSortHot_Inc.Show();
				iconBtnSortHot_Dec.Hide();
			}
			else
			{
				iconBtnSortHot_Inc.Hide();
				iconBtnSortHot_Dec.Show();		
			}
			
			if (m_pSortMethod[2] == MUSIC_SORT_METHOD.INC)
			{
				iconBtnSortLevel_Inc.Show();
				iconBtnSortLevel_Dec.Hide();
			}
			else
			{
				iconBtnSortLevel_Inc.Hide();
				iconBtnSortLevel_Dec.Show();		
			}
			
			
			// Only the active sort type gets its background color, its button On and its direction
			// icon On. The other two buttons are Off.
			switch (m_sortType)
			{
			case MUSIC_SORT_TYPE.NEW:
				bgManager.SetBGColorDelayed(bgColor_New, 0.7f);
				
				buttonSortNew.On();
				buttonSortHot.Off();
				buttonSortLevel.Off();
				
				if (m_pSortMethod[(int)m_sortType] == MUSIC_SORT_METHOD.INC)
					iconBtnSortNew_Inc.On();
				else
					iconBtnSortNew_Dec.On();
				break;
			
			case MUSIC_SORT_TYPE.HOT:
				bgManager.SetBGColorDelayed(bgColor_Hot, 0.7f);
				
				buttonSortNew.Off();
				buttonSortHot.On();
				buttonSortLevel.Off();
				
				if (m_pSortMethod[(int)m_sortType] == MUSIC_SORT_METHOD.INC)
					iconBtnSortHot_Inc.On();
				else
					iconBtnSortHot_Dec.On();
				break;
			
			case MUSIC_SORT_TYPE.LEVEL:
				bgManager.SetBGColorDelayed(bgColor_Level, 0.7f);
				
				buttonSortNew.Off();
				buttonSortHot.Off();
				buttonSortLevel.On();
			
				if (m_pSortMethod[(int)m_sortType] == MUSIC_SORT_METHOD.INC)
					iconBtnSortLevel_Inc.On();
				else
					iconBtnSortLevel_Dec.On();
				break;
			}
			
			
			buttonPlayMusic.Off();
			
			buttonDirectBuy.Off();
			directBuyMesh_BG.Hide();
			directBuyMesh_300p.Hide();
			directBuyMesh_500p.Hide();
		}
		
		
		
		// Adds one more button each time this state runs, until m_bLoad is set.
		LoadMusic_Processing();
		
		
		if (m_bLoad)
		{
			// Every finished load, including after a sort change, starts at the top of the list.
			SetInitCursor(0);
			
			UpdateCursor();
			
			for (int i = 0; i < m_lBtn.Count; i ++)
			{
				if (IsShowButton(i) == false)				{ m_lBtn[i]	.Hide();		}
				else if (i == m_lIndex[(int)LIST_CURSOR.CUR])		{ m_lBtn[i].On_1Step ();	}
				else										{ m_lBtn[i]	.Off();			}
			}
			
			// Loading is done, so this state ends and state 2 begins.
			ChangeObjState (2);
		}
	}
	
	
	
	//--------------------------------------------------------//
	protected override void st_live ()
	{
		base.st_live ();
		
		// On the first frame the current song goes to step 2 and play becomes available again.
		if (m_bFirstFrame)
		{
			m_lBtn[m_lIndex[(int)LIST_CURSOR.CUR]] .On_2Step();
			
			buttonPlayMusic					.On ();


			// 두번 터치 되는 현상 방지			
			buttonSortNew.SetTouchEnable();
			buttonSortHot.SetTouchEnable();				
			buttonSortLevel.SetTouchEnable();
			
			
			// Embedded songs get no direct-buy offer. Any other song enables it and records its
			// MID for GetDirectBuy_MID.
			if (m_lBtn[m_lIndex[(int)LIST_CURSOR.CUR]].
				GetMusicUnit().m_bEmbed == true)
			{	
				buttonDirectBuy	.Off();	
				m_bDirectBuyEnable	= false;
				directBuyMesh_BG.Hide();
				directBuyMesh_300p.Hide();
				directBuyMesh_500p.Hide();
			}
			else
			{
				buttonDirectBuy	.On	();	
				m_bDirectBuyEnable	= true;
				m_strDirectBuy_MID 	= m_lBtn[m_lIndex[(int)LIST_CURSOR.CUR]]
									.GetMusicUnit().m_MID;
				
				directBuyMesh_BG.Show();
				
				// Shows the 300 or 500 point mesh to match m_directBuy_Price. For any other price,
				// neither mesh is changed.
				if (m_directBuy_Price == 300)
				{
					directBuyMesh_300p.Show();
					directBuyMesh_500p.Hide();
				}
				else if (m_directBuy_Price == 500)
				{
					directBuyMesh_300p.Hide();
					directBuyMesh_500p.Show();
				}
			}
		}
		
		
		
		bool tTouching = false;
		
		// A slide starts only when touch 0 is held and has moved more than sqrt(30), about 5.48
		// units. Smaller motions are treated as taps on the buttons below.
		if (rsqInput.I.GetTouchCount() > 0 && 
			rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.PRESS && 
			Vector2.SqrMagnitude(rsqInput.I.GetTouch(0).GetSlideVector()) > 30.0f)
		{
			tTouching = true;
			StartSlide(rsqInput.I.GetTouch(0).CURRENT_POS.y);
		}
		
		
		// Only one button is handled per call, in this priority: play, next, prev, then the sort
		// buttons New, Hot and Level.
		if (!tTouching)		{
			if (buttonPlayMusic.GetButtonTouchState() == TOUCH_STATE.UP)
			{
				buttonListCurrent	.InitTouchState();
				
				// IsSelectMusic reports this to the caller until InitSelectMusic clears it.
				m_bSelect			= true;
			}			
			
			else if (buttonListNext.GetButtonTouchState() == TOUCH_STATE.UP)
			{
				buttonListNext		.InitTouchState();
				MoveToCursor(GetCurrentIndex() + 1);
			}
			
			else if (buttonListPrev.GetButtonTouchState() == TOUCH_STATE.UP)
			{
				buttonListPrev		.InitTouchState();
				MoveToCursor(GetCurrentIndex() - 1);
			}
			
			else if (buttonSortNew.GetButtonTouchState() == TOUCH_STATE.UP)
			{
				buttonSortNew		.InitTouchState();
				
				buttonSortNew		.On();
				buttonSortHot		.Off();
				buttonSortLevel		.Off();
				
				
				// Tapping another sort type switches to it and keeps that type's remembered
				// direction. Tapping the active type flips its direction, for example NEW DEC
				// becomes NEW INC. Either way the list is rebuilt.
				if (m_sortType != MUSIC_SORT_TYPE.NEW)
				{
					m_sortType = MUSIC_SORT_TYPE.NEW;
				}
				else
				{
					if (m_pSortMethod[(int)m_sortType] == MUSIC_SORT_METHOD.INC)
						m_pSortMethod[(int)m_sortType] = MUSIC_SORT_METHOD.DEC;
					else
						m_pSortMethod[(int)m_sortType] = MUSIC_SORT_METHOD.INC;
				}
			
				LoadMusicList();
			}
			
			else if (buttonSortHot.GetButtonTouchState() == TOUCH_STATE.UP)
			{
				buttonSortHot		.InitTouchState();
				
				buttonSortNew		.Off();
				buttonSortHot		.On();
				buttonSortLevel		.Off();
				
				
				if (m_sortType != MUSIC_SORT_TYPE.HOT)
				{
					m_sortType = MUSIC_SORT_TYPE.HOT;
				}
				else
				{
					if (m_pSortMethod[(int)m_sortType] == MUSIC_SORT_METHOD.INC)
						m_pSortMethod[(int)m_sortType] = MUSIC_SORT_METHOD.DEC;
					else
						m_pSortMethod[(int)m_sortType] = MUSIC_SORT_METHOD.INC;
				}
				
				LoadMusicList();
			}
			
			else if (buttonSortLevel.GetButtonTouchState() == TOUCH_STATE.UP)
			{
				buttonSortLevel		.InitTouchState();
				
				buttonSortNew		.Off();
				buttonSortHot		.Off();
				buttonSortLevel		.On();
				
				
				if (m_sortType != MUSIC_SORT_TYPE.LEVEL)
				{
					m_sortType = MUSIC_SORT_TYPE.LEVEL;
				}
				else
				{
					if (m_pSortMethod[(int)m_sortType] == MUSIC_SORT_METHOD.INC)
						m_pSortMethod[(int)m_sortType] = MUSIC_SORT_METHOD.DEC;
					else
						m_pSortMethod[(int)m_sortType] = MUSIC_SORT_METHOD.INC;
				}
				
				LoadMusicList();
			}
			
			
			// In editor mode the arrow keys step the cursor: Up goes to the previous index and
			// Down to the next.
			if (rsqApplication.I.IsEditorMode() == true)
			{
				if (Input.GetKeyDown (KeyCode.UpArrow) == true)
				{
					MoveToCursor(GetCurrentIndex() - 1);
				}
				else if (Input.GetKeyDown (KeyCode.DownArrow) == true)
				{
					MoveToCursor(GetCurrentIndex() + 1);
				}
			}
		}
	}
	
	
	
	//--------------------------------------------------------//
	protected override void st_touching ()
	{
		base.st_touching ();
		
		
		bool tTouching = false;
		
		// While touch 0 is down or held, its y position drives the slide. Otherwise the slide is
		// ended with the touch's vertical velocity.
		if (rsqInput.I.GetTouchCount() > 0 && 
				(rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.DOWN ||
			rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.PRESS))
		{
			SetTouchData(rsqInput.I.GetTouch(0).CURRENT_POS.y);
			tTouching = true;
		}
		
		
		if (!tTouching)			{ EndSlide (rsqInput.I.GetTouch(0).
										GetSlideVelocityVector().y); }
		
		
		
		// While the list moves, the current song drops back to step 1 and play and direct-buy are
		// withdrawn. st_live's first frame restores them.
		m_lBtn[m_lIndex[(int)LIST_CURSOR.CUR]]	.On_1Step();
		
		buttonPlayMusic				.Off();
		buttonDirectBuy				.Off();	m_bDirectBuyEnable	= false;
		
		directBuyMesh_BG.Hide();
		directBuyMesh_300p.Hide();
		directBuyMesh_500p.Hide();
		
		
		// The record panel turns 120 degrees per item on its z axis. For example, a cursor of 1.5
		// gives -180 degrees, and every three items make a full turn.
		recordPanel.SetAngle (new Vector3 ( 0.0f, 
											180.0f, 
											-GetInterpolatedCursor() * 120.0f));
	}
	
	
	
	//--------------------------------------------------------//
	protected override void st_auto_moving ()
	{
		base.st_auto_moving ();
		
		// A new finger press interrupts the automatic move and starts a slide from where the
		// finger went down.
		if (rsqInput.I.GetTouchCount() > 0 && 
				rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.DOWN)
		{
			StartSlide(rsqInput.I.GetTouch(0).DOWN_POS.y);
		}
		
		
		m_lBtn[m_lIndex[(int)LIST_CURSOR.CUR]]	.On_1Step();
		
		buttonPlayMusic				.Off();
		buttonDirectBuy				.Off();	m_bDirectBuyEnable	= false;
		
		directBuyMesh_BG.Hide();
		directBuyMesh_300p.Hide();
		directBuyMesh_500p.Hide();
		
		recordPanel.SetAngle (new Vector3 ( 0.0f, 
											180.0f, 
											-GetInterpolatedCursor() * 120.0f));
	}
	
	
	
	//--------------------------------------------------------//
	protected override void st_auto_index_moving ()
	{
		// Same behaviour as st_auto_moving: a new press starts a slide, the current song drops to
		// step 1, and play and direct-buy are hidden while the record panel follows the cursor.
		base.st_auto_index_moving ();
		
		if (rsqInput.I.GetTouchCount() > 0 && 
				rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.DOWN)
		{
			StartSlide(rsqInput.I.GetTouch(0).DOWN_POS.y);
		}
		
		
		m_lBtn[m_lIndex[(int)LIST_CURSOR.CUR]]	.On_1Step();
		
		buttonPlayMusic				.Off();
		buttonDirectBuy				.Off();
		
		directBuyMesh_BG.Hide();
		directBuyMesh_300p.Hide();
		directBuyMesh_500p.Hide();
		
		recordPanel.SetAngle (new Vector3 ( 0.0f, 
											180.0f, 
											-GetInterpolatedCursor() * 120.0f));
	}
	
	
	
	//--------------------------------------------------------//
	//--------------------------------------------------------//
	//--------------------------------------------------------//
	public bool IsSelectMusic ()
	{
		return m_bSelect;
	}
	
	
	
	//--------------------------------------------------------//
	public rsqFileMusicUnit GetSelectedMusicUnit ()
	{
		// The music unit for whichever button is in the CUR slot.
		return  m_lBtn[m_lIndex[(int)LIST_CURSOR.CUR]].GetMusicUnit ();
	}
	
	/// <summary>
	/// Clears the selection flag that a play tap set.
	/// </summary>
	public void InitSelectMusic ()
	{
		m_bSelect 				= false;
	}
	
	
	
	//--------------------------------------------------------//
	public bool IsAbleToDirectBuy ()
	{
		// Needs both state 2 and an offer made on st_live's first frame. Touching and auto-moving
		// clear m_bDirectBuyEnable.
		return GetObjState() == 2 && m_bDirectBuyEnable;
	}
	
	/// <summary>
	/// Keeps the last MID that was recorded, even after the offer is withdrawn, so check
	/// IsAbleToDirectBuy first.
	/// </summary>
	public string GetDirectBuy_MID ()
	{
		return m_strDirectBuy_MID;
	}
	
	public int GetDirectBuy_Price ()
	{
		return m_directBuy_Price;
	}
}
