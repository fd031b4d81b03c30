/*
 * Runs the note-shop screen as a per-frame state machine: it lays out up to eight point packs,
 * animates them in, and walks a purchase through a confirm popup, the native in-app purchase and a
 * result popup. StartLiveInAni must run first, because SetPointShopSetting fills m_bLivePoint and
 * m_nServicedPoint, and SetPointShopPage and the entry animation read them. A tap reaches
 * ButtonEvent, which stores the chosen pack in the m_item__ fields and moves to the confirm popup.
 * The result popup reads m_bPurchaseResult. UpdateUserPoint later writes the server balance into
 * the save data.
 */
using UnityEngine;
using System.Collections.Generic;

public class rsqTUX_Proc_Shop_Renew : rsqTUX_ProcBase {
	/// <summary>
	/// The purchase states run in declared order: ST_POPUP_PURCHASE_START,
	/// ST_LIVE_PROCESS_PURCHASE, ST_POPUP_PURCHASE_END, then back to ST_LIVE. A cancel in the first
	/// popup returns straight to ST_LIVE.
	/// </summary>
	private enum STATE {
		ST_READY,
		ST_ANI_IN,
		ST_LIVE,

		ST_POPUP_PURCHASE_START,
		ST_LIVE_PROCESS_PURCHASE,
		ST_POPUP_PURCHASE_END,

		ST_ANI_OUT,
		ST_LIVE_OUT,
	}

	/// <summary>
	/// NONE is never assigned here, so on its own it reaches the default branch of the result
	/// popup.
	/// </summary>
	private enum PURCHASE_RESULT {
		NONE,
		COMPLETE,
		FAIL_BEFORE_APPSTORE,
		FAIL_BUT_COMPLETE_IN_APPSTORE,
		GUEST_USER,
		TEST_VER,
	}

	public rsqTUX_GroupBase bgGroup;				//! 배경(배경이미지+배경암전) 전체 묶음

	public rsqTUX_GroupBase categoryGroup;		//! 음표상점의 전체 포인트 종류 묶음
	public rsqTUX_Graphic titleGraphic;			//! TITLE 이미지

	public rsqTUX_GroupBase pointPanelGroup;		//! 포인트를 넣는 '판'이미지.

	/// <summary>
	/// All eight-element arrays are indexed by on-screen slot 0 to 7. rsqDefine.GetPoint__Index
	/// maps a slot to the point data it shows.
	/// </summary>
	public rsqTUX_GroupBase[] pointUnitGroup = new rsqTUX_GroupBase[8];	//! 8개의 포인트에 대한 개별 묶음.

	public rsqTUX_ButtonGroup[] btnPoint = new rsqTUX_ButtonGroup[8];	//! 포인트 이미지 버튼
	public rsqTUX_Graphic[] icon_Point = new rsqTUX_Graphic[8];	//! 포인트의 이미지 아이콘
	public rsqTUX_Graphic[] icon_Sale = new rsqTUX_Graphic[8];	//! 포인트의 세일 아이콘

	public rsqTUX_GroupBase[] noteMarkGroup = new rsqTUX_GroupBase[8];	//! 개별 포인트의 음표표시 다발
	public rsqTUX_Tag[] noteMark_Pos_Short = new rsqTUX_Tag[8];
	public rsqTUX_Tag[] noteMark_Pos_Long = new rsqTUX_Tag[8];
	public rsqTUX_Text[] text_Note = new rsqTUX_Text[8];
	public rsqTUX_Text[] text_Price = new rsqTUX_Text[8];

	/// <summary>
	/// pos_More7 supplies eight layout positions when seven or more packs are serviced. pos_Less6
	/// supplies six positions otherwise.
	/// </summary>
	public rsqTUX_Tag[] pos_More7 = new rsqTUX_Tag[8];
	public rsqTUX_Tag[] pos_Less6 = new rsqTUX_Tag[6];

	public Texture2D[] imagePoint = new Texture2D[8];

// data
	private int m_nServicedPoint;
	/// <summary>
	/// Rebuilt on every SetPointShopSetting call, along with the count m_nServicedPoint beside it.
	/// </summary>
	private List<int> m_lServicedPoint = new List<int>();

