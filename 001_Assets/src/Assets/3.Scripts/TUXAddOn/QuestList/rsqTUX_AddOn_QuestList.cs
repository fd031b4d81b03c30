/*
 * Drives a sliding quest list screen. LoadListData copies the played quests from rsqQuestList,
 * counts the cleared ones, sets the item counts and the start cursor, and ShowUnitComponent fills
 * each unit from the quest in its saved data. Each unit carries a reward button that is shown only
 * for PASS quests and a quick-guide button that is shown only for OPEN quests; the quest is stored
 * as the button's saved data. HidedButtonCheck hides and locks any button whose saved quest no
 * longer matches, and the slide-state hooks call it whenever units are shown or moved. A reward
 * tap sends a quest-clear packet, and UpdateQuestClear applies the server's reply to the save
 * data, raises UI events, saves and reloads the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class rsqTUX_AddOn_QuestList : rsqTUX_SlideListAddOn
{
	#region IS_ADDON

	/// <summary>
	/// Registers MainGroupEvent, so an UNLOCK from the main group puts the object in state 2, one
	/// of the states the button handlers require.
	/// </summary>
	protected override void AddExStates()
	{
		mainGroup.AddMainGroupCallBack( new TUX_CALLBACK( MainGroupEvent ) );
	}

	protected override void InitSlideUnit_InitializeSlidable()
	{
	}

	/// <summary>
	/// Builds one unit through the base, then wires its two buttons. Each button gets its touch
	/// handler and empty saved data, starts hidden, and is added to m_lButton so that ReloadList
	/// and the after-touch hook can reset its touch state. Any exception, such as a missing child
	/// or a failed cast, makes this return null instead of the unit.
	/// </summary>
	protected override rsqTUX_SlideListAddOn_Unit AddListUnit( rsqTUX_GroupBase tuxGroup, float tLoad )
	{
		try
		{
			rsqTUX_SlideListAddOn_Unit au = base.AddListUnit( tuxGroup, tLoad );
		
			tuxGroup.LinkChildTUX();

			// 1. Reward
			rsqTUX_GroupBase rewardGroup = au.m_tuxGroup.GetChildTUXGroup( "RewardGroup" );
			
			rsqTUX_ButtonGroup rewardButton = (rsqTUX_ButtonGroup)rewardGroup.GetChildTUXGroup( "RewardButton" );
			rewardButton.SetEventCall( ButtonTouchEvent_Reward );
			rewardButton.SetSavedData( null );
			rewardButton.Hide();
			
			m_lButton.Add( rewardButton );

			// 2. QuickGuide
			rsqTUX_GroupBase quickGuideGroup = au.m_tuxGroup.GetChildTUXGroup( "QuickGuideGroup" );
			
			rsqTUX_ButtonGroup quickGuideButton = (rsqTUX_ButtonGroup)quickGuideGroup.GetChildTUXGroup( "QuickGuideButton" );
			quickGuideButton.SetEventCall( ButtonTouchEvent_Quick );
			quickGuideButton.SetSavedData( null );
			quickGuideButton.Hide();
			
			m_lButton.Add( quickGuideButton );
			
			return	au;
		}
		catch( System.Exception )
		{
		}

		return	null;
	}

	/// <summary>
	/// Rebuilds m_lQuest from the played quest list and counts the CLEARED entries for the header
	/// label; for example, 3 cleared out of 10 quests shows "3 / 10". Both item counts are held at
	/// 1 or more, so an empty list still reports one slot, for which GetNextObject returns null.
	/// </summary>
	protected override void LoadListData()
	{
		try
		{
			// get quest list
			List<rsqQuestUnit_Play> lQuest = rsqQuestList.I.GetPlayedQuestList();
			m_lQuest.Clear();
			
			int iCnt_Clear = 0;
			
			for( int i = 0; i < lQuest.Count; ++i )
			{
				if( lQuest[i].m_type == QUEST_GET_TYPE.CLEARED )
				{
					++iCnt_Clear;
				}
				
				m_lQuest.Add( lQuest[i] );
			}

			// Set list count
			int		iCnt_Real	= m_lQuest.Count;
			if( iCnt_Real <= 0 ) iCnt_Real = 1;
			
			int		iCnt_VLst	= iCnt_Real;
			if( iCnt_VLst < 1 ) iCnt_VLst = 1;
			
			if( iCnt_Real < 1 ) iCnt_Real = 1;

			SetNumItems( iCnt_VLst );
			SetNumItems_Real( iCnt_Real );
			
			// Set Text
			textClearedQuest.Show( true );
			textClearedQuest.SetText( "클리어한 퀘스트 " + iCnt_Clear + " / " + m_lQuest.Count );
			
			// CheckNewQuest
			if( rsqFileSaveData.I.IsNewQuestEvent() && ( !rsqFileSaveData.I.IsNewQuestEvent_InQuestPage() ) )
			{			
				for( int i = 0; i < m_lQuest.Count; ++i )
				{
					if( m_lQuest[i].Quest.ID == rsqFileSaveData.I.GetNewQuestEvent_ID() )
					{
						m_iStartCursor = i;
						
						break;
					}
				}
				
				rsqQuestList.I.InitEvent_List();
			}
			
			// The new-quest flag is cleared on every load, whether or not the event was used
			// above.
			rsqFileSaveData.I.InitNewQuestEvent();
			
			// Refresh User Info
			rsqApplication.I.TUX.Event_RefreshUserInfo();
			
			// show and resetting
			if( m_iStartCursor >= iCnt_Real ) m_iStartCursor = iCnt_Real - 1;
			else
			{
				if( m_iStartCursor < 0 ) m_iStartCursor = 0;
			}
			
			// The cursor was clamped just above into 0..iCnt_Real-1. With 4 quests, a stored
			// cursor of 6 becomes 3 and -1 becomes 0.
			SetCursor( m_iStartCursor );
			
			// Every unit has its load cancelled and is hidden, so no unit keeps showing a quest
			// from before this load.
			for( int i = 0; i < m_lUnit.Length; ++i )
			{
				m_lUnit[i].CancelLoaded();
				m_lUnit[i].m_tuxGroup.UnlockRender();
				m_lUnit[i].m_tuxGroup.Hide( true );
			}
		}
		catch( System.Exception )
		{
		}
	}

	/// <summary>
	/// Fills unit iUnit from the quest in its saved data; a null entry is hidden and left otherwise
	/// untouched. LOCKED shows a level or trial message and the lock mark. CLEARED hides the info
	/// and tip and shows the clear mark. Any other state shows the info and tip. Render is unlocked
	/// while the unit is edited and locked at the end, so an exception part-way leaves it unlocked.
	/// </summary>
	protected override void ShowUnitComponent( int iUnit )
	{
		try
		{
			rsqTUX_GroupBase tuxGroup = m_lUnit[iUnit].m_tuxGroup;
		
			rsqQuestUnit_Play qu = (rsqQuestUnit_Play)m_lUnit[iUnit].GetSavedData();
			
			if( qu == null )
			{
				tuxGroup.UnlockRender();
				tuxGroup.Hide(true);
				
				return;
			}
			
			tuxGroup.UnlockRender();		
			
			// QuestInfo
			rsqTUX_GroupBase questInfo = tuxGroup.GetChildTUXGroup( "QuestInfo" );
			questInfo.Show(true);
			rsqTUX_Text textQuestName = (rsqTUX_Text)questInfo.GetChildTUXObject( "QuestName" );
			rsqTUX_Text textQuestInfo = (rsqTUX_Text)questInfo.GetChildTUXObject( "QuestInfo" );
			rsqTUX_Text textQuestReward = (rsqTUX_Text)questInfo.GetChildTUXObject( "QuestInfo_Reward" );
			rsqTUX_Text textQuestTip = (rsqTUX_Text)questInfo.GetChildTUXObject( "QuestTip" );
			
			rsqTUX_Graphic graphicQuestThumbnail = (rsqTUX_Graphic)questInfo.GetChildTUXObject( "QuestInfo_Thumbnail" );
			rsqTUX_Graphic graphicClearMark = (rsqTUX_Graphic)questInfo.GetChildTUXObject( "QuestInfo_ClearMark" );
			rsqTUX_Graphic graphicLockMark = (rsqTUX_Graphic)questInfo.GetChildTUXObject( "QuestInfo_LockMark" );
			
			textQuestName.SetText( qu.Quest.Name );

			// QuestInfo - text - info
			if( qu.m_type == QUEST_GET_TYPE.LOCKED )
			{
				textQuestInfo.Show(true);
				
				// IS_AUTH_USER chooses between the target-level message and the message for users
				// who are not authenticated.
				if( rsqFileSaveData.I.IS_AUTH_USER )
				{
					textQuestInfo.SetText( qu.Quest.TARGET_LEVEL + " 레벨 이상이 되어야\n퀘스트를 진행할 수 있습니다." );
				}
				else
				{
					textQuestInfo.SetText( "체험 중에는\n퀘스트를 진행할 수 없습니다." );
				}
				
				textQuestTip.SetText( string.Empty );
				textQuestTip.Hide();
			}
			else if( qu.m_type == QUEST_GET_TYPE.CLEARED )
			{
				textQuestInfo.SetText( string.Empty );
				textQuestInfo.Hide();
				
				textQuestTip.SetText( string.Empty );
				textQuestTip.Hide();
			}
			else
			{
				textQuestInfo.Show(true);
				textQuestInfo.SetText( qu.Quest.Info );
				
				textQuestTip.Show(true);
				textQuestTip.SetText( qu.Quest.TIP );
			}
			
			// text - reward
			string valueReward = string.Empty;
			
			if( qu.Quest.REWARD_CUBIC > 0 )
			{
				valueReward += qu.Quest.REWARD_CUBIC + " 큐빅";
			}
			
			if( qu.Quest.REWARD_EXP > 0 )
			{
				if( qu.Quest.REWARD_CUBIC > 0 ) valueReward += " / ";
				
				valueReward += qu.Quest.REWARD_EXP + " Exp";
			}
			
			textQuestReward.SetText( "보상 : " + valueReward );
			
			// thumbnail
			graphicQuestThumbnail.SetTexture( questTexture[qu.Quest.ID] );
			
			if( qu.m_type == QUEST_GET_TYPE.CLEARED )
			{
				graphicClearMark.Show(true);
			}
			else
			{
				graphicClearMark.Hide();
			}
			
			if( qu.m_type == QUEST_GET_TYPE.LOCKED )
			{
				graphicLockMark.Show(true);
				
				graphicQuestThumbnail.SetShaderFloat( "_Saturate", 0f );
			}
			else
			{
				graphicLockMark.Hide();
				
				graphicQuestThumbnail.SetShaderFloat( "_Saturate", 1f );
			}
			
			// Button
			rsqTUX_GroupBase groupReward = tuxGroup.GetChildTUXGroup( "RewardGroup" );
			rsqTUX_ButtonGroup btnReward = (rsqTUX_ButtonGroup)groupReward.GetChildTUXGroup( "RewardButton" );

			// Only PASS quests get an active reward button. The stored quest is what
			// HidedButtonCheck later tests, and null marks the button to stay hidden.
			if( qu.m_type == QUEST_GET_TYPE.PASS )
			{
				btnReward.UnlockUI();
				btnReward.UnlockRender();
				btnReward.Show(true);
				
				btnReward.SetSavedData( qu );
			}
			else
			{
				btnReward.Hide();
				btnReward.LockUI();
				
				btnReward.SetSavedData( null );
			}
			
			// Button
			rsqTUX_GroupBase groupQuickGuide = tuxGroup.GetChildTUXGroup( "QuickGuideGroup" );
			rsqTUX_ButtonGroup btnQuickGuide = (rsqTUX_ButtonGroup)groupQuickGuide.GetChildTUXGroup( "QuickGuideButton" );

			// Only OPEN quests get the quick-guide button, under the same saved-data rule as the
			// reward button.
			if( qu.m_type == QUEST_GET_TYPE.OPEN )
			{
				btnQuickGuide.UnlockUI();
				btnQuickGuide.UnlockRender();
				btnQuickGuide.Show(true);
				
				btnQuickGuide.SetSavedData( qu );
			}
			else
			{
				btnQuickGuide.Hide();
				btnQuickGuide.LockUI();
				
				btnQuickGuide.SetSavedData( null );
			}

			tuxGroup.LockRender();
		}
		catch( System.Exception )
		{
		}
	}
	
	#endregion
	
	#region ADD_ON
	
	/// <summary>
	/// After the base reload, every registered button has its touch state reset, and every unit's
	/// buttons are rechecked against their saved quests.
	/// </summary>
	public override void ReloadList()
	{
		base.ReloadList();

		for( int i = 0; i < m_lButton.Count; ++i )
		{
			m_lButton[i].InitTouchState();
		}
		
		for( int i = 0; i < m_lUnit.Length; ++i )
		{
			HidedButtonCheck( m_lUnit[i] );
		}
	}

	/// <summary>
	/// Places unit iUnit between slide tags iTag_A and iTag_B by factor tITP, interpolating both
	/// the position and the unitColor alpha. Unit indexes outside 0..m_nUnit-1 are ignored.
	/// </summary>
	protected override void	SetUnitSetting( int iUnit, int iTag_A, int iTag_B, float tITP )
	{
		if( iUnit > -1 && iUnit < m_nUnit )
		{
			m_lUnit[iUnit].m_tuxGroup.SetPos( rsqFunc.Interpolation( slideTagPos[iTag_A].m_transform.position, slideTagPos[iTag_B].m_transform.position, tITP, 1f ) );
			m_lUnit[iUnit].m_tuxGroup.SetAlpha( rsqFunc.Interpolation( unitColor[iTag_A].a, unitColor[iTag_B].a, tITP, 1f ), true );
		}
	}

	protected override void SetCurrentSetting( int iA, int iB, float tItp )
	{
	}

	#endregion
	
	/// <summary>
	/// Supplies the quest for data index iData, or null outside 0..Count-1; this includes the
	/// single placeholder slot of an empty list.
	/// </summary>
	protected override object GetNextObject( int iData )
	{
		if( m_lQuest == null ) return null;
		
		if( iData >= 0 && iData < m_lQuest.Count )
		{
			return	m_lQuest[iData];
		}
		else
		{
			return	null;
		}
	}
	
	#region SLIDE
	
	protected override bool		IsSlidable()
	{
		return	true;
	}
	
	/// <summary>
	/// Rechecks every unit's buttons so that a button whose saved quest fails the PASS or OPEN test
	/// is hidden before the list is ready.
	/// </summary>
	protected override void		SlideEvent_ST_READY_FirstFrame()
	{
		for( int i = 0; i < m_nUnit; ++i )
		{
			HidedButtonCheck( m_lUnit[i] );
		}
	}

	protected override	void    SlideEvent_ST_LIVE_IN()
	{
		for( int i = 0; i < m_nUnit; ++i )
		{
			HidedButtonCheck( m_lUnit[i] );
		}
	}
	
	/// <summary>
	/// Stores the current index as the start cursor, so a later reload returns to it. A unit is
	/// shown only if the first tag that m_lTtoU maps to it is marked true in unitActive; all other
	/// units are locked and hidden. Shown units have both button touch areas updated after the unit
	/// is shown.
	/// </summary>
	protected override void		SlideEvent_ST_LIVE_FirstFrame()
	{
		m_iStartCursor = GetCurrentIndex();
		
		for( int i = 0; i < m_nUnit; ++i )
		{
			bool bShow = false;
			
			for( int j = 0; j < m_nTag; ++j )
			{
				if( m_lTtoU[j] == i )
				{
					if( unitActive[j] )
					{
						bShow = true;
					}	
					
					break;
				}
			}
			
			if( bShow )
			{
				m_lUnit[i].Unlock();
				m_lUnit[i].Show();
				
				// resizeButtons
				rsqTUX_GroupBase rewardGroup = m_lUnit[i].m_tuxGroup.GetChildTUXGroup( "RewardGroup" );
				rsqTUX_ButtonGroup rewardButton = (rsqTUX_ButtonGroup)rewardGroup.GetChildTUXGroup( "RewardButton" );
						
				rewardButton.SetTouchAreaPosition();
			
				rsqTUX_GroupBase quickGuideGroup = m_lUnit[i].m_tuxGroup.GetChildTUXGroup( "QuickGuideGroup" );
				rsqTUX_ButtonGroup quickGuideButton = (rsqTUX_ButtonGroup)quickGuideGroup.GetChildTUXGroup( "QuickGuideButton" );
				
				quickGuideButton.SetTouchAreaPosition();

				HidedButtonCheck( m_lUnit[i] );
			}
			else
			{
				m_lUnit[i].Lock();
				m_lUnit[i].Hide();
				
				HidedButtonCheck( m_lUnit[i] );
			}
		}
	}

	/// <summary>
	/// Hides and UI-locks a unit's reward button unless its saved quest is PASS, and its
	/// quick-guide button unless its saved quest is OPEN. Buttons that pass the test are left as
	/// they are, so this never shows anything.
	/// </summary>
	private void HidedButtonCheck( rsqTUX_SlideListAddOn_Unit unit )
	{
		try
		{
			// check rewardButton
			rsqTUX_GroupBase rewardGroup = unit.m_tuxGroup.GetChildTUXGroup( "RewardGroup" );
			rsqTUX_ButtonGroup rewardButton = (rsqTUX_ButtonGroup)rewardGroup.GetChildTUXGroup( "RewardButton" );
				
			rsqTUX_GroupBase quickGuideGroup = unit.m_tuxGroup.GetChildTUXGroup( "QuickGuideGroup" );
			rsqTUX_ButtonGroup quickGuideButton = (rsqTUX_ButtonGroup)quickGuideGroup.GetChildTUXGroup( "QuickGuideButton" );
			
			// reward
			bool bRewardHide = false;
			
			if( rewardButton.GetSavedData() == null )
			{
				bRewardHide = true;
			}
			else
			{
				rsqQuestUnit_Play	qu	= (rsqQuestUnit_Play)rewardButton.GetSavedData();
				
				if( qu.m_type != QUEST_GET_TYPE.PASS )
				{
					bRewardHide = true;
				}
			}
			
			if( bRewardHide )
			{
				rewardButton.UnlockRender();
				rewardButton.Hide();
				rewardButton.LockUI();
			}

			// ButtonShow
			bool bQuickGuideHide = false;
			
			if( quickGuideButton.GetSavedData() == null )
			{
				bQuickGuideHide = true;
			}
			else
			{
				rsqQuestUnit_Play	qu	= (rsqQuestUnit_Play)quickGuideButton.GetSavedData();
				
				if( qu.m_type != QUEST_GET_TYPE.OPEN )
				{
					bQuickGuideHide = true;
				}
			}
			
			if( bQuickGuideHide )
			{
				quickGuideButton.UnlockRender();
				quickGuideButton.Hide();
				quickGuideButton.LockUI();
			}
		}
		catch( System.Exception )
		{
		}
	}

	/// <summary>
	/// Each unit that some tag maps to is briefly unlocked and shown so its buttons can be
	/// rechecked, then locked again for the slide. A unit mapped by two tags goes through this
	/// twice.
	/// </summary>
	protected override void		SlideEvent_ST_LIVE_StartSlide()
	{
		for( int i = 0; i < m_nUnit; ++i )
		{
			for( int j = 0; j < m_nTag; ++j )
			{
				if( m_lTtoU[j] == i )
				{
					m_lUnit[i].Unlock();
					m_lUnit[i].Show();
					
					HidedButtonCheck( m_lUnit[i] );
					
					m_lUnit[i].Lock();
				}
			}
		}
	}

	protected override void		SlideEvent_ST_LIVE_NotSlide()
	{
	}
	
	/// <summary>
	/// When a touch ends, every button has its touch state reset and all units are rechecked, as in
	/// ReloadList.
	/// </summary>
	protected override void		SlideEvent_ST_AfterTouch_FirstFrame()
	{
		for( int i = 0; i < m_lButton.Count; ++i )
		{
			m_lButton[i].InitTouchState();
		}
		
		for( int i = 0; i < m_lUnit.Length; ++i )
		{
			HidedButtonCheck( m_lUnit[i] );
		}
	}

	protected override void		SlideEvent_ST_AfterTouch()
	{
	}
	
	#region BUTTON_EVENT

	/// <summary>
	/// Acts only when param[1] is 2, param[2] holds a quest, and the object state is 2 or 3. The
	/// quest must be in the saved passed list. m_bUpdatingQuestClear blocks a second request until
	/// UpdateQuestClear runs, and m_reqeustQuest records which quest the reply belongs to.
	/// </summary>
	public	void	ButtonTouchEvent_Reward		( params object[] param )
	{
		bool		bTouchUp	= false;
		
		if( (int)param[1] == 2 )
		{
			if( param.Length >= 3 )
			{
				if( param[2] != null )
				{
					bTouchUp	= true;
				}
			}
		}
		
		if( bTouchUp )
		{
			if( GetObjState() == 2 || GetObjState() == 3 )
			{
				// The in-quest-page tag is set before the passed-list check, so it is set even
				// when the quest is not in that list.
				rsqFileSaveData.I.SetQuestEventTag__IsInQuestPage( true );
				
				rsqQuestUnit_Play	qu	= (rsqQuestUnit_Play)param[2];
				
				List<int> lPQ = rsqFileSaveData.I.GetQuestList_Passed();
				bool passIf = lPQ.Exists( delegate(int id) {return id == qu.Quest.ID;});
				
				if( passIf )
				{
					// Pass Reward
							
					if( m_bUpdatingQuestClear == false )
					{
						m_bUpdatingQuestClear = true;
						
						m_reqeustQuest = qu;
						
						rsqPacket_send_QUEST_CLEAR	tPCS	= new rsqPacket_send_QUEST_CLEAR( qu.Quest.CODE );
						rsqApplication.I.NATIVE.BackgroundNetworking( tPCS, NETWORK_PACKET_TYPE.QUEST_CLEAR, UpdateQuestClear );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Callback for the quest-clear request. The busy flag is cleared first, so a null or
	/// unsuccessful reply still allows another tap. A ret of 1 or -1 counts as success, and -1 is
	/// passed to SetQuestClear as its flag. User values are read before and after the update to
	/// compute deltas; for example, 120 cubic before and 170 after reports +50. A change in level
	/// is passed to Event_QuestClear.
	/// </summary>
	public void UpdateQuestClear( rsqPacket recvPacket )
	{
		try
		{
			m_bUpdatingQuestClear = false;
		
			if( recvPacket != null )
			{
				rsqPacket_recv_QUEST_CLEAR	tPCR	= (rsqPacket_recv_QUEST_CLEAR)recvPacket;
				
				if( tPCR.questlist != null )
				{
					if( tPCR.questlist.ret == 1 || tPCR.questlist.ret == -1 )//성공
					{
						int	getCubic		= tPCR.questlist.rewardCubic;
						int	getEXP			= tPCR.questlist.rewardEXP;
						
						int oldUser_level	= rsqFileSaveData.I.Get_Level();
						int oldUser_EXP		= rsqFileSaveData.I.Get_EXP();
						int oldUser_CUBIC	= rsqFileSaveData.I.USER_CUBIC;
						int oldUser_NOTE	= rsqFileSaveData.I.USER_NOTE;
						
						// update pass reward
						if( m_reqeustQuest != null )
						{
							rsqFileSaveData.I.SetQuestClear( m_reqeustQuest.Quest.ID, tPCR.questlist.ret == -1 );
						}
						
						// sync user data
						rsqFileSaveData.I.SetServerCubic( tPCR.questlist.now_cubic );
						rsqFileSaveData.I.SetServerNote( tPCR.questlist.now_point );
							
						int newUser_level	= rsqFileSaveData.I.Get_Level();
						int newUser_EXP		= rsqFileSaveData.I.Get_EXP();
						int newUser_CUBIC	= rsqFileSaveData.I.USER_CUBIC;
						int newUser_NOTE	= rsqFileSaveData.I.USER_NOTE;
						
						// level up event
						if( m_reqeustQuest != null )
						{
							rsqApplication.I.TUX.Event_QuestClear( m_reqeustQuest.Quest, newUser_level != oldUser_level );
						}
						
						// refresh
						rsqApplication.I.TUX.Event_UserInfoUpdate( newUser_EXP - oldUser_EXP, newUser_CUBIC - oldUser_CUBIC, newUser_NOTE - oldUser_NOTE );
						
						// save
						rsqFileSaveData.I.Save();
						
						// Reloading reruns the button checks on every unit.
						ReloadList();
					}
				}
			}
		}
		catch( System.Exception )
		{
		}
	}

	/// <summary>
	/// Uses the same touch and state gate as the reward handler, then switches screen by quest ID.
	/// IDs 2 and 4 open the song list in the colour of the last played difficulty, and ID 9 opens
	/// the multiplayer room list. IDs 0, 1 and 3, IDs 5, 6 and 7, and IDs 8, 10 and 11 first set
	/// the target song at EASY, NORMAL or HARD, then open the matching song list. Any other ID, or
	/// a last difficulty outside the three cases, does nothing.
	/// </summary>
	public	void	ButtonTouchEvent_Quick		( params object[] param )
	{
		bool		bTouchUp	= false;
		
		if( (int)param[1] == 2 )
		{
			if( param.Length >= 3 )
			{
				if( param[2] != null )
				{
					bTouchUp	= true;
				}
			}
		}
		
		if( bTouchUp )
		{
			if( GetObjState() == 2 || GetObjState() == 3 )
			{
				rsqQuestUnit_Play	qu	= (rsqQuestUnit_Play)param[2];
				
				if( qu.Quest.ID == 2 ||
					qu.Quest.ID == 4 )
				{
					// 이지플레이
					switch( rsqFileSaveData.I.GetLastPlayedDifficulty() )
					{
						case BMS_DIFFICULTY.EASY:
						rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.SONG_LIST, TUX_MENU_MOVE_TOWARD.BACKWARD, TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__ROOKIE );
						break;
						
						case BMS_DIFFICULTY.NORMAL:
						rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.SONG_LIST, TUX_MENU_MOVE_TOWARD.BACKWARD, TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__SENIOR );
						break;
						
						case BMS_DIFFICULTY.HARD:
						rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.SONG_LIST, TUX_MENU_MOVE_TOWARD.BACKWARD, TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__MASTER );
						break;					
					}
				}
				else if( qu.Quest.ID == 9 )
				{
					// 멀티점수
					rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.MULTI_ROOMLIST, TUX_MENU_MOVE_TOWARD.BACKWARD, TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM_LIST );
				}
				else if( qu.Quest.ID == 0 ||
						 qu.Quest.ID == 1 ||
						 qu.Quest.ID == 3 )
				{
					// EASY
					rsqFileSaveData.I.SetNextFirstMusic( qu.Quest.TARGET_MID, BMS_DIFFICULTY.EASY );
						
					rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.SONG_LIST, TUX_MENU_MOVE_TOWARD.BACKWARD, TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__ROOKIE );
				}
				else if( qu.Quest.ID == 5 ||
						 qu.Quest.ID == 6 ||
						 qu.Quest.ID == 7 )
				{
					// NORMAL
					rsqFileSaveData.I.SetNextFirstMusic( qu.Quest.TARGET_MID, BMS_DIFFICULTY.NORMAL );
						
					rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.SONG_LIST, TUX_MENU_MOVE_TOWARD.BACKWARD, TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__SENIOR );
				}
				else if( qu.Quest.ID == 8 ||
						 qu.Quest.ID == 10 ||
						 qu.Quest.ID == 11 )
				{
					// HARD
					rsqFileSaveData.I.SetNextFirstMusic( qu.Quest.TARGET_MID, BMS_DIFFICULTY.HARD );

					rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.SONG_LIST, TUX_MENU_MOVE_TOWARD.BACKWARD, TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__MASTER );
				}
			}
		}
	}
	
	#endregion
	
	#endregion

	#region MAIN_GROUP_EVENT
	
	/// <summary>
	/// Only UNLOCK acts: it sets the object state to 2, which the button handlers accept. LOCK is
	/// ignored.
	/// </summary>
	public void MainGroupEvent( params object[] param )
	{
		TUX_MAIN_GROUP_EVENT  eventType	= (TUX_MAIN_GROUP_EVENT)(int)param[0];
		
		switch( eventType )
		{
			case TUX_MAIN_GROUP_EVENT.LOCK					:
			break;
			
			case TUX_MAIN_GROUP_EVENT.UNLOCK				:
			ChangeObjState( 2 );
			break;
		}
	}
	
	#endregion	

	/// <summary>
	/// Resuming reloads the list and rechecks all buttons.
	/// </summary>
	public void ResumeProcData()
	{
		ReloadList();
	}

	#region EXT_VARIABLE

	/// <summary>
	/// unitColor gives an alpha per slide tag, which SetUnitSetting interpolates for fading.
	/// unitActive marks which tags show their unit at the first live frame.
	/// </summary>
	public Color[]			unitColor;
	public bool[]			unitActive;

	public rsqTUX_Text		textClearedQuest;

	#endregion

	#region PRIVATE_VARIABLE

	/// <summary>
	/// The row the list opens on. It is set from the new-quest event or from the last live slide
	/// index, and clamped before use.
	/// </summary>
	private int				m_iStartCursor;
	
	/// <summary>
	/// True while a quest-clear request is waiting for its reply.
	/// </summary>
	private bool			m_bUpdatingQuestClear = false;
	private rsqQuestUnit_Play 	m_reqeustQuest;

	/// <summary>
	/// Every button created by AddListUnit, two per unit.
	/// </summary>
	private List<rsqTUX_ButtonGroup>	m_lButton	= new List<rsqTUX_ButtonGroup>();
	
	private List<rsqQuestUnit_Play>		m_lQuest 	= new List<rsqQuestUnit_Play>();
	
	/// <summary>
	/// One thumbnail per quest ID, indexed directly by the ID.
	/// </summary>
	public Texture2D[]	questTexture = new Texture2D[12];
	
	#endregion
}
