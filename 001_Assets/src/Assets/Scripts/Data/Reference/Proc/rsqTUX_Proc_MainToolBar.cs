/*
 * Drives the main toolbar: the bottom menu-toggle and home buttons, a slide-in menu panel, and the
 * back/home navigation between menu screens. InitializeProcState registers one handler per STATE,
 * and the base class runs the handler for the current state. StartLiveInAni or StartDirect takes
 * the proc from ST_READY to ST_LIVE. SetMessage sets the bottom layout, which SetBottomButton
 * animates. The toggle opens the panel through ShowMenuItems, and Close or any menu item closes it
 * through HideMenuItems. The back key and home button call the override delegate if one is set,
 * otherwise ReturnHomeStatus, which steps one screen backward or asks to quit.
 */
using UnityEngine;

public class rsqTUX_Proc_MainToolBar : rsqTUX_ProcBase
{
	/// <summary>
	/// Signature for the return-home action: no arguments and no result, so a screen's own handler
	/// or ReturnHomeStatus can be plugged in.
	/// </summary>
	public delegate void FUNC_EVENT_RETURN_HOME();

	/// <summary>
	/// Each value is cast to int and registered with its handler in InitializeProcState.
	/// </summary>
	private enum STATE
	{
		ST_READY = 0,
		ST_ANI_IN,
		ST_LIVE,
		ST_LIVE_EXTERNAL,
		ST_LIVE_GAME_EXIT,
		ST_ANI_OUT,
		ST_LIVE_OUT,
	}

	/// <summary>
	/// Index into the two-slot tag, colour, time and acceleration arrays: HIDE (0) is the hidden
	/// pose of the menu panel, LIVE (1) the shown pose.
	/// </summary>
	private enum TAG_POS
	{
		HIDE = 0,
		LIVE,
		NUM
	}

	/// <summary>
	/// InitProc stores each index in its button, and ButtonEvent_MenuItem switches on param[2] as
	/// this type.
	/// </summary>
	private enum MAIN_MENU_BTN
	{
		SINGLE_PLAY = 0,
		MULTI_PLAY,
		MY_SPACE,
		OPTION,
		RANKING,
		NOTICE,
		SOCIAL,
		SHOP,
		NUM
	}

	/// <summary>
	/// All eight slots must be assigned, since InitProc calls methods on every element.
	/// </summary>
	public rsqTUX_ButtonGroup[]		button_Menu							= new rsqTUX_ButtonGroup[(int)MAIN_MENU_BTN.NUM];
	public rsqTUX_ButtonGroup		button_MenuToggle;
	public rsqTUX_GroupBase			button_MenuToggleGroup;
	public rsqTUX_ButtonGroup		button_Home;
	public rsqTUX_GroupBase			button_HomeGroup;
	public rsqTUX_Tag				tagPos_Home_Hide;
	public rsqTUX_Tag				tagPos_Home_Live;
	public rsqTUX_Tag				tagPos_Menu_Hide;
	public rsqTUX_Tag				tagPos_Menu_Live;
	public rsqTUX_ButtonGroup		button_Close;

	public rsqTUX_GroupBase			menuGroup_Close;
	public rsqTUX_Tag				tagPos_Close_Hide;
	public rsqTUX_Tag				tagPos_Close_Live;
	public rsqTUX_GroupBase			menuGroup_Shop;
	public rsqTUX_Tag				tagPos_Shop_Hide;
	public rsqTUX_Tag				tagPos_Shop_Live;
	public rsqTUX_GroupBase			menuGroup_BG;
	public rsqTUX_GroupBase			menuGroup_Left;
	public rsqTUX_GroupBase			menuGroup_Right;

	public rsqTUX_Tag[]				tagPos_BG							= new rsqTUX_Tag[(int)TAG_POS.NUM];
	public rsqTUX_Tag[]				tagPos_Left							= new rsqTUX_Tag[(int)TAG_POS.NUM];
	public rsqTUX_Tag[]				tagPos_Right						= new rsqTUX_Tag[(int)TAG_POS.NUM];

	/// <summary>
	/// Animation times per TAG_POS slot; the Close entries are also reused for the shop group and
	/// the connected-user text.
	/// </summary>
	public float[]					timeAni_BG							= new float[(int)TAG_POS.NUM];
	public float[]					timeAni_Left						= new float[(int)TAG_POS.NUM];
	public float[]					timeAni_Right						= new float[(int)TAG_POS.NUM];
	public float[]					timeAni_Close						= new float[(int)TAG_POS.NUM];
	/// <summary>
	/// Accelerations passed as the last StartSoftAni argument, indexed like the times.
	/// </summary>
	public float[]					accAni_BG							= new float[(int)TAG_POS.NUM];
	public float[]					accAni_Left							= new float[(int)TAG_POS.NUM];
	public float[]					accAni_Right						= new float[(int)TAG_POS.NUM];
	public float[]					accAni_Close						= new float[(int)TAG_POS.NUM];