	/// <summary>
	/// True for a slot whose pack is serviced. It decides visibility, button locking, layout and
	/// whether a tap is accepted.
	/// </summary>
	private bool[] m_bLivePoint = new bool[8];

	/// <summary>
	/// Set by ButtonEvent from rsqFilePointPack. Read by the confirm popup text and the
	/// IAP_Purchase_Point call.
	/// </summary>
	private string m_item__PID = string.Empty;
	private string m_item__Price = string.Empty;
	private int m_item__Point = 0;

	/// <summary>
	/// Written just before entering ST_POPUP_PURCHASE_END and read only on that state's first
	/// frame.
	/// </summary>
	private PURCHASE_RESULT m_bPurchaseResult = PURCHASE_RESULT.NONE;

	protected override void InitializeProcState (){
		AddState ((int)STATE.ST_READY,						new STATE_FUNC(st_ready));
		AddState ((int)STATE.ST_ANI_IN,						new STATE_FUNC(st_ani_in));
		AddState ((int)STATE.ST_LIVE,						new STATE_FUNC(st_live));

		AddState ((int)STATE.ST_POPUP_PURCHASE_START,		new STATE_FUNC(st_popup_purchase_start));
		AddState ((int)STATE.ST_LIVE_PROCESS_PURCHASE,		new STATE_FUNC(st_live_process_purchase));
		AddState ((int)STATE.ST_POPUP_PURCHASE_END,			new STATE_FUNC(st_popup_purchase_end));

		AddState ((int)STATE.ST_ANI_OUT,					new STATE_FUNC(st_ani_out));
		AddState ((int)STATE.ST_LIVE_OUT,					new STATE_FUNC(st_live_out));
		SetStartState ((int)STATE.ST_READY);
	}

	private void st_ready (){
		;
	}

	private void st_ani_in (){
		CalculateCustomAnimation (Time.deltaTime);

		if( m_bAniComplete ){
			ChangeObjState ( (int)STATE.ST_LIVE );
		}
	}

	private void st_live (){
		// Runs on every entry to ST_LIVE, including returns from the popups. This re-enables back
		// navigation and reattaches the handlers of live buttons.
		if( m_bFirstFrame ){
			rsqApplication.I.TUX.UnlockBackMove();
			for( int i=0; i<8; i++ ){
				if( m_bLivePoint[i] ){
					btnPoint[i].SetTouchAreaPosition();
					btnPoint[i].UnlockUI();
					btnPoint[i].SetEventCall( ButtonEvent );
				}
				else{
					btnPoint[i].LockUI();
				}
			}
		}
	}

	private void st_popup_purchase_start (){
		if( m_bFirstFrame ){
			// Back navigation stays locked through both popups and the purchase, and is unlocked
			// again only on the next ST_LIVE entry.
			rsqApplication.I.TUX.LockBackMove();
			rsqApplication.I.NATIVE.Create_Popup_Yes_No( "음표 구매", m_item__Point + "음표("+m_item__Price+") 를 구매하시겠습니까?", "구입", "취소" );
		}
		else{
			// Polled each frame until the native popup leaves PROCESSING. Any answer other than
			// button 1 or yes counts as a cancel.
			if( rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING ){
				if( rsqApplication.I.NATIVE.GetReturnType () == NATIVE_RETURN_TYPE.POPUP_BTN1 || rsqApplication.I.NATIVE.GetReturnType () == NATIVE_RETURN_TYPE.POPUP_YES ){
					ChangeObjState ( (int)STATE.ST_LIVE_PROCESS_PURCHASE );
				}
				else{
					ChangeObjState ( (int)STATE.ST_LIVE );
				}
			}
		}
	}

