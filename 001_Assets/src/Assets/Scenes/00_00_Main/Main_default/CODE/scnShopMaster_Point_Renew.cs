/*
 * Runs the point shop scene as a per-frame state machine. Initialize registers one handler per
 * STATE and starts at ST_LIVE_IN. Each handler does its setup while m_bFirstFrame is set, then
 * polls the native layer until it calls ChangeObjState. A selection in pointList fills the product
 * fields, then reaches the purchase either directly, through auto-login, or through a login popup
 * and page, and ends by refreshing the user's points. The list's slide is locked while native work
 * runs and is unlocked on the first frame of ST_LIVE.
 */
using UnityEngine;

// --------------------------------------------------
// Name : scnShopMaster_Point_Renew
// Desc : 포인트샵 마스터 클래스
// --------------------------------------------------
public class scnShopMaster_Point_Renew : midetorUnity
{
	private enum LEVEL_NEXT
	{
		MAIN_MENU,
		SHOP_POINT,
	}
	
	/// <summary>
	/// Written by st_p_purchase and read by st_p_popup_end_info to choose the result popup; NONE
	/// shows no popup and goes straight to the points refresh.
	/// </summary>
	private enum PURCHASE_RESULT
	{
		NONE,
		COMPLETE,
		FAIL_BEFORE_APPSTORE,
		FAIL_BUT_COMPLETE_IN_APPSTORE,
	}
	
	public midetorSceneSystem	sceneSystem;		// 씬 오브젝트 시스템 오브젝트

	// 목록 리스트
	public scnShopPointList_Renew pointList;

	// UI 버튼 관련 인터페이스
	public midetorGUI_Button buttonBack;
	public midetorGUIBaseController textMyPoint;
	public midetorGUIBaseController textInfo;

	// 기타 데이터
	private LEVEL_NEXT m_nextLevel	= LEVEL_NEXT.MAIN_MENU;
	/// <summary>
	/// Point value of the selected item, passed with the PID and price to IAP_Purchase_Point.
	/// </summary>
	private int m_curPoint			= 0;
	private bool m_bIAP_Result		= false;
	private bool m_bJoin			= false;
	
	/// <summary>
	/// Set when auto-login completes, so that after the points refresh the flow goes on to the
	/// purchase instead of back to idle; it is cleared as soon as it is consumed.
	/// </summary>
	private bool m_bGetUserPointFromAutoLogin	= false;
	
	// 현재 선택된 상품
	private string m_curPID_InAppStore	= string.Empty; // 앱스토어용 PID
	private string m_curPrice			= string.Empty;
	
	private PURCHASE_RESULT		m_bPurchaseResult	= PURCHASE_RESULT.NONE;	// 현재 결제 결과
	private string				m_curPurchaseIDX	= string.Empty;
	private string				m_strError			= string.Empty;

	private STATE	m_stNextError		= STATE.ST_LIVE;
	/// <summary>
	/// User ID captured when the login page opens; if it differs once the page closes, a login or
	/// join happened and the points are reloaded.
	/// </summary>
	private string	m_prevLoginID		= string.Empty;
	
	private enum STATE
	{
		ST_LIVE_IN = 0,
		ST_GET_USER_POINT,
		ST_LIVE,

		ST_P_TRY_AUTO_LOGIN,
		ST_P_INFO_NOT_USER_DATA,
		ST_P_USER_DATA_PAGE,

		ST_P_POPUP_INFO,
		ST_P_PURCHASE,
		ST_P_POPUP_END_INFO,
		ST_LIVE_OUT,
	};
	
	
	// 초기화
	protected override void Initialize()
	{
		textInfo.SetText( midetorStringTable.I.GetText("포인트샵_하단설명") );
		
		SetModalOption(true);
		AddState( (int)STATE.ST_LIVE_IN, st_live_in );
		AddState( (int)STATE.ST_GET_USER_POINT, st_get_user_point );
		AddState( (int)STATE.ST_LIVE, st_live );

		AddState( (int)STATE.ST_P_POPUP_INFO, st_p_popup_info );
		AddState( (int)STATE.ST_P_PURCHASE, st_p_purchase );
		AddState( (int)STATE.ST_P_POPUP_END_INFO, st_p_popup_end_info );
		
		AddState( (int)STATE.ST_P_TRY_AUTO_LOGIN, st_p_try_auto_login );
		AddState( (int)STATE.ST_P_INFO_NOT_USER_DATA,	st_p_info_not_user_data );
		AddState( (int)STATE.ST_P_USER_DATA_PAGE, st_p_user_data_page );
		
		AddState( (int)STATE.ST_LIVE_OUT, st_live_out );

		SetStartState( (int)STATE.ST_LIVE_IN );
	}
	