	/// <summary>
	/// Target colours shared by the BG, Left, Right, Close and Shop groups for the hidden and shown
	/// poses.
	/// </summary>
	public Color[]					colorAni							= new Color[(int)TAG_POS.NUM];

	public rsqTUX_GroupBase			connectedUserGroup;
	public rsqTUX_Text				text_connectedUser;
	/// <summary>
	/// Colours the connected-user text animates to when the panel opens (LiveIn) or closes
	/// (LiveOut).
	/// </summary>
	public Color					color_TextConnectedUser_LiveIn;
	public Color					color_TextConnectedUser_LiveOut;

	private bool					m_bOn								= false;
	/// <summary>
	/// Current bottom layout given through SetMessage; m_stBottom_Prev is the layout
	/// SetBottomButton last applied, kept so only changed buttons animate.
	/// </summary>
	private TUX_BOTTOM_STATUS		m_stBottom;
	private TUX_BOTTOM_STATUS		m_stBottom_Prev;

	/// <summary>
	/// Override set through SetEvent_ReturnHome; while non-null it is called instead of
	/// m_funcReturnHome.
	/// </summary>
	FUNC_EVENT_RETURN_HOME			m_funcReturnHome_Another			= null;
	/// <summary>
	/// Default return-home action, pointed at ReturnHomeStatus by InitProc and
	/// InitEvent_ReturnHome.
	/// </summary>
	FUNC_EVENT_RETURN_HOME			m_funcReturnHome					= null;


	// --------------------------------------------------------------------
	// override functions
	// --------------------------------------------------------------------

	protected override void InitializeProcState()
	{
		// Clears the override before the states are registered, so back actions start on the
		// default path.
		m_funcReturnHome_Another	= null;

		AddState(	(int)STATE.ST_READY,				new STATE_FUNC(st_ready) );
		AddState(	(int)STATE.ST_ANI_IN,				new STATE_FUNC(st_ani_in) );
		AddState(	(int)STATE.ST_LIVE,					new STATE_FUNC(st_live) );
		AddState(	(int)STATE.ST_LIVE_EXTERNAL,		new STATE_FUNC(st_live_external) );
		AddState(	(int)STATE.ST_LIVE_GAME_EXIT,		new STATE_FUNC(st_live_game_exit) );
		AddState(	(int)STATE.ST_ANI_OUT,				new STATE_FUNC(st_ani_out) );
		AddState(	(int)STATE.ST_LIVE_OUT,				new STATE_FUNC(st_live_out) );

		// The proc begins idle; nothing moves until StartLiveInAni or StartDirect changes the
		// state.
		SetStartState( (int)STATE.ST_READY );
	}

	// --------------------------------------------------------------------
	// proc states
	// --------------------------------------------------------------------

	void st_ready()
	{
	}

	void st_ani_in()
	{
		// Advances the live-in animation by this frame's time; the state stays here until
		// m_bAniComplete turns true.
		CalculateBasicAnimation_LiveIn( Time.deltaTime );
		if( m_bAniComplete )
		{
			// Buttons are unlocked only after the animation ends, and only those the layout shows:
			// BACK_MENU unlocks both, MENU_ONLY just the toggle, BACK_ONLY just home.
			if( m_stBottom == TUX_BOTTOM_STATUS.BACK_MENU ||
				m_stBottom == TUX_BOTTOM_STATUS.MENU_ONLY )
			{
				button_MenuToggle.UnlockUI();
			}
			if( m_stBottom == TUX_BOTTOM_STATUS.BACK_MENU ||
				m_stBottom == TUX_BOTTOM_STATUS.BACK_ONLY )
			{
				button_Home.UnlockUI();
			}
			ChangeObjState( (int)STATE.ST_LIVE );
		}
	}