	private void st_live_process_purchase (){
		if( m_bFirstFrame ){
			rsqApplication.I.TUX.LockBackMove();

			// Leftover native events are cleared before the purchase starts, so that stale results
			// are not read as this purchase's outcome.
			NativeEventData.I.ClearEvent("AlertView");
			NativeEventData.I.ClearEvent("IAP_Info");
			NativeEventData.I.ClearEvent("IAP_Purchase");

			rsqApplication.I.NATIVE.ShowLoadingIndicator();
			rsqApplication.I.NATIVE.IAP_Purchase_Point( m_item__PID, m_item__Price, m_item__Point );
		}
		else{
			// Polled each frame. While the status is neither COMPLETE nor FAIL the state simply
			// waits.
			if( rsqApplication.I.NATIVE.GetLoadingStatus_IAP() == LOAD_PROCESS_STATUS.COMPLETE ){
				m_bPurchaseResult = PURCHASE_RESULT.COMPLETE;

				rsqApplication.I.NATIVE.HideAllView();
				NativeEventData.I.ClearEvent("AlertView");
				NativeEventData.I.ClearEvent("IAP_Info");
				NativeEventData.I.ClearEvent("IAP_Purchase");

				// On success a non-guest account requests its point balance here. It requests
				// again when the result popup closes.
				if( rsqFileSaveData.I.IS_GUEST_USER == false ){
					rsqPacket packet = new rsqPacket_send_GET_USER_POINT();
					rsqApplication.I.NATIVE.BackgroundNetworking( packet, NETWORK_PACKET_TYPE.GET_USER_POINT, UpdateUserPoint );
				}
				ChangeObjState ( (int)STATE.ST_POPUP_PURCHASE_END );
			}
			else if( rsqApplication.I.NATIVE.GetLoadingStatus_IAP() == LOAD_PROCESS_STATUS.FAIL ){
				// A failure is split by whether the store had already finished the payment, which
				// chooses the popup text.
				if( rsqApplication.I.NATIVE.IsPurchaseCompleteInAppStore() ){
					m_bPurchaseResult = PURCHASE_RESULT.FAIL_BUT_COMPLETE_IN_APPSTORE;
				}
				else{
					m_bPurchaseResult = PURCHASE_RESULT.FAIL_BEFORE_APPSTORE;
				}

				rsqApplication.I.NATIVE.HideAllView();
				NativeEventData.I.ClearEvent("AlertView");
				NativeEventData.I.ClearEvent("IAP_Info");
				NativeEventData.I.ClearEvent("IAP_Purchase");

				ChangeObjState ( (int)STATE.ST_POPUP_PURCHASE_END );
			}
		}
	}

	private void st_popup_purchase_end (){
		if( m_bFirstFrame ){
			string strTitle = string.Empty;
			string strText = string.Empty;

			// Guest and test-build results come from ButtonEvent without any purchase attempt.
			switch( m_bPurchaseResult ){
			case PURCHASE_RESULT.COMPLETE:
				strTitle = "음표 구매 완료";
				strText = "음표를 구매했습니다.";
				break;
			case PURCHASE_RESULT.FAIL_BEFORE_APPSTORE:
				strTitle = "음표 구매 실패";
				strText = "구매를 취소하였습니다.";
				break;
			case PURCHASE_RESULT.FAIL_BUT_COMPLETE_IN_APPSTORE:
				strTitle = "음표 구매 실패";
				strText = "음표 구매를 완료하지 못했습니다.";
				break;
			case PURCHASE_RESULT.GUEST_USER:
				strTitle = "음표 구매 불가";
				strText = "체험 중에는 음표를 구입할 수 없습니다.\n[메뉴->넷마블S]에서 정식 계정으로 전환하세요.";
				break;
			case PURCHASE_RESULT.TEST_VER:
				strTitle = "음표 구매 불가";
				strText = "테스트 버전에서는 음표를 구매할 수 없습니다.";
				break;
			default:
				strTitle = "음표 구매 실패";
				strText = "네트워크 문제가 발생했습니다.";
				break;
			}

			rsqApplication.I.NATIVE.Create_Popup_Info( strTitle, strText, "확인" );
		}
		else{
			if( rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING ){
				// The balance refresh runs after every result popup for a non-guest account,
				// including after a failure.
				if( rsqFileSaveData.I.IS_GUEST_USER == false ){
					rsqPacket packet = new rsqPacket_send_GET_USER_POINT();
					rsqApplication.I.NATIVE.BackgroundNetworking( packet, NETWORK_PACKET_TYPE.GET_USER_POINT, UpdateUserPoint );
				}
				ChangeObjState ( (int)STATE.ST_LIVE );
			}
		}
	}

