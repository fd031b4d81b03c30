/*
 * Shows rankings as a sliding list in which each slide item is a page of six rank entries.
 * LoadListData takes a sorted list from rsqFileUserRank for the current category (single or multi)
 * and search type (top or my), and sizes the list to ceiling(count / 6) pages. In the MY view it
 * starts the cursor on the page that holds the player's rank. GetNextObject cuts one six-slot page
 * per item, and ShowUnitComponent fills the child groups Ranker_1 to Ranker_6 from it, tinting the
 * user's own row. The four buttons change the category or search type and reload; AddExStates must
 * run first, since it wires their callbacks and fills m_lButton.
 */
using UnityEngine;
using System.Collections.Generic;

public class rsqTUX_AddOn_RankingList : rsqTUX_SlideListAddOn
{
	/// <summary>
	/// Indexed by slide tag; only the alpha is read, blended between two tags in SetUnitSetting.
	/// </summary>
	public Color[]	unitColor;
	/// <summary>
	/// Indexed by slide tag; on the first LIVE frame it decides whether the unit mapped to that tag
	/// is shown or hidden.
	/// </summary>
	public bool[]	unitActive;

	public rsqTUX_ButtonGroup	button_SingleRanking;
	public rsqTUX_ButtonGroup	button_MultiRanking;
	public rsqTUX_ButtonGroup	button_Top100;
	public rsqTUX_ButtonGroup	button_MyRank;

	public Color			myRankColor;
	public Color			normalColor;

	/// <summary>
	/// Page index, not entry index, that LoadListData passes to SetCursor.
	/// </summary>
	private int m_iStartCursor;

	// InitState
	private List<rsqTUX_ButtonGroup>		m_lButton;

	// ListDraw
	private RANKING_CATEGORY_TYPE			m_category;
	private RANKING_SEARCH_TYPE				m_searchType;

	/// <summary>
	/// Replaced on every LoadListData; GetNextObject reads pages from it.
	/// </summary>
	private List<rsqFileUserRankUnit>		m_lUserRank;

	private enum RANKING_CATEGORY_TYPE
	{
		SINGLE,
		MULTI,
	}

	private enum RANKING_SEARCH_TYPE
	{
		TOP,
		MY,
	}

	/// <summary>
	/// Creates both lists up front, so ReloadList and GetNextObject can use them before AddExStates
	/// or LoadListData has run.
	/// </summary>
	public rsqTUX_AddOn_RankingList()
	{
		m_lButton = new List<rsqTUX_ButtonGroup>();

		m_lUserRank = new List<rsqFileUserRankUnit>();
	}

	/// <summary>
	/// All four buttons share one handler, which tells them apart by the sender in param[0].
	/// </summary>
	protected override void AddExStates()
	{
		button_SingleRanking.SetEventCall(new TUX_CALLBACK(ButtonTouchEvent));
		button_MultiRanking.SetEventCall(new TUX_CALLBACK(ButtonTouchEvent));
		button_Top100.SetEventCall(new TUX_CALLBACK(ButtonTouchEvent));
		button_MyRank.SetEventCall(new TUX_CALLBACK(ButtonTouchEvent));

		m_lButton.Add(button_SingleRanking);
		m_lButton.Add(button_MultiRanking);
		m_lButton.Add(button_Top100);
		m_lButton.Add(button_MyRank);

		mainGroup.AddMainGroupCallBack(new TUX_CALLBACK(MainGroupEvent));
	}

	protected override void InitSlideUnit_InitializeSlidable()
	{
	}

	/// <summary>
	/// Any exception from the base call or from LinkChildTUX is swallowed, and null is returned
	/// instead of a unit.
	/// </summary>
	protected override rsqTUX_SlideListAddOn_Unit AddListUnit( rsqTUX_GroupBase tuxGroup, float tLoad )
	{
		try
		{
			rsqTUX_SlideListAddOn_Unit	unit	= base.AddListUnit( tuxGroup, tLoad );

			// ----------------
			tuxGroup.LinkChildTUX();

			return( unit );
		}
		catch( System.Exception )
		{
		}
		
		return( null );
	}