	void st_live()
	{
		// The back key acts only while the TUX reports that backward movement is allowed; the
		// override, when set, replaces the default.
		if(rsqInput.I.IsBackKeyPressed() && rsqApplication.I.TUX.IsBackMovable() )
		{
			if( (FUNC_EVENT_RETURN_HOME)null != m_funcReturnHome_Another )
			{
				m_funcReturnHome_Another();
			}
			else if( (FUNC_EVENT_RETURN_HOME)null != m_funcReturnHome )
			{
				m_funcReturnHome();
			}
		}

		// 싱글 플레이 소천 목록 : 방 퇴장과 같음
		if( (FUNC_EVENT_RETURN_HOME)null != m_funcReturnHome_Another )
		{
			// On the song list or multiplayer room list any override is dropped each frame, so
			// later back presses run ReturnHomeStatus, which opens the quit prompt there.
			if( rsqApplication.I.TUX.PRESET == TUX_MENU_PRESET.SONG_LIST ||
				rsqApplication.I.TUX.PRESET == TUX_MENU_PRESET.MULTI_ROOMLIST )
			{
				InitEvent_ReturnHome();
			}
		}
	}

	void st_live_external()
	{
		// Stays here while the native layer reports LOADING; ButtonEvent_MenuToggle and
		// ButtonEvent_MenuItem ignore touches meanwhile.
		if(rsqApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING )
		{
			ChangeObjState( (int)STATE.ST_LIVE );
		}
	}

	void st_live_game_exit()
	{
		// When m_bFirstFrame is set the yes/no popup is opened once; later calls poll its result.
		if(m_bFirstFrame)
		{
			rsqApplication.I.NATIVE.Create_Popup_Yes_No(	"게임 종료",
															"리듬스퀘어를 종료하시겠습니까?", 
															"종료", 
															"취소");
		}
		else
		{
			// PROCESSING means the popup is still open; any other value is the final answer.
			if( rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING )
			{
				// YES or BTN1 confirms: the three data stores are saved before Application.Quit so
				// their pending data is written.
				if( rsqApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_YES ||
					rsqApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN1 )
				{
					rsqFileSaveData.I.Save();
					rsqFileMusicPack.I.Save();
					rsqFileSystem.I.Save();
					Application.Quit();
				}
				else
				{
					// Any other answer undoes the MAIN_MENU status set by ReturnHomeStatus and
					// resumes normal live handling.
					rsqApplication.I.TUX.ChangeTUXStatus( TUX_STATUS.LIVE );
					ChangeObjState( (int)STATE.ST_LIVE );
				}
			}
		}
	}