	private void st_ani_out (){
		CalculateBasicAnimation_LiveOut (Time.deltaTime);

		if( m_bAniComplete ){
			ChangeObjState ( (int)STATE.ST_LIVE_OUT );
		}
	}

	private void st_live_out (){
		;
	}

	//! 상점재화를 이용한 이벤트의 결과로써 업데이트 시킨다.
	private void UpdateUserPoint( rsqPacket recvPacket ){
		// The cast assumes this callback is registered only for GET_USER_POINT requests.
		rsqPacket_recv_GET_USER_POINT packet = (rsqPacket_recv_GET_USER_POINT)recvPacket;

		int oldCubic = rsqFileSaveData.I.USER_CUBIC;
		int oldNote = rsqFileSaveData.I.USER_NOTE;
		int nextCubic = packet.cubic;
		int nextNote = packet.point;
		// Negative server values are clamped to zero. For example, an old note count of 100 with a
		// server value of -5 stores 0 and reports a change of -100.
		if (nextCubic < 0) nextCubic = 0;
		if (nextNote < 0) nextNote = 0;

		rsqFileSaveData.I.SetServerCubic (nextCubic);
		rsqFileSaveData.I.SetServerNote (nextNote);

		rsqFileSaveData.I.Save ();

		// Only the differences are passed on. A server note value of 250 over an old 100 reports
		// +150.
		rsqApplication.I.TUX.Event_UserInfoUpdate (0, nextCubic - oldCubic, nextNote - oldNote);
	}


//------------------------------------------------------------------
//
//	외부에서 접근해서 사용하는 함수들
//
//------------------------------------------------------------------
	//! 이 Proc을 시작할 때 자신의 초기화 단계를 진행한다.
	public override void InitProc (){

	}

	//! 직접적으로 화면에 Live In 애니를 시작시킨다.
	public override void StartLiveInAni (){
		SetPointShopSetting ();		//! 자료 처리가 먼저 들어가야 페이지 결정이 이루어진다.
		// Reads the live flags and serviced count that SetPointShopSetting has just written.
		SetPointShopPage ();


		// The main group starts fully transparent so nothing shows before the per-group fades
		// begin.
		m_mainGroup.SetRelativeAlpha (0.0f);

		//! 입장 애니메이션 계산
		float timeOffset = 0.0f;
		float timeLength = 0.6f;

		ClearCustomAni ();

		//! 배경, 제목 계산
		AddCustomAni(
			rsqTUX_AnimationUnit.Create( bgGroup )
				.AddAni_Alpha( rsqTUX_AnimationUnit.MakeTimer_Linear( 0.0f, 0.3f ), 0.0f, 1.0f )
				.AddAni_Scale( rsqTUX_AnimationUnit.MakeTimer_AccCurve( 0.0f, 0.3f, -1.0f ), 1.2f, 1.0f )
		);
		AddCustomAni(
			rsqTUX_AnimationUnit.Create( titleGraphic )
				.AddAni_Alpha( rsqTUX_AnimationUnit.MakeTimer_Linear( 0.0f, 0.3f ), 0.7f, 1.0f )
				.AddAni_ShaderProperty( rsqTUX_AnimationUnit.MakeTimer_Linear( 0.0f, 0.8f ), 0.0f, 0.99f, "_LineStart" )
				.AddAni_Color( rsqTUX_AnimationUnit.MakeTimer_Linear( 0.0f, 0.6f ), new Color (0.0f, 0.0f, 1.0f, 1.0f), new Color( 1.0f, 1.0f, 1.0f, 1.0f ) )
		);

		//! 타이밍 다르게 팝 + 페이드인
		timeOffset = 0.2f;
		timeLength = 0.4f;
		// Only live slots advance timeOffset, so visible packs pop in 0.1 s apart with no gaps.
		// The first live slot starts at 0.2 s, the second at 0.3 s, and each lasts 0.4 s.
		for( int i=0; i<8; i++ ){
			if( m_bLivePoint[i] ){
				AddCustomAni( rsqTUX_AnimationUnit.Create( pointUnitGroup[i] )
					.AddAni_Alpha( rsqTUX_AnimationUnit.MakeTimer_Linear( timeOffset, timeLength ), 0.0f, 1.0f )
					.AddAni_Scale( rsqTUX_AnimationUnit.MakeTimer_AccCurve( timeOffset, timeLength, -1.0f ), 1.5f, 1.0f )
					);

				timeOffset += 0.1f;


				int bIndex = rsqDefine.GetPoint__Index (i);
				// A pack without an event has its sale icon zeroed, hidden and locked from
				// rendering for the animation.
				if( rsqDefine.IsPoint_Event( bIndex ) == false ){
					icon_Sale[i].SetAlpha (0.0f);
					icon_Sale[i].Hide ();
					icon_Sale[i].LockRender ();
				}
				else{
					icon_Sale[i].SetAlpha (1.0f);
				}
			}
			else{
				// Slots that are not serviced get no animation and stay hidden.
				pointUnitGroup[i].Hide();
			}
		}

		m_bAniComplete = false;
		ChangeObjState ( (int)STATE.ST_ANI_IN );

	}