	protected override void LoadListData()
	{
		// Only a stored rank below -1 triggers the requests, and then both categories are
		// requested; a value of -1 or 0 does not. The callbacks reload only the category that is
		// on screen.
		if( rsqFileUserRank.I.MY_SINGLE_RANK < -1 || rsqFileUserRank.I.MY_MULTI_RANK < -1 )
		{
			rsqFileUserRank.I.RequestUpdate_Single(new rsqFileUserRank.FUNC_RANKING_UPDATE_COMPLETE(RefreshRankData_Single));
			rsqFileUserRank.I.RequestUpdate_Multi(new rsqFileUserRank.FUNC_RANKING_UPDATE_COMPLETE(RefreshRankData_Multi));
		}

		// 리스트 리로딩
		{
			bool bMy		= ( m_searchType == RANKING_SEARCH_TYPE.MY );
			bool bSingle	= ( m_category == RANKING_CATEGORY_TYPE.SINGLE );

			m_lUserRank = rsqFileUserRank.I.GetSorted_Total( bMy, bSingle );
		}

		// Ceiling division into pages of six: 13 entries give (13 + 5) / 6 = 3 pages (6, 6 and 1
		// entries), and 0 entries give 0, which is raised to 1 below.
		int	nRealItem	= ( m_lUserRank.Count + 5 ) / 6;

		if( nRealItem <= 0 )	nRealItem = 1;

		int	nItem	= nRealItem;

		if( nItem < 1 )	nItem = 1;

		if( nRealItem < 1 )	nRealItem = 1;

		SetNumItems(nItem);
		SetNumItems_Real(nRealItem);

		// --------------------------------------------------
		// 스타트 커서 위치 정하기
		m_iStartCursor = 0;

		// Finds the first entry whose m_rank equals the player's rank and starts on its page; for
		// example, a match at index 14 gives page 14 / 6 = 2. If the rank is 0 or less, or no
		// entry matches, the cursor stays at page 0.
		if( m_searchType == RANKING_SEARCH_TYPE.MY )
		{
			bool	bSingle = false;

			if( m_category == RANKING_CATEGORY_TYPE.SINGLE )
				bSingle = true;

			int myRank	= 0;

			if( bSingle )
				myRank = rsqFileUserRank.I.MY_SINGLE_RANK;
			else
				myRank = rsqFileUserRank.I.MY_MULTI_RANK;

			if( myRank > 0 )
			{
				for( int i = 0; i < m_lUserRank.Count; i++ )
				{
					if( m_lUserRank[i].m_rank == myRank )
					{
						m_iStartCursor = i / 6;
						break;
					}
				}
			}
		}

		SetCursor(m_iStartCursor);

		// ----------------
		for( int i = 0; i < m_lUnit.Length; i++ )
		{
			m_lUnit[i].CancelLoaded();

			m_lUnit[i].m_tuxGroup.UnlockRender();
			m_lUnit[i].m_tuxGroup.Hide(true);
		}
	}

	/// <summary>
	/// The saved data is the six-slot array built by GetNextObject; a null array hides the whole
	/// unit.
	/// </summary>
	protected override void ShowUnitComponent( int iUnit )
	{
		// Any exception, such as a missing child name or a failed cast, is swallowed, and that
		// unit's drawing stops where it failed.
		try
		{
			rsqTUX_GroupBase			tuxGroup	= m_lUnit[iUnit].m_tuxGroup;
			rsqFileUserRankUnit[]		saveData	= (rsqFileUserRankUnit[])( m_lUnit[iUnit].GetSavedData() );

			if( saveData == null )
			{
				tuxGroup.UnlockRender();
				tuxGroup.Hide(true);
			}
			else
			{
				// Render stays unlocked while the six rows are edited and is locked again after
				// the loop.
				tuxGroup.UnlockRender();

				rsqTUX_GroupBase[]	tuxGroupUnit	= new rsqTUX_GroupBase[6];

				tuxGroupUnit[0]	=	tuxGroup.GetChildTUXGroup("Ranker_1");
				tuxGroupUnit[1]	=	tuxGroup.GetChildTUXGroup("Ranker_2");
				tuxGroupUnit[2]	=	tuxGroup.GetChildTUXGroup("Ranker_3");
				tuxGroupUnit[3]	=	tuxGroup.GetChildTUXGroup("Ranker_4");
				tuxGroupUnit[4]	=	tuxGroup.GetChildTUXGroup("Ranker_5");
				tuxGroupUnit[5]	=	tuxGroup.GetChildTUXGroup("Ranker_6");

				for( int i = 0; i < 6; i++ )
				{
					tuxGroupUnit[i].Show(true);

					rsqTUX_Text		tuxText_Rank	=	(rsqTUX_Text)tuxGroupUnit[i].GetChildTUXObject("Num_Rank");
					rsqTUX_Text		tuxText_Name	=	(rsqTUX_Text)tuxGroupUnit[i].GetChildTUXObject("Name");
					rsqTUX_Text		tuxText_Score	=	(rsqTUX_Text)tuxGroupUnit[i].GetChildTUXObject("Score");
					rsqTUX_Graphic	tuxGraphic_BG	=	(rsqTUX_Graphic)tuxGroupUnit[i].GetChildTUXObject("RankBG");

					// An empty slot past the end of the list, or an entry whose score is 0 or
					// less, hides the row together with its texts and background.
					if( saveData[i] == null )
					{
						tuxGroupUnit[i].Hide();

						tuxText_Rank.Hide();
						tuxText_Name.Hide();
						tuxText_Score.Hide();
						tuxGraphic_BG.Hide();
					}
					else if( saveData[i].m_score <= 0 )
					{
						tuxGroupUnit[i].Hide();

						tuxText_Rank.Hide();
						tuxText_Name.Hide();
						tuxText_Score.Hide();
						tuxGraphic_BG.Hide();
					}
					else
					{
						tuxText_Rank.SetText(saveData[i].m_rank	+ "");
						tuxText_Name.SetText(saveData[i].m_NickName);
						tuxText_Score.SetText(saveData[i].m_score + "");

						tuxGraphic_BG.Show(true);

						// The user's own row is found by comparing IDs with the saved user ID, not
						// by rank.
						if( saveData[i].m_ID == rsqFileSaveData.I.USER_ID )
						{
							tuxGraphic_BG.SetTintColor(myRankColor);
						}
						else
						{
							tuxGraphic_BG.SetTintColor(normalColor);
						}
					}
				}

				tuxGroup.LockRender();
			}
		}
		catch( System.Exception )
		{
		}
	}