	// 등장 타임-----------------------------
	private void st_live_in()
	{
		buttonBack.Off(true);
		
		// Concatenating with string.Empty turns USER_NOTE into text for the label.
		textMyPoint.SetText( string.Empty + midetorFileSaveData.I.USER_NOTE );

		pointList.LockSlide();

		ChangeObjState( (int)STATE.ST_GET_USER_POINT );
	}

	private void st_get_user_point()
	{
		// The refresh request is sent once; later frames only poll.
		if ( m_bFirstFrame )
		{
			midetorApplication.I.NATIVE.ShowLoadingIndicator();
			midetorApplication.I.NATIVE.UpdateUserPoint();
			
			pointList.LockSlide();
		}
		
		// Every status other than LOADING ends the wait, FAIL included, and the label then shows
		// whatever USER_NOTE holds.
		if ( midetorApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING )
		{			
			midetorApplication.I.NATIVE.HideAllView();
			
			textMyPoint.SetText( string.Empty + midetorFileSaveData.I.USER_NOTE );
			
			if ( m_bGetUserPointFromAutoLogin )
			{
				m_bGetUserPointFromAutoLogin = false;
				
				ChangeObjState( (int)STATE.ST_P_POPUP_INFO );
			}
			else
			{
				ChangeObjState( (int)STATE.ST_LIVE );
			}
		}
	}