	//! 직접적으로 화면에 Live Out 애니를 시작시킨다.
	public override void StartLiveOutAni (){
		m_bAniComplete = false;
		ChangeObjState ( (int)STATE.ST_ANI_OUT );
	}

	//! 애니없이 직접 Live로 이동한다.
	public override void StartDirect (){
		ChangeObjState ( (int)STATE.ST_LIVE );
	}

	//! 데이터 준비를 시작한다. 필요하면 재정의한다.
	public override void ReadyProcData (){
	}


	//! 포인트 버튼을 누를 시 이벤트
	public void ButtonEvent ( params object[] param ){
		TOUCH_STATE touchState 	= (TOUCH_STATE)((int)param [1]);
		int point_index = -1;
		if (param.Length >= 3) {
			point_index = (int)param [2];
		}

		// A tap is acted on only on touch release, only in ST_LIVE, and only for a valid live
		// index. The index arrives as the optional third parameter, so a missing one leaves -1 and
		// the tap is ignored.
		if ( touchState == TOUCH_STATE.UP && GetObjState() == (int)STATE.ST_LIVE && point_index >= 0 && point_index <= 7 && m_bLivePoint[point_index] == true ) {
			// The guest check comes before the test-build check. Both skip the store and go
			// straight to the result popup.
			if( rsqFileSaveData.I.IS_GUEST_USER ){
				m_bPurchaseResult = PURCHASE_RESULT.GUEST_USER;
				ChangeObjState ((int)STATE.ST_POPUP_PURCHASE_END);
			}
			else if( rsqDefine.IS_CBT_VER1 ){
				m_bPurchaseResult = PURCHASE_RESULT.TEST_VER;
				ChangeObjState ((int)STATE.ST_POPUP_PURCHASE_END);
			}
			else{
				// The index must also fall within the loaded point pack, otherwise the tap does
				// nothing.
				if( point_index >= 0 && point_index < rsqFilePointPack.I.GetNumPoint() ){
					m_item__PID = rsqFilePointPack.I.GetPID_InAppStore( point_index );
					m_item__Price = rsqFilePointPack.I.GetPrice( point_index );
					m_item__Point = rsqFilePointPack.I.GetPoint( point_index );
					ChangeObjState ((int)STATE.ST_POPUP_PURCHASE_START);
				}
			}
		}
	}