	void st_ani_out()
	{
		// Once the live-out animation completes, the proc parks in ST_LIVE_OUT, which does nothing
		// per frame.
		CalculateBasicAnimation_LiveOut(Time.deltaTime);
		if( m_bAniComplete )
		{
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
	}

	void st_live_out()
	{
	}

	// --------------------------------------------------------------------
	// inherited functions
	// --------------------------------------------------------------------

	public override void InitProc()
	{
		// Every panel is placed at its HIDE tag with the HIDE colour, so the first ShowMenuItems
		// animation starts from the hidden pose.
		menuGroup_BG.SetPos( tagPos_BG[ (int)TAG_POS.HIDE ] );
		menuGroup_BG.SetColor( colorAni[ (int)TAG_POS.HIDE ], true );

		menuGroup_Left.SetPos( tagPos_Left[ (int)TAG_POS.HIDE ] );
		menuGroup_Left.SetColor( colorAni[ (int)TAG_POS.HIDE ], true );

		menuGroup_Right.SetPos( tagPos_Right[ (int)TAG_POS.HIDE ] );
		menuGroup_Right.SetColor( colorAni[ (int)TAG_POS.HIDE ], true );

		menuGroup_Close.SetPos( tagPos_Close_Hide );
		menuGroup_Close.SetColor( colorAni[ (int)TAG_POS.HIDE ], true );

		menuGroup_Shop.SetPos( tagPos_Close_Hide );
		menuGroup_Shop.SetColor( colorAni[ (int)TAG_POS.HIDE ], true );

		// BG, Left and Right stay hidden until ShowMenuItems reveals them.
		menuGroup_BG.UnlockRender();
		menuGroup_BG.Hide( true );
		menuGroup_Left.UnlockRender();
		menuGroup_Left.Hide( true );
		menuGroup_Right.UnlockRender();
		menuGroup_Right.Hide( true );

		// Toggle and home are shown but switched Off; SetBottomButton later decides which one is
		// unlocked and slid in.
		button_MenuToggle.Show( true );
		button_MenuToggle.Off();
		button_Home.Show( true );
		button_Home.Off();
		button_Close.UnlockRender();
		button_Close.Hide( true );

		// Every menu button stores its own MAIN_MENU_BTN and shares one handler, which tells them
		// apart by that value; all start hidden.
		for( int i = 0 ; i < (int)MAIN_MENU_BTN.NUM ; i ++ )
		{
			button_Menu[i].SetSavedData( (MAIN_MENU_BTN)i );
			button_Menu[i].SetEventCall( ButtonEvent_MenuItem );
			button_Menu[i].Show( true );
			button_Menu[i].Off();
			button_Menu[i].Hide( true );
		}
		button_MenuToggle.SetEventCall( ButtonEvent_MenuToggle );
		button_Home.SetEventCall( ButtonEvent_Home );
		// Close shares the toggle handler, which compares the group with button_Close to close the
		// panel instead of opening it.
		button_Close.SetEventCall( ButtonEvent_MenuToggle );

		m_funcReturnHome	= ReturnHomeStatus;

		connectedUserGroup.UnlockRender();
		connectedUserGroup.Hide();
	}

	public void SetEvent_ReturnHome( FUNC_EVENT_RETURN_HOME func )
	{
		// The override stays until InitEvent_ReturnHome runs, either called directly or by st_live
		// on the song list or room list.
		m_funcReturnHome_Another	= func;
	}

	public void InitEvent_ReturnHome()
	{
		// Restores the default routing: no override, and the default pointed back at
		// ReturnHomeStatus.
		m_funcReturnHome_Another	= null;
		m_funcReturnHome			= ReturnHomeStatus;
	}

	public override void StartLiveInAni()
	{
		// Visibility follows the current layout before the animation; unlocking waits until
		// st_ani_in finishes.
		if( m_stBottom == TUX_BOTTOM_STATUS.BACK_MENU ||
			m_stBottom == TUX_BOTTOM_STATUS.MENU_ONLY )
		{
			button_MenuToggle.Show( true );
		}
		else
		{
			button_MenuToggle.Hide();
		}

		if( m_stBottom == TUX_BOTTOM_STATUS.BACK_MENU ||
			m_stBottom == TUX_BOTTOM_STATUS.BACK_ONLY )
		{
			button_Home.Show( true );
		}
		else
		{
			button_Home.Hide();
		}

		// Reset before switching so a true left from an earlier animation doesn't end the new one
		// on its first frame.
		m_bAniComplete	= false;
		ChangeObjState( (int)STATE.ST_ANI_IN );
	}

	public override void StartLiveOutAni()
	{
		// Same reset as StartLiveInAni, so the live-out animation runs from its start.
		m_bAniComplete = false;
		ChangeObjState( (int)STATE.ST_ANI_OUT );
	}

	public override void StartDirect()
	{
		// Goes straight to ST_LIVE, skipping the live-in animation and the button unlocking done
		// in st_ani_in.
		ChangeObjState( (int)STATE.ST_LIVE );
	}

	public override void ReadyProcData()
	{
		// Forced so both buttons are set up even when the layout equals the one last applied.
		SetBottomButton( true );
	}

	public override void SetMessage( int param )
	{
		// param carries a TUX_BOTTOM_STATUS as int; a repeated value is ignored, and a new one is
		// applied without force so only changed buttons animate.
		TUX_BOTTOM_STATUS	st = (TUX_BOTTOM_STATUS)param;
		if( m_stBottom != st )
		{
			m_stBottom	= st;
			SetBottomButton( false );
		}
	}

	// --------------------------------------------------------------------
	// event handler
	// --------------------------------------------------------------------

	public void ButtonEvent_MenuToggle( params object[] param )
	{
		if( IsProcAvailable() )
		{
			rsqTUX_ButtonGroup	group	= (rsqTUX_ButtonGroup)param[0];
			TOUCH_STATE			state	= (TOUCH_STATE)param[1];

			if( state == TOUCH_STATE.UP )
			{
				// A release is ignored while the proc waits for native loading.
				if( GetObjState() == (int)STATE.ST_LIVE_EXTERNAL )
				{
					return;
				}

				// Close shuts the panel and returns the TUX status to LIVE; the toggle opens it
				// and sets MAIN_MENU. Other groups and touch phases do nothing.
				if( group == button_Close )
				{
					m_bOn		= false;
					HideMenuItems();
					rsqApplication.I.TUX.ChangeTUXStatus( TUX_STATUS.LIVE );
				}
				else if( group == button_MenuToggle )
				{
					m_bOn		= true;
					ShowMenuItems();
					rsqApplication.I.TUX.ChangeTUXStatus( TUX_STATUS.MAIN_MENU );
				}
			}
		}
	}

	public void ButtonEvent_Home( params object[] param )
	{
		// There is no IsProcAvailable check here; ReturnHomeStatus makes its own, but an override
		// is called without one.
		rsqTUX_ButtonGroup	group	= (rsqTUX_ButtonGroup)param[0];
		TOUCH_STATE			state	= (TOUCH_STATE)param[1];

		// Same routing as the back key in st_live: on release only, override first.
		if( state == TOUCH_STATE.UP && rsqApplication.I.TUX.IsBackMovable() )
		{
			if( (FUNC_EVENT_RETURN_HOME)null != m_funcReturnHome_Another )
			{
				m_funcReturnHome_Another();
			}
			else if( (FUNC_EVENT_RETURN_HOME)null != m_funcReturnHome )
			{
				m_funcReturnHome();
			}
		}
	}

	void ReturnHomeStatus()
	{
		if( IsProcAvailable() )
		{
			// Navigation happens only in ST_LIVE, so presses during animation, loading or the quit
			// popup do nothing.
			if( GetObjState() == (int)STATE.ST_LIVE )
			{
				// Each preset steps one screen backward: music select inside a chat room goes to
				// the chat room, and the chat room leaves the room and goes to the room list. Room
				// list or song list asks to quit. Any other screen returns to the song list or
				// room list according to GetPrevMainHome.
				if( rsqApplication.I.TUX.PRESET == TUX_MENU_PRESET.MULTI_CHAT_ROOM_SELECT_MUSIC )
				{
					rsqApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.MULTI_CHAT_ROOM,
														 TUX_MENU_MOVE_TOWARD.BACKWARD,
														 TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM );
				}
				else if( rsqApplication.I.TUX.PRESET == TUX_MENU_PRESET.MULTI_CHAT_ROOM )
				{
					rsqApplication.I.CLIENT.ExitFromRoom( false );	// TUX 화면이동(방장법위임 API 연결) 이전에 호출한다.
					rsqApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.MULTI_ROOMLIST,
														 TUX_MENU_MOVE_TOWARD.BACKWARD,
														 TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM_LIST );
				}
				else if( rsqApplication.I.TUX.PRESET == TUX_MENU_PRESET.MULTI_ROOMLIST ||
						 rsqApplication.I.TUX.PRESET == TUX_MENU_PRESET.SONG_LIST )
				{
					rsqApplication.I.TUX.ChangeTUXStatus( TUX_STATUS.MAIN_MENU );
					// Entering ST_LIVE_GAME_EXIT opens the quit popup on that state's first frame.
					ChangeObjState( (int)STATE.ST_LIVE_GAME_EXIT );
				}
				else if( rsqApplication.I.TUX.GetPrevMainHome() == TUX_HOME_TYPE.SINGLE )
				{
					TUX_GLOBAL__COLOR_TYPE emColor;
					// Colour follows the last played difficulty: EASY to ROOKIE, NORMAL to SENIOR,
					// HARD to MASTER, anything else ROOKIE; ButtonEvent_MenuItem uses the same
					// mapping.
					switch( rsqFileSaveData.I.GetLastPlayedDifficulty() )
					{
						case BMS_DIFFICULTY.EASY:	emColor	= TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__ROOKIE;	break;
						case BMS_DIFFICULTY.NORMAL:	emColor	= TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__SENIOR;	break;
						case BMS_DIFFICULTY.HARD:	emColor	= TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__MASTER;	break;
						default:					emColor	= TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__ROOKIE;	break;
					}

					rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.SONG_LIST,
														  TUX_MENU_MOVE_TOWARD.BACKWARD,
														  emColor );
				}
				else
				{
					// Any previous home other than SINGLE returns to the multiplayer room list.
					rsqApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.MULTI_ROOMLIST,
														 TUX_MENU_MOVE_TOWARD.BACKWARD,
														 TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM_LIST );
				}
			}
		}
	}

	public void ButtonEvent_MenuItem( params object[] param )
	{
		if( IsProcAvailable() )
		{
			// Blocked during native loading, as in ButtonEvent_MenuToggle.
			if( GetObjState() == (int)STATE.ST_LIVE_EXTERNAL )
			{
				return;
			}

			rsqTUX_ButtonGroup	group	= (rsqTUX_ButtonGroup)param[0];
			TOUCH_STATE			state	= (TOUCH_STATE)param[1];
			// param[2] holds the index InitProc stored in the button with SetSavedData.
			MAIN_MENU_BTN		idx		= (MAIN_MENU_BTN)param[2];

			if( state == TOUCH_STATE.UP )
			{
				switch( idx )
				{
				case MAIN_MENU_BTN.SINGLE_PLAY:
					TUX_GLOBAL__COLOR_TYPE emColor;
					switch( rsqFileSaveData.I.GetLastPlayedDifficulty() )
					{
					case BMS_DIFFICULTY.EASY:	emColor	= TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__ROOKIE;	break;
					case BMS_DIFFICULTY.NORMAL:	emColor	= TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__SENIOR;	break;
					case BMS_DIFFICULTY.HARD:	emColor	= TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__MASTER;	break;
					default:					emColor	= TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__ROOKIE;	break;
					}

					rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.SONG_LIST,
														  TUX_MENU_MOVE_TOWARD.FORWARD,
														  emColor );
					break;

				case MAIN_MENU_BTN.MULTI_PLAY:
					rsqApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.MULTI_ROOMLIST,
																TUX_MENU_MOVE_TOWARD.FORWARD,
																TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM_LIST );	   
					break;

				case MAIN_MENU_BTN.OPTION:
					rsqApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.OPTION,
																TUX_MENU_MOVE_TOWARD.FORWARD,
																TUX_GLOBAL__COLOR_TYPE.OPTION );
					break;

				case MAIN_MENU_BTN.MY_SPACE:
					rsqApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.MY_SPACE,
														 TUX_MENU_MOVE_TOWARD.FORWARD,
														 TUX_GLOBAL__COLOR_TYPE.MYSPACE );

					break;

				case MAIN_MENU_BTN.RANKING:
					rsqApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.RANKING,
																TUX_MENU_MOVE_TOWARD.FORWARD,
																TUX_GLOBAL__COLOR_TYPE.RANKING );
					break;

				case MAIN_MENU_BTN.SOCIAL:
					// When IS_FGT_VER2 is true the social button only closes the menu.
					if( !rsqDefine.IS_FGT_VER2 )
					{
						rsqApplication.I.NATIVE.FenretoS_OpenDashBoardOrLogin();
					}
					break;
	
				case MAIN_MENU_BTN.NOTICE:
					rsqApplication.I.NATIVE.WebView_Notice();
					break;

				case MAIN_MENU_BTN.SHOP:
					rsqApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.SHOP,
																TUX_MENU_MOVE_TOWARD.FORWARD,
																TUX_GLOBAL__COLOR_TYPE.SHOP );
					break;
				}

				// After any item, including those that open native views, the panel closes and the
				// status returns to LIVE; screen changes themselves are started asynchronously.
				m_bOn		= false;
				HideMenuItems();
				rsqApplication.I.TUX.ChangeTUXStatus( TUX_STATUS.LIVE );
			}
		}
	}


	// --------------------------------------------------------------------
	// functions
	// --------------------------------------------------------------------

	void SetBottomButton( bool bForce )
	{
		// Each layout maps to two flags: HIDE neither, BACK_MENU both, BACK_ONLY back only,
		// MENU_ONLY menu only; the previous layout is mapped the same way.
		bool		bMenuPrev	= false;
		bool		bBackPrev	= false;
		bool		bMenu		= false;
		bool		bBack		= false;

		switch( m_stBottom_Prev )
		{
		case	TUX_BOTTOM_STATUS.HIDE :
			bMenuPrev	= false;
			bBackPrev	= false;
			break;
		case	TUX_BOTTOM_STATUS.BACK_MENU :
			bMenuPrev	= true;
			bBackPrev	= true;
			break;
		case	TUX_BOTTOM_STATUS.BACK_ONLY :
			bMenuPrev	= false;
			bBackPrev	= true;
			break;
		case	TUX_BOTTOM_STATUS.MENU_ONLY :
			bMenuPrev	= true;
			bBackPrev	= false;
			break;
		}

		switch( m_stBottom )
		{
		case	TUX_BOTTOM_STATUS.HIDE :
			bMenu 	= false;
			bBack	= false;
			break;
		case	TUX_BOTTOM_STATUS.BACK_MENU :
			bMenu 	= true;
			bBack	= true;
			break;
		case	TUX_BOTTOM_STATUS.BACK_ONLY :
			bMenu 	= false;
			bBack	= true;
			break;
		case	TUX_BOTTOM_STATUS.MENU_ONLY :
			bMenu 	= true;
			bBack	= false;
			break;
		}

		// Nothing runs, not even HideMenuItems, unless the layout changed or bForce is set.
		// Example: BACK_ONLY to BACK_MENU flips only bMenu, so the toggle is unlocked and slides
		// to tagPos_Menu_Live while home is left untouched.
		if( m_stBottom != m_stBottom_Prev ||
			bForce )
		{
			// Any open menu panel is closed first so it doesn't stay over the new button layout.
			HideMenuItems();

			// 메뉴토글 버튼 상태가 변했으면 시작한다.
			// 강제 초기화는 처음 상태 설정 시에만 하라. 강제화 하면 자연스럽지 못하다.
			if( bMenuPrev != bMenu ||
				bForce )
			{
				button_MenuToggle.Off();
				button_MenuToggle.InitTouchState();
				if( bMenu )
				{
					button_MenuToggle.UnlockUI();
					// Showing animates to opaque white over 0.2; hiding locks the button first,
					// then fades to transparent black over 0.3, so no touch lands while it leaves.
					button_MenuToggleGroup.StartSoftAni( tagPos_Menu_Live, new Color(1f, 1f, 1f, 1f), 0.2f );
				}
				else
				{
					button_MenuToggle.LockUI();
					button_MenuToggleGroup.StartSoftAni( tagPos_Menu_Hide, new Color(0f, 0f, 0f, 0f), 0.3f );
				}
			}

			// 뒤로가기 버튼 상태가 변했으면 시작한다.
			// 강제 초기화는 처음 상태 설정 시에만 하라. 강제화 하면 자연스럽지 못하다.
			if( bBackPrev != bBack ||
				bForce )
			{
				button_Home.Off();
				button_Home.InitTouchState();
				if( bBack )
				{
					button_Home.UnlockUI();
					button_HomeGroup.StartSoftAni( tagPos_Home_Live, new Color(1f, 1f, 1f, 1f), 0.2f );
				}
				else
				{
					button_Home.LockUI();
					button_HomeGroup.StartSoftAni( tagPos_Home_Hide, new Color(0f, 0f, 0f, 0f), 0.3f );
				}
			}

			// Recorded only after applying, so the next call compares against what is really on
			// screen.
			m_stBottom_Prev	= m_stBottom;
		}		
	}

	void ShowMenuItems()
	{
		// 이것들은 강제로 없앤다.
		{
			// While the panel is open, toggle and home are locked and faded out, leaving Close and
			// the menu items as the ways to dismiss it.
			button_Home.Off();
			button_Home.InitTouchState();
			button_Home.LockUI();
			button_HomeGroup.StartSoftAni( tagPos_Home_Hide, new Color(0f, 0f, 0f, 0f), 0.3f );

			button_MenuToggle.Off();
			button_MenuToggle.InitTouchState();
			button_MenuToggle.LockUI();
			button_MenuToggleGroup.StartSoftAni( tagPos_Menu_Hide, new Color(0f, 0f, 0f, 0f), 0.3f );
		}

		// Each panel is unlocked, made visible, then animated to its LIVE tag, colour, time and
		// acceleration.
		menuGroup_BG.UnlockUI();
		menuGroup_BG.UnlockRender();
		menuGroup_BG.Show( true );
		menuGroup_BG.StartSoftAni( tagPos_BG[ (int)TAG_POS.LIVE ], colorAni[ (int)TAG_POS.LIVE ], timeAni_BG[ (int)TAG_POS.LIVE ], accAni_BG[ (int)TAG_POS.LIVE ] );
		menuGroup_Left.UnlockUI();
		menuGroup_Left.UnlockRender();
		menuGroup_Left.Show( true );
		menuGroup_Left.StartSoftAni( tagPos_Left[ (int)TAG_POS.LIVE ], colorAni[ (int)TAG_POS.LIVE ], timeAni_Left[ (int)TAG_POS.LIVE ], accAni_Left[ (int)TAG_POS.LIVE ] );
		menuGroup_Right.UnlockUI();
		menuGroup_Right.UnlockRender();
		menuGroup_Right.Show( true );
		menuGroup_Right.StartSoftAni( tagPos_Right[ (int)TAG_POS.LIVE ], colorAni[ (int)TAG_POS.LIVE ], timeAni_Right[ (int)TAG_POS.LIVE ], accAni_Right[ (int)TAG_POS.LIVE ] );
	
		menuGroup_Close.UnlockUI();
		menuGroup_Close.UnlockRender();
		menuGroup_Close.Show( true );
		menuGroup_Close.StartSoftAni( tagPos_Close_Live, colorAni[ (int)TAG_POS.LIVE ], timeAni_Close[ (int)TAG_POS.LIVE ], accAni_Close[ (int)TAG_POS.LIVE ] );

		menuGroup_Shop.UnlockUI();
		menuGroup_Shop.UnlockRender();
		menuGroup_Shop.Show( true );
		menuGroup_Shop.StartSoftAni( tagPos_Shop_Live, colorAni[ (int)TAG_POS.LIVE ], timeAni_Close[ (int)TAG_POS.LIVE ], accAni_Close[ (int)TAG_POS.LIVE ] );

		// The count is read once on opening; with 120 connected users the text shows 120 and is
		// not refreshed while the panel stays open.
		text_connectedUser.SetText( "현재 " + rsqApplication.I.CLIENT.NUM_CONNECTED_USER + "명이 플레이하고 있습니다." );
		connectedUserGroup.UnlockUI();
		connectedUserGroup.UnlockRender();
		connectedUserGroup.Show( true );
		connectedUserGroup.StartSoftAni(color_TextConnectedUser_LiveIn, timeAni_Close[ (int)TAG_POS.LIVE ], accAni_Close[ (int)TAG_POS.LIVE ]);
	}

	void HideMenuItems()
	{
		// 이 둘은 다르게 처리된다.
		{
			// The toggle's touch state is reset every time; it is unlocked and slid back only
			// below, if the layout has a menu button.
			button_MenuToggle.Off();
			button_MenuToggle.InitTouchState();
		}

		{
			// Home returns only for BACK_MENU and BACK_ONLY; otherwise it stays as ShowMenuItems
			// or SetBottomButton left it.
			if( m_stBottom == TUX_BOTTOM_STATUS.BACK_MENU ||
				m_stBottom == TUX_BOTTOM_STATUS.BACK_ONLY )
			{
				button_Home.Off();
				button_Home.InitTouchState();
				button_Home.UnlockUI();
				button_HomeGroup.StartSoftAni( tagPos_Home_Live, new Color(1f, 1f, 1f, 1f), 0.2f );
			}
		}

		{
			if( m_stBottom == TUX_BOTTOM_STATUS.BACK_MENU ||
				m_stBottom == TUX_BOTTOM_STATUS.MENU_ONLY )
			{
				button_MenuToggle.Off();
				button_MenuToggle.InitTouchState();
				button_MenuToggle.UnlockUI();
				button_MenuToggleGroup.StartSoftAni( tagPos_Menu_Live, new Color(1f, 1f, 1f, 1f), 0.2f );
			}
		}

		// Each panel is kept shown while it animates to its HIDE pose; SetHideAfterSoftAni(true)
		// is set on each, ending in the hidden state InitProc set up.
		menuGroup_BG.UnlockUI();
		menuGroup_BG.UnlockRender();
		menuGroup_BG.Show( true );
		menuGroup_BG.StartSoftAni( tagPos_BG[ (int)TAG_POS.HIDE ], colorAni[ (int)TAG_POS.HIDE ], timeAni_BG[ (int)TAG_POS.HIDE ], accAni_BG[ (int)TAG_POS.HIDE ] );
		menuGroup_BG.SetHideAfterSoftAni( true );
		menuGroup_Left.UnlockUI();
		menuGroup_Left.UnlockRender();
		menuGroup_Left.Show( true );
		menuGroup_Left.StartSoftAni( tagPos_Left[ (int)TAG_POS.HIDE ], colorAni[ (int)TAG_POS.HIDE ], timeAni_Left[ (int)TAG_POS.HIDE ], accAni_Left[ (int)TAG_POS.HIDE ] );
		menuGroup_Left.SetHideAfterSoftAni( true );
		menuGroup_Right.UnlockUI();
		menuGroup_Right.UnlockRender();
		menuGroup_Right.Show( true );
		menuGroup_Right.StartSoftAni( tagPos_Right[ (int)TAG_POS.HIDE ], colorAni[ (int)TAG_POS.HIDE ], timeAni_Right[ (int)TAG_POS.HIDE ], accAni_Right[ (int)TAG_POS.HIDE ] );
		menuGroup_Right.SetHideAfterSoftAni( true );

		menuGroup_Close.UnlockUI();
		menuGroup_Close.UnlockRender();
		menuGroup_Close.Show( true );
		menuGroup_Close.StartSoftAni( tagPos_Close_Hide, colorAni[ (int)TAG_POS.HIDE ], timeAni_Close[ (int)TAG_POS.HIDE ], accAni_Close[ (int)TAG_POS.HIDE ] );
		menuGroup_Close.SetHideAfterSoftAni( true );

		menuGroup_Shop.UnlockUI();
		menuGroup_Shop.UnlockRender();
		menuGroup_Shop.Show( true );
		menuGroup_Shop.StartSoftAni( tagPos_Shop_Hide, colorAni[ (int)TAG_POS.HIDE ], timeAni_Close[ (int)TAG_POS.HIDE ], accAni_Close[ (int)TAG_POS.HIDE ] );
		menuGroup_Shop.SetHideAfterSoftAni( true );

		connectedUserGroup.UnlockUI();
		connectedUserGroup.UnlockRender();
		connectedUserGroup.Show( true );
		connectedUserGroup.StartSoftAni(color_TextConnectedUser_LiveOut, timeAni_Close[ (int)TAG_POS.HIDE ], accAni_Close[ (int)TAG_POS.HIDE ]);
		connectedUserGroup.SetHideAfterSoftAni( true );
	}
}
