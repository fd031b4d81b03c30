/*
 * Keeps a single persistent manager that switches the menu UI between presets and applies a shared
 * color theme. A preset table built at startup says, for each menu preset, whether the top bar,
 * bottom bar, main group and popup group are shown. ChangeTUX_Async stores the requested move
 * direction and color, then runs ChangeTUX_Crt. That coroutine ends the groups the new preset no
 * longer uses, starts the missing ones from the component slots filled through SetTUXComponent,
 * and then calls ChangeGlobalColor. A small state machine publishes the status, and a short wait
 * window after ChangeTUXStatus makes GetTUXStatus report READY.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class rsqTUX_Manager : rsqUnity
{
	private enum STATE
	{
		ST_READY,
		ST_LIVE
	}

	/// <summary>
	/// Parallel inspector arrays: entry i of every globalColor__ array together forms the theme for
	/// globalColor__Type[i], so each array needs at least as many entries as globalColor__Type.
	/// </summary>
	public TUX_GLOBAL__COLOR_TYPE[] globalColor__Type;
	public Color[] globalColor__BtnAuto__Normal;
	public Color[] globalColor__BtnAuto__Touch;
	public Color[] globalColor__BtnToggle__Off;
	public Color[] globalColor__BtnToggle__Touch;
	public Color[] globalColor__BtnToggle__On;
	public Color[] globalColor__SclBG_Normal;
	public Color[] globalColor__SclBG_Touch;
	public Color[] globalColor__SclBody_Normal;
	public Color[] globalColor__SclBody_Touch;
	public Color[] globalColor__BG_HueColor;

	public Color[] globalColor__BG_MainCircle_Small;
	public Color[] globalColor__BG_MainCircle_Large;

	/// <summary>
	/// Registered UI groups, indexed by the integer value of TUX_MAIN_COMPONENT and filled by
	/// SetTUXComponent; LoadUI only reuses these slots and never creates a group.
	/// </summary>
	private rsqTUX_MainGroup[] m_lComponent = new rsqTUX_MainGroup[14];
	private rsqTUX_MainGroup m_pTUX_Main;
	private rsqTUX_MainGroup m_pTUX_Popup;
	private rsqTUX_MainGroup m_pTUX_Top;
	private rsqTUX_MainGroup m_pTUX_Bottom;

	private Dictionary<TUX_MENU_PRESET, sTUX_MENU_PRESET_PARAM> m_lPreset = new Dictionary<TUX_MENU_PRESET, sTUX_MENU_PRESET_PARAM>();
	private TUX_MENU_PRESET m_curPreset;

	private Dictionary<TUX_GLOBAL__COLOR_TYPE, sTUX_GlobalColor> m_lGlobalColor = new Dictionary<TUX_GLOBAL__COLOR_TYPE, sTUX_GlobalColor>();
	private TUX_GLOBAL__COLOR_TYPE m_nextGlobalColor;
	private TUX_GLOBAL__COLOR_TYPE m_curGlobalColor = TUX_GLOBAL__COLOR_TYPE.DEFAULT;

	private List<TUX_CALLBACK> m_lEvent_GlobalColor = new List<TUX_CALLBACK>();

	private TUX_STATUS m_status;

	/// <summary>
	/// While m_bWait is set, GetTUXStatus reports READY; st_live clears it once m_tWait exceeds
	/// m_tWait_Length.
	/// </summary>
	private bool m_bWait;
	private float m_tWait;
	private float m_tWait_Length = 0.5f;
	
	private TUX_MENU_MOVE_TOWARD m_prevMenuMoveType;

	private bool m_bMainHomeSound;

	public enum TUX_MAIN_HOME
	{
		SINGLE,
		ONLINE,
		ONLINE_LOBBY,
	}

	private TUX_MAIN_HOME m_mainHome;

	private bool m_bFirstPreset = true;
	private bool m_bFirstMainHome = true;

	private bool m_bLockBackMove = false;

    private rsqTUX_BGBase mainBG;


	//MonoBehavior------------------------------------------------------
	protected override void Initialize()
	{
		// Only the first instance registers itself with the application and survives scene loads
		// through DontDestroyOnLoad; a later instance destroys its own GameObject.
		if(rsqApplication.I.TUX == null)
		{
			// 본인 초기화
			rsqApplication.I.SetTUXManager(this);
			GameObject.DontDestroyOnLoad(gameObject);
		}
		else
		{
			// 본인 해제
			Destroy(transform.gameObject);
		}
		
		// Fills the preset and color dictionaries once; Dictionary.Add throws on a repeated key,
		// so each preset and color type can appear only once.
		InitPresetProperty();

		AddState((int)STATE.ST_READY, new STATE_FUNC(this.st_ready));
		AddState((int)STATE.ST_LIVE,  new STATE_FUNC(this.st_live));

		SetStartState((int)STATE.ST_READY);
	}

	private void st_ready()
	{
		// ST_READY lasts one update: it marks the status LIVE and hands control to ST_LIVE.
		m_status = TUX_STATUS.LIVE;

		ChangeObjState((int)STATE.ST_LIVE);
	}

	private void st_live()
	{
		// 다수의 UI가 OnLateRender 상황(즉, 렌더러의 Alpha값이 0인 상태)에서 시작할 경우 한프레임을 끊어 메인그룹 Sleep을 진행한다.
		if (m_bFirstFrame == true)
		{
			// On the base class's first frame, every registered group gets SleepMainGroup_Late, so
			// groups that start hidden are put to sleep one frame later.
			for (int i=0; i<m_lComponent.Length; i++)
			{
				if (m_lComponent[i] != null)
				{
					m_lComponent[i].SleepMainGroup_Late();
				}
			}
		}

		if (m_bWait)
		{
			// Accumulates frame time after ChangeTUXStatus; at 60 fps the 0.5 s window ends after
			// about 31 frames, because the test is strictly greater than.
			m_tWait += Time.deltaTime;

			if (m_tWait > m_tWait_Length)
			{
				m_tWait = 0.0f;

				m_bWait = false;
			}
		}
	}
	//------------------------------------------------------------------

	public TUX_MENU_MOVE_TOWARD GetPrevMenuMoveType()
	{
		return m_prevMenuMoveType;
	}

	public void ChangeTUX_OnlyMoveType(TUX_MENU_MOVE_TOWARD menuMoveType)
	{
		m_prevMenuMoveType = menuMoveType;
	}

	/// <summary>
	/// Entry point for a menu change; the move direction and target color are stored in fields
	/// first, so the coroutine and GetPrevMenuMoveType can read them.
	/// </summary>
	public void ChangeTUX_Async(TUX_MENU_PRESET TUXPreset, TUX_MENU_MOVE_TOWARD menuMoveType, TUX_GLOBAL__COLOR_TYPE nextColorType)
	{
		// 팝업이 늦게 죽는 현상
		rsqApplication.I.NATIVE.HideProgressPopup();

		m_prevMenuMoveType = menuMoveType;
		m_nextGlobalColor = nextColorType;

		// StartCoroutine runs the coroutine body immediately up to its single yield at the end, so
		// the whole switch completes inside this call.
		StartCoroutine(ChangeTUX_Crt(TUXPreset));
	}

	public IEnumerator ChangeTUX_Crt(TUX_MENU_PRESET nextTUXPreset)
	{
		// The UI is rebuilt only when the preset actually changes, or when the current preset is
		// NONE; SetTUXPresetReset and UnlinkAll set NONE to force a rebuild. The color change
		// below runs in every case.
		if (nextTUXPreset != m_curPreset || m_curPreset == TUX_MENU_PRESET.NONE)
		{
			if (nextTUXPreset == TUX_MENU_PRESET.NONE)
			{
				// A NONE target is redirected to SONG_LIST, so the preset table is never asked to
				// show the empty preset.
				nextTUXPreset = TUX_MENU_PRESET.SONG_LIST;
			}

			// Color callbacks registered before the change are dropped, so ChangeGlobalColor calls
			// only those added again after this point.
			m_lEvent_GlobalColor.Clear();

			UnlockBackMove();

			m_bMainHomeSound = false;

			// Only three presets set a home: MULTI_ROOMLIST sets ONLINE, SONG_LIST sets SINGLE and
			// MULTI_RESULT sets ONLINE_LOBBY. Every other preset keeps the previous home.
			TUX_MAIN_HOME prevMainHome = m_mainHome;

			if (nextTUXPreset == TUX_MENU_PRESET.MULTI_ROOMLIST)
			{
				m_mainHome = TUX_MAIN_HOME.ONLINE;

				// m_curPreset still holds the outgoing preset at this point, so the notice check
				// is made against the screen being left.
				Event_CheckNoticeAndShow();
			}
			else if (nextTUXPreset == TUX_MENU_PRESET.SONG_LIST)
			{
				m_mainHome = TUX_MAIN_HOME.SINGLE;

				Event_CheckNoticeAndShow();
			}
			else if (nextTUXPreset ==  TUX_MENU_PRESET.MULTI_RESULT)
			{
				m_mainHome = TUX_MAIN_HOME.ONLINE_LOBBY;
			}

			if (nextTUXPreset == TUX_MENU_PRESET.MULTI_ROOMLIST)
			{
				rsqApplication.I.CLIENT.SetRoomList_Refresh(true);
			}
			else
			{
				rsqApplication.I.CLIENT.SetRoomList_Refresh(false);
			}

			// OffLine <-> OnLine 변경
			if (m_bFirstMainHome || (m_mainHome == TUX_MAIN_HOME.ONLINE && prevMainHome == TUX_MAIN_HOME.SINGLE))
			{
				// The home sound flag is raised on the first home after SetFirstMainHome, or when
				// crossing between SINGLE and ONLINE. For example, going from SINGLE to
				// MULTI_ROOMLIST gives ONLINE, so the flag is true; going from ONLINE to
				// MULTI_RESULT gives ONLINE_LOBBY, so it stays false.
				m_bMainHomeSound = true;
			}
			else if (m_bFirstMainHome || (m_mainHome == TUX_MAIN_HOME.SINGLE && prevMainHome == TUX_MAIN_HOME.ONLINE))
			{
				m_bMainHomeSound = true;
			}
			
			m_bFirstMainHome = false;


			// Main파트 UI 종료
			if (m_pTUX_Main != null)
			{
				// The current main group is ended when the next preset has no main or names a
				// different main. For example, SONG_LIST to MAIN_LOADING both name "TUX_SongList",
				// so that main is kept and only the popup is added.
				if (m_lPreset[nextTUXPreset].bMain == false || m_lPreset[m_curPreset].strName_Main != m_lPreset[nextTUXPreset].strName_Main)
				{
					m_pTUX_Main.EndUI();
					m_pTUX_Main = null;
				}
				else if (m_lPreset[nextTUXPreset].bPopup == false)
				{
					m_pTUX_Main.UnlockUI();
					m_pTUX_Main.ReportGlobalColorEvent();
				}
			}

			//---------------------------------------------
			// Popup UI 종료
			if (m_pTUX_Popup != null)
			{
				// A popup survives only if the next preset also has a popup with the same name;
				// otherwise it is ended and its slot cleared so it is loaded again below.
				if (m_lPreset[nextTUXPreset].bPopup == false || m_lPreset[m_curPreset].strName_Popup != m_lPreset[nextTUXPreset].strName_Popup)
				{
					m_pTUX_Popup.EndUI();
					m_pTUX_Popup = null;
				}
				else
				{
					m_pTUX_Popup.ReportGlobalColorEvent();
				}
			}

			//---------------------------------------------
			if (m_pTUX_Top != null)
			{
				if (m_lPreset[nextTUXPreset].bTop == false)
				{
					m_pTUX_Top.EndUI();
					m_pTUX_Top = null;
				}
				else
				{
					m_pTUX_Top.ReportGlobalColorEvent();
				}
			}
			//---------------------------------------------

			if (m_pTUX_Bottom != null)
			{
				// The bottom bar is ended only for HIDE; any other bottom status keeps the
				// existing bar and updates its message further down.
				if (m_lPreset[nextTUXPreset].bottomStatus == TUX_BOTTOM_STATUS.HIDE)
				{
					m_pTUX_Bottom.EndUI();
					m_pTUX_Bottom = null;
				}
				else
				{
					m_pTUX_Bottom.ReportGlobalColorEvent();
				}
			}

			//--------------------------- UI 생성 ---------------------------

			//---------------------------------------------
			bool bLoadNewMain = false;

			// Main파트 UI
			if (m_lPreset[nextTUXPreset].bMain == true && m_pTUX_Main == null)
			{
				// bLoadNewMain records that the main group was freshly started by LoadUI, which
				// leaves it at relative alpha 0.
				m_pTUX_Main = LoadUI(m_lPreset[nextTUXPreset].component_Main);
				bLoadNewMain = true;
			}

			if (m_pTUX_Main != null)
			{
				m_pTUX_Main.ReportGlobalColorEvent();
			}

			//---------------------------------------------
			// Popup UI
			if (m_lPreset[nextTUXPreset].bPopup == true && m_pTUX_Popup == null)
			{
				m_pTUX_Popup = LoadUI(m_lPreset[nextTUXPreset].component_Popup);
			}

			if (m_pTUX_Popup != null)
			{
				m_pTUX_Popup.ReportGlobalColorEvent();

				// 기존 믹스드 타입 대용
				m_pTUX_Main.UnlockRender();
				m_pTUX_Main.SetRelativeAlpha(0.1f);
				m_pTUX_Main.LockRender();
				m_pTUX_Main.LockUI();
				m_pTUX_Main.SetMainLock(true);
			}
			else
			{
				m_pTUX_Main.UnlockUI();

				// 팝업이 사라지고 메인이 바뀌는 루틴
				if (!bLoadNewMain)
				{
					m_pTUX_Main.SetRelativeAlpha(1.0f);
					m_pTUX_Main.ResumeProcessor();
				}

				m_pTUX_Main.SetMainLock(false);
			}

			//---------------------------------------------
			if (m_lPreset[nextTUXPreset].bTop == true && m_pTUX_Top == null)
			{
				// Top and bottom always use the fixed TOP_POINT and BOTTOM_MAIN slots, whatever
				// the preset.
				m_pTUX_Top = LoadUI(TUX_MAIN_COMPONENT.TOP_POINT);
			}

			if (m_pTUX_Top != null)
			{
				m_pTUX_Top.ReportGlobalColorEvent();
			}

			//---------------------------------------------
			if (m_lPreset[nextTUXPreset].bottomStatus != TUX_BOTTOM_STATUS.HIDE && m_pTUX_Bottom == null)
			{
				m_pTUX_Bottom = LoadUI(TUX_MAIN_COMPONENT.BOTTOM_MAIN);
			}

			if (m_pTUX_Bottom != null)
			{
				m_pTUX_Bottom.ReportGlobalColorEvent();
				// The bottom bar receives the integer value of the preset's TUX_BOTTOM_STATUS as
				// its message.
				m_pTUX_Bottom.SetMessage((int)m_lPreset[nextTUXPreset].bottomStatus);
			}



			// The current preset is updated only after teardown and loading, because those steps
			// compare the old and new presets' names.
			m_curPreset = nextTUXPreset;
		}

		ChangeGlobalColor(m_nextGlobalColor);



		// 매니저 Alpha Control OFF가 최초 한번으로 변경
		m_bFirstPreset = false;

		yield return true;
	}

	/// <summary>
	/// Stores the theme, runs each registered callback in order, then passes the theme's
	/// BG_HueColor to the main background. A type that was never added through AddGlobalColor makes
	/// the dictionary lookup throw.
	/// </summary>
	public void ChangeGlobalColor(TUX_GLOBAL__COLOR_TYPE nextColorType)
	{
		m_curGlobalColor = nextColorType;

		// TUX GLOBAL COLOR 이벤트 전체 호출
		for (int i=0; i<m_lEvent_GlobalColor.Count; i++)
		{
			m_lEvent_GlobalColor[i].Invoke();
		}

		if (mainBG != null)
		{
			mainBG.ChangeColor(m_lGlobalColor[m_curGlobalColor].BG_HueColor, 0.5f, nextColorType);
		}
	}

	/// <summary>
	/// Every status change opens a fresh wait window, so callers see READY for about half a second
	/// before the new status.
	/// </summary>
	public void ChangeTUXStatus(TUX_STATUS nextStatus)
	{
		m_status = nextStatus;

		m_bWait = true;
		m_tWait = 0.0f;
	}

	public TUX_STATUS GetTUXStatus()
	{
		if (m_bWait)
		{
			return TUX_STATUS.READY;
		}

		return m_status;
	}

	public bool IsVliadPreset(TUX_MAIN_COMPONENT componentType)
	{
		// Top and bottom components are always valid. Any other component is valid only if it is
		// the current preset's main or popup; with preset NONE, only component NONE matches.
		if (componentType == TUX_MAIN_COMPONENT.BOTTOM_MAIN ||
				componentType == TUX_MAIN_COMPONENT.TOP_POINT)
		{
			return true;
		}

		if ((m_lPreset[m_curPreset].component_Main == componentType ||
					m_lPreset[m_curPreset].component_Popup == componentType))
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Starts an already registered group fully opaque in absolute alpha but at relative alpha 0,
	/// with the main lock on. If the slot is empty or any call throws, the exception is swallowed
	/// and null is returned.
	/// </summary>
	private rsqTUX_MainGroup LoadUI(TUX_MAIN_COMPONENT componentType)
	{
		try
		{
			rsqTUX_MainGroup group = m_lComponent[(int)componentType];
			group.SetTUXManager(this);
			group.StartUI();
			group.SetAlpha(1.0f, true);
			group.SetRelativeAlpha(0.0f);
			group.SetMainLock(true);

			return group;
		}
		catch (Exception)
		{
			
		}

		return null;
	}

	private void InitPresetProperty()
	{
		// NONE is registered with "none" names so that lookups of m_lPreset[m_curPreset] still
		// succeed before any real preset has been shown.
		AddPresetProperty(TUX_MENU_PRESET.NONE, false, TUX_BOTTOM_STATUS.HIDE, false, "none", TUX_MAIN_COMPONENT.NONE);
		AddPresetProperty(TUX_MENU_PRESET.SONG_LIST, true, TUX_BOTTOM_STATUS.MENU_ONLY, true, "TUX_SongList", TUX_MAIN_COMPONENT.CENTER_SONG_LIST);
		AddPresetProperty(TUX_MENU_PRESET.GAME_RESULT, true, TUX_BOTTOM_STATUS.BACK_ONLY, true, "TUX_GameResult", TUX_MAIN_COMPONENT.CENTER_GAME_RESULT);

		// TUX_SongList 페이드 중간에 TUX_MainLoading UI가 오픈한다.
		AddPresetProperty(TUX_MENU_PRESET.MAIN_LOADING, true, TUX_BOTTOM_STATUS.BACK_ONLY, true, "TUX_SongList", "TUX_MainLoading", TUX_MAIN_COMPONENT.CENTER_SONG_LIST, TUX_MAIN_COMPONENT.POPUP_SONG_SELECT);

		AddPresetProperty(TUX_MENU_PRESET.MULTI_ROOMLIST, true, TUX_BOTTOM_STATUS.MENU_ONLY, true, "TUX_RoomList", 					TUX_MAIN_COMPONENT.CENTER_ROOM_LIST);
		AddPresetProperty(TUX_MENU_PRESET.OPTION, true, TUX_BOTTOM_STATUS.BACK_MENU, true, "TUX_Option", 					TUX_MAIN_COMPONENT.CENTER_OPTION);
		AddPresetProperty(TUX_MENU_PRESET.MY_SPACE, true, TUX_BOTTOM_STATUS.BACK_MENU, true, "TUX_MySpace", 						TUX_MAIN_COMPONENT.CENTER_MYSPACE);
		AddPresetProperty(TUX_MENU_PRESET.RANKING, true, TUX_BOTTOM_STATUS.BACK_MENU, true, "TUX_Ranking", 						TUX_MAIN_COMPONENT.CENTER_RANKING);
		AddPresetProperty(TUX_MENU_PRESET.SHOP, true, TUX_BOTTOM_STATUS.BACK_MENU, true, "TUX_Shop", 						TUX_MAIN_COMPONENT.CENTER_POINT_SHOP);
		AddPresetProperty(TUX_MENU_PRESET.MULTI_CHAT_ROOM, false, TUX_BOTTOM_STATUS.BACK_ONLY, true, "TUX_ChatRoom", 				TUX_MAIN_COMPONENT.CENTER_CHAT_ROOM);
		AddPresetProperty(TUX_MENU_PRESET.MULTI_RESULT, false, TUX_BOTTOM_STATUS.BACK_ONLY, true, "TUX_OnlineResult",			 	TUX_MAIN_COMPONENT.CENTER_ONLINE_RESULT);
		AddPresetProperty(TUX_MENU_PRESET.MULTI_CHAT_ROOM_SELECT_MUSIC, false, TUX_BOTTOM_STATUS.BACK_ONLY, true, "TUX_NetSelectMusic", 				TUX_MAIN_COMPONENT.CENTER_CHAT_ROOM_SELECT_MUSIC);

		// Init Global Color
		for (int i=0; i<globalColor__Type.Length; i++)
		{
			AddGlobalColor(globalColor__BtnAuto__Normal[i], globalColor__BtnAuto__Touch[i],
								 globalColor__BtnToggle__Off[i], globalColor__BtnToggle__Touch[i], globalColor__BtnToggle__On[i],
								 globalColor__SclBG_Normal[i], globalColor__SclBG_Touch[i],
								 globalColor__SclBody_Normal[i], globalColor__SclBody_Touch[i],
								 globalColor__BG_HueColor[i], globalColor__BG_MainCircle_Small[i], 
								 globalColor__BG_MainCircle_Large[i], 
								 globalColor__Type[i]);
		}
	}

	private void AddPresetProperty_Base(TUX_MENU_PRESET TUXPreset, bool bTop, TUX_BOTTOM_STATUS bottomStatus,
			bool bMain, bool bPopup, string TUXName_Main, string TUXName_Popup,
			TUX_MAIN_COMPONENT component_Main, TUX_MAIN_COMPONENT component_Popup)
	{
		sTUX_MENU_PRESET_PARAM param = new sTUX_MENU_PRESET_PARAM();
		param.strName_Main = TUXName_Main;
		param.strName_Popup = TUXName_Popup;
		param.bTop = bTop;
		param.bottomStatus = bottomStatus;
		param.bMain = bMain;
		param.bPopup = bPopup;
		param.component_Main = component_Main;
		param.component_Popup = component_Popup;

		m_lPreset.Add(TUXPreset, param);
	}

	private void AddPresetProperty(TUX_MENU_PRESET TUXPreset, bool bTop, TUX_BOTTOM_STATUS bottomStatus, bool bMain,
			string TUXName_Main, TUX_MAIN_COMPONENT component_Main)
	{
		// Single-group overload: it sets bPopup false, the popup name to "none" and the popup
		// component to NONE.
		AddPresetProperty_Base(TUXPreset, bTop, bottomStatus, bMain, false, TUXName_Main, "none", component_Main, TUX_MAIN_COMPONENT.NONE);
	}

	private void AddPresetProperty(TUX_MENU_PRESET TUXPreset, bool bTop, TUX_BOTTOM_STATUS bottomStatus, bool bMain,
			string TUXName_Main, string TUXName_Popup, TUX_MAIN_COMPONENT component_Main, TUX_MAIN_COMPONENT component_Popup)
	{
		// Two-group overload: it always sets bPopup true.
		AddPresetProperty_Base(TUXPreset, bTop, bottomStatus, bMain, true, TUXName_Main, TUXName_Popup, component_Main, component_Popup);
	}

	private void AddGlobalColor(Color btnAuto_Normal, Color btnAuto_Touch,
			 Color btnToggle__Off, Color btnToggle__Touch, Color btnToggle__On, 
			 Color scrollBG__Normal, Color scrollBG__Touch, Color scrollBody__Normal, Color scrollBody__Touch, Color bgHueColor, 
			 Color bgCircle_Small_Color, Color bgCircle_Large_Color, 
			 TUX_GLOBAL__COLOR_TYPE colorType)
	{
		sTUX_GlobalColor color = new sTUX_GlobalColor();
		color.buttonAuto__Normal = btnAuto_Normal;
		color.buttonAuto__Touch = btnAuto_Touch;

		color.buttonToggle__Off = btnToggle__Off;
		color.buttonToggle__Touch = btnToggle__Touch;
		color.buttonToggle__On = btnToggle__On;

		color.scrollBG_Normal = scrollBG__Normal;
		color.scrollBG_Touch = scrollBG__Touch;
		color.scrollBody_Normal = scrollBody__Normal;
		color.scrollBody_Touch = scrollBody__Touch;

		color.BG_HueColor = bgHueColor;
		color.BG_MainCircle_Small = bgCircle_Small_Color;
		color.BG_MainCircle_Large = bgCircle_Large_Color;

		color.m_type = colorType;

		m_lGlobalColor.Add(colorType, color);
	}

	//해당 함수로 SetCallback 인터페이스에서 등록한 함수를 사용할 수 있음.
	public void AddGlobalColorEvent(TUX_CALLBACK func)
	{
		m_lEvent_GlobalColor.Add(func);
	}

	public sTUX_GlobalColor GLOBAL_COLOR
	{
		// Theme currently applied by ChangeGlobalColor, starting as DEFAULT; it throws if DEFAULT
		// was not configured in the inspector arrays.
		get{ return m_lGlobalColor[m_curGlobalColor]; }
	}

	public sTUX_GlobalColor GetGlobalColor(TUX_GLOBAL__COLOR_TYPE colorType)
	{
		return m_lGlobalColor[colorType];
	}

	public void SetTUXPresetReset()
	{
		// Clearing the preset forces the next ChangeTUX_Crt to rebuild even if the same preset is
		// requested.
		m_curPreset = TUX_MENU_PRESET.NONE;
	}

	public void SetTUXComponent(rsqTUX_MainGroup mainGroup, TUX_MAIN_COMPONENT componentType)
	{
		m_lComponent[(int)componentType] = mainGroup;
	}

	//-----------------------------------------------------
	public TUX_MENU_PRESET PRESET
	{
		get { return m_curPreset; }
	}

	public TUX_MAIN_HOME GetPrevMainHome()
	{
		return m_mainHome;
	}

	public void SetFirstMainHome(TUX_MAIN_HOME mainHome)
	{
		m_mainHome = mainHome;

		// The next preset change then sets the home sound flag whatever the transition;
		// ChangeTUX_Crt clears this first-home flag afterwards.
		m_bFirstMainHome = true;
	}

	// 메인홈 전환 사운드 (여부)
	public bool IsMainHomeIntroSound()
	{
		return m_bMainHomeSound;
	}

	/// <summary>
	/// The lock lasts until the next preset rebuild, which always unlocks it.
	/// </summary>
	public void LockBackMove()
	{
		m_bLockBackMove = true;
	}

	public void UnlockBackMove()
	{
		m_bLockBackMove = false;
	}

	public bool IsBackMovable()
	{
		return !m_bLockBackMove;
	}

	public void SetMainBG(rsqTUX_BGBase bgObject)
	{
		mainBG = bgObject;
	}

	private FUNC_REFRESH_USER_INFO m_func_RefreshUserInfo;
	public void SetFunc_RefreshUserInfo(FUNC_REFRESH_USER_INFO func_RefreshUserInfo)
	{
		m_func_RefreshUserInfo = func_RefreshUserInfo;
	}

	private FUNC_EVENT_USER_INFO_UPDATE m_func_EventUserInfoUpdate;
	public void SetFunc_EventUserInfoUpdate(FUNC_EVENT_USER_INFO_UPDATE func_EventUnserInfoUpdate)
	{
		m_func_EventUserInfoUpdate = func_EventUnserInfoUpdate;
	}

	private FUNC_EVENT_LEVEL_UP m_func_LevelUP;
	public void SetFunc_LevelUP(FUNC_EVENT_LEVEL_UP func_EventLevelUP)
	{
		m_func_LevelUP = func_EventLevelUP;
	}

	private FUNC_EVENT_QUEST_CLEAR m_func_QuestClear;
	public void SetFunc_QuestClear(FUNC_EVENT_QUEST_CLEAR func_QuestClear)
	{
		m_func_QuestClear = func_QuestClear;
	}

	private FUNC_EVENT_NOTICE_MSG m_func_NoticeMsg;
	public void SetFunc_NoticeMsg(FUNC_EVENT_NOTICE_MSG func_NoticeMsg)
	{
		m_func_NoticeMsg = func_NoticeMsg;
	}

	/// <summary>
	/// Does nothing unless a callback is set; otherwise it first asks the native layer for
	/// RequestReJoin when that layer exists, then runs the callback.
	/// </summary>
	public void Event_RefreshUserInfo()
	{
		if (m_func_RefreshUserInfo != null)
		{
			if (rsqApplication.I.NATIVE != null)
			{
				rsqApplication.I.NATIVE.RequestReJoin();
			}
			
			m_func_RefreshUserInfo();
		}
	}

	public void Event_UserInfoUpdate(int dExp, int dCubic, int dNote)
	{
		if (m_func_EventUserInfoUpdate != null)
		{
			m_func_EventUserInfoUpdate(dExp, dCubic, dNote);
		}
	}

	public void Event_LevelUp(rsqUnlockedMusicData unlockedMusic)
	{
		if (m_func_LevelUP != null)
		{
			m_func_LevelUP(unlockedMusic);
		}
	}

	public void Event_QuestClear(rsqQuestUnit clearedQuest, bool isLevelUp)
	{
		if (m_func_QuestClear != null)
		{
			// On level up, saved data is checked for newly unlocked content before the quest
			// callback runs.
			if (isLevelUp)
			{
				rsqFileSaveData.I.CheckNewUnlockedEvent();
			}
			
			m_func_QuestClear(clearedQuest, isLevelUp);
		}
	}

	public void Event_CheckNoticeAndShow()
	{
		if (m_func_NoticeMsg != null)
		{ 
			// Notices are shown only on the listed top-level presets and only when a notice
			// callback has been set.
			if (m_curPreset == TUX_MENU_PRESET.SONG_LIST ||
					m_curPreset == TUX_MENU_PRESET.MULTI_ROOMLIST ||
					m_curPreset == TUX_MENU_PRESET.GAME_RESULT ||
					m_curPreset == TUX_MENU_PRESET.MY_SPACE ||
					m_curPreset == TUX_MENU_PRESET.OPTION ||
					m_curPreset == TUX_MENU_PRESET.RANKING ||
					m_curPreset == TUX_MENU_PRESET.SHOP)
			{
				m_func_NoticeMsg();
			}
		}
	}

    /// <summary>
    /// Destroys the active groups, every registered component and the background, empties the color
    /// callbacks, drops the event callbacks, then forces a garbage collection, also after an
    /// exception.
    /// </summary>
    public void Optimize()
    {
        try
        {
            if (m_pTUX_Main != null)            GameObject.Destroy(m_pTUX_Main);
            if (m_pTUX_Popup != null)           GameObject.Destroy(m_pTUX_Popup);
            if (m_pTUX_Top != null)             GameObject.Destroy(m_pTUX_Top);
            if (m_pTUX_Bottom != null)          GameObject.Destroy(m_pTUX_Bottom);

            if (m_lComponent != null)
            {
                for (int ii = 0; ii < m_lComponent.Length; ii++)
                {
                    if (m_lComponent[ii] != null)
                    {
                        GameObject.Destroy(m_lComponent[ii]);
                        m_lComponent[ii] = null;
                    }
                }
            }

            if (m_lEvent_GlobalColor != null) { m_lEvent_GlobalColor.Clear(); }

            if (mainBG != null)
            {
                GameObject.Destroy(this.mainBG);
                this.mainBG = null;
            }

            this.m_func_RefreshUserInfo     = null;
            this.m_func_EventUserInfoUpdate = null;
            this.m_func_LevelUP             = null;
            this.m_func_QuestClear          = null;
            this.m_func_NoticeMsg           = null;

            System.GC.Collect();
        }
        catch (System.Exception)            { System.GC.Collect(); }
    }

	/// <summary>
	/// Unlike Optimize, this only drops references and resets the preset to NONE, so the next
	/// preset change starts the groups again from a clean state.
	/// </summary>
	public void UnlinkAll()
	{
		try
		{
			m_curPreset		= TUX_MENU_PRESET.NONE;
			m_pTUX_Main 	= null;
			m_pTUX_Popup 	= null;
			m_pTUX_Top 		= null;
			m_pTUX_Bottom 	= null;

			if (m_lComponent != null)
			{
				for (int ii = 0; ii < m_lComponent.Length; ii++)
				{
					if (m_lComponent[ii] != null)
					{
						m_lComponent[ii] = null;
					}
				}
			}
		}
		catch (System.Exception) { }
	}
}