	//! 샵 데이터 참조시 기본을 설정하는 함수
	private void SetPointShopSetting(){
		try{
			m_lServicedPoint.Clear ();
			m_nServicedPoint = 0;

			//! 8개의 그룹을 초기화 시킨다.
			for( int i=0; i<8; i++ ){
				// Slot i shows the pack at the mapped servicedIndex. The texture, note count,
				// price and serviced flag are all read through that index.
				int servicedIndex = rsqDefine.GetPoint__Index (i);		//! i번째 그룹에 넣어야 하는 Point 데이터
				icon_Point[i].SetTexture( imagePoint[servicedIndex] );
				text_Note[i].SetText( rsqDefine.GetPoint__Value( servicedIndex ) + string.Empty );
				text_Price[i].SetText( rsqDefine.GetPoint__Price( servicedIndex ) );

				//! 음표표시를 이동한다.
				float fMin = 3.0f;
				float fMax = 5.0f;
				// The note-mark position follows the digit count of the note value, clamped to the
				// range 3 to 5. For example, 1200 has four digits, giving fCurX 1 over fMaxX 2
				// between the short and long tags, while 50 clamps to 3 and gives 0.
				float fCurValue = (float)( ( rsqDefine.GetPoint__Value( servicedIndex)+string.Empty).Length );
				if( fCurValue < fMin ){
					fCurValue = fMin;
				}
				if( fCurValue > fMax ){
					fCurValue = fMax;
				}

				float fCurX = ( fCurValue - fMin );
				float fMaxX = (fMax - fMin);

				Vector3 notePos = rsqFunc.Interpolation( noteMark_Pos_Short [i].m_transform.position, noteMark_Pos_Long[i].m_transform.position,
					fCurX, fMaxX
					);

				noteMarkGroup[i].SetPos( notePos );

				//! 현재 버튼이 살아있나?
				if( rsqDefine.IsPointServiced( servicedIndex ) ){
					m_lServicedPoint.Add( servicedIndex );
					m_nServicedPoint ++;
					m_bLivePoint[i] = true;
				}
				else{
					m_bLivePoint[i] = false;
				}

				//! 버튼을 터치했을 경우 할 일을 처리
				btnPoint[i].SetSavedData( servicedIndex );
				btnPoint[i].SetEventCall ( ButtonEvent );

				if( rsqDefine.IsPoint_Event( servicedIndex ) ){
					icon_Sale[i].UnlockRender();
					icon_Sale[i].Show (true);
				}
				else{
					icon_Sale[i].UnlockRender();
					icon_Sale[i].Hide ();
				}
			}


		}catch( System.Exception ){
		}
	}

	private void SetPointShopPage(){
		try {
			categoryGroup.UnlockRender ();
			categoryGroup.UnlockUI ();
			categoryGroup.Show ( true );


			//! 사용할 위치 개수 만큼만 뽑아낸다.
			Vector3[] posUsed = null;

			// Exactly seven serviced packs still use the eight-position layout, leaving its last
			// position empty.
			if( m_nServicedPoint >= 7 ){
				posUsed = new Vector3[8];
				for (int i=0; i<8; i++) {
					posUsed [i] = pos_More7 [i].m_transform.position;
				}
			}
			else{
				posUsed = new Vector3[6];
				for (int i=0; i<6; i++) {
					posUsed [i] = pos_Less6 [i].m_transform.position;
				}
			}

			//! 그룹별로 정리를 시작한다.
			int cntNew = 0;
			// Live slots take layout positions in slot order through cntNew. The third live slot
			// gets posUsed[2] whatever its own index.
			for( int i=0; i<8; i++ ){
				if( m_bLivePoint[i] ){
					pointUnitGroup[i].UnlockRender();
					pointUnitGroup[i].UnlockUI();
					pointUnitGroup[i].Show(true);
					pointUnitGroup[i].SetPos( posUsed[cntNew] );
					btnPoint[i].UnlockUI();
					cntNew ++;


					int bIndex = rsqDefine.GetPoint__Index (i);
					if( rsqDefine.IsPoint_Event( bIndex ) == false ){
						icon_Sale[i].Hide();
					}
				}
				else{
					// Dead slots stay renderable but are hidden, and their input is locked.
					pointUnitGroup[i].UnlockRender();
					pointUnitGroup[i].LockUI();
					pointUnitGroup[i].Hide(true);
					btnPoint[i].LockUI();
				}
			}

		}
		catch (System.Exception) {
		}
	}
}