	// 대기 상태 처리 ------------------------
	private void st_live()
	{		
		if ( m_bFirstFrame )
		{
			// Drops pending native events before idling so the next purchase starts with none
			// queued.
			NativeEventData.I.ClearEvent( "AlertView" );
			NativeEventData.I.ClearEvent( "IAP_Info" );
			NativeEventData.I.ClearEvent( "IAP_Purchase" );

			pointList.UnlockSlide();
		}

		// 돌아가기 버튼
		if ( buttonBack.IsButtonStatusUp() || Input.GetKeyDown(KeyCode.Escape) )
		{
			m_nextLevel = LEVEL_NEXT.MAIN_MENU;
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
		
		// 아이템 선택
		if ( pointList.IsSelected() )
		{
			// Clears the list's flag so the same tap is not handled again on the next frame.
			pointList.InitSelectPoint();
			
			bool bSelect = false;
			// Indices 0 to 9 map to ITEM_0 to ITEM_9; any other index leaves bSelect false, and
			// because the flag is already cleared, the tap is ignored.
			switch ( pointList.GetPointIndex() )
			{
			case 0 :
				m_curPID_InAppStore	= midetorDefine.POINT_PID_APP_STORE__ITEM_0;
				m_curPrice			= midetorDefine.POINT_PRICE__ITEM_0;
				m_curPoint			= midetorDefine.POINT_VALUE__ITEM_0;
				bSelect = true;
				break;
				
			case 1 :			
				m_curPID_InAppStore	= midetorDefine.POINT_PID_APP_STORE__ITEM_1;
				m_curPrice			= midetorDefine.POINT_PRICE__ITEM_1;
				m_curPoint			= midetorDefine.POINT_VALUE__ITEM_1;
				bSelect = true;
				break;
				
			case 2 :
				m_curPID_InAppStore	= midetorDefine.POINT_PID_APP_STORE__ITEM_2;
				m_curPrice			= midetorDefine.POINT_PRICE__ITEM_2;
				m_curPoint			= midetorDefine.POINT_VALUE__ITEM_2;
				bSelect = true;
				break;
				
			case 3 :
				m_curPID_InAppStore	= midetorDefine.POINT_PID_APP_STORE__ITEM_3;
				m_curPrice			= midetorDefine.POINT_PRICE__ITEM_3;
				m_curPoint			= midetorDefine.POINT_VALUE__ITEM_3;
				bSelect = true;
				break;

			case 4 :
				m_curPID_InAppStore	= midetorDefine.POINT_PID_APP_STORE__ITEM_4;
				m_curPrice			= midetorDefine.POINT_PRICE__ITEM_4;
				m_curPoint			= midetorDefine.POINT_VALUE__ITEM_4;
				bSelect = true;
				break;

			case 5 :
				m_curPID_InAppStore	= midetorDefine.POINT_PID_APP_STORE__ITEM_5;
				m_curPrice			= midetorDefine.POINT_PRICE__ITEM_5;
				m_curPoint			= midetorDefine.POINT_VALUE__ITEM_5;
				bSelect = true;
				break;

			case 6 :
				m_curPID_InAppStore	= midetorDefine.POINT_PID_APP_STORE__ITEM_6;
				m_curPrice			= midetorDefine.POINT_PRICE__ITEM_6;
				m_curPoint			= midetorDefine.POINT_VALUE__ITEM_6;
				bSelect = true;
				break;

			case 7 :
				m_curPID_InAppStore	= midetorDefine.POINT_PID_APP_STORE__ITEM_7;
				m_curPrice			= midetorDefine.POINT_PRICE__ITEM_7;
				m_curPoint			= midetorDefine.POINT_VALUE__ITEM_7;
				bSelect = true;
				break;

			case 8 :
				m_curPID_InAppStore	= midetorDefine.POINT_PID_APP_STORE__ITEM_8;
				m_curPrice			= midetorDefine.POINT_PRICE__ITEM_8;
				m_curPoint			= midetorDefine.POINT_VALUE__ITEM_8;
				bSelect = true;
				break;

			case 9 :
				m_curPID_InAppStore	= midetorDefine.POINT_PID_APP_STORE__ITEM_9;
				m_curPrice			= midetorDefine.POINT_PRICE__ITEM_9;
				m_curPoint			= midetorDefine.POINT_VALUE__ITEM_9;
				bSelect = true;
				break;

			}
			
			if ( bSelect ) 
			{
				pointList.LockSlide();
				
				// 선택 성공 : 선택 처리
				m_curPurchaseIDX = string.Empty;

				// An authenticated user goes to the purchase. A user with a stored account who is
				// not authenticated tries auto-login first. Anyone else gets the login popup.
				if ( midetorFileSaveData.I.IsAuthenticatedUser() )
				{
					ChangeObjState( (int)STATE.ST_P_POPUP_INFO );
				}
				else
				{
					if ( midetorFileSaveData.I.IS_AUTH_USER )
					{
						ChangeObjState( (int)STATE.ST_P_TRY_AUTO_LOGIN );
					}
					else
					{
						ChangeObjState( (int)STATE.ST_P_INFO_NOT_USER_DATA );
					}
				}
			}
		}
	}
	
	//=================================================

	private void st_p_try_auto_login()
	{
		if ( m_bFirstFrame )
		{
			midetorApplication.I.NATIVE.RequestAutoLogin();
			midetorApplication.I.NATIVE.ShowLoadingIndicator();
		}
		
		// Any status other than COMPLETE or FAIL keeps this state polling.
		if ( midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE )
		{
			m_bGetUserPointFromAutoLogin = true;
			ChangeObjState( (int)STATE.ST_GET_USER_POINT );
		}
		else if ( midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL )
		{
			ChangeObjState( (int)STATE.ST_P_INFO_NOT_USER_DATA );
		}
	}

	private void st_p_info_not_user_data()
	{
		// 로그인 페이지 이동
		if ( m_bFirstFrame )
		{
			// With a stored account the popup offers connect or logout under the user ID;
			// otherwise it offers login or join. BTN1 and BTN2 below mean different things in each
			// case.
			if ( midetorFileSaveData.I.IS_AUTH_USER )
			{
				midetorApplication.I.NATIVE.Create_Popup_2Btn_No( midetorStringTable.I.GetText("곡선택_로그인체크팝업_제목"), midetorFileSaveData.I.USER_ID + "\r\n" +  midetorStringTable.I.GetText("곡선택_로그인체크팝업_내용1"), midetorStringTable.I.GetText("메인메뉴_접속팝업_접속버튼"), midetorStringTable.I.GetText("메인메뉴_접속팝업_로그아웃버튼"), midetorStringTable.I.GetText("공통_취소") );
			}
			else
			{
				midetorApplication.I.NATIVE.Create_Popup_2Btn_No( midetorStringTable.I.GetText("곡선택_로그인체크팝업_제목"), midetorStringTable.I.GetText("곡선택_로그인체크팝업_내용2"), midetorStringTable.I.GetText("메인메뉴_로그인팝업_로그인버튼"), midetorStringTable.I.GetText("메인메뉴_로그인팝업_가입버튼"), midetorStringTable.I.GetText("공통_취소") );
			}
		}
		else if ( midetorApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING )
		{
			midetorApplication.I.NATIVE.HideAllView();
			// BTN1 retries auto-login for a stored account; otherwise it opens the login page with
			// m_bJoin false.
			if ( midetorApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN1 )
			{
				if ( midetorFileSaveData.I.IS_AUTH_USER )
				{
					ChangeObjState( (int)STATE.ST_P_TRY_AUTO_LOGIN );
				}
				else
				{
					m_bJoin = false;
					ChangeObjState( (int)STATE.ST_P_USER_DATA_PAGE );
				}
			}
			else if ( midetorApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN2 )
			{
				// BTN2 logs out a stored account by clearing the login data, marking the user
				// unauthenticated and refreshing the label; otherwise it opens the page in join
				// mode.
				if ( midetorFileSaveData.I.IS_AUTH_USER )
				{
					midetorFileSaveData.I.SetClearLoginData();
					midetorFileSaveData.I.SetUnauthenticatedUser();
					
					textMyPoint.SetText( string.Empty + midetorFileSaveData.I.USER_NOTE );
					
					ChangeObjState( (int)STATE.ST_LIVE );
				}
				else
				{
					m_bJoin = true;
					ChangeObjState( (int)STATE.ST_P_USER_DATA_PAGE );
				}
			}
			else 
			{
				// Cancel, or any other return, goes back to idle with no purchase.
				ChangeObjState( (int)STATE.ST_LIVE );
			}
		}
	}
	
	// 플레이어 정보
	private void st_p_user_data_page()
	{
		if ( m_bFirstFrame )
		{
			m_prevLoginID = midetorFileSaveData.I.USER_ID;
			midetorApplication.I.NATIVE.CreateLoginPage_WithWebView(m_bJoin);
		}
		else if ( midetorApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING )
		{
			// The page reports an end through the loading status; an unchanged ID means no new
			// login, so nothing is reloaded.
			if ( m_prevLoginID != midetorFileSaveData.I.USER_ID )
			{
				ChangeObjState( (int)STATE.ST_GET_USER_POINT );
			}
			else
			{
				ChangeObjState( (int)STATE.ST_LIVE );
			}
		}
	}	
	
	//--------------------------

	private void st_p_popup_info()
	{
		// 결제 상태로 이동
		if ( m_bFirstFrame )
		{
			// Performs no popup of its own; it only hides native views and moves to the purchase
			// on its first frame.
			midetorApplication.I.NATIVE.HideAllView();
			ChangeObjState( (int)STATE.ST_P_PURCHASE );
		}
	}
	
	
	// 결제 상태
	private void st_p_purchase()
	{
		if ( m_bFirstFrame )
		{
			NativeEventData.I.ClearEvent( "AlertView" );
			NativeEventData.I.ClearEvent( "IAP_Info" );
			NativeEventData.I.ClearEvent( "IAP_Purchase" );
			
			// Reset so a result from an earlier purchase cannot carry over.
			m_bPurchaseResult = PURCHASE_RESULT.NONE;
			
			midetorApplication.I.NATIVE.ShowLoadingIndicator();
			midetorApplication.I.NATIVE.IAP_Purchase_Point(m_curPID_InAppStore, m_curPrice, m_curPoint );
		}
		else
		{			
			// The IAP uses its own loading status, separate from GetLoadingStatus.
			if ( midetorApplication.I.NATIVE.GetLoadingStatus_IAP() == LOAD_PROCESS_STATUS.COMPLETE )
			{
				m_bPurchaseResult = PURCHASE_RESULT.COMPLETE;
				
				midetorApplication.I.NATIVE.HideAllView();
				ChangeObjState( (int)STATE.ST_P_POPUP_END_INFO );
			}
			else if ( midetorApplication.I.NATIVE.GetLoadingStatus_IAP() == LOAD_PROCESS_STATUS.FAIL )
			{
				// A failure is split by whether the store already completed the charge, because
				// each case gets its own message.
				if ( midetorApplication.I.NATIVE.IsPurchaseCompleteInAppStore() )
				{
					m_bPurchaseResult = PURCHASE_RESULT.FAIL_BUT_COMPLETE_IN_APPSTORE;
				}
				else
				{
					m_bPurchaseResult = PURCHASE_RESULT.FAIL_BEFORE_APPSTORE;
				}
				
				midetorApplication.I.NATIVE.HideAllView();
				ChangeObjState( (int)STATE.ST_P_POPUP_END_INFO );
			}
		}
	}

	private void st_p_popup_end_info()
	{
		// 결과 보여주고 이전 상태로
		if ( m_bFirstFrame )
		{
			// For example, FAIL_BEFORE_APPSTORE shows the cancel text followed by a new line and
			// the network error reason in brackets.
			switch ( m_bPurchaseResult )
			{
			case PURCHASE_RESULT.COMPLETE :
				midetorApplication.I.NATIVE.Create_Popup_Info( midetorStringTable.I.GetText("포인트샵_결제완료_제목"), midetorStringTable.I.GetText("포인트샵_결제완료_내용"), midetorStringTable.I.GetText("공통_확인") );
				break;
				
			case PURCHASE_RESULT.FAIL_BEFORE_APPSTORE :
				midetorApplication.I.NATIVE.Create_Popup_Info( midetorStringTable.I.GetText("포인트샵_결제취소_제목"), midetorStringTable.I.GetText("포인트샵_결제취소_내용") + "\r\n[" + midetorApplication.I.NATIVE.GetNetErrorReason() + "]", midetorStringTable.I.GetText("공통_확인") );
				break;
				
			case PURCHASE_RESULT.FAIL_BUT_COMPLETE_IN_APPSTORE :
				midetorApplication.I.NATIVE.Create_Popup_Info( midetorStringTable.I.GetText("포인트샵_결제에러_제목"), midetorStringTable.I.GetText("포인트샵_결제에러_내용"), midetorStringTable.I.GetText("공통_확인") );
				break;
				
			// NONE means no result was recorded, so no popup is shown and the points are refreshed
			// at once.
			default :			
				ChangeObjState( (int)STATE.ST_GET_USER_POINT );
				break;
			}			
		}
		else if ( midetorApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING )
		{
			// Whichever button closes the popup, every outcome ends by reloading the user's
			// points.
			midetorApplication.I.NATIVE.HideAllView();
			ChangeObjState( (int)STATE.ST_GET_USER_POINT );
		}
	}

	//-------------------------
	// 퇴장 타임-----------------
	private void st_live_out()
	{
		if ( m_bFirstFrame )
		{
			// Save data is written only once, on entry.
			midetorFileSaveData.I.Save();
		}
		
		// Unlike the save, this switch runs on every frame of the state.
		switch ( m_nextLevel )
		{
		case LEVEL_NEXT.MAIN_MENU:
			// When arriving from the game result scene, the shop goes to music select instead of
			// calling ChangeAppState_Back.
			if ( midetorApplication.I.GetPrevScene() == midetorDefine.LEVEL__GAME_RESULT )
			{
				midetorApplication.I.ChangeAppState( this, midetorDefine.LEVEL__SELECT_MUSIC );
			}
			else
			{
				midetorApplication.I.ChangeAppState_Back( this );
			}
			break;
			
		case LEVEL_NEXT.SHOP_POINT:
			ChangeObjState( (int)STATE.ST_LIVE );
			break;
		}
	}
} 