	/// <summary>
	/// Besides the base reload, this resets the touch state of all four buttons after a category or
	/// view switch.
	/// </summary>
	public override void ReloadList()
	{
		base.ReloadList();

		for( int i = 0; i < m_lButton.Count; i++ )
		{
			m_lButton[i].InitTouchState();
		}
	}

	/// <summary>
	/// Position and alpha are both blended between tags A and B by tITP; this list sets relative
	/// alpha, while the other lists call SetAlpha.
	/// </summary>
	protected override void SetUnitSetting(int iUnit, int iTag_A, int iTag_B, float tITP)
	{
		if( iUnit > -1 && iUnit < m_nUnit )
		{
			// ---------- Pos
			m_lUnit[iUnit].m_tuxGroup.SetPos( rsqFunc.Interpolation( slideTagPos[iTag_A].m_transform.position, slideTagPos[iTag_B].m_transform.position, tITP ) );

			// ---------- Color
			m_lUnit[iUnit].m_tuxGroup.SetRelativeAlpha( rsqFunc.Interpolation( unitColor[iTag_A].a, unitColor[iTag_B].a, tITP ) );
		}
	}

	protected override void SetCurrentSetting(int iA, int iB, float tItp)
	{
	}

	/// <summary>
	/// Page iData holds entries iData*6 through iData*6+5, padded with null. For example, with 13
	/// entries, page 2 holds entry 12 in slot 0 and null in slots 1 to 5. An out-of-range page or
	/// an empty list returns null.
	/// </summary>
	protected override object GetNextObject(int iData)
	{
		try
		{
			if( m_lUserRank == null )		return( null );
			if( m_lUserRank.Count == 0 )	return( null );

			if( iData >= 0 && iData < ( m_lUserRank.Count + 5 ) / 6 )
			{
				rsqFileUserRankUnit[]	ret	=	new rsqFileUserRankUnit[6];

				for( int i = 0; i < 6; i++ )
				{
					if( ( iData*6+i ) < m_lUserRank.Count )
					{
						ret[i]	=	m_lUserRank[iData*6+i];
					}
					else
					{
						ret[i]	=	null;
					}
				}

				return( ret );
			}
		}
		catch( System.Exception )
		{
		}

		return( null );
	}


	// -------------------- SlideState
	protected override bool IsSlidable()
	{
		return( true );
	}

	protected override void SlideEvent_ST_READY_FirstFrame()
	{
	}

	protected override void SlideEvent_ST_LIVE_IN()
	{
		// Loaded GUI 가 아닌 경우에만...
		if( !m_bFirstLoad )
		{
			// Pos를 변경하지 않고 보이게만...
		}
	}

	/// <summary>
	/// For each unit, the first tag mapped to it in m_lTtoU decides visibility; a unit with no
	/// mapped tag is locked and hidden.
	/// </summary>
	protected override void SlideEvent_ST_LIVE_FirstFrame()
	{
		for( int i = 0; i < m_nUnit; i++ )
		{
			bool	bActiveUnit	=	false;

			for( int j = 0; j < m_nTag; j++ )
			{
				if( m_lTtoU[j] == i )
				{
					// 이 Unit인 Tag가 Active가 되느냐!

					if( unitActive[j] == true )
					{
						bActiveUnit	=	true;
					}

					break;
				}
			}

			if( bActiveUnit == true )
			{
				m_lUnit[i].Unlock();
				m_lUnit[i].Show();
			}
			else
			{
				m_lUnit[i].Lock();
				m_lUnit[i].Hide();
			}
		}
	}

	/// <summary>
	/// There is no break here, so a unit mapped by several tags repeats the unlock, show and lock
	/// sequence once per tag.
	/// </summary>
	protected override void SlideEvent_ST_LIVE_StartSlide()
	{
		// 모두 Alpha 1이 될 가능성...!
		for( int i = 0; i < m_nUnit; i++ )
		{
			// 이 Unit에 해당하는 Tag가 있으면 Unlock 해 줌!
			for( int j = 0; j < m_nTag; j++ )
			{
				if( m_lTtoU[j] == i )
				{
					m_lUnit[i].Unlock();
					m_lUnit[i].Show();

					// Alpha가 중간에 1이 되기 직전이 되는 경우가 있는데
					// 이를 방지하기 위한 조치
					m_lUnit[i].Lock();
				}
			}
		}
	}

	protected override void SlideEvent_ST_LIVE_NotSlide()
	{
	}

	protected override void SlideEvent_ST_AfterTouch_FirstFrame()
	{
		for( int i = 0; i < m_lButton.Count; i++ )
		{
			m_lButton[i].InitTouchState();
		}
	}

	protected override void SlideEvent_ST_AfterTouch()
	{
	}

	/// <summary>
	/// Acts only on a TOUCH_UP (param[1]) while in the BTN_IN or BTN_OUT state. A category button
	/// keeps the current search type, and a search button keeps the current category.
	/// </summary>
	public void ButtonTouchEvent( params System.Object[] param )
	{
		bool	bProc	=	false;

		if( (int)param[1] == (int)TUX_EVENT.TOUCH_UP )
		{
			bProc	=	true;
		}

		// ------------------------------
		if( bProc == true )
		{
			if( GetObjState() == (int)STATE.BTN_IN || GetObjState() == (int)STATE.BTN_OUT )
			{
				rsqTUX_ButtonGroup	btnParent	=	(rsqTUX_ButtonGroup)param[0];

				if( btnParent == button_SingleRanking )
				{
					m_category	=	RANKING_CATEGORY_TYPE.SINGLE;

					ReloadList();
				}
				else if( btnParent == button_MultiRanking )
				{
					m_category	=	RANKING_CATEGORY_TYPE.MULTI;

					ReloadList();
				}
				else if( btnParent == button_Top100 )
				{
					m_searchType	=	RANKING_SEARCH_TYPE.TOP;

					ReloadList();
				}
				else if( btnParent == button_MyRank )
				{
					m_searchType	=	RANKING_SEARCH_TYPE.MY;

					ReloadList();
				}
			}
		}
	}

	// ---------- Main GUI Group Event
	public void MainGroupEvent(params System.Object[] param)
	{
		// Only UNLOCK acts, by returning to LIVE; LOCK is ignored.
		TUX_MAIN_GROUP_EVENT	eEvent	=	(TUX_MAIN_GROUP_EVENT)param[0];

		switch( eEvent )
		{
			case TUX_MAIN_GROUP_EVENT.LOCK:
				break;

			case TUX_MAIN_GROUP_EVENT.UNLOCK:
				ChangeObjState((int)STATE.LIVE);
				break;
		}
	}



	public void ResumeProcData()
	{
		ReloadList();
	}

	public bool IsSingleRanking()
	{
		return m_category == RANKING_CATEGORY_TYPE.SINGLE;
	}

	public bool IsTop100View()
	{
		return m_searchType == RANKING_SEARCH_TYPE.TOP;
	}

	/// <summary>
	/// This is the completion callback for RequestUpdate_Single; it reloads only while the single
	/// ranking is shown, and the multi callback below mirrors it.
	/// </summary>
	public void RefreshRankData_Single()
	{
		if( m_category == RANKING_CATEGORY_TYPE.SINGLE )
		{
			ReloadList();
		}
	}
	
	public void RefreshRankData_Multi()
	{
		if( m_category == RANKING_CATEGORY_TYPE.MULTI )
		{
			ReloadList();
		}
	}
}
